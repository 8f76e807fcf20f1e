namespace DEVICE_DDAS
{
    /// <summary>
    /// Positions of the low SAW module's alarms in the device alarm list (as the SDR sibling
    /// BRTL44 reads them in its LSawModuleData).
    /// </summary>
    public enum LAlarmDef
    {
        PAMSUPPLYNOK = 10,
        IMODULETOOHIGH = 12,
        IPAMTOOHIGH = 14,
        TEMPERROR = 22,
        SYNTHLOCK = 24,
        TOOMUCHFORWPOW = 26
    }
}
