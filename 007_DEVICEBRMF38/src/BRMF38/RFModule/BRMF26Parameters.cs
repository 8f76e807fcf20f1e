namespace DEVICE_BRMF38.BRMF38.RFModule
{
    /// <summary>
    /// Ranges of a BRMF26 RF module: those of the base RF parameters.
    /// </summary>
    public class BRMF26Parameters : RFBaseParameters
    {
    }
}
