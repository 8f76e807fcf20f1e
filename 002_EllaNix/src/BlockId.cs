/*
 * Declares the numeric identifiers for device data blocks, and the string keys that name device
 * identity fields such as type, serial, hardware version and channel limits.
 */
using EllaNix;

namespace EllaNix
{
    /// <summary>
    /// Every value is set explicitly and the numbers skip 9, 19 and 21 to 99, so a new member needs
    /// its own number to avoid reusing one.
    /// </summary>
    public enum BlockID
    {
        GeneralProperties = 1,
        CenterProperties = 2,
        Alarms = 3,
        MasterModulesTable = 4,
        SNMPandNetwork = 5,
        ExternalAlarms = 6,
        DeviceCapabilities = 7,
        PowerManager = 8,
        UplinkDownlinkData = 10,
        DeviceCommands = 11,
        GsmModem = 12, 
        GprsModem = 13,
        AutoShutdown = 14,
        SwitchParam = 15,
        V2Security = 16,
        ErrorHistory =17,
        NTPSettings = 18,
        FactoryData =20,
        CommunicationStatistics =100,
        DebugBlock =101,

    }

    /// <summary>
    /// These are const fields, so other assemblies copy the text in when they compile; changing a
    /// value means rebuilding each assembly that uses it.
    /// </summary>
    public static class DeviceIDs
    {
        public const string DeviceType = "DeviceType";
        public const string DeviceSerial = "DeviceSerial";
        public const string DeviceRemark = "Remark";
        public const string DeviceHW = "HwVersion";
        public const string DeviceMaxChUL = "MaxChannelUL";
        public const string DeviceMaxChDL = "MaxChannelDL";
        public const string RFIndex = "RFIndex";
        public const string SlaveIndex = "SlaveIndex";

    }
}
