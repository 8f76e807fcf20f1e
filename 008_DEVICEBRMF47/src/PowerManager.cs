/*
 * Groups the SNMP fields of a power manager: nine status values (type, versions, connection,
 * supply voltages, supply states and relay) and five switching thresholds. InitFields creates each
 * field with its OID and token type, attaches value converters to the connection, supply-state and
 * relay fields, and appends them to _fieldlist in a fixed order. GetFields and GetSNMPFields
 * follow that order. After SyncData refreshes the fields, IsBlockError flags a lost connection and
 * IsParameterMismatch flags any threshold whose display text differs from its current text.
 * GetFieldConfig returns either the five thresholds alone or all fourteen created fields.
 */
using System;
using System.Collections.Generic;

using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using System.Windows;

namespace DEVICE_BRMF47
{
    public class PowerManager : DevParamBlock
    {
        /// <summary>
        /// Status fields. Each one is created once in InitFields and exposed through a matching
        /// property.
        /// </summary>
        private SNMPCommandField _managertype;
        private SNMPCommandField _managerhw;
        private SNMPCommandField _managerfw;
        private SNMPCommandField _managerconnected;
        private SNMPCommandField _mainsupply;
        private SNMPCommandField _batterysupply;
        private SNMPCommandField _mainsupplystate;
        private SNMPCommandField _batterysupplystate;
        private SNMPCommandField _relaystate;

        /// <summary>
        /// The fields from _maintobattery to _batteryswitchofftime are the thresholds that
        /// GetFieldConfig returns when onlyconfig is set and that IsParameterMismatch compares.
        /// </summary>
        private SNMPCommandField _maintobattery;
        private SNMPCommandField _batterytomain;
        private SNMPCommandField _batteryguard;
        private SNMPCommandField _batteryturnon;
        private SNMPCommandField _batteryswitchofftime;
        private SNMPCommandField _relaydebug;


        /// <summary>
        /// Fields are built in the constructor, so the status and threshold fields exist as soon as
        /// construction returns.
        /// </summary>
        public PowerManager(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        /// <summary>
        /// InitFields appends fields through these properties, so each property and its list entry
        /// refer to the same object.
        /// </summary>
        public SNMPCommandField ManagerType { get { return _managertype; } }
        public SNMPCommandField ManagerHW { get { return _managerhw; } }
        public SNMPCommandField ManagerFW { get { return _managerfw; } }
        public SNMPCommandField ManagerConnected { get { return _managerconnected; } }
        public SNMPCommandField MainSupply { get { return _mainsupply; } }
        public SNMPCommandField BatterySupply { get { return _batterysupply; } }
        public SNMPCommandField MainSupplyState { get { return _mainsupplystate; } }
        public SNMPCommandField BatterySupplyState { get { return _batterysupplystate; } }
        public SNMPCommandField RelayState { get { return _relaystate; } }


        public SNMPCommandField MainToBattery { get { return _maintobattery; } }
        public SNMPCommandField BatterytoMain { get { return _batterytomain; } }
        public SNMPCommandField BatteryGuard { get { return _batteryguard; } }
        public SNMPCommandField BatteryTurnOn { get { return _batteryturnon; } }
        public SNMPCommandField BatterySwitchOffTime { get { return _batteryswitchofftime; } }
        public SNMPCommandField RelayDebug { get { return _relaydebug; } }


        /// <summary>
        /// Each block pairs a CommandField (display name, unit and a third text argument that is
        /// empty except on thresholds) with an SNMPField. The order of the Add calls sets the field
        /// order everywhere else.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpcfg = null;
            CommandField cmdfield = null;
            SNMPField snmpfield = null;


            // Built once from actparameters and shared by every field in this block.
            snmpcfg = SNMPConfig.GetConfig(actparameters);

            // Type and both version fields are read as strings with no unit and no converter.
            cmdfield = new CommandField("Type", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.5.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _managertype = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.ManagerType);

            cmdfield = new CommandField("HW. Version", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.10.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _managerhw = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.ManagerHW);

            cmdfield = new CommandField("FW. Version", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.15.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _managerfw = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.ManagerFW);

            // Connection is read as an integer and passed through InConnectedConverter.
            // IsBlockError later compares this field's text with CONNECTED.
            cmdfield = new CommandField("Connection", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", SNMPField.INTEGER_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _managerconnected = new SNMPCommandField(cmdfield, snmpfield, null, null, new FieldValueConverter(BRMF47Parameters.InConnectedConverter), null, null);
            _fieldlist.Add(this.ManagerConnected);

            // Supply voltages are read as strings, with "V" as the display unit.
            cmdfield = new CommandField("Main Supply", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.5.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);

            _mainsupply = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.MainSupply);

            cmdfield = new CommandField("Battery Supply", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.10.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);

            _batterysupply = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.BatterySupply);

