namespace CommonHelpers
{
	/// <summary>
	/// Alarm levels as the fields and alarm items hold them (ints): 0 is no alarm, 2 an alarm, the
	/// same values as AlarmsHelper.NOALARM and AlarmsHelper.ERROR.
	/// </summary>
	public static class AlarmValues
	{
		public const int ALARM_LEVEL_CLEARED = 0;
		public const int ALARM_LEVEL_MAJOR = 2;
	}

	public static class MessageLevel
	{
		public const int ML_TEXT = 0;
		public const int ML_ALARM = 2;
	}

	public static class UPAlarmState
	{
		public const int AS_OK = 0;
	}

	public static class Definitions
	{
		public static class DeviceAlarmState
		{
			public const int NoAlarm = 0;
			public const int Alarm = 2;
		}
	}
}
