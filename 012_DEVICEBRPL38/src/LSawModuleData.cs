/*
 * Models a device module as a block of display fields whose SNMP labels start with "Uplink ". Each
 * field pairs a CommandField, which holds the name, unit, ID and converters, with one or three
 * SNMPField objects that share one SNMP configuration. InitFields builds twenty SNMP-backed fields
 * in a fixed order into _fieldlist. The other methods walk that list to sync values, move the
 * display index, collect SNMP objects and check alarms. The connection field acts as a gate: when
 * it does not read as connected, ISModuleDisabled clears every other field and turns ModuleEnabled
 * off.
 */
using System;
using System.Collections.Generic;
using CommonHelpers;
using MelveTro;
using EllaNix;
using System.Windows;
using MelveTro.SNMPChannel;
using CommonDeviceModules;

namespace DEVICE_BRPL38
{
    /// <summary>
    /// Keeps each field in a private member behind a read-only property. _fieldlist, FieldList and
    /// _deviceparameters are not declared here, so they are inherited; this class fills and reads
    /// them.
    /// </summary>
    public class LSawModuleData : DevParamBlock
    {
        // Module Enabled 
        CommandField _moduleenabled;
        // Module Connected
        SNMPCommandField _moduleconnected;
        // Module Version
        SNMPCommandField _moduleversion;
        // Synt
        SNMPCommandField _synt;
        // Temperature
        SNMPCommandField _temperature;
        // Overdrive State
        SNMPCommandField _overdrivestate;
        // Overdrive Level
        SNMPCommandField _overdrivelevel;
        // Forward Power
        SNMPCommandField _forwardpower;
        // Current
        SNMPCommandField _current;
        // Supply Voltage
        SNMPCommandField _supplyvoltage;
        // PAM State
        SNMPCommandField _pamstate;
        // ALC Reg Voltage
        SNMPCommandField _alcregvolt;
        // PAM Current
        SNMPCommandField _pamcurrent;
        // Mute State
        SNMPCommandField _mutestate;
        // Gain
        SNMPCommandField _gain;
        // ALC
        SNMPCommandField _alc;
        // Overdrive protect
        SNMPCommandField _overdriveprot;
        // Frequency
        SNMPCommandField _freq;
        // Mute Enable
        SNMPCommandField _muteen; 
        // Mute  Level
        SNMPCommandField _mutelevel;
        // Mute Speed
        SNMPCommandField _mutespeed;

        /// <summary>
        /// InitFields runs only after the base constructor has finished, so anything the base sets
        /// up is ready when the fields are built. The same parameters go to the base and to
        /// InitFields, where they select the SNMP configuration.
        /// </summary>
        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {           
            InitFields(parameters);
        }

        /// <summary>
        /// The only field that has no SNMP object and is never added to _fieldlist, so syncing,
        /// display index changes and alarm checks skip it. ISModuleDisabled is what sets its
        /// IsEnabled flag.
        /// </summary>
        public CommandField ModuleEnabled
        {
            get { return _moduleenabled; }
        }

        public SNMPCommandField ModuleConnected
        {
            get { return _moduleconnected; }
        }

        public SNMPCommandField ModuleVersion
        {
            get { return _moduleversion; }
        }

        public SNMPCommandField Synt
        {
            get { return _synt; }
        }

        public SNMPCommandField Temperature
        {
            get { return _temperature; }
        }

        public SNMPCommandField OverdriveState
        {
            get { return _overdrivestate; }
        }

        public SNMPCommandField OverdriveLevel
        {
            get { return _overdrivelevel; }
        }

        public SNMPCommandField ForwardPower
        {
            get { return _forwardpower; }
        }

        public SNMPCommandField Current
        {
            get { return _current; }
        }

        public SNMPCommandField SupplyVoltage
        {
            get { return _supplyvoltage; }
        }

        public SNMPCommandField PAMState
        {
            get { return _pamstate; }
        }

        public SNMPCommandField ALCRegVolt
        {
            get { return _alcregvolt; }
        }
        public SNMPCommandField PAMCurrent
        {
            get { return _pamcurrent; }
        }
        public SNMPCommandField MuteState
        {
            get { return _mutestate; }
        }
        public SNMPCommandField Gain
        {
            get { return _gain; }
        }
        public SNMPCommandField ALC
        {
            get { return _alc; }
        }
        public SNMPCommandField OverdriveProt
        {
            get { return _overdriveprot; }
        }
        public SNMPCommandField Freq
        {
            get { return _freq; }
        }
        public SNMPCommandField MuteEn
        {
            get { return _muteen; }
        }
        public SNMPCommandField MuteLevel
        {
            get { return _mutelevel; }
        }
        public SNMPCommandField MuteSpeed
        {
            get { return _mutespeed; }
        }

