/*
 * Builds and manages the monitoring fields for one BRSC10 center (laser and photodiode monitors,
 * their compensation levels, temperature, supply voltages, connection state and tamper) as
 * SNMP-backed display fields. The constructor stores the RF and slave indices and then calls
 * InitFields, which uses those indices to derive every OID and collects the SNMP-backed fields
 * into _fieldlist in a fixed order. Later calls work on that list: SyncData refreshes every entry,
 * GetSNMPFields gathers their SNMP objects, and IsBlockError and ChangeDisplayIndex read or change
 * their display state. RefreshAlarms maps an externally supplied list of alarm flags onto field
 * alarm levels.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRSC10
{
	public class CenterProperties : DevParamBlock
	{
		/// <summary>
		/// RF index passed to HelperClass.GenerateOid for every OID, so it must be set before
		/// InitFields runs.
		/// </summary>
		private int _rfIndex;

		/// <summary>
		/// Slave index passed to HelperClass.GenerateOid alongside _rfIndex when each OID is built.
		/// </summary>
		private int _slaveIndex;

		private SNMPCommandField _ldMonitor;

		/// <summary>
		/// Compensation-level field built with three SNMP objects: a value, a minimum and a
		/// maximum.
		/// </summary>
		private SNMPCommandField _ldMonitorComp;

		private CommandField _ldAlarm;

		private SNMPCommandField _pdMonitor;

		private SNMPCommandField _pdMonitorComp;

		private CommandField _pdAlarm;

		private SNMPCommandField _centerTemperature;

		private SNMPCommandField _centervoltage;

		private SNMPCommandField _supplyVoltageA;

		private SNMPCommandField _supplyVoltageB;

		private SNMPCommandField _centerconnected;

		private CommandField _pamstate;

		private CommandField _pamstate2;

		/// <summary>
		/// Tamper has no SNMP object of its own; its shown value and alarm level come only from
		/// RefreshAlarms.
		/// </summary>
		private SNMPCommandField _tamper;

		/// <summary>
		/// Prefix handed to HelperClass.GenerateOid together with each full OID template and the
		/// two indices.
		/// </summary>
		protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

		public SNMPCommandField LDMonitor => _ldMonitor;

		public SNMPCommandField LDCMonitorComp => _ldMonitorComp;

		public CommandField LDAlarm => _ldAlarm;

		public SNMPCommandField PDMonitor => _pdMonitor;

		public SNMPCommandField PDMonitorComp => _pdMonitorComp;

		public CommandField PDAlarm => _pdAlarm;

		public SNMPCommandField CenterTemperature => _centerTemperature;

		public SNMPCommandField CenterVoltage => _centervoltage;

		public SNMPCommandField SupplyVoltageA => _supplyVoltageA;

		public SNMPCommandField SupplyVoltageB => _supplyVoltageB;

		public SNMPCommandField CenterConnected => _centerconnected;

		public CommandField PAMState => _pamstate;

		public CommandField PAMState2 => _pamstate2;

		public SNMPCommandField Tamper => _tamper;

		/// <summary>
		/// Defaults of 1 for both indices select the first RF path and first slave when the caller
		/// gives none.
		/// </summary>
		public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
			: base(parameters, deviceparameters)
		{
			_rfIndex = rfIndex;
			_slaveIndex = slaveIndex;
			// Runs last because InitFields reads _rfIndex and _slaveIndex to build the OIDs.
			InitFields(parameters);
		}

		public override void ChangeDisplayIndex(int newindex)
		{
			if (_fieldlist != null)
			{
				// Only the SNMP-backed fields are in _fieldlist, so the PAM state and alarm
				// CommandFields keep their display index.
				foreach (SNMPCommandField field in _fieldlist)
				{
					field.FieldObject.DisplayIndex = newindex;
				}
			}
		}

		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// A new list replaces any earlier one, so calling InitFields again drops the fields
			// built before.
			_fieldlist = new List<SNMPCommandField>();
			SNMPConfig sNMPConfig = SNMPConfig.GetConfig(actparameters);
			// The PAM-state and alarm fields get an empty initial value and no SNMP object, and
			// they are not added to _fieldlist; only RefreshAlarms changes them.
			CommandFieldConfig commandFieldConfig = new CommandFieldConfig().SetDisplayName("DAB PAM State");
			_pamstate = new CommandField(commandFieldConfig, _deviceparameters, string.Empty);
			commandFieldConfig = new CommandFieldConfig().SetDisplayName("FM PAM State");
			_pamstate2 = new CommandField(commandFieldConfig, _deviceparameters, string.Empty);
			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Alarm");
			_ldAlarm = new CommandField(commandFieldConfig, _deviceparameters, string.Empty);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Alarm");
			_pdAlarm = new CommandField(commandFieldConfig, _deviceparameters, string.Empty);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Monitor").SetUnit("V").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter);
			// Measured fields start with "---" as their value, which stays until a sync supplies a
			// reading.
			CommandField result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			SNMPField sNMPField = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.1.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			_ldMonitor = new SNMPCommandField(result, sNMPField);
			_fieldlist.Add(LDMonitor);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Monitor").SetUnit("V").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter);
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			sNMPField = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.2.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			_pdMonitor = new SNMPCommandField(result, sNMPField);
			_fieldlist.Add(PDMonitor);

			// Both compensation-level fields share the ID "LDPD"; each gets a value OID plus two
			// further OIDs that differ only in the digit before the last.
			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Monitor Comp. lvl").SetUnit("V").SetID("LDPD").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter);
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			sNMPField = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4" + ".1.4.3.13.8.4.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			SNMPField snmpobjectmin = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4" + ".1.4.3.13.8.4.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			SNMPField snmpobjectmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4" + ".1.4.3.13.8.4.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			_ldMonitorComp = new SNMPCommandField(result, sNMPField, snmpobjectmin, snmpobjectmax);
			_fieldlist.Add(LDCMonitorComp);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Monitor Comp. lvl").SetUnit("V").SetID("LDPD").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter);
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			sNMPField = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4" + ".1.4.3.13.8.5.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			snmpobjectmin = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4" + ".1.4.3.13.8.5.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			snmpobjectmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4" + ".1.4.3.13.8.5.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			_pdMonitorComp = new SNMPCommandField(result, sNMPField, snmpobjectmin, snmpobjectmax);
			_fieldlist.Add(PDMonitorComp);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter);
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			sNMPField = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.4.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			_centerTemperature = new SNMPCommandField(result, sNMPField);
			_fieldlist.Add(CenterTemperature);
			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Center Voltage").SetUnit("V").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter);
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			sNMPField = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.65.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			_centervoltage = new SNMPCommandField(result, sNMPField);
			_fieldlist.Add(CenterVoltage);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Supply Voltage A").SetUnit("V").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter);
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			sNMPField = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.5.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			_supplyVoltageA = new SNMPCommandField(result, sNMPField);
			_fieldlist.Add(SupplyVoltageA);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Supply Voltage B").SetUnit("V").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter);
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			sNMPField = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.6.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sNMPConfig, result.DisplayName);
			_supplyVoltageB = new SNMPCommandField(result, sNMPField);
			_fieldlist.Add(SupplyVoltageB);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Center Connected");
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			// Uses type code 2 where the voltage readings use 4, and shares its OID template with
			// Supply Voltage A.
			sNMPField = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.5.0", _oidPreTag, _rfIndex, _slaveIndex), 2, sNMPConfig, result.DisplayName);
			_centerconnected = new SNMPCommandField(result, sNMPField);
			_fieldlist.Add(CenterConnected);

			commandFieldConfig = new CommandFieldConfig().SetDisplayName("Tamper").SetID("ADAPGAINLEVEL");
			result = new CommandField(commandFieldConfig, _deviceparameters, "---");
			sNMPField = null;
			snmpobjectmin = null;
			snmpobjectmax = null;
			// Passing null for the value, minimum and maximum objects keeps Tamper in _fieldlist
			// with no SNMP object.
			_tamper = new SNMPCommandField(result, sNMPField, snmpobjectmin, snmpobjectmax);
			_fieldlist.Add(Tamper);
		}

		public void RefreshAlarms(List<bool> alarmlist)
		{
			// An empty or null list leaves every alarm level unchanged. A non-empty list must
			// still reach the highest CenterAlarms index used here, or indexing it throws
			// ArgumentOutOfRangeException.
			if (alarmlist != null && alarmlist.Count > 0)
			{
				// Each flag maps to alarm level 2 when set and 0 when clear; for example, a true
				// V12V entry gives Supply Voltage A level 2.
				SupplyVoltageA.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.V12V] ? 2 : 0);
				SupplyVoltageB.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.V12V_B] ? 2 : 0);
				PDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.PDLEVELA] ? 2 : 0);
				PAMState.SetAlarmLevel(alarmlist[CenterAlarms.PAMSTATE] ? 2 : 0);
				PAMState2.SetAlarmLevel(alarmlist[CenterAlarms.PAMSTATE2] ? 2 : 0);
				Tamper.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.TAMPER] ? 2 : 0);
				// The tamper flag also sets the shown text, so a true flag shows "OPEN" and a
				// false one "CLOSED".
				Tamper.FieldObject.SetMomValue(alarmlist[CenterAlarms.TAMPER] ? "OPEN" : "CLOSED", false, false, true);
				LDAlarm.SetAlarmLevel(alarmlist[CenterAlarms.LDALARMA] ? 2 : 0);
				LDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LDLEVELA] ? 2 : 0);
				PDAlarm.SetAlarmLevel(alarmlist[CenterAlarms.PDALARMA] ? 2 : 0);
				PDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.PDLEVELA] ? 2 : 0);
			}
		}

		public override bool IsParameterMismatch()
		{
			// Always reports no mismatch whatever the field values are.
			return false;
		}

		public override bool IsBlockError()
		{
			// True when at least one field in _fieldlist has a nonzero IsAlarm while its control
			// is visible. Hidden fields are ignored, and so are the PAM and alarm CommandFields
			// outside the list.
			bool result = false;
			if (_fieldlist != null)
			{
				foreach (SNMPCommandField field in _fieldlist)
				{
					// The loop keeps going after a hit; the result is the same, since result is
					// only ever set to true.
					if (field.FieldObject.IsAlarm != 0 && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
					{
						result = true;
					}
				}
				return result;
			}
			return result;
		}

		public bool GetAdapGainState()
		{
			// Always returns false; no field is read.
			return false;
		}

		public override List<SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		public override List<object> GetSNMPFields()
		{
			// For each field the main SNMP object is added first, followed by SNMPObjectIni and
			// SNMPObjectFac when they are non-null. For example, a field with both extras adds
			// three entries in a row.
			List<object> list = new List<object>();
			foreach (SNMPCommandField field in FieldList)
			{
				list.Add(field.SNMPObject);
				if (field.SNMPObjectIni != null)
				{
					list.Add(field.SNMPObjectIni);
				}
				if (field.SNMPObjectFac != null)
				{
					list.Add(field.SNMPObjectFac);
				}
			}
			return list;
		}

		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			// Passes both flags unchanged to each field's SyncValues, in list order.
			foreach (SNMPCommandField field in FieldList)
			{
				field.SyncValues(autorefresh, forcerefresh);
			}
			// Returns true even if a field's sync does not succeed, since no per-field result is
			// checked.
			return true;
		}

		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			// Whatever superuser is, the list holds only the Center Voltage SNMP object when
			// onlyconfig is false and is empty when it is true.
			List<object> list = new List<object>();
			if (!onlyconfig)
			{
				list.Add(CenterVoltage.SNMPObject);
			}
			return list;
		}
	}
}
