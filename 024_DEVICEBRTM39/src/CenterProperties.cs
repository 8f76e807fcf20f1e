/*
 * Builds a fixed set of SNMP-backed display and configuration fields for one device block. Each
 * field pairs a CommandField used for display with a read OID and, for settable values, two
 * further OIDs. InitFields must run first, as the constructor does, because every other method
 * dereferences the properties it fills. Callers poll through GetSNMPFields, which first applies
 * the feature check for the power manager field and then flattens each field's SNMP objects, and
 * through SyncData, which asks each field to sync its values. RefreshAlarms maps a boolean alarm
 * list and current texts onto alarm levels 0 or 2, and GetFieldConfig hands out fixed subsets of
 * SNMP objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTM39
{
    public class CenterProperties : DevParamBlock
    {
        /// <summary>
        /// Callback queried with feature number 20 in HandleOptionalFields; when it is null the
        /// feature counts as unsupported and the power manager field is hidden.
        /// </summary>
        protected IsFeatureSupported _isFeatureSupported;

        public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null, IsFeatureSupported featureSupported = null)
            : base(parameters, deviceparameters)
        {
            // Initialize fields
            InitFields(parameters);
            // Stored only after InitFields has run; InitFields does not read it, so feature
            // support is applied later, each time GetSNMPFields calls HandleOptionalFields.
            _isFeatureSupported = featureSupported;
        }
        //************ FIELDS ************
        // Display Fields
        private SNMPCommandField _centervoltage;
        public SNMPCommandField CenterVoltage { get { return _centervoltage; } }

        private SNMPCommandField _centercurrent;
        public SNMPCommandField CenterCurrent { get { return _centercurrent; } }

        private SNMPCommandField _lmodulevoltage;
        public SNMPCommandField LModuleVoltage { get { return _lmodulevoltage; } }

        private SNMPCommandField _hmodulevoltage;
        public SNMPCommandField HModuleVoltage { get { return _hmodulevoltage; } }

        private SNMPCommandField _fancurrent;
        public SNMPCommandField FanCurrent { get { return _fancurrent; } }

        private SNMPCommandField _fanstate;
        public SNMPCommandField FanState { get { return _fanstate; } }

        private SNMPCommandField _rfstate;
        public SNMPCommandField RFState { get { return _rfstate; } }

        /// <summary>
        /// Plain CommandField with no SNMP objects and not added to _fieldlist, so it is never
        /// synced or polled; its only state is the alarm level RefreshAlarms sets from
        /// alarmlist[9].
        /// </summary>
        public CommandField CompDownlinkLowPowerAlarm { get; protected set; }

        // Configurable Fields

        private SNMPCommandField _rfonoff;
        public SNMPCommandField RFOnOff { get { return _rfonoff; } }

        private SNMPCommandField _adapen;
        public SNMPCommandField AdapEn { get { return _adapen; } }

        private SNMPCommandField _adaplevel;
        public SNMPCommandField AdapLevel { get { return _adaplevel; } }
        private SNMPCommandField _adapspeed;
        public SNMPCommandField AdapSpeed { get { return _adapspeed; } }

        private SNMPCommandField _tamper;
        public SNMPCommandField Tamper { get { return _tamper; } }

        private SNMPCommandField _powermanagerstate;
        public SNMPCommandField PowerManagerState { get { return _powermanagerstate; } }

        private SNMPCommandField _adapGainMaxGain;
        public SNMPCommandField AdapGainMaxGain { get { return _adapGainMaxGain; } }

        /// <summary>
        /// Settable low-power level in dBm; it is added to _fieldlist, so it is polled and synced,
        /// but neither list built by GetFieldConfig contains it.
        /// </summary>
        public SNMPCommandField CompositeDownlinkLowPower { get; protected set; }
        public SNMPCommandField CompositeDownlinkLowPowerEnable { get; protected set; }

        /// <summary>
        /// Changes the display index of all fields
        /// </summary>
        /// <param name="newindex">New Index</param>
        public override void ChangeDisplayIndex(int newindex)
        {
            // The list is created in InitFields, so the null check only matters if this runs
            // before field setup; CompDownlinkLowPowerAlarm is not in the list and keeps its own
            // display index.
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField cfield in _fieldlist)
                {
                    cfield.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Initializes fields
        /// </summary>
        /// <param name="actparameters">Parameters from config file</param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // These locals are reused for every field; each block overwrites them before building
            // the next SNMPCommandField, so a block must set all of them it passes on.
            CommandField field;
            SNMPField readfield;
            SNMPField writeField;
            SNMPField writeField2;
            SNMPConfig readConfig;
            SNMPConfig writeConfig;
            CommandFieldConfig fieldConfig;

            //Create list for fields
            _fieldlist = new List<SNMPCommandField>();

            //create SNMP read config
            readConfig = SNMPConfig.GetConfig(actparameters);

            // Only a display name is configured: this field has no OIDs and gets its state solely
            // through RefreshAlarms.
            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Comp. DL Low Pow. Alarm");
            CompDownlinkLowPowerAlarm = new CommandField(fieldConfig, _deviceparameters);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Center Voltage").SetUnit("V");
            field = new CommandField(fieldConfig, _deviceparameters);
            // Read-only measurement: only a read OID is given, typed OctetString, so the value
            // arrives as text; the unit set above is attached to the display field.
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.1.0", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            _centervoltage = new SNMPCommandField(field, readfield);
            _fieldlist.Add(CenterVoltage);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Center Current").SetUnit("A");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            _centercurrent = new SNMPCommandField(field, readfield);
            _fieldlist.Add(CenterCurrent);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("L Module Voltage").SetUnit("V");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.3.0", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            _lmodulevoltage = new SNMPCommandField(field, readfield);
            _fieldlist.Add(LModuleVoltage);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("H Module Voltage").SetUnit("V");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.4.0", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            _hmodulevoltage = new SNMPCommandField(field, readfield);
            _fieldlist.Add(HModuleVoltage);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Fan Current").SetUnit("A");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.5.0", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            _fancurrent = new SNMPCommandField(field, readfield);
            _fieldlist.Add(FanCurrent);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Fan State");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.6.0", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            // For state fields the converter goes in as the fifth constructor argument, with null
            // for both write fields, so the raw value is translated before display and nothing can
            // be written.
            _fanstate = new SNMPCommandField(field, readfield, null, null, TetraDigitOffAirParameterBase.InOnOffErrorConverter);
            _fieldlist.Add(FanState);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("RF State");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.9.0", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            _rfstate = new SNMPCommandField(field, readfield, null, null, TetraDigitOffAirParameterBase.InOnOffErrorConverter);
            _fieldlist.Add(RFState);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Tamper");
            field = new CommandField(fieldConfig, _deviceparameters);
            // Tamper has no OIDs at all; its displayed value OPEN or CLOSED and its alarm level
            // are both written from alarmlist[4] in RefreshAlarms.
            readfield = null;
            writeField = null;
            writeField2 = null;
            _tamper = new SNMPCommandField(field, readfield, writeField, writeField2);
            _fieldlist.Add(Tamper);

            fieldConfig = new CommandFieldConfig();
            // Here the converter is set on the field config instead of the SNMPCommandField
            // constructor, and the read value is an Integer32 rather than text.
            fieldConfig.SetDisplayName("Power Manager").SetFieldValueConverter(TetraDigitOffAirParameterBase.InConnectedConverter);
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            _powermanagerstate = new SNMPCommandField(field, readfield);
            _fieldlist.Add(PowerManagerState);

            fieldConfig = new CommandFieldConfig();
            // Settable fields set both a field value converter for reading and a send value
            // converter for writing, so the same text maps to the device value in both directions;
            // the ID names the field.
            fieldConfig
            .SetDisplayName("RF State")
            .SetFieldValueConverter(TetraDigitOffAirParameterBase.InOnOffErrorConverter)
            .SetSendValueConverter(TetraDigitOffAirParameterBase.InOnOffErrorConverter)
            .SetID("RFPOWEN");
            field = new CommandField(fieldConfig, _deviceparameters);
            // Settable OIDs follow one pattern: the read OID ends in column 2, the two write OIDs
            // use columns 3 and 4 of the same row, all of the same SNMP type.
            readfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            _rfonoff = new SNMPCommandField(field, readfield, writeField, writeField2);
            _fieldlist.Add(RFOnOff);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Adap. Gain ")
            .SetFieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
            .SetSendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
            .SetID("ADAPGAINEN");
            field = new CommandField(fieldConfig, _deviceparameters);
            // Same read/write column scheme as RF on/off, under table branch 15 of the same
            // subtree; later adaptive gain settings use further column triples in that table, 5 to
            // 7, 8 to 10 and 15 to 17.
            readfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            _adapen = new SNMPCommandField(field, readfield, writeField, writeField2);
            _fieldlist.Add(AdapEn);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Adap. Gain Lvl")
            .SetID("ADAPGAINLEVEL")
            .SetUnit("dBm");
            field = new CommandField(fieldConfig, _deviceparameters);
            // The level is exchanged as OctetString, unlike the other adaptive gain settings,
            // which use Integer32.
            readfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.5.1", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            writeField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.6.1", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            writeField2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.7.1", Lextm.SharpSnmpLib.SnmpType.OctetString, readConfig, field.DisplayName);
            _adaplevel = new SNMPCommandField(field, readfield, writeField, writeField2);
            _fieldlist.Add(AdapLevel);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Adap. Gain Speed")
            .SetID("ADAPGAINSPEED")
            .SetUnit("dB/s");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.8.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.9.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.10.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            _adapspeed = new SNMPCommandField(field, readfield, writeField, writeField2);
            _fieldlist.Add(AdapSpeed);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Adap. Gain Max. Gain")
            .SetID("ADAPGAINMAXGAIN")
            .SetUnit("dB");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.15.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.16.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.17.1", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            _adapGainMaxGain = new SNMPCommandField(field, readfield, writeField, writeField2);
            _fieldlist.Add(AdapGainMaxGain);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Comp. DL Low Pow. En.").SetID("LPOW");
            field = new CommandField(fieldConfig, _deviceparameters);
            // These two settings live in a different subtree and their OIDs end in .0 instead of
            // .1, again with read, write and second write in columns 2, 3 and 4.
            readfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.2.0", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.3.0", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.4.0", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            CompositeDownlinkLowPowerEnable = new SNMPCommandField(field, readfield, writeField, writeField2);
            _fieldlist.Add(CompositeDownlinkLowPowerEnable);

            fieldConfig = new CommandFieldConfig();
            fieldConfig.SetDisplayName("Comp. DL Low Pow. Lev.").SetID("COMPLPOWL").SetUnit("dBm");
            field = new CommandField(fieldConfig, _deviceparameters);
            readfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.2.0", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.3.0", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            writeField2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.4.0", Lextm.SharpSnmpLib.SnmpType.Integer32, readConfig, field.DisplayName);
            CompositeDownlinkLowPower = new SNMPCommandField(field, readfield, writeField, writeField2);
            _fieldlist.Add(CompositeDownlinkLowPower);
        }

        /// <summary>
        /// Each flagged entry gives alarm level 2, otherwise 0; the indexes used are 4, 5, 6, 7, 9,
        /// 10, 11 and, for the power manager, 28 and 29.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // The empty catch swallows any failure, such as a short list: with only 10 entries,
            // indexes 9, 5 and 6 are applied, then index 10 throws and every later field keeps its
            // previous level.
            try
            {
                if (alarmlist != null)
                {
                    // Entries are applied in the written order, not index order, which decides
                    // which fields are updated before a short list throws.
                    CompDownlinkLowPowerAlarm.SetAlarmLevel(alarmlist[9] ? 2 : 0);

                    CenterVoltage.FieldObject.SetAlarmLevel(alarmlist[5] ? 2 : 0);
                    CenterCurrent.FieldObject.SetAlarmLevel(alarmlist[6] ? 2 : 0);
                    LModuleVoltage.FieldObject.SetAlarmLevel(alarmlist[10] ? 2 : 0);
                    HModuleVoltage.FieldObject.SetAlarmLevel(alarmlist[11] ? 2 : 0);
                    FanState.FieldObject.SetAlarmLevel(alarmlist[7] ? 2 : 0);
                    // RF state takes its alarm from the displayed text instead of the list: any
                    // text containing OFF in any casing, for example Off, gives level 2.
                    RFState.FieldObject.SetAlarmLevel(RFState.FieldObject.MomText.ToUpper().Contains("OFF") ? 2 : 0);

                    Tamper.FieldObject.SetAlarmLevel(alarmlist[4] ? 2 : 0);
                    Tamper.FieldObject.SetMomValue(alarmlist[4] ? "OPEN" : "CLOSED");

                    // The alarm level follows the visibility set by HandleOptionalFields, so a
                    // hidden power manager field always reads 0.
                    if (PowerManagerState.FieldObject.ControlVisible == Visibility.Visible)
                    {
                        // Case-insensitive: Connected and CONNECTED both match; only when
                        // connected are alarm bits 28 and 29 consulted, and the list must then
                        // hold at least 30 entries.
                        if (PowerManagerState.FieldObject.MomText.ToUpper() == "CONNECTED")
                        {
                            PowerManagerState.FieldObject.SetAlarmLevel((alarmlist[28] | alarmlist[29]) ? 2 : 0);
                        }
                        else
                        {
                            // A visible power manager that does not read as connected, including
                            // any unexpected text, is always treated as an alarm.
                            PowerManagerState.FieldObject.SetAlarmLevel(2);
                        }
                    }
                    else
                    {
                        PowerManagerState.FieldObject.SetAlarmLevel(0);
                    }

                }
            }
            catch { }
        }

        /// <summary>
        /// Shows or hides the power manager field based on feature 20 and keeps FieldList in step,
        /// so hidden fields are not polled.
        /// </summary>
        protected virtual void HandleOptionalFields()
        {
            bool controlVisible = _isFeatureSupported?.Invoke(20) ?? false;

            if (controlVisible)
            {
                PowerManagerState.FieldObject.ControlVisible = Visibility.Visible;
            }
            else
            {
                PowerManagerState.FieldObject.ControlVisible = Visibility.Collapsed;
            }

            // The Contains check keeps repeated calls from adding the field twice; removal when
            // unsupported is harmless if it is already gone.
            if (controlVisible && !FieldList.Contains(PowerManagerState))
            {
                FieldList.Add(PowerManagerState);
            }
            else if (!controlVisible)
            {
                FieldList.Remove(PowerManagerState);
            }
        }

        /// <summary>
        /// Only RF on/off, adaptive gain enable and adaptive gain level are compared; a difference
        /// between the displayed and the current text in any of them counts as a mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return RFOnOff.FieldObject.MomDisplayText != RFOnOff.FieldObject.MomText
                || AdapEn.FieldObject.MomDisplayText != AdapEn.FieldObject.MomText
                || AdapLevel.FieldObject.MomDisplayText != AdapLevel.FieldObject.MomText;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// HandleOptionalFields runs first so the returned list reflects current feature support; a
        /// field built with write OIDs can contribute up to three objects, the optional two only
        /// when not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            HandleOptionalFields();
            List<object> fields = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                fields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    fields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    fields.Add(field.SNMPObjectFac);
            }
            return fields;
        }
        /// <summary>
        /// Hands both flags to each field in FieldList in order; the method itself always reports
        /// success.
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
        /// Both lists are built directly from the properties, so they do not follow changes made to
        /// FieldList by HandleOptionalFields; only the five settable RF and adaptive gain objects
        /// are returned when onlyconfig is true, fourteen objects otherwise.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldlist = new List<object>();
            if (onlyconfig == true) // Only give configurable fields to pdu (dynamic switchable fields)
            {
                fieldlist.Add(RFOnOff.SNMPObject);
                fieldlist.Add(AdapEn.SNMPObject);
                fieldlist.Add(AdapLevel.SNMPObject);
                fieldlist.Add(AdapSpeed.SNMPObject);
                fieldlist.Add(AdapGainMaxGain.SNMPObject);
            }
            else // Give all other normal fields to pdu
            {
                fieldlist.Add(CenterVoltage.SNMPObject);
                fieldlist.Add(CenterCurrent.SNMPObject);
                fieldlist.Add(LModuleVoltage.SNMPObject);
                fieldlist.Add(HModuleVoltage.SNMPObject);
                fieldlist.Add(FanCurrent.SNMPObject);
                fieldlist.Add(FanState.SNMPObject);
                fieldlist.Add(RFState.SNMPObject);
                fieldlist.Add(Tamper.SNMPObject);
                fieldlist.Add(PowerManagerState.SNMPObject);
                fieldlist.Add(RFOnOff.SNMPObject);
                fieldlist.Add(AdapEn.SNMPObject);
                fieldlist.Add(AdapLevel.SNMPObject);
                fieldlist.Add(AdapSpeed.SNMPObject);
                fieldlist.Add(AdapGainMaxGain.SNMPObject);
            }
            return fieldlist;
        }

        /// <summary>
        /// Exact, case-sensitive comparison: only ENABLED gives true, while Enabled, any other text
        /// or null gives false.
        /// </summary>
        public bool GetAdapGainState()
        {
            if (this.AdapEn.FieldObject.MomText == "ENABLED")
            {
                return true;
            }

            return false;
        }
    }
}
