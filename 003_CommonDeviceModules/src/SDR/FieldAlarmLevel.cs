namespace CommonDeviceModules.SDR
{
    /// <summary>
    /// Alarm level of a field, passed to SetAlarmLevel as int.
    /// </summary>
    public enum FieldAlarmLevel
    {
        NoAlarm = 0,
        Warning = 1,
        Alarm = 2
    }
}
