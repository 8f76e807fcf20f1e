/*
 * Three type codes, Basic, CH10 and CH16, with explicit values 0 to 2.
 */
namespace CommonDeviceModules.SDR
{
    public enum DKFType
    {
        Basic = 0,
        CH10 = 0x01,
        CH16 = 0x02
    }
}
