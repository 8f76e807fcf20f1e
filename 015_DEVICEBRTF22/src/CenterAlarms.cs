/*
 * Exposes a device's center alarm block over SNMP: one field holds the current alarm word, two
 * hold the trap and dry-contact enable masks, and one holds the dry-contact polarity. The
 * constructor builds these fields and then a list of AlarmItem entries, each tied to one bit
 * position from the constants. Callers change entry flags with CheckAllAlarms or ClearAllAlarms
 * and write them to the mask fields with SetAlarmMask, or load the mask fields' text back into the
 * entries with RefreshAlarmMask. GetAlarmStateList decodes the alarm word into 32 booleans, which
 * CenterProperties indexes with the same constants.
 */
using MelveTro;
using CommonHelpers;
using System;
using System.Collections.Generic;
using static CommonDeviceModules.AlarmMask;

namespace DEVICE_BRTF22
{
    public class CenterAlarms : DevParamBlock
    {
        #region constants
        /// <summary>
        /// Bit positions inside the 32-bit alarm word and the masks, where bit n has value 2^n.
        /// CenterProperties indexes the GetAlarmStateList result with these, e.g. SUPPLYVOLTAGE
        /// reads element 9.
        /// </summary>
        public const int UPOVERDRIVE = 0;
        public const int UPMODULECURRENT = 2;
        public const int DOWNOVERDRIVE = 3;
        public const int DOWNLOWPOWER = 4;
        public const int PAMCURRENT = 7;
        public const int MODULETEMPERATURE = 8;
        public const int SUPPLYVOLTAGE = 9;
        public const int TAMPER = 11;
        public const int EXT1 = 12;
        public const int EXT2 = 13;
        public const int EXT3 = 14;
        public const int EXT4 = 15;
        public const int LDALARM = 17;
        public const int PDALARM = 19;
        public const int UPALCREG = 27;
        public const int DOWNALCREG = 28;
        public const int MASTERERROR = 30;
        public const int SUPPLYVOLTAGE_B = 31;

        #endregion

        #region private members
        /// <summary>
        /// One entry per maskable alarm, built by FillAlarmMask. Bits with no entry here, such as
        /// UPALCREG or MASTERERROR, are never set by SetAlarmMask and never touched by the refresh
        /// methods.
        /// </summary>
        private List<AlarmItem> _alarmmask;
        private SNMPCommandField _centeralarmmom;
        private SNMPCommandField _centeralarmtrapmask;
        private SNMPCommandField _centeralarmdrymask;
        private SNMPCommandField _centeralarmdrypolarity;
        #endregion member

        #region public members
        /// <summary>
        /// The base constructor runs first. InitFields then creates the four SNMP fields and
        /// FillAlarmMask builds the entry list, so both exist before any public method can be
        /// called.
        /// </summary>
        public CenterAlarms(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters,deviceparameters)
        {
            InitFields(parameters);
            FillAlarmMask();
        }
        #endregion

        #region getter / setter
        public List<AlarmItem> AlarmMask
        {
            get 
            { 
                return _alarmmask; 
            }
        }
        public SNMPCommandField CenterAlarmMom
        {
            get
            {
                return _centeralarmmom;
            }
        }

        public SNMPCommandField CenterAlarmTrapMask
        {
            get
            {
                return _centeralarmtrapmask;
            }
        }
        public SNMPCommandField CenterAlarmDryMask
        {
            get
            {
                return _centeralarmdrymask;
            }
        }
        public SNMPCommandField CenterAlarmDryPolarity
        {
            get
            {
                return _centeralarmdrypolarity;
            }
        }
        #endregion

