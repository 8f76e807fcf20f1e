/*
 * Keeps a 32-bit center alarm word and its trap and dry-contact masks in step with a device over
 * SNMP, with one AlarmItem per named bit position. The constructor builds four Integer32 SNMP
 * fields whose OIDs depend on the rf and slave indexes, then builds the alarm list. Edits go
 * through CheckAllAlarms, ClearAllAlarms and the per-item enables, and SetAlarmMask packs them
 * into mask values. RefreshAlarmMask and GetAlarmStateList unpack the device-side text back into
 * the items. IsBlockError reads the AlarmState values that only GetAlarmStateList writes, so that
 * method must run first for it to report current state.
 */
using System;
using Lextm.SharpSnmpLib;
using System.Collections.Generic;
using System.Linq;
using CommonHelpers;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using static CommonDeviceModules.AlarmMask;

namespace OPTICAL_SLAVE
{
	/// <summary>
	/// Parameter block for the center unit's alarm masks, built on the shared DevParamBlock field
	/// list.
	/// </summary>
	public class CenterAlarms : DevParamBlock
	{
		/// <summary>
		/// Each constant is a bit position in the 32-bit alarm, trap-mask and dry-mask words and
		/// becomes an AlarmItem's AlarmIndex.
		/// </summary>
		public const int UPOVERD = 0;
		public const int UPFWPM = 1;
		public const int UPCURRENT = 2;
		public const int DOWNOVERD = 3;
		public const int DOWNFWPM = 4;
		public const int VSWR = 5;
		public const int PAMOVERTEMP = 6;
		public const int PAMCURRENT = 7;
		public const int MODULETEMP = 8;
		public const int V12V = 9;
		public const int FANERROR = 10;
		public const int TAMPER = 11;
		public const int EXT1 = 12;
		public const int EXT2 = 13;
		public const int EXT3 = 14;
		public const int EXT4 = 15;
		public const int LDLEVELA = 16;
		public const int LDALARMA = 17;
		public const int PDLEVELA = 18;
		public const int PDALARMA = 19;
		public const int RSSIA = 20;
		public const int LDLEVELB = 21;
		public const int LDALARMB = 22;
		public const int PDLEVELB = 23;
		public const int PDALARMB = 24;
		public const int RSSIB = 25;
		public const int UPALCREGVOLT = 27;
		public const int DOWNALCREGVOLT = 28;
		public const int ERRORLOGFULL = 29; //Error Log Full
		/// <summary>
		/// LOW_POWER has the same value as ERRORLOGFULL, so both names read and write bit 29.
		/// </summary>
		public const int LOW_POWER = 29; //Low Power
		public const int OPTICALLOSS = 30;
		public const int V12V_B = 31;
		/// <summary>
		/// NO_TRANSMISSION has the same value as V12V_B, so both names map to bit 31.
		/// </summary>
		public const int NO_TRANSMISSION = 31; //No Transmission alarm

		/// <summary>
		/// These indexes are used in generating every field OID, so they must be set before
		/// InitFields runs.
		/// </summary>
		private int _rfIndex;
		private int _slaveIndex;

		private List<AlarmItem> _alarmmask;
		private SNMPCommandField _centeralarmmom;
		private SNMPCommandField _centeralarmtrapmask;
		private SNMPCommandField _centeralarmdrymask;
		private SNMPCommandField _centeralarmdrypolarity;
		#region ===== Field Constructors ======

		/// <summary>
		/// Prefix passed with each OID template to HelperClass.GenerateOid.
		/// </summary>
		protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";


		#endregion

		#region ===== Constructors ===================

		/// <summary>
		/// The indexes are stored first because InitFields builds OIDs from them. FillAlarmMask
		/// then creates items whose enables all start at their defaults.
		/// </summary>
		public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null,
			int rfIndex = 1, int slaveIndex = 1)
			: base(parameters, deviceparameters)
		{

			 _rfIndex =  rfIndex;
			 _slaveIndex =  slaveIndex;
			InitFields(parameters);
			FillAlarmMask();

		}

		#endregion ======== Constructors ===========

		public List<AlarmItem> AlarmMask
		{
			get {return _alarmmask;}
		}

		public SNMPCommandField CenterAlarmMom
		{
			get { return _centeralarmmom; }
		}


