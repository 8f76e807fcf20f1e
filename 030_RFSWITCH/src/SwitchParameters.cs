/*
 * Models the parameters of one RF switch as a set of SNMP-backed command fields plus a four-entry
 * external-alarm mask table. The constructor stores the switch index, InitFields builds each field
 * from a command field and up to three SNMP objects (momentary, initial, factory) whose OIDs are
 * generated from the prefix and that index, and FillSwitchMask then creates the four mask items.
 * SetSwitchMask packs the enabled items into one integer and writes it as the command value of
 * SwitchMaskA, while RefreshSwitchMask unpacks the field's momentary, initial and factory texts
 * back into per-item flags. SyncData syncs every field and then calls the overridable
 * SyncExtAlarms hook, and RefreshAlarms copies entries 4 to 7 of an alarm list onto mask items 0
 * to 3.
 */
namespace RF_SWITCH
{
    using MelveTro;
    using EllaNix;
    using CommonDeviceModules.ParameterBlock;
    using CommonHelpers;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using CommonDeviceModules;
    using SNMPField = MelveTro.SNMPChannel.SNMPField;

    public class SwitchParameters :  DevParamBlock, INotifyPropertyChanged
    {
        /// <summary>
        /// Full OIDs of the mask objects for the two sub-branches ".1" and ".2"; the
        /// third-from-last component picks momentary (2), initial (3) or factory (4), matching the
        /// suffixes InitFields uses.
        /// </summary>
        internal class SNMPOids
        {
            internal const string SwitchMaskOidAMom = "1.3.6.1.4.1.38142.5.1.50.20.3.5.1.15.1.2.1";
            internal const string SwitchMaskOidAIni = "1.3.6.1.4.1.38142.5.1.50.20.3.5.1.15.1.3.1";
            internal const string SwitchMaskOidAFac = "1.3.6.1.4.1.38142.5.1.50.20.3.5.1.15.1.4.1";

            internal const string SwitchMaskOidBMom = "1.3.6.1.4.1.38142.5.1.50.20.3.5.2.15.1.2.1";
            internal const string SwitchMaskOidBIni = "1.3.6.1.4.1.38142.5.1.50.20.3.5.2.15.1.3.1";
            internal const string SwitchMaskOidBFac = "1.3.6.1.4.1.38142.5.1.50.20.3.5.2.15.1.4.1";

        }

        #region Constructor

        /// <summary>
        /// The switch index must be stored before InitFields, because every OID there is generated
        /// from it; _oidPreTag is a field initializer and is therefore already set. FillSwitchMask
        /// runs last and builds the items that RefreshSwitchMask, SetSwitchMask and RefreshAlarms
        /// expect to exist.
        /// </summary>
        public SwitchParameters(bool extAlarmSupported, Dictionary<string, string> parameters, IParam deviceparameters = null, int switchIndex = 1) : base(parameters, deviceparameters, null)
        {

            this._switchIndex = switchIndex;
            this.InitFields(parameters);
            this.FillSwitchMask();
        }

        #endregion Constructor

        #region Private Fields

        /// <summary>
        /// Passed to HelperClass.GenerateOid for every OID so that several switch instances can
        /// address their own table rows; defaults to 1.
        /// </summary>
        private int _switchIndex;

        #endregion Private Fields

        #region Public Field Constants

        /// <summary>
        /// Fallback names used by UpdateExtAlarmName when a blank name is given; FillSwitchMask
        /// sets its own literal names, so these texts only appear after such a blank rename.
        /// </summary>
        public const string ExtDefaultName1 = " Ext.Alarm 1";
        public const string ExtDefaultName2 = " Ext.Alarm 2";
        public const string ExtDefaultName3 = " Ext.Alarm 3";
        public const string ExtDefaultName4 = " Ext.Alarm 4";

        public const int AUTO_MODE = 1;
        public const int MANUAL_MODE = 0;

        #endregion Public Field Constants

