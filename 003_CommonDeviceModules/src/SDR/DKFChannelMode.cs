/*
 * Channel modes whose hex values match their name suffix, so 0x0A is 10 and 0x10 is 16;
 * INVALIDMODE sits at int.MinValue, outside that range.
 */
namespace CommonDeviceModules.SDR
{
    public enum DKFChannelMode
    {
        BANDMODE = 0x0,
        CHANNELMODE1 = 0x01,
        CHANNELMODE2 = 0x02,
        CHANNELMODE4 = 0x04,
        CHANNELMODE8 = 0x08,
        CHANNELMODE10 = 0x0A,
        CHANNELMODE16 = 0x10,
        INVALIDMODE = int.MinValue
    }
}
