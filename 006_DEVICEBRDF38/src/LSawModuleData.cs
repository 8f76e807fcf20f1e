/*
 * Builds a parameter block for one uplink module that maps its status readings and settings onto
 * SNMP OIDs, and exposes them to the rest of the device code. A constructor stores the RF, slave
 * and module indices and the OID rewrite parts, then InitFields builds each SNMPCommandField from
 * a display config and one or three OIDs and collects them in _fieldlist. The base-class overrides
 * then work over that shared list to sync values, gather SNMP objects, set display order and
 * report alarms or parameter mismatches. RefreshAlarms and SetAdaptiveGain adjust alarm levels and
 * enabled state on individual fields after construction.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// Holds every field of one uplink module. The fields exist only after InitFields has run from
    /// a constructor, so every accessor below depends on that step having completed.
    /// </summary>
    public class LSawModuleData : DevParamBlock
    {
        /// <summary>
        /// The RF and slave indices go into HelperClass.GenerateOid for every OID, so they must be
        /// set before InitFields runs.
        /// </summary>
        private int _rfIndex;
        private int _slaveIndex;
        /// <summary>
        /// Backing fields for the public accessors below. Most of them are also entries in
        /// _fieldlist, but _pamcurrent is not.
        /// </summary>
        private SNMPCommandField _rfState;
        private SNMPCommandField _alcregvolt;
        private SNMPCommandField _overdrivestate;
        private SNMPCommandField _overdriveLevel;
        private SNMPCommandField _forwardpower;
        private SNMPCommandField _moduleCurrent;
        private SNMPCommandField _pamcurrent;
        private SNMPCommandField _mutestate;
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _muteen;
        private SNMPCommandField _mutelevel;
        private SNMPCommandField _mutespeed;
        /// <summary>
        /// Picks the alarm list positions in RefreshAlarms. A value of 1 uses positions 0 and 2,
        /// and any other value uses 11 and 13.
        /// </summary>
        protected int _moduleIndex = 1;

        /// <summary>
        /// Passed to GenerateOid as the prefix for each node's OID. The BlockConfig constructor can
        /// replace it.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        /// <summary>
        /// Before the prefix is applied, ReplaceOid receives these as the old and new parts for
        /// each hard-coded node OID. Both stay empty unless a BlockConfig supplies them.
        /// </summary>
        protected string _newOidPart = "";
        protected string _oldOidPart = "";


        /// <summary>
        /// Takes explicit RF and slave indices, keeping the default OID prefix, the empty
        /// replacement parts and module index 1. The indices are stored before InitFields because
        /// the OIDs are built from them.
        /// </summary>
        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1
            ,int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
            // Must follow InitFields, because _pamcurrent is first created there. Collapsing its
            // control hides this extra current reading.
            _pamcurrent.FieldObject.ControlVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Reads all settings from a BlockConfig. Each member that is null falls back to its
        /// default, so a null blockConfig gives the same result as the other constructor with
        /// indices 1 and 1.
        /// </summary>
        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null, BlockConfig blockConfig = null) : base(parameters, deviceparameters)
        {
            _rfIndex = blockConfig?.RfIndex ?? 1;
            _slaveIndex = blockConfig?.SlaveIndex ?? 1;
            // Set before InitFields, because every OID built there uses this prefix and the two
            // replacement parts.
            _oidPreTag = blockConfig?.PreOid ?? "1.3.6.1.4.1.38142.5.1.1.2.103.4";
            _newOidPart = blockConfig?.NewPart ?? "";
            _oldOidPart = blockConfig?.OldPart ?? "";
            _moduleIndex = blockConfig?.ModuleIndex ?? 1;
            InitFields(parameters);
            _pamcurrent.FieldObject.ControlVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Read-only views of the fields that InitFields creates. ALCRegVolt returns the instance
        /// that replaced the first one during InitFields.
        /// </summary>
        public SNMPCommandField RFState => _rfState;
        public SNMPCommandField ALCRegVolt => _alcregvolt;
        public SNMPCommandField OverdriveState => _overdrivestate;
        public SNMPCommandField OverdriveLevel => _overdriveLevel;
        public SNMPCommandField ForwardPower => _forwardpower;
        public SNMPCommandField ModuleCurrent => _moduleCurrent;
        public SNMPCommandField PamCurrent => _pamcurrent;
        public SNMPCommandField MuteState => _mutestate;
        public SNMPCommandField Gain => _gain;
        public SNMPCommandField ALC => _alc;
        public SNMPCommandField OverdriveProt => _overdriveprot;
        public SNMPCommandField MuteEn => _muteen;
        public SNMPCommandField MuteLevel => _mutelevel;
        public SNMPCommandField MuteSpeed => _mutespeed;

        /// <summary>
        /// Gives every field in _fieldlist the new display index, then lets the base class apply
        /// its own handling. _pamcurrent is not in the list, so its index does not change.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            // The guard covers a call made before InitFields has filled the list.
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField sscf in _fieldlist)
                {
                    sscf.FieldObject.DisplayIndex = newindex;
                }
            }
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// Each field follows the same steps: build a CommandField from a fluent config, rewrite
        /// the node OID with ReplaceOid, and combine it with the prefix and the RF and slave
        /// indices through GenerateOid. Then wrap it in an SNMPCommandField. The list ends with 13
        /// entries in this order: RF state, ALC voltage, overdrive state, overdrive level, forward
        /// power, module current, mute state, gain, ALC, overdrive protection, mute, mute level,
        /// mute time.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // List was not initialized so do it here
            string devicename = "Uplink ";
            // A fresh list is created on each call, so calling this again discards the earlier
            // fields instead of adding duplicates.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField cf = null;
            SNMPChannel.SNMPField snmp;
            SNMPChannel.SNMPField snmp2 = null;
            SNMPChannel.SNMPField snmp3 = null;
            string nd;
            string dot ;


            // One SNMPConfig built from the parameters is shared by every SNMP field of this
            // block.
            config = SNMPConfig.GetConfig(actparameters);

            // RF State uses one converter for the displayed value and another that derives the
            // alarm state from it.
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("RF State").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InOnOffErrorConverter))
                .SetFieldAlarmConverter(new FieldAlarmConverter(BRDFBaseParameters.OnOffAlarmConverter))), _deviceparameters);
            nd = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.4.0";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            // The SNMP field name is the display name with "Uplink " in front, for example "Uplink
            // RF State".
            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                                            devicename + cf.DisplayName);
            _rfState = new SNMPCommandField(cf, snmp);
            _fieldlist.Add(RFState);

            cf = new CommandField((new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter))),
                    _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.5.0";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);
            _alcregvolt = new SNMPCommandField(cf, snmp);
            _fieldlist.Add(ALCRegVolt);

            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InOverdriveConverter))
                .SetFieldAlarmConverter(new FieldAlarmConverter(BRDFBaseParameters.OverdriveAlarmConverter))), _deviceparameters);
            nd = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.6.0";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);

            _overdrivestate = new SNMPCommandField(cf, snmp);
            _fieldlist.Add(OverdriveState);

            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB").SetFieldValueConverter(
                    new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter))), _deviceparameters);
            nd = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.17.0";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                devicename + cf.DisplayName);

            _overdriveLevel = new SNMPCommandField(cf, snmp);
            _fieldlist.Add(OverdriveLevel);

            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm").SetFieldValueConverter(
                    new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter))), _deviceparameters);
            nd = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.7.0";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);

            _forwardpower = new SNMPCommandField(cf, snmp);
            _fieldlist.Add(ForwardPower);

            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A").SetFieldValueConverter(
                    new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter))), _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.8.0";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);

            _moduleCurrent = new SNMPCommandField(cf, snmp);
            _fieldlist.Add(ModuleCurrent);

            // PAM current is read from the same node OID as Module Current.
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Current").SetUnit("A").SetFieldValueConverter(
                    new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter))), _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.8.0";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);

            // Created but never added to _fieldlist. It is therefore left out of syncing, SNMP
            // field lists, display index changes and block error checks, and the constructors hide
            // its control.
            _pamcurrent = new SNMPCommandField(cf, snmp);
             
            // Builds a second ALC Reg. Voltage field, this time from a node OID written with a
            // leading dot, to replace the one added earlier.
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter))), _deviceparameters);
            nd = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.5.0";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);

            // The index is looked up before _alcregvolt is reassigned. Overwriting at that slot
            // keeps ALC voltage in second place instead of appending a duplicate.
            int alcIndex = _fieldlist.IndexOf(_alcregvolt);
            _alcregvolt = new SNMPCommandField(cf, snmp);
            _fieldlist[alcIndex] = ALCRegVolt;

            // Mute State carries its own alarm converter and sets its control visible explicitly.
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Mute State").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InActiveConverter))
                .SetFieldAlarmConverter(new FieldAlarmConverter(BRDFBaseParameters.ActiveAlarmConverter)).SetControlVisible(Visibility.Visible)), _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.5.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                devicename + cf.DisplayName);

            _mutestate = new SNMPCommandField(cf, snmp);
            _fieldlist.Add(MuteState);

            // Gain
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN")), _deviceparameters);
            // Each writable setting from here on is built from three OIDs that differ only in one
            // column (2, 3 and 4). The three SNMP fields are passed together to one
            // SNMPCommandField.
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.2.1.2.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.2.1.3.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.2.1.4.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            // The gain field has no value converter and keeps the raw SNMP value.
            _gain = new SNMPCommandField(cf, snmp, snmp2, snmp3);
            _fieldlist.Add(Gain);

            //ALC
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCUP").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.TruncConverter))), _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.1.1.2.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.1.1.3.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.1.1.4.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 4, config,
                    devicename + cf.DisplayName);

            _alc = new SNMPCommandField(cf, snmp, snmp2, snmp3);
            _fieldlist.Add(ALC);

            // The same enabled/disabled converter is used for reading and for sending, so
            // displayed and written values share one mapping.
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter))), _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.3.1.2.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.3.1.3.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.3.1.4.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            _overdriveprot = new SNMPCommandField(cf, snmp, snmp2, snmp3);
            _fieldlist.Add(OverdriveProt);


            // The mute enable uses the columns 2, 3 and 4 under the same table node as mute state.
            // Mute state itself reads column 5 of that node.
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Mute").SetID("MUTE").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter))), _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.2.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.3.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.4.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            _muteen = new SNMPCommandField(cf, snmp, snmp2, snmp3);
            _fieldlist.Add(MuteEn);

            // Mute Level uses columns 9, 10 and 11 of the mute table and truncates the read value.
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Mute Level").SetID("MUTEL").SetUnit("dBm").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.TruncConverter))), _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.9.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.10.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.11.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            _mutelevel = new SNMPCommandField(cf, snmp, snmp2, snmp3);
            _fieldlist.Add(MuteLevel);

            // Mute Time uses columns 6, 7 and 8 and has no converter.
            cf = new CommandField((new CommandFieldConfig().SetDisplayName("Mute Time").SetID("MUTES").SetUnit("(s)")), _deviceparameters);
            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.6.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;

            snmp = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.7.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            nd = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.25.1.8.1";
            nd = ReplaceOid(nd, _oldOidPart, _newOidPart);
            dot = _oidPreTag;
            snmp3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(nd, dot, _rfIndex, _slaveIndex), 2, config,
                    devicename + cf.DisplayName);

            _mutespeed = new SNMPCommandField(cf, snmp, snmp2, snmp3);
            _fieldlist.Add(MuteSpeed);
        }

        /// <summary>
        /// Sets alarm levels from a flag list read elsewhere. Forward power is always cleared to
        /// level 0. For module 1, flag 2 drives module current and flag 0 drives overdrive level.
        /// Otherwise flags 13 and 11 are used. For example, module 2 with alarmlist[13] true gives
        /// module current level 2. The list needs at least 14 entries for modules other than 1, or
        /// the List indexer throws.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            ForwardPower.FieldObject.SetAlarmLevel(0);

            int index = _moduleIndex == 1 ? 2 : 13;
            ModuleCurrent.FieldObject.SetAlarmLevel(alarmlist[index] ? 2 : 0);

            index = _moduleIndex == 1 ? 0 : 11;
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[index] ? 2 : 0);
        }

        /// <summary>
        /// Always returns false, so it never suppresses the result of IsBlockError.
        /// </summary>
        public bool ISModuleDisabled()
        {
            return false;
        }

        /// <summary>
        /// When adaptive gain is on, the gain, ALC and overdrive protection controls are disabled.
        /// When it is off, they are enabled again. The mute fields are not touched either way.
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

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields into SNMP objects. Each field adds its main object, then its Ini and
        /// Fac objects when they are not null. The main objects of the 13 listed fields are
        /// included, and the three-OID settings can add up to three objects each.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            List<SNMPCommandField> fields = FieldList;
            foreach (SNMPCommandField snmf in fields)
            {
                result.Add(snmf.SNMPObject);
                if (snmf.SNMPObjectIni != null) result.Add(snmf.SNMPObjectIni);
                if (snmf.SNMPObjectFac != null) result.Add(snmf.SNMPObjectFac);
            }

            return result;
        }

        /// <summary>
        /// Passes both flags to SyncValues on each listed field. It always returns true, whatever
        /// the individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField sscf in FieldList)
            {
                sscf.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Reports an error when at least one field in _fieldlist has a non-zero IsAlarm. The loop
        /// does not stop early, but the result is the same.
        /// </summary>
        public override bool IsBlockError()
        {
            bool haserror = false;
            foreach(SNMPCommandField sscf in _fieldlist)
            {
                if (sscf.FieldObject.IsAlarm != 0) haserror = true;
            }

            // Since ISModuleDisabled returns false, the result equals haserror.
            return haserror & !ISModuleDisabled();
        }

        /// <summary>
        /// Checks only the six writable settings with the base-class ValidatParameters. Status
        /// readings are never compared.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            List<SNMPCommandField> list = new List<SNMPCommandField>();
            list.Add(Gain);
            list.Add(ALC);
            list.Add(OverdriveProt);
            list.Add(MuteEn);
            list.Add(MuteLevel);
            list.Add(MuteSpeed);
            return ValidatParameters(list, checkMode);
        }

        /// <summary>
        /// Returns the main SNMP object of a fixed set of fields. RF state and PAM current appear
        /// in neither branch.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            // The config-only set is the same six settings that IsParameterMismatch checks.
            if (onlyconfig)
            {
                result.Add(Gain.SNMPObject);
                result.Add(ALC.SNMPObject);
                result.Add(OverdriveProt.SNMPObject);
                result.Add(MuteEn.SNMPObject);
                result.Add(MuteLevel.SNMPObject);
                result.Add(MuteSpeed.SNMPObject);
            }
            else
            {
                // The full set is eleven objects: the five status readings first, then the six
                // settings.
                result.Add(OverdriveState.SNMPObject);
                result.Add(ForwardPower.SNMPObject);
                result.Add(ModuleCurrent.SNMPObject);
                result.Add(ALCRegVolt.SNMPObject);
                result.Add(MuteState.SNMPObject);
                result.Add(Gain.SNMPObject);
                result.Add(ALC.SNMPObject);
                result.Add(OverdriveProt.SNMPObject);
                result.Add(MuteEn.SNMPObject);
                result.Add(MuteLevel.SNMPObject);
                result.Add(MuteSpeed.SNMPObject);
            }

            return result;
        }
    }
}