        #region Public AutoShutDOn

        public CommonDeviceModules.SNMPCommandField SwitchCycleTime
        {
            get { return _switchCycleTime; }
        }

        public List<AutoShutDownItem> SwitchMaskTableA
        {
            get { return _switchMaskTableA; }
        }

        public CommonDeviceModules.SNMPCommandField SwitchMode
        {
            get { return _switchMode; }
        }

        public CommonDeviceModules.SNMPCommandField UserSwitch
        {
            get { return _userSwitch; }
        }

        public CommonDeviceModules.SNMPCommandField PreferredSwitch
        {
            get { return _preferredSwitch; }
        }

        public CommonDeviceModules.SNMPCommandField RFSwitchSetting
        {
            get { return _rfSwitchSetting; }
        }

        /// <summary>
        /// The only property with a setter, and in this class the only place that raises
        /// PropertyChanged, so a grid bound to this object refreshes when the mask field object is
        /// replaced.
        /// </summary>
        public CommonDeviceModules.SNMPCommandField SwitchMaskA
        {
            get { return _switchMaskA; }
            set
            {
                this._switchMaskA = value;
                this.OnPropertyChanged("SwitchMaskA"); //Special used in PropertyGrid
            }
        }

        public CommonDeviceModules.SNMPCommandField LogicalCondition
        {
            get { return _logicalCondition; }
        }

        #endregion Public AutoShutDOn

        #region Structures/Enumerations

        /// <summary>
        /// Positions of the external alarms, equal to the MaskIndex values FillSwitchMask assigns
        /// and to the bit positions used in the switch mask.
        /// </summary>
        public const int EXTALARM1 = 0;
        public const int EXTALARM2 = 1;
        public const int EXTALARM3 = 2;
        public const int EXTALARM4 = 3;

        #endregion Structures/Enumerations

        #region Private Fields

        private SNMPCommandField _switchCycleTime;  //1.3.6.1.4.1.38142.5.1.50.20.3.5.1.30.1
        private SNMPCommandField _switchMaskA;      //1.3.6.1.4.1.38142.5.1.50.20.3.5.1.15.1
        private SNMPCommandField _switchMode;       //1.3.6.1.4.1.38142.5.1.50.20.3.5.1.5.1
        private SNMPCommandField _userSwitch;       //1.3.6.1.4.1.38142.5.1.50.20.3.5.1.10.1
        private SNMPCommandField _preferredSwitch;  //1.3.6.1.4.1.38142.5.1.50.20.3.5.1.25.1
        private SNMPCommandField _rfSwitchSetting;  //1.3.6.1.4.1.38142.5.1.50.20.3.5.1.1
        private SNMPCommandField _logicalCondition; //1.3.6.1.4.1.38142.5.1.50.20.3.5.2.20.1
        /// <summary>
        /// Holds four items with MaskIndex 0 to 3; MaskIndex doubles as the bit position in the
        /// mask integer.
        /// </summary>
        private List<AutoShutDownItem> _switchMaskTableA;

        /// <summary>
        /// Base OID of the switch branch; InitFields appends a sub-path such as ".1.5.1.2.1" and
        /// passes the prefix and _switchIndex to GenerateOid.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.50.20.3.5";
        /// <summary>
        /// Set until the first RefreshSwitchMask that gets past its early return; that call forces
        /// syncMom so the editable flags start from the device's momentary value.
        /// </summary>
        protected bool _firstread = true;

