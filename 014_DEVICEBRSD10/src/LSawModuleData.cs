/*
 * Models one uplink RF module of a BRSD10 device as a block of SNMP-backed parameters, some
 * read-only status values and some writable settings. The constructor stores the RF and slave
 * indices and then calls InitFields. InitFields builds a CommandField for display and conversion,
 * pairs it with one or three SNMP channel fields whose OIDs come from the two indices, and appends
 * the pair to the inherited _fieldlist in a fixed order. The later overrides all walk that list:
 * syncing values, gathering SNMP objects, setting display indices, checking alarms and comparing
 * the writable values.
 */
using System.Collections.Generic;
using System.Windows;
using CommonHelpers;
using MelveTro;
using CommonDeviceModules;
using EllaNix;

namespace DEVICE_BRSD10
{
    /// <summary>
    /// A parameter block for one module, identified by an RF index and a slave index; all of its
    /// fields live in _fieldlist and are exposed one by one through read-only properties.
    /// </summary>
    public class LSawModuleData : DevParamBlock
    {
        /// <summary>
        /// Passed to HelperClass.GenerateOid with every template OID in InitFields, together with
        /// the two indices; each template contains this string, so changing it affects how every
        /// OID of the block is generated.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        /// <summary>
        /// Defaults to 1 in the constructor and is only read in InitFields, where it goes into
        /// every generated OID; changing it after construction does not rebuild the fields.
        /// </summary>
        private int _rfIndex;

        /// <summary>
        /// Same role as _rfIndex: it defaults to 1 and is used only during OID generation in
        /// InitFields.
        /// </summary>
        private int _slaveIndex;

        /// <summary>
        /// Backing fields stay null until InitFields runs; the properties below return them
        /// unchanged, with no lazy creation.
        /// </summary>
        private SNMPCommandField _rfState;

        private SNMPCommandField _alcregvolt;

        private SNMPCommandField _overdrivestate;

        private SNMPCommandField _overdriveLevel;

        private SNMPCommandField _forwardpower;

        private SNMPCommandField _current;

        private SNMPCommandField _mutestate;

        private SNMPCommandField _gain;

        private SNMPCommandField _alc;

        private SNMPCommandField _overdriveprot;

        private SNMPCommandField _muteen;

        private SNMPCommandField _mutelevel;

        private SNMPCommandField _mutespeed;

        public SNMPCommandField RFState
        {
            get
            {
                return _rfState;
            }
        }

        public SNMPCommandField ALCRegVolt
        {
            get
            {
                return _alcregvolt;
            }
        }

        public SNMPCommandField OverdriveState
        {
            get
            {
                return _overdrivestate;
            }
        }

        public SNMPCommandField OverdriveLevel
        {
            get
            {
                return _overdriveLevel;
            }
        }

        public SNMPCommandField ForwardPower
        {
            get
            {
                return _forwardpower;
            }
        }

        public SNMPCommandField Current
        {
            get
            {
                return _current;
            }
        }

        public SNMPCommandField MuteState
        {
            get
            {
                return _mutestate;
            }
        }

        public SNMPCommandField Gain
        {
            get
            {
                return _gain;
            }
        }

        public SNMPCommandField ALC
        {
            get
            {
                return _alc;
            }
        }

        public SNMPCommandField OverdriveProt
        {
            get
            {
                return _overdriveprot;
            }
        }

        public SNMPCommandField MuteEn
        {
            get
            {
                return _muteen;
            }
        }

        public SNMPCommandField MuteLevel
        {
            get
            {
                return _mutelevel;
            }
        }

        public SNMPCommandField MuteSpeed
        {
            get
            {
                return _mutespeed;
            }
        }

        /// <summary>
        /// The indices must be stored before InitFields runs because InitFields reads them to build
        /// each OID. The base constructor runs first and supplies _deviceparameters, which every
        /// CommandField receives. With the defaults, new LSawModuleData(p) addresses RF index 1 and
        /// slave index 1.
        /// </summary>
        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
        }

