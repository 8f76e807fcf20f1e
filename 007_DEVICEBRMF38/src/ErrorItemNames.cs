/*
 * String constants naming device error items for display and lookup: external alarms 1 to 4,
 * tamper, fan, supply voltages and current, modem items, log full, system configuration,
 * temperature, LD and PD alarms, forward power, AGC state and eight RF connection states. The
 * constant named GPRSModem holds "Modem", while Modem holds "Optical Modem". Because the values
 * are const, they are copied at compile time into the code that uses them, so that code must be
 * rebuilt after a change.
 */
namespace DEVICE_BRMF38
{
    public static class ErrorItemNames
    {
        public const string Ext1 = "External Alarm 1";
        public const string Ext2 = "External Alarm 2";
        public const string Ext3 = "External Alarm 3";
        public const string Ext4 = "External Alarm 4";
        public const string Tamper = "Tamper";
        public const string Fan = "Fan";
        public const string SupplyVA = "Supply Voltage";
        public const string SupplyCurrent = "Supply Current";
        public const string GPRSModem = "Modem";
        public const string ErrorLogFull = "Error Log Full";

        public const string SupplyVB = "Supply Voltage B";
        public const string SysConf = "System Config Error";
        public const string Temp = "Temperature";
        public const string LDAlarm = "LD Alarm";
        public const string PDAlarm = "PD Alarm";
        public const string FRWP = "Forward Power";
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
}
