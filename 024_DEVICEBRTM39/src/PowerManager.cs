/*
 * Models a power manager's parameter block as a list of SNMP-backed command fields. The
 * constructor runs InitFields, which pairs each display definition with an SNMP object identifier,
 * wraps the pair in an SNMPCommandField, and appends it to the shared field list. The read-only
 * properties expose each field by name. GetSNMPFields and SyncData walk the list in the order
 * InitFields built it. RefreshAlarms, IsBlockError, IsParameterMismatch and GetFieldConfig reach
 * individual fields through the properties and read their alarm levels, texts and SNMP objects.
 */
using System;
using System.Collections.Generic;
using CommonHelpers;
using MelveTro;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules;

namespace DEVICE_BRTM39
{
    /// <summary>
    /// A DevParamBlock whose polled values, alarm levels and block-level health checks all come
    /// from the SNMP command fields it builds for itself.
    /// </summary>
    [Serializable]
    public class PowerManager : DevParamBlock
    {
        /// <summary>
        /// Backing fields for the read-only properties below, assigned while InitFields builds the
        /// field list.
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

        /// <summary>
        /// The base constructor receives the same parameters and device parameters first;
        /// InitFields then runs once the base part of the object exists.
        /// </summary>
        public PowerManager(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters) => InitFields(parameters);

        /// <summary>
        /// The properties have no setters, so callers can read and sync these fields but cannot
        /// swap them; replacing a field means changing InitFields.
        /// </summary>
        public SNMPCommandField ManagerType => _managertype;
        public SNMPCommandField ManagerHW => _managerhw;
        public SNMPCommandField ManagerFW => _managerfw;
        public SNMPCommandField ManagerConnected => _managerconnected;
        public SNMPCommandField MainSupply => _mainsupply;
        public SNMPCommandField BatterySupply => _batterysupply;
        public SNMPCommandField MainSupplyState => _mainsupplystate;
        public SNMPCommandField BatterySupplyState => _batterysupplystate;
        public SNMPCommandField RelayState => _relaystate;
        public SNMPCommandField MainToBattery => _maintobattery;
        public SNMPCommandField BatterytoMain => _batterytomain;
        public SNMPCommandField BatteryGuard => _batteryguard;
        public SNMPCommandField BatteryTurnOn => _batteryturnon;
        public SNMPCommandField BatterySwitchOffTime => _batteryswitchofftime;
        public SNMPCommandField RelayDebug => _relaydebug;

        /// <summary>
        /// Each call replaces _fieldlist with a new list, so running it again discards every
        /// previously built field. One SNMPConfig is derived from actparameters and shared by all
        /// fields. Fields are appended in the order written here, and that order is the order
        /// GetSNMPFields returns and SyncData visits.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
            // The first three fields are plain OctetString reads with no converters, so the
            // device's text is shown unchanged.
            CommandField commandField = new CommandField("Type", "", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            // The command field's display name is passed on as the SNMP field's name argument, so
            // both carry the same label.
            SNMPChannel.SNMPField snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.5.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._managertype = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.ManagerType);
            commandField = new CommandField("HW. Version", "", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.10.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._managerhw = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.ManagerHW);
            commandField = new CommandField("FW. Version", "", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.15.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._managerfw = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.ManagerFW);
            commandField = new CommandField("Connection", "", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", SnmpType.Integer32, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            // Connection is read as Integer32 and turned into text by InConnectedConverter;
            // IsBlockError compares that converted text with "CONNECTED", so the converter's
            // output decides the block error state.
            this._managerconnected = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InConnectedConverter, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.ManagerConnected);
            // The supply voltages carry unit "V" but are read as OctetString with no value
            // converter, so the value is displayed as the device sends it.
            commandField = new CommandField("Main Supply", "V", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.5.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._mainsupply = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.MainSupply);
            commandField = new CommandField("Battery Supply", "V", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.10.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._batterysupply = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.BatterySupply);
            commandField = new CommandField("Main Supply State", "", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.15.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            // Both supply state fields share InLowOkConverter; the relay state field uses
            // InRelayConverter instead.
            this._mainsupplystate = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InLowOkConverter, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.MainSupplyState);
            commandField = new CommandField("Battery State", "", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.20.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._batterysupplystate = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InLowOkConverter, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.BatterySupplyState);
            commandField = new CommandField("Relay State", "", "", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.25.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._relaystate = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InRelayConverter, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.RelayState);
            // Only the five fields from here on get a non-empty third CommandField argument. These
            // are the same five that IsParameterMismatch compares and that GetFieldConfig returns
            // alone when onlyconfig is set.
            commandField = new CommandField("Main to Battery", "V", "PMMTB", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.5.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._maintobattery = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.MainToBattery);
            commandField = new CommandField("Battery to Main", "V", "PMBTM", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.10.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._batterytomain = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.BatterytoMain);
            commandField = new CommandField("Battery Guard Voltage", "V", "PMBGU", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.15.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._batteryguard = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.BatteryGuard);
            commandField = new CommandField("Battery Turn On Voltage", "V", "PMBTO", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.20.0", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._batteryturnon = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.BatteryTurnOn);
            // Unlike the other four settable fields, the timeout uses unit "s" and
            // SnmpType.Integer32 rather than OctetString.
            commandField = new CommandField("Battery Timeout", "s", "PMBSOT", "", this._deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.25.0", SnmpType.Integer32, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._batteryswitchofftime = new SNMPCommandField(commandField: commandField, snmpfield: snmpField, snmpfieldfallback: null, snmpfieldini: null, fieldvalueconverter: null, fieldalarmconverter: null, sendvalueconverter: null);
            this._fieldlist.Add(this.BatterySwitchOffTime);
        }

        /// <summary>
        /// Returns a fresh empty list on every call, so this block exposes none of its fields
        /// through GetFields. GetSNMPFields, SyncData and GetFieldConfig reach the fields by other
        /// means.
        /// </summary>
        public override List<SNMPCommandField> GetFields() => new List<SNMPCommandField>() { };

        /// <summary>
        /// Flattens the field list into one list of SNMP objects. Each field contributes its main
        /// object, then its ini object and its factory object when those are non-null. For example,
        /// a field with both extras yields three entries in that order, and a field with neither
        /// yields one.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> objectList = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                objectList.Add((object)field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    objectList.Add((object)field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    objectList.Add((object)field.SNMPObjectFac);
            }
            return objectList;
        }

