namespace DEVICE_BRTL38.BRTL38.CommandCodes
{
    /// <summary>
    /// The codes CoreBRTL38 works with, in one enum. The commands keep the EllaNix CommandCode
    /// names and values. The read groups tag the blocks in DeviceBlocks and are compared with the
    /// open tab, so each has the value of its tab (DEVICESCREEN 0 ... MODEMSCREEN 9). The
    /// DEV_FUNC_ members are bits of the capability word read by DeviceCapabilities, as listed by
    /// FactoryData's feature options; the EXTALARM_INPUT and WARNING_CENTER_VOLT members are bits
    /// of the center alarm word (CenterAlarms.EXT1..EXT4, SUPPLYVOLTAGE).
    /// </summary>
    public enum CommandCode
    {
        V3USER_REFRESH,
        V3USER_CLONE,
        V3USER_DELETE,
        V3USER_ENABLE,
        V3USER_DISABLE,
        V3USER_CHANGEAUTHPW,
        V3USER_CHANGEPRIVPW,
        V3USER_CHANGEBHEPRIVILEGE,
        SAVEACTCONFIG,
        LOADCONFIG,
        APPLYCONFIG,
        CHANGEDIPSLAY,
        CHANGEREFRESHMODE,
        REFRESHNOW,
        RECOVERPW,
        MAKEDOCUMENT,
        FACTORYFIRST,

        // read groups: the tab whose blocks they name (DEVICE_COMMAND is written, never read by id)
        GEN_PROPS = 0,
        ALARM_INFO = 2,
        NETWORK_SETTINGS = 3,
        SNMP_SETTINGS = 4,
        FACTORY_DATA = 7,
        EXTALARM_INFO = 8,
        MODEM_INFO = 9,
        DEVICE_COMMAND = 12,

        // capability bits
        DEV_FUNC_GSM_MODEM = 4,
        DEV_FUNC_CONVERTER_EXTALARM = 3,
        DEV_FUNC_TAMPERPROTECT = 6,
        DEV_FUNC_DRY_POLARITY = 7,
        DEV_FUNC_ADAPTIVE_GAIN = 9,
        DEV_FUNC_MUTE_FUNCTION = 10,
        DEV_FUNC_POWER_MAGR = 20,
        DEV_FUNC_REDUNDANT_POWER = 22,
        DEV_FUNC_ADVANCEDMUTE = 23,
        DEV_FUNC_AUTOSHDN_LMODULE = 25,
        DEV_FUNC_AUTOMASK = 28,
        DEV_FUNC_MUT_SNNPWORK = 29,

        // center alarm bits
        EXTALARM_INPUT1 = 0,
        EXTALARM_INPUT2 = 1,
        EXTALARM_INPUT3 = 2,
        EXTALARM_INPUT4 = 3,
        WARNING_CENTER_VOLT = 5
    }
}
