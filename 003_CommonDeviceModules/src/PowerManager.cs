/*
 * Builds fourteen SNMP-backed fields for a power-manager unit and reports on them as a parameter
 * block. InitFields pairs a CommandField, which holds the label, unit and display settings, with
 * an SNMPField at a fixed OID for each value. All fields share one SNMPConfig built from the
 * constructor parameters, and they are appended to _fieldlist in one fixed order. SyncData and
 * GetSNMPFields walk that list, while GetFieldConfig, RefreshAlarms, IsBlockError and
 * IsParameterMismatch name fields directly and read their current values. Because of this,
 * InitFields must have run before any of these methods are called.
 */
using System;
using System.Collections.Generic;

using CommonHelpers;
using MelveTro;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using Lextm.SharpSnmpLib;

namespace CommonDeviceModules
{
    /// <summary>
    /// Five fields, MainToBattery through BatterySwitchOffTime, are the only ones created with a
    /// non-empty third CommandField argument. The same five are the ones IsParameterMismatch
    /// compares and the ones GetFieldConfig returns when onlyconfig is set.
    /// </summary>
    public class PowerManager: DevParamBlock
    {
        #region Constructor
        /// <summary>
        /// The base constructor runs first. InitFields then assigns a new _fieldlist and creates
        /// every field, so the field properties stay null until that call returns.
        /// </summary>
        public PowerManager(Dictionary<string, string> parameters, IParam deviceparameters = null):base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }
        #endregion;

        #region Monitor Fields
        /// <summary>
        /// The fields from _managertype through _batteryswitchofftime are assigned in InitFields
        /// and exposed unchanged through the get-only properties below.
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
        private SNMPCommandField _maintobattery;
        private SNMPCommandField _batterytomain;
        private SNMPCommandField _batteryguard;
        private SNMPCommandField _batteryturnon;
        private SNMPCommandField _batteryswitchofftime;
        private SNMPCommandField _relaydebug;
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

        #endregion

        #region Functions

        /// <summary>
        /// Every field is made in three steps: a CommandField for the display side, an SNMPField
        /// that binds an OID and SNMP type and is labelled with that CommandField's DisplayName,
        /// and an SNMPCommandField that joins the two and is appended to _fieldlist. The append
        /// order is the order SyncData and GetSNMPFields later walk.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replacing the list here drops anything already in it, so anything meant to be synced
            // or exported must be added after this method runs.
            _fieldlist = new List<SNMPCommandField>();

            // One configuration object is shared by all fourteen fields, so they are all read with
            // the same settings taken from the constructor parameters.
            SNMPConfig actconfig = SNMPConfig.GetConfig(actparameters);
            CommandField actfieldd;
            SNMPChannel.SNMPField actsnmpfield;

