namespace DEVICE_BRPL25
{
    /// <summary>
    /// Alarm levels the blocks hand to CommandField.SetAlarmLevel (values as 010's PowerManager uses them).
    /// </summary>
    public static class Alarmlevel
    {
        public const int Normal = 0;
        public const int Critical = 2;
    }
}
