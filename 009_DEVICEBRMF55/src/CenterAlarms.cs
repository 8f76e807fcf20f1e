/*
 * Models the device's center alarm block as five SNMP command fields plus an in-memory list of
 * eleven AlarmItem entries, one for each bit index in the consts region. The constructor builds
 * the fields first and then the list, so the mask methods can assume both exist. Trap and dry
 * enable flags are edited on the list items. SetAlarmMask packs them into integer bitmasks and
 * writes them as command values, while RefreshAlarmMask and GetAlarmStateList unpack the fields'
 * momentary text back onto the items. SyncData, GetSNMPFields and GetFieldConfig all walk the
 * shared field list that InitFields builds.
 */
using System;
using System.Collections.Generic;

using MelveTro;
using CommonHelpers;
using static CommonDeviceModules.AlarmMask;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55
{
	public class CenterAlarms : CommonDeviceModules.ParameterBlock.DevParamBlock
	{
		#region consts
		/// <summary>
		/// Bit positions within the alarm bitmasks. Each AlarmItem created in FillAlarmMask carries
		/// one of these as its AlarmIndex, and with values 0 to 10 every packed mask stays below
		/// 2048.
		/// </summary>
		public const int EXT1 = 0;
		public const int EXT2 = 1;
		public const int EXT3 = 2;
		public const int EXT4 = 3;
		public const int TAMPER = 4;
		public const int SUPPLYVOLTAGE_A = 5;
		public const int SUPPLYCURRENT = 6;
		public const int CONFIGERROR = 7;
		public const int GSMMODEM = 8;
		public const int ERRORLOGFULL = 9;
		public const int SUPPLYVOLTAGE_B = 10;
		#endregion

		public CenterAlarms(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
		{
			// The fields are built before the alarm list. Neither step depends on the other, but
			// every mask method needs both to be non-null.
			InitFields(parameters);
			FillAlarmMask();
		}

		#region variables
		/// <summary>
		/// One entry per alarm bit, shared by the check, clear, set and refresh methods, which all
		/// change the flags on these items in place rather than rebuilding the list.
		/// </summary>
		private List<AlarmItem> _alarmmask;
		private SNMPCommandFieldLocal _centeralarmmom;
		private SNMPCommandFieldLocal _centeralarmtrapmask;
		private SNMPCommandFieldLocal _centeralarmdrymask;
		private SNMPCommandFieldLocal _centeralarmdrypolarity;
		private SNMPCommandFieldLocal _dryContactOperationMode;
		#endregion
		#region properties
		/// <summary>
		/// Gets the alarm mask list object
		/// </summary>
		public List<AlarmItem> AlarmMask
		{
			get
			{
				return _alarmmask;
			}
		}

		/// <summary>
		/// Gets the command 
		/// </summary>
		public SNMPCommandFieldLocal CenterAlarmMom
		{
			get
			{
				return _centeralarmmom;
			}
		}

		public SNMPCommandFieldLocal CenterAlarmTrapMask
		{
			get
			{
				return _centeralarmtrapmask;
			}
		}

		public SNMPCommandFieldLocal CenterAlarmDryMask
		{
			get
			{
				return _centeralarmdrymask;
			}
		}

		public SNMPCommandFieldLocal CenterAlarmDryPolarity
		{
			get
			{
				return _centeralarmdrypolarity;
			}
		}

		public SNMPCommandFieldLocal DryContactOperationMode
		{
			get
			{
				return _dryContactOperationMode;
			}
		}
		#endregion
		#region methods
		/// <summary>
		/// prüft die parameter auf übereinstimmung der Ist- zu den Sollparametern
		/// </summary>
		public override bool IsParameterMismatch(CommonDeviceModules.ParameterBlock.DevParamBlock.CheckMode checkMode)
		{
			// Reports no mismatch for this block, whatever the check mode.
			return false;
		}

		/// <summary>
		/// The order of the Add calls fixes the iteration order of the other loops but not the
		/// bits, which come only from each item's index.
		/// </summary>
		private void FillAlarmMask()
		{
			_alarmmask = new List<AlarmItem>();
			_alarmmask.Add(new AlarmItem("External Alarm 1", EXT1));
			_alarmmask.Add(new AlarmItem("External Alarm 2", EXT2));
			_alarmmask.Add(new AlarmItem("External Alarm 3", EXT3));
			_alarmmask.Add(new AlarmItem("External Alarm 4", EXT4));
			_alarmmask.Add(new AlarmItem("Tamper", TAMPER));
			_alarmmask.Add(new AlarmItem("Center Supply Voltage", SUPPLYVOLTAGE_A));
			_alarmmask.Add(new AlarmItem("Master Current", SUPPLYCURRENT));
			_alarmmask.Add(new AlarmItem("System Config Error", CONFIGERROR));
			_alarmmask.Add(new AlarmItem("Modem", GSMMODEM));
			_alarmmask.Add(new AlarmItem("Error Log Full", ERRORLOGFULL));
			_alarmmask.Add(new AlarmItem("Supply Voltage B", SUPPLYVOLTAGE_B));
		}

		/// <summary>
		/// This only sets flags. A false argument leaves that flag as it was, so with the defaults
		/// every trap flag becomes true and the dry flags are untouched. Nothing is written to the
		/// fields until SetAlarmMask is called.
		/// </summary>
		public void CheckAllAlarms(bool checktrap=true, bool checkdry=false)
		{
			foreach (var alarm in _alarmmask)
			{
				alarm.TrapEnable = checktrap || alarm.TrapEnable;
				alarm.DryEnable = checkdry || alarm.DryEnable;
			}
		}

		/// <summary>
		/// Mirror of CheckAllAlarms: a true argument clears that flag on every item, and a false
		/// one keeps the current value. The defaults clear both.
		/// </summary>
		public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
		{
			foreach (var alarm in _alarmmask)
			{
				alarm.TrapEnable = (!cleartrap) && alarm.TrapEnable;
				alarm.DryEnable = (!cleardry) && alarm.DryEnable;
			}
		}

		/// <summary>
		/// Packs the flags into two integers by adding 2 raised to each enabled item's index. For
		/// example, trap enabled on EXT1 (0) and TAMPER (4) gives 1 + 16 = 17, which is sent as the
		/// string "17". Every index appears once in the list, so the sums never carry into another
		/// bit.
		/// </summary>
		public void SetAlarmMask()
		{
			int traprettval = 0;
			int drylayettval = 0;

			foreach (var alarm in _alarmmask)
			{
				if (alarm.TrapEnable)
				{
					traprettval += (int)Math.Pow(2.0, alarm.AlarmIndex);
				}
				if (alarm.DryEnable)
				{
					drylayettval += (int)Math.Pow(2.0, alarm.AlarmIndex);
				}

			}
			// Both masks are written on every call, even if only one set of flags changed.
			CenterAlarmTrapMask.FieldObject.SetCommandValue(traprettval.ToString());
			CenterAlarmDryMask.FieldObject.SetCommandValue(drylayettval.ToString());
		}

		public void RefreshAlarmMask()
		{
			// Reads the momentary text of both mask fields. If a text does not parse, TryParse
			// leaves that integer at 0, and the loop below then clears every flag of that kind.
			string traptext = _centeralarmtrapmask.FieldObject.MomText;
			string drylayertext = _centeralarmdrymask.FieldObject.MomText;

			int trapalarm = 0;
			int drylayeralarm = 0;

			Int32.TryParse(traptext, out trapalarm);
			Int32.TryParse(drylayertext, out drylayeralarm);

			foreach (var alarm in _alarmmask)
			{
				alarm.TrapEnable = HelperClass.BitFromInt32(trapalarm, alarm.AlarmIndex);
				alarm.DryEnable = HelperClass.BitFromInt32(drylayeralarm, alarm.AlarmIndex);
			}
		}

		/// <summary>
		/// Builds the field list in a fixed order: momentary alarm state, trap mask, dry mask, dry
		/// polarity and dry contact operation mode. Each field pairs a CommandField carrying the
		/// display name and optional ID with an Integer32 SNMPField that reuses that display name.
		/// All of them share one SNMPConfig built from the constructor parameters.
		/// </summary>
		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// Replacing the list means a second call discards the earlier fields instead of
			// appending duplicates.
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

			SNMPConfig snmpdata = null;
			CommonHelpers.CommandField commandfield = null;
			SNMPChannel.SNMPField snmpfield = null;

			CommonHelpers.CommandFieldConfig fieldconfig = null;

			snmpdata = SNMPConfig.GetConfig(actparameters);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("CenterAlarms");
			commandfield = new CommonHelpers.CommandField(fieldconfig);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.1.0", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_centeralarmmom = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(CenterAlarmMom);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK");
			commandfield = new CommonHelpers.CommandField(fieldconfig);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.3.0", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_centeralarmtrapmask = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(CenterAlarmTrapMask);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask").SetID("TRAPMASK");
			commandfield = new CommonHelpers.CommandField(fieldconfig);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.4.0", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_centeralarmdrymask = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(CenterAlarmDryMask);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK");
			commandfield = new CommonHelpers.CommandField(fieldconfig);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.5.0", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_centeralarmdrypolarity = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(CenterAlarmDryPolarity);

			fieldconfig = new CommonHelpers.CommandFieldConfig().SetDisplayName("Dry Contact Operation Mode").SetID("DRYCONTACTOPERARATIONMODE");
			commandfield = new CommonHelpers.CommandField(fieldconfig);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.9.15.0", SnmpType.Integer32, snmpdata, commandfield.DisplayName);
			_dryContactOperationMode = new SNMPCommandFieldLocal(commandfield, snmpfield);
			_fieldlist.Add(DryContactOperationMode);
		}

		/// <summary>
		/// Liest den momentanen Alarmzustand und gibt diesen als bool liste zurück
		/// </summary>
		public List<bool> GetAlarmStateList()
		{
			// Produces 32 flags, one per bit of the momentary alarm value. As a side effect it
			// sets each AlarmItem's AlarmState to 2 when that item's bit is set and to 0
			// otherwise.
			string momtext = _centeralarmmom.FieldObject.MomText;
			var result = new List<bool>();
			int alarmstate = 0;
			// The condition is always true, so unparsable text still yields 32 entries, all
			// computed from the 0 that TryParse leaves behind.
			if (Int32.TryParse(momtext, out alarmstate) || true)
			{
				for (int idx = 0; idx < 32; idx++)
				{
					result.Add(HelperClass.BitFromInt32(alarmstate, idx));
				}
			}
			foreach (var alarm in _alarmmask)
			{
				alarm.AlarmState = HelperClass.BitFromInt32(alarmstate, alarm.AlarmIndex) ? 2 : 0;
			}
			return result;
		}

		/// <summary>
		/// Listet alle verwendeten SNMP Felder auf
		/// </summary>
		public override List<object> GetSNMPFields()
		{
			List<object> snmplist = new List<object>();
			// Every item InitFields adds is built as SNMPCommandFieldLocal, which is why this cast
			// succeeds. When present, the optional Ini and Fac objects are added right after their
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
		/// <param name="autorefresh">liest automatische die parameter bei nütigkeit im Bus</param>
		/// <param name="forcerefresh">liest die parameter zwangsweise</param>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			// Passes both flags to every field and ignores the individual outcomes, so the method
			// reports true in every case.
			foreach (SNMPCommandFieldLocal field in FieldList)
			{
				field.SyncValues(autorefresh, forcerefresh);
			}
			return true;
		}

		/// <summary>
		/// Returns a list of configuration values
		/// </summary>
		/// <param name="superuser">true for export of write-protected values</param>
		/// <param name="onlyconfig">true to only return configuration values (excludes service values)</param>
		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			// Neither parameter is consulted. The result holds the main SNMP object of each field
			// whose ID is not string.Empty, in field list order.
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