        /// <summary>
        /// A null list leaves all alarm levels unchanged. Index 29 drives both main supply fields
        /// and index 28 drives both battery fields. A true flag sets level 2 and false sets 0, so a
        /// cleared flag also resets an earlier alarm. The List indexer throws if the list has fewer
        /// than 30 entries.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist == null)
                return;
            this.MainSupply.FieldObject.SetAlarmLevel(alarmlist[29] ? 2 : 0);
            this.MainSupplyState.FieldObject.SetAlarmLevel(alarmlist[29] ? 2 : 0);
            this.BatterySupply.FieldObject.SetAlarmLevel(alarmlist[28] ? 2 : 0);
            this.BatterySupplyState.FieldObject.SetAlarmLevel(alarmlist[28] ? 2 : 0);
        }

        /// <summary>
        /// The non-short-circuit | evaluates both sides on every call. ToUpper makes the match
        /// case-insensitive, so "Connected" or "connected" clears the connection part. Any other
        /// text, such as "DISCONNECTED", counts as a block error even when the base check passes.
        /// </summary>
        public override bool IsBlockError() => base.IsBlockError() | !(this.ManagerConnected.FieldObject.MomText.ToUpper() == "CONNECTED");

        /// <summary>
        /// Reports a mismatch when any of the five settable fields shows a display text different
        /// from its MomText. For example, Battery Guard showing "11.5" while MomText holds "11.8"
        /// makes the result true, even if the other four agree.
        /// </summary>
        public override bool IsParameterMismatch() => this.MainToBattery.FieldObject.MomDisplayText != this.MainToBattery.FieldObject.MomText || this.BatterytoMain.FieldObject.MomDisplayText != this.BatterytoMain.FieldObject.MomText || this.BatteryGuard.FieldObject.MomDisplayText != this.BatteryGuard.FieldObject.MomText || this.BatteryTurnOn.FieldObject.MomDisplayText != this.BatteryTurnOn.FieldObject.MomText || this.BatterySwitchOffTime.FieldObject.MomDisplayText != this.BatterySwitchOffTime.FieldObject.MomText;

        /// <summary>
        /// Forwards both flags to every field in list order and returns true whatever the
        /// individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
                field.SyncValues(autorefresh, forcerefresh);
            return true;
        }

        /// <summary>
        /// With onlyconfig, returns only the five settable fields. Otherwise it returns all
        /// fourteen fields InitFields builds, in the same order. Each call builds a new list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> objectList = new List<object>();
            if (onlyconfig)
            {
                objectList.Add((object)this.MainToBattery.SNMPObject);
                objectList.Add((object)this.BatterytoMain.SNMPObject);
                objectList.Add((object)this.BatteryGuard.SNMPObject);
                objectList.Add((object)this.BatteryTurnOn.SNMPObject);
                objectList.Add((object)this.BatterySwitchOffTime.SNMPObject);
            }
            else
            {
                objectList.Add((object)this.ManagerType.SNMPObject);
                objectList.Add((object)this.ManagerHW.SNMPObject);
                objectList.Add((object)this.ManagerFW.SNMPObject);
                objectList.Add((object)this.ManagerConnected.SNMPObject);
                objectList.Add((object)this.MainSupply.SNMPObject);
                objectList.Add((object)this.BatterySupply.SNMPObject);
                objectList.Add((object)this.MainSupplyState.SNMPObject);
                objectList.Add((object)this.BatterySupplyState.SNMPObject);
                objectList.Add((object)this.RelayState.SNMPObject);
                objectList.Add((object)this.MainToBattery.SNMPObject);
                objectList.Add((object)this.BatterytoMain.SNMPObject);
                objectList.Add((object)this.BatteryGuard.SNMPObject);
                objectList.Add((object)this.BatteryTurnOn.SNMPObject);
                objectList.Add((object)this.BatterySwitchOffTime.SNMPObject);
            }
            return objectList;
        }
    }
}
