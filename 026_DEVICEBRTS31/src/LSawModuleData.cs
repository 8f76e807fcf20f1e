using CommonHelpers;
using MelveTro;
using EllaNix;

using System;
using System.Collections.Generic;
using CommonDeviceModules.ParameterDecriptors;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using System.Windows;

namespace DEVICE_BRTS31
{
    public class LSawModuleData : DevParamBlock
    {
        #region PRIVATE FIELDS
        // No SNMP objects
        private CommandField _moduleenabled;
        // SNMP OBJECTS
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
        private SNMPCommandField _gainmin;
        private SNMPCommandField _gainmax;         
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _freq;
        private SNMPCommandField _muteen;
        private SNMPCommandField _mutelevel;
        private SNMPCommandField _mutespeed;
        #endregion //PRIVATE FIELDS

        #region CONSTRUCTOR
        /// <summary>
        /// deviceparameters is optional, but SyncData writes the gain limits through
        /// _deviceparameters.
        /// </summary>
        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null)
        : base(parameters, deviceparameters)
        {
            // All fields exist only after this call. The properties below return null until then.
            InitFields(parameters);
        }
        #endregion //CONSTRUCTOR

        #region PUBLIC SECTION
        #region PUBLIC PROPERTIES

        //NO SNMP OBJECTS
        public CommandField ModuleEnabled
        {
            get { return _moduleenabled; }
        }
        //SNMP OBJECTS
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

        public SNMPCommandField GainMin
        {
            get { return _gainmin; }
        }
        public SNMPCommandField GainMax
        {
            get { return _gainmax; }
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
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Pushes the new index to every field's FieldObject before the base class applies it to
        /// the block.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Skips the fields when _fieldlist has not been built yet.
            if (_fieldlist != null)
            {
                // Each entry is cast to SNMPCommandField, which holds because InitFields only adds
                // that type.
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }

            base.ChangeDisplayIndex(newindex);
        }

        #endregion //PUBLIC METHODS
        #endregion // PUBLIC SECTION
        #region PROTECTED SECTION
        #region PROTECTED METHODS

