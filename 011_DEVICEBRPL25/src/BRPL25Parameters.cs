namespace DEVICE_BRPL25
{
    /// <summary>
    /// The BRPL25's parameters: 012's BRPL38 ranges, formats and converters, with the factory
    /// keyword CoreBRPL25 hands over ("ixvefen").
    /// </summary>
    public class BRPL25Parameters : DEVICE_BRPL38.BRPL38Parameters
    {
        protected override string FactoryKeyword { get { return "ixvefen"; } }
    }
}
