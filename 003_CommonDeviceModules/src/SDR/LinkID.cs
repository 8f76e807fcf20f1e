/*
 * Identifies uplink, downlink or center, with fixed codes 0 to 2.
 */
namespace CommonDeviceModules.SDR
{
    public enum LinkID
    {
        UPLINK = 0,
        DOWNLINK = 1,
        CENTER = 2
    }
}