        /// <summary>
        /// Sets the new index on every listed field's FieldObject and then lets the base apply it
        /// too. The null check covers a call made before InitFields has built the list; in that
        /// case only the base part runs.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }

            base.ChangeDisplayIndex(newindex);
        }
        /// <summary>
        /// Builds every field in one pass: make a CommandField, make its SNMPFields labelled with
        /// fieldsprefix plus that CommandField's DisplayName, pair them, and append the pair to
        /// _fieldlist. The order of the appends sets the list order the other methods use. cf, f,
        /// f1 and f2 are reused, so each SNMPField must be created after its own cf is assigned, or
        /// it would take the previous field's label.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prepended to each display name to form the SNMP label. For example "Connected"
            // becomes "Uplink Connected", and "Frequency " keeps its trailing space as "Uplink
            // Frequency ".
            string fieldsprefix = "Uplink ";
            // A new list is made on each call, so running InitFields again replaces the earlier
            // fields instead of adding duplicates.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig conf = null;
            CommandField cf = null;
            SNMPField f = null;
            // One configuration object, read from the parameters, is shared by every SNMPField
            // built below.
            conf = SNMPConfig.GetConfig(actparameters);

            // Built from empty strings with no converters, so it serves only as an enable flag.
            _moduleenabled = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            //Module Connected
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Connected")
                                                        .SetID("MCONN")
                                                        .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InConnectedConverter))
                                                        .SetFieldAlarmConverter(new FieldAlarmConverter(BRPL38Parameters.OnOffAlarmConverter)), _deviceparameters, "---");

            // This is the only field with ID MCONN, which ISModuleDisabled uses to spare it when
            // it clears the others. Its MomText is the value compared with CONNECTED there.
            f = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.1.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _moduleconnected = new SNMPCommandField(cf, f);
            _fieldlist.Add(ModuleConnected);
            //Module Version
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _moduleversion = new SNMPCommandField(cf, f);
            _fieldlist.Add(ModuleVersion);
            //Synt
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer")
                                                        .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InLockUnlockConverter)), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.5.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _synt = new SNMPCommandField(cf, f);
            _fieldlist.Add(Synt);
            // Temperature
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature")
                                                        .SetUnit("°C"), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.6.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _temperature = new SNMPCommandField(cf, f);
            _fieldlist.Add(Temperature);
            // Overdrive State
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State")
                                                        .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InOverdriveConverter))
                                                        .SetFieldAlarmConverter(new FieldAlarmConverter(BRPL38Parameters.OverdriveAlarmConverter)), _deviceparameters, "---");

            // Connected, Overdrive State, PAM State and Mute State carry alarm converters in their
            // config. Synthesizer and the numeric readings named in RefreshAlarms get their alarm
            // level set there instead.
            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.8.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _overdrivestate = new SNMPCommandField(cf, f);
            _fieldlist.Add(OverdriveState);
            // Overdrive Level
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level")
                                                        .SetUnit("dB"), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.9.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _overdrivelevel = new SNMPCommandField(cf, f);
            _fieldlist.Add(OverdriveLevel);
            // Forward Power
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power")
                                                        .SetUnit("dBm"), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.10.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _forwardpower = new SNMPCommandField(cf, f);
            _fieldlist.Add(ForwardPower);
            // Module Current
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current")
                                                        .SetUnit("A"), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.13.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _current = new SNMPCommandField(cf, f);
            _fieldlist.Add(Current);
            //Supply Voltage
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage")
                                                        .SetUnit("V"), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.14.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _supplyvoltage = new SNMPCommandField(cf, f);
            _fieldlist.Add(SupplyVoltage);
            // PAM State
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("PAM State")
                                                        .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InPamConverter))
                                                        .SetFieldAlarmConverter(new FieldAlarmConverter(BRPL38Parameters.PamAlarmConverter)), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.15.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _pamstate = new SNMPCommandField(cf, f);
            _fieldlist.Add(PAMState);
            // ALC Reg Voltage
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage")
                                                        .SetUnit("V"), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _alcregvolt = new SNMPCommandField(cf, f);
            _fieldlist.Add(ALCRegVolt);
            // PAM Current
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current")
                                                        .SetUnit("A"), _deviceparameters, "---");

            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.25.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _pamcurrent = new SNMPCommandField(cf, f);
            _fieldlist.Add(PAMCurrent);
            // Mute State
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Mute State")
            .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InActiveConverter))
            .SetFieldAlarmConverter(new FieldAlarmConverter(BRPL38Parameters.ActiveAlarmConverter))
            .SetControlVisible(Visibility.Visible), _deviceparameters, "---");

            // The only single-OID field built with SetControlVisible.
            f = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.18.0", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _mutestate = new SNMPCommandField(cf, f);
            _fieldlist.Add(MuteState);
            //Gain 
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Gain")
                .SetUnit("dB")
                .SetID("GAIN"), _deviceparameters, "---");

            // From here on each field takes three SNMPFields whose OIDs differ only in one column
            // number, 2, 3 and 4. GetSNMPFields adds SNMPObjectIni and SNMPObjectFac when they are
            // set, while GetFieldConfig sends only SNMPObject.
            f = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            var f1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            var f2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            // The seven three-OID fields, Gain through Mute Time, are the ones IsParameterMismatch
            // compares and GetFieldConfig returns when onlyconfig is true. SetAdaptiveGain locks
            // the first three of them.
            _gain = new SNMPCommandField(cf, f, f1, f2);
            _fieldlist.Add(Gain);
            // ALC 
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level")
                .SetUnit("dBm")
                .SetID("ALCUP")
                .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.TruncConverter)), _deviceparameters, "---");

            f = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _alc = new SNMPCommandField(cf, f, f1, f2);
            _fieldlist.Add(ALC);
            // Overdrive Prot 
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.")
                .SetID("OVERP")
                .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRPL38Parameters.InEnabledDisabledConverter)), _deviceparameters, "---");

            // The same converter is used for reading and for sending, so the shown value and the
            // value written back go through one mapping.
            f = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _overdriveprot = new SNMPCommandField(cf, f, f1, f2);
            _fieldlist.Add(OverdriveProt);
            // Freq 
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency ")
                .SetID("FREQUP")
                .SetUnit("MHz"), _deviceparameters, "---");

            f = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _freq = new SNMPCommandField(cf, f, f1, f2);
            _fieldlist.Add(Freq);
            // Mute
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Mute").SetID("MUTE")
                .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRPL38Parameters.InEnabledDisabledConverter)), _deviceparameters, "---");

            // As with Overdrive Prot., one converter handles both reading and sending.
            f = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _muteen = new SNMPCommandField(cf, f, f1, f2);
            _fieldlist.Add(MuteEn);
            // Mute Level
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Level").SetID("MUTEL")
                .SetUnit("dBm")
                .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.TruncConverter)), _deviceparameters, "---");

            f = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.5.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.6.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.7.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _mutelevel = new SNMPCommandField(cf, f, f1, f2);
            _fieldlist.Add(MuteLevel);
            // Mute Speed
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Time").SetID("MUTES")
                .SetUnit("(s)"), _deviceparameters, "---");

            f = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.8.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.9.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            f2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.10.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, fieldsprefix + cf.DisplayName);
            _mutespeed = new SNMPCommandField(cf, f, f1, f2);
            // The last append, so MuteSpeed ends the list of twenty fields.
            _fieldlist.Add(MuteSpeed);
        }

        /// <summary>
        /// Turns the shared alarm list into field alarm levels: a true entry at a CenterAlarms
        /// index gives level 2, a false one gives 0. The list must have an entry at every index
        /// used, or the indexer throws. Fields not named here keep their current level.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            Synt.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LSYNT] ? 2 : 0);
            Temperature.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LTEMP] ? 2 : 0);
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LOVERDRIVE] ? 2 : 0);
            // Forward power is set to level 0 on every refresh, whatever the list holds.
            ForwardPower.FieldObject.SetAlarmLevel(0);
            Current.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LSAWCURRENT] ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LSUPPLYVOLTAGE] ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LPAMCURRENT] ? 2 : 0);
            Synt.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LSYNT] ? 2 : 0);
        }

        public bool ISModuleDisabled()
        {
            // Syncs only the connection field, not the whole block, before reading its text.
            ModuleConnected.SyncValues(true, false);
            // The comparison ignores case, so "connected" and "Connected" both count as connected.
            // Any other text, an empty one included, marks the module disabled.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                // Clears every field whose ID is not MCONN, including fields that were never given
                // an ID. Only the connection field keeps its value, so the connection state stays
                // on display.
                foreach (SNMPCommandField field in FieldList)
                {
                    if (field.FieldObject.ID != "MCONN")
                    {
                        field.FieldObject.ClearField();
                    }
                }
                // The return value is the reverse of the flag set on ModuleEnabled: true means
                // disabled.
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
        /// True locks Gain, ALC and Overdrive Prot. against editing and false unlocks them. The
        /// frequency and mute settings are never touched here.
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
        /// Flattens the fields into one list of SNMP objects in field order. Each field adds its
        /// SNMPObject, then SNMPObjectIni and SNMPObjectFac only when they are not null, so a field
        /// adds one to three entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmplist = new List<object>();
            foreach (SNMPCommandField csf in FieldList)
            {
                snmplist.Add(csf.SNMPObject);
                if (csf.SNMPObjectIni != null) snmplist.Add(csf.SNMPObjectIni);
                if (csf.SNMPObjectFac != null) snmplist.Add(csf.SNMPObjectFac);
            }
            return snmplist;
        }

        /// <summary>
        /// Syncs every field in FieldList with the same flags and returns true whatever each sync
        /// does. ModuleEnabled is not synced because it is not in the list.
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
        /// Checks every field without stopping at the first alarm. Any nonzero IsAlarm counts,
        /// whatever its level.
        /// </summary>
        public override bool IsBlockError()
        {
            bool iserror = false;
            foreach (SNMPCommandField field in _fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0)
                {
                    iserror = true;
                }
            }
            // The non-short-circuit | always calls ISModuleDisabled, so every error check also
            // re-reads the connection state and may clear the other fields. The result is true
            // when at least one field is alarming or the module reads as not connected.
            return iserror | ISModuleDisabled();
        }

        /// <summary>
        /// Reports a mismatch when any of the seven configuration fields has a MomDisplayText that
        /// differs from its MomText; the || chain stops at the first difference. Read-only fields
        /// are never compared.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText ||
                    ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText ||
                    OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText||
                    Freq.FieldObject.MomDisplayText != Freq.FieldObject.MomText ||
                    MuteEn.FieldObject.MomDisplayText != MuteEn.FieldObject.MomText ||
                    MuteLevel.FieldObject.MomDisplayText != MuteLevel.FieldObject.MomText ||
                    MuteSpeed.FieldObject.MomDisplayText != MuteSpeed.FieldObject.MomText;
        }

    /// <summary>
    /// With onlyconfig true, returns the SNMPObject of the seven configuration fields. Otherwise it
    /// returns the SNMPObject of all twenty SNMP fields, in the order InitFields creates them.
    /// Unlike GetSNMPFields, it adds no SNMPObjectIni or SNMPObjectFac entries.
    /// </summary>
    public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmplist = new List<object>();

            if (onlyconfig)
            {
                // Must stay in step with IsParameterMismatch, which compares the same seven
                // fields.
                snmplist.Add(Gain.SNMPObject);
                snmplist.Add(ALC.SNMPObject);
                snmplist.Add(OverdriveProt.SNMPObject);
                snmplist.Add(Freq.SNMPObject);
                snmplist.Add(MuteEn.SNMPObject);
                snmplist.Add(MuteLevel.SNMPObject);
                snmplist.Add(MuteSpeed.SNMPObject);
            }
            else
            {
                // These are listed by hand, not read from FieldList, so a field added in
                // InitFields must also be added here to be included.
                snmplist.Add(ModuleConnected.SNMPObject);
                snmplist.Add(ModuleVersion.SNMPObject);
                snmplist.Add(Synt.SNMPObject);
                snmplist.Add(Temperature.SNMPObject);
                snmplist.Add(OverdriveState.SNMPObject);
                snmplist.Add(OverdriveLevel.SNMPObject);
                snmplist.Add(ForwardPower.SNMPObject);
                snmplist.Add(Current.SNMPObject);
                snmplist.Add(SupplyVoltage.SNMPObject);
                snmplist.Add(PAMState.SNMPObject);
                snmplist.Add(ALCRegVolt.SNMPObject);
                snmplist.Add(PAMCurrent.SNMPObject);
                snmplist.Add(MuteState.SNMPObject);
                snmplist.Add(Gain.SNMPObject);
                snmplist.Add(ALC.SNMPObject);
                snmplist.Add(OverdriveProt.SNMPObject);
                snmplist.Add(Freq.SNMPObject);
                snmplist.Add(MuteEn.SNMPObject);
                snmplist.Add(MuteLevel.SNMPObject);
                snmplist.Add(MuteSpeed.SNMPObject);
            }

            return snmplist;
        }

    }
}
