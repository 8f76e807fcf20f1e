/*
 * Models one module of a BRTL38 device as a block of twenty SNMP-backed fields (labelled
 * "Downlink"), plus a plain ModuleEnabled flag that is not polled. The constructor runs
 * InitFields, which builds each field, wires it to one or three SNMP object IDs and appends it to
 * _fieldlist in a fixed order. SyncData and ISModuleDisabled pull values over SNMP, and
 * RefreshAlarms turns an external list of alarm flags into per-field alarm levels. IsBlockError,
 * IsParameterMismatch and SetAdaptiveGain read or change that shared field state. GetSNMPFields
 * and GetFieldConfig hand the underlying SNMP objects to callers for bulk reads or configuration
 * transfer.
 */
#region USING

using System;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonHelpers;
using Lextm.SharpSnmpLib;
using System.Windows;

#endregion USING

namespace DEVICE_BRTL38
{ 
    /// <summary>
    /// Each SNMPCommandField pairs a displayable CommandField (FieldObject) with its SNMP channel
    /// objects, and all of them are created in InitFields rather than in the field initialisers.
    /// </summary>
    public class HSawModuleData : DevParamBlock
    {
        #region vars

        /// <summary>
        /// Plain CommandField with no SNMP channel and not in _fieldlist; ISModuleDisabled sets
        /// only its IsEnabled flag to show whether the module answered as connected.
        /// </summary>
        private CommandField _moduleenabled;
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
        /// Created with a null SNMP channel, so polling never fills it; RefreshAlarms writes its
        /// value and alarm level from the alarm list instead.
        /// </summary>
        private SNMPCommandField _lowpoweralarmstate;
        private SNMPCommandField _returnLossMonitor;
        /// <summary>
        /// This field and the five below it are the writable settings; each is built with three
        /// SNMP channels instead of one.
        /// </summary>
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _lowpoweralarm;
        private SNMPCommandField _lowpoweralarmlevel;
        private SNMPCommandField _returnLosslevel;
        #endregion vars

        #region constructor

        /// <summary>
        /// Fields stay null until InitFields finishes, so the properties and methods below depend
        /// on the constructor having completed.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #endregion constructor

        #region properties
        public CommandField ModuleEnabled { get { return _moduleenabled; } }
        public SNMPCommandField ModuleConnected { get { return _moduleconnected; } }
        public SNMPCommandField ModuleVersion { get { return _moduleversion; } }
        public SNMPCommandField Synt { get { return _synt; } }
        public SNMPCommandField Temperature { get { return _temperature; } }
        public SNMPCommandField OverdriveState { get { return _overdrivestate; } }
        public SNMPCommandField OverdriveLevel { get { return _overdrivelevel; } }
        public SNMPCommandField ForwardPower { get { return _forwardpower; } }
        public SNMPCommandField Current { get { return _current; } }
        public SNMPCommandField SupplyVoltage { get { return _supplyvoltage; } }
        public SNMPCommandField PAMState { get { return _pamstate; } }
        public SNMPCommandField ALCRegVolt { get { return _alcregvolt; } }
        public SNMPCommandField PAMCurrent { get { return _pamcurrent; } }
        public SNMPCommandField LowPowerAlarmState { get { return _lowpoweralarmstate; } }
        public SNMPCommandField ReturnLossMonitor { get { return _returnLossMonitor; } }
        public SNMPCommandField Gain { get { return _gain; } }
        public SNMPCommandField ALC { get { return _alc; } }
        public SNMPCommandField OverdriveProt { get { return _overdriveprot; } }
        public SNMPCommandField LowPowerAlarm { get { return _lowpoweralarm; } }
        public SNMPCommandField LowPowerAlarmLevel { get { return _lowpoweralarmlevel; } }
        public SNMPCommandField ReturnLosslevel { get { return _returnLosslevel; } }

        #endregion properties

