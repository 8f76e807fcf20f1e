/*
 * Builds the downlink side of a device module as a set of display fields backed by SNMP objects,
 * and derives connection, alarm and mismatch state from those fields. The constructor calls
 * InitFields, which creates one SNMPCommandField per value and appends each to the inherited
 * _fieldlist in a fixed order. Each one pairs a CommandField for display with an SNMPField read
 * object; six settable entries also carry two extra SNMP objects. SyncData and ISModuleDisabled
 * pull fresh values through SyncValues, and IsBlockError, RefreshAlarms and IsParameterMismatch
 * then read the state left on each FieldObject. GetSNMPFields and GetFieldConfig hand the SNMP
 * objects to callers.
 */
using System.Collections.Generic;
using System.Windows;
using CommonHelpers;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using System;

namespace DEVICE_BRNL13
{
    /// <summary>
    /// Every public accessor below returns the object InitFields created. The accessors have no
    /// setters, so the references stay fixed after construction.
    /// </summary>
    public class HSawModuleData : DevParamBlock
    {
        /// <summary>
        /// A plain CommandField with no SNMP side that is never added to _fieldlist. List-wide
        /// operations such as ChangeDisplayIndex, SyncData and IsBlockError therefore skip it, and
        /// ISModuleDisabled is the only code here that changes it.
        /// </summary>
        private CommandField _moduleenabled;
        /// <summary>
        /// This field decides whether the whole block counts as connected. Its ID "MCONN" is what
        /// keeps ISModuleDisabled from clearing it along with the rest.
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
        /// <summary>
        /// Built with a null read object, so SNMP polling gives it no value. Its text and alarm
        /// level come only from RefreshAlarms.
        /// </summary>
        private SNMPCommandField _lowpoweralarmstate;
        /// <summary>
        /// Gain, ALC, OverdriveProt, Freq, LowPowerAlarm and LowPowerAlarmLevel are the settable
        /// entries. They are the only ones built with write objects, and the only ones checked by
        /// IsParameterMismatch and returned by GetFieldConfig in config-only mode.
        /// </summary>
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _lowpoweralarm;
        private SNMPCommandField _lowpoweralarmlevel;
        private SNMPCommandField _freq;

        /// <summary>
        /// The base constructor runs first. InitFields reads _deviceparameters, which is not
        /// assigned in this class, so whatever the base holds at that point is passed into every
        /// CommandField.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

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