            // The OIDs form three groups under a common prefix. The identity and connection fields
            // end in .10.5.x.0, the supply readings and states end in .10.10.x.0, and the settings
            // end in .10.15.x.0, with x counting 5, 10, 15 and so on.
            actfieldd = new CommandField("Type", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.5.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _managertype = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(ManagerType);

            actfieldd = new CommandField("HW. Version", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.10.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _managerhw = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(ManagerHW);

            actfieldd = new CommandField("FW. Version", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.15.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _managerfw = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(ManagerFW);

            // This field is read as Integer32 rather than OctetString and is given
            // InConnectedConverter. IsBlockError later reads its MomText.
            actfieldd = new CommandField("Connection", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0",
                SnmpType.Integer32, actconfig, actfieldd.DisplayName);
            _managerconnected = new SNMPCommandField(actfieldd, actsnmpfield, null, null,
                new FieldValueConverter(TetraDigitOffAirParameterBase.InConnectedConverter));
            _fieldlist.Add(ManagerConnected);


            // The two supply voltages use unit "V", are read as OctetString and have no converter.
            // RefreshAlarms flags them together with their matching state fields.
            actfieldd = new CommandField("Main Supply", "V", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.5.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _mainsupply = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(MainSupply);


            actfieldd = new CommandField("Battery Supply", "V", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.10.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _batterysupply = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(BatterySupply);


            // Both supply state fields use InLowOkConverter. RefreshAlarms sets the alarm level of
            // each state together with its voltage.
            actfieldd = new CommandField("Main Supply State", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.15.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _mainsupplystate = new SNMPCommandField(actfieldd, actsnmpfield, null, null,
                new FieldValueConverter(TetraDigitOffAirParameterBase.InLowOkConverter));
            _fieldlist.Add(MainSupplyState);

            actfieldd = new CommandField("Battery State", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.20.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _batterysupplystate = new SNMPCommandField(actfieldd, actsnmpfield, null, null,
                new FieldValueConverter(TetraDigitOffAirParameterBase.InLowOkConverter));
            _fieldlist.Add(BatterySupplyState);

            // Relay State is the only field given InRelayConverter. No alarm logic in this class
            // reads it.
            actfieldd = new CommandField("Relay State", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.25.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _relaystate = new SNMPCommandField(actfieldd, actsnmpfield, null, null,
                new FieldValueConverter(TetraDigitOffAirParameterBase.InRelayConverter));
            _fieldlist.Add(RelayState);

            // This is the first of the five settings fields, each created with a non-empty third
            // CommandField argument. Whenever a settings field is added or removed,
            // IsParameterMismatch and the onlyconfig branch of GetFieldConfig must be updated to
            // match.
            actfieldd = new CommandField("Main to Battery", "V", "PMMTB", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.5.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _maintobattery = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(MainToBattery);

            actfieldd = new CommandField("Battery to Main", "V", "PMBTM", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.10.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _batterytomain = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(BatterytoMain);

            actfieldd = new CommandField("Battery Guard Voltage", "V", "PMBGU", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.15.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _batteryguard = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(BatteryGuard);

            actfieldd = new CommandField("Battery Turn On Voltage", "V", "PMBTO", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.20.0",
                SnmpType.OctetString, actconfig, actfieldd.DisplayName);
            _batteryturnon = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(BatteryTurnOn);

            // This is the only settings field read as Integer32 and the only one with unit "s".
            // The other four settings are voltages read as OctetString.
            actfieldd = new CommandField("Battery Timeout", "s", "PMBSOT", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.25.0",
                SnmpType.Integer32, actconfig, actfieldd.DisplayName);
            _batteryswitchofftime = new SNMPCommandField(actfieldd, actsnmpfield);
            _fieldlist.Add(BatterySwitchOffTime);
        }
        #endregion

        /// <summary>
        /// Returns the FieldList built by InitFields itself, not a copy.
        /// </summary>
        public override List<SNMPCommandField> GetFields() { return FieldList; }
        /// <summary>
        /// Collects SNMP objects field by field in list order. Each field contributes its main
        /// SNMPObject, then its Ini object and its Fac object when those are not null. For example,
        /// a field with an Ini object but no Fac object adds two entries, and a field with neither
        /// adds one.
        /// </summary>
        public override List<Object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> actobjs = new List<object>();

            foreach (SNMPCommandField actcommandfield in FieldList)
            {
                actobjs.Add(actcommandfield.SNMPObject);
                if (actcommandfield.SNMPObjectIni != null)
                {
                    actobjs.Add(actcommandfield.SNMPObjectIni);
                }
                if (actcommandfield.SNMPObjectFac != null)
                {
                    actobjs.Add(actcommandfield.SNMPObjectFac);
                }
                
            }
            return actobjs;
        }

        /// <summary>
        /// Uses two positions of the alarm list: entry 29 drives the main supply pair and entry 28
        /// drives the battery pair. A set flag gives both fields of the pair alarm level 2, and a
        /// clear flag resets both to 0. The list must hold at least 30 entries, or indexing it
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist[29])
            {
                MainSupply.FieldObject.SetAlarmLevel(2);
                MainSupplyState.FieldObject.SetAlarmLevel(2);
            }
            else
            {
                MainSupply.FieldObject.SetAlarmLevel(0);
                MainSupplyState.FieldObject.SetAlarmLevel(0);
            }

            if (alarmlist[28])
            {
                BatterySupply.FieldObject.SetAlarmLevel(2);
                BatterySupplyState.FieldObject.SetAlarmLevel(2);
            }
            else
            {
                BatterySupply.FieldObject.SetAlarmLevel(0);
                BatterySupplyState.FieldObject.SetAlarmLevel(0);
            }
        }

        /// <summary>
        /// The block is in error if the base class reports an error or if the connection text,
        /// upper-cased, is not exactly "CONNECTED". For example, "Connected" passes but
        /// "Disconnected" does not. The non-short-circuit | evaluates both operands every time.
        /// </summary>
        public override Boolean IsBlockError()
        {
            return (base.IsBlockError() | ManagerConnected.FieldObject.MomText.ToUpper() != "CONNECTED");
        }

        /// <summary>
        /// Returns true as soon as any of the five settings fields shows display text that differs
        /// from its MomText. The || stops at the first difference, and only these five fields are
        /// compared.
        /// </summary>
        public override Boolean IsParameterMismatch()
        {
            return (MainToBattery.FieldObject.MomDisplayText != MainToBattery.FieldObject.MomText
                || BatterytoMain.FieldObject.MomDisplayText != BatterytoMain.FieldObject.MomText
                || BatteryGuard.FieldObject.MomDisplayText != BatteryGuard.FieldObject.MomText
                || BatteryTurnOn.FieldObject.MomDisplayText != BatteryTurnOn.FieldObject.MomText
                || BatterySwitchOffTime.FieldObject.MomDisplayText != BatterySwitchOffTime.FieldObject.MomText
                );
        }
        /// <summary>
        /// Syncs every field in list order, passing both flags through unchanged. The method always
        /// returns true, whatever the individual syncs do.
        /// </summary>
        public override Boolean SyncData(Boolean autorefresh = true, Boolean forcerefresh = false)
        {
            foreach (SNMPCommandField actcommandfield in FieldList)
            {
                actcommandfield.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }


        /// <summary>
        /// With onlyconfig set, only the five settings objects are returned. Otherwise the result
        /// holds all fourteen main SNMP objects in the same order as _fieldlist. Ini and Fac
        /// objects are never included, unlike in GetSNMPFields.
        /// </summary>
        public override List<object> GetFieldConfig(Boolean superuser, Boolean onlyconfig)
        {
            List<object> actobjs = new List<object>();

            if (onlyconfig)
            {
                actobjs.Add(MainToBattery.SNMPObject);
                actobjs.Add(BatterytoMain.SNMPObject);
                actobjs.Add(BatteryGuard.SNMPObject);
                actobjs.Add(BatteryTurnOn.SNMPObject);
                actobjs.Add(BatterySwitchOffTime.SNMPObject);
            }
            else
            {
                actobjs.Add(ManagerType.SNMPObject);
                actobjs.Add(ManagerHW.SNMPObject);
                actobjs.Add(ManagerFW.SNMPObject);
                actobjs.Add(ManagerConnected.SNMPObject);
                actobjs.Add(MainSupply.SNMPObject);
                actobjs.Add(BatterySupply.SNMPObject);
                actobjs.Add(MainSupplyState.SNMPObject);
                actobjs.Add(BatterySupplyState.SNMPObject);
                actobjs.Add(RelayState.SNMPObject);

                actobjs.Add(MainToBattery.SNMPObject);
                actobjs.Add(BatterytoMain.SNMPObject);
                actobjs.Add(BatteryGuard.SNMPObject);
                actobjs.Add(BatteryTurnOn.SNMPObject);
                actobjs.Add(BatterySwitchOffTime.SNMPObject);
            }
            return actobjs;
        }
    }
}
