/*
 * Two operating modes, channel mode and band mode, coded as 0 and 1.
 */
namespace CommonDeviceModules.SDR
{
    public enum DKFMode
    {
        CHANNELMODE = 0x00,
        BANDMODE = 0x01
    }
}