        #region private functions
        /// <summary>
        /// Replaces the whole list on each call, so flag changes made on earlier entries are lost.
        /// The order here is the order callers see in AlarmMask.
        /// </summary>
        private void FillAlarmMask()
        {
            _alarmmask = new List<AlarmItem>();
            _alarmmask.Add(new AlarmItem("Uplink Overdrive", UPOVERDRIVE));
            _alarmmask.Add(new AlarmItem("Uplink Module Current", UPMODULECURRENT));
            _alarmmask.Add(new AlarmItem("Downlink Overdrive", DOWNOVERDRIVE));
            _alarmmask.Add(new AlarmItem("Downlink Low Power", DOWNLOWPOWER));
            _alarmmask.Add(new AlarmItem("Downlink PAM Current", PAMCURRENT));
            _alarmmask.Add(new AlarmItem("Module Temperature", MODULETEMPERATURE));
            _alarmmask.Add(new AlarmItem("Supply Voltage", SUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Tamper", TAMPER));
            _alarmmask.Add(new AlarmItem("External Alarm 1", EXT1));
            _alarmmask.Add(new AlarmItem("External Alarm 2", EXT2));
            _alarmmask.Add(new AlarmItem("External Alarm 3", EXT3));
            _alarmmask.Add(new AlarmItem("External Alarm 4", EXT4));
            _alarmmask.Add(new AlarmItem("Laser Diode Alarm", LDALARM));
            _alarmmask.Add(new AlarmItem("Photo Diode Alarm", PDALARM));
        }
        #endregion private functions

        #region public functions
        /// <summary>
        /// Only ever sets flags: a true argument enables that kind on every entry, and a false one
        /// leaves existing flags as they are. Nothing reaches the mask fields until SetAlarmMask is
        /// called.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            foreach (var item in _alarmmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }
        }
        /// <summary>
        /// Mirror of CheckAllAlarms: a true argument clears that flag on every entry, and false
        /// keeps the current flag.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (var item in _alarmmask)
            {
                item.TrapEnable = !cleartrap && item.TrapEnable;
                item.DryEnable = !cleardry && item.DryEnable;
            }
        }
        /// <summary>
        /// Builds both masks by summing 2^AlarmIndex for each enabled entry. For example, trap
        /// enabled on Uplink Overdrive (0) and Tamper (11) gives 1 + 2048 = 2049. The decimal
        /// strings are then passed to the trap and dry mask fields.
        /// </summary>
        public void SetAlarmMask()
        {
            int _trapvalue = 0;
            int _dryvalue = 0;
            foreach (var item in _alarmmask)
            {
                if (item.TrapEnable)
                    _trapvalue += (int)Math.Pow(2, item.AlarmIndex);
                if (item.DryEnable)
                    _dryvalue += (int)Math.Pow(2, item.AlarmIndex);
            }
            CenterAlarmTrapMask.FieldObject.SetCommandValue(_trapvalue.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(_dryvalue.ToString());
        }
        /// <summary>
        /// Inverse of SetAlarmMask: parses each mask field's MomText and sets every entry's flags
        /// from its bit. If the text is not an integer, TryParse leaves 0, so every flag becomes
        /// false.
        /// </summary>
        public void RefreshAlarmMask()
        {
            string _tvalue = _centeralarmtrapmask.FieldObject.MomText;
            string _dvalue = _centeralarmdrymask.FieldObject.MomText;
            int _trapvalue = 0;
            int _dryvalue = 0;
            int.TryParse(_tvalue,out _trapvalue);
            int.TryParse(_dvalue, out _dryvalue);
            foreach (var item in _alarmmask)
            {
                item.TrapEnable = CommonHelpers.HelperClass.BitFromInt32(_trapvalue,item.AlarmIndex);
                item.DryEnable = CommonHelpers.HelperClass.BitFromInt32(_dryvalue, item.AlarmIndex);
            }
        }
        #endregion public functions

        #region protected functions
        /// <summary>
        /// Rebuilds _fieldlist from scratch, and all fields share the SNMP configuration read from
        /// the parameters. Only fields given an ID through SetID can be picked by GetFieldConfig.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig _snmpcfg = null;
            CommandField _cf;
            SNMPChannel.SNMPField _newsnmp = null;

            _snmpcfg = SNMPConfig.GetConfig(actparameters);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"));
            _newsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.1.0", 2, _snmpcfg, _cf.DisplayName);
            _centeralarmmom = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(CenterAlarmMom);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"));
            _newsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.3.0", 2, _snmpcfg, _cf.DisplayName);
            _centeralarmtrapmask = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(CenterAlarmTrapMask);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms DRY Mask").SetID("DRYMASK"));
            _newsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.4.0", 2, _snmpcfg, _cf.DisplayName);
            _centeralarmdrymask = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(CenterAlarmDryMask);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"));
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.5.0", 2, _snmpcfg, _cf.DisplayName);
            _centeralarmdrypolarity = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(CenterAlarmDryPolarity);
        }
        /// <summary>
        /// Returns 32 booleans, where index i is bit i of the alarm word. For example, the value
        /// 2560 (2048 + 512) sets TAMPER and SUPPLYVOLTAGE. On unparsable text the list is empty,
        /// and because _intvalue stays 0, every entry's AlarmState is reset to 0.
        /// </summary>
        public List<bool> GetAlarmStateList()
        {
            string _value = _centeralarmmom.FieldObject.MomText;
            List<bool> _state = new List<bool>();
            int _intvalue = 0;
            if (int.TryParse(_value,out _intvalue))
            {
                for (int i = 0; i < 32; i++)
                {
                    _state.Add(CommonHelpers.HelperClass.BitFromInt32(_intvalue, i));
                }
            }
            foreach (var item in _alarmmask)
            {
                // Also updates each entry: 2 when its bit is set, otherwise 0, the same levels
                // CenterProperties passes to SetAlarmLevel.
                item.AlarmState = CommonHelpers.HelperClass.BitFromInt32(_intvalue, item.AlarmIndex) ? 2 : 0;
            }
            return _state;
        }
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Each field contributes its main SNMP object, followed by its Ini and Fac objects only
        /// when they are not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> _returnlist = new List<object>();
            foreach (SNMPCommandField item in this.FieldList)
            {
                _returnlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null) _returnlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null) _returnlist.Add(item.SNMPObjectFac);
            }
            return _returnlist;
        }
        /// <summary>
        /// Syncs every field in list order and reports true without checking any field's outcome.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in this.FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Neither argument affects the result. A field is included only when its ID is not an
        /// empty string.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> _returnlist = new List<object>();
            foreach (SNMPCommandField item in this.FieldList)
            {
                if (item.FieldObject.ID != string.Empty) _returnlist.Add(item.SNMPObject);
            }
            return _returnlist;
        }
        #endregion protected fucntions
    }
}
