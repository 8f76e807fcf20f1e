/*
 * Builds the modem parameter block for the device: modem status values, SMS settings, GPRS server
 * settings, IMEI and operator selection, each as an SNMP-backed command field. The constructor
 * calls InitFields. InitFields pairs each CommandField (display name, unit, optional ID and value
 * converters) with an SNMPField (OID, SNMP type and one config read from the parameter
 * dictionary). It stores each pair in its backing member and appends it to _fieldlist in a fixed
 * order. The other overrides walk FieldList to sync values, collect SNMP objects or filter by ID,
 * so nothing but the display index works before InitFields has run.
 */
using CommonDeviceModules.Modem;
using System.Collections.Generic;

namespace DEVICE_BRTS31.BRTS31.ParameterBlocks
{
    /// <summary>
    /// Each public property returns the pair that InitFields created, and stays null until
    /// InitFields has run.
    /// </summary>
    public class ModemParameters : DevParamBlock
    {
        /// <summary>
        /// Modem status fields: their CommandFields set no ID, unlike most of the SMS fields.
        /// </summary>
        private SNMPCommandField _modemState;
        private SNMPCommandField _modemCellID;
        private SNMPCommandField _modemRSSI;
        private SNMPCommandField _modemTimingAdvance;
        private SNMPCommandField _modemLastError;

        /// <summary>
        /// SMS fields: all but the interval fields use the ID "MODEMPARAM", and the interval fields
        /// use their own IDs; the enable flags use the enabled/disabled converter in both
        /// directions.
        /// </summary>
        private SNMPCommandField _smsEnabled;
        private SNMPCommandField _smsPhoneNumber;
        private SNMPCommandField _smsMinInterval;
        private SNMPCommandField _smsAlarmInterval;
        private SNMPCommandField _smsHeartbeatInterval;
        private SNMPCommandField _smsHeartbeatEnabled;
        private SNMPCommandField _smsSendNow;

        /// <summary>
        /// GPRS server fields, built without an ID or converter.
        /// </summary>
        private SNMPCommandField _gprsIpAddress;
        private SNMPCommandField _gprsPort;
        private SNMPCommandField _gprsAPN;

        private SNMPCommandField _modemImei;

        /// <summary>
        /// Static wrapper, so the method can be handed to SetFieldValueConverter for the Modem
        /// State field; it forwards the value and its extra arguments unchanged to ModemHelper.
        /// </summary>
        public static string InModemStateConverter(object o, params object[] parameters)
        {
            return ModemHelper.InModemStateConverter(o, parameters);
        }

        /// <summary>
        /// Both arguments go to the base constructor first; the fields are then built from the same
        /// dictionary, and each CommandField receives _deviceparameters, which may be null when no
        /// device parameters are given.
        /// </summary>
        public ModemParameters(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }


        public SNMPCommandField ModemState { get { return _modemState; } }
        public SNMPCommandField ModemCellID { get { return _modemCellID; } }
        public SNMPCommandField ModemRSSI { get { return _modemRSSI; } }
        public SNMPCommandField ModemTimingAdvance { get { return _modemTimingAdvance; } }
        public SNMPCommandField ModemLastError { get { return _modemLastError; } }

        public SNMPCommandField SmsEnabled { get { return _smsEnabled; } }
        public SNMPCommandField SmsPhoneNumber { get { return _smsPhoneNumber; } }
        public SNMPCommandField SmsMinInterval { get { return _smsMinInterval; } }
        public SNMPCommandField SmsAlarmInterval { get { return _smsAlarmInterval; } }
        public SNMPCommandField SmsHeartbeatInterval { get { return _smsHeartbeatInterval; } }
        public SNMPCommandField SmsHeartbeatEnabled { get { return _smsHeartbeatEnabled; } }
        public SNMPCommandField SmsSendNow { get { return _smsSendNow; } }

