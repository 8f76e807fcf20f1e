using System.Collections.Generic;

namespace DEVICE_BRTS28
{
	/// <summary>
	/// Shared signature of queued actions. The bool is the action's own result.
	/// </summary>
	public delegate bool ActionDelegate(params object[] parameters);

	public enum CommandCode
	{
		V3USER_REFRESH = 0,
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
		FACTORYFIRST
	}

	public interface ISNMPBlock
	{
		List<SNMPCommandField> GetFields();
		List<object> GetSNMPFields();
		bool SyncData(bool autorefresh = true, bool forcerefresh = false);
		/// <summary>
		/// Same shape as DeviceConfigData.GetDeviceFields, so it can serve as that provider.
		/// </summary>
		List<object> GetFieldConfig(bool superuser, bool onlyconfig);
	}

	public enum WindowCodes
	{
		NETWORKSETTINGS = 1,
		SNMPSETTINGS
	}

	/// <summary>
	/// Capability indexes passed to DeviceCapabilities.IsFunctionAvailable: bits of the device
	/// options field and keys of its option table (9, 10, 6, 20), 23 the firmware rule and 29 the
	/// function of the unmute fields.
	/// </summary>
	public enum CapEnum
	{
		TAMPDETECT = 6,
		ADAPTIVEGAIN = 9,
		MUTEHW = 10,
		POWERMANAGER = 20,
		MUTESW = 23,
		UNMUTEHW = 29
	}

	/// <summary>
	/// Alarm levels as CommandField.SetAlarmLevel takes them.
	/// </summary>
	public enum AlarmState
	{
		ALARM_GOOD = 0,
		ALARM_INFO = 1,
		ALARM_ERROR = 2
	}
}
