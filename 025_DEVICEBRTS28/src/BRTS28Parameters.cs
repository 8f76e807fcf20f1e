namespace DEVICE_BRTS28
{
    /// <summary>
    /// The BRTS28 takes 012's parameter limits and converters, with the factory keyword
    /// CoreBRTS28 hands over ("factoryuser").
    /// </summary>
    public class BRTS28Parameters : DEVICE_BRPL38.BRPL38Parameters
    {
        protected override string FactoryKeyword { get { return "factoryuser"; } }
    }
}
