namespace DEVICE_BRTF22
{
    /// <summary>
    /// The BRTF22's parameters: 013's BRSC10 ranges, formats and converters, which the blocks name
    /// and CoreBRTF22 hands them.
    /// </summary>
    public class BRTF22Parameters : DEVICE_BRSC10.BRSC10Parameters
    {
    }
}
