/*
 * Exposes a device's center voltages, current and config controls as a block of SNMP-backed
 * fields. After the base constructor, InitFields builds seven fields, each pairing a display
 * CommandField with an SNMPField bound to one OID, and stores them in _fieldlist in a fixed order.
 * SyncData passes synchronization to every field. RefreshAlarms maps entries of an external bool
 * list to alarm levels, and IsBlockError then reports whether any visible field is in alarm.
 * GetSNMPFields and GetFieldConfig hand SNMP objects to callers, and GetSNMPFields leaves out
 * fields whose ID is "SKIP".
 */
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
// Parameterblock for center parameters
namespace DEVICE_BRMF38
{
	public class CenterProperties : DevParamBlock
	{
		private SNMPCommandField _centervoltage;
		private SNMPCommandField _centervoltageA;
		private SNMPCommandField _centervoltageB;
		private SNMPCommandField _centercurrent;
		private SNMPCommandField _configState;
		private SNMPCommandField _updateConfig;
		private SNMPCommandField _saveConfig;

		public CenterProperties(System.Collections.Generic.Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
		{
			// The properties and methods below read the fields that this call creates.
			InitFields(parameters);
		}

		public SNMPCommandField CenterVoltage { get { return _centervoltage; } }
		public SNMPCommandField CenterVoltageA { get { return _centervoltageA; } }
		public SNMPCommandField CenterVoltageB { get { return _centervoltageB; } }
		public SNMPCommandField CenterCurrent { get { return _centercurrent; } }
		public SNMPCommandField ConfigState { get { return _configState; } }
		public SNMPCommandField UpdateConfig { get { return _updateConfig; } }
		public SNMPCommandField SaveConfig { get { return _saveConfig; } }

		/// <summary>
		/// Gives every field the same display index so the whole block moves as one unit; does
		/// nothing if the field list was never built.
		/// </summary>
		public override void ChangeDisplayIndex(int newindex)
		{
			if (_fieldlist != null)
			{
				foreach (var field in _fieldlist)
				{
					field.FieldObject.DisplayIndex = newindex;
				}
			}
		}

		protected override void InitFields(System.Collections.Generic.Dictionary<string, string> actparameters)
		{
			// A new list is made on each call, so calling InitFields again replaces the fields
			// rather than appending to them.
			_fieldlist = new System.Collections.Generic.List<SNMPCommandField>();
			// All seven SNMPFields share this one SNMP config, which is derived from the
			// parameters passed in.
			var config = MelveTro.SNMPConfig.GetConfig(actparameters);
			var field = new CommandField(new CommandFieldConfig().SetDisplayName("Center Voltage").SetFieldValueConverter(BRMF38Parameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters,
				"---");
			// Each field reads its own OID as Integer32; the trailing arguments are the same for
			// all seven fields.
			var snmpField = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.25.0", SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
			_centervoltage = new SNMPCommandField(field, snmpField);
			_fieldlist.Add(CenterVoltage);
			field = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage A").SetFieldValueConverter(BRMF38Parameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters,
				"---");
			snmpField = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.1.0", SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
			_centervoltageA = new SNMPCommandField(field, snmpField);
			_fieldlist.Add(CenterVoltageA);
			field = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage B").SetFieldValueConverter(BRMF38Parameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters,
				"---");
			snmpField = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.20.0", SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
			_centervoltageB = new SNMPCommandField(field, snmpField);
			_fieldlist.Add(CenterVoltageB);
			field = new CommandField(new CommandFieldConfig().SetDisplayName("Master Current").SetFieldValueConverter(BRMF38Parameters.LimitDecPlacesConverter).SetUnit("A"), _deviceparameters,
				"---");
			snmpField = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.2.0", SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
			_centercurrent = new SNMPCommandField(field, snmpField);
			_fieldlist.Add(CenterCurrent);
			field = new CommandField(new CommandFieldConfig().SetDisplayName("System Config State").SetUnit("").SetFieldValueConverter(BRMF38Parameters.InConfigStateConverter), _deviceparameters, "---");
			snmpField = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.3.0", SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
			_configState = new SNMPCommandField(field, snmpField);
			_fieldlist.Add(ConfigState);
			// The ID "SKIP" keeps Update Config and Save Config out of GetSNMPFields, but they
			// stay in FieldList and are still synced by SyncData.
			field = new CommandField(new CommandFieldConfig().SetDisplayName("Update Config").SetID("SKIP"), _deviceparameters, "---");
			snmpField = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.6.0", SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
			_updateConfig = new SNMPCommandField(field, snmpField);
			_fieldlist.Add(UpdateConfig);
			field = new CommandField(new CommandFieldConfig().SetDisplayName("Save Config").SetID("SKIP"), _deviceparameters, "---");
			snmpField = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.7.0", SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
			_saveConfig = new SNMPCommandField(field, snmpField);
			_fieldlist.Add(SaveConfig);
		}