		public SNMPCommandField CenterAlarmTrapMask
		{
			get { return _centeralarmtrapmask; }
		}

		public SNMPCommandField CenterAlarmDryMask
		{
			get { return _centeralarmdrymask; }
		}

		public SNMPCommandField CenterAlarmDryPolarity
		{
			get { return _centeralarmdrypolarity; }
		}


		/// <summary>
		/// Builds the list in display order, not bit order. Bit 26 has no item, so no code here
		/// sets it in a mask.
		/// </summary>
		private void FillAlarmMask()
		{
			_alarmmask = new List<AlarmItem>();
			_alarmmask.Add(new AlarmItem("Uplink Overdrive > 30 min", UPOVERD));
			_alarmmask.Add(new AlarmItem("Uplink Forward Power", UPFWPM));
			_alarmmask.Add(new AlarmItem("Uplink PAM Current", UPCURRENT));
			_alarmmask.Add(new AlarmItem("Downlink Overdrive > 30 min", DOWNOVERD));
			_alarmmask.Add(new AlarmItem("Downlink  Overpower", DOWNFWPM));
			_alarmmask.Add(new AlarmItem("Downlink VSWR", VSWR));
			_alarmmask.Add(new AlarmItem("PAM Over Temperature", PAMOVERTEMP));
			_alarmmask.Add(new AlarmItem("Downlink PAM Current", PAMCURRENT));
			_alarmmask.Add(new AlarmItem("Module Temperature", MODULETEMP));
			_alarmmask.Add(new AlarmItem("Center Voltage", V12V));
			_alarmmask.Add(new AlarmItem("Fan", FANERROR));
			_alarmmask.Add(new AlarmItem("Tamper", TAMPER));
			_alarmmask.Add(new AlarmItem("LD Level", LDLEVELA));
			_alarmmask.Add(new AlarmItem("LD Alarm", LDALARMA));
			_alarmmask.Add(new AlarmItem("PD Level", PDLEVELA));
			_alarmmask.Add(new AlarmItem("PD Alarm", PDALARMA));
			// The two momentary overdrive items can never take part in trap or dry masks.
			// CheckAllAlarms and RefreshAlarmMask force their enables to false.
			_alarmmask.Add(new AlarmItem("Uplink Mom. Overdrive", UPALCREGVOLT) { TrapSupported = false, DrySupported = false});
			_alarmmask.Add(new AlarmItem("Downlink Mom. Overdrive", DOWNALCREGVOLT) { TrapSupported = false, DrySupported = false });
			_alarmmask.Add(new AlarmItem("External Alarm 1", EXT1));
			_alarmmask.Add(new AlarmItem("External Alarm 2", EXT2));
			_alarmmask.Add(new AlarmItem("External Alarm 3", EXT3));
			_alarmmask.Add(new AlarmItem("External Alarm 4", EXT4));
			_alarmmask.Add(new AlarmItem("RSSI Link A", RSSIA));
			_alarmmask.Add(new AlarmItem("LD Level Link B", LDLEVELB));
			_alarmmask.Add(new AlarmItem("LD Alarm Link B", LDALARMB));
			_alarmmask.Add(new AlarmItem("PD Level Link B", PDLEVELB));
			_alarmmask.Add(new AlarmItem("PD Alarm Link B", PDALARMB));
			_alarmmask.Add(new AlarmItem("RSSI Link B", RSSIB));

			_alarmmask.Add(new AlarmItem("Downlink Low Power", LOW_POWER));
			_alarmmask.Add(new AlarmItem("Optical Loss", OPTICALLOSS));
			_alarmmask.Add(new AlarmItem("No Transmission Alarm", NO_TRANSMISSION));
		}

		/// <summary>
		/// Turns enables on and never off for supported items: a false argument leaves the current
		/// value, while true sets it. Unsupported items are always forced to false. For example,
		/// CheckAllAlarms(false, true) keeps every trap enable and sets every supported dry enable.
		/// </summary>
		public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
		{
			_alarmmask.Where(x => x.TrapSupported == true).ToList()
				.ForEach(y => { y.TrapEnable = checktrap || y.TrapEnable; });

			_alarmmask.Where(x => x.TrapSupported == false).ToList()
				.ForEach(y => { y.TrapEnable =  false ; });

			_alarmmask.Where(x => x.DrySupported == true).ToList()
				.ForEach(y => { y.DryEnable = checkdry || y.DryEnable; });

			_alarmmask.Where(x => x.DrySupported == false).ToList()
				.ForEach(y => { y.DryEnable = false ; });
		}

