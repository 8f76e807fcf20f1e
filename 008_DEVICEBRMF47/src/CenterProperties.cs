/*
 * Exposes the center's supply voltages A and B, its configuration state and two configuration
 * commands, update and save, as SNMP-backed fields. InitFields builds the field list once.
 * SyncData refreshes every field, while GetSNMPFields leaves out the two commands marked with the
 * ID "SKIP". Alarm levels are not read here: RefreshAlarms takes the 32-entry bit list produced by
 * CenterAlarms.GetAlarmStateList and maps its supply-voltage and config-error bits onto the
 * matching fields. After that, IsBlockError reports whether any visible field is in alarm.
 */
namespace DEVICE_BRMF47
{
	using System.Collections.Generic;
	using MelveTro.SNMPChannel;
	using EllaNix;
	using CommonHelpers;

	public class CenterProperties : DevParamBlock
	{
		private SNMPCommandField _hardwareVersion;
		private SNMPCommandField _supplyVoltageA;
		private SNMPCommandField _supplyVoltageB;
		private SNMPCommandField _configState;
		private SNMPCommandField _updateConfig;
		private SNMPCommandField _saveConfig;

		public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null)
			: base(parameters, deviceparameters)
		{
			this.InitFields(parameters);
		}

		public SNMPCommandField HardwareVersion
		{
			get
			{
				return this._hardwareVersion;
			}
		}

		public SNMPCommandField SupplyVoltageA
		{
			get
			{
				return this._supplyVoltageA;
			}
		}

		public SNMPCommandField SupplyVoltageB
		{
			get
			{
				return this._supplyVoltageB;
			}
		}

		public SNMPCommandField ConfigState
		{
			get
			{
				return this._configState;
			}
		}

		public SNMPCommandField UpdateConfig
		{
			get
			{
				return this._updateConfig;
			}
		}

		public SNMPCommandField SaveConfig
		{
			get
			{
				return this._saveConfig;
			}
		}

		public override void ChangeDisplayIndex(int newindex)
		{
			// Guards against a call made before InitFields has built the list; every field then
			// gets the same index.
			if (this._fieldlist != null)
			{
				foreach (SNMPCommandField fld in this._fieldlist)
				{
					fld.FieldObject.DisplayIndex = newindex;
				}
			}
		}

		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			this._fieldlist = new List<SNMPCommandField>();
			MelveTro.SNMPConfig config = null;
			CommandField commandfield = null;
			SNMPField field = null;

			config = MelveTro.SNMPConfig.GetConfig(actparameters);
			// Both voltages go through the shared decimal-limiting converter and show the unit V.
			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage A").SetFieldValueConverter(new FieldValueConverter(BRMF47Parameters.LimitDecPlacesConverter)).SetUnit("V"), this._deviceparameters);
			field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.2.1.0", 4, config, commandfield.DisplayName);

			this._supplyVoltageA = new SNMPCommandField(commandfield, field, null, null, null, null, null);
			this._fieldlist.Add(this.SupplyVoltageA);

			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage B").SetFieldValueConverter(new FieldValueConverter(BRMF47Parameters.LimitDecPlacesConverter)).SetUnit("V"), this._deviceparameters);
			field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.2.20.0", 4, config, commandfield.DisplayName);

			this._supplyVoltageB = new SNMPCommandField(commandfield, field, null, null, null, null, null);
			this._fieldlist.Add(this.SupplyVoltageB);

			// Uses InConfigStateConverter and an empty unit instead of a numeric unit.
			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("System Config State").SetUnit("").SetFieldValueConverter(new FieldValueConverter(BRMF47Parameters.InConfigStateConverter)), this._deviceparameters);
			field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.2.3.0", 4, config, commandfield.DisplayName);
			this._configState = new SNMPCommandField(commandfield, field, null, null, null, null, null);
			this._fieldlist.Add(this.ConfigState);

			// The SKIP ID keeps the update and save command fields out of GetSNMPFields, though
			// SyncData still syncs them.
			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Update Config").SetID("SKIP"), this._deviceparameters);
			field = new SNMPField(@".1.3.6.1.4.1.38142.5.1.1.2.15.2.6.0", 2, config, commandfield.DisplayName);

			// No ini or fac objects are given, so GetSNMPFields would add none for these fields
			// even without the SKIP check.
			SNMPField fieldini = null;
			SNMPField fieldfac = null;
			this._updateConfig = new SNMPCommandField(commandfield, field, fieldini, fieldfac, null, null, null);
			this._fieldlist.Add(this.UpdateConfig);

			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Save Config").SetID("SKIP"), this._deviceparameters);
			field = new SNMPField(@".1.3.6.1.4.1.38142.5.1.1.2.15.2.7.0", 2, config, commandfield.DisplayName);

			fieldini = null;
			fieldfac = null;
			this._saveConfig = new SNMPCommandField(commandfield, field, fieldini, fieldfac, null, null, null);
			this._fieldlist.Add(this.SaveConfig);
		}

		public void RefreshAlarms(List<bool> alarmlist)
		{
			// Indices 5, 10 and 7 match SUPPLYVOLTAGE_A, SUPPLYVOLTAGE_B and CONFIGERROR. The
			// guard only rejects null or empty lists, so a list shorter than 11 entries throws,
			// whereas GetAlarmStateList always gives 32.
			if (alarmlist != null && alarmlist.Count > 0)
			{
				// A set bit gives level 2 and a clear bit 0, so each refresh also clears earlier
				// alarms.
				this.SupplyVoltageA.FieldObject.SetAlarmLevel(alarmlist[5] ? 2 : 0);
				this.SupplyVoltageB.FieldObject.SetAlarmLevel(alarmlist[10] ? 2 : 0);
				this.ConfigState.FieldObject.SetAlarmLevel(alarmlist[7] ? 2 : 0);
			}
		}

		public override bool IsParameterMismatch()
		{
			// Always false: this block reports no parameter mismatch.
			return false;
		}

		public override bool IsBlockError()
		{
			bool retval = false;
			if (this._fieldlist != null)
			{
				foreach (SNMPCommandField fld in this._fieldlist)
				{
					// Hidden fields are ignored, so an alarm counts only when its control is
					// visible; the loop checks every field, and a true from any one decides the
					// result.
					if (fld.FieldObject.IsAlarm != 0 && fld.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
					{
						retval = true;
					}
				}
			}

			return retval;
		}

		public bool GetAdapGainState()
		{
			// Always false; no field in this block backs this state.
			return false;
		}

		public override List<SNMPCommandField> GetFields()
		{
			return this.FieldList;
		}

		public override List<object> GetSNMPFields()
		{
			List<object> returnlist = new List<object>();
			foreach (SNMPCommandField fld in this.FieldList)
			{
				// Fields with ID SKIP contribute nothing; the others add their main object, then
				// ini and fac objects when present.
				if (fld.FieldObject.ID != "SKIP")
				{
					returnlist.Add(fld.SNMPObject);

					if (fld.SNMPObjectIni != null)
					{
						returnlist.Add(fld.SNMPObjectIni);
					}

					if (fld.SNMPObjectFac != null)
					{
						returnlist.Add(fld.SNMPObjectFac);
					}
				}
			}

			return returnlist;
		}

		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (SNMPCommandField fld in this.FieldList)
			{
				fld.SyncValues(autorefresh, forcerefresh);
			}

			// Returns true regardless of the field results.
			return true;
		}

		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			// Returns an empty list for any arguments, so this block offers no config fields.
			List<object> returnobj = new List<object>();

			return returnobj;
		}
	}
}
