using CommonDeviceModules;
using System.Collections.Generic;

namespace DEVICE_BRMF55
{
    /// <summary>
    /// Takes a params array, so callers may pass any number of arguments, including none.
    /// </summary>
    public delegate bool ActionDelegate(params object[] parameters);

    /// <summary>
    /// These are const values, so they are compiled into callers, and a changed string needs every
    /// using assembly rebuilt.
    /// </summary>
    public static class ErrorItemNames
    {
        public const string Ext1 = "External Alarm 1";
        public const string Ext2 = "External Alarm 2";
        public const string Ext3 = "External Alarm 3";
        public const string Ext4 = "External Alarm 4";
        public const string Tamper = "Tamper";
        public const string SupplyVoltageA = "Supply Voltage";
        public const string SupplyCurrent = "Supply Current";
        public const string GPRSModem = "Modem";
        public const string ErrorLogFull = "Error Log Full";
        public const string SupplyVoltageB = "Supply Voltage B";
        public const string SysConf = "System Config Error";
        public const string Temp = "Temperature";
        public const string LDAlarm = "LD Alarm";
        public const string PDAlarm = "PD Alarm";
        public const string FRWP = "Forward Power";
        /// <summary>
        /// Distinct from GPRSModem ("Modem"); it matches the "Optical Modem" display name used in
        /// RFUplink.
        /// </summary>
        public const string Modem = "Optical Modem";
        public const string AGC = "AGC State";
        public const string RF1_CONNECTED = "RF1 Connected";
        public const string RF2_CONNECTED = "RF2 Connected";
        public const string RF3_CONNECTED = "RF3 Connected";
        public const string RF4_CONNECTED = "RF4 Connected";
        public const string RF5_CONNECTED = "RF5 Connected";
        public const string RF6_CONNECTED = "RF6 Connected";
        public const string RF7_CONNECTED = "RF7 Connected";
        public const string RF8_CONNECTED = "RF8 Connected";
    }

#if LOCAL_COPY // built once, in CommonDeviceModules (003)
    /// <summary>
    /// GetSNMPFields hands out the raw SNMP objects; SyncData copies their values into the fields.
    /// </summary>
    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();
        List<object> GetSNMPFields();
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
#endif

    /// <summary>
    /// Values start at 1, so default(WindowCodes) is not a named member.
    /// </summary>
    public enum WindowCodes
    {
        NETWORKSETTINGS = 1,
        SNMPSETTINGS = 2,
    }
}
