namespace DEVICE_BRSD10
{
    /// <summary>
    /// The BRSD10's parameters: the BRSC10's ranges, formats and converters (the class stands in
    /// this part, below 013, which uses this part's blocks), which the blocks name and CoreBRSD10
    /// hands them.
    /// </summary>
    public class BRSD10Parameters : DEVICE_BRSC10.BRSC10Parameters
    {
    }
}
