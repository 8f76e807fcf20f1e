/*
 * Models one uplink module as a block of fields read over SNMP: thirteen read-only status values,
 * two gain limits, and seven settable parameters that also carry initial and factory channels. The
 * constructor calls InitFields, which builds all 22 fields in a fixed order into the shared field
 * list. That order then drives syncing, SNMP listing and display-index updates. SyncData refreshes
 * every field and publishes the gain limits to the device parameters. IsBlockError combines field
 * alarms with a connection check, and that check blanks the other fields whenever the module is
 * not reported as connected. A separate ModuleEnabled indicator sits outside the list and shows
 * the result of that check.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MelveTro;
using EllaNix;

namespace DEVICE_DDAS
{
    public class LSawModuleData : DevParamBlock
    {
        #region Input Fields
        /// <summary>
        /// Not part of the field list, so SyncData, GetSNMPFields, IsBlockError and
        /// ChangeDisplayIndex never touch it. In this block only ISModuleDisabled changes its
        /// enabled state and alarm level.
        /// </summary>
        CommonHelpers.CommandField _moduleenabled;
        #endregion

        #region Output Fields
        /// <summary>
        /// Status values built with a main SNMP channel only. IsParameterMismatch does not compare
        /// them, and GetFieldConfig lists them only when onlyconfig is false.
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
        SNMPCommandField _mutestate;
        #endregion

        #region Input and Output Fields
        /// <summary>
        /// The first two hold gain limits with a main channel only, and SyncData copies their
        /// synced text into the device parameters. The remaining seven each get main, initial and
        /// factory channels in InitFields. These seven are the fields checked by
        /// IsParameterMismatch and SetAdaptiveGain, and the ones listed by GetFieldConfig for
        /// configuration only.
        /// </summary>
        SNMPCommandField _gainmin;
        SNMPCommandField _gainmax;
        SNMPCommandField _gain;
        SNMPCommandField _alc;

        SNMPCommandField _overdriveprot;
        SNMPCommandField _freq;


        SNMPCommandField _muteen;
        SNMPCommandField _mutelevel;
        SNMPCommandField _mutespeed;

        #endregion

        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #region Properties

        /// <summary>
        /// Connection indicator rather than an SNMP field. While the module is connected it is
        /// enabled at alarm level 0; otherwise it is disabled at level 2, as set by
        /// ISModuleDisabled.
        /// </summary>
        public CommonHelpers.CommandField ModuleEnabled
        {
            get
            {
                return this._moduleenabled;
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

        public SNMPCommandField MuteState
        {
            get
            {
                return _mutestate;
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

        public SNMPCommandField Freq
        {
            get
            {
                return _freq;
            }
        }

        public SNMPCommandField MuteEn
        {
            get
            {
                return _muteen;
            }
        }

        public SNMPCommandField MuteLevel
        {
            get
            {
                return _mutelevel;
            }
        }

        public SNMPCommandField MuteSpeed
        {
            get
            {
                return _mutespeed;
            }
        }

        #endregion

        #region External Class Methods

        /// <summary>
        /// Applies the new index to every listed field's FieldObject before the base call. If
        /// InitFields has not yet built the list, the fields are skipped. ModuleEnabled is not in
        /// the list, so it keeps its index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (this._fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }

            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// Every field follows one pattern. A CommandField carries the display name, unit, ID and
        /// converters. An SNMPField carries the live value, named with the "Uplink " prefix, so
        /// "Temperature" becomes "Uplink Temperature" on the SNMP side while the display name stays
        /// plain. The seven settable fields get two more SNMPFields for initial and factory values.
        /// The locals are reused for every field, so each SNMPCommandField has to be built before
        /// they are overwritten.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            string prepend = "Uplink ";

            // A new list is made on each call. The order of the Add calls below fixes the order
            // used by SyncData, GetSNMPFields, IsBlockError and ChangeDisplayIndex.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig actcfg = null;
            CommonHelpers.CommandField actfield = null;
            SNMPChannel.SNMPField actswpsnmp = null;
            SNMPChannel.SNMPField actinisnmp = null;
            SNMPChannel.SNMPField actfacsnmp = null;
            actcfg = SNMPConfig.GetConfig(actparameters);
            // Built from fixed arguments rather than from the SNMP config, and deliberately never
            // added to _fieldlist.
            _moduleenabled = new CommonHelpers.CommandField("", "", "", "", null, "---", Visibility.Visible);

            // ISModuleDisabled uses the ID MCONN to spare this field when it clears the others, so
            // this ID and the literal there have to stay identical.
            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Connected").SetID("MCONN").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.InConnectedConverter))
                .SetFieldAlarmConverter(new CommonHelpers.FieldAlarmConverter(DDASParameters.OnOffAlarmConverter)), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.1.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._moduleconnected = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.ModuleConnected);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Version"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.2.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._moduleversion = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.ModuleVersion);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Synthesizer").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.InLockUnlockConverter)), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.5.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._synt = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.Synt);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.6.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._temperature = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.Temperature);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.InOverdriveConverter))
                .SetFieldAlarmConverter(new CommonHelpers.FieldAlarmConverter(DDASParameters.OverdriveAlarmConverter)), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.8.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._overdrivestate = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.OverdriveState);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.9.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._overdrivelevel = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.OverdriveLevel);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.10.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._forwardpower = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.ForwardPower);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.13.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._current = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.Current);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.14.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._supplyvoltage = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.SupplyVoltage);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Module State").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.InPamConverter))
                .SetFieldAlarmConverter(new CommonHelpers.FieldAlarmConverter(DDASParameters.PamAlarmConverter)), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.15.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._pamstate = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.PAMState);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.20.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._alcregvolt = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.ALCRegVolt);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.25.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._pamcurrent = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.PAMCurrent);

            // The only status field given SetControlVisible(Visibility.Visible). It reads the
            // value with InActiveConverter and judges its alarm with ActiveAlarmConverter.
            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Mute State").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.InActiveConverter)).SetFieldAlarmConverter(new CommonHelpers.FieldAlarmConverter(DDASParameters.ActiveAlarmConverter)).SetControlVisible(Visibility.Visible), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.18.0", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._mutestate = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.MuteState);

            // Gain Min and Gain Max get only a main channel. After every SyncData their momentary
            // text is written to the device parameters under GAIN/UP/MIN and GAIN/UP/MAX.
            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Gain Min").SetUnit("dB"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.11.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);

            this._gainmin = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.GainMin);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Gain Max").SetUnit("dB"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.12.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._gainmax = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);
            _fieldlist.Add(this.GainMax);

            // The first settable field. Its SNMPCommandField gets the main, initial and factory
            // channels in that order, and the same three-channel shape repeats for ALC,
            // OverdriveProt, Freq, MuteEn, MuteLevel and MuteSpeed.
            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.8.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actinisnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.9.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actfacsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.10.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._gain = new SNMPCommandField(actfield, actswpsnmp, actinisnmp, actfacsnmp, null, null, null);
            _fieldlist.Add(this.Gain);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALC").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.TruncConverter)), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.2.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actinisnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.3.1", (byte)SnmpType.Integer32,
               actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actfacsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.4.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._alc = new SNMPCommandField(actfield, actswpsnmp, actinisnmp, actfacsnmp, null, null, null);
            _fieldlist.Add(this.ALC);

            // Overdrive protection, and Mute further down, use InEnabledDisabledConverter both for
            // turning received values into text and for turning text back into the value sent.
            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new CommonHelpers.SendValueConverter(DDASParameters.InEnabledDisabledConverter)), _deviceparameters, "---");

            actswpsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.2.1", (byte)SnmpType.Integer32,
            actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actinisnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.3.1", (byte)SnmpType.Integer32,
            actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actfacsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.7.1.4.1", (byte)SnmpType.Integer32,
            actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._overdriveprot = new SNMPCommandField(actfield, actswpsnmp, actinisnmp, actfacsnmp, null, null, null);
            _fieldlist.Add(this.OverdriveProt);


            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Frequency ").SetID("FREQUP").SetUnit("MHz"), _deviceparameters, "---");

            actswpsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.2.1", (byte)SnmpType.Integer32,
            actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actinisnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.3.1", (byte)SnmpType.Integer32,
            actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actfacsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.30.1.4.1", (byte)SnmpType.Integer32,
            actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._freq = new SNMPCommandField(actfield, actswpsnmp, actinisnmp, actfacsnmp, null, null, null);
            _fieldlist.Add(this.Freq);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Mute").SetID("MUTE").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new CommonHelpers.SendValueConverter(DDASParameters.InEnabledDisabledConverter)), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.2.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actinisnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.3.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actfacsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.4.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._muteen = new SNMPCommandField(actfield, actswpsnmp, actinisnmp, actfacsnmp, null, null, null);
            _fieldlist.Add(this.MuteEn);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Mute Level").SetID("MUTEL").SetUnit("dBm").SetFieldValueConverter(new CommonHelpers.FieldValueConverter(DDASParameters.TruncConverter)), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.5.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actinisnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.6.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actfacsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.7.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);

            this._mutelevel = new SNMPCommandField(actfield, actswpsnmp, actinisnmp, actfacsnmp, null, null, null);
            _fieldlist.Add(this.MuteLevel);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Mute Time").SetID("MUTES").SetUnit("(s)"), _deviceparameters, "---");
            actswpsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.8.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actinisnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.9.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            actfacsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.17.1.10.1", (byte)SnmpType.Integer32,
             actcfg, prepend + actfield.DisplayName, -1, 2, 1500);
            this._mutespeed = new SNMPCommandField(actfield, actswpsnmp, actinisnmp, actfacsnmp, null, null, null);
            _fieldlist.Add(this.MuteSpeed);
        }

        /// <summary>
        /// Maps entries of alarmlist, indexed through LAlarmDef, onto field alarm levels: true
        /// gives level 2 and false gives 0. The list must be long enough for every index used here,
        /// or the indexer throws ArgumentOutOfRangeException. Fields not named here are not changed
        /// by this method.
        /// </summary>
        public override void RefreshAlarms(System.Collections.Generic.List<bool> alarmlist)
        {
            this.Synt.FieldObject.SetAlarmLevel(alarmlist[(int)LAlarmDef.SYNTHLOCK]? 2 : 0);
            this.Temperature.FieldObject.SetAlarmLevel(alarmlist[(int)LAlarmDef.TEMPERROR]? 2 : 0);
            this.OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[(int)LAlarmDef.TOOMUCHFORWPOW]? 2 : 0);
            // Forward power has no alarm input here and is reset to level 0 on every call.
            this.ForwardPower.FieldObject.SetAlarmLevel(0);
            this.Current.FieldObject.SetAlarmLevel(alarmlist[(int)LAlarmDef.IMODULETOOHIGH]? 2 : 0);
            this.SupplyVoltage.FieldObject.SetAlarmLevel(alarmlist[(int)LAlarmDef.PAMSUPPLYNOK] ? 2 : 0);
            this.PAMCurrent.FieldObject.SetAlarmLevel(alarmlist[(int)LAlarmDef.IPAMTOOHIGH] ? 2 : 0);
            this.Synt.FieldObject.SetAlarmLevel(alarmlist[(int)LAlarmDef.SYNTHLOCK] ? 2 : 0);
        }

        /// <summary>
        /// Refreshes only the connection field, then compares its upper-cased text with CONNECTED.
        /// Any other text, including an empty one, counts as disconnected. In that case every other
        /// field is cleared, ModuleEnabled is disabled at alarm level 2, and true is returned so
        /// the caller stops the refresh. When connected, the indicator is enabled again at level 0.
        /// </summary>
        public bool ISModuleDisabled()
        {
            this.ModuleConnected.SyncValues(true, false);
            if (ModuleConnected.FieldObject.MomText.ToUpper() != "CONNECTED")
            {
                foreach (SNMPCommandField field in this.FieldList)
                {
                    // Skipping the MCONN field keeps the connection text visible, so it still
                    // shows why the rest of the block was blanked.
                    if (field.FieldObject.ID != "MCONN")
                    {
                        field.FieldObject.ClearField();
                    }
                }

                this.ModuleEnabled.IsEnabled = false;
                this.ModuleEnabled.SetAlarmLevel(2);
                return true; // break (return) the refresh
            }
            else
            {
                this.ModuleEnabled.IsEnabled = true;
                this.ModuleEnabled.SetAlarmLevel(0);
                return false; // continue (do not break) the refresh
            }
        }

        /// <summary>
        /// Passing true disables the Gain, ALC and overdrive protection fields, and passing false
        /// enables them again. Frequency and the mute fields are not touched either way.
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
            return this.FieldList;
        }

        /// <summary>
        /// Lists every SNMP object of the block in field-list order. Each field contributes its
        /// main object, then its initial and factory objects, each only when not null. The result
        /// can therefore hold more entries than FieldList.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> retval = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                retval.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    retval.Add(field.SNMPObjectIni);
                }

                if (field.SNMPObjectFac != null)
                {
                    retval.Add(field.SNMPObjectFac);
                }
            }

            return retval;
        }

        /// <summary>
        /// Syncs every field in list order, then copies the freshly synced gain-limit texts into
        /// the device parameters. Copying before the loop would publish the values from the
        /// previous sync. Always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            _deviceparameters.SetValue("GAIN", "UP", "MIN", this._gainmin.FieldObject.MomText);
            _deviceparameters.SetValue("GAIN", "UP", "MAX", this._gainmax.FieldObject.MomText);

            return true;
        }

        /// <summary>
        /// Scans every listed field and sets the result when any IsAlarm is nonzero; the loop does
        /// not stop at the first hit. ModuleEnabled is not scanned.
        /// </summary>
        public override bool IsBlockError()
        {
            bool retval = false;
            foreach (SNMPCommandField field in this._fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0)
                {
                    retval = true;
                }
            }

            // The | operator does not short-circuit, so ISModuleDisabled runs on every call. It
            // re-reads the connection and, when the module is not connected, clears the other
            // fields, whether or not an alarm was found.
            return (retval | this.ISModuleDisabled());
        }

        /// <summary>
        /// True when any of the seven settable fields shows display text that differs from its
        /// momentary text. Status fields and gain limits are not compared. Evaluation stops at the
        /// first difference found.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return ((Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText) || (ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText) || (OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText)
                || (Freq.FieldObject.MomDisplayText != Freq.FieldObject.MomText) || (MuteEn.FieldObject.MomDisplayText != MuteEn.FieldObject.MomText) || (MuteLevel.FieldObject.MomDisplayText != MuteLevel.FieldObject.MomText)
                || (MuteSpeed.FieldObject.MomDisplayText != MuteSpeed.FieldObject.MomText));

        }

        /// <summary>
        /// When onlyconfig is true, returns just the main SNMP objects of the seven settable
        /// fields. Otherwise it returns the thirteen status objects followed by those seven, 20 in
        /// all. Initial and factory objects are never included in either case.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retval = new List<object>();
            if (onlyconfig)
            {
                retval.Add(Gain.SNMPObject);
                retval.Add(ALC.SNMPObject);
                retval.Add(OverdriveProt.SNMPObject);
                retval.Add(Freq.SNMPObject);
                retval.Add(MuteEn.SNMPObject);
                retval.Add(MuteLevel.SNMPObject);
                retval.Add(MuteSpeed.SNMPObject);
            }
            else
            {

                retval.Add(this.ModuleConnected.SNMPObject);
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
                retval.Add(MuteState.SNMPObject);

                retval.Add(Gain.SNMPObject);
                retval.Add(ALC.SNMPObject);
                retval.Add(OverdriveProt.SNMPObject);
                retval.Add(Freq.SNMPObject);
                retval.Add(MuteEn.SNMPObject);
                retval.Add(MuteLevel.SNMPObject);
                retval.Add(MuteSpeed.SNMPObject);
            }

            return retval;
        }
        #endregion
    }
}
