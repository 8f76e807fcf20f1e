/*
 * Reads and writes the device's modem status and settings over SNMP. InitFields builds fifteen
 * SNMPCommandFields, each pairing a display CommandField with one scalar OID and an SNMP type, and
 * adds them to the field list in a fixed order: five modem status values, seven SMS settings, then
 * three GPRS server settings. Sync, SNMP-object collection and display-index changes iterate that
 * list. GetFieldConfig keeps only fields with an ID, and IsParameterMismatch compares
 * MomDisplayText with MomText for nine of the settings. The typed properties return the same
 * instances that are in the list.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules.Modem;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRTL44.BRTL44.ParameterBlocks
{
    public class ModemParameters : DevParamBlock
    {
        #region properties

        /// <summary>
        /// Status group: state, cell ID, signal level, timing advance and last error code.
        /// </summary>
        private SNMPCommandField _modemState = null;
        private SNMPCommandField _modemCellID = null;
        private SNMPCommandField _modemRSSI = null;
        private SNMPCommandField _modemTimingAdvance = null;
        private SNMPCommandField _modemLastError = null;

        //SMS
        private SNMPCommandField _smsEnabled = null;
        private SNMPCommandField _smsPhoneNumber = null;
        private SNMPCommandField _smsMinInterval = null;
        private SNMPCommandField _smsAlarmInterval = null;
        private SNMPCommandField _smsHeartbeatInterval = null;
        private SNMPCommandField _smsHeartbeatEnabled = null;
        private SNMPCommandField _smsSendNow = null;
        
        //GPRS
        private SNMPCommandField _gprsIpAddress = null;
        private SNMPCommandField _gprsPort = null;
        private SNMPCommandField _gprsAPN = null;

        #endregion
        
        /// <summary>
        /// Static wrapper so the helper's conversion can be passed as the FieldValueConverter
        /// delegate for the Modem State field; it forwards the raw value and parameters unchanged.
        /// </summary>
        public static string InModemStateConverter(object o, params object[] parameters)
        {
            return ModemHelper.InModemStateConverter(o, parameters);
        }

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters">Contains device specific read parameters.</param>
        public ModemParameters(Dictionary<string, string> parameters,IParam deviceparameters = null) :
            base(parameters, deviceparameters)
        {
            
            // Builds all fields right away, so every property below is assigned once construction
            // finishes.
            InitFields(parameters);
        }
        #endregion

        public SNMPCommandField ModemState
        {
            get { return _modemState; }
        }
        public SNMPCommandField ModemCellID
        {
            get { return _modemCellID; }
        }
        public SNMPCommandField ModemRSSI
        {
            get { return _modemRSSI; }
        }
        public SNMPCommandField ModemTimingAdvance
        {
            get { return _modemTimingAdvance; }
        }
        public SNMPCommandField ModemLastError
        {
            get { return _modemLastError; }
        }

        public SNMPCommandField SmsEnabled
        {
            get { return _smsEnabled; }
        }
        public SNMPCommandField SmsPhoneNumber
        {
            get { return _smsPhoneNumber; }
        }
        public SNMPCommandField SmsMinInterval
        {
            get { return _smsMinInterval; }
        }
        public SNMPCommandField SmsAlarmInterval
        {
            get { return _smsAlarmInterval; }
        }
        public SNMPCommandField SmsHeartbeatInterval
        {
            get { return _smsHeartbeatInterval; }
        }
        public SNMPCommandField SmsHeartbeatEnabled
        {
            get { return _smsHeartbeatEnabled; }
        }
        public SNMPCommandField SmsSendNow
        {
            get { return _smsSendNow; }
        }
        
        public SNMPCommandField GprsIpAddress
        {
            get { return _gprsIpAddress; }
        }
        public SNMPCommandField GprsPort
        {
            get { return _gprsPort; }
        }
        public SNMPCommandField GprsAPN
        {
            get { return _gprsAPN; }
        }

        /// <summary>
        /// Gives every field the same display index, so the whole block moves as one unit; does
        /// nothing if the field list has not been built.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }            
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list on each call, so running InitFields again replaces the fields rather
            // than appending duplicates.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField cmdfield = null;
            SNMPChannel.SNMPField snmpfield = null;


            // One SNMP configuration, taken from the read parameters, is shared by all fifteen
            // fields.
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            #region device specific

            // The raw integer state is shown through InModemStateConverter rather than as a
            // number.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Modem State").SetUnit(string.Empty).SetFieldValueConverter(new FieldValueConverter(InModemStateConverter)), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1,2,1500);
            _modemState = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ModemState);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Cell ID").SetUnit(string.Empty), _deviceparameters, "---");
            // Cell ID, RSSI, timing advance and last error code are all read as OctetString, so
            // they arrive as text even where a unit such as dBm is shown.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, cmdfield.DisplayName, -1,2, 1500);
            _modemCellID = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ModemCellID);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("RSSI Level (dBm)").SetUnit("dBm"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.30.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, cmdfield.DisplayName, -1,2, 1500);
            _modemRSSI = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ModemRSSI);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Timing Advance").SetUnit(string.Empty), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.40.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, cmdfield.DisplayName, -1, 2, 1500);
            _modemTimingAdvance = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ModemTimingAdvance);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Last Error Code").SetUnit(string.Empty), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.10.100.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, cmdfield.DisplayName, -1, 2, 1500);
            _modemLastError = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ModemLastError);

            // The same converter method serves both directions: device value to display text, and
            // entered text back to the value sent.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("SMS Sending"). 
                SetUnit(string.Empty).
                SetFieldValueConverter(new CommonHelpers.FieldValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InEnabledDisabledConverter)).
                SetSendValueConverter(new CommonHelpers.SendValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InEnabledDisabledConverter)), _deviceparameters, "---") ;
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1,2 ,1500);
            _smsEnabled = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SmsEnabled);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("SMS Phone Number").SetUnit(string.Empty), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, cmdfield.DisplayName, -1, 2, 1500);
            _smsPhoneNumber = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SmsPhoneNumber);

            // SetID makes this field pass the filter in GetFieldConfig; the alarm and heartbeat
            // interval fields are the only others given an ID here, both "SMSALARMINTERVAL".
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("SMS Min. Interval").SetUnit("(s)").SetID("SMSMININTERVAL"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.25.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1,2 , 1500);
            _smsMinInterval = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SmsMinInterval);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("SMS Alarm Interval").SetUnit("(s)").SetID("SMSALARMINTERVAL"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.30.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1,2 , 1500);
            _smsAlarmInterval = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SmsAlarmInterval);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Sending").
                SetUnit(string.Empty).
                SetFieldValueConverter(new CommonHelpers.FieldValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InEnabledDisabledConverter)).
                SetSendValueConverter(new CommonHelpers.SendValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InEnabledDisabledConverter)), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.40.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1, 2, 1500);
            _smsHeartbeatEnabled = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SmsHeartbeatEnabled);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("SMS Heartbeat Interval").SetUnit("(s)").SetID("SMSALARMINTERVAL"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.50.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1, 2, 1500);
            _smsHeartbeatInterval = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SmsHeartbeatInterval);

            // Integer32 field that IsParameterMismatch does not check.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("SMS Send Now").SetUnit(string.Empty), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.60.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1,2, 1500);
            _smsSendNow = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SmsSendNow);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Server IP").SetUnit(string.Empty), _deviceparameters, "---");
            // Read as the SharpSnmpLib IPAddress type, unlike the other fields, which are
            // OctetString or Integer32.
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.10.0", Lextm.SharpSnmpLib.SnmpType.IPAddress, snmpconfig, cmdfield.DisplayName, -1,2, 1500);
            _gprsIpAddress = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(GprsIpAddress);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Server Port").SetUnit(string.Empty), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1,2, 1500);
            _gprsPort = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(GprsPort);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("APN").SetUnit(string.Empty), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.30.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, cmdfield.DisplayName, -1,2, 1500);
            _gprsAPN = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(GprsAPN);

            #endregion            
        }

        /// <summary>
        /// Returns FieldList, the same list that SyncData and the SNMP-object methods walk.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// For each field, the main SNMP object comes first, then its ini and factory objects when
        /// present and requested; with both flags true the result matches the parameterless
        /// overload.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);

                if ((field.SNMPObjectIni != null) && IsIni) snmpfields.Add(field.SNMPObjectIni);
                if ((field.SNMPObjectFac != null) && IsFactory) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }
        /// <summary>
        /// Adds ini and factory objects whenever they are non-null, with no flags to suppress them.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null) snmpfields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }

        /// <summary>
        /// Syncs fields in list order and returns true regardless of the individual results.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField snmpfield in FieldList)
            {
                snmpfield.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Ignores superuser and onlyconfig; keeps a field only when its ID differs from the empty
        /// string. Of the fields built in InitFields, only the three interval fields get an ID
        /// through SetID.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                if (field.FieldObject.ID != string.Empty)
                {
                    snmpfields.Add(field.SNMPObject);
                }
            }
            return snmpfields;
        }

        /// <summary>
        /// Adds nothing to the base alarm handling.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            base.RefreshAlarms(alarmlist);
        }

        /// <summary>
        /// True when any of nine settings has MomDisplayText different from MomText: APN, port, IP,
        /// heartbeat interval and flag, minimum interval, phone number, SMS flag and alarm
        /// interval. The five status fields and SMS Send Now are not compared, and evaluation stops
        /// at the first difference.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return GprsAPN.FieldObject.MomDisplayText != GprsAPN.FieldObject.MomText
                || GprsPort.FieldObject.MomDisplayText != GprsPort.FieldObject.MomText
                || GprsIpAddress.FieldObject.MomDisplayText != GprsIpAddress.FieldObject.MomText
                || SmsHeartbeatInterval.FieldObject.MomDisplayText != SmsHeartbeatInterval.FieldObject.MomText
                || SmsHeartbeatEnabled.FieldObject.MomDisplayText != SmsHeartbeatEnabled.FieldObject.MomText
                || SmsMinInterval.FieldObject.MomDisplayText != SmsMinInterval.FieldObject.MomText
                || SmsPhoneNumber.FieldObject.MomDisplayText != SmsPhoneNumber.FieldObject.MomText
                || SmsEnabled.FieldObject.MomDisplayText != SmsEnabled.FieldObject.MomText
                || SmsAlarmInterval.FieldObject.MomDisplayText != SmsAlarmInterval.FieldObject.MomText
                ;
        }
    }
}
