/*
 * Models the device's external alarm inputs as nine SNMP command fields: a polarity and a name for
 * each of the four inputs, plus a fan installed flag. InitFields, called from the constructor,
 * builds all of them into the shared field list, and SyncData, GetSNMPFields and GetFieldConfig
 * walk that list in the same order. RefreshAlarms takes a list of alarm bits, such as the one
 * GetAlarmStateList in CenterAlarms returns, and sets an alarm level on the polarity field of each
 * of the four inputs: 2 where that input's bit is set, 0 where it is clear. Unlike in
 * CenterAlarms, each CommandField here also receives the device parameters.
 */
using System.Collections.Generic;
using MelveTro;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55
{
	public class ExternalAlarms : CommonDeviceModules.ParameterBlock.DevParamBlock
	{
		#region variables
		/// <summary>
		/// Integer32 fields, one per input. Besides holding the setting, RefreshAlarms uses them to
		/// carry the alarm level of their input.
		/// </summary>
		private SNMPCommandFieldLocal _ext1polarity;
		private SNMPCommandFieldLocal _ext2polarity;
		private SNMPCommandFieldLocal _ext3polarity;
		private SNMPCommandFieldLocal _ext4polarity;
		/// <summary>
		/// OctetString fields holding the name of each input.
		/// </summary>
		private SNMPCommandFieldLocal _ext1name;
		private SNMPCommandFieldLocal _ext2name;
		private SNMPCommandFieldLocal _ext3name;
		private SNMPCommandFieldLocal _ext4name;
		/// <summary>
		/// Lives under a different OID subtree from the eight input fields and gets no SetID call,
		/// but it still joins the field list.
		/// </summary>
		private SNMPCommandFieldLocal _faninstalled;
		#endregion
		#region constructor
		public ExternalAlarms(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
		{
			// After construction every property below is non-null, since InitFields assigns all
			// nine backing fields.
			InitFields(parameters);
		}
		#endregion
		#region properties
		public SNMPCommandFieldLocal Ext1Polarity
		{
			get
			{
				return _ext1polarity;
			}
		}

		public SNMPCommandFieldLocal Ext2Polarity
		{
			get
			{
				return _ext2polarity;
			}
		}

		public SNMPCommandFieldLocal Ext3Polarity
		{
			get
			{
				return _ext3polarity;
			}
		}

		public SNMPCommandFieldLocal Ext4Polarity
		{
			get
			{
				return _ext4polarity;
			}
		}

		public SNMPCommandFieldLocal Ext1Name
		{
			get
			{
				return _ext1name;
			}
		}

		public SNMPCommandFieldLocal Ext2Name
		{
			get
			{
				return _ext2name;
			}
		}

		public SNMPCommandFieldLocal Ext3Name
		{
			get
			{
				return _ext3name;
			}
		}

		public SNMPCommandFieldLocal Ext4Name
		{
			get
			{
				return _ext4name;
			}
		}
		public SNMPCommandFieldLocal FanInstalled
		{
			get
			{
				return _faninstalled;
			}
		}
		#endregion
		#region method
		/// <summary>
		/// prüft die parameter auf übereinstimmung der Ist- zu den Sollparametern
		/// </summary>
		public override bool IsParameterMismatch(CommonDeviceModules.ParameterBlock.DevParamBlock.CheckMode checkMode)
		{
			// Defers to the base check unchanged, for every mode.
			return base.IsParameterMismatch(checkMode);
		}

		/// <summary>
		/// Builds the fields in a fixed order: four polarities, four names, then the fan flag. The
		/// four polarity fields share one ID and the four name fields share another. Callers that
		/// need to tell the inputs apart must use the field objects or their display names, not the
		/// ID.
		/// </summary>
		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

			SNMPConfig snmpdata = null;
			CommonHelpers.CommandField commandfield = null;
			SNMPChannel.SNMPField snmpfield = null;
			SNMPChannel.SNMPField snmpfieldIni = null;
			SNMPChannel.SNMPField snmpfieldFac = null;

			CommonHelpers.CommandFieldConfig fieldconfig = null;

			// One SNMPConfig built from the constructor parameters is shared by all nine SNMP
			// fields.
			snmpdata = SNMPConfig.GetConfig(actparameters);
			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity").SetID("EXTALARMPOALARITY");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			// In both the polarity rows and the name rows, the last OID component selects the
			// input, 1 to 4.
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.6.1.2.1", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_ext1polarity = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(Ext1Polarity);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity").SetID("EXTALARMPOALARITY");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.6.1.2.2", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_ext2polarity = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(Ext2Polarity);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity").SetID("EXTALARMPOALARITY");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.6.1.2.3", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_ext3polarity = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(Ext3Polarity);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity").SetID("EXTALARMPOALARITY");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.6.1.2.4", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_ext4polarity = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(Ext4Polarity);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("External Alarm 1 Name").SetID("EXTALARMNAME");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.6.1.3.1", SnmpType.OctetString, snmpdata, commandfield.DisplayName);
			_ext1name = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(Ext1Name);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("External Alarm 2 Name").SetID("EXTALARMNAME");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.6.1.3.2", SnmpType.OctetString, snmpdata, commandfield.DisplayName);
			_ext2name = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(Ext2Name);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("External Alarm 3 Name").SetID("EXTALARMNAME");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.6.1.3.3", SnmpType.OctetString, snmpdata, commandfield.DisplayName);
			_ext3name = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(Ext3Name);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("External Alarm 4 Name").SetID("EXTALARMNAME");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.6.1.3.4", SnmpType.OctetString, snmpdata, commandfield.DisplayName);
			_ext4name = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(Ext4Name);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("Fan Installed");
			commandfield = new CommonHelpers.CommandField(fieldconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_faninstalled = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(FanInstalled);
		}

		/// <summary>
		/// Listet alle verwendeten SNMP Felder auf
		/// </summary>
		public override List<object> GetSNMPFields()
		{
			List<object> snmplist = new List<object>();
			// Each entry of FieldList is cast to SNMPCommandFieldLocal, which holds for every
			// field InitFields adds. When present, the optional Ini and Fac objects follow their
			// main object.
			foreach (SNMPCommandFieldLocal field in FieldList)
			{
				snmplist.Add(field.SNMPObject);
				if (field.SNMPObjectIni != null)
					snmplist.Add(field.SNMPObjectIni);
				if (field.SNMPObjectFac != null)
					snmplist.Add(field.SNMPObjectFac);
			}
			return snmplist;
		}

		/// <summary>
		/// refershed die Parameter des devices
		/// </summary>
		/// <param name="autorefresh">liest automatische die parameter bei nötigkeit im Bus</param>
		/// <param name="forcerefresh">liest die parameter zwangsweise</param>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			// Passes both flags on to every field and returns true regardless of what each field
			// does.
			foreach (SNMPCommandFieldLocal field in FieldList)
			{
				field.SyncValues(autorefresh, forcerefresh);
			}
			return true;
		}

		/// <summary>
		/// List positions 0 to 3 map to inputs 1 to 4, matching the EXT1 to EXT4 constants in
		/// CenterAlarms. A set bit gives alarm level 2 and a clear one gives 0, the same pair
		/// GetAlarmStateList writes to AlarmState. A null list changes nothing. A list with fewer
		/// than four entries makes the List indexer throw ArgumentOutOfRangeException before all
		/// four levels are set.
		/// </summary>
		public void RefreshAlarms(List<bool> alarmlist)
		{
			if (alarmlist != null)
			{
				Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[0] ? 2 : 0);
				Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
				Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[2] ? 2 : 0);
				Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[3] ? 2 : 0);
			}
		}
		#endregion
		#region IParameter

		/// <summary>
		/// Returns a list of configuration values
		/// </summary>
		/// <param name="superuser">true for export of write-protected values</param>
		/// <param name="onlyconfig">true to only return configuration values (excludes service values)</param>
		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			// The superuser and onlyconfig arguments are not used. Every field whose ID differs
			// from string.Empty contributes only its main SNMP object, never the Ini or Fac
			// objects that GetSNMPFields adds.
			List<object> snmplist = new List<object>();
			foreach (SNMPCommandFieldLocal field in FieldList)
			{
				if (field.FieldObject.ID != string.Empty)
					snmplist.Add(field.SNMPObject);
			}
			return snmplist;
		}

		#endregion
	}
}