		/// <summary>
		/// With true, clears that enable on every item; with false, leaves it untouched.
		/// </summary>
		public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
		{
			foreach (AlarmItem a in _alarmmask)
			{
				a.TrapEnable = cleartrap? false: a.TrapEnable;
				a.DryEnable = cleardry? false: a.DryEnable;
			}
		}
		/// <summary>
		/// Packs the local enables into two integers and writes them as decimal strings to the mask
		/// fields. An item counts only if it is enabled, supported for that kind and IsSupported.
		/// </summary>
		public void SetAlarmMask()
		{
			int trapalarmmask = 0;
			int dryalarmmask = 0;

			foreach (AlarmItem a in _alarmmask)
			{
				if (a.TrapEnable && a.TrapSupported && a.IsSupported)
				{
					// Enabling UPOVERD (bit 0) and FANERROR (bit 10) gives 1 + 1024 = 1025. Bit 31
					// makes the int negative, so the text becomes "-2147483648".
					trapalarmmask |= 1 << a.AlarmIndex;
				}

				if (a.DryEnable && a.DrySupported && a.IsSupported)
				{
					dryalarmmask |= 1 << a.AlarmIndex;
				}
			}
			CenterAlarmTrapMask.FieldObject.SetCommandValue(trapalarmmask.ToString());
			CenterAlarmDryMask.FieldObject.SetCommandValue(dryalarmmask.ToString());

		}

		/// <summary>
		/// Reads the device-side mask text into each item's Mom enables. With syncMom, it also
		/// overwrites the editable enables, which discards local edits.
		/// </summary>
		public void RefreshAlarmMask(bool syncMom=false)
		{
			string trapmask = _centeralarmtrapmask.FieldObject.MomText;
			string drymask = _centeralarmdrymask.FieldObject.MomText;

			int trap = 0;
			int dry = 0;
			// If the text does not parse, TryParse leaves 0, so every enable reads as false.
			Int32.TryParse(trapmask, out trap);
			Int32.TryParse(drymask, out dry);

			foreach (AlarmItem a in _alarmmask)
			{
				if (syncMom)
				{
					a.TrapEnable = a.TrapSupported ? trap.BitFromInt32(a.AlarmIndex) : false;
					a.DryEnable = a.DrySupported ? dry.BitFromInt32(a.AlarmIndex) : false;
				}
				// Kinds the item does not support always read false, whatever bit the device
				// reports.
				a.TrapEnableMom = a.TrapSupported ? trap.BitFromInt32(a.AlarmIndex) : false;
				a.DryEnableMom = a.DrySupported ? dry.BitFromInt32(a.AlarmIndex) : false;
			}


		}

		#region ====== overrides =============

		/// <summary>
		/// Fills _fieldlist with four fields in a fixed order: alarm word, trap mask, dry mask and
		/// dry polarity. GetFields, GetSNMPFields and SyncData all walk this list.
		/// </summary>
		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			_fieldlist = new List<SNMPCommandField>();
			SNMPConfig config = null;
			CommandField commandfield = null;
			SNMPChannel.SNMPField commandfieldconfig = null;
			config = SNMPConfig.GetConfig(actparameters);



			commandfield = new CommandField(new CommandFieldConfig()
				.SetDisplayName("CenterAlarms"), null, "---");

			// The alarm word field has no ID, unlike the three mask and polarity fields.
			commandfieldconfig = new SNMPChannel.SNMPField(
				HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.1.0",
					_oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, config, commandfield.DisplayName);
			_centeralarmmom = new SNMPCommandField(commandfield, commandfieldconfig);
			_fieldlist.Add(CenterAlarmMom);