        #region methods
        /// <summary>
        /// Sets the same display index on every polled field so the whole block moves together;
        /// ModuleEnabled is not in _fieldlist and keeps its index. If the list has not been built
        /// yet, nothing happens.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField fld in _fieldlist)
                {
                    fld.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        /// <summary>
        /// Builds every field in a fixed pattern: a CommandField with display name, unit, optional
        /// ID and converters, then one or three SNMPField channels, then the combined
        /// SNMPCommandField, which is appended to _fieldlist. The append order is the order later
        /// used by ChangeDisplayIndex, SyncData, IsBlockError and GetSNMPFields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // One SNMP configuration, taken from the construction parameters, is shared by every
            // channel created below.
            var snmpconfig = SNMPConfig.GetConfig(actparameters);
            // The prefix goes only into the SNMP channel names, e.g. "Downlink Connected"; the
            // on-screen display names stay unprefixed.
            string prefix = "Downlink ";
            _moduleenabled = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            // The ID "MCONN" is what ISModuleDisabled checks to keep this field when it clears the
            // others, so the two strings must stay identical.
            var snmpfld1 = new CommandField(new CommandFieldConfig().SetDisplayName("Connected").SetID("MCONN")
                                    .SetFieldValueConverter(new FieldValueConverter(BRTL38Parameters.InConnectedConverter))
                                    .SetFieldAlarmConverter(new FieldAlarmConverter(BRTL38Parameters.OnOffAlarmConverter)), _deviceparameters, "---");
            // The value is read as an OctetString and turned into display text by the connected
            // converter; the alarm converter sets this field's alarm state from the same value.
            var snmpchn1 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.1.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld1.DisplayName);
            _moduleconnected = new SNMPCommandField(snmpfld1, snmpchn1);
            // The list is created only after the first field exists, so every field added
            // afterwards goes to a fresh list on each InitFields call.
            _fieldlist = new List<SNMPCommandField>();
            _fieldlist.Add(ModuleConnected);