        #endregion Private Fields

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// Finds the item by MaskIndex rather than by list position; an id with no item is ignored.
        /// A null, empty or whitespace-only name is replaced by the default for that id, e.g. id 2
        /// with "  " becomes " Ext.Alarm 3", while "Pump" is stored as given.
        /// </summary>
        public void UpdateExtAlarmName(int id, string name)
        {
            AutoShutDownItem GetItem(int itemId) => _switchMaskTableA.Where(x => x.MaskIndex == itemId).FirstOrDefault();
            string GetDefaultName(int itemId)
            {
                switch (itemId)
                {
                    case 0:
                        return ExtDefaultName1;
                    case 1:
                        return ExtDefaultName2;
                    case 2:
                        return ExtDefaultName3;
                    case 3:
                        return ExtDefaultName4;
                    default:
                        return "Ext. Alarm";
                }
            }

            var item = GetItem(id);
            if (item != null)
            {
                string modname = (string.IsNullOrEmpty(name) || string.IsNullOrWhiteSpace(name)) ? GetDefaultName(id) : name;
                item.MaskName = modname;
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Builds a new list each time, replacing any previous items and their flags; the
        /// constructor calls it once after InitFields.
        /// </summary>
        private void FillSwitchMask()
        {
            this._switchMaskTableA = new List<AutoShutDownItem>();
            this._switchMaskTableA.Add(new AutoShutDownItem("Ext. Alarm 1", 0));
            this._switchMaskTableA.Add(new AutoShutDownItem("Ext. Alarm 2", 1));
            this._switchMaskTableA.Add(new AutoShutDownItem("Ext. Alarm 3", 2));
            this._switchMaskTableA.Add(new AutoShutDownItem("Ext. Alarm 4", 3));
        }

        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// Applies the new index to every SNMP command field and to every mask item. Only the field
        /// list is checked for null; the mask table is assumed to exist because the constructor
        /// fills it.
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

            foreach (AutoShutDownItem item in this._switchMaskTableA)
            {
                item.DisplayIndex = newindex;
            }
        }

        /// <summary>
        /// Changes only the local MaskEnabled flags; SetSwitchMask must be called afterwards to
        /// turn them into a command value.
        /// </summary>
        public void CheckAll()
        {
            foreach (AutoShutDownItem item in _switchMaskTableA)
                item.MaskEnabled = true;
        }

        /// <summary>
        /// Like CheckAll, this only clears local flags; nothing is sent until SetSwitchMask runs.
        /// </summary>
        public void ClearAll()
        {
            foreach (AutoShutDownItem item in _switchMaskTableA)
                item.MaskEnabled = false;
        }

        /// <summary>
        /// Adds 2 to the power of MaskIndex for each enabled item, so the result has bit n set for
        /// item n. Example: items 0 and 2 enabled gives 1 + 4 = 5, written as the string "5"; with
        /// none enabled the value is "0".
        /// </summary>
        public void SetSwitchMask()
        {
            int maskInt = 0;
            foreach (AutoShutDownItem item in this._switchMaskTableA)
            {
                if (item.MaskEnabled)
                    maskInt += (int)Math.Pow(2, item.MaskIndex);
            }

            SwitchMaskA.FieldObject.SetCommandValue(maskInt.ToString());
        }

        /// <summary>
        /// Returns at once while the momentary text still equals the field's default value.
        /// Otherwise each text is parsed to an int, and text that does not parse leaves 0, which
        /// clears every flag of that kind. Momentary, initial and factory flags are always
        /// refreshed, but MaskEnabled, the editable flag, is overwritten from the momentary bits
        /// only when syncMom is true or on the first read, so pending user edits survive later
        /// refreshes. Example: a momentary text of "5" sets items 0 and 2 and clears items 1 and 3.
        /// </summary>
        public void RefreshSwitchMask(bool syncMom = false)
        {
            if (SwitchMaskA.FieldObject.DefaultValue == SwitchMaskA.FieldObject.MomText)
                return;

            if (_firstread)
            {
                syncMom = true;
                _firstread = false;
            }
            int momB = 0;
            int iniB = 0;
            int facB = 0;

            int.TryParse(SwitchMaskA.FieldObject.MomText, out momB);
            int.TryParse(SwitchMaskA.FieldObject.INITEXT, out iniB);
            int.TryParse(SwitchMaskA.FieldObject.FactoryText, out facB);

            foreach (AutoShutDownItem item in _switchMaskTableA)
            {
                if (syncMom)
                {
                    item.MaskEnabled = HelperClass.BitFromInt32(momB, item.MaskIndex);
                }
                item.MaskEnabledMom = HelperClass.BitFromInt32(momB, item.MaskIndex);
                item.MaskEnabledIni = HelperClass.BitFromInt32(iniB, item.MaskIndex);
                item.MaskEnabledFactory = HelperClass.BitFromInt32(facB, item.MaskIndex);
            }
            momB = 0;
            iniB = 0;
            facB = 0;
        }

        /// <summary>
        /// Creates the field list if needed and appends one SNMPCommandField per parameter; the
        /// order of the additions fixes the order used by SyncData, GetSNMPFields and
        /// GetFieldConfig. The byte passed to SNMPField is the SNMP ASN.1 type tag: 2 is INTEGER,
        /// and 66 is Gauge32/Unsigned32, which is used for the mask and the time.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            if (this._fieldlist == null)
                this._fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField actFieldMaster = null;
            SNMPField FieldMom = null;
            SNMPField FieldIni = null;
            SNMPField FieldFactory = null;

            string oid;
            // One configuration built from the constructor's parameters is shared by every SNMP
            // object created below.
            config = MelveTro.SNMPConfig.GetConfig(actparameters);

            #region Switching Status

            CommandFieldConfig fConfig = new CommandFieldConfig().SetDisplayName("Selection Mode").SetID("SWITCH");
            actFieldMaster = new CommandField(fConfig, this._deviceparameters, "---");

            // The suffixes .2.1, .3.1 and .4.1 select the momentary, initial and factory objects
            // of the same parameter; this pattern repeats for each parameter below.
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.5.1.2.1", _oidPreTag, _switchIndex);
            FieldMom = new SNMPField(oid, (byte)2, config, actFieldMaster.DisplayName, -1, 2, 1500);

            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.5.1.3.1", _oidPreTag, _switchIndex);
            FieldIni = new SNMPField(oid, (byte)2, config, actFieldMaster.DisplayName, -1, 2, 1500);

            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.5.1.4.1", _oidPreTag, _switchIndex);
            FieldFactory = new SNMPField(oid, (byte)2, config, actFieldMaster.DisplayName, -1, 2, 1500);

            // Bundles the command field with its three SNMP objects; the three trailing nulls are
            // left unset for these fields.
            this._switchMode = new SNMPCommandField(actFieldMaster, FieldMom, FieldIni, FieldFactory, null, null, null);

            this._fieldlist.Add(this.SwitchMode);

            #endregion Switching Status

            #region UserSwitch

            CommandField actField = new CommandField(new CommandFieldConfig().SetDisplayName("Manual Selection").SetID("SWITCH"), this._deviceparameters, "---");
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.10.1.2.1", _oidPreTag, _switchIndex);
            FieldMom = new SNMPField(oid, (byte)2, config, actField.DisplayName, -1, 2, 1500);
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.10.1.3.1", _oidPreTag, _switchIndex);
            FieldIni = new SNMPField(oid, (byte)2, config, actField.DisplayName, -1, 2, 1500);
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.10.1.4.1", _oidPreTag, _switchIndex);
            FieldFactory = new SNMPField(oid, (byte)2, config, actField.DisplayName, -1, 2, 1500);
            this._userSwitch = new SNMPCommandField(actField, FieldMom, FieldIni, FieldFactory, null, null, null);
            this._fieldlist.Add(this.UserSwitch);

            #endregion UserSwitch

            #region preferredSwitch

            actField = new CommandField(new CommandFieldConfig().SetDisplayName("Default Path (Auto)").SetID("SWITCH"), this._deviceparameters, "---");
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.25.1.2.1", _oidPreTag, _switchIndex);
            FieldMom = new SNMPField(oid, (byte)2, config, actField.DisplayName, -1, 2, 1500);
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.25.1.3.1", _oidPreTag, _switchIndex);
            FieldIni = new SNMPField(oid, (byte)2, config, actField.DisplayName, -1, 2, 1500);
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.25.1.4.1", _oidPreTag, _switchIndex);
            FieldFactory = new SNMPField(oid, (byte)2, config, actField.DisplayName, -1, 2, 1500);
            this._preferredSwitch = new SNMPCommandField(actField, FieldMom, FieldIni, FieldFactory, null, null, null);
            this._fieldlist.Add(this.PreferredSwitch);

            #endregion preferredSwitch

            #region rfSwitchSetting

            actField = new CommandField(new CommandFieldConfig().SetDisplayName("Actual Path"), this._deviceparameters, "---");
            // Built from a scalar OID ending in ".0" and given only a momentary object, so
            // GetSNMPFields emits one entry for it instead of three.
            oid = HelperClass.GenerateOid($".{_oidPreTag}.1.1.0", _oidPreTag, _switchIndex);
            FieldMom = new SNMPField(oid, (byte)2, config, actField.DisplayName, -1, 2, 1500);
            this._rfSwitchSetting = new SNMPCommandField(actField, FieldMom, null, null, null, null, null);
            this._fieldlist.Add(this.RFSwitchSetting);

            #endregion rfSwitchSetting

            #region logicalCondition

            // Unlike the other fields, this one is created with null device parameters, and its
            // OIDs lie under the ".2" sub-branch instead of ".1".
            CommandField actLogCondField = new CommandField(new CommandFieldConfig().SetDisplayName("Logical Condition").SetID("LOGICALCOND"), null, "---");

            SNMPField logicalFieldMom = new SNMPField(HelperClass.GenerateOid($"{_oidPreTag}.2.20.1.2.1", _oidPreTag, _switchIndex),
                    (byte)2, config, actLogCondField.DisplayName, -1, 2, 1500);

            SNMPField logicalFieldIni = new SNMPField(HelperClass.GenerateOid($"{_oidPreTag}.2.20.1.3.1", _oidPreTag, _switchIndex), (byte)2, config, actLogCondField.DisplayName, -1, 2, 1500);
            SNMPField logicalFieldFac = new SNMPField(HelperClass.GenerateOid($".{_oidPreTag}.2.20.1.4.1", _oidPreTag, _switchIndex), (byte)2, config, actLogCondField.DisplayName, -1, 2, 1500);
            this._logicalCondition = new SNMPCommandField(actLogCondField, logicalFieldMom, logicalFieldIni, logicalFieldFac, null, null, null);
            this._fieldlist.Add(this.LogicalCondition);

            #endregion logicalCondition

            #region switchmask

            // Its integer value is the bitmask that SetSwitchMask writes and RefreshSwitchMask
            // decodes into the mask items.
            actField = new CommandField(new CommandFieldConfig().SetDisplayName("Switch Mask A").SetID("SWITCH"), this._deviceparameters, "---");
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.15.1.2.1", _oidPreTag, _switchIndex);
            FieldMom = new SNMPField(oid, (byte)66, config, actField.DisplayName, -1, 2, 1500);
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.15.1.3.1", _oidPreTag, _switchIndex);
            FieldIni = new SNMPField(oid, (byte)66, config, actField.DisplayName, -1, 2, 1500);
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.15.1.4.1", _oidPreTag, _switchIndex);
            FieldFactory = new SNMPField(oid, (byte)66, config, actField.DisplayName, -1, 2, 1500);
            this._switchMaskA = new SNMPCommandField(actField, FieldMom, FieldIni, FieldFactory, null, null, null);
            this._fieldlist.Add(this.SwitchMaskA);

            #endregion switchmask

            #region switchtime

            // Protection time in milliseconds, stored as an unsigned SNMP value like the mask.
            actField = new CommandField(new CommandFieldConfig().SetDisplayName("Protection Time").SetID("SWITCHCYCLETIME").SetUnit("msec"), this._deviceparameters, "---");
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.30.1.2.1", _oidPreTag, _switchIndex);
            FieldMom = new SNMPField(oid, (byte)66, config, actField.DisplayName, -1, 2, 1500);
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.30.1.3.1", _oidPreTag, _switchIndex);
            FieldIni = new SNMPField(oid, (byte)66, config, actField.DisplayName, -1, 2, 1500);
            oid = HelperClass.GenerateOid($"{_oidPreTag}.1.30.1.4.1", _oidPreTag, _switchIndex);
            FieldFactory = new SNMPField(oid, (byte)66, config, actField.DisplayName, -1, 2, 1500);
            this._switchCycleTime = new SNMPCommandField(actField, FieldMom, FieldIni, FieldFactory, null, null, null);
            this._fieldlist.Add(this.SwitchCycleTime);

            #endregion switchtime
        }

