/*
 * Exposes a power manager's identity, readings and settings as SNMP-backed fields of a device
 * parameter block. InitFields builds one SNMPCommandField per object identifier and registers it
 * in the shared field list, and the overrides below work over that list. SyncData handles reads by
 * passing its refresh flags to every field, and alarm flags produced elsewhere are pushed in
 * through RefreshAlarms. Block health comes from the connection field. Five voltage and timeout
 * settings are checked for a mismatch between displayed and current text, and can be returned on
 * their own as the configuration set.
 */
#region using

using System;
using System.Collections.Generic;

using CommonHelpers;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using MelveTro.SNMPChannel;

#endregion

namespace DEVICE_BRPL38
{
    public class PowerManager : DevParamBlock
    {

        #region Private fields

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

        #endregion

        #region Constructor
        /// <summary>
        /// The base constructor finishes first, then InitFields builds the fields from the same
        /// parameter dictionary, so the properties used by the methods below are set once the
        /// constructor returns.
        /// </summary>
        public PowerManager(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #endregion

        #region Properties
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

        #region Protected methods
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Starting from a fresh list means a second call replaces the earlier fields instead
            // of appending duplicates to them.
            _fieldlist = new List<SNMPCommandField>();

            // One configuration, read from the parameter dictionary, is shared by every field
            // created below.
            SNMPConfig actconfig = SNMPConfig.GetConfig(actparameters);

            // cf and snf are scratch variables. Each pair is wrapped into a new SNMPCommandField
            // before being overwritten by the next block.
            CommandField cf;
            SNMPField snf;

            cf = new CommandField("Type", "", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.5.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _managertype = new SNMPCommandField(cf, snf);
            // The property returns the backing field, so that field must be assigned on the line
            // before; adding the property earlier would add null. The order of these additions
            // sets the order used by GetFields, GetSNMPFields and SyncData.
            _fieldlist.Add(ManagerType);

            cf = new CommandField("HW. Version", "", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.10.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _managerhw = new SNMPCommandField(cf, snf);
            _fieldlist.Add(ManagerHW);

            cf = new CommandField("FW. Version", "", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.15.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _managerfw = new SNMPCommandField(cf, snf);
            _fieldlist.Add(ManagerFW);

            cf = new CommandField("Connection", "", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            // Only the connection and state fields get a converter. IsBlockError compares this
            // field's text with CONNECTED, so whatever text this field ends up holding decides
            // block health.
            _managerconnected = new SNMPCommandField(cf, snf, null, null, BRPL38Parameters.InConnectedConverter);
            _fieldlist.Add(ManagerConnected);

            cf = new CommandField("Main Supply", "V", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.5.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _mainsupply = new SNMPCommandField(cf, snf);
            _fieldlist.Add(MainSupply);

            cf = new CommandField("Battery Supply", "V", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.10.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _batterysupply = new SNMPCommandField(cf, snf);
            _fieldlist.Add(BatterySupply);

            cf = new CommandField("Main Supply State", "", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.15.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            // Both supply state fields share one converter. Their alarm level is also set by
            // RefreshAlarms, together with the matching voltage field.
            _mainsupplystate = new SNMPCommandField(cf, snf, null, null, BRPL38Parameters.InLowOkConverter);
            _fieldlist.Add(MainSupplyState);

            cf = new CommandField("Battery State", "", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.20.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _batterysupplystate = new SNMPCommandField(cf, snf, null, null, BRPL38Parameters.InLowOkConverter);
            _fieldlist.Add(BatterySupplyState);

            cf = new CommandField("Relay State", "", "", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.25.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _relaystate = new SNMPCommandField(cf, snf, null, null, BRPL38Parameters.InRelayConverter);
            _fieldlist.Add(RelayState);

            // From here on, each field carries a non-empty third CommandField argument. These five
            // are the settings checked by IsParameterMismatch and returned alone by GetFieldConfig
            // when onlyconfig is set.
            cf = new CommandField("Main to Battery", "V", "PMMTB", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.5.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _maintobattery = new SNMPCommandField(cf, snf);
            _fieldlist.Add(MainToBattery);

            cf = new CommandField("Battery to Main", "V", "PMBTM", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.10.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _batterytomain = new SNMPCommandField(cf, snf);
            _fieldlist.Add(BatterytoMain);

            cf = new CommandField("Battery Guard Voltage", "V", "PMBGU", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.15.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _batteryguard = new SNMPCommandField(cf, snf);
            _fieldlist.Add(BatteryGuard);

            cf = new CommandField("Battery Turn On Voltage", "V", "PMBTO", "", _deviceparameters);
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.20.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _batteryturnon = new SNMPCommandField(cf, snf);
            _fieldlist.Add(BatteryTurnOn);

            cf = new CommandField("Battery Timeout", "s", "PMBSOT", "", _deviceparameters);
            // Unlike the other settings, this one is an Integer32 object, with seconds as its
            // unit.
            snf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.25.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            _batteryswitchofftime = new SNMPCommandField(cf, snf);
            _fieldlist.Add(BatterySwitchOffTime);
        }
        #endregion

        #region Public methods

        public override List<SNMPCommandField> GetFields() { return FieldList; }

        /// <summary>
        /// Flattens every field into its SNMP objects in field list order: the main object always,
        /// then the Ini and Fac objects only when they are non-null. A field with both extra
        /// objects therefore contributes three entries in a row.
        /// </summary>
        public override List<Object> GetSNMPFields() { 
            List<Object> residu = new List<Object>();

            foreach (SNMPCommandField fieldelement in FieldList)
            {
                residu.Add(fieldelement.SNMPObject);

                if (fieldelement.SNMPObjectIni != null)
                {
                    residu.Add(fieldelement.SNMPObjectIni);
                }
                if (fieldelement.SNMPObjectFac != null)
                {
                    residu.Add(fieldelement.SNMPObjectFac);
                }
            }
            return residu; 
        }

        /// <summary>
        /// alarmlist is indexed by DataCollector.ALARM values, so it must be long enough to hold
        /// the main and battery state indexes, or the indexer throws ArgumentOutOfRangeException. A
        /// true flag sets both the voltage reading and its state field to Medium, and false sets
        /// both to None, so each pair always shows the same level.
        /// </summary>
        public void RefreshAlarms(List<Boolean> alarmlist)
        {
            MainSupply.FieldObject.SetAlarmLevel(alarmlist[(int)DataCollector.ALARM.PWR_MAINSTATE] ? (int)AlarmLevel.Medium : (int)AlarmLevel.None);
            MainSupplyState.FieldObject.SetAlarmLevel(alarmlist[(int)DataCollector.ALARM.PWR_MAINSTATE] ? (int)AlarmLevel.Medium : (int)AlarmLevel.None);

            BatterySupply.FieldObject.SetAlarmLevel(alarmlist[(int)DataCollector.ALARM.PWR_BATTERYSTATE] ? (int)AlarmLevel.Medium : (int)AlarmLevel.None);
            BatterySupplyState.FieldObject.SetAlarmLevel(alarmlist[(int)DataCollector.ALARM.PWR_BATTERYSTATE] ? (int)AlarmLevel.Medium : (int)AlarmLevel.None);
        }

        /// <summary>
        /// The non-short-circuit | evaluates both sides every time. ToUpper makes the check ignore
        /// letter case, so "Connected" passes. Any other text, including an empty one, counts as a
        /// block error even when the base reports none.
        /// </summary>
        public override Boolean IsBlockError() { return base.IsBlockError() | !(ManagerConnected.FieldObject.MomText.ToUpper() == "CONNECTED"); }
        /// <summary>
        /// Reports a mismatch as soon as any of the five settings has a display text that differs
        /// from its current text; the || chain stops at the first difference. Readings and identity
        /// fields are never compared.
        /// </summary>
        public override Boolean IsParameterMismatch() { 
            return 
                (MainToBattery.FieldObject.MomDisplayText != MainToBattery.FieldObject.MomText) ||
                (BatterytoMain.FieldObject.MomDisplayText != BatterytoMain.FieldObject.MomText) ||
                (BatteryGuard.FieldObject.MomDisplayText != BatteryGuard.FieldObject.MomText) ||
                (BatteryTurnOn.FieldObject.MomDisplayText != BatteryTurnOn.FieldObject.MomText) ||
                (BatterySwitchOffTime.FieldObject.MomDisplayText != BatterySwitchOffTime.FieldObject.MomText);
        }

        /// <summary>
        /// Each field syncs itself with the same two flags, in field list order. Whatever the
        /// individual syncs do, the method returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false) {
            foreach (SNMPCommandField fieldelement in FieldList)
            {
                fieldelement.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// With onlyconfig, only the five settings are returned. Otherwise all fourteen registered
        /// fields follow in the same order InitFields adds them. Each field contributes only its
        /// main SNMP object, not the Ini or Fac objects that GetSNMPFields includes.
        /// </summary>
        public override List<Object> GetFieldConfig(Boolean superuser, Boolean onlyconfig) {
            List<Object> residu = new List<Object>();

            if (onlyconfig)
            {
                residu.Add(MainToBattery.SNMPObject);
                residu.Add(BatterytoMain.SNMPObject);
                residu.Add(BatteryGuard.SNMPObject);
                residu.Add(BatteryTurnOn.SNMPObject);
                residu.Add(BatterySwitchOffTime.SNMPObject);
            }
            else
            {
                residu.Add(ManagerType.SNMPObject);
                residu.Add(ManagerHW.SNMPObject);
                residu.Add(ManagerFW.SNMPObject);
                residu.Add(ManagerConnected.SNMPObject);
                residu.Add(MainSupply.SNMPObject);
                residu.Add(BatterySupply.SNMPObject);
                residu.Add(MainSupplyState.SNMPObject);
                residu.Add(BatterySupplyState.SNMPObject);
                residu.Add(RelayState.SNMPObject);

                residu.Add(MainToBattery.SNMPObject);
                residu.Add(BatterytoMain.SNMPObject);
                residu.Add(BatteryGuard.SNMPObject);
                residu.Add(BatteryTurnOn.SNMPObject);
                residu.Add(BatterySwitchOffTime.SNMPObject);


            }
            return residu;
        }
        #endregion
    }
}
