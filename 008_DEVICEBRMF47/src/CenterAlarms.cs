/*
 * Models the center alarm block of the device as four SNMP fields: current alarm state, trap mask,
 * dry-contact mask and dry polarity. It also keeps a list of AlarmItem entries whose AlarmIndex is
 * a bit position in those integer masks. Each item's enable flags are edited through
 * CheckAllAlarms, ClearAllAlarms and SetSupportOptions, then packed into trap and dry mask values
 * by SetAlarmMask. RefreshAlarmMask and GetAlarmStateList go the other way, unpacking the
 * device-read text of the mask and state fields into per-item flags and a 32-entry bool list.
 * SetSupportOptions should run before these, since the pack and unpack steps consult each item's
 * supported flags.
 */
namespace DEVICE_BRMF47
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using MelveTro;
	using MelveTro.SNMPChannel;
	using EllaNix;
	using CommonDeviceModules;
	using static CommonDeviceModules.AlarmMask;
	using CommonHelpers;

	public class CenterAlarms : DevParamBlock
	{
		/// <summary>
		/// Bit positions within the alarm bitmasks; an item with index n contributes 2^n to a mask
		/// value.
		/// </summary>
		public const int EXT1 = 0;
		public const int EXT2 = 1;
		public const int EXT3 = 2;
		public const int EXT4 = 3;

		/// <summary>
		/// TAMPER and SUPPLYCURRENT get no AlarmItem in FillAlarmMask, so SetAlarmMask never sets
		/// bits 4 or 6.
		/// </summary>
		public const int TAMPER = 4;

		public const int SUPPLYVOLTAGE_A = 5;

		public const int SUPPLYCURRENT = 6;
		public const int CONFIGERROR = 7;

		/// <summary>
		/// Index 10 is read by CenterProperties.RefreshAlarms, together with 5 and 7, from the list
		/// GetAlarmStateList returns.
		/// </summary>
		public const int SUPPLYVOLTAGE_B = 10;

		/// <summary>
		/// The two support fields hold only the "---" display text; SetSupportOptions switches
		/// their ControlVisible to show or hide trap and dry support.
		/// </summary>
		private CommandField _isTrapSupported;
		private CommandField _isDrySupported;
		private List<AlarmItem> _alarmmask;
		private SNMPCommandField _centeralarmmom;
		private SNMPCommandField _centeralarmtrapmask;
		private SNMPCommandField _centeralarmdrymask;
		private SNMPCommandField _centeralarmdrypolarity;

		public CenterAlarms(
			Dictionary<string, string> parameters,
			IParam deviceparameters = null)
			: base(parameters, deviceparameters)
		{
			// Fields are built first so the mask fields exist before any alarm method reads them;
			// FillAlarmMask then builds the fixed seven-item list.
			this.InitFields(parameters);
			this.FillAlarmMask();
		}

		public CommandField IsTrapSupported
		{
			get
			{
				return this._isTrapSupported;
			}
		}

		public CommandField IsDrySupported
		{
			get
			{
				return this._isDrySupported;
			}
		}

		public List<AlarmItem> AlarmMask
		{
			get
			{
				return this._alarmmask;
			}
		}

		public SNMPCommandField CenterAlarmMom
		{
			get
			{
				return this._centeralarmmom;
			}
		}

		public SNMPCommandField CenterAlarmTrapMask
		{
			get
			{
				return this._centeralarmtrapmask;
			}
		}

		public SNMPCommandField CenterAlarmDryMask
		{
			get
			{
				return this._centeralarmdrymask;
			}
		}

		public SNMPCommandField CenterAlarmDryPolarity
		{
			get
			{
				return this._centeralarmdrypolarity;
			}
		}

		private void FillAlarmMask()
		{
			this._alarmmask = new List<AlarmItem>();
			this._alarmmask.Add(new AlarmItem("External Alarm 1", CenterAlarms.EXT1));
			this._alarmmask.Add(new AlarmItem("External Alarm 2", CenterAlarms.EXT2));
			this._alarmmask.Add(new AlarmItem("External Alarm 3", CenterAlarms.EXT3));
			this._alarmmask.Add(new AlarmItem("External Alarm 4", CenterAlarms.EXT4));

			this._alarmmask.Add(new AlarmItem("Supply Voltage A", CenterAlarms.SUPPLYVOLTAGE_A));

			this._alarmmask.Add(new AlarmItem("System Config Error", CenterAlarms.CONFIGERROR));

			this._alarmmask.Add(new AlarmItem("Supply Voltage B", CenterAlarms.SUPPLYVOLTAGE_B));
		}

		public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
		{
			// Only ever sets enables on supported items: the OR keeps an existing true, so
			// checktrap = false leaves trap enables unchanged rather than clearing them.
			_alarmmask.Where(x => x.TrapSupported).ToList().ForEach(y => y.TrapEnable = checktrap || y.TrapEnable);
			// Unsupported items are forced off whatever the arguments are.
			_alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => y.TrapEnable = false);
			_alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => y.DryEnable = checkdry || y.DryEnable);
			_alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => y.DryEnable = false);
		}

		public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
		{
			foreach (AlarmItem x in this._alarmmask)
			{
				// A true clear flag forces the enable to false; a false one leaves it as it was.
				x.TrapEnable = !cleartrap && x.TrapEnable;
				x.DryEnable = !cleardry && x.DryEnable;
			}
		}

		public void SetAlarmMask()
		{
			// Packs enabled and supported items into integer bitmasks, e.g. External Alarm 1 (bit
			// 0) plus Supply Voltage B (bit 10) gives 1 + 1024 = 1025, sent as the text "1025".
			int trapmask = 0;
			int drymask = 0;
			foreach (AlarmItem item in this._alarmmask)
			{
				if (item.TrapEnable && item.TrapSupported)
				{
					// Mask into enable group
					trapmask = trapmask + (int)Math.Pow(2, item.AlarmIndex);
				}

				if (item.DryEnable && item.DrySupported)
				{
					drymask = drymask + (int)Math.Pow(2, item.AlarmIndex);
				}
			}

			// Both masks are written on each call, so unsupported or unchecked items end up as
			// zero bits on the device.
			this.CenterAlarmTrapMask.FieldObject.SetCommandValue(trapmask.ToString());
			this.CenterAlarmDryMask.FieldObject.SetCommandValue(drymask.ToString());
		}

		public void RefreshAlarmMask(bool syncMom = false)
		{
			// Reads the device-side values; empty or unparsable text makes TryParse yield 0, which
			// clears every flag below.
			string curAlarmMask = this._centeralarmtrapmask.FieldObject.MomText;
			string curDryAlarmMask = this._centeralarmdrymask.FieldObject.MomText; 

			int curmask = 0;
			int drymask = 0;

			int.TryParse(curAlarmMask, out curmask);
			int.TryParse(curDryAlarmMask, out drymask);

			foreach (AlarmItem item in this._alarmmask)
			{
				// With syncMom the editable enables are overwritten from the device, discarding
				// unsaved edits; without it only the Mom copies change, so edits can still be
				// compared against the device state.
				if (syncMom)
				{
					item.TrapEnable = item.TrapSupported ? HelperClass.BitFromInt32(curmask, item.AlarmIndex) : false;
					item.DryEnable = item.DrySupported ? HelperClass.BitFromInt32(drymask, item.AlarmIndex) : false;
				}

				item.TrapEnableMom = item.TrapSupported ? HelperClass.BitFromInt32(curmask, item.AlarmIndex) : false;
				item.DryEnableMom = item.DrySupported ? HelperClass.BitFromInt32(drymask, item.AlarmIndex) : false;
			}
		}

		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// The order fixes the field list: alarm state, trap mask, dry mask, polarity;
			// GetFields, GetSNMPFields and SyncData all walk it in this order.
			this._fieldlist = new List<SNMPCommandField>();
			MelveTro.SNMPConfig config = null;
			CommandField commandfield = null;
			SNMPField field = null;

			config = MelveTro.SNMPConfig.GetConfig(actparameters);

			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"), null);
			field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.2.9.1.0", 2, config, commandfield.DisplayName);
			// This field gets no ID in its config, unlike the three below, which matters for
			// GetFieldConfig.
			this._centeralarmmom = new SNMPCommandField(commandfield, field, null, null, null, null, null);
			this._fieldlist.Add(this.CenterAlarmMom);

			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"), null);
			field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.2.9.3.0", 2, config, commandfield.DisplayName);
			this._centeralarmtrapmask = new SNMPCommandField(commandfield, field, null, null, null, null, null);
			this._fieldlist.Add(this.CenterAlarmTrapMask);

			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask").SetID("TRAPMASK"), null);
			field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.2.9.4.0", 2, config, commandfield.DisplayName);
			this._centeralarmdrymask = new SNMPCommandField(commandfield, field, null, null, null, null, null);
			this._fieldlist.Add(this.CenterAlarmDryMask);

			commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"), null);
			field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.2.9.5.0", 2, config, commandfield.DisplayName);
			this._centeralarmdrypolarity = new SNMPCommandField(commandfield, field, null, null, null, null, null);
			this._fieldlist.Add(this.CenterAlarmDryPolarity);

			this._isDrySupported = new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
			this._isTrapSupported = new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
		}

		public void SetSupportOptions(bool isDrySupported, bool isTrapSupported)
		{
			// Every item receives the same support flags, and those flags gate the later pack and
			// unpack steps.
			this.AlarmMask.ForEach(x => x.DrySupported = isDrySupported);
			this.AlarmMask.ForEach(x => x.TrapSupported = isTrapSupported);

			this._isDrySupported.ControlVisible = isDrySupported ? Visibility.Visible : Visibility.Collapsed;
			this._isTrapSupported.ControlVisible = isTrapSupported ? Visibility.Visible : Visibility.Collapsed;
		}

		public List<bool> GetAlarmStateList()
		{
			// Unparsable text leaves mask at 0, so every entry is false and every item's
			// AlarmState is 0.
			string almmasklist = this._centeralarmmom.FieldObject.MomText;
			List<bool> returnlist = new List<bool>();
			int mask = 0;
			int.TryParse(almmasklist, out mask);
			// Always 32 entries, one per bit, so callers can index the list by alarm constant.
			for (int i = 0; i < 32; i++)
			{
				returnlist.Add(HelperClass.BitFromInt32(mask, i));
			}

			// Sync the object in the alarm object
			foreach (AlarmItem item in this._alarmmask)
			{
				// Level 2 marks an active alarm and 0 none; CenterProperties.RefreshAlarms uses
				// the same 2/0 levels.
				item.AlarmState = HelperClass.BitFromInt32(mask, item.AlarmIndex) ? 2 : 0;
			}

			return returnlist;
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
				// Each field contributes its main SNMP object, followed by its ini and fac objects
				// only when present.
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
			List<object> snmpobj = new List<object>();
			foreach (SNMPCommandField fld in this.FieldList)
			{
				// Only fields with a non-empty ID are returned, and only their main SNMP object;
				// both parameters are ignored.
				if (fld.FieldObject.ID != string.Empty)
				{
					snmpobj.Add(fld.SNMPObject);
				}
			}

			return snmpobj;
		}
	}
}