        /// <summary>
        /// Returns the base class's FieldList, the same list the other overrides here iterate.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return base.FieldList;
        }

        /// <summary>
        /// Flattens each field into its momentary object followed by its initial and factory
        /// objects when present. If FieldList holds the seven fields InitFields builds, that gives
        /// 6 × 3 + 1 = 19 objects, because the actual-path field has only a momentary object.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var snmpfieldlist = new List<object>();

            foreach (var field in base.FieldList)
            {
                snmpfieldlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    snmpfieldlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    snmpfieldlist.Add(field.SNMPObjectFac);
            }
            return snmpfieldlist;
        }

        /// <summary>
        /// An empty hook that SyncData calls after all fields are synced; subclasses can override
        /// it to sync external-alarm data.
        /// </summary>
        protected virtual void SyncExtAlarms()
        {
            return;
        }

        /// <summary>
        /// Passes the refresh flags to every field in list order, then runs SyncExtAlarms; the
        /// result is always true, so callers cannot detect a failure from it.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var field in base.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            SyncExtAlarms();

            return true;
        }

        /// <summary>
        /// The superuser and onlyconfig arguments do not change the result; each field with a
        /// non-empty ID contributes only its momentary object, never its initial or factory object.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var ret = new List<object>();

            foreach (var field in base.FieldList)
            {
                if (field.FieldObject.ID != string.Empty)
                {
                    ret.Add(field.SNMPObject);
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps alarm list entries 4, 5, 6 and 7 onto mask items 0, 1, 2 and 3. A null list changes
        /// nothing, but a non-null list must have at least eight entries or the indexer throws.
        /// Example: a list whose entry 5 is true marks item 1 as Alarm and sets the others to
        /// NoAlarm if their entries are false.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            AutoShutDownItem GetItem(int itemIndex) => _switchMaskTableA.Where(x => x.MaskIndex == itemIndex).FirstOrDefault();

            if (alarmlist != null)
            {
                var item = GetItem(0);
                if (item != null)
                {
                    item.AlarmState = (alarmlist[4] == true) ? CommonHelpers.Definitions.DeviceAlarmState.Alarm : CommonHelpers.Definitions.DeviceAlarmState.NoAlarm;
                }
                item = GetItem(1);
                if (item != null)
                {
                    item.AlarmState = (alarmlist[5] == true) ? CommonHelpers.Definitions.DeviceAlarmState.Alarm : CommonHelpers.Definitions.DeviceAlarmState.NoAlarm;
                }
                item = GetItem(2);
                if (item != null)
                {
                    item.AlarmState = (alarmlist[6] == true) ? CommonHelpers.Definitions.DeviceAlarmState.Alarm : CommonHelpers.Definitions.DeviceAlarmState.NoAlarm;
                }
                item = GetItem(3);
                if (item != null)
                {
                    item.AlarmState = (alarmlist[7] == true) ? CommonHelpers.Definitions.DeviceAlarmState.Alarm : CommonHelpers.Definitions.DeviceAlarmState.NoAlarm;
                }
            }
        }

        #endregion Public Methods
    }
}
