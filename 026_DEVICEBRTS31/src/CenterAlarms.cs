using System.Collections.Generic;
using MelveTro;
using Lextm.SharpSnmpLib;
using EllaNix;
using CommonHelpers;
using MelveTro.SNMPChannel;
using static CommonDeviceModules.AlarmMask;
using System;
using System.Linq;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// Central alarm state, trap mask, dry-contact mask and dry-contact polarity. Each constant is
    /// a bit position in those 32-bit masks.
    /// </summary>
    public class CenterAlarms : DevParamBlock
    {
        public const int EXT1 = 0;
        public const int EXT2 = 1;
        public const int EXT3 = 2;
        public const int EXT4 = 3;
        public const int TAMPER = 4;
        public const int SUPPLYVOLTAGE = 5;
        public const int SUPPLYCURRENT = 6;
        public const int FANERROR = 7;
        public const int MODEM = 8;        
        public const int HLOWPOWER = 9;
        public const int LSUPPLYVOLTAGE = 10;
        public const int HSUPPLYVOLTAGE = 11;
        public const int LSAWCURRENT = 12;
        public const int HSAWCURRENT = 13;      
        public const int LPAMCURRENT = 14;
        public const int HPAMCURRENT = 15;
        public const int LOVERDRIVEOVER30 = 16;
        public const int HOVERDRIVEOVER30 = 17;                     
        public const int HOVERPOWER = 19;       
        public const int HVSWR = 21;
        public const int LTEMP = 22;
        public const int HTEMP = 23;
        public const int LSYNT = 24;
        public const int HSYNT = 25;
        public const int LOVERDRIVE = 26;
        public const int HOVERDRIVE = 27;
        public const int LOWBATTERY = 28;
        public const int LOWMAINSUPPLY = 29;

        List<AlarmItem> _alarmmask;
        SNMPCommandField _centeralarmmom;
        SNMPCommandField _centeralarmtrapmask;
        SNMPCommandField _centeralarmdrymask;
        SNMPCommandField _centeralarmdrypolarity;

        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
            // _alarmmask has to be filled before any of the mask methods run; they dereference it
            // without a null check.
            FillAlarmMask();
        }

        public List<AlarmItem> AlarmMask { get { return _alarmmask; } }
        public SNMPCommandField CenterAlarmMom { get { return _centeralarmmom; } }
        public SNMPCommandField CenterAlarmTrapMask { get { return _centeralarmtrapmask; } }
        public SNMPCommandField CenterAlarmDryMask { get { return _centeralarmdrymask; } }
        public SNMPCommandField CenterAlarmDryPolarity { get { return _centeralarmdrypolarity; } }


        /// <summary>
        /// Only bits listed here can be edited or written. SetAlarmMask always writes 0 for any bit
        /// position that has no item.
        /// </summary>
        private void FillAlarmMask()
        {
            _alarmmask = new List<AlarmItem>();
            _alarmmask.Add(new AlarmItem("External Alarm 1", EXT1));
            _alarmmask.Add(new AlarmItem("External Alarm 2", EXT2));
            _alarmmask.Add(new AlarmItem("External Alarm 3", EXT3));
            _alarmmask.Add(new AlarmItem("External Alarm 4", EXT4));
            _alarmmask.Add(new AlarmItem("Tamper", TAMPER));
            _alarmmask.Add(new AlarmItem("Supply Voltage", SUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Supply Current", SUPPLYCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink Low Power", HLOWPOWER));
            _alarmmask.Add(new AlarmItem("Uplink Supply Voltage", LSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Downlink Supply Voltage", HSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Uplink SAW Current", LSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink SAW Current", HSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink PAM Current", LPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink PAM Current", HPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink Overdrive (over 30 min)", LOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Downlink Overdrive (over 30 min)", HOVERDRIVEOVER30));

            _alarmmask.Add(new AlarmItem("Uplink Temperature", LTEMP));
            _alarmmask.Add(new AlarmItem("Downlink Temperature", HTEMP));

            _alarmmask.Add(new AlarmItem("Uplink Synthesizer", LSYNT));
            _alarmmask.Add(new AlarmItem("Downlink Synthesizer", HSYNT));
        }


        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            // With the flag set, supported alarms are switched on; with it clear, they keep their
            // current value. Unsupported alarms are always forced off.
            _alarmmask.Where(x => x.TrapSupported).ToList().ForEach(y => { y.TrapEnable = checktrap || y.TrapEnable; });
            _alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => { y.TrapEnable = false; });
            _alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => { y.DryEnable = checkdry || y.DryEnable; });
            _alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => { y.DryEnable = false; });
        }

        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem am in _alarmmask)
            {
                // A true flag clears the setting; a false flag leaves it unchanged.
                am.TrapEnable = !cleartrap && am.TrapEnable;
                am.DryEnable = !cleardry && am.DryEnable;
            }
        }

        /// <summary>
        /// Builds both masks by adding 2^AlarmIndex per enabled item. Example: External Alarm 1
        /// (bit 0) and Tamper (bit 4) enabled gives 1 + 16 = 17. Indexes stay at 29 or below, so
        /// the sum fits in an int. Each index must appear only once, since a duplicate would carry
        /// into the next bit.
        /// </summary>
        public void SetAlarmMask()
        {
            int trapmask = 0;
            int drymask = 0;
            foreach (AlarmItem am in _alarmmask)
            {
                if (am.TrapEnable)
                {
                    trapmask += (int)(Math.Pow(2, am.AlarmIndex));
                }
                if (am.DryEnable)
                {
                    drymask += (int)(Math.Pow(2, am.AlarmIndex));
                }

            }
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trapmask.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(drymask.ToString());
        }


        /// <summary>
        /// A mask that fails to parse leaves 0, which turns every flag off. With syncMom the
        /// editable flags are overwritten from the device value; the Mom flags are refreshed on
        /// every call so edits can be compared against them.
        /// </summary>
        public void RefreshAlarmMask(bool syncMom = false)
        {
            string trapmask = _centeralarmtrapmask.FieldObject.MomText;
            string drymask = _centeralarmdrymask.FieldObject.MomText;
            int itrapmask = 0;
            int idrymask = 0;
            int.TryParse(trapmask, out itrapmask);
            int.TryParse(drymask, out idrymask);
            foreach (AlarmItem am in _alarmmask)
            {
                if (syncMom)
                {
                    am.TrapEnable = am.TrapSupported ? HelperClass.BitFromInt32(itrapmask, am.AlarmIndex) : false;
                    am.DryEnable = am.DrySupported ? HelperClass.BitFromInt32(idrymask, am.AlarmIndex) : false;
                }
                am.TrapEnableMom = am.TrapSupported ? HelperClass.BitFromInt32(itrapmask, am.AlarmIndex) : false;
                am.DryEnableMom = am.DrySupported ? HelperClass.BitFromInt32(idrymask, am.AlarmIndex) : false;
            }
            // get masks
            // enumerate over settings
            // check if bit in mask is set => set flag
        }


        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField comfield = null;
            SNMPField snmpfield = null;

            // All four fields share one SNMPConfig built from the active parameters.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // No ID is set here, so GetFieldConfig leaves this field out.
            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.1.0", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _centeralarmmom = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(CenterAlarmMom);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.3.0", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _centeralarmtrapmask = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(CenterAlarmTrapMask);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms DRY Mask").SetID("DRYMASK"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.4.0", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _centeralarmdrymask = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(CenterAlarmDryMask);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.5.0", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _centeralarmdrypolarity = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(CenterAlarmDryPolarity);
        }


        /// <summary>
        /// Always returns 32 entries, where entry i is bit i of the central alarm value. Example: 5
        /// sets entries 0 and 2. An unparseable value gives 32 false entries.
        /// </summary>
        public List<bool> GetAlarmStateList()
        {
            string almmask = _centeralarmmom.FieldObject.MomText;
            List<bool> retb = new List<bool>();
            int almmaskint = 0;
            if (int.TryParse(almmask, out almmaskint))
            {
                for (int i = 0; i < 32; i++)
                {
                    retb.Add(HelperClass.BitFromInt32(almmaskint, i));
                }
            }
            else
            {
                for (int i = 0; i < 32; i++)
                {
                    retb.Add(false);
                }
            }

            foreach (AlarmItem item in _alarmmask)
            {
                // TryParse leaves 0 on failure, so every AlarmState then drops to 0. Set bits map
                // to level 2.
                item.AlarmState = HelperClass.BitFromInt32(almmaskint, item.AlarmIndex) ? 2 : 0;
            }

            return retb;
        }


        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }


        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> r = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                r.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null) { r.Add(f.SNMPObjectIni); }
                if (f.SNMPObjectFac != null) { r.Add(f.SNMPObjectFac); }
            }
            return r;
        }

        /// <summary>
        /// Always returns true.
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
        /// Only fields given a non-empty ID are included.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> r = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                if (f.FieldObject.ID != string.Empty)
                {
                    r.Add(f.SNMPObject);
                }
            }
            return r;
        }
    }
}
