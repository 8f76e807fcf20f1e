namespace DEVICE_BRMF47
{
    /// <summary>
    /// Capability indices for DeviceCapabilities.IsFunctionAvailable: bit numbers of the options
    /// bitmask, named as in FactoryData's feature list.
    /// </summary>
    public enum CapabilityFunction
    {
        DryAlarmRelay = 0,
        ExternalAlarms = 3,
        MajorAlarm = 7,
        ErrorLog = 14,
        PAControlLine = 20,
        RedundantPower = 22,
        Cycle4S = 28,
    }

    /// <summary>
    /// Privilege levels of the logged-in user, as the device reports them.
    /// </summary>
    public enum SecurityLevel
    {
        None,
        ReadOnly,
        LimitedReadWrite,
        ReadWrite,
        Administrator,
    }

    /// <summary>
    /// What DeviceIndex shows as selected: the device, an RF module or a slave.
    /// </summary>
    public enum DeviceSelectedIndex
    {
        DEVICEINDEX,
        MODULEINDEX,
        SLAVEINDEX,
    }
}