		public void RefreshAlarms(System.Collections.Generic.List<bool> alarmlist)
		{
			// A null or empty list leaves all alarm levels unchanged. A non-empty list must hold
			// at least 11 entries, because index 10 is read; a shorter one throws
			// ArgumentOutOfRangeException.
			if (alarmlist != null && alarmlist.Count > 0)
			{
				// Center voltage is always reset to level 0. The other fields get level 2 (bit 1)
				// when their flag is true, so alarmlist[10] == true gives Supply Voltage B level
				// 2, and false gives 0.
				CenterVoltage.FieldObject.SetAlarmLevel(0);
				CenterVoltageA.FieldObject.SetAlarmLevel(alarmlist[5] == true ? (1 << 1) : 0);
				CenterVoltageB.FieldObject.SetAlarmLevel(alarmlist[10] == true ? (1 << 1) : 0);
				CenterCurrent.FieldObject.SetAlarmLevel(alarmlist[6] == true ? (1 << 1) : 0);
				ConfigState.FieldObject.SetAlarmLevel(alarmlist[7] == true ? (1 << 1) : 0);
			}
		}

		/// <summary>
		/// This block never reports a parameter mismatch, whatever the check mode.
		/// </summary>
		public override bool IsParameterMismatch(CheckMode checkMode)
		{
			return false;
		}

		public override bool IsBlockError()
		{
			var error = false;
			if (_fieldlist != null)
			{
				foreach (SNMPCommandField field in _fieldlist)
				{
					// Only visible fields count, so a hidden field in alarm does not make the
					// block an error. The loop keeps running after a match, but the result is the
					// same.
					if (field.FieldObject.IsAlarm != 0 && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
					{
						error = true;
					}
				}
			}
			return error;
		}

		public bool GetAdapGainState()
		{
			// Returns true only when the Save Config field's current text is exactly "ENABLED";
			// the comparison is case-sensitive.
			if (SaveConfig.FieldObject.MomText == "ENABLED")
				return true;
			return false;
		}

		public override System.Collections.Generic.List<SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		public override System.Collections.Generic.List<object> GetSNMPFields()
		{
			var result = new System.Collections.Generic.List<object>();
			// For each non-SKIP field, in list order, the main SNMP object is added, then its Ini
			// and Fac objects when they are present.
			foreach (SNMPCommandField field in FieldList)
			{
				if (field.FieldObject.ID != "SKIP")
				{
					result.Add(field.SNMPObject);
					if (field.SNMPObjectIni != null)
					{
						result.Add(field.SNMPObjectIni);
					}
					if (field.SNMPObjectFac != null)
					{
						result.Add(field.SNMPObjectFac);
					}
				}
			}
			return result;
		}

		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (SNMPCommandField field in FieldList)
			{
				// Every field is synced, including the SKIP ones; the method returns true
				// regardless of what the fields do.
				field.SyncValues(autorefresh, forcerefresh);
			}
			return true;
		}

		public override System.Collections.Generic.List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			var result = new System.Collections.Generic.List<object>();
			// The superuser flag is not used. When onlyconfig is true the list is empty; otherwise
			// it holds only the center voltage and master current objects.
			if (!onlyconfig)
			{
				result.Add(CenterVoltage.SNMPObject);
				result.Add(CenterCurrent.SNMPObject);
			}
			return result;
		}
	}
}