        /// <summary>
        /// Builds every field and adds it to _fieldlist right after creating it. That order is the
        /// order SyncData, IsBlockError and GetSNMPFields walk the fields. cf and the snmpfield
        /// variables are reused, so each one is reassigned before every new SNMPCommandField.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prepended to each display name to form the SNMP field name. Example: "Temperature"
            // becomes "Uplink Temperature".
            string prefix = "Uplink ";
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField cf = null;
            SNMPChannel.SNMPField snmpfield = null;
            SNMPChannel.SNMPField snmpfield2 = null;
            SNMPChannel.SNMPField snmpfield3 = null;


            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // ModuleEnabled has no SNMP object and is never added to _fieldlist. So SyncData,
            // GetSNMPFields and IsBlockError never touch it, and only ISModuleDisabled changes it.
            _moduleenabled = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            //Module CONNECTED
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Connected")
                .SetID("MCONN")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InConnectedConverter))
                .SetFieldAlarmConverter(new FieldAlarmConverter(TetraDigitOffAirParameterBase.OnOffAlarmConverter)), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.1.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            // The ID "MCONN" must match the check in ISModuleDisabled that keeps this field from
            // being cleared.
            _moduleconnected = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(ModuleConnected);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Version"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _moduleversion = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(ModuleVersion);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Synthesizer")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InLockUnlockConverter)), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.5.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _synt = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(Synt);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Temperature")
                .SetUnit("°C"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.6.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _temperature = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(Temperature);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Overdrive State")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InOverdriveConverter))
                .SetFieldAlarmConverter(new FieldAlarmConverter(TetraDigitOffAirParameterBase.OverdriveAlarmConverter)), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.8.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _overdrivestate = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(OverdriveState);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Overdrive Level")
                .SetUnit("dB"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.9.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _overdrivelevel = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(OverdriveLevel);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Forward Power")
                .SetUnit("dBm"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.10.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _forwardpower = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(ForwardPower);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Module Current")
                .SetUnit("A"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.13.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _current = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(Current);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Supply Voltage")
                .SetUnit("V"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.14.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _supplyvoltage = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(SupplyVoltage);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Module State")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InPamConverter))
                .SetFieldAlarmConverter(new FieldAlarmConverter(TetraDigitOffAirParameterBase.PamAlarmConverter)), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.15.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _pamstate = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(PAMState);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("ALC Reg. Voltage")
                .SetUnit("V"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _alcregvolt = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(ALCRegVolt);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("PAM Current")
                .SetUnit("A"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.25.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _pamcurrent = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(PAMCurrent);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Mute State")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InActiveConverter))
                .SetFieldAlarmConverter(new FieldAlarmConverter(TetraDigitOffAirParameterBase.ActiveAlarmConverter))
                .SetControlVisible(Visibility.Visible), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.18.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            // This is the only read-only field with its control made visible.
            _mutestate = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(MuteState);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Gain Min")
                .SetUnit("dB"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.11.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            // Read as Integer32; SyncData passes its text on as the Gain edit minimum.
            _gainmin = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(GainMin);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Gain Max")
                .SetUnit("dB"), _deviceparameters);
            // SNMP Field
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.12.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            // Read as Integer32; SyncData passes its text on as the Gain edit maximum.
            _gainmax = new SNMPCommandField(cf, snmpfield);
            // Save field to List
            _fieldlist.Add(GainMax);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Gain")
                .SetUnit("dB")
                .SetID("GAINUP"), _deviceparameters);
            // SNMP Fields
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.8.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield2 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.9.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield3 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.10.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            // The writable fields take three SNMP objects. The plain ones take one.
            _gain = new SNMPCommandField(cf, snmpfield, snmpfield2, snmpfield3);
            // Save field to List
            _fieldlist.Add(Gain);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("ALC Level")
                .SetUnit("dBm")
                .SetID("ALC")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.TruncConverter)), _deviceparameters);
            // SNMP Fields
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            snmpfield2 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            snmpfield3 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.4.1", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _alc = new SNMPCommandField(cf, snmpfield, snmpfield2, snmpfield3);
            // Save field to List
            _fieldlist.Add(ALC);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Overdrive Prot.")
                .SetID("OVERP")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)), _deviceparameters);
            // SNMP Fields
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield2 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield3 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            _overdriveprot = new SNMPCommandField(cf, snmpfield, snmpfield2, snmpfield3);
            // Save field to List
            _fieldlist.Add(OverdriveProt);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Frequency ")
                .SetID("FREQUP")
                .SetUnit("MHz"), _deviceparameters);
            // SNMP Fields
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield2 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield3 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            _freq = new SNMPCommandField(cf, snmpfield, snmpfield2, snmpfield3);
            // Save field to List
            _fieldlist.Add(Freq);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Mute")
                .SetID("MUTE")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)), _deviceparameters);
            // SNMP Fields
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield2 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield3 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            _muteen = new SNMPCommandField(cf, snmpfield, snmpfield2, snmpfield3);
            // Save field to List
            _fieldlist.Add(MuteEn);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Mute Level")
                .SetID("MUTEL")
                .SetUnit("dBm")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.TruncConverter)), _deviceparameters);
            // SNMP Fields
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.5.1", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            snmpfield2 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.6.1", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            snmpfield3 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.7.1", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, prefix + cf.DisplayName);
            _mutelevel = new SNMPCommandField(cf, snmpfield, snmpfield2, snmpfield3);
            // Save field to List
            _fieldlist.Add(MuteLevel);
            // Command Field
            cf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Mute Time")
                .SetID("MUTES")
                .SetUnit("(s)"), _deviceparameters);
            // SNMP Fields
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.8.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield2 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.9.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            snmpfield3 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.10.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, prefix + cf.DisplayName);
            _mutespeed = new SNMPCommandField(cf, snmpfield, snmpfield2, snmpfield3);
            // Save field to List
            _fieldlist.Add(MuteSpeed);
        }

        /// <summary>
        /// Sets alarm levels only for the fields below. Overdrive state, module state and mute
        /// state get no level here.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // alarmlist is read by position up to index 26, so it needs at least 27 entries or the
            // List indexer throws. A set flag gives alarm level 2 and a clear flag gives 0.
            Synt.FieldObject.SetAlarmLevel(alarmlist[24] ? 2 : 0);
            Temperature.FieldObject.SetAlarmLevel(alarmlist[22] ? 2 : 0);
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[26] ? 2 : 0);
            // Forward power alarm is always reset to 0, whatever alarmlist holds.
            ForwardPower.FieldObject.SetAlarmLevel(0);
            Current.FieldObject.SetAlarmLevel(alarmlist[12] ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[10] ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[14] ? 2 : 0);
            Synt.FieldObject.SetAlarmLevel(alarmlist[24] ? 2 : 0);
        }

        /// <summary>
        /// Has side effects: it syncs the connection field and, when disconnected, clears every
        /// other field and marks ModuleEnabled with alarm level 2. IsBlockError calls it, so
        /// checking for errors can also change the displayed state.
        /// </summary>
        public bool ISModuleDisabled()
        {
            // Syncs with autorefresh on and forcerefresh off, the same flags as SyncData's
            // defaults.
            ModuleConnected.SyncValues(true, false);
            // The comparison ignores case. Any other text, including an empty one, counts as
            // disconnected.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                foreach (SNMPCommandField field in FieldList)
                {
                    // The connection field is skipped by its ID "MCONN" so it keeps showing why
                    // the block is down. Renaming that ID in InitFields would clear it too.
                    if (field.FieldObject.ID != "MCONN")
                    {
                        field.FieldObject.ClearField();
                    }
                }
                // The disconnected state lives in ModuleEnabled: disabled with alarm level 2,
                // reset to enabled and 0 on the next connected check.
                ModuleEnabled.IsEnabled = false;
                ModuleEnabled.SetAlarmLevel(2);
                return true;
            }
            else
            {
                ModuleEnabled.IsEnabled = true;
                ModuleEnabled.SetAlarmLevel(0);
                return false;
            }
        }

        /// <summary>
        /// true makes Gain, ALC and OverdriveProt read-only; false makes them editable again.
        /// Frequency and the mute settings stay editable either way.
        /// </summary>
        public void SetAdaptiveGain(bool adapstate)
        {
            if(adapstate)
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
        /// Per field, the primary object always comes first, then the Ini and Fac objects when they
        /// are non-null. A block where every field has all three yields three entries per field.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfieldlist = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                snmpfieldlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    snmpfieldlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    snmpfieldlist.Add(field.SNMPObjectFac);
            }
            return snmpfieldlist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Each field syncs with the same autorefresh and forcerefresh flags given to this
            // call.
            foreach (SNMPCommandField field in FieldList)
                field.SyncValues(autorefresh, forcerefresh);

            // Runs after the loop, so the limits come from the GainMin and GainMax values read in
            // this pass. The "GAINUP" key must match the ID given to the Gain field in InitFields,
            // or the limits land on no field.
            _deviceparameters.SetValue("GAINUP", "EDITPARAMETER", "MIN", _gainmin.FieldObject.MomText);
            _deviceparameters.SetValue("GAINUP", "EDITPARAMETER", "MAX", _gainmax.FieldObject.MomText);
            // Always returns true, whatever the individual field syncs did.
            return true;
        }

        /// <summary>
        /// Reports an error if any field has a nonzero alarm level or the module is found
        /// disconnected.
        /// </summary>
        public override bool IsBlockError()
        {
            bool error = false;
            // Check if some field has error
            foreach (SNMPCommandField field in _fieldlist)
            {
                // The loop does not stop at the first alarm; every field is still checked.
                if (field.FieldObject.IsAlarm != 0)
                {
                    error = true;
                }
            }
            // Check if there is communication error
            error = error || ISModuleDisabled();
            return error;
        }

        /// <summary>
        /// Compares the shown text with the device text for the seven writable fields, the same
        /// seven GetFieldConfig returns with onlyconfig. A writable field added to one list should
        /// be added to the other.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return (Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText
                || ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText
                || OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText
                || Freq.FieldObject.MomDisplayText != Freq.FieldObject.MomText
                || MuteEn.FieldObject.MomDisplayText != MuteEn.FieldObject.MomText
                || MuteLevel.FieldObject.MomDisplayText != MuteLevel.FieldObject.MomText
                || MuteSpeed.FieldObject.MomDisplayText != MuteSpeed.FieldObject.MomText
                );
        }

        /// <summary>
        /// With onlyconfig, returns only the seven writable fields. Otherwise it returns 20 fields,
        /// everything in the block except GainMin and GainMax. Each field contributes only its
        /// primary SNMP object; the extra objects are never included here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<Object> returnlist = new List<Object>();

            if (onlyconfig)
            {
                returnlist.Add(Gain.SNMPObject);
                returnlist.Add(ALC.SNMPObject);
                returnlist.Add(OverdriveProt.SNMPObject);
                returnlist.Add(Freq.SNMPObject);
                returnlist.Add(MuteEn.SNMPObject);
                returnlist.Add(MuteLevel.SNMPObject);
                returnlist.Add(MuteSpeed.SNMPObject);
            }
            else
            {
                returnlist.Add(ModuleConnected.SNMPObject);
                returnlist.Add(ModuleVersion.SNMPObject);
                returnlist.Add(Synt.SNMPObject);
                returnlist.Add(Temperature.SNMPObject);
                returnlist.Add(OverdriveState.SNMPObject);
                returnlist.Add(OverdriveLevel.SNMPObject);
                returnlist.Add(ForwardPower.SNMPObject);
                returnlist.Add(Current.SNMPObject);
                returnlist.Add(SupplyVoltage.SNMPObject);
                returnlist.Add(PAMState.SNMPObject);
                returnlist.Add(ALCRegVolt.SNMPObject);
                returnlist.Add(PAMCurrent.SNMPObject);
                returnlist.Add(MuteState.SNMPObject);
                returnlist.Add(Gain.SNMPObject);
                returnlist.Add(ALC.SNMPObject);
                returnlist.Add(OverdriveProt.SNMPObject);
                returnlist.Add(Freq.SNMPObject);
                returnlist.Add(MuteEn.SNMPObject);
                returnlist.Add(MuteLevel.SNMPObject);
                returnlist.Add(MuteSpeed.SNMPObject);
            }
            return returnlist;
        }

        /// <summary>
        /// The primary object is always included. The flags only filter the Ini and Fac objects.
        /// With both flags true, the list matches the parameterless overload.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfieldlist = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                snmpfieldlist.Add(field.SNMPObject);
                // Both sides of & are evaluated, and the object is added only when it is non-null
                // and IsIni is true.
                if (field.SNMPObjectIni != null & IsIni)
                    snmpfieldlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null & IsFactory)
                    snmpfieldlist.Add(field.SNMPObjectFac);
            }
            return snmpfieldlist;
        }
        #endregion //PROTECTED METHODS
        #endregion // PROTECTED SECTION
    }
}