        /// <summary>
        /// The null check covers a block whose _fieldlist was never built. Each field's FieldObject
        /// gets the new index before the base class handles its own part.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField item in _fieldlist)
                {
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// Rebuilds _fieldlist from scratch, so a second call drops the earlier field objects. The
        /// order of the Add calls sets the order used by GetFields, GetSNMPFields, SyncData and
        /// IsBlockError.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Each SNMP field is labelled with this prefix plus the display name, for example
            // "Uplink RF State" or "Uplink Mute Time".
            string prefix = "Uplink ";
            _fieldlist = new List<SNMPCommandField>();
            // The same locals are reused for every field; each SNMPCommandField keeps the objects
            // passed to it, and the locals are then pointed at new instances.
            SNMPConfig snmpConfig = null;
            CommandField commandField = null;
            SNMPChannel.SNMPField snmpField = null;
            SNMPChannel.SNMPField snmpFieldIni = null;
            SNMPChannel.SNMPField snmpFieldFac = null;
            // One SNMPConfig, built from the parameters passed to InitFields, is shared by every
            // SNMP field of the block.
            snmpConfig = SNMPConfig.GetConfig(actparameters);
            // The status fields from here through Mute State each get a single SNMP field. Where a
            // converter is set, the value converter turns the raw reading into display text and
            // the alarm converter drives FieldObject.IsAlarm, which IsBlockError reads.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("RF State")
                .SetFieldValueConverter(BRSD10Parameters.InOnOffErrorConverter)
                .SetFieldAlarmConverter(BRSD10Parameters.OnOffAlarmConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.4.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            _rfState = new SNMPCommandField(commandField, snmpField);
            // Adds through the property, which only works because _rfState was assigned on the
            // line before; the same assign-then-add order holds for every field below.
            _fieldlist.Add(RFState);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State")
                .SetFieldValueConverter(BRSD10Parameters.InOverdriveConverter)
                .SetFieldAlarmConverter(BRSD10Parameters.OverdriveAlarmConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.6.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            _overdrivestate = new SNMPCommandField(commandField, snmpField);
            _fieldlist.Add(OverdriveState);
            // The numeric readings share LimitDecPlacesConverter and differ only in display name,
            // unit and OID.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB").SetFieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.17.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            _overdriveLevel = new SNMPCommandField(commandField, snmpField);
            _fieldlist.Add(OverdriveLevel);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm").SetFieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.7.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            _forwardpower = new SNMPCommandField(commandField, snmpField);
            _fieldlist.Add(ForwardPower);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A").SetFieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.8.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            _current = new SNMPCommandField(commandField, snmpField);
            _fieldlist.Add(Current);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V").SetFieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.5.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            _alcregvolt = new SNMPCommandField(commandField, snmpField);
            _fieldlist.Add(ALCRegVolt);
            // Mute State is the only status field given an explicit control visibility.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Mute State")
                .SetFieldValueConverter(BRSD10Parameters.InActiveConverter)
                .SetFieldAlarmConverter(BRSD10Parameters.ActiveAlarmConverter)
                .SetControlVisible(Visibility.Visible), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.5.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            _mutestate = new SNMPCommandField(commandField, snmpField);
            _fieldlist.Add(MuteState);
            // Gain has an ID but no value converter, unlike ALC Level below, so its raw value is
            // shown as it is.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            // A writable setting gets three SNMP fields: the main one and two more, named Ini and
            // Fac here. Their templates differ only in one OID component, and all three share the
            // same config, type code and label.
            snmpFieldIni = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldFac = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            // The four-argument constructor stores the extra SNMP fields; GetSNMPFields collects
            // them when they are non-null.
            _gain = new SNMPCommandField(commandField, snmpField, snmpFieldIni, snmpFieldFac);
            _fieldlist.Add(Gain);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCUP").SetFieldValueConverter(BRSD10Parameters.TruncConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.1.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldIni = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.1.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldFac = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.1.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, prefix + commandField.DisplayName);
            _alc = new SNMPCommandField(commandField, snmpField, snmpFieldIni, snmpFieldFac);
            _fieldlist.Add(ALC);
            // Overdrive Prot. and Mute use the same converter for display and for sending, so the
            // value shown and the value written follow the same enabled/disabled mapping.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.")
                .SetID("OVERP")
                .SetFieldValueConverter(BRSD10Parameters.InEnabledDisabledConverter)
                .SetSendValueConverter(BRSD10Parameters.InEnabledDisabledConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.3.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldIni = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.3.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldFac = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.3.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            _overdriveprot = new SNMPCommandField(commandField, snmpField, snmpFieldIni, snmpFieldFac);
            _fieldlist.Add(OverdriveProt);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Mute")
                .SetID("MUTE")
                .SetFieldValueConverter(BRSD10Parameters.InEnabledDisabledConverter)
                .SetSendValueConverter(BRSD10Parameters.InEnabledDisabledConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldIni = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldFac = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            _muteen = new SNMPCommandField(commandField, snmpField, snmpFieldIni, snmpFieldFac);
            _fieldlist.Add(MuteEn);
            // Mute Level, like ALC Level, uses TruncConverter, while its SNMP fields use type code
            // 2 rather than the 4 used by ALC Level.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Level").SetID("MUTEL").SetUnit("dBm")
                .SetFieldValueConverter(BRSD10Parameters.TruncConverter), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.9.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldIni = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.10.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldFac = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.11.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            _mutelevel = new SNMPCommandField(commandField, snmpField, snmpFieldIni, snmpFieldFac);
            _fieldlist.Add(MuteLevel);
            // Mute Time has no converter, so the raw value is shown with the "(s)" unit.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Time").SetID("MUTES").SetUnit("(s)"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.6.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldIni = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.7.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            snmpFieldFac = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.8.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, prefix + commandField.DisplayName);
            _mutespeed = new SNMPCommandField(commandField, snmpField, snmpFieldIni, snmpFieldFac);
            _fieldlist.Add(MuteSpeed);
        }

        public void RefreshAlarms(List<bool> alarmlist)
        {
        }

        public bool ISModuleDisabled()
        {
            return false;
        }

        /// <summary>
        /// Enabling adaptive gain locks the Gain, ALC and Overdrive Prot. controls; turning it off
        /// unlocks them again. The mute settings are left as they are in both cases.
        /// </summary>
        public void SetAdaptiveGain(bool adapstate)
        {
            if (adapstate)
            {
                Gain.FieldObject.IsEnabled = false;
                ALC.FieldObject.IsEnabled = false;
                OverdriveProt.FieldObject.IsEnabled = false;
            }
            else
            {
                Gain.FieldObject.IsEnabled = true;
                ALC.FieldObject.IsEnabled = true;
                OverdriveProt.FieldObject.IsEnabled = true;
            }
        }

        /// <summary>
        /// Returns the list through the FieldList property rather than a copy, so callers see the
        /// same field objects InitFields created.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the block into raw SNMP objects. Each field adds its main object, followed by
        /// its Ini and Fac objects when they are non-null. A status field built with one SNMP field
        /// can add one entry, and a setting built with three can add up to three, in the order
        /// main, Ini, Fac.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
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

        /// <summary>
        /// Passes both flags through to every field in list order and returns true whatever the
        /// fields do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Checks every field with no early exit; any nonzero IsAlarm marks the block as in error.
        /// For example, if only Overdrive State reports an alarm, result becomes true.
        /// </summary>
        public override bool IsBlockError()
        {
            bool result = false;
            foreach (SNMPCommandField field in _fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0)
                {
                    result = true;
                }
            }
            // The alarm result is combined with ISModuleDisabled, so a module reported as disabled
            // never shows a block error.
            return result & !ISModuleDisabled();
        }

        /// <summary>
        /// Only the six writable settings are compared; a setting counts as mismatched when its
        /// MomDisplayText differs from its MomText. The first difference found returns true, and
        /// the read-only status fields are never checked.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            if (Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText)
            {
                return true;
            }
            if (ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText)
            {
                return true;
            }
            if (OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText)
            {
                return true;
            }
            if (MuteEn.FieldObject.MomDisplayText != MuteEn.FieldObject.MomText)
            {
                return true;
            }
            if (MuteLevel.FieldObject.MomDisplayText != MuteLevel.FieldObject.MomText)
            {
                return true;
            }
            if (MuteSpeed.FieldObject.MomDisplayText != MuteSpeed.FieldObject.MomText)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new empty list on every call, whatever the superuser and onlyconfig arguments
        /// are.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> list = new List<object>();
            return list;
        }
    }
}
