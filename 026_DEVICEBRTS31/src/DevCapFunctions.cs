using static CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.CapablityFeatBits;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// Capability indices for DeviceCapabilities.IsFunctionAvailable. Indices 0 to 31 are bits of
    /// the device's capability word, numbered as the shared FEAT bits; 101 and 102 are answered
    /// from the device's min/max SNMP version (101: the range includes v1, 102: max is v3 or more).
    /// The modem functions follow the GSM modem bit (as 009 shows its modem screens on it), PAM
    /// alarms take bit 30, which the FEAT list leaves unnamed, and user management goes with SNMPv3.
    /// </summary>
    public static class DevCapFunctions
    {
        public const int EXT_ALARM = InDevice.FEAT_EXTALARM;
        public const int MODEM = InDevice.FEAT_GSMMODEM;
        public const int COMMAND_MODULE = InDevice.FEAT_GSMMODEM;
        public const int GprsMODEM = InDevice.FEAT_GSMMODEM;
        public const int MODEM_GPRS_IP = InDevice.FEAT_GSMMODEM;
        public const int MODEM_OPERATOR = InDevice.FEAT_GSMMODEM;
        public const int SIMCARDUNLOCKING = InDevice.FEAT_GSMMODEM;
        public const int TAMPER_MANAGEMENT = InDevice.FEAT_TAMPER;
        public const int MUTE_SCREEN = InDevice.FEAT_MUTE;
        public const int ADAPTIV_IP = InDevice.FEAT_ADAPSPEED;
        public const int POWER_MANAGER = InDevice.FEAT_POWERMANAGER;
        public const int MUTE = InDevice.FEAT_DELAYEDMUTE;
        public const int PAM_ALARM = 30;
        public const int MANAGE_SUPPORT = 101;
        public const int SNMPV3USM = 102;
        public const int MANAGE_USER_MNG = 102;
    }
}
