/*
 * Models one downlink module of the device as a block of named fields, each bound to SNMP objects
 * that are read and, for a few settings, written. InitFields builds every field in a fixed order
 * and appends it to the shared _fieldlist, and that order then drives syncing, clearing and the
 * SNMP object lists built by the getters. RefreshAlarms turns an external list of alarm flags into
 * alarm levels on individual fields. ISModuleDisabled re-reads the connection field and, when the
 * module is not reported connected, clears every other field and marks ModuleEnabled as disabled
 * and alarmed; IsBlockError always calls it.
 */
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTL33
{
    public class HSawModuleData : DevParamBlock
    {
        /// <summary>
        /// Plain CommandField that is never added to _fieldlist, so SyncData, ChangeDisplayIndex,
        /// IsBlockError and the clearing loop skip it. In this class only ISModuleDisabled changes
        /// its enabled state and alarm level.
        /// </summary>
        CommandField _moduleenabled;
        /// <summary>
        /// Each SNMP-backed field below is created once in InitFields and appended to _fieldlist,
        /// and the public property of the same name returns it.
        /// </summary>
        SNMPCommandField _moduleconnected;
        SNMPCommandField _moduleversion;
        SNMPCommandField _synt;
        SNMPCommandField _temperature;
        SNMPCommandField _overdrivestate;
        SNMPCommandField _overdrivelevel;
        SNMPCommandField _forwardpower;
        SNMPCommandField _current;
        SNMPCommandField _supplyvoltage;
        SNMPCommandField _pamstate;
        SNMPCommandField _alcregvolt;
        SNMPCommandField _pamcurrent;
        SNMPCommandField _lowpoweralarmstate;
        SNMPCommandField _gainmin;
        SNMPCommandField _gainmax;
        SNMPCommandField _gain;
        SNMPCommandField _displaygain;
        SNMPCommandField _alc;
        SNMPCommandField _overdriveprot;
        SNMPCommandField _lowpoweralarm;
        SNMPCommandField _lowpoweralarmlevel;
        SNMPCommandField _freq;
        /// <summary>
        /// The base constructor has completed before InitFields runs, and InitFields passes
        /// _deviceparameters into every CommandField it creates. deviceparameters is optional and
        /// defaults to null.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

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
        public SNMPCommandField GainMin { get { return _gainmin; } }
        public SNMPCommandField GainMax { get { return _gainmax; } }
        public SNMPCommandField Gain { get { return _gain; } }
        public SNMPCommandField DisplayGain { get { return _displaygain; } }
        public SNMPCommandField ALC { get { return _alc; } }
        public SNMPCommandField OverdriveProt { get { return _overdriveprot; } }
        public SNMPCommandField LowPowerAlarm { get { return _lowpoweralarm; } }
        public SNMPCommandField LowPowerAlarmLevel { get { return _lowpoweralarmlevel; } }
        public SNMPCommandField Freq { get { return _freq; } }

        /// <summary>
        /// Every field in _fieldlist gets the same index. ModuleEnabled is not in the list and
        /// keeps its own index. If InitFields has not built the list yet, nothing happens.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField ctld in _fieldlist)
                    ctld.FieldObject.DisplayIndex = newindex;
            }
        }

        /// <summary>
        /// Each block follows one pattern: configure a CommandField, create one SNMP object
        /// (read-only values) or three (settings), wrap them in an SNMPCommandField, store it and
        /// append it to _fieldlist. Append order becomes the order used by SyncData, GetSNMPFields
        /// and the clearing loop.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prefixed to each display name to form the description of every SNMP object, e.g.
            // "Temperature" gives "Downlink Temperature".
            string devdescLua = "Downlink ";

            // A fresh list replaces any earlier one, so a second call rebuilds the whole set of
            // fields rather than adding to it.
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig cfg = null;
            CommandField cf = null;
            MelveTro.SNMPChannel.SNMPField o = null;
            MelveTro.SNMPChannel.SNMPField i = null;
            MelveTro.SNMPChannel.SNMPField f = null;

            // One configuration object is derived from the block parameters and shared by every
            // SNMP object created below.
            cfg = MelveTro.SNMPConfig.GetConfig(actparameters);
            // Built from empty strings and a null config argument, with no SNMP object, so it only
            // holds state that ISModuleDisabled sets.
            _moduleenabled = new CommandField("", "", "", "", null, "---");
            //------------------------------- MCONN, DOWNBRTL33P_CONN
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Connected").SetNameID(nameof(ModuleConnected)).SetID("MCONN").SetFieldValueConverter(BRTL33Parameters.InConnectedConverter).SetFieldAlarmConverter(BRTL33Parameters.OnOffAlarmConverter), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.1.0", 4, cfg, devdescLua + cf.DisplayName);
            // Read-only fields pass only the first SNMP object. The remaining arguments are null,
            // so GetSNMPFields adds only one object for them.
            _moduleconnected = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(ModuleConnected);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_VERSION
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Version").SetNameID(nameof(ModuleVersion)), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.2.0", 4, cfg, devdescLua + cf.DisplayName);
            _moduleversion = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(ModuleVersion);
            //-------------------------------
            //------------------------------- SYNT, DOWNBRTL33P_SYNT
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Synthesizer").SetNameID(nameof(Synt)).SetFieldValueConverter(BRTL33Parameters.InLockUnlockConverter), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.5.0", 4, cfg, devdescLua + cf.DisplayName);
            _synt = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(Synt);
            //-------------------------------
            //------------------------------- TEMP, DOWNBRTL33P_TEMP
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetNameID(nameof(Temperature)).SetUnit("°C"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.6.0", 4, cfg, devdescLua + cf.DisplayName);
            _temperature = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(Temperature);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_OVDR
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State").SetNameID(nameof(OverdriveState)).SetFieldValueConverter(BRTL33Parameters.InOverdriveConverter).SetFieldAlarmConverter(BRTL33Parameters.OverdriveAlarmConverter), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.8.0", 4, cfg, devdescLua + cf.DisplayName);
            _overdrivestate = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(OverdriveState);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_OVDR
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetNameID(nameof(OverdriveLevel)).SetUnit("dB"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.9.0", 4, cfg, devdescLua + cf.DisplayName);
            _overdrivelevel = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(OverdriveLevel);
            //-------------------------------
            //------------------------------- POW, DOWNBRTL33P_POW
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetNameID(nameof(ForwardPower)).SetUnit("dBm"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.10.0", 4, cfg, devdescLua + cf.DisplayName);
            _forwardpower = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(ForwardPower);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_CURR
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetNameID(nameof(Current)).SetUnit("A"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.13.0", 4, cfg, devdescLua + cf.DisplayName);
            _current = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(Current);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_VOLT
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Supply Voltage").SetNameID(nameof(SupplyVoltage)).SetUnit("V"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.14.0", 4, cfg, devdescLua + cf.DisplayName);
            _supplyvoltage = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(SupplyVoltage);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_AMPL
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Module State").SetNameID(nameof(PAMState)).SetFieldValueConverter(BRTL33Parameters.InPamConverter).SetFieldAlarmConverter(BRTL33Parameters.PamAlarmConverter), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.15.0", 4, cfg, devdescLua + cf.DisplayName);
            _pamstate = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(PAMState);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_ALCREGV
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetNameID(nameof(ALCRegVolt)).SetUnit("V"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.20.0", 4, cfg, devdescLua + cf.DisplayName);
            _alcregvolt = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(ALCRegVolt);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_PCUR
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetNameID(nameof(PAMCurrent)).SetUnit("A"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.25.0", 4, cfg, devdescLua + cf.DisplayName);
            _pamcurrent = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(PAMCurrent);
            //------------------------------- DOWNBRTL33P_PWAL
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm").SetNameID(nameof(LowPowerAlarmState)), _deviceparameters, "---");
            // This field gets no SNMP object. Its text and alarm level come only from
            // RefreshAlarms, using the low-power flag in the alarm list.
            o = null;
            _lowpoweralarmstate = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(LowPowerAlarmState);
            //-------------------------------
            //------------------------------- GAINMIN, DOWNBRTL33P_GAIM
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Gain Min").SetNameID(nameof(GainMin)).SetUnit("dB"), _deviceparameters, "---");
            // Gain limits sit in columns 11 and 12 of the same table row (index .1) that holds the
            // gain setting. GetFieldConfig does not return them.
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.11.1", 2, cfg, devdescLua + cf.DisplayName);
            _gainmin = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(GainMin);
            //-------------------------------
            //------------------------------- GAINMAX, DOWNBRTL33P_GAIX
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Gain Max").SetNameID(nameof(GainMax)).SetUnit("dB"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.12.1", 2, cfg, devdescLua + cf.DisplayName);
            _gainmax = new SNMPCommandField(cf, o, null, null, null, null, null);
            _fieldlist.Add(GainMax);
            //------------------------------- GAIN, DOWNBRTL33P_GAIN
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Base Gain").SetNameID(nameof(Gain)).SetUnit("dB").SetID("GAIN").SetGroupID("DOWN"), _deviceparameters, "---");
            // Settings take three OIDs in consecutive columns of one table row, here columns 2, 3
            // and 4 ending in .1. They are passed in that order as the second, third and fourth
            // SNMPCommandField arguments.
            o = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.2.1", 2, cfg, devdescLua + cf.DisplayName);
            i = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.3.1", 2, cfg, devdescLua + cf.DisplayName);
            f = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.4.1", 2, cfg, devdescLua + cf.DisplayName);
            _gain = new SNMPCommandField(cf, o, i, f, null, null, null);
            _fieldlist.Add(Gain);
            //------------------------------- DSPGAIN, DOWNBRTL33P_DSPG
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Base Gain").SetNameID(nameof(Gain)).SetUnit("dB").SetID("GAIN").SetGroupID("DOWN"), _deviceparameters, "---");
            // Same layout as the gain block above, but on columns 8, 9 and 10 of that row.
            o = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.8.1", 2, cfg, devdescLua + cf.DisplayName);
            i = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.9.1", 2, cfg, devdescLua + cf.DisplayName);
            f = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.10.1", 2, cfg, devdescLua + cf.DisplayName);
            _displaygain = new SNMPCommandField(cf, o, i, f, null, null, null);
            _fieldlist.Add(DisplayGain);
            //-------------------------------
            //------------------------------- ALCPWR, DOWNBRTL33P_ALCP
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetNameID(nameof(ALC)).SetUnit("dBm").SetID("ALC").SetFieldValueConverter(BRTL33Parameters.TruncConverter), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.2.1", 4, cfg, devdescLua + cf.DisplayName);
            i = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.3.1", 4, cfg, devdescLua + cf.DisplayName);
            f = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.3.1.4.1", 4, cfg, devdescLua + cf.DisplayName);
            _alc = new SNMPCommandField(cf, o, i, f, null, null, null);
            _fieldlist.Add(ALC);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_OVDRP
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetNameID(nameof(OverdriveProt)).SetID("OVERP").SetFieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRTL33Parameters.InEnabledDisabledConverter), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.2.1", 2, cfg, devdescLua + cf.DisplayName);
            i = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.3.1", 2, cfg, devdescLua + cf.DisplayName);
            f = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.7.1.4.1", 2, cfg, devdescLua + cf.DisplayName);
            _overdriveprot = new SNMPCommandField(cf, o, i, f, null, null, null);
            _fieldlist.Add(OverdriveProt);
            //-------------------------------
            //------------------------------- FREQDOWN, DOWNBRTL33P_FREQ
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency ").SetNameID("Frequency").SetID("FREQDOWN").SetUnit("MHz"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.2.1", 2, cfg, devdescLua + cf.DisplayName);
            i = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.3.1", 2, cfg, devdescLua + cf.DisplayName);
            f = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.30.1.4.1", 2, cfg, devdescLua + cf.DisplayName);
            _freq = new SNMPCommandField(cf, o, i, f, null, null, null);
            _fieldlist.Add(Freq);
            //-------------------------------
            //------------------------------- DOWNBRTL33P_PWAL
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm ").SetNameID(nameof(LowPowerAlarm)).SetID("LPOW").SetFieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRTL33Parameters.InEnabledDisabledConverter), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.2.1", 2, cfg, devdescLua + cf.DisplayName);
            i = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.3.1", 2, cfg, devdescLua + cf.DisplayName);
            f = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.4.1", 2, cfg, devdescLua + cf.DisplayName);
            _lowpoweralarm = new SNMPCommandField(cf, o, i, f, null, null, null);
            _fieldlist.Add(LowPowerAlarm);
            //-------------------------------
            //------------------------------- PWALL, DOWNBRTL33P_PWALL
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Pwr Alarm Lvl ").SetNameID(nameof(LowPowerAlarmLevel)).SetID("LPOWL").SetUnit("dBm"), _deviceparameters, "---");
            o = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.2.1", 2, cfg, devdescLua + cf.DisplayName);
            i = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.3.1", 2, cfg, devdescLua + cf.DisplayName);
            f = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.4.1", 2, cfg, devdescLua + cf.DisplayName);
            _lowpoweralarmlevel = new SNMPCommandField(cf, o, i, f, null, null, null);
            _fieldlist.Add(LowPowerAlarmLevel);
            //-------------------------------
        }
        /// <summary>
        /// alarmlist is indexed by CenterAlarms constants, so it must be long enough for every
        /// index used, or the List indexer throws. A true flag sets alarm level 2 and false sets 0.
        /// Fields not named here keep whatever level their converters or ClearField left.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            Synt.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HSYNT]) ? 2 : 0);
            Temperature.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HTEMP]) ? 2 : 0);
            OverdriveLevel.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HOVERDRIVE]) ? 2 : 0);
            ForwardPower.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HOVERPOWER]) ? 2 : 0);
            Current.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HSAWCURRENT]) ? 2 : 0);
            SupplyVoltage.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HSUPPLYVOLTAGE]) ? 2 : 0);
            PAMCurrent.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HPAMCURRENT]) ? 2 : 0);
            LowPowerAlarmState.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HLOWPOWER]) ? 2 : 0);
            // The low-power flag drives both the alarm level and the displayed text of the field
            // with no SNMP object, e.g. true gives "LOW POWER" at level 2, false gives "OK" at
            // level 0.
            LowPowerAlarmState.FieldObject.SetMomValue((alarmlist[CenterAlarms.HLOWPOWER]) ? "LOW POWER" : "OK", false, false, true);
            Synt.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HSYNT]) ? 2 : 0);
        }

        /// <summary>
        /// The loop visits every field without breaking early, but only the presence of a nonzero
        /// IsAlarm matters, not the count.
        /// </summary>
        public override bool IsBlockError()
        {
            bool retval = false;
            foreach (SNMPCommandField sc in _fieldlist)
            {
                if (sc.FieldObject.IsAlarm != 0)
                    retval = true;
            }
            // The non-short-circuit | always runs ISModuleDisabled, so every call also re-syncs
            // the connection field and may clear the others. The result is true when some
            // field is alarmed or the module is reported disconnected.
            return retval | ISModuleDisabled();
        }

        /// <summary>
        /// True when, for any of the seven writable settings, MomDisplayText and MomText differ.
        /// All comparisons are ordinal string inequality, so a case or whitespace difference counts
        /// as a mismatch. The read-only fields are not checked.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return (DisplayGain.FieldObject.MomDisplayText != DisplayGain.FieldObject.MomText ||
                Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText ||
                ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText ||
                OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText || 
                Freq.FieldObject.MomDisplayText != Freq.FieldObject.MomText ||
                LowPowerAlarm.FieldObject.MomDisplayText != LowPowerAlarm.FieldObject.MomText ||
                LowPowerAlarmLevel.FieldObject.MomDisplayText != LowPowerAlarmLevel.FieldObject.MomText);
        }

        /// <summary>
        /// Public and called by IsBlockError on every check, so it has side effects beyond its
        /// result: it forces a read of the connection field and can wipe the other fields.
        /// </summary>
        public bool ISModuleDisabled()
        {
            // Forces this one field to re-read before the test, so the decision uses the current
            // value rather than whatever the last SyncData left.
            ModuleConnected.SyncValues(true, false);
            // Either accepted text is compared after upper-casing, so "connected" and "Connected"
            // both count as connected. Any other text, including an empty one, is treated as
            // disconnected.
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED" && ModuleConnected.FieldObject.MomText.ToUpper() != "ELÉRHETŐ")
            {
                // Clears every field except the one with ID "MCONN", so the connection status
                // stays visible while the stale readings are removed. This runs on every call
                // while the module is disconnected.
                foreach (SNMPCommandField scf in FieldList)
                {
                    if (scf.FieldObject.ID != "MCONN")
                        scf.FieldObject.ClearField();
                }
                // ModuleEnabled is the only field disabled here. The fields in the list are
                // cleared but keep their IsEnabled state.
                ModuleEnabled.IsEnabled = false;
                ModuleEnabled.SetAlarmLevel(2);
                return true;
            }
            else
            {
                // On reconnection only ModuleEnabled is restored. The cleared fields get values
                // again only when they are next synced.
                ModuleEnabled.IsEnabled = true;
                ModuleEnabled.SetAlarmLevel(0);
                return false;
            }
        }

        /// <summary>
        /// Turns editing of the four gain-related settings on or off together: true disables them,
        /// false enables them. Freq and the two low-power alarm settings are not affected.
        /// </summary>
        public void SetAdaptiveGain(bool adapstate)
        {
            if (adapstate)
            {
                DisplayGain.FieldObject.IsEnabled = false;
                Gain.FieldObject.IsEnabled = false;
                ALC.FieldObject.IsEnabled = false;
                OverdriveProt.FieldObject.IsEnabled = false;
            }
            else
            {
                DisplayGain.FieldObject.IsEnabled = true;
                Gain.FieldObject.IsEnabled = true;
                ALC.FieldObject.IsEnabled = true;
                OverdriveProt.FieldObject.IsEnabled = true;
            }
        }

        /// <summary>
        /// Returns the base's FieldList directly, not a copy, so callers see the live list that
        /// InitFields filled.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its main object followed by its second and third objects when
        /// present, in _fieldlist order. A read-only field adds one entry and a setting adds three,
        /// e.g. Gain contributes its columns 2, 3 and 4.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField scf in FieldList)
            {
                // The main object is added without a null check, unlike the optional second and
                // third objects below.
                result.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null)
                    result.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null)
                    result.Add(scf.SNMPObjectFac);
            }
            return result;
        }

        /// <summary>
        /// Syncs every field with the same two flags, in list order. The result is true regardless
        /// of what the fields report.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField scf in FieldList)
            {
                scf.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// onlyconfig true returns the main objects of the seven writable settings. Otherwise it
        /// returns twenty main objects: all listed fields except GainMin and GainMax, in a fixed
        /// order that differs from _fieldlist.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();

            // These seven are the same fields that IsParameterMismatch compares.
            if (onlyconfig)
            {
                result.Add(DisplayGain.SNMPObject);
                result.Add(Gain.SNMPObject);
                result.Add(ALC.SNMPObject);
                result.Add(OverdriveProt.SNMPObject);
                result.Add(Freq.SNMPObject);
                result.Add(LowPowerAlarm.SNMPObject);
                result.Add(LowPowerAlarmLevel.SNMPObject);
                return result;
            }
            else
            {
                // Built explicitly instead of from _fieldlist, so a new field added in InitFields
                // does not appear here unless it is also added to this list.
                result.Add(ModuleConnected.SNMPObject);
                result.Add(ModuleVersion.SNMPObject);
                result.Add(Synt.SNMPObject);
                result.Add(Temperature.SNMPObject);
                result.Add(OverdriveState.SNMPObject);
                result.Add(OverdriveLevel.SNMPObject);
                result.Add(ForwardPower.SNMPObject);
                result.Add(Current.SNMPObject);
                result.Add(SupplyVoltage.SNMPObject);
                result.Add(PAMState.SNMPObject);
                result.Add(ALCRegVolt.SNMPObject);
                result.Add(PAMCurrent.SNMPObject);
                result.Add(LowPowerAlarmState.SNMPObject);
                result.Add(DisplayGain.SNMPObject);
                result.Add(Gain.SNMPObject);
                result.Add(ALC.SNMPObject);
                result.Add(OverdriveProt.SNMPObject);
                result.Add(Freq.SNMPObject);
                result.Add(LowPowerAlarm.SNMPObject);
                result.Add(LowPowerAlarmLevel.SNMPObject);
                return result;
            }
        }

        /// <summary>
        /// Like the parameterless overload, but the caller chooses whether the second and third
        /// objects are included, and a null main object, as on the field built without one, is
        /// skipped. With both flags false, only main objects are returned.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField scf in FieldList)
            {
                // The null test matters for the field created with no SNMP object, which
                // contributes nothing to this list.
                if (scf.SNMPObject != null)
                    result.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null && isIni)
                    result.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null && isFactory)
                    result.Add(scf.SNMPObjectFac);
            }
            return result;
        }
    }
}