            var snmpfld2 = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters, "---");
            var snmpchn2 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.2.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld2.DisplayName);
            _moduleversion = new SNMPCommandField(snmpfld2, snmpchn2);
            _fieldlist.Add(ModuleVersion);

            var snmpfld3 = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer")
                                .SetFieldValueConverter(new FieldValueConverter(BRTL38Parameters.InLockUnlockConverter)), _deviceparameters, "---");
            var snmpchn3 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.5.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld3.DisplayName);
            _synt = new SNMPCommandField(snmpfld3, snmpchn3);
            _fieldlist.Add(Synt);

            var snmpfld4 = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters, "---");
            var snmpchn4 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.6.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld4.DisplayName);
            _temperature = new SNMPCommandField(snmpfld4, snmpchn4);
            _fieldlist.Add(Temperature);

            var snmpfld5 = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State")
                                .SetFieldValueConverter(new FieldValueConverter(BRTL38Parameters.InOverdriveConverter))
                                .SetFieldAlarmConverter(new FieldAlarmConverter(BRTL38Parameters.OverdriveAlarmConverter)), _deviceparameters, "---");
            var snmpchn5 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.8.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld5.DisplayName);
            _overdrivestate = new SNMPCommandField(snmpfld5, snmpchn5);
            _fieldlist.Add(OverdriveState);

            var snmpfld6 = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB"), _deviceparameters, "---");
            var snmpchn6 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.9.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld6.DisplayName);
            _overdrivelevel = new SNMPCommandField(snmpfld6, snmpchn6);
            _fieldlist.Add(OverdriveLevel);

            var snmpfld7 = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm"), _deviceparameters, "---");
            var snmpchn7 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.10.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld7.DisplayName);
            _forwardpower = new SNMPCommandField(snmpfld7, snmpchn7);
            _fieldlist.Add(ForwardPower);

            var snmpfld8 = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A"), _deviceparameters, "---");
            var snmpchn8 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.13.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld8.DisplayName);
            _current = new SNMPCommandField(snmpfld8, snmpchn8);
            _fieldlist.Add(Current);

            var snmpfld9 = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V"), _deviceparameters, "---");
            var snmpchn9 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.14.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld9.DisplayName);
            _supplyvoltage = new SNMPCommandField(snmpfld9, snmpchn9);
            _fieldlist.Add(SupplyVoltage);

            var snmpfld10 = new CommandField(new CommandFieldConfig().SetDisplayName("PAM State")
                                .SetFieldValueConverter(new FieldValueConverter(BRTL38Parameters.InPamConverter))
                                .SetFieldAlarmConverter(new FieldAlarmConverter(BRTL38Parameters.PamAlarmConverter)), _deviceparameters, "---");
            var snmpchn10 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.15.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld10.DisplayName);
            _pamstate = new SNMPCommandField(snmpfld10, snmpchn10);
            _fieldlist.Add(PAMState);

            var snmpfld12 = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V"), _deviceparameters, "---");
            var snmpchn12 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.20.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld12.DisplayName);
            _alcregvolt = new SNMPCommandField(snmpfld12, snmpchn12);
            _fieldlist.Add(ALCRegVolt);

            var snmpfld13 = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"), _deviceparameters, "---");
            var snmpchn13 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.25.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld13.DisplayName);
            _pamcurrent = new SNMPCommandField(snmpfld13, snmpchn13);
            _fieldlist.Add(PAMCurrent);

            var snmpfld14 = new CommandField(new CommandFieldConfig().SetDisplayName("Return Loss").SetUnit("dB"), _deviceparameters, "---");
            var snmpchn14 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.41.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld14.DisplayName);
            _returnLossMonitor = new SNMPCommandField(snmpfld14, snmpchn14);
            _fieldlist.Add(ReturnLossMonitor);

            var snmpfld15 = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm"), _deviceparameters, "---");
            // No channel is passed, so this entry only holds a value that RefreshAlarms sets from
            // the alarm flags.
            _lowpoweralarmstate = new SNMPCommandField(snmpfld15, null);
            _fieldlist.Add(LowPowerAlarmState);


            // Three Integer32 channels follow, whose OIDs differ only in the element before the
            // final .0 (.2, .3, .4); the same three-way pattern is used for every writable field
            // below.
            var snmpfld16 = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"), _deviceparameters, "---");
            var snmpchn16 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.2.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld16.DisplayName);
            var snmpchn16b = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.3.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld16.DisplayName);
            var snmpchn16c = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.4.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld16.DisplayName);
            // The four-argument constructor takes the display field and three channels, against
            // two arguments for the read-only monitors above.
            _gain = new SNMPCommandField(snmpfld16, snmpchn16, snmpchn16b, snmpchn16c);
            _fieldlist.Add(Gain);

            // ALC values are OctetStrings and pass through the truncating converter for display,
            // unlike Gain, which uses Integer32 channels without a converter.
            var snmpfld17 = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCD")
                                .SetFieldValueConverter(new FieldValueConverter(BRTL38Parameters.TruncConverter)), _deviceparameters, "---");
            var snmpchn17 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.2.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld17.DisplayName);
            var snmpchn17b = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.3.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld17.DisplayName);
            var snmpchn17c = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.4.0", SnmpType.OctetString, snmpconfig, prefix + snmpfld17.DisplayName);
            _alc = new SNMPCommandField(snmpfld17, snmpchn17, snmpchn17b, snmpchn17c);
            _fieldlist.Add(ALC);

            // The same enabled/disabled converter is used for both directions: it formats read
            // values and converts user input before it is sent.
            var snmpfld18 = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.")
                               .SetID("OVERP")
                               .SetFieldValueConverter(new FieldValueConverter(BRTL38Parameters.InEnabledDisabledConverter))
                               .SetSendValueConverter(new SendValueConverter(BRTL38Parameters.InEnabledDisabledConverter)), _deviceparameters, "---");
            var snmpchn18 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.2.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld18.DisplayName);
            var snmpchn18b = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.3.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld18.DisplayName);
            var snmpchn18c = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.4.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld18.DisplayName);
            _overdriveprot = new SNMPCommandField(snmpfld18, snmpchn18, snmpchn18b, snmpchn18c);
            _fieldlist.Add(OverdriveProt);

            var snmpfld19 = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm ")
                                .SetID("LPOW")
                                .SetFieldValueConverter(new FieldValueConverter(BRTL38Parameters.InEnabledDisabledConverter))
                                .SetSendValueConverter(new SendValueConverter(BRTL38Parameters.InEnabledDisabledConverter)), _deviceparameters, "---");
            var snmpchn19 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.2.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld19.DisplayName);
            var snmpchn19b = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.3.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld19.DisplayName);
            var snmpchn19c = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.4.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld19.DisplayName);
            _lowpoweralarm = new SNMPCommandField(snmpfld19, snmpchn19, snmpchn19b, snmpchn19c);
            _fieldlist.Add(LowPowerAlarm);

            // This and the following field carry no value converter, so their integers are shown
            // as read, with the unit appended.
            var snmpfld20 = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm Lvl ").SetID("LPOWL").SetUnit("dBm"), _deviceparameters, "---");
            var snmpchn20 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.2.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld20.DisplayName);
            var snmpchn20b = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.3.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld20.DisplayName);
            var snmpchn20c = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.4.0", SnmpType.Integer32, snmpconfig, prefix + snmpfld20.DisplayName);
            _lowpoweralarmlevel = new SNMPCommandField(snmpfld20, snmpchn20, snmpchn20b, snmpchn20c);
            _fieldlist.Add(LowPowerAlarmLevel);

            // The three channels for this field end in .1 where the other writable fields end in
            // .0.
            var snmpfld29 = new CommandField(new CommandFieldConfig().SetDisplayName("Return Loss Lvl").SetID("RLOSS").SetUnit("dB"), _deviceparameters, "---");
            var snmpchn29 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.2.1", SnmpType.Integer32, snmpconfig, prefix + snmpfld29.DisplayName);
            var snmpchn29b = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.3.1", SnmpType.Integer32, snmpconfig, prefix + snmpfld29.DisplayName);
            var snmpchn29c = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.4.1", SnmpType.Integer32, snmpconfig, prefix + snmpfld29.DisplayName);
            _returnLosslevel = new SNMPCommandField(snmpfld29, snmpchn29, snmpchn29b, snmpchn29c);
            _fieldlist.Add(ReturnLosslevel);
        }

        /// <summary>
        /// Each listed field's alarm level becomes 2 when its flag in alarmlist is set and 0
        /// otherwise. The list must hold at least 28 entries, because index 27 is read and
        /// List&lt;bool&gt; throws on an out-of-range index.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // Only the indices shown here are read; other flags in the list do not affect this
            // block.
            Synt.FieldObject.SetAlarmLevel(alarmlist[25] ? 2 : 0);
            Temperature.FieldObject.SetAlarmLevel(alarmlist[23] ? 2 : 0);
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[27] ? 2 : 0);
            ForwardPower.FieldObject.SetAlarmLevel(alarmlist[19] ? 2 : 0);
            Current.FieldObject.SetAlarmLevel(alarmlist[13] ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[11] ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[15] ? 2 : 0);

            // Flag 9 drives both the alarm level and the text of the channel-less power alarm
            // field. For example, alarmlist[9] = true gives level 2 and "LOW POWER", and false
            // gives level 0 and "OK".
            LowPowerAlarmState.FieldObject.SetAlarmLevel(alarmlist[9] ? 2 : 0);
            // The displayed value comes only from this flag, because the field has no SNMP channel
            // of its own to poll.
            LowPowerAlarmState.FieldObject.SetMomValue(alarmlist[9] ? "LOW POWER" : "OK", false, false, true);

            Synt.FieldObject.SetAlarmLevel(alarmlist[25] ? 2 : 0);
            ReturnLossMonitor.FieldObject.SetAlarmLevel(alarmlist[21] ? 2 : 0);
        }

        /// <summary>
        /// Reports an error if any polled field is in any alarm state other than 0, or if the
        /// module is not connected.
        /// </summary>
        public override Boolean IsBlockError()
        {
            Boolean retval = false;

            // The loop does not stop at the first alarm; it only sets the result flag, so every
            // field is checked on every call.
            foreach (var field in _fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0)
                    retval = true;
            }
            // Because | is the non-short-circuit operator on bools, ISModuleDisabled runs on every
            // call, even when a field is already in alarm. So each call re-reads the connection state and
            // may clear the fields.
            return retval | ISModuleDisabled();
        }

        /// <summary>
        /// Returns true as soon as any of five writable fields (Gain, ALC, OverdriveProt,
        /// LowPowerAlarm, LowPowerAlarmLevel) shows display text that differs from its current
        /// value text. This compares two text properties of each field object and does no SNMP
        /// traffic.
        /// </summary>
        public override Boolean IsParameterMismatch()
        {
            if (Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText ||
                ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText||
                OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText||
                LowPowerAlarm.FieldObject.MomDisplayText != LowPowerAlarm.FieldObject.MomText||
                LowPowerAlarmLevel.FieldObject.MomDisplayText != LowPowerAlarmLevel.FieldObject.MomText)
                return true;
            return false;
        }

        /// <summary>
        /// Performs a fresh SNMP read of the connection field, then decides the module's state from
        /// its text. When it is not connected, every other field is cleared and ModuleEnabled is
        /// turned off, so stale readings are not shown for an absent module.
        /// </summary>
        public Boolean ISModuleDisabled()
        {
            // Refreshes only the connection field, so the check reflects the device now and not
            // the last full SyncData pass.
            ModuleConnected.SyncValues(true, false);
            // ToUpper makes the test case-insensitive: "Connected" and "CONNECTED" both count as
            // connected, and any other text, including an empty string, counts as disconnected.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                foreach (SNMPCommandField fld in FieldList)
                {
                    // Fields are matched by ID, so the connection field keeps its value and the
                    // reason for the disconnect stays visible; fields without an ID are always
                    // cleared.
                    if (fld.FieldObject.ID != "MCONN")
                        fld.FieldObject.ClearField();
                }
                // The enabled flag is kept in step with the result on both paths, so one call both
                // reports and applies the connection state.
                ModuleEnabled.IsEnabled = false;
                return true;
            }
            ModuleEnabled.IsEnabled = true;
            return false;
        }

        /// <summary>
        /// When adaptive gain is on, the user can no longer edit Gain, ALC and Overdrive
        /// Protection; turning it off makes all three editable again. The power alarm and return
        /// loss settings are not affected either way.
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
        /// Returns FieldList inherited from the base class, not a copy, so callers see the same
        /// list that the block's own methods iterate.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its SNMP objects in list order: the main object first, then the
        /// Ini and Fac objects if they exist and the matching flag is true. Both flags default to
        /// true, so a plain call returns every available object.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> retlist = new List<object>();
            foreach (SNMPCommandField snfld in FieldList)
            {
                retlist.Add(snfld.SNMPObject);
                // Fields built with a single channel are still added through their main object;
                // the null checks keep absent extra objects out of the result.
                if (snfld.SNMPObjectIni != null && IsIni)
                    retlist.Add(snfld.SNMPObjectIni);
                if (snfld.SNMPObjectFac != null && IsFactory)
                    retlist.Add(snfld.SNMPObjectFac);
            }
            return retlist;
        }

        /// <summary>
        /// Asks each field in turn to sync its values, passing both flags through unchanged to
        /// SyncValues.
        /// </summary>
        public override Boolean SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField fld in FieldList)
            {
                fld.SyncValues(autorefresh, forcerefresh);
            }
            // The result is true whatever the individual syncs did, so callers cannot learn from
            // it whether a read succeeded.
            return true;
        }

        /// <summary>
        /// onlyconfig selects between two fixed lists of main SNMP objects; neither list includes
        /// the Ini or Fac objects.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var retval = new List<object>();

            // Only the six writable fields built with three channels, in InitFields order.
            if (onlyconfig)
            {
                retval.Add(Gain.SNMPObject);
                retval.Add(ALC.SNMPObject);
                retval.Add(OverdriveProt.SNMPObject);
                retval.Add(LowPowerAlarm.SNMPObject);
                retval.Add(LowPowerAlarmLevel.SNMPObject);
                retval.Add(ReturnLosslevel.SNMPObject);
            }
            else
            {
                // All twenty fields in the same order as _fieldlist, including the channel-less
                // power alarm field and the writable settings.
                retval.Add(ModuleConnected.SNMPObject);
                retval.Add(ModuleVersion.SNMPObject);
                retval.Add(Synt.SNMPObject);
                retval.Add(Temperature.SNMPObject);
                retval.Add(OverdriveState.SNMPObject);
                retval.Add(OverdriveLevel.SNMPObject);
                retval.Add(ForwardPower.SNMPObject);
                retval.Add(Current.SNMPObject);
                retval.Add(SupplyVoltage.SNMPObject);
                retval.Add(PAMState.SNMPObject);
                retval.Add(ALCRegVolt.SNMPObject);
                retval.Add(PAMCurrent.SNMPObject);
                retval.Add(LowPowerAlarmState.SNMPObject);
                retval.Add(ReturnLossMonitor.SNMPObject);
                retval.Add(Gain.SNMPObject);
                retval.Add(ALC.SNMPObject);
                retval.Add(OverdriveProt.SNMPObject);
                retval.Add(LowPowerAlarm.SNMPObject);
                retval.Add(LowPowerAlarmLevel.SNMPObject);
                retval.Add(ReturnLosslevel.SNMPObject);
            }
            return retval;
        }

        #endregion methods
    }
}
