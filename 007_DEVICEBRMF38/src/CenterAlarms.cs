/*
 * Exposes the device's centre alarm block over SNMP. Four integer fields hold the raw alarm state,
 * a trap mask, a dry-contact mask and a dry-contact polarity. A fixed list of AlarmItem entries
 * maps named alarms to bit positions in those integers. SetAlarmMask packs the items' TrapEnable
 * and DryEnable flags into the two masks and stages them as command values. RefreshAlarmMask and
 * GetAlarmStateList go the other way, unpacking whatever MomText holds at the time of the call
 * into per-item flags and alarm levels. The constructor must build the fields before the item
 * list.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRMF38
{
    public class CenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Bit positions within the alarm-state and mask integers, so EXT1 is worth 1 and
        /// SUPPLYVOLTAGEB is worth 2^10 = 1024. FillAlarmMask repeats these positions as literals.
        /// Bit 8 (MODEM) has no AlarmItem, so the mask methods neither set nor read it.
        /// </summary>
        public const int EXT1 = 0;
        public const int EXT2 = 1;
        public const int EXT3 = 2;
        public const int EXT4 = 3;
        public const int TAMPER = 4;
        public const int SUPPLYVOLTAGE = 5;
        public const int SUPPLYCURRENT = 6;
        public const int CONFIGERROR = 7;
        public const int MODEM = 8;
        public const int ERRORLOGFULL = 9;
        public const int SUPPLYVOLTAGEB = 10;

        /// <summary>
        /// InitFields runs before FillAlarmMask, and both run after the base constructor. Every
        /// mask method needs _alarmmask to be non-null, and only FillAlarmMask provides it.
        /// </summary>
        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) :
            base(parameters, deviceparameters)
        {
            InitFields(parameters);
            FillAlarmMask();
        }

        /// <summary>
        /// Built once by FillAlarmMask. Every mask and state method iterates it, so an alarm left
        /// out of this list is ignored in both directions.
        /// </summary>
        List<AlarmItem> _alarmmask;
        public List<AlarmItem> AlarmMask { get { return _alarmmask; } }

		SNMPCommandField _centeralarmmom;
		public SNMPCommandField CenterAlarmMom { get { return _centeralarmmom; } }
		SNMPCommandField _centeralarmtrapmask;
		public SNMPCommandField CenterAlarmTrapMask { get { return _centeralarmtrapmask; } }
		SNMPCommandField _centeralarmdrymask;
		public SNMPCommandField CenterAlarmDryMask { get { return _centeralarmdrymask; } }
		SNMPCommandField _centeralarmdrypolarity;
		public SNMPCommandField CenterAlarmDryPolarity { get { return _centeralarmdrypolarity; } }


		/// <summary>
		/// Always reports no mismatch for this block, whatever checkMode is, without consulting the
		/// base check.
		/// </summary>
		public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// Each item pairs a display label with its bit index. The ten items cover bits 0–7, 9 and
        /// 10.
        /// </summary>
        void FillAlarmMask()
        {
	        _alarmmask = new List<AlarmItem>
	        {
                new AlarmItem("External Alarm 1",0),
                new AlarmItem("External Alarm 2",1),
                new AlarmItem("External Alarm 3",2),
                new AlarmItem("External Alarm 4",3),
		        new AlarmItem("Tamper",4),
		        new AlarmItem("Supply Voltage A",5),
		        new AlarmItem("Master Current",6),
		        new AlarmItem("System Config Error",7),
		        new AlarmItem("Error Log Full",9),
				new AlarmItem("Supply Voltage B",SUPPLYVOLTAGEB)
	        };
        }

        /// <summary>
        /// Only turns flags on. With checktrap true every TrapEnable becomes true; with false each
        /// keeps its value. The same holds for checkdry, which defaults to false, so a plain call
        /// enables traps only.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            foreach(var item in _alarmmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }
        }

        /// <summary>
        /// Mirror of CheckAllAlarms: a true argument clears that flag on every item, and false
        /// leaves it as it is. By default both kinds are cleared.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach(var item in _alarmmask)
            {
                item.TrapEnable = (!cleartrap ? item.TrapEnable : false);
                item.DryEnable = (!cleardry ? item.DryEnable : false);
            }
        }

        /// <summary>
        /// Builds each mask as the sum of 2^AlarmIndex over enabled items. For example, trap flags
        /// on indices 0 and 5 give 1 + 32 = 33, staged as "33". Each index occurs once in the list,
        /// so the sum equals a bitwise OR. The highest index, 10, keeps it far from int overflow.
        /// </summary>
        public void SetAlarmMask()
        {
            int essmask = 0;
            int drymask = 0;
            foreach (var item in _alarmmask)
            {
                if (item.TrapEnable)
                {
                    essmask += (int)Math.Pow(2, item.AlarmIndex);
                }
                if (item.DryEnable)
                {
                    drymask += (int)Math.Pow(2, item.AlarmIndex);
                }
            }
            // Both masks are written on every call, including "0" when no item of that kind is
            // enabled.
            CenterAlarmTrapMask.FieldObject.SetCommandValue(essmask.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(drymask.ToString());
        }

        /// <summary>
        /// Inverse of SetAlarmMask: parses the mask texts and sets each item's flags from its bit,
        /// so "33" sets indices 0 and 5 and clears all others. If a text is not an integer,
        /// TryParse leaves 0 and every flag of that kind becomes false.
        /// </summary>
        public void RefreshAlarmMask()
        {
            string essmaskStr = CenterAlarmTrapMask.FieldObject.MomText;
            string drymaskStr = CenterAlarmDryMask.FieldObject.MomText;
            int essmask = 0;
            int drymask = 0;
            int.TryParse(essmaskStr, out essmask);
            int.TryParse(drymaskStr, out drymask);
            foreach (var item in _alarmmask)
            {
                item.TrapEnable = HelperClass.BitFromInt32(essmask, item.AlarmIndex);
                item.DryEnable = HelperClass.BitFromInt32(drymask, item.AlarmIndex);
            }
        }

        /// <summary>
        /// Creates four scalar Integer32 fields, whose OIDs end in .0, all sharing one SNMPConfig
        /// derived from the parameters. They are added to a fresh _fieldlist in a fixed order,
        /// which GetSNMPFields, SyncData and GetFieldConfig follow. The alarm-state field is built
        /// without SetID; the three mask fields call it.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);

			CommandField cf = new CommandField(
	            new CommandFieldConfig().
		            SetDisplayName("CenterAlarms"),
	            null, "---");

			SNMPChannel.SNMPField snf = new SNMPChannel.SNMPField(
	            ".1.3.6.1.4.1.38142.5.1.1.2.103.2.9.1.0",
	            (byte)SnmpType.Integer32,
	            snmpconfig, cf.DisplayName,
	            -1, 2, 1500);

			_centeralarmmom = new SNMPCommandField(cf, snf);
			_fieldlist.Add(CenterAlarmMom);

			cf = new CommandField(
	            new CommandFieldConfig().
		            SetDisplayName("CenterAlarms Trap Mask").
		            SetID("TRAPMASK"),
	            null, "---");

			snf = new SNMPChannel.SNMPField(
	            ".1.3.6.1.4.1.38142.5.1.1.2.103.2.9.3.0",
	            (byte)SnmpType.Integer32,
	            snmpconfig, cf.DisplayName,
	            -1, 2, 1500);

			_centeralarmtrapmask = new SNMPCommandField(cf, snf);
			_fieldlist.Add(CenterAlarmTrapMask);

			cf = new CommandField(
	            new CommandFieldConfig().
		            SetDisplayName("CenterAlarms Dry Mask").
		            SetID("TRAPMASK"),
	            null, "---");

			snf = new SNMPChannel.SNMPField(
	            ".1.3.6.1.4.1.38142.5.1.1.2.103.2.9.4.0",
	            (byte)SnmpType.Integer32,
	            snmpconfig, cf.DisplayName,
	            -1, 2, 1500);

			_centeralarmdrymask = new SNMPCommandField(cf, snf);
			_fieldlist.Add(CenterAlarmDryMask);

			cf = new CommandField(
	            new CommandFieldConfig().
		            SetDisplayName("Dry Contact Polarity").
		            SetID("TRAPMASK"),
	            null, "---");

			snf = new SNMPChannel.SNMPField(
	            ".1.3.6.1.4.1.38142.5.1.1.2.103.2.9.5.0",
	            (byte)SnmpType.Integer32,
	            snmpconfig, cf.DisplayName,
	            -1, 2, 1500);

			_centeralarmdrypolarity = new SNMPCommandField(cf, snf);
			_fieldlist.Add(CenterAlarmDryPolarity);
		}

        /// <summary>
        /// Parses the alarm state and returns 32 entries, one per bit position from 0 upward. As a
        /// side effect it marks each AlarmItem ML_ALARM or ML_TEXT from its own bit. Unparsable
        /// text is treated as 0.
        /// </summary>
        public List<bool> GetAlarmStateList()
        {
			string alarmstateStr = CenterAlarmMom.FieldObject.MomText;
			List<bool> alarmStateList = new List<bool>();
			int alarmstate = 0;
			int.TryParse(alarmstateStr, out alarmstate);
			for (int bit = 0; bit < 32; bit++)
			{
				alarmStateList.Add(HelperClass.BitFromInt32(alarmstate, bit));
			}
			foreach (var item in _alarmmask)
			{
				item.AlarmState = (HelperClass.BitFromInt32(alarmstate, item.AlarmIndex) ?
					MessageLevel.ML_ALARM : MessageLevel.ML_TEXT);
			}

			return(alarmStateList);
        }

		public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens each field into its main SNMP object, followed by its Ini and Fac objects when
        /// present. In field order, n fields give between n and 3n entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> alldevice = new List<object>();
            foreach (var cf in FieldList)
            {
                alldevice.Add(cf.SNMPObject);
                if (cf.SNMPObjectIni != null)
                {
                    alldevice.Add(cf.SNMPObjectIni);
                }
                if (cf.SNMPObjectFac != null)
                {
                    alldevice.Add(cf.SNMPObjectFac);
                }
            }
            return (alldevice);
        }

        /// <summary>
        /// Syncs every field in list order with the same flags and returns true in every case.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var cf in FieldList)
            {
                cf.SyncValues(autorefresh, forcerefresh);
            }
            return (true);
        }

        /// <summary>
        /// Returns the main SNMP object of each field whose ID is not string.Empty. superuser and
        /// onlyconfig are not consulted here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> cffields = new List<object>();
            foreach (var field in FieldList)
            {
                if (field.FieldObject.ID != string.Empty)
                {
                    cffields.Add(field.SNMPObject);
                }
            }
            return (cffields);
        }
    }
}