        public SNMPCommandField GprsIpAddress { get { return _gprsIpAddress; } }
        public SNMPCommandField GprsPort { get { return _gprsPort; } }
        public SNMPCommandField GprsAPN { get { return _gprsAPN; } }

        public SNMPCommandField ModemImei { get { return _modemImei; } }
        /// <summary>
        /// Unlike the other fields, this one is an auto-property with a private setter; InitFields
        /// assigns it last.
        /// </summary>
        public SNMPCommandField ModemSelectOperatorNumeric { get; private set; }

        /// <summary>
        /// Gives every field the same DisplayIndex; if InitFields has not created the list yet, the
        /// call changes nothing.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var v in _fieldlist)
                {
                    v.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Starts from a new list each time, so a second call replaces the list and every property
        /// with new objects rather than adding to the old ones.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            MelveTro.SNMPConfig cfg = null;
            CommonHelpers.CommandField fieldobj = null;
            MelveTro.SNMPChannel.SNMPField SNMPobj = null;

            // One config is read from the dictionary here and shared by every SNMPField created
            // below.
            cfg = MelveTro.SNMPConfig.GetConfig(actparameters);

            // Modem Info Parameters
            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Modem State").SetUnit(string.Empty)
                .SetFieldValueConverter(InModemStateConverter),
                _deviceparameters);
            // The device reports the state as Integer32; the field's value converter,
            // InModemStateConverter, returns a string, which is what the field shows.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32
                        , cfg, fieldobj.DisplayName);
            _modemState = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ModemState);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Cell ID").SetUnit(string.Empty), _deviceparameters);
            // Cell ID and the next values are read as OctetString with no converter, so their text
            // passes through as the device sends it.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString
                        , cfg, fieldobj.DisplayName);
            _modemCellID = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ModemCellID);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RSSI Level (dBm)").SetUnit("dBm"), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.30.0", Lextm.SharpSnmpLib.SnmpType.OctetString
                        , cfg, fieldobj.DisplayName);
            _modemRSSI = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ModemRSSI);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Timing Advance").SetUnit(string.Empty), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.40.0", Lextm.SharpSnmpLib.SnmpType.OctetString
                        , cfg, fieldobj.DisplayName);
            _modemTimingAdvance = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ModemTimingAdvance);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Last Error Code").SetUnit(string.Empty), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.10.100.0", Lextm.SharpSnmpLib.SnmpType.OctetString
                        , cfg, fieldobj.DisplayName);
            _modemLastError = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ModemLastError);

            // SMS Parameters
            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SMS Sending").SetID("MODEMPARAM")
                .SetUnit(string.Empty).SetFieldValueConverter(BRTS31Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRTS31Parameters.InEnabledDisabledConverter),
                _deviceparameters);
            // The field above uses BRTS31Parameters.InEnabledDisabledConverter both for the
            // displayed value and for the value sent, so one mapping covers reading and writing
            // the Integer32.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32
                        , cfg, fieldobj.DisplayName);
            _smsEnabled = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.SmsEnabled);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SMS Phone Number").SetUnit(string.Empty).SetID("MODEMPARAM"), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString
                        , cfg, fieldobj.DisplayName);
            _smsPhoneNumber = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.SmsPhoneNumber);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SMS Min. Interval").SetUnit("(s)").SetID("SMSMININTERVAL"), _deviceparameters);
            // The interval fields carry the unit "(s)" and are plain Integer32 values with no
            // converter.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.25.0", Lextm.SharpSnmpLib.SnmpType.Integer32
                        , cfg, fieldobj.DisplayName);
            _smsMinInterval = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.SmsMinInterval);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SMS Alarm Interval").SetUnit("(s)").SetID("SMSALARMINTERVAL"), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.30.0", Lextm.SharpSnmpLib.SnmpType.Integer32
                        , cfg, fieldobj.DisplayName);
            _smsAlarmInterval = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.SmsAlarmInterval);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Heartbeat Sending").SetID("MODEMPARAM")
                .SetUnit(string.Empty).SetFieldValueConverter(BRTS31Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRTS31Parameters.InEnabledDisabledConverter),
                _deviceparameters);
            // Heartbeat Sending is built like SMS Sending: same ID, same converter both ways,
            // Integer32 on the device.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.40.0", Lextm.SharpSnmpLib.SnmpType.Integer32
                        , cfg, fieldobj.DisplayName);
            _smsHeartbeatEnabled = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.SmsHeartbeatEnabled);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SMS Heartbeat Interval").SetUnit("(s)").SetID("SMSALARMINTERVAL"), _deviceparameters);
            // This field carries the ID "SMSALARMINTERVAL", the same as SMS Alarm Interval, so a
            // lookup by that ID matches both fields.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.50.0", Lextm.SharpSnmpLib.SnmpType.Integer32
                        , cfg, fieldobj.DisplayName);
            _smsHeartbeatInterval = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.SmsHeartbeatInterval);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SMS Send Now").SetUnit(string.Empty).SetID("MODEMPARAM"), _deviceparameters);
            // No converter is set, so the integer written to this field goes out as entered.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.60.0", Lextm.SharpSnmpLib.SnmpType.Integer32
                        , cfg, fieldobj.DisplayName);
            _smsSendNow = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.SmsSendNow);

            // GPRS Parameters
            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Server IP").SetUnit(string.Empty), _deviceparameters);
            // Typed as IPAddress, so the value travels as an SNMP IP address, not as text.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.10.0", Lextm.SharpSnmpLib.SnmpType.IPAddress
                        , cfg, fieldobj.DisplayName);
            _gprsIpAddress = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.GprsIpAddress);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Server Port").SetUnit(string.Empty), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32
                        , cfg, fieldobj.DisplayName);
            _gprsPort = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.GprsPort);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("APN").SetUnit(string.Empty), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.30.0", Lextm.SharpSnmpLib.SnmpType.OctetString
                        , cfg, fieldobj.DisplayName);
            _gprsAPN = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.GprsAPN);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("IMEI").SetUnit(string.Empty), _deviceparameters);
            // IMEI is added after the GPRS fields, although its OID sits under the same .10.10
            // branch as the modem status values above.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.10.60.0", Lextm.SharpSnmpLib.SnmpType.OctetString
                        , cfg, fieldobj.DisplayName);
            _modemImei = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ModemImei);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Select Operator MCC/MCN").SetUnit(string.Empty), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.5.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString
                        , cfg, fieldobj.DisplayName);
            // Assigned through the private setter rather than a backing field.
            this.ModemSelectOperatorNumeric = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ModemSelectOperatorNumeric);
        }
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Neither flag is read. For each field the main SNMPObject comes first, followed by its
        /// Ini and then its Fac object when they are not null; with no Ini or Fac objects, the 17
        /// fields give 17 entries.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            var output = new List<object>();
            foreach (var v in FieldList)
            {
                output.Add(v.SNMPObject);
                if (v.SNMPObjectIni != null) { output.Add(v.SNMPObjectIni); }
                if (v.SNMPObjectFac != null) { output.Add(v.SNMPObjectFac); }
            }
            return output;
        }
        /// <summary>
        /// Syncs fields in list order and returns true without checking any result; an exception
        /// from one field stops the fields after it.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var v in FieldList)
            {
                v.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// The superuser flag is not read. With onlyconfig, a field is kept when its ID differs
        /// from string.Empty, and a null ID counts as different; without onlyconfig, every
        /// SNMPObject is returned.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var list = new List<object>();
            foreach (var v in FieldList)
            {
                if (onlyconfig)
                {
                    if (v.FieldObject.ID != string.Empty)
                    {
                        list.Add(v.SNMPObject);
                    }
                }
                else
                {
                    list.Add(v.SNMPObject);
                }
            }
            return list;
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            base.RefreshAlarms(alarmlist);
        }

        /// <summary>
        /// Returns false for every call, so this block never reports a mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }
    }
}