            // Both supply states use InLowOkConverter and the relay uses InRelayConverter. All
            // three raw values arrive as strings.
            cmdfield = new CommandField("Main Supply State", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.15.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _mainsupplystate = new SNMPCommandField(cmdfield, snmpfield, null, null, new FieldValueConverter(BRMF47Parameters.InLowOkConverter), null, null);
            _fieldlist.Add(this.MainSupplyState);

            cmdfield = new CommandField("Battery State", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.20.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);

            _batterysupplystate = new SNMPCommandField(cmdfield, snmpfield, null, null, new FieldValueConverter(BRMF47Parameters.InLowOkConverter), null, null);
            _fieldlist.Add(this.BatterySupplyState);

            cmdfield = new CommandField("Relay State", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.25.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);

            _relaystate = new SNMPCommandField(cmdfield, snmpfield, null, null, new FieldValueConverter(BRMF47Parameters.InRelayConverter), null, null);
            _fieldlist.Add(this.RelayState);

            // --------- GETTERS ---------------------------
            #region Gets

            cmdfield = new CommandField("Main to Battery", "V", "PMMTB", "", _deviceparameters, "---", Visibility.Visible);
            // The voltage thresholds are read as strings in volts and carry a non-empty third
            // argument, unlike the status fields.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.5.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _maintobattery = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.MainToBattery);

            cmdfield = new CommandField("Battery to Main", "V", "PMBTM", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.10.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _batterytomain = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.BatterytoMain);

            cmdfield = new CommandField("Battery Guard Voltage", "V", "PMBGU", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.15.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _batteryguard = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.BatteryGuard);

            cmdfield = new CommandField("Battery Turn On Voltage", "V", "PMBTO", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.20.0", SNMPField.STRING_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _batteryturnon = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.BatteryTurnOn);

            // Unlike the voltage thresholds, the timeout is an integer token shown in seconds.
            cmdfield = new CommandField("Battery Timeout", "s", "PMBSOT", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.25.0", SNMPField.INTEGER_TOKEN, snmpcfg, cmdfield.DisplayName, -1);
            _batteryswitchofftime = new SNMPCommandField(cmdfield, snmpfield, null, null, null);
            _fieldlist.Add(this.BatterySwitchOffTime);
            #endregion
        }


        /// <summary>
        /// Returns FieldList as it is, without copying it.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Ini and Fac objects are optional on each field, so only the non-null ones are added
        /// after the main SNMP object.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null
                    )
                    snmpfields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }
        public void RefreshAlarms(List<bool> alarmlist)
        {
        }
        /// <summary>
        /// Keeps any error the base reports and adds one when the connection text, upper-cased, is
        /// anything other than CONNECTED. An empty value therefore counts as an error.
        /// </summary>
        public override bool IsBlockError()
        {
            bool result = base.IsBlockError();

            result |= !((this.ManagerConnected.FieldObject.MomText.ToUpper() == "CONNECTED"));

            return result;
        }
        /// <summary>
        /// True as soon as any of the five thresholds shows display text different from its current
        /// text. Status fields are not checked.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool result =
                (MainToBattery.FieldObject.MomDisplayText != MainToBattery.FieldObject.MomText ||
                BatterytoMain.FieldObject.MomDisplayText != BatterytoMain.FieldObject.MomText ||
                BatteryGuard.FieldObject.MomDisplayText != BatteryGuard.FieldObject.MomText ||
                BatteryTurnOn.FieldObject.MomDisplayText != BatteryTurnOn.FieldObject.MomText ||
                BatterySwitchOffTime.FieldObject.MomDisplayText != BatterySwitchOffTime.FieldObject.MomText)
                ;
            return result;

        }

        /// <summary>
        /// Syncs every field in list order and always returns true. No derived state is recomputed
        /// here.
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
        /// With onlyconfig set, returns only the five thresholds. Otherwise it returns all fourteen
        /// created fields.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpfields = new List<object>();
            if (onlyconfig)
            {
                snmpfields.Add(MainToBattery.SNMPObject);
                snmpfields.Add(BatterytoMain.SNMPObject);
                snmpfields.Add(BatteryGuard.SNMPObject);
                snmpfields.Add(BatteryTurnOn.SNMPObject);
                snmpfields.Add(BatterySwitchOffTime.SNMPObject);
            }
            else
            {

                // Listed in the same order in which InitFields added them to _fieldlist.
                snmpfields.Add(ManagerType.SNMPObject);
                snmpfields.Add(ManagerHW.SNMPObject);
                snmpfields.Add(ManagerFW.SNMPObject);
                snmpfields.Add(ManagerConnected.SNMPObject);
                snmpfields.Add(MainSupply.SNMPObject);
                snmpfields.Add(BatterySupply.SNMPObject);
                snmpfields.Add(MainSupplyState.SNMPObject);
                snmpfields.Add(BatterySupplyState.SNMPObject);
                snmpfields.Add(RelayState.SNMPObject);
                snmpfields.Add(MainToBattery.SNMPObject);
                snmpfields.Add(BatterytoMain.SNMPObject);
                snmpfields.Add(BatteryGuard.SNMPObject);
                snmpfields.Add(BatteryTurnOn.SNMPObject);
                snmpfields.Add(BatterySwitchOffTime.SNMPObject);
            }

            return snmpfields;
        }

    }
}
