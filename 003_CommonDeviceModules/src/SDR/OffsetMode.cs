/*
 * Offset settings with fixed codes 0 to 3, plus 4 for an unknown offset.
 */
namespace CommonDeviceModules.SDR
{
    public enum OffsetMode
    {
        Minus625 = 0,
        Zero = 1,
        Plus625 = 2,
        Plus1250 = 3,
        Unknown = 4
    }
}