        public SNMPCommandField LowPowerAlarmState
        {
            get { return _lowpoweralarmstate; }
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

        public SNMPCommandField LowPowerAlarm
        {
            get { return _lowpoweralarm; }
        }

        public SNMPCommandField LowPowerAlarmLevel
        {
            get { return _lowpoweralarmlevel; }
        }

        public SNMPCommandField Freq
        {
            get { return _freq; }
        }


        /// <summary>
        /// Sets the same display index on every listed field; ModuleEnabled keeps its own index
        /// because it is not in the list.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Guards against a call made before InitFields has created the list, in which case
            // nothing changes.
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField correctfield in _fieldlist)
                    correctfield.FieldObject.DisplayIndex = newindex;
            }
        }

        /// <summary>
        /// Rebuilds _fieldlist from scratch, so calling it again replaces every field object. The
        /// append order is the order SyncData syncs and GetSNMPFields returns: ModuleConnected,
        /// ModuleVersion, Synt, Temperature, OverdriveState, OverdriveLevel, ForwardPower, Current,
        /// SupplyVoltage, PAMState, ALCRegVolt, PAMCurrent, LowPowerAlarmState, Gain, ALC,
        /// OverdriveProt, Freq, LowPowerAlarm, LowPowerAlarmLevel.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prefixed to each display name to form the SNMPField name, so the Gain entry is named
            // "Downlink Gain".
            const string tag = "Downlink ";
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig parameters = null;

            // One SNMPConfig built from the caller's dictionary is shared by every SNMPField in
            // this block.
            parameters = SNMPConfig.GetConfig(actparameters);

            // Created with empty strings and a "---" placeholder. It serves only as an on/off flag
            // driven by ISModuleDisabled.
            _moduleenabled = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            CommandField field = null;
            SNMPField rsnmpfield = null;
            SNMPField wsnmpfield = null;
            SNMPField wsnmpfieldini = null;
            //------------------------------------------
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("Connected")
                        .SetID("MCONN")
                        .SetFieldValueConverter(BRNL13Parameters.InConnectedConverter)
                        .SetFieldAlarmConverter(BRNL13Parameters.OnOffAlarmConverter),_deviceparameters, "---");


            // The read-only entries up to PAMCurrent use scalar objects under the same .100.4.2
            // prefix, each given a null write and ini slot in the SNMPCommandField that follows.
            rsnmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.1.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            // Only the read object is supplied; the remaining six slots are null, so the entry can
            // be displayed and synced but has nothing to write.
            _moduleconnected = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            // The entry is added through its public accessor, which at this point returns the
            // field just assigned.
            _fieldlist.Add(ModuleConnected);
            //------------------------------------------

            field =new CommandField(new CommandFieldConfig().SetDisplayName("Version"),_deviceparameters, "---");

            // This and the later read-only OIDs start with a dot while the Connected OID does not;
            // both forms are passed through unchanged.
            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.2.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _moduleversion = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(ModuleVersion);
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("Synthesizer")
                        .SetFieldValueConverter(BRNL13Parameters.InLockUnlockConverter),_deviceparameters, "---");


            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.5.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _synt = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(Synt);
            //------------------------------------------

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"),_deviceparameters, "---");


            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.6.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _temperature = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(Temperature);
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("Overdrive State")
                        .SetFieldValueConverter(BRNL13Parameters.InOverdriveConverter)
                        .SetFieldAlarmConverter(BRNL13Parameters.OverdriveAlarmConverter),_deviceparameters, "---");

            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.8.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _overdrivestate = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(OverdriveState);
            //------------------------------------------

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB"),_deviceparameters, "---");

            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.9.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _overdrivelevel = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(OverdriveLevel);
            //------------------------------------------

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm"),_deviceparameters, "---");


            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _forwardpower = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(ForwardPower);
            //------------------------------------------

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A"),_deviceparameters, "---");
            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.13.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _current = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(Current);
            //------------------------------------------

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V"),_deviceparameters, "---");


            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.14.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _supplyvoltage = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(SupplyVoltage);
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("PAM State")
                        .SetFieldValueConverter(BRNL13Parameters.InPamConverter)
                        .SetFieldAlarmConverter(BRNL13Parameters.PamAlarmConverter),_deviceparameters, "---");


            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.15.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _pamstate = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(PAMState);
            //------------------------------------------

            field = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V"),_deviceparameters, "---");


            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _alcregvolt = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(ALCRegVolt);
            //------------------------------------------

            field = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"),_deviceparameters, "---");


            rsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.25.0", Lextm.SharpSnmpLib.SnmpType.Integer32, parameters, tag + field.DisplayName, -1, 2, 1500);
            _pamcurrent = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(PAMCurrent);
            //------------------------------------------
            field =new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm"),_deviceparameters, "---");
            // Set to null on purpose: this entry has no SNMP source, and its value is filled in by
            // RefreshAlarms from the alarm list.
            rsnmpfield = null;
            // The display name "Pwr Alarm" differs from the settable LowPowerAlarm entry's "Pwr
            // Alarm " only by a trailing space.
            _lowpoweralarmstate = new SNMPCommandField(field, rsnmpfield, null, null, null, null, null);
            _fieldlist.Add(LowPowerAlarmState);
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"),_deviceparameters, "---");

            // Settable entries use a table-style OID whose next-to-last element selects the role:
            // .2 for the object read here, .3 for the write object and .4 for the third object.
            // All three end in .1, and they share the same display name.
            rsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            // The write object is built with the same SNMP type, config and name as the read
            // object; only the OID differs.
            wsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfieldini =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            // Settable entries pass three SNMP objects in order: read, write, and the .4 object.
            // The last three slots stay null.
            _gain = new SNMPCommandField(field, rsnmpfield, wsnmpfield, wsnmpfieldini, null, null, null);
            _fieldlist.Add(Gain);
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCDOWN")
                        .SetFieldValueConverter(BRNL13Parameters.TruncConverter),_deviceparameters, "---");

            rsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfieldini =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            _alc = new SNMPCommandField(field, rsnmpfield, wsnmpfield, wsnmpfieldini, null, null, null);
            _fieldlist.Add(ALC);
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP")
                        .SetFieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter)
                        .SetSendValueConverter(BRNL13Parameters.InEnabledDisabledConverter),_deviceparameters, "---");

            rsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfieldini =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            _overdriveprot = new SNMPCommandField(field, rsnmpfield, wsnmpfield, wsnmpfieldini, null, null, null);
            _fieldlist.Add(OverdriveProt);
            //------------------------------------------

            //------------------------------------------
            field =
                new CommandField(
                    new CommandFieldConfig().SetDisplayName("Frequency ").SetID("FREQDOWN")
                        .SetUnit("MHz"),_deviceparameters, "---");

            // The display name "Frequency " keeps its trailing space, so the SNMP name becomes
            // "Downlink Frequency ".
            rsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfieldini =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            _freq = new SNMPCommandField(field, rsnmpfield, wsnmpfield, wsnmpfieldini, null, null, null);
            // Freq is appended before the two low-power alarm settings, so it comes before them in
            // every list that walks _fieldlist.
            _fieldlist.Add(Freq);
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig().SetDisplayName("Pwr Alarm ").SetID("LPOW")
                        .SetFieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter)
                        .SetSendValueConverter(BRNL13Parameters.InEnabledDisabledConverter),_deviceparameters, "---");

            rsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfieldini =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            _lowpoweralarm = new SNMPCommandField(field, rsnmpfield, wsnmpfield, wsnmpfieldini, null, null, null);
            _fieldlist.Add(LowPowerAlarm);
            //------------------------------------------

            field =
                new CommandField(
                    new CommandFieldConfig().SetDisplayName("Pwr Alarm Lvl ").SetID("LPOWL").SetUnit("dBm"),_deviceparameters, "---");

            rsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfield =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            wsnmpfieldini =
                new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32,
                    parameters, tag + field.DisplayName, -1, 2, 1500);

            _lowpoweralarmlevel = new SNMPCommandField(field, rsnmpfield, wsnmpfield, wsnmpfieldini, null, null, null);
            _fieldlist.Add(LowPowerAlarmLevel);
            //------------------------------------------
        }

        /// <summary>
        /// Maps positions in an externally built list of flags onto the fields' alarm levels. A
        /// true flag sets level 2 and a false one sets level 0. The list must have at least 28
        /// entries, because index 27 is read; a shorter list throws ArgumentOutOfRangeException
        /// before the later fields are updated.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {

            //alarmlist index:
            //9 PowerAlarm
            //11 volt
            //13 current
            //15 pam current
            //19 forward
            //23 temperature
            //25 synt
            //27 overdrive

            Synt.FieldObject.SetAlarmLevel(alarmlist[25] ? 2 : 0);
            // Only these eight fields get their alarm level from this list. Alarm levels on the
            // other fields are left unchanged here.
            Temperature.FieldObject.SetAlarmLevel(alarmlist[23] ? 2 : 0);
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[27] ? 2 : 0);
            ForwardPower.FieldObject.SetAlarmLevel(alarmlist[19] ? 2 : 0);
            Current.FieldObject.SetAlarmLevel(alarmlist[13] ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[11] ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[15] ? 2 : 0);
            // Index 9 drives both the alarm level and the text of LowPowerAlarmState. It is the
            // only source for that field, since the field has no SNMP read object.
            LowPowerAlarmState.FieldObject.SetAlarmLevel(alarmlist[9] ? 2 : 0);

            // For example, alarmlist[9] == true shows "LOW POWER" with alarm level 2, and false
            // shows "OK" with level 0.
            LowPowerAlarmState.FieldObject.SetMomValue(alarmlist[9] ? "LOW POWER" : "OK", false, false, true);





            Synt.FieldObject.SetAlarmLevel(alarmlist[25] ? 2 : 0);

        }

        /// <summary>
        /// Returns true when any listed field reports a nonzero IsAlarm, or when the module is not
        /// connected. With an empty list, only the connection check decides.
        /// </summary>
        public override bool IsBlockError()
        {
            bool blockerror = false;
            // The loop keeps going after the first alarm. The outcome would be the same if it
            // stopped early, since it only ever sets the flag to true.
            foreach (SNMPCommandField command in _fieldlist)
            {
                if (command.FieldObject.IsAlarm != 0)
                    blockerror = true;
            }

            // ISModuleDisabled runs on every call because | does not short-circuit. So checking
            // for a block error also refreshes the link state, clears fields and toggles
            // ModuleEnabled.
            return blockerror | ISModuleDisabled();
        }

        /// <summary>
        /// Compares the two texts that FieldObject keeps for each settable entry. The || operator
        /// stops at the first entry whose texts differ, and no read-only entry can cause a
        /// mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText ||
                   ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText ||
                   OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText ||
                   Freq.FieldObject.MomDisplayText != Freq.FieldObject.MomText ||
                   LowPowerAlarm.FieldObject.MomDisplayText != LowPowerAlarm.FieldObject.MomText ||
                   LowPowerAlarmLevel.FieldObject.MomDisplayText != LowPowerAlarmLevel.FieldObject.MomText;
        }

        /// <summary>
        /// Despite its name, this method has side effects. It syncs the connection field, clears
        /// every other listed field when the module is not connected, and sets ModuleEnabled to
        /// match the result. IsBlockError calls it each time.
        /// </summary>
        public bool ISModuleDisabled()
        {
            // Syncing here, before the text check, means the decision uses a value just read
            // rather than whatever SyncData last left.
            ModuleConnected.SyncValues();
            // The comparison ignores case: "Connected" and "CONNECTED" both count as connected.
            // Any other text, including the "---" placeholder, counts as disconnected.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                // Walks FieldList and not _fieldlist, so what gets cleared depends on what the
                // base property returns.
                foreach (SNMPCommandField field in FieldList)
                {
                    // Skipping by ID keeps the connection text visible after a disconnect. A
                    // renamed or missing "MCONN" ID would clear that field too.
                    if (field.FieldObject.ID != "MCONN")
                        field.FieldObject.ClearField();
                }

                // Nothing re-enables ModuleEnabled except a later call that finds the text equal
                // to "CONNECTED".
                ModuleEnabled.IsEnabled = false;

                return true;
            }
            ModuleEnabled.IsEnabled = true;
            return false;
        }

        /// <summary>
        /// When adaptive gain is on, editing is turned off for Gain, ALC and OverdriveProt. Freq
        /// and the two low-power alarm settings are left as they are in both cases.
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
        /// Returns the base FieldList as the base property provides it.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Collects every SNMP object from FieldList in field order: the read object first, then
        /// SNMPObjectIni and SNMPObjectFac when they are non-null. The two flag parameters are not
        /// read, so the result does not depend on them.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> snmpFields = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                snmpFields.Add(field.SNMPObject);
                // Only the ini and factory objects are checked for null, so the read object is
                // added for every field, including the LowPowerAlarmState entry built without one.
                if (field.SNMPObjectIni != null) snmpFields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) snmpFields.Add(field.SNMPObjectFac);
            }
            return snmpFields;
        }

        /// <summary>
        /// Syncs every listed field in FieldList order, passing the two flags through unchanged. It
        /// returns true in every case and does not report per-field results.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                // ModuleConnected is first in the list, so its value is synced before the fields
                // that ISModuleDisabled may later clear.
                field.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Returns the SNMPObject of selected fields in a fixed order. The superuser flag is not
        /// read.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpFields = new List<object>();

            // Config-only mode returns just the six settable entries: Gain, ALC, OverdriveProt,
            // Freq, LowPowerAlarm and LowPowerAlarmLevel.
            if (onlyconfig)
            {
                snmpFields.Add(Gain.SNMPObject);
                snmpFields.Add(ALC.SNMPObject);
                snmpFields.Add(OverdriveProt.SNMPObject);
                snmpFields.Add(Freq.SNMPObject);
                snmpFields.Add(LowPowerAlarm.SNMPObject);
                snmpFields.Add(LowPowerAlarmLevel.SNMPObject);
            }
            else
            {
                // The full set lists all 19 entries in the same order InitFields appends them. A
                // field added to InitFields must also be added here to appear in this result.
                snmpFields.Add(ModuleConnected.SNMPObject);
                snmpFields.Add(ModuleVersion.SNMPObject);
                snmpFields.Add(Synt.SNMPObject);
                snmpFields.Add(Temperature.SNMPObject);
                snmpFields.Add(OverdriveState.SNMPObject);
                snmpFields.Add(OverdriveLevel.SNMPObject);
                snmpFields.Add(ForwardPower.SNMPObject);
                snmpFields.Add(Current.SNMPObject);
                snmpFields.Add(SupplyVoltage.SNMPObject);
                snmpFields.Add(PAMState.SNMPObject);
                snmpFields.Add(ALCRegVolt.SNMPObject);
                snmpFields.Add(PAMCurrent.SNMPObject);
                snmpFields.Add(LowPowerAlarmState.SNMPObject);
                snmpFields.Add(Gain.SNMPObject);
                snmpFields.Add(ALC.SNMPObject);
                snmpFields.Add(OverdriveProt.SNMPObject);
                snmpFields.Add(Freq.SNMPObject);
                snmpFields.Add(LowPowerAlarm.SNMPObject);
                snmpFields.Add(LowPowerAlarmLevel.SNMPObject);
            }

            return snmpFields;
        }
    }
}
