using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_DDAS
{
    /// <summary>
    /// This block holds the central unit's measurements, states and writable RF and adaptive gain
    /// settings. Alarm levels are derived from the device alarm flag list by position.
    /// </summary>
    public class CenterProperties : DevParamBlock
    {
        /// <summary>
        /// Center voltage
        /// </summary>
        SNMPCommandField _centervoltage;
        /// <summary>
        /// Center current
        /// </summary>
        SNMPCommandField _centercurrent;
        /// <summary>
        /// Low module voltage
        /// </summary>
        SNMPCommandField _lmodulevoltage;
        /// <summary>
        /// High module voltage
        /// </summary>
        SNMPCommandField _hmodulevoltage;
        /// <summary>
        /// Fan current
        /// </summary>
        SNMPCommandField _fancurrent;
        /// <summary>
        /// Fan state
        /// </summary>
        SNMPCommandField _fanstate;
        /// <summary>
        /// RF on off state (mom)
        /// </summary>
        SNMPCommandField _rfstate;
        /// <summary>
        /// RF on off (mom)
        /// </summary>
        SNMPCommandField _rfonoff;
        /// <summary>
        /// Adaptive gain enabled (mom)
        /// </summary>
        SNMPCommandField _adapen;
        /// <summary>
        /// Adaptive gain setpoint (mom)
        /// </summary>
        SNMPCommandField _adaplevel;
        /// <summary>
        /// Adaptive gain speed (mom)
        /// </summary>
        SNMPCommandField _adapspeed;
        /// <summary>
        /// Tamper state
        /// </summary>
        SNMPCommandField _tamper;
        /// <summary>
        /// PM state connected or disconnected
        /// </summary>
        SNMPCommandField _powermanagerstate;

        /// <summary>
        /// Initializes a new instance of the <see cref="CenterProperties"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="deviceparameters">The deviceparameters.</param>
        public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters) {
            // InitFields runs after the base constructor has taken the parameters, so the fields
            // can use the stored device parameters.
            InitFields(parameters);
        }

        #region Gets
        /// <summary>
        /// Gets the center voltage.
        /// </summary>
        /// <value>
        /// The center voltage.
        /// </value>
        public SNMPCommandField CenterVoltage { get { return _centervoltage; } }
        /// <summary>
        /// Gets the center current.
        /// </summary>
        /// <value>
        /// The center current.
        /// </value>
        public SNMPCommandField CenterCurrent { get { return _centercurrent; } }
        /// <summary>
        /// Gets the l module voltage.
        /// </summary>
        /// <value>
        /// The l module voltage.
        /// </value>
        public SNMPCommandField LModuleVoltage { get { return _lmodulevoltage; } }
        /// <summary>
        /// Gets the h module voltage.
        /// </summary>
        /// <value>
        /// The h module voltage.
        /// </value>
        public SNMPCommandField HModuleVoltage { get { return _hmodulevoltage; } }
        /// <summary>
        /// Gets the fan current.
        /// </summary>
        /// <value>
        /// The fan current.
        /// </value>
        public SNMPCommandField FanCurrent { get { return _fancurrent; } }
        /// <summary>
        /// Gets the state of the fan.
        /// </summary>
        /// <value>
        /// The state of the fan.
        /// </value>
        public SNMPCommandField FanState { get { return _fanstate; } }
        /// <summary>
        /// Gets the state of the RF.
        /// </summary>
        /// <value>
        /// The state of the RF.
        /// </value>
        public SNMPCommandField RFState { get { return _rfstate; } }
        /// <summary>
        /// Gets the RF on off.
        /// </summary>
        /// <value>
        /// The RF on off.
        /// </value>
        public SNMPCommandField RFOnOff { get { return _rfonoff; } }
        /// <summary>
        /// Gets the adap en.
        /// </summary>
        /// <value>
        /// The adap en.
        /// </value>
        public SNMPCommandField AdapEn { get { return _adapen; } }
        /// <summary>
        /// Gets the adap level.
        /// </summary>
        /// <value>
        /// The adap level.
        /// </value>
        public SNMPCommandField AdapLevel { get { return _adaplevel; } }
        /// <summary>
        /// Gets the adap speed.
        /// </summary>
        /// <value>
        /// The adap speed.
        /// </value>
        public SNMPCommandField AdapSpeed { get { return _adapspeed; } }
        /// <summary>
        /// Gets the tamper.
        /// </summary>
        /// <value>
        /// The tamper.
        /// </value>
        public SNMPCommandField Tamper { get { return _tamper; } }
        /// <summary>
        /// Gets the state of the power manager.
        /// </summary>
        /// <value>
        /// The state of the power manager.
        /// </value>
        public SNMPCommandField PowerManagerState { get { return _powermanagerstate; } }
        #endregion Gets

        /// <summary>
        /// Changes the display index.
        /// </summary>
        /// <param name="newindex">The newindex.</param>
        public override void ChangeDisplayIndex(int newindex) {
            // The list is null until InitFields runs. Every field gets the same display index.
            if (_fieldlist != null) {
                foreach (SNMPCommandField field in _fieldlist) {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        /// <summary>
        /// Inits the fields.
        /// </summary>
        /// <param name="actparameters">The act parameters.</param>
        protected override void InitFields(Dictionary<string, string> actparameters) {

            // A new list is created on each call, so calling again replaces all fields rather than
            // adding to them. List order is the order used by SyncData and GetSNMPFields.
            this._fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField cmdfield = null;

            // One SNMPConfig is built from the parameters and shared by every SNMP object in this
            // block.
            config = SNMPConfig.GetConfig(actparameters);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Center Voltage").SetUnit("V"), _deviceparameters, "---");
            var field01 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.1.0",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            _centervoltage = new SNMPCommandField(cmdfield, field01, null, null);
            this._fieldlist.Add(CenterVoltage);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Center Current").SetUnit("A"), _deviceparameters, "---");
            var field02 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.2.0",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            _centercurrent = new SNMPCommandField(cmdfield, field02, null, null);
            this._fieldlist.Add(CenterCurrent);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("L Module Voltage").SetUnit("V"), _deviceparameters, "---");
            var field03 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.3.0",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            _lmodulevoltage = new SNMPCommandField(cmdfield, field03, null, null);
            this._fieldlist.Add(LModuleVoltage);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("H Module Voltage").SetUnit("V"), _deviceparameters, "---");
            var field04 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.4.0",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            _hmodulevoltage = new SNMPCommandField(cmdfield, field04, null, null);
            this._fieldlist.Add(HModuleVoltage);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Current").SetUnit("A"), _deviceparameters, "---");
            var field05 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.5.0",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            _fancurrent = new SNMPCommandField(cmdfield, field05, null, null);
            this._fieldlist.Add(FanCurrent);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Fan State"), _deviceparameters, "---");
            var field06 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.6.0",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            _fanstate = new SNMPCommandField(cmdfield, field06, null, null);
            this._fieldlist.Add(FanState);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("RF State"), _deviceparameters, "---");
            var field07 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.9.0",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            // The converter is passed through the SNMPCommandField constructor here. The fields
            // below set it on the CommandFieldConfig instead.
            _rfstate = new SNMPCommandField(cmdfield, field07, null, null, new FieldValueConverter(DDASParameters.InOnOffErrorConverter), null, null);
            this._fieldlist.Add(RFState);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Tamper"), _deviceparameters, "---");
            // Both SNMP objects stay null. RefreshAlarms fills this field from the alarm list
            // instead of a device read.
            var field08 = (SNMPChannel.SNMPField)null;
            var field09 = (SNMPChannel.SNMPField)null;
            _tamper = new SNMPCommandField(cmdfield, field08, field09, null);
            this._fieldlist.Add(Tamper);

            // The integer state goes through InConnectedConverter. RefreshAlarms compares the
            // converted text against CONNECTED.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Power Manager")
                .SetFieldValueConverter(new FieldValueConverter(DDASParameters.InConnectedConverter)), _deviceparameters, "---");
            var field10 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            _powermanagerstate = new SNMPCommandField(cmdfield, field10, null, null);
            this._fieldlist.Add(PowerManagerState);

            // This is a second field with the display name RF State. The read-only _rfstate reads
            // one object. This one has ID RFPOWEN and three objects, and it converts both read and
            // sent values with the same on/off/error converter.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("RF State")
                .SetFieldValueConverter(new FieldValueConverter(DDASParameters.InOnOffErrorConverter)).SetSendValueConverter(new SendValueConverter(DDASParameters.InOnOffErrorConverter))
                .SetID("RFPOWEN"), _deviceparameters, "---");
            var field11 = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.2.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            var field12 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.3.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            var field13 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.4.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            _rfonoff = new SNMPCommandField(cmdfield, field11, field12, field13);
            this._fieldlist.Add(RFOnOff);

            // The display name ends with a trailing space. Read and sent values both go through
            // the enabled/disabled converter.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Adap. Gain ")
                .SetFieldValueConverter(new FieldValueConverter(DDASParameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(DDASParameters.InEnabledDisabledConverter))
                .SetID("ADAPGAINEN"), _deviceparameters, "---");
            var field20 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.2.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            var field21 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.3.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            var field22 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.4.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            _adapen = new SNMPCommandField(cmdfield, field20, field21, field22);
            this._fieldlist.Add(AdapEn);

            // The level has no converter and is read as a string with unit dBm. Its text is passed
            // through unchanged.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Adap. Gain Lvl")
                .SetID("ADAPGAINLEVEL").SetUnit("dBm"), _deviceparameters, "---");
            var field23 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.5.1",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            var field24 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.6.1",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            var field25 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.7.1",
                SnmpType.OctetString, config, cmdfield.DisplayName, -1, 2, 1500);
            _adaplevel = new SNMPCommandField(cmdfield, field23, field24, field25);
            this._fieldlist.Add(AdapLevel);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Adap. Gain Speed")
                .SetID("ADAPGAINSPEED").SetUnit("dB/s"), _deviceparameters, "---");
            var field26 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.8.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            var field27 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.9.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            var field28 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.10.1",
                SnmpType.Integer32, config, cmdfield.DisplayName, -1, 2, 1500);
            _adapspeed = new SNMPCommandField(cmdfield, field26, field27, field28);
            this._fieldlist.Add(AdapSpeed);
        }

        /// <summary>
        /// Refreshes the alarms.
        /// </summary>
        /// <param name="alarmlist">The alarmlist.</param>
        public override void RefreshAlarms(List<bool> alarmlist) {
            // Any exception is swallowed. An alarm list with fewer than 30 entries throws at the
            // first missing index, and every field after that keeps its previous alarm level and
            // value.
            try {
                if (alarmlist != null) {
                    // The (byte) cast types the conditional as byte, because the constant 2 fits
                    // in a byte. Flag set gives level 2, otherwise 0.
                    CenterVoltage.FieldObject.SetAlarmLevel((alarmlist[5]) ? 2 : 0);
                    CenterCurrent.FieldObject.SetAlarmLevel((alarmlist[6]) ? 2 : 0);
                    LModuleVoltage.FieldObject.SetAlarmLevel((alarmlist[10]) ? 2 : 0);
                    HModuleVoltage.FieldObject.SetAlarmLevel((alarmlist[11]) ? 2 : 0);
                    FanState.FieldObject.SetAlarmLevel((alarmlist[7]) ? 2 : 0);
                    // The RF alarm ignores the alarm flags and comes from the converted text
                    // alone. Any text containing OFF, in any letter case, raises level 2.
                    RFState.FieldObject.SetAlarmLevel((RFState.FieldObject.MomText.ToUpper().Contains("OFF")) ? 2 : 0);
                    Tamper.FieldObject.SetAlarmLevel((alarmlist[4]) ? 2 : 0);
                    // Tamper has no SNMP objects, so this call is the only place its value is set.
                    // OPEN or CLOSED follows flag 4.
                    Tamper.FieldObject.SetMomValue((alarmlist[4]) ? "OPEN" : "CLOSED", false, false, true);
                    // The power manager is always at alarm level 2 unless its converted text reads
                    // CONNECTED, in any letter case. Only while connected do flags 28 and 29
                    // decide the level.
                    if (PowerManagerState.FieldObject.MomText.ToUpper() == "CONNECTED") {
                        // The non-short-circuit | reads both flags, so index 29 must exist even
                        // when flag 28 is already set.
                        PowerManagerState.FieldObject.SetAlarmLevel((alarmlist[28] | alarmlist[29]) ? 2 : 0);
                    } else {
                        PowerManagerState.FieldObject.SetAlarmLevel(2);
                    }
                }
            } catch {}
        }

        /// <summary>
        /// Determines whether [is parameter mismatch].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is parameter mismatch]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsParameterMismatch() {
            // A mismatch exists when the displayed text of any of the three writable settings
            // differs from the device text. These are the same three objects that GetFieldConfig
            // returns when onlyconfig is true.
            return RFOnOff.FieldObject.MomDisplayText != RFOnOff.FieldObject.MomText || AdapEn.FieldObject.MomDisplayText != AdapEn.FieldObject.MomText || AdapLevel.FieldObject.MomDisplayText != AdapLevel.FieldObject.MomText;
        }

        /// <summary>
        /// Gets the fields.
        /// </summary>
        /// <returns></returns>
        public override List<SNMPCommandField> GetFields() {
            return this.FieldList;
        }

        /// <summary>
        /// Gets the SNMP fields.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields() {
            List<object> objectlist = new List<object>();
            foreach (SNMPCommandField item in this.FieldList) {
                // Tamper has no SNMP object (RefreshAlarms fills it), so it adds no entry: a read
                // of a null entry reads nothing and counts as a good read in DeviceWork.
                if (item.SNMPObject != null) {
                    objectlist.Add(item.SNMPObject);
                }
                // Only non-null second and third objects are added, so read-only fields contribute
                // one entry each and writable settings contribute three.
                if (item.SNMPObjectIni != null) {
                    objectlist.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null) {
                    objectlist.Add(item.SNMPObjectFac);
                }
            }
            return objectlist;
        }

        /// <summary>
        /// Syncs the data.
        /// </summary>
        /// <param name="autorefresh">if set to <c>true</c> [autorefresh].</param>
        /// <param name="forcerefresh">if set to <c>true</c> [forcerefresh].</param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false) {
            // Each field syncs in list order. The result is true whatever the fields report.
            foreach (SNMPCommandField item in this.FieldList) {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Gets the field configuration.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig) {
            List<object> objectlist = new List<object>();
            // With onlyconfig set, only the RF on/off, adaptive gain enable and level objects are
            // returned. Otherwise every read field comes first, followed by those three.
            if (onlyconfig) {
                objectlist.Add(RFOnOff.SNMPObject);
                objectlist.Add(AdapEn.SNMPObject);
                objectlist.Add(AdapLevel.SNMPObject);
            } else {
                objectlist.Add(CenterVoltage.SNMPObject);
                objectlist.Add(CenterCurrent.SNMPObject);
                objectlist.Add(LModuleVoltage.SNMPObject);
                objectlist.Add(HModuleVoltage.SNMPObject);
                objectlist.Add(FanCurrent.SNMPObject);
                objectlist.Add(FanState.SNMPObject);
                objectlist.Add(RFState.SNMPObject);
                objectlist.Add(Tamper.SNMPObject);
                objectlist.Add(PowerManagerState.SNMPObject);
                objectlist.Add(RFOnOff.SNMPObject);
                objectlist.Add(AdapEn.SNMPObject);
                objectlist.Add(AdapLevel.SNMPObject);
            }
            return objectlist;
        }

        /// <summary>
        /// Gets the state of the adap gain.
        /// </summary>
        /// <returns></returns>
        public bool GetAdapGainState() {
            // The comparison is exact and case-sensitive, unlike the ToUpper comparisons in
            // RefreshAlarms. Any other text gives false.
            if (this.AdapEn.FieldObject.MomText == "ENABLED") {
                return true;
            }
            return false;
        }
    }
}
