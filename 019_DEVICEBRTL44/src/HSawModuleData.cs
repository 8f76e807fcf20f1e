/*
 * Builds and manages the monitored and editable parameters of one downlink module, where each
 * parameter is a CommandField paired with the SNMP objects that read or write it. The constructor
 * calls InitFields, which fills _fieldlist and the backing fields. Every other method relies on
 * that list, either to poll values (SyncData), to hand SNMP objects to a caller (GetSNMPFields,
 * GetFieldConfig) or to judge module health. Alarm levels arrive from outside as a bool list in
 * RefreshAlarms. IsBlockError folds field alarms together with the connection check in
 * ISModuleDisabled, which blanks the other fields when the module reports anything other than
 * "CONNECTED".
 */
using System;
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using MelveTro;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using System.Windows;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Holds one SNMP-backed CommandField per module parameter and exposes them both as typed
    /// properties and through the shared _fieldlist.
    /// </summary>
    public class HSawModuleData : DevParamBlock
    {

        /// <summary>
        /// Summary state of the module. It is not SNMP-backed and is never added to _fieldlist, so
        /// syncing and display-index changes pass it by. Its enabled flag and alarm level are set
        /// only by ISModuleDisabled.
        /// </summary>
        private CommandField _moduleenabled;

        /// <summary>
        /// Read-only status fields, each polled through a single SNMP object.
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
        /// The only field built without an SNMP object. RefreshAlarms sets both its text and its
        /// alarm level from alarm flag 9.
        /// </summary>
        private SNMPCommandField _lowpoweralarmstate;

        private SNMPCommandField _gainmin;
        private SNMPCommandField _gainmax;
        /// <summary>
        /// Gain, _alc, _overdriveprot and _freq are the four writable fields. Each carries extra
        /// "ini" and "fact" SNMP objects besides its main one.
        /// </summary>
        private SNMPCommandField _gain;

        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _freq;

        #region Properties

        /// <summary>
        /// InitFields must run here, before anything else touches the fields, because every other
        /// member dereferences _fieldlist or the backing fields.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public CommandField ModuleEnabled
        { get { return _moduleenabled; } }

        public SNMPCommandField ModuleConnected
        { get { return _moduleconnected; } }

        public SNMPCommandField ModuleVersion
        { get { return _moduleversion; } }

        public SNMPCommandField Synt
        { get { return _synt; } }

        public SNMPCommandField Temperature
        { get { return _temperature; } }

        public SNMPCommandField OverdriveState
        { get { return _overdrivestate; } }

        public SNMPCommandField OverdriveLevel
        { get { return _overdrivelevel; } }

        public SNMPCommandField ForwardPower
        { get { return _forwardpower; } }

        public SNMPCommandField Current
        { get { return _current; } }

        public SNMPCommandField SupplyVoltage
        { get { return _supplyvoltage; } }

        public SNMPCommandField PAMState
        { get { return _pamstate; } }

        public SNMPCommandField ALCRegVolt
        { get { return _alcregvolt; } }

        public SNMPCommandField PAMCurrent
        { get { return _pamcurrent; } }

        public SNMPCommandField LowPowerAlarmState
        { get { return _lowpoweralarmstate; } }

        public SNMPCommandField GainMin
        { get { return _gainmin; } }

        public SNMPCommandField GainMax
        { get { return _gainmax; } }

        public SNMPCommandField Gain
        { get { return _gain; } }

        public SNMPCommandField ALC
        { get { return _alc; } }

        public SNMPCommandField OverdriveProt
        { get { return _overdriveprot; } }

        public SNMPCommandField Freq
        { get { return _freq; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the same display index on every field in _fieldlist. It does nothing if the list
        /// has not been built yet, and it does not reach ModuleEnabled, which is outside the list.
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
        /// Creates all 19 listed fields in a fixed order, and that order is the order later used by
        /// GetFields and GetSNMPFields. Each field follows the same pattern: a CommandField
        /// configured with name, unit, optional ID and converters, then an SNMPField with its OID,
        /// SNMP type, the root config built from actparameters, and a label.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prefix for each SNMP object's label. For example, the temperature object gets the
            // label "Downlink Temperature".
            string RepeaterType = "Downlink ";

            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig rootoid;
            CommandField field;
            // The ini/fact variables stay null until the Gain block. They are passed to the
            // constructor only by the four writable fields, so earlier fields get just the main
            // object.
            SNMPChannel.SNMPField snmpObject, snmpObjectini = null, snmpObjectfact = null;
            //habilitado del módulo
            rootoid = SNMPConfig.GetConfig(actparameters);

            // Empty placeholder, with "---" as its default text.
            _moduleenabled = new CommandField("", "", "", "", null, "---", System.Windows.Visibility.Visible);

            // The ID "MCONN" is what ISModuleDisabled checks so that it does not clear the
            // connection field itself.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Connected").SetID("MCONN").SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InConnectedConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(TetraDigitOffAirParameterBase.OnOffAlarmConverter)), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.1.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _moduleconnected = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(ModuleConnected);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _moduleversion = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(ModuleVersion);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer").SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InLockUnlockConverter)), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.5.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _synt = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(Synt);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.6.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _temperature = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(Temperature);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InOverdriveConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(TetraDigitOffAirParameterBase.OverdriveAlarmConverter)), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.8.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _overdrivestate = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(OverdriveState);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.9.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _overdrivelevel = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(OverdriveLevel);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.10.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _forwardpower = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(ForwardPower);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.13.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _current = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(Current);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.14.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _supplyvoltage = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(SupplyVoltage);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Module State").SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InPamConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(TetraDigitOffAirParameterBase.PamAlarmConverter)), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.15.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _pamstate = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(PAMState);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _alcregvolt = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(ALCRegVolt);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.25.0", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _pamcurrent = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(PAMCurrent);

            // No OID: the value of this field comes only from RefreshAlarms, never from an SNMP
            // poll.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm"), _deviceparameters, "---");
            snmpObject = null;
            _lowpoweralarmstate = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(LowPowerAlarmState);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Gain Min").SetUnit("dB"), _deviceparameters, "---");
            // GainMin and GainMax are polled as Integer32, and SyncData copies their current text
            // into the MIN and MAX edit limits of the "GAINDOWN" parameter.
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.11.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            _gainmin = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(GainMin);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Gain Max").SetUnit("dB"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.12.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            _gainmax = new SNMPCommandField(field, snmpObject);
            _fieldlist.Add(GainMax);

            // The ID "GAINDOWN" is the same key SyncData uses when it publishes the gain limits.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAINDOWN"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.8.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            snmpObjectini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.9.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            snmpObjectfact = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.10.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            // Main, ini and fact objects sit at sibling OID columns (8, 9 and 10 of the same table
            // row). The three trailing nulls fill the constructor's remaining optional slots.
            _gain = new SNMPCommandField(field, snmpObject, snmpObjectini, snmpObjectfact, null, null, null);
            _fieldlist.Add(Gain);

            // Unlike Gain, all three ALC objects use OctetString, and the displayed value goes
            // through TruncConverter.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALC").SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.TruncConverter)), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            snmpObjectini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            snmpObjectfact = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, rootoid, RepeaterType + field.DisplayName);
            _alc = new SNMPCommandField(field, snmpObject, snmpObjectini, snmpObjectfact, null, null, null);
            _fieldlist.Add(ALC);

            // The same converter is used for display and for sending, so values are mapped between
            // text and device form in both directions.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP").SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            snmpObjectini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            snmpObjectfact = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            _overdriveprot = new SNMPCommandField(field, snmpObject, snmpObjectini, snmpObjectfact, null, null, null);
            _fieldlist.Add(OverdriveProt);

            // The display name carries a trailing space, so the SNMP label becomes "Downlink
            // Frequency ".
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency ").SetID("FREQDOWN").SetUnit("MHz"), _deviceparameters, "---");
            snmpObject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            snmpObjectini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            snmpObjectfact = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, rootoid, RepeaterType + field.DisplayName);
            _freq = new SNMPCommandField(field, snmpObject, snmpObjectini, snmpObjectfact, null, null, null);
            _fieldlist.Add(Freq);

        }

        /// <summary>
        /// Maps fixed positions of an externally supplied alarm list onto field alarm levels, using
        /// 2 for a set flag and 0 for a clear one. The list must have at least 28 entries, since
        /// index 27 is read.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {

            Synt.FieldObject.SetAlarmLevel(alarmlist[25] ? 2 : 0);
            Temperature.FieldObject.SetAlarmLevel(alarmlist[23] ? 2 : 0);
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[27] ? 2 : 0);
            ForwardPower.FieldObject.SetAlarmLevel(alarmlist[19] ? 2 : 0);
            Current.FieldObject.SetAlarmLevel(alarmlist[13] ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[11] ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[15] ? 2 : 0);
            LowPowerAlarmState.FieldObject.SetAlarmLevel(alarmlist[9] ? 2 : 0);
            // Besides its alarm level, this field's displayed value is replaced here. For example,
            // alarmlist[9] == true gives level 2 and the text "LOW POWER", while false gives "OK".
            LowPowerAlarmState.FieldObject.SetMomValue(alarmlist[9] ? "LOW POWER" : "OK", false, false, true);
            Synt.FieldObject.SetAlarmLevel(alarmlist[25] ? 2 : 0);
        }

        /// <summary>
        /// Reports an error if any listed field has a non-zero alarm, or if the module is not
        /// connected.
        /// </summary>
        public override bool IsBlockError()
        {
            bool res = false;
            // The loop does not stop at the first alarm, so every field is checked, though the
            // result is the same either way.
            foreach (SNMPCommandField c in _fieldlist)
            {
                if (c.FieldObject.IsAlarm != 0)
                { res = true; }
            }

            // The alarm scan runs before this call on purpose, because ISModuleDisabled clears the
            // other fields when the module is not connected. The call also re-polls the connection
            // field as a side effect.
            res = res || ISModuleDisabled();

            return res;
        }

        /// <summary>
        /// Returns true if, for any of the four writable fields, MomDisplayText differs from
        /// MomText. The read-only fields are not compared.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool res = false;

            res = Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText || ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText || OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText || Freq.FieldObject.MomDisplayText != Freq.FieldObject.MomText;
            return res;
        }

        /// <summary>
        /// Re-reads the connection field first, so the answer reflects a fresh poll rather than the
        /// last SyncData.
        /// </summary>
        public bool ISModuleDisabled()
        {

            ModuleConnected.SyncValues(true, false);

            // The match ignores case. Any other text, including an empty string, counts as not
            // connected.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                // Clears every listed field except the connection field, so stale readings are not
                // shown while the module is away. The values come back on the next sync.
                foreach (SNMPCommandField field in FieldList)
                {
                    if (field.FieldObject.ID != "MCONN")
                        field.FieldObject.ClearField();
                }
                // Disconnected: the module summary is disabled and raised to alarm level 2.
                ModuleEnabled.IsEnabled = false;
                ModuleEnabled.SetAlarmLevel(2);
                return true;
            }

            // Connected: these lines undo the disconnected state, so a module that reconnects
            // recovers its summary state on the next check.
            ModuleEnabled.IsEnabled = true;
            ModuleEnabled.SetAlarmLevel(0);

            return false;
        }

        /// <summary>
        /// With adaptive gain on, editing of Gain, ALC and overdrive protection is disabled, and
        /// turning it off re-enables them. Frequency stays editable in both cases.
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
        /// Returns the list object held by the block, not a copy.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens every SNMP object in field order: the main object, then ini and fact where
        /// present. With the current setup that gives 19 main entries plus 4 ini and 4 fact
        /// entries, 27 in all.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> reslist = new List<object>();
            foreach (SNMPCommandField c in FieldList)
            {
                // The main object is added without a null check, so the entry for
                // LowPowerAlarmState is null.
                reslist.Add((object)c.SNMPObject);
                if (c.SNMPObjectIni != null)
                    reslist.Add((object)c.SNMPObjectIni);
                if (c.SNMPObjectFac != null)
                    reslist.Add((object)c.SNMPObjectFac);
            }
            return reslist;
        }

        /// <summary>
        /// Polls every listed field, then publishes the gain limits. The sync must come first so
        /// that the MIN/MAX values are the just-read GainMin/GainMax texts rather than the previous
        /// ones.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            { field.SyncValues(autorefresh, forcerefresh); }


            // Writes under the "GAINDOWN" key of the shared device parameters, the same ID given
            // to the Gain field, so the editor for gain picks up these bounds.
            _deviceparameters.SetValue("GAINDOWN", "EDITPARAMETER", "MIN", _gainmin.FieldObject.MomText);
            _deviceparameters.SetValue("GAINDOWN", "EDITPARAMETER", "MAX", _gainmax.FieldObject.MomText);

            return true;
        }

        /// <summary>
        /// Returns main SNMP objects only, never ini or fact. With onlyconfig set, the list holds
        /// the four writable fields. Otherwise it holds 17 fields in declaration order, leaving out
        /// GainMin and GainMax.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> reslist = new List<object>();

            if (onlyconfig)
            {
                reslist.Add(Gain.SNMPObject);
                reslist.Add(ALC.SNMPObject);
                reslist.Add(OverdriveProt.SNMPObject);
                reslist.Add(Freq.SNMPObject);
            }
            else
            {
                reslist.Add(ModuleConnected.SNMPObject);
                reslist.Add(ModuleVersion.SNMPObject);
                reslist.Add(Synt.SNMPObject);
                reslist.Add(Temperature.SNMPObject);
                reslist.Add(OverdriveState.SNMPObject);
                reslist.Add(OverdriveLevel.SNMPObject);
                reslist.Add(ForwardPower.SNMPObject);
                reslist.Add(Current.SNMPObject);
                reslist.Add(SupplyVoltage.SNMPObject);
                reslist.Add(PAMState.SNMPObject);
                reslist.Add(ALCRegVolt.SNMPObject);
                reslist.Add(PAMCurrent.SNMPObject);
                reslist.Add(LowPowerAlarmState.SNMPObject);
                reslist.Add(Gain.SNMPObject);
                reslist.Add(ALC.SNMPObject);
                reslist.Add(OverdriveProt.SNMPObject);
                reslist.Add(Freq.SNMPObject);
            }

            return reslist;
        }

        /// <summary>
        /// Like the parameterless overload, but ini and fact objects are included only when their
        /// flag is set. For example, IsIni = true and IsFactory = false gives 19 main entries plus
        /// 4 ini entries, 23 in all.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> reslist = new List<object>();
            foreach (SNMPCommandField c in FieldList)
            {
                reslist.Add((object)c.SNMPObject);
                // The non-short-circuit & evaluates both bool operands, which gives the same
                // result as && here because neither side has side effects.
                if ((c.SNMPObjectIni != null) & IsIni)
                    reslist.Add((object)c.SNMPObjectIni);
                if ((c.SNMPObjectFac != null) & IsFactory)
                    reslist.Add((object)c.SNMPObjectFac);
            }
            return reslist;
        }
        #endregion
    }
}
