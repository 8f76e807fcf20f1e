/*
 * Wraps one downlink amplifier module, which is read and configured over SNMP, as a parameter
 * block of display fields. The constructor calls InitFields, which pairs each display CommandField
 * with one or three SNMP objects and puts them in _fieldlist in a fixed order. The other methods
 * then work over that list: SyncData pulls values, RefreshAlarms and IsBlockError set and read
 * alarm levels, and GetSNMPFields and GetFieldConfig hand out the SNMP objects. ISModuleDisabled
 * checks the Connected reading first, and it blanks every other field when the module reads as not
 * connected.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_DDAS
{
    public class HSawModuleData : DevParamBlock
    {
        #region PI Fields

        /// <summary>
        /// Status placeholder that is never added to _fieldlist. So list-wide loops such as
        /// ChangeDisplayIndex, IsBlockError and SyncData skip it. ISModuleDisabled alone sets its
        /// enabled state and alarm level.
        /// </summary>
        CommandField _moduleenabled;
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
        /// Built with no SNMP object, so polling does not fill it. RefreshAlarms writes both its
        /// text and its alarm level from the alarm list.
        /// </summary>
        private SNMPCommandField _lowpoweralarmstate;
        #endregion

        #region Conf Fields

        /// <summary>
        /// Settings fields. Gain, ALC, OverdriveProt, Freq, LowPowerAlarm and LowPowerAlarmLevel
        /// each carry a current, an ini and a fac SNMP object. GainMin and GainMax carry only one.
        /// </summary>
        private SNMPCommandField _gainmin;
        private SNMPCommandField _gainmax;
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _lowpoweralarm;
        private SNMPCommandField _lowpoweralarmlevel;
        private SNMPCommandField _freq;

        #endregion

        #region Properties

        /// <summary>
        /// Read-only accessors over the fields that InitFields assigns. They return null until
        /// InitFields has run.
        /// </summary>
        public CommandField ModuleEnabled
        {
            get
            {
                return _moduleenabled;
            }
        }

        public SNMPCommandField ModuleConnected
        {
            get
            {
                return _moduleconnected;
            }
        }

        public SNMPCommandField ModuleVersion
        {
            get
            {
                return _moduleversion;
            }
        }

        public SNMPCommandField Synt
        {
            get
            {
                return _synt;
            }
        }

        public SNMPCommandField Temperature
        {
            get
            {
                return _temperature;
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
                return _overdrivelevel;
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

        public SNMPCommandField SupplyVoltage
        {
            get
            {
                return _supplyvoltage;
            }
        }

        public SNMPCommandField PAMState
        {
            get
            {
                return _pamstate;
            }
        }

        public SNMPCommandField ALCRegVolt
        {
            get
            {
                return _alcregvolt;
            }
        }

        public SNMPCommandField PAMCurrent
        {
            get
            {
                return _pamcurrent;
            }
        }

        public SNMPCommandField LowPowerAlarmState
        {
            get
            {
                return _lowpoweralarmstate;
            }
        }

        public SNMPCommandField GainMin
        {
            get
            {
                return _gainmin;
            }
        }

        public SNMPCommandField GainMax
        {
            get
            {
                return _gainmax;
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

        public SNMPCommandField LowPowerAlarm
        {
            get
            {
                return _lowpoweralarm;
            }
        }

        public SNMPCommandField LowPowerAlarmLevel
        {
            get
            {
                return _lowpoweralarmlevel;
            }
        }

        public SNMPCommandField Freq
        {
            get
            {
                return _freq;
            }
        }

        #endregion

        /// <summary>
        /// The base constructor runs first, so _deviceparameters is already set by the time
        /// InitFields passes it to each CommandField.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        /// <summary>
        /// Sets the same DisplayIndex on every field in _fieldlist. The list is null before
        /// InitFields, hence the guard. ModuleEnabled is not in the list and keeps its own index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField c in _fieldlist)
                {
                    c.FieldObject.DisplayIndex = newindex;
                }
            }

        }

        /// <summary>
        /// Rebuilds _fieldlist from scratch, so calling it again replaces every field object. The
        /// order of the Add calls is the order that GetFields, GetSNMPFields, SyncData and
        /// IsBlockError walk.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Goes in front of the display name only in the SNMP object's name, for example
            // "Downlink Temperature". The CommandField's own DisplayName stays "Temperature".
            string prefix = "Downlink ";
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig _config = null;
            CommandField _cfield = null;
            SNMPChannel.SNMPField cmdobj, cmdobj_ini, cmdobj_fac;

            // One config is read from the constructor parameters and shared by every SNMP object
            // in this block.
            _config = SNMPConfig.GetConfig(actparameters);

            #region PI Fields

            _moduleenabled = new CommandField("", "", "", "", null, "---");
            
            // The ID "MCONN" is the one ISModuleDisabled looks for, so it can leave this field
            // intact while it clears all the others.
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Connected").SetID("MCONN")
                .SetFieldValueConverter(DDASParameters.InConnectedConverter)
                .SetFieldAlarmConverter(DDASParameters.OnOffAlarmConverter), _deviceparameters,"---");
            // cmdobj is reused for each field. Every field gets a new SNMPField just before its
            // SNMPCommandField is built, so no two fields share an SNMP object.
            cmdobj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.1.0", 4, _config, prefix + _cfield.DisplayName);
            _moduleconnected = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(ModuleConnected);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.2.0", 4, _config, prefix + _cfield.DisplayName);
            _moduleversion = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(ModuleVersion);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer")
                .SetFieldValueConverter(DDASParameters.InLockUnlockConverter), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.5.0", 4, _config, prefix + _cfield.DisplayName);
            _synt = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(Synt);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.6.0", 4, _config, prefix + _cfield.DisplayName);
            _temperature = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(Temperature);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State")
                .SetFieldValueConverter(DDASParameters.InOverdriveConverter)
                .SetFieldAlarmConverter(DDASParameters.OverdriveAlarmConverter), _deviceparameters, "---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.8.0", 4, _config, prefix + _cfield.DisplayName);
            _overdrivestate = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(OverdriveState);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB"), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.9.0", 4, _config, prefix + _cfield.DisplayName);
            _overdrivelevel = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(OverdriveLevel);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm"), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.10.0", 4, _config, prefix + _cfield.DisplayName);
            _forwardpower = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(ForwardPower);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A"), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.13.0", 4, _config, prefix + _cfield.DisplayName);
            _current = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(Current);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V"), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.14.0", 4, _config, prefix + _cfield.DisplayName);
            _supplyvoltage = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(SupplyVoltage);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Module State")
                .SetFieldValueConverter(DDASParameters.InPamConverter)
                .SetFieldAlarmConverter(DDASParameters.PamAlarmConverter), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.15.0", 4, _config, prefix + _cfield.DisplayName);
            _pamstate = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(PAMState);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V"), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.20.0", 4, _config, prefix + _cfield.DisplayName);
            _alcregvolt = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(ALCRegVolt);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"), _deviceparameters,"---");
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.25.0", 4, _config, prefix + _cfield.DisplayName);
            _pamcurrent = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(PAMCurrent);

            #endregion

            #region Conf fields

            // cmdobj is set to null here so this field has no main SNMP object. Without this line
            // it would take over the PAM Current object built just above.
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm"), _deviceparameters, "---");
            cmdobj = null;
            _lowpoweralarmstate = new SNMPCommandField(_cfield, cmdobj);
            _fieldlist.Add(LowPowerAlarmState);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Gain Min").SetUnit("dB"), _deviceparameters,"---");
            // A single SNMP object is used here, with no ini or fac pair. SyncData later copies
            // this field's value into the device parameters as the downlink gain minimum.
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.11.1", 2, _config, prefix + _cfield.DisplayName);
            _gainmin = new SNMPCommandField(_cfield, cmdobj);            
            _fieldlist.Add(GainMin);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Gain Max").SetUnit("dB"), _deviceparameters,"---");
            // Read like Gain Min, and copied by SyncData as the downlink gain maximum.
            cmdobj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.12.1", 2, _config, prefix + _cfield.DisplayName);
            _gainmax = new SNMPCommandField(_cfield, cmdobj);            
            _fieldlist.Add(GainMax);

            // The three objects differ only in the next-to-last arc: 8.1 for the main value, 9.1
            // for ini and 10.1 for fac. SNMPCommandField gets them in that order.
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"), _deviceparameters,"---");            
            cmdobj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.8.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.9.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.10.1", 2, _config, prefix + _cfield.DisplayName);
            _gain = new SNMPCommandField(_cfield, cmdobj, cmdobj_ini, cmdobj_fac);
            _fieldlist.Add(Gain);

            // TruncConverter is applied to the displayed value only. No send converter is set, so
            // values go out unconverted.
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALC")
                .SetFieldValueConverter(DDASParameters.TruncConverter),
                _deviceparameters, "---");
            cmdobj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.2.1", 4, _config, prefix + _cfield.DisplayName);
            cmdobj_ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.3.1", 4, _config, prefix + _cfield.DisplayName);
            cmdobj_fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.4.1", 4, _config, prefix + _cfield.DisplayName);
            _alc = new SNMPCommandField(_cfield, cmdobj, cmdobj_ini, cmdobj_fac);
            _fieldlist.Add(ALC);

            // The same InEnabledDisabledConverter is used for both the displayed value and the
            // value sent. Reading and writing therefore go through one mapping.
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP")
                .SetFieldValueConverter(DDASParameters.InEnabledDisabledConverter)
                .SetSendValueConverter(DDASParameters.InEnabledDisabledConverter), _deviceparameters, "---");
            cmdobj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.2.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.3.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.4.1", 2, _config, prefix + _cfield.DisplayName);
            _overdriveprot = new SNMPCommandField(_cfield, cmdobj, cmdobj_ini, cmdobj_fac);
            _fieldlist.Add(OverdriveProt);

            // The trailing space in the display name carries through to the SNMP object name as
            // "Downlink Frequency ".
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency ").SetID("FREQDOWN").SetUnit("MHz"), _deviceparameters, "---");
            cmdobj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.2.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.3.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.4.1", 2, _config, prefix + _cfield.DisplayName);
            _freq = new SNMPCommandField(_cfield, cmdobj, cmdobj_ini, cmdobj_fac);
            _fieldlist.Add(Freq);

            // Its display text differs from the status field "Pwr Alarm" by one trailing space.
            // This field has its own ID, "LPOW", and three SNMP objects.
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm ").SetID("LPOW")
                .SetFieldValueConverter(DDASParameters.InEnabledDisabledConverter)
                .SetSendValueConverter(DDASParameters.InEnabledDisabledConverter), _deviceparameters, "---");
            cmdobj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.2.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.3.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.4.1", 2, _config, prefix + _cfield.DisplayName);
            _lowpoweralarm = new SNMPCommandField(_cfield, cmdobj, cmdobj_ini, cmdobj_fac);
            _fieldlist.Add(LowPowerAlarm);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm Lvl ").SetID("LPOWL").SetUnit("dBm"), _deviceparameters, "---");
            cmdobj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.2.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_ini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.3.1", 2, _config, prefix + _cfield.DisplayName);
            cmdobj_fac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.4.1", 2, _config, prefix + _cfield.DisplayName);
            _lowpoweralarmlevel = new SNMPCommandField(_cfield, cmdobj, cmdobj_ini, cmdobj_fac);
            _fieldlist.Add(LowPowerAlarmLevel);

            #endregion
        }
        #region Overrides

        /// <summary>
        /// Maps fixed positions in alarmlist to fields. true gives alarm level 2 and false gives 0.
        /// The list must have at least 28 entries, because index 27 is read and shorter lists
        /// throw. For example, alarmlist[9] == true sets LowPowerAlarmState to level 2 with the
        /// text "LOW POWER".
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            Synt.FieldObject.SetAlarmLevel(alarmlist[25] == true ? 2 : 0);
            Temperature.FieldObject.SetAlarmLevel(alarmlist[23] == true ? 2 : 0);
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[27] == true ? 2 : 0);
            ForwardPower.FieldObject.SetAlarmLevel(alarmlist[19] == true ? 2 : 0);
            Current.FieldObject.SetAlarmLevel(alarmlist[13] == true ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[11] == true ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[15] == true ? 2 : 0);
            LowPowerAlarmState.FieldObject.SetAlarmLevel(alarmlist[9] == true ? 2 : 0);
            // Index 9 drives both the level and the text shown, because this field has no SNMP
            // object to supply a value.
            LowPowerAlarmState.FieldObject.SetMomValue(alarmlist[9] == true ? "LOW POWER" : "OK",false);
            Synt.FieldObject.SetAlarmLevel(alarmlist[25] == true ? 2 : 0);
        }
        /// <summary>
        /// Walks the whole list without stopping early. Any field with a nonzero IsAlarm makes
        /// error true.
        /// </summary>
        public override bool IsBlockError()
        {
            bool error = false;
            foreach (SNMPCommandField c in _fieldlist)
            {
                if (c.FieldObject.IsAlarm != 0)
                {
                    error = true;
                }
            }
            // The non-short-circuit | means ISModuleDisabled runs on every call, even when a
            // field is in alarm. Its side effects always happen: clearing fields and setting
            // ModuleEnabled. The result is true when some field is in alarm or the module
            // reads as disconnected.
            return error | ISModuleDisabled();
        }

        /// <summary>
        /// Compares MomDisplayText with MomText for the six settings fields only. The || stops at
        /// the first field that differs, and the result is true if any of them differs. Status
        /// fields are never checked.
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
        /// Called from IsBlockError on every call, so the connection check and its side effects
        /// happen each time the block's error state is asked for.
        /// </summary>
        public bool ISModuleDisabled()
        {
            // Syncs the Connected field right before reading it, so the check uses a fresh reading
            // rather than the last polled one.
            ModuleConnected.SyncValues();
            // ToUpper makes the match case-insensitive: "Connected" or "connected" both count as
            // connected. Any other text, including empty, takes the disabled branch.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                // Clears every field except the one with ID "MCONN". The connection state stays
                // visible, and stale readings from the module are blanked.
                foreach (SNMPCommandField c in this.FieldList)
                {
                    if (c.FieldObject.ID != "MCONN") c.FieldObject.ClearField();                    
                }
                // ModuleEnabled is updated only here, in both branches: disabled with level 2 when
                // not connected, enabled with level 0 otherwise.
                ModuleEnabled.IsEnabled = false;
                ModuleEnabled.SetAlarmLevel(2);
                return true;
            }
            ModuleEnabled.IsEnabled = true;
            ModuleEnabled.SetAlarmLevel(0);
            return false;

        }

        /// <summary>
        /// true locks Gain, ALC and OverdriveProt against editing, and false unlocks them. Freq and
        /// the low-power alarm settings are not changed either way.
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

        /// <summary>
        /// Returns the base class's FieldList, which every other method here also walks.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field's SNMP objects into one list. The main object is always added, and
        /// the ini and fac objects only when they are non-null. For example, Gain adds three
        /// entries while Temperature adds one.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fieldobjs = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                fieldobjs.Add(field.SNMPObject);
                if (field.SNMPObjectIni!=null) fieldobjs.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac!=null) fieldobjs.Add(field.SNMPObjectFac);
            }
            return fieldobjs;
        }
        /// <summary>
        /// Syncs every field in list order and only then pushes the fresh Gain Min and Gain Max
        /// text into the device parameters under GAIN/DOWN. Reversing the two steps would push the
        /// previous values. Always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            _deviceparameters.SetValue("GAIN", "DOWN", "MIN", _gainmin.FieldObject.MomText);
            _deviceparameters.SetValue("GAIN", "DOWN", "MAX", _gainmax.FieldObject.MomText);
            return true;
        }

        /// <summary>
        /// Returns only each field's main SNMP object, never the ini or fac ones. onlyconfig gives
        /// the six settings objects. Otherwise it gives 19: the 13 status objects followed by the
        /// same six settings objects. Gain Min and Gain Max appear in neither list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser,bool onlyconfig)
        {
            List<object> configlist = new List<object>();
            if (onlyconfig)
            {
                configlist.Add(Gain.SNMPObject);
                configlist.Add(ALC.SNMPObject);
                configlist.Add(OverdriveProt.SNMPObject);
                configlist.Add(Freq.SNMPObject);
                configlist.Add(LowPowerAlarm.SNMPObject);
                configlist.Add(LowPowerAlarmLevel.SNMPObject);
            }
            else
            {
                configlist.Add(ModuleConnected.SNMPObject);
                configlist.Add(ModuleVersion.SNMPObject);
                configlist.Add(Synt.SNMPObject);
                configlist.Add(Temperature.SNMPObject);
                configlist.Add(OverdriveState.SNMPObject);
                configlist.Add(OverdriveLevel.SNMPObject);
                configlist.Add(ForwardPower.SNMPObject);
                configlist.Add(Current.SNMPObject);
                configlist.Add(SupplyVoltage.SNMPObject);
                configlist.Add(PAMState.SNMPObject);
                configlist.Add(ALCRegVolt.SNMPObject);
                configlist.Add(PAMCurrent.SNMPObject);
                // LowPowerAlarmState was built with a null main object, so this adds whatever its
                // SNMPObject holds in that state.
                configlist.Add(LowPowerAlarmState.SNMPObject);

                configlist.Add(Gain.SNMPObject);
                configlist.Add(ALC.SNMPObject);
                configlist.Add(OverdriveProt.SNMPObject);
                configlist.Add(Freq.SNMPObject);
                configlist.Add(LowPowerAlarm.SNMPObject);
                configlist.Add(LowPowerAlarmLevel.SNMPObject);
            }
            return configlist;
        }
        #endregion
    }

}
