/*
 * Builds and manages the block of SNMP-backed fields for one LSaw uplink module. InitFields pairs
 * each display CommandField with an SNMP object identifier and collects them in _fieldlist, and
 * the other methods either walk that list or name fields directly. Status fields carry only a live
 * SNMP object, while the seven configurable fields also carry ini and fac objects. SyncData pulls
 * device values into the fields, and IsBlockError and IsParameterMismatch inspect those values
 * afterwards. ISModuleDisabled blanks every field except the connection field when the module does
 * not report as connected.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRNL13
{
    /// <summary>
    /// Helps with the 
    ///  data access and creation for the LSaw modules 
    /// </summary>
    public class LSawModuleData : DevParamBlock
    {
        /// <summary>
        /// It is never bound to an SNMP object; ISModuleDisabled sets its IsEnabled to show whether
        /// the module answered as connected.
        /// </summary>
        private CommandField _moduleenabled; // Virtual field for SNMP connection

        private SNMPCommandField _moduleconnected; // Module connected/disconnected
        private SNMPCommandField _moduleversion; // Verssion of the programme
        private SNMPCommandField _synt; // Synthesizer state
        private SNMPCommandField _temperature; // Module temperature
        private SNMPCommandField _overdrivestate; // Overdrive state
        private SNMPCommandField _overdrivelevel; // Overdrive level

        private SNMPCommandField _forwardpower; // Forward power
        private SNMPCommandField _current; // Module current
        private SNMPCommandField _supplyvoltage; // Supply voltage
        private SNMPCommandField _pamstate; // PAM state
        private SNMPCommandField _alcregvolt; // ALC Regulator Voltage
        private SNMPCommandField _pamcurrent; // PAM current

        /// <summary>
        /// Read-only mute status as reported by the device, kept apart from the configurable
        /// _muteen below and given no ini or fac object.
        /// </summary>
        private SNMPCommandField _mutestate;

        /// <summary>
        /// This field and the six below it are the configurable settings. Each also gets ini and
        /// fac SNMP objects in InitFields, and they are the only fields IsParameterMismatch
        /// compares.
        /// </summary>
        private SNMPCommandField _gain; // Gain
        private SNMPCommandField _alc; // ALC Level
        private SNMPCommandField _overdriveprot; // Overdrive protection
        private SNMPCommandField _freq; // Frequency

        //Mute
        private SNMPCommandField _muteen; // Mute enabled/disabled
        private SNMPCommandField _mutelevel; // Mute Level
        private SNMPCommandField _mutespeed; // Mute speed

        /// <summary>
        /// Creates a LSaw data block
        /// </summary>
        /// <param name="parameters">Column device firmware model parameters </param>
        /// <param name="deviceparameters">Device parameters</param>
        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // The base constructor runs before this line, so nothing it does can see the fields;
            // they exist only once InitFields returns.
            InitFields(parameters);
        }

        /// <summary>
        /// A plain CommandField with no SNMP object, so it is absent from the field list and from
        /// every list returned by GetFieldConfig.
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
        /// Pushes the new index into every listed field's FieldObject and then lets the base class
        /// apply it to the block. The null check skips the loop if the list has not been built yet,
        /// and ModuleEnabled is not in the list, so it is left alone.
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
        /// Initialises the fields for the Lsaw data block based on the incoming parameters
        /// </summary>
        /// <param name="actparameters">Firmware model parameters</param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prefix for each SNMP object's description, so the temperature field is described as
            // "Uplink Temperature".
            string snmpdescstart = "Uplink ";
            // Recreated on each call, so running InitFields again replaces the list instead of
            // appending duplicates. The order of the Add calls below is the order that SyncData,
            // GetSNMPFields and the disconnect clearing follow.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig _config = null;
            CommandField curr = null;
            // Scratch variables reused for each field. Status fields pass null literally for ini
            // and fac, so an object left over from an earlier configurable field is never attached
            // to the wrong one.
            SNMPChannel.SNMPField snmpfield = null;
            SNMPChannel.SNMPField ini = null;
            SNMPChannel.SNMPField fac = null;

            // One config, derived from the model parameters, is shared by every SNMP object in
            // this block.
            _config = SNMPConfig.GetConfig(actparameters);
            // Created outside _fieldlist, so syncing, clearing and alarm checks never touch it.
            _moduleenabled = new CommandField("", "", "", "", null);

            // ISModuleDisabled uses the MCONN id to spare this field when it clears the others, so
            // any other field given the same id would also be spared.
            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Connected").SetID("MCONN")
                .SetFieldValueConverter(BRNL13Parameters.InConnectedConverter)
                .SetFieldAlarmConverter(BRNL13Parameters.OnOffAlarmConverter), _deviceparameters);
            // Each status field follows the same three steps: build the display field, bind it to
            // one read OID with its SNMP type, then wrap both with null for ini, fac and the
            // remaining slots.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.1.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _moduleconnected = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            // Adding through the property works only because the backing field was assigned on the
            // line before; swapping the two lines would add null.
            _fieldlist.Add(ModuleConnected);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.2.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _moduleversion = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ModuleVersion);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer")
                .SetFieldValueConverter(BRNL13Parameters.InLockUnlockConverter), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.5.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _synt = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Synt);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.6.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _temperature = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Temperature);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(BRNL13Parameters.InOverdriveConverter)
                .SetFieldAlarmConverter(BRNL13Parameters.OverdriveAlarmConverter), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.8.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _overdrivestate = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(OverdriveState);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.9.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _overdrivelevel = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(OverdriveLevel);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _forwardpower = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ForwardPower);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.13.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _current = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Current);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.14.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _supplyvoltage = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SupplyVoltage);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("PAM State").SetFieldValueConverter(BRNL13Parameters.InPamConverter)
                .SetFieldAlarmConverter(BRNL13Parameters.PamAlarmConverter), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.15.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _pamstate = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(PAMState);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _alcregvolt = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ALCRegVolt);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.25.0", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _pamcurrent = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(PAMCurrent);

            // This is the only status field with a visible control, and unlike the readings above
            // it is read as an OctetString from the 100.2 branch, not the 100.4.1 branch.
            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Mute State").SetFieldValueConverter(BRNL13Parameters.InActiveConverter).SetFieldAlarmConverter(BRNL13Parameters.ActiveAlarmConverter).
                SetControlVisible(Visibility.Visible), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.18.0", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            _mutestate = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(MuteState);

            // Configurable fields bind three OIDs that differ only in the second-to-last
            // component: 2 for the live value, 3 for ini and 4 for fac. For Gain these end in
            // 4.1.4.1.2.1, 4.1.4.1.3.1 and 4.1.4.1.4.1.
            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            ini = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            fac = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            // Passing ini and fac here is what lets GetSNMPFields emit more than one object for
            // this field.
            _gain = new SNMPCommandField(curr, snmpfield, ini, fac, null, null, null);
            _fieldlist.Add(Gain);

            // TruncConverter is set only for reading values; no send converter is given, unlike
            // Overdrive Prot. and Mute.
            curr = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCUP").SetFieldValueConverter(BRNL13Parameters.TruncConverter), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _alc = new SNMPCommandField(curr, snmpfield, ini, fac, null, null, null);
            _fieldlist.Add(ALC);

            // The same InEnabledDisabledConverter is used for reading and sending, so the
            // displayed text and the value written back go through one mapping.
            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP")
                .SetFieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRNL13Parameters.InEnabledDisabledConverter), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            _overdriveprot = new SNMPCommandField(curr, snmpfield, ini, fac, null, null, null);
            _fieldlist.Add(OverdriveProt);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency ").SetID("FREQUP").SetUnit("MHz"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            _freq = new SNMPCommandField(curr, snmpfield, ini, fac, null, null, null);
            _fieldlist.Add(Freq);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Mute").SetID("MUTE")
                .SetFieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRNL13Parameters.InEnabledDisabledConverter), _deviceparameters);
            // The mute settings sit in one table ending in .1. Live, ini and fac are columns 2, 3
            // and 4 for Mute, 5, 6 and 7 for Mute Level, and 8, 9 and 10 for Mute Time.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            ini = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            fac = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            _muteen = new SNMPCommandField(curr, snmpfield, ini, fac, null, null, null);
            _fieldlist.Add(MuteEn);

            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Level").SetID("MUTEL").SetUnit("dBm").SetFieldValueConverter(BRNL13Parameters.TruncConverter), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.5.1", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.6.1", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.7.1", Lextm.SharpSnmpLib.SnmpType.Integer32, _config, snmpdescstart + curr.DisplayName);
            _mutelevel = new SNMPCommandField(curr, snmpfield, ini, fac, null, null, null);
            _fieldlist.Add(MuteLevel);

            // Exposed as MuteSpeed but displayed as "Mute Time" with id MUTES, so code that
            // searches by id or display name must use these values.
            curr = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Time").SetID("MUTES").SetUnit("(s)"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.8.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.9.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.10.1", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, snmpdescstart + curr.DisplayName);
            _mutespeed = new SNMPCommandField(curr, snmpfield, ini, fac, null, null, null);
            _fieldlist.Add(MuteSpeed);
        }

        /// <summary>
        /// Refreshes the Alarms for this display
        /// </summary>
        /// <param name="alarmlist">List of fields with alarms</param>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            // Each named field gets level 2 when its slot in alarmlist is true and level 0
            // otherwise; for example, alarmlist[22] true raises Temperature to 2. The list must
            // hold at least 27 entries, or reading index 26 throws ArgumentOutOfRangeException.
            // ForwardPower is reset to 0 whatever the list holds, and fields not named here keep
            // their current level.
            this.Synt.FieldObject.SetAlarmLevel(alarmlist[24] == true ? 2 : 0);
            this.Temperature.FieldObject.SetAlarmLevel(alarmlist[22] == true ? 2 : 0);
            this.OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[26] == true ? 2 : 0);
            this.ForwardPower.FieldObject.SetAlarmLevel(0);
            this.Current.FieldObject.SetAlarmLevel(alarmlist[12] == true ? 2 : 0);
            this.SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[10] == true ? 2 : 0);
            this.PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[14] == true ? 2 : 0);
            this.Synt.FieldObject.SetAlarmLevel(alarmlist[24] == true ? 2 : 0);
        }

        /// <summary>
        /// Returns true when the module does not report as connected, and updates the block to
        /// match on each call.
        /// </summary>
        public bool ISModuleDisabled()
        {
            // Syncs the connection field first, so the decision is made on a freshly read value
            // rather than on one left from the last SyncData.
            ModuleConnected.SyncValues();
            // The match ignores case, so "Connected" and "CONNECTED" both count; any other text,
            // including an empty one, is taken as disconnected.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {

                foreach (SNMPCommandField commf in FieldList)
                {
                    // The connection field is kept so the user can still see its state, while
                    // every other field, configurable ones included, is cleared on each call made
                    // while disconnected.
                    if (commf.FieldObject.ID != "MCONN")
                    {
                        commf.FieldObject.ClearField();
                    }
                }

                // ModuleEnabled mirrors the outcome, and the return value is its inverse: true
                // here means IsEnabled is false.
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
        /// Passing true locks Gain, ALC and Overdrive Prot. against editing, and passing false
        /// unlocks them. Frequency and the mute settings are unaffected either way.
        /// </summary>
        public void SetAdaptiveGain(bool adapstate)
        {
            if (adapstate == true)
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
        #region Interface methods

        /// <summary>
        /// Gets the SNMP command fieds
        /// </summary>
        /// <returns> The list of command fields</returns>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Gets the SNMP objects for all command lists but this list not torage ones
        /// </summary>
        /// <param name="isFactory"> If this its a facotory parameter. True if it is</param>
        /// <param name="isIni"> If this its a initialization flag. True if it is</param>
        /// <returns> List of the snmp objects</returns>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            // For each field the live object comes first, then its ini and then its fac object
            // when they are present. A status field therefore adds one entry and a field with both
            // extras adds three, with the entries grouped per field in list order.
            List<object> ret = new List<object>();
            foreach (SNMPCommandField fi in FieldList)
            {
                ret.Add(fi.SNMPObject);
                if (fi.SNMPObjectIni != null)
                {
                    ret.Add(fi.SNMPObjectIni);
                }
                if (fi.SNMPObjectFac != null)
                {
                    ret.Add(fi.SNMPObjectFac);
                }
            }
            return ret;
        }

        /// <summary>
        /// Refreshes the conected SNMP fields
        /// </summary>
        /// <param name="autorefresh"> True if autorefreshes form the device</param>
        /// <param name="forcerefresh"> True if forces a refresh from the device</param>
        /// <returns> True if parameters succesfully read, false otherwise</returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Fields sync one after another in list order, and the method returns true whatever
            // each SyncValues does; an exception from one field stops the remaining fields from
            // syncing.
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Checks the data for a block displayin an error
        /// </summary>
        /// <returns> True if the block has an error, false otherwise</returns>
        public override bool IsBlockError()
        {
            bool ret = false;
            // Any field with a non-zero IsAlarm marks the block. The non-short-circuit | means
            // ISModuleDisabled always runs, so each call also reads the connection state and may
            // clear the fields.
            foreach (SNMPCommandField field in _fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0)
                {
                    ret = true;
                }
            }
           
            return ret | ISModuleDisabled();
        }

        /// <summary>
        /// Checks if any configurable field in the display is not syncronized
        /// </summary>
        /// <returns> True if any configurable field is not syncronized, false otherwise</returns>
        public override bool IsParameterMismatch()
        {
            // A field counts as mismatched when its MomDisplayText differs from its MomText. The
            // || chain stops at the first mismatch. This set of seven fields matches the
            // onlyconfig branch of GetFieldConfig, so a new configurable field belongs in both.
            return Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText ||
                ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText ||
                OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText ||
                Freq.FieldObject.MomDisplayText != Freq.FieldObject.MomText ||
                MuteEn.FieldObject.MomDisplayText != MuteEn.FieldObject.MomText ||
                MuteLevel.FieldObject.MomDisplayText != MuteLevel.FieldObject.MomText ||
                MuteSpeed.FieldObject.MomDisplayText != MuteSpeed.FieldObject.MomText;

        }

        /// <summary>
        /// List of the available configuration fields for the block
        /// </summary>
        /// <param name="superuser"> True if administartor mode</param>
        /// <param name="onlyconfig"> True if only the configurable fields are wanted</param>
        /// <returns> List of the elements prepared for transmision via WCF</returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();

            // Only each field's live SNMPObject is returned, never its ini or fac object, which is
            // what sets this apart from GetSNMPFields.
            if (onlyconfig)
            {
                // The configurable subset, in the same order InitFields builds it.
                ret.Add(Gain.SNMPObject);
                ret.Add(ALC.SNMPObject);
                ret.Add(OverdriveProt.SNMPObject);
                ret.Add(Freq.SNMPObject);
                ret.Add(MuteEn.SNMPObject);
                ret.Add(MuteLevel.SNMPObject);
                ret.Add(MuteSpeed.SNMPObject);
            }
            else
            {
                // Every SNMP field in InitFields order; ModuleEnabled is left out because it is a
                // plain CommandField.
                ret.Add(ModuleConnected.SNMPObject);
                ret.Add(ModuleVersion.SNMPObject);
                ret.Add(Synt.SNMPObject);
                ret.Add(Temperature.SNMPObject);
                ret.Add(OverdriveState.SNMPObject);
                ret.Add(OverdriveLevel.SNMPObject);
                ret.Add(ForwardPower.SNMPObject);
                ret.Add(Current.SNMPObject);
                ret.Add(SupplyVoltage.SNMPObject);
                ret.Add(PAMState.SNMPObject);
                ret.Add(ALCRegVolt.SNMPObject);
                ret.Add(PAMCurrent.SNMPObject);
                ret.Add(MuteState.SNMPObject);
                ret.Add(Gain.SNMPObject);
                ret.Add(ALC.SNMPObject);
                ret.Add(OverdriveProt.SNMPObject);
                ret.Add(Freq.SNMPObject);
                ret.Add(MuteEn.SNMPObject);
                ret.Add(MuteLevel.SNMPObject);
                ret.Add(MuteSpeed.SNMPObject);
            }
            return ret;
        }
        #endregion
    }
}
