namespace DEVICE_BRDF38
{
    /// <summary>
    /// Alarm state of a field, as IsAlarm holds it and SetAlarmLevel takes it.
    /// </summary>
    public static class AlarmState
    {
        public const int inactive = 0;
        public const int alarm = 2;
    }

    /// <summary>
    /// Alarm level of a field, as SetAlarmLevel takes it.
    /// </summary>
    public static class eAlarmLevel
    {
        public const int OK = 0;
        public const int High = 2;
    }
}