			commandfield = new CommandField(new CommandFieldConfig()
				.SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"), null, "---");

			commandfieldconfig = new SNMPChannel.SNMPField(
				HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.3.0",
					_oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, config, commandfield.DisplayName);
			_centeralarmtrapmask = new SNMPCommandField(commandfield, commandfieldconfig);
			_fieldlist.Add(CenterAlarmTrapMask);

			commandfield = new CommandField(new CommandFieldConfig()
				.SetDisplayName("CenterAlarms Dry Mask").SetID("TRAPMASK"), null, "---");

			commandfieldconfig = new SNMPChannel.SNMPField(
				HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.4.0",
					_oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, config, commandfield.DisplayName);
			_centeralarmdrymask = new SNMPCommandField(commandfield, commandfieldconfig);
			_fieldlist.Add(CenterAlarmDryMask);

			commandfield = new CommandField(new CommandFieldConfig()
				.SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"), null, "---");

			commandfieldconfig = new SNMPChannel.SNMPField(
				HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.5.0",
					_oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, config, commandfield.DisplayName);
			_centeralarmdrypolarity = new SNMPCommandField(commandfield, commandfieldconfig);
			_fieldlist.Add(CenterAlarmDryPolarity);

		}

		/// <summary>
		/// Expands the device alarm word into 32 flags, where index i holds bit i. As a side effect
		/// it sets each item's AlarmState, which IsBlockError depends on.
		/// </summary>
		public List<bool> GetAlarmStateList()
		{
			List<bool> ret = new List<bool>();
			string centeralarm = _centeralarmmom.FieldObject.MomText;

			int pattern;
			// Unparsable or empty text yields 0, so all 32 flags are false and every item is set
			// to None.
			Int32.TryParse(centeralarm, out pattern);
			for (int i = 0; i < 32; i++)
			{
				ret.Add(pattern.BitFromInt32(i));
			}

			foreach (AlarmItem a in _alarmmask)
			{
				a.AlarmState = pattern.BitFromInt32(a.AlarmIndex) ? (int)AlarmClass.Alarm : (int)AlarmClass.None;
			}

			return ret;

		}

		/// <summary>
		/// Reports an error if any item's AlarmState, as last set by GetAlarmStateList, is Alarm.
		/// </summary>
		public override bool IsBlockError()
		{
			foreach (AlarmItem a in _alarmmask)
			{
				if (a.AlarmState == (int) AlarmClass.Alarm)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Compares the local enables with the device mask bits. It returns true at the first
		/// supported item that differs, and otherwise defers to the base check.
		/// </summary>
		public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
		{
			if (_fieldlist != null)
			{
				int trapmasknr; int drymasknr;
				// Unparsable mask text counts as 0, so any enabled item then shows as a mismatch.
				Int32.TryParse(CenterAlarmTrapMask.FieldObject.MomText, out trapmasknr);
				Int32.TryParse(CenterAlarmDryMask.FieldObject.MomText, out drymasknr);
				foreach (AlarmItem a in _alarmmask)
				{
					if (a.TrapSupported && a.IsSupported)
					{
						bool trapenable = (trapmasknr & (1 << a.AlarmIndex)) != 0;
						if (a.TrapEnable != trapenable)
							return true;
					}
					if (a.DrySupported && a.IsSupported)
					{
						bool dryenable = (drymasknr & (1 << a.AlarmIndex)) != 0;
						if (a.DryEnable != dryenable)
							return true;
					}

				}

			}
			return base.IsParameterMismatch(checkMode);
		}

		public override List<SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		/// <summary>
		/// Returns each field's SNMP object, followed by its initial and factory objects when they
		/// are not null.
		/// </summary>
		public override List<Object> GetSNMPFields()
		{
			List<object> ret = new List<object>();
			foreach (SNMPCommandField s in FieldList)
			{
				ret.Add(s.SNMPObject);
				if (s.SNMPObjectIni!= null) ret.Add(s.SNMPObjectIni);
				if (s.SNMPObjectFac != null) ret.Add(s.SNMPObjectFac);
			}

			return ret;
		}

		/// <summary>
		/// Passes both flags to every field's SyncValues and always returns true.
		/// </summary>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (SNMPCommandField f in FieldList)
			{
				f.SyncValues(autorefresh, forcerefresh);

			}
			return true;
		}

		/// <summary>
		/// Returns only fields whose ID is not empty. Both flags are ignored.
		/// </summary>
		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			List<object> ret = new List<object>();
			foreach (SNMPCommandField f in FieldList)
			{
				if (f.FieldObject.ID != string.Empty) ret.Add(f.SNMPObject);
			}

			return ret;

		}


		#endregion overrides


	}
}
