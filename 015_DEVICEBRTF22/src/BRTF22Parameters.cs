namespace DEVICE_BRTF22
{
    /// <summary>
    /// The BRTF22's parameters: the BRSC10's ranges, formats and converters (BRSC10Parameters,
    /// which stands in 014), which the blocks name and CoreBRTF22 hands them.
    /// </summary>
    public class BRTF22Parameters : DEVICE_BRSC10.BRSC10Parameters
    {
    }
}
