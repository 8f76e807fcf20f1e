namespace DEVICE_BRTS28
{
    /// <summary>
    /// The BRTS28 takes 012's parameter limits and converters as they are.
    /// </summary>
    public class BRTS28Parameters : DEVICE_BRPL38.BRPL38Parameters
    {
    }
}
