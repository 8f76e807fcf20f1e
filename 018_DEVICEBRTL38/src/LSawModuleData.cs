/*
 * Builds and runs the Uplink parameter block of a BRTL38 device, where each value shown in the GUI
 * is paired with one or more SNMP objects. The constructor fills the block through InitFields,
 * which creates every SNMPCommandField and adds it to _fieldlist in a fixed order. The later
 * methods go through that list or through named fields to sync values, set alarm levels and report
 * errors. They also list SNMP objects and switch editing on or off. ISModuleDisabled ties the
 * block to the connection state: when the module is not reported connected it blanks the other
 * fields and unticks the enable checkbox.
 */
using MelveTro;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTL38
{
    /// <summary>
    /// One module's parameter set. The read-only fields come first, then the writable settings,
    /// some of which carry extra SNMP objects for initial and factory values.
    /// </summary>
    public class LSawModuleData : DevParamBlock
    {
        private CommandField _moduleenabled; //special field, which shows as a checkbox on the GUI
        /// <summary>
        /// Each field below pairs a display CommandField with its SNMP objects. All are created in
        /// InitFields and exposed through the read-only properties further down.
        /// </summary>
        private SNMPCommandField _moduleconnected;
        private SNMPCommandField _moduleversion;
        private SNMPCommandField _synt;
        private SNMPCommandField _temperature;
        private SNMPCommandField _overdrivestate;
        private SNMPCommandField _overdrivelevel;
        private SNMPCommandField _forwardpower;
        private SNMPCommandField _current;
        private SNMPCommandField _supplyvoltage;
        private SNMPCommandField _pamstate;
        private SNMPCommandField _alcregvolt;
        private SNMPCommandField _pamcurrent;
        private SNMPCommandField _mutestate;
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _muteen;
        private SNMPCommandField _mutelevel;
        private SNMPCommandField _mutespeed;

        public LSawModuleData(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // Runs after the base constructor, so _deviceparameters is already available to every
            // CommandField that InitFields creates.
            InitFields(parameters);
        }

        /// <summary>
        /// Each property returns the same instance that InitFields added to _fieldlist, so a change
        /// made through a property shows up when the list is walked.
        /// </summary>
        public CommandField ModuleEnabled => _moduleenabled;
        public SNMPCommandField ModuleConnected => _moduleconnected;
        public SNMPCommandField ModuleVersion => _moduleversion;
        public SNMPCommandField Synt => _synt;
        public SNMPCommandField Temperature => _temperature;
        public SNMPCommandField OverdriveState => _overdrivestate;
        public SNMPCommandField OverdriveLevel => _overdrivelevel;
        public SNMPCommandField ForwardPower => _forwardpower;
        public SNMPCommandField Current => _current;
        public SNMPCommandField SupplyVoltage => _supplyvoltage;
        public SNMPCommandField PAMState => _pamstate;
        public SNMPCommandField ALCRegVolt => _alcregvolt;
        public SNMPCommandField PAMCurrent => _pamcurrent;
        public SNMPCommandField MuteState => _mutestate;
        public SNMPCommandField Gain => _gain;
        public SNMPCommandField ALC => _alc;
        public SNMPCommandField OverdriveProt => _overdriveprot;
        public SNMPCommandField MuteEn => _muteen;
        public SNMPCommandField MuteLevel => _mutelevel;
        public SNMPCommandField MuteSpeed => _mutespeed;

        /// <summary>
        /// Moves every field in the list to a new display position, then lets the base class update
        /// the block itself.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            // _fieldlist is null until InitFields has run, and the check skips the loop in that
            // case.
            if (_fieldlist != null)
            {
                foreach(var x in _fieldlist)
                {
                    // ModuleEnabled is not in _fieldlist, so this loop never changes its display
                    // index.
                    x.FieldObject.DisplayIndex = newindex;
                }
            }
            base.ChangeDisplayIndex(newindex);
        }

        //device specific elements
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prefixed to every SNMP field name. A display name of "Temperature", for example,
            // becomes "Uplink Temperature".
            string UPLINKIDENT = "Uplink ";
            // Each call replaces the list with a new one. The order of the Add calls below sets
            // the order that SyncData, GetSNMPFields and the other list walks follow.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig conf = null;
            CommandField commandfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfieldini = null;
            MelveTro.SNMPChannel.SNMPField snmpfieldfac = null;

            // One SNMP configuration built from the given parameters is shared by every SNMP
            // object created below.
            conf = SNMPConfig.GetConfig(actparameters);

            // This checkbox is built from empty strings with the "---" placeholder and is never
            // added to _fieldlist. Syncing and SNMP listing skip it, and only ISModuleDisabled
            // changes its IsEnabled.
            _moduleenabled = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            // The "MCONN" ID matters: ISModuleDisabled clears every field except the one with this
            // ID, so the connection status stays readable while the module is down.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Connected").SetID("MCONN").SetFieldValueConverter(BRTL38Parameters.InConnectedConverter).SetFieldAlarmConverter(BRTL38Parameters.OnOffAlarmConverter), 
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.1.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _moduleconnected = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(ModuleConnected);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Version"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.2.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _moduleversion = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(ModuleVersion);

            // The value converter turns the raw SNMP value into the lock text shown for the
            // synthesizer.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer").SetFieldValueConverter(BRTL38Parameters.InLockUnlockConverter),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.5.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _synt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(Synt);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.6.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _temperature = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(Temperature);

            // Overdrive State has both a value converter for display and an alarm converter, like
            // Connected and Module State.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(BRTL38Parameters.InOverdriveConverter).SetFieldAlarmConverter(BRTL38Parameters.OverdriveAlarmConverter),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.8.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _overdrivestate = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(OverdriveState);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.9.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _overdrivelevel = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(OverdriveLevel);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.10.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _forwardpower = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(ForwardPower);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.13.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _current = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(Current);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.14.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _supplyvoltage = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SupplyVoltage);

            // Shown as "Module State", but held in _pamstate and exposed as PAMState. Its alarm
            // comes from PamAlarmConverter.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Module State").SetFieldValueConverter(BRTL38Parameters.InPamConverter).SetFieldAlarmConverter(BRTL38Parameters.PamAlarmConverter),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.15.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _pamstate = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(PAMState);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.20.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _alcregvolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(ALCRegVolt);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.25.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _pamcurrent = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(PAMCurrent);

            //start writable fields
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Mute State").SetFieldValueConverter(BRTL38Parameters.InActiveConverter).SetFieldAlarmConverter(BRTL38Parameters.ActiveAlarmConverter).SetControlVisible(Visibility.Visible),
                _deviceparameters, "---");
            // Mute State is the first field with SetControlVisible(Visible), but it gets no ini or
            // factory objects. GetFieldConfig also leaves it out of the config-only list.
            snmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.18.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _mutestate = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(MuteState);

            // Gain and the settings after it are built with three SNMP objects each: the live
            // value plus snmpfieldini and snmpfieldfac. The extra OIDs differ from the live one
            // only in the next-to-last number.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.2.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            // Both extra objects reuse the same display name, so all three SNMP objects of one
            // setting share a name such as "Uplink Gain".
            snmpfieldini = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.3.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldfac = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.4.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _gain = new SNMPCommandField(commandfield, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(Gain);

            // TruncConverter formats the read value, just as it does for Mute Level below.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCU").SetFieldValueConverter(BRTL38Parameters.TruncConverter),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.2.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.3.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.4.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _alc = new SNMPCommandField(commandfield, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(ALC);

            // The same converter is set for display and for sending, so the enabled/disabled text
            // is translated in both directions.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP").SetFieldValueConverter(BRTL38Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRTL38Parameters.InEnabledDisabledConverter),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.2.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.3.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.4.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _overdriveprot = new SNMPCommandField(commandfield, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(OverdriveProt);

            //mute
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Mute").SetID("MUTE").SetFieldValueConverter(BRTL38Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRTL38Parameters.InEnabledDisabledConverter),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.2.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldini = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.3.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldfac = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.4.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _muteen = new SNMPCommandField(commandfield, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(MuteEn);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Level").SetID("MUTEL").SetUnit("dBm").SetFieldValueConverter(BRTL38Parameters.TruncConverter),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.5.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.6.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.7.0", 4, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _mutelevel = new SNMPCommandField(commandfield, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(MuteLevel);

            // Mute Time has no value converter, so its raw value is shown with the "(s)" unit.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Time").SetID("MUTES").SetUnit("(s)"),
                _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.8.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.9.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            snmpfieldfac = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.10.0", 2, conf, UPLINKIDENT + commandfield.DisplayName, -1, 2);
            _mutespeed = new SNMPCommandField(commandfield, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(MuteSpeed);

        }

        /// <summary>
        /// Turns a flat list of alarm flags into per-field levels, using 2 when the flag is set and
        /// 0 when it is clear. For example, alarmlist[22] == true gives Temperature level 2. The
        /// list needs at least 27 entries because index 26 is read; a shorter list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RefreshAlarms(List<Boolean> alarmlist)
        {
            //24: SyntLockError
            //22: OverTempError
            //26: OverDriveError
            //12: ModuleCurrentError
            //10: ModuleVoltageError
            //14: PAMCurrentError
            Synt.FieldObject.SetAlarmLevel(alarmlist[24] ? 2 : 0);
            Temperature.FieldObject.SetAlarmLevel(alarmlist[22] ? 2 : 0);
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[26] ? 2 : 0);
            // Forward Power has no flag in the list and is reset to level 0 on every call.
            ForwardPower.FieldObject.SetAlarmLevel(0);
            Current.FieldObject.SetAlarmLevel(alarmlist[12] ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[10] ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[14] ? 2 : 0);
            Synt.FieldObject.SetAlarmLevel(alarmlist[24] ? 2 : 0);

        }

        /// <summary>
        /// Reads the connection state fresh and reports whether the module counts as disabled. It
        /// also updates the GUI state, so calling it has side effects even when only the return
        /// value is wanted.
        /// </summary>
        public bool ISModuleDisabled()
        {
            // Syncs only the connection field, with the same flags SyncData uses by default, so
            // the check below sees a current value and not the one from the last full sync.
            ModuleConnected.SyncValues(true, false);
            // The comparison ignores case: "Connected" and "connected" both pass. Any other text,
            // such as an empty or "---" value, counts as not connected.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                // Clears every other field so that stale readings from a module that has gone away
                // are not shown.
                foreach(var x in this.FieldList)
                {
                    if (x.FieldObject.ID != "MCONN")
                        x.FieldObject.ClearField();
                }
                // Unticks the checkbox field so the GUI shows the module as off. The true branch
                // below ticks it again once the module reports connected.
                ModuleEnabled.IsEnabled = false;
                return true;
            }
            else
            {
                ModuleEnabled.IsEnabled = true;
                return false;
            }
        }

        /// <summary>
        /// True locks Gain, ALC and Overdrive Prot against editing, and false unlocks them. The
        /// mute settings and Mute State are left as they are in both cases.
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
        /// Returns FieldList itself, not a copy.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Return all SNMP fields used for an UpLink/DownLink
        /// </summary>
        /// <param name="IsFactory">Return Factory fields too</param>
        /// <param name="IsIni">Return Initial configuration fields too</param>
        /// <returns></returns>
        public override List<Object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            // The objects for each field are added in a fixed order: live, then ini, then factory.
            // With IsIni false and IsFactory true, for example, Gain adds its live and factory
            // objects.
            List<Object> slist = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                slist.Add(scf.SNMPObject);
                // Uses & rather than &&, so both sides are evaluated; the result is the same as a
                // logical AND here. A field built without extra objects only adds its live object.
                if (scf.SNMPObjectIni != null & IsIni)
                    slist.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null & IsFactory)
                    slist.Add(scf.SNMPObjectFac);
            }
            return slist;
        }

        /// <summary>
        /// Passes both flags to every field in list order. The method always returns true, whether
        /// or not any single field synced.
        /// </summary>
        public override Boolean SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField x in FieldList)
            {
                x.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Returns if any error exist in result list
        /// </summary>
        /// <returns></returns>
        public override bool IsBlockError()
        {
            bool isResultInError = false;
            // Loops over every field without stopping early; one field with a nonzero IsAlarm is
            // enough to mark the block as in error.
            foreach (SNMPCommandField scf in _fieldlist)
            {
                if (scf.FieldObject.IsAlarm != 0)
                {
                    isResultInError = true;
                }
            }
            // The non-short-circuit | means ISModuleDisabled always runs here, which re-reads the
            // connection state and may clear every field. The result is true when some field
            // is in alarm or the module reports not connected.
            return isResultInError | ISModuleDisabled();
        }

        /// <summary>
        /// Checks only the six writable settings, not Mute State. It compares each one's
        /// MomDisplayText with its MomText and returns true at the first difference, so the later
        /// comparisons are skipped once one differs.
        /// </summary>
        public override Boolean IsParameterMismatch()
        {
            return Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText ||
                ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText ||
                OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText ||
                MuteEn.FieldObject.MomDisplayText != MuteEn.FieldObject.MomText ||
                MuteLevel.FieldObject.MomDisplayText != MuteLevel.FieldObject.MomText ||
                MuteSpeed.FieldObject.MomDisplayText != MuteSpeed.FieldObject.MomText;
        }

        /// <summary>
        /// Lists live SNMP objects only and never the ini or factory ones. When onlyconfig is set,
        /// the list holds just the six writable settings.
        /// </summary>
        public override List<Object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<Object> fieldlist = new List<object>();
            if (onlyconfig)
            {
                // The order here matches the order of the writable settings in InitFields, from
                // Gain through Mute Time.
                fieldlist.Add(Gain.SNMPObject);
                fieldlist.Add(ALC.SNMPObject);
                fieldlist.Add(OverdriveProt.SNMPObject);
                fieldlist.Add(MuteEn.SNMPObject);
                fieldlist.Add(MuteLevel.SNMPObject);
                fieldlist.Add(MuteSpeed.SNMPObject);
            }
            else //all
            {
                // Lists all 19 fields in their declaration order, with Mute State included. The
                // ModuleEnabled checkbox has no SNMP object and is not listed.
                fieldlist.Add(ModuleConnected.SNMPObject);
                fieldlist.Add(ModuleVersion.SNMPObject);
                fieldlist.Add(Synt.SNMPObject);
                fieldlist.Add(Temperature.SNMPObject);
                fieldlist.Add(OverdriveState.SNMPObject);
                fieldlist.Add(OverdriveLevel.SNMPObject);
                fieldlist.Add(ForwardPower.SNMPObject);
                fieldlist.Add(Current.SNMPObject);
                fieldlist.Add(SupplyVoltage.SNMPObject);
                fieldlist.Add(PAMState.SNMPObject);
                fieldlist.Add(ALCRegVolt.SNMPObject);
                fieldlist.Add(PAMCurrent.SNMPObject);
                fieldlist.Add(MuteState.SNMPObject);
                fieldlist.Add(Gain.SNMPObject);
                fieldlist.Add(ALC.SNMPObject);
                fieldlist.Add(OverdriveProt.SNMPObject);
                fieldlist.Add(MuteEn.SNMPObject);
                fieldlist.Add(MuteLevel.SNMPObject);
                fieldlist.Add(MuteSpeed.SNMPObject);
            }
            // A new list is built on every call, so callers can change it without touching the
            // block.
            return fieldlist;
        }


    }
}
