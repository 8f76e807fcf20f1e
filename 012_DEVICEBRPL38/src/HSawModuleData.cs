/*
 * Builds the downlink module's monitor and settings fields for the BRPL38 device and keeps their
 * values and alarm levels up to date. InitFields pairs each display field with one or three SNMP
 * objects that share one SNMPConfig and collects them in _fieldlist, whose order every loop later
 * follows. A caller polls the module through SyncData or the SNMP object lists, pushes alarm flags
 * in through RefreshAlarms, and then asks IsBlockError and IsParameterMismatch for a summary.
 * IsBlockError also runs ISModuleDisabled, which blanks every field except the connection field
 * and switches ModuleEnabled off when the module reports anything other than connected.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using MelveTro;
using System.Windows;

namespace DEVICE_BRPL38
{
    /// <summary>
    /// Parameter block for one module, built on DevParamBlock; the base constructor gets the
    /// parameters first, then InitFields fills the field list this class works on.
    /// </summary>
    public class HSawModuleData : DevParamBlock
    {
        /// <summary>
        /// Plain CommandField with no SNMP object and not added to _fieldlist, so it is never
        /// polled or alarm-checked; only ISModuleDisabled writes to it, through IsEnabled.
        /// </summary>
        private CommandField _moduleenabled;
        /// <summary>
        /// Every field from here down is an SNMPCommandField built in InitFields and also held in
        /// _fieldlist; the properties below only expose these references.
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
        private SNMPCommandField _lowpoweralarmstate;
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _lowpoweralarm;
        private SNMPCommandField _lowpoweralarmlevel;
        private SNMPCommandField _freq;
        private SNMPCommandField _returnLoss;
        private SNMPCommandField _returnLossMonitor;

        /// <summary>
        /// InitFields runs after the base constructor finishes, so anything the base sets, such as
        /// the device parameters the fields are built with, is already in place.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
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

        public SNMPCommandField ReturnLoss
        {
            get { return _returnLoss; }
        }

        public SNMPCommandField ReturnLossMonitor
        {
            get { return _returnLossMonitor; }
        }

        /// <summary>
        /// Writes the same DisplayIndex to the FieldObject of every field in _fieldlist; with no
        /// list yet, nothing happens.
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
        }

        /// <summary>
        /// Builds every field in one fixed order, and that order is the order the loops over the
        /// list follow. Read-only values get one SNMP object whose OID ends in .0; settable values
        /// get three objects whose OIDs differ only in the column before the last index (.2, .3,
        /// .4), passed as the main, Ini and Fac objects.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prefix joined to each display name to name its SNMP object, e.g. "Downlink " +
            // "Temperature" gives "Downlink Temperature".
            string module = "Downlink ";

            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField field = null;
            SNMPChannel.SNMPField SNMPObjFac = null;
            SNMPChannel.SNMPField SNMPObjIni = null;
            SNMPChannel.SNMPField SNMPObj = null;

            // One config, read from the constructor's parameters, is shared by every SNMP object
            // this block creates.
            config = SNMPConfig.GetConfig(actparameters);
            // ModuleEnabled is created here but is not added to _fieldlist.
            _moduleenabled = new CommandField("", "", "", "",null,"---",Visibility.Visible);

            // The ID "MCONN" is what ISModuleDisabled matches to keep this field from being
            // cleared, so it must not change. The value converter turns the raw reply into the
            // text that ISModuleDisabled compares with "CONNECTED".
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Connected").SetID("MCONN").SetFieldValueConverter(BRPL38Parameters.InConnectedConverter).SetFieldAlarmConverter(BRPL38Parameters.OnOffAlarmConverter), _deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.1.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _moduleconnected = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(ModuleConnected);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _moduleversion = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(ModuleVersion);

            // Raw synthesizer text goes through the lock/unlock converter before display; its
            // alarm level is set only in RefreshAlarms.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer").SetFieldValueConverter(BRPL38Parameters.InLockUnlockConverter),_deviceparameters, "---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.5.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _synt = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(Synt);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.6.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _temperature = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(Temperature);

            // Overdrive state has both a value converter and an alarm converter, so its alarm can
            // come from its own reading as well as from RefreshAlarms.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(BRPL38Parameters.InOverdriveConverter).SetFieldAlarmConverter(BRPL38Parameters.OverdriveAlarmConverter),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.8.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _overdrivestate = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(OverdriveState);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.9.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _overdrivelevel = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(OverdriveLevel);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.10.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _forwardpower = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(ForwardPower);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.13.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _current = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(Current);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.14.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _supplyvoltage = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(SupplyVoltage);

            // PAM state, like the connection and overdrive state fields, carries its own alarm
            // converter; RefreshAlarms does not touch it.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("PAM State").SetFieldValueConverter(BRPL38Parameters.InPamConverter).SetFieldAlarmConverter(BRPL38Parameters.PamAlarmConverter),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.15.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _pamstate = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(PAMState);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _alcregvolt = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(ALCRegVolt);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.25.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _pamcurrent = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(PAMCurrent);

            // This field is given a null SNMP object, so nothing is polled for it. Its value and
            // alarm come only from RefreshAlarms, through alarmlist[CenterAlarms.HLOWPOWER].
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm"),_deviceparameters,"---");
            SNMPObj = null;
            _lowpoweralarmstate = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(LowPowerAlarmState);

            // First settable field. Gain uses Integer32 for all three of its OIDs, and its ID
            // "GAIN" is set beside the display name.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjIni = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjFac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            // The four-argument constructor holds the main, Ini and Fac objects; GetSNMPFields
            // later lists all three, while GetFieldConfig lists only the main one.
            _gain = new SNMPCommandField(field, SNMPObj, SNMPObjIni, SNMPObjFac);
            _fieldlist.Add(Gain);

            // ALC level is the only settable field that uses OctetString for its three OIDs, and
            // its value passes through TruncConverter before display.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCDOWN").SetFieldValueConverter(BRPL38Parameters.TruncConverter),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            SNMPObjIni = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            SNMPObjFac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, config, module + field.DisplayName);
            _alc = new SNMPCommandField(field, SNMPObj, SNMPObjIni, SNMPObjFac);
            _fieldlist.Add(ALC);

            // The same enabled/disabled converter is used for the value read and for the value
            // sent, so text shown and text written use one mapping.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP").SetFieldValueConverter(BRPL38Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRPL38Parameters.InEnabledDisabledConverter),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjIni = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjFac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            _overdriveprot = new SNMPCommandField(field, SNMPObj, SNMPObjIni, SNMPObjFac);
            _fieldlist.Add(OverdriveProt);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency ").SetID("FREQDOWN").SetUnit("MHz"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjIni = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjFac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            _freq = new SNMPCommandField(field, SNMPObj, SNMPObjIni, SNMPObjFac);
            _fieldlist.Add(Freq);

            // Setting field for the power alarm, distinct from the polled-free "Pwr Alarm" state
            // field above; it uses the same read/send converter pair as Overdrive Prot.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm ").SetID("LPOW").SetFieldValueConverter(BRPL38Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRPL38Parameters.InEnabledDisabledConverter),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjIni = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjFac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            _lowpoweralarm = new SNMPCommandField(field, SNMPObj, SNMPObjIni, SNMPObjFac);
            _fieldlist.Add(LowPowerAlarm);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm Lvl ").SetID("LPOWL").SetUnit("dBm"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjIni = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjFac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            _lowpoweralarmlevel = new SNMPCommandField(field, SNMPObj, SNMPObjIni, SNMPObjFac);
            _fieldlist.Add(LowPowerAlarmLevel);

            // Return loss limit is settable like the fields above and is included in
            // GetFieldConfig, but IsParameterMismatch does not compare it.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Return Loss Limit ").SetID("RLOSS").SetUnit("dB"),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjIni = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            SNMPObjFac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            _returnLoss = new SNMPCommandField(field, SNMPObj, SNMPObjIni, SNMPObjFac);
            _fieldlist.Add(ReturnLoss);

            // Read-only return loss reading with a single Integer32 OID ending in .0; its control
            // is made visible through the config.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Return Loss Level").SetUnit("dB").SetControlVisible(Visibility.Visible),_deviceparameters,"---");
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.41.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, module + field.DisplayName);
            _returnLossMonitor = new SNMPCommandField(field, SNMPObj);
            _fieldlist.Add(ReturnLossMonitor);
        }

        /// <summary>
        /// alarmlist is indexed by CenterAlarms constants, so it must be long enough for every
        /// index used here. Each flag maps to alarm level 2 when true and 0 when false; for example
        /// alarmlist[CenterAlarms.HTEMP] == true puts Temperature at level 2.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        { 
            Synt.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HSYNT] ? 2 : 0);
            Temperature.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HTEMP] ? 2 : 0);
            // The overdrive flag goes to OverdriveLevel and the over-power flag to ForwardPower;
            // OverdriveState keeps its own alarm converter.
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HOVERDRIVE] ? 2 : 0);
            ForwardPower.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HOVERPOWER] ? 2 : 0);
            Current.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HSAWCURRENT] ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HSUPPLYVOLTAGE] ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HPAMCURRENT] ? 2 : 0);
            LowPowerAlarmState.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HLOWPOWER] ? 2 : 0);
            // Only this call gives the polled-free power alarm field a value. It shows "LOW POWER"
            // while alarmlist[CenterAlarms.HLOWPOWER] is set and "OK" otherwise.
            LowPowerAlarmState.FieldObject.SetMomValue(alarmlist[CenterAlarms.HLOWPOWER] ? "LOW POWER" : "OK", false, false, true);
            Synt.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HSYNT] ? 2 : 0);
        }

        /// <summary>
        /// Any field whose IsAlarm is non-zero marks the block as failed. The loop runs over every
        /// field without stopping early, and reads alarms before ISModuleDisabled can clear the
        /// fields.
        /// </summary>
        public override bool IsBlockError()
        {
            bool iserror = false;

            foreach (SNMPCommandField f in _fieldlist)
            {
                if (f.FieldObject.IsAlarm != 0)
                {
                    iserror = true;
                }
            }
            // The non-short-circuit | means ISModuleDisabled runs on every call even when an alarm
            // was already found, so its clearing of fields and its ModuleEnabled update happen
            // each time. The block counts as failed when the module is disconnected even if no
            // field is in alarm.
            return iserror | ISModuleDisabled();
        }

        /// <summary>
        /// True when any of the six settable fields Gain, ALC, OverdriveProt, Freq, LowPowerAlarm
        /// and LowPowerAlarmLevel has a MomDisplayText that differs from its MomText.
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
        /// Refreshes the connection field first so the check reads a current value. The comparison
        /// ignores case, so "Connected" passes, while "Disconnected" becomes "DISCONNECTED", fails,
        /// and the module counts as disabled.
        /// </summary>
        public bool ISModuleDisabled()
        {
            
            ModuleConnected.SyncValues(true, false);
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                // Clears every field except the one with ID "MCONN", so the connection state stays
                // visible while all other readings are blanked.
                foreach (SNMPCommandField field in FieldList)
                {
                    if (field.FieldObject.ID != "MCONN")
                    {
                        field.FieldObject.ClearField();
                    }
                    
                }
                // ModuleEnabled is the only place the enabled state is kept, and it follows the
                // result of this check each time it runs.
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
        /// When true, the Gain, ALC and OverdriveProt controls are disabled; false turns them back
        /// on. Frequency and the alarm settings are not affected.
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
        /// Flattens the fields into one list of SNMP objects: each field gives its main object,
        /// then its Ini and Fac objects when present. Gain gives three entries and Temperature
        /// gives one, so settable fields take three slots.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                list.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null)
                {
                    list.Add(f.SNMPObjectIni);
                }
                if (f.SNMPObjectFac != null)
                {
                    list.Add(f.SNMPObjectFac);
                }
            }
            return list;
        }

        /// <summary>
        /// Calls SyncValues on each field in list order with the same two flags, and returns true
        /// whatever the individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh,forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// With onlyconfig set, lists just the main objects of the seven settable fields; otherwise
        /// it lists the main objects of twenty fields in InitFields order. Only the main object is
        /// used, never the Ini or Fac ones.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser,bool onlyconfig)
        {
            List<object> list = new List<object>();

            if (onlyconfig)
            {
                list.Add(Gain.SNMPObject);
                list.Add(ALC.SNMPObject);
                list.Add(OverdriveProt.SNMPObject);
                list.Add(Freq.SNMPObject);
                list.Add(LowPowerAlarm.SNMPObject);
                list.Add(LowPowerAlarmLevel.SNMPObject);
                list.Add(ReturnLoss.SNMPObject);
            }
            else
            {
                list.Add(ModuleConnected.SNMPObject);
                list.Add(ModuleVersion.SNMPObject);
                list.Add(Synt.SNMPObject);
                list.Add(Temperature.SNMPObject);
                list.Add(OverdriveState.SNMPObject);
                list.Add(OverdriveLevel.SNMPObject);
                list.Add(ForwardPower.SNMPObject);
                list.Add(Current.SNMPObject);
                list.Add(SupplyVoltage.SNMPObject);
                list.Add(PAMState.SNMPObject);
                list.Add(ALCRegVolt.SNMPObject);
                list.Add(PAMCurrent.SNMPObject);
                list.Add(LowPowerAlarmState.SNMPObject);
                list.Add(Gain.SNMPObject);
                list.Add(ALC.SNMPObject);
                list.Add(OverdriveProt.SNMPObject);
                list.Add(Freq.SNMPObject);
                list.Add(LowPowerAlarm.SNMPObject);
                list.Add(LowPowerAlarmLevel.SNMPObject);
                list.Add(ReturnLoss.SNMPObject);
            }
            
            return list;
        }
    }
}
