/*
 * Builds one device's modem settings as SNMP-backed fields and exposes them: modem status
 * readings, SMS service settings, and GPRS server settings. The constructor passes the parameter
 * dictionary to the base and then to InitFields. InitFields builds each field from a display
 * CommandField and an SNMPChannel.SNMPField bound to an OID, and adds it to the inherited field
 * list. Every other override walks that list: GetSNMPFields collects the SNMP objects, SyncData
 * syncs each field, GetFieldConfig filters by ID, and ChangeDisplayIndex updates display order.
 * Because of this, InitFields must have filled the list before those methods are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CommonHelpers;
using MelveTro;
using DEVICE_BRMF55.BRMF55;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using EllaNix;
using CommonDeviceModules.Modem;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using SnmpLib = Lextm.SharpSnmpLib;

namespace DEVICE_BRMF55
{
    public class ModemParameters : DevParamBlock
    {
        #region Private Fields

        /// <summary>
        /// Modem status readings. Each field is assigned once in InitFields, and the same object is
        /// added to the field list, so the property and the list entry always refer to one
        /// instance.
        /// </summary>
        private SNMPCommandFieldLocal _modemState;
        private SNMPCommandFieldLocal _modemCellID;
        private SNMPCommandFieldLocal _modemRSSI;
        private SNMPCommandFieldLocal _modemTimingAdvance;
        private SNMPCommandFieldLocal _modemLastError;

        /// <summary>
        /// SMS service settings, built in InitFields in this order and added to the field list
        /// after the modem status fields.
        /// </summary>
        private SNMPCommandFieldLocal _smsEnabled;
        private SNMPCommandFieldLocal _smsPhoneNumber;
        private SNMPCommandFieldLocal _smsMinInterval;
        private SNMPCommandFieldLocal _smsAlarmInterval;
        private SNMPCommandFieldLocal _smsHeartbeatInterval;
        private SNMPCommandFieldLocal _smsHeartbeatEnabled;
        private SNMPCommandFieldLocal _smsSendNow;

        /// <summary>
        /// GPRS server settings. These are the last three entries InitFields adds, so they come
        /// last in every loop over the field list.
        /// </summary>
        private SNMPCommandFieldLocal _gprsIpAddress;
        private SNMPCommandFieldLocal _gprsPort;
        private SNMPCommandFieldLocal _gprsAPN;

        #endregion

        #region Constructors
        /// <summary>
        /// The dictionary is used twice: the base receives it, and InitFields passes it to
        /// SNMPConfig.GetConfig so all fields share one SNMP configuration.
        /// </summary>
        public ModemParameters(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters, null)
        {
            InitFields(parameters);
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Static so it can be passed as a method group to SetFieldValueConverter in InitFields. It
        /// forwards its arguments unchanged to ModemHelper and returns that result.
        /// </summary>
        public static string InModemStateConverter(object o, params object[] parameters)
        {
            return ModemHelper.InModemStateConverter(o, parameters);
        }

        public SNMPCommandFieldLocal ModemState
        {
            get { return _modemState; }
        }

        public SNMPCommandFieldLocal ModemCellID
        {
            get { return _modemCellID; }
        }

        public SNMPCommandFieldLocal ModemRSSI
        {
            get { return _modemRSSI; }
        }

        public SNMPCommandFieldLocal ModemTimingAdvance
        {
            get { return _modemTimingAdvance; }
        }

        public SNMPCommandFieldLocal ModemLastError
        {
            get { return _modemLastError; }
        }

        public SNMPCommandFieldLocal SmsEnabled
        {
            get { return _smsEnabled; }
        }

        public SNMPCommandFieldLocal SmsPhoneNumber
        {
            get { return _smsPhoneNumber; }
        }

        public SNMPCommandFieldLocal SmsMinInterval
        {
            get { return _smsMinInterval; }
        }

        public SNMPCommandFieldLocal SmsAlarmInterval
        {
            get { return _smsAlarmInterval; }
        }

        public SNMPCommandFieldLocal SmsHeartbeatInterval
        {
            get { return _smsHeartbeatInterval; }
        }

        public SNMPCommandFieldLocal SmsHeartbeatEnabled
        {
            get { return _smsHeartbeatEnabled; }
        }

        public SNMPCommandFieldLocal SmsSendNow
        {
            get { return _smsSendNow; }
        }

        public SNMPCommandFieldLocal GprsIpAddress
        {
            get { return _gprsIpAddress; }
        }

        public SNMPCommandFieldLocal GprsPort
        {
            get { return _gprsPort; }
        }

        public SNMPCommandFieldLocal GprsAPN
        {
            get { return _gprsAPN; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Changes the index of the field in the user interface.
        /// </summary>
        /// <param name="newindex">The newindex.</param>
        public override void ChangeDisplayIndex(int newindex)
        {
            // The null check lets this run before InitFields has created the list, in which case
            // nothing changes.
            if (_fieldlist != null)
            {
                foreach (SNMPCommandFieldLocal item in _fieldlist)
                {
                    // Every field gets the same index, so the whole block moves as a unit in the
                    // display order.
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list replaces any earlier one. The order of the Add calls below fixes the
            // order that GetSNMPFields, SyncData and GetFieldConfig follow.
            _fieldlist = new List<SNMPCommandField>();
            // Read once and shared by every SNMPField created below, so all fields use the same
            // connection settings.
            SNMPConfig snmpcfg = SNMPConfig.GetConfig(actparameters);
            CommandField temp_field;
            SNMPChannel.SNMPField temp;
            CommandFieldConfig cfcf;

            //Modem Status
            cfcf = new CommandFieldConfig().SetDisplayName("Modem State").SetUnit(String.Empty).SetFieldValueConverter(InModemStateConverter);
            // The modem state field is the only status field with a value converter, and only on
            // the display side. No send converter is set for it.
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            // Declared as Integer32, while the other status readings below are declared as
            // OctetString. The SnmpType given here is the type this field is declared with for
            // that OID.
            temp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.10.0", SnmpLib.SnmpType.Integer32, snmpcfg, temp_field.DisplayName, timeout: 1500);
            // The five trailing arguments are null for every field in this method. This is why
            // GetSNMPFields finds the optional Ini and Fac objects null for these fields and skips
            // them.
            _modemState = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            // Adding through the property adds the object assigned on the previous line.
            _fieldlist.Add(ModemState);

            //Modem CellID
            cfcf = new CommandFieldConfig().SetDisplayName("Cell ID").SetUnit(String.Empty);
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.20.0", SnmpLib.SnmpType.OctetString, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _modemCellID = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(ModemCellID);

            //Modem RSSI
            cfcf = new CommandFieldConfig().SetDisplayName("RSSI Level (dBm)").SetUnit("dBm");
            // The unit "dBm" is set separately from the display name, even though the name already
            // contains it.
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.30.0", SnmpLib.SnmpType.OctetString, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _modemRSSI = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(ModemRSSI);

            //Modem Timing Advance
            cfcf = new CommandFieldConfig().SetDisplayName("Timing Advance").SetUnit(String.Empty);
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.10.10.40.0", SnmpLib.SnmpType.OctetString, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _modemTimingAdvance = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(ModemTimingAdvance);

            //Modem Last Error
            cfcf = new CommandFieldConfig().SetDisplayName("Last Error Code").SetUnit(String.Empty);
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.10.100.0", SnmpLib.SnmpType.OctetString, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _modemLastError = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(ModemLastError);

            // **********************************************************
            // SMS Service *******************************************

            // SMS Enabled
            cfcf = new CommandFieldConfig().SetDisplayName("SMS Sending").SetUnit(String.Empty).SetFieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRMF55Parameters.InEnabledDisabledConverter);
            // The same BRMF55Parameters converter is set both as the display converter and as the
            // send converter, so reads and writes go through one mapping.
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.10.0", SnmpLib.SnmpType.Integer32, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _smsEnabled = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(SmsEnabled);

            // Phone number
            cfcf = new CommandFieldConfig().SetDisplayName("SMS Phone Number").SetUnit(String.Empty);
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.20.0", SnmpLib.SnmpType.OctetString, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _smsPhoneNumber = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(SmsPhoneNumber);

            // SMS Minimum Interval
            cfcf = new CommandFieldConfig().SetDisplayName("SMS Min. Interval").SetUnit("(s)").SetID("SMSMININTERVAL");
            // This is one of the three fields that call SetID in this method. The ID is what
            // GetFieldConfig checks.
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.25.0", SnmpLib.SnmpType.Integer32, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _smsMinInterval = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(SmsMinInterval);

            // SMS Alarm Interval
            cfcf = new CommandFieldConfig().SetDisplayName("SMS Alarm Interval").SetUnit("(s)").SetID("SMSALARMINTERVAL");
            // The alarm interval is given the ID "SMSALARMINTERVAL", with unit "(s)".
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.30.0", SnmpLib.SnmpType.Integer32, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _smsAlarmInterval = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(SmsAlarmInterval);

            // SMS Heartbeat Enabled
            cfcf = new CommandFieldConfig().SetDisplayName("Heartbeat Sending").SetUnit(String.Empty).SetFieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRMF55Parameters.InEnabledDisabledConverter);
            // This is the second field that uses the enabled/disabled converter in both
            // directions, like SMS Sending above.
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.40.0", SnmpLib.SnmpType.Integer32, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _smsHeartbeatEnabled = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(SmsHeartbeatEnabled);

            // SMS Heartbeat Interval
            cfcf = new CommandFieldConfig().SetDisplayName("SMS Heartbeat Interval").SetUnit("(s)").SetID("SMSALARMINTERVAL");
            // The ID is set to the same string, "SMSALARMINTERVAL", as the alarm interval field.
            // Anything that looks fields up by ID sees that string twice.
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.50.0", SnmpLib.SnmpType.Integer32, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _smsHeartbeatInterval = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(SmsHeartbeatInterval);

            // SMS Send Now
            cfcf = new CommandFieldConfig().SetDisplayName("SMS Send Now").SetUnit(String.Empty);
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            // Declared as Integer32 with no converters, so the value is passed through as is.
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.20.60.0", SnmpLib.SnmpType.Integer32, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _smsSendNow = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(SmsSendNow);

            // **********************************************************
            // GPRS Service *******************************************
            cfcf = new CommandFieldConfig().SetDisplayName("Server IP").SetUnit(String.Empty);
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            // Declared with SnmpType.IPAddress, the only field in this block with that type.
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.10.0", SnmpLib.SnmpType.IPAddress, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _gprsIpAddress = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(GprsIpAddress);

            // The port is declared as Integer32 and has no converter or ID.
            cfcf = new CommandFieldConfig().SetDisplayName("Server Port").SetUnit(String.Empty);
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.20.0", SnmpLib.SnmpType.Integer32, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _gprsPort = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(GprsPort);

            // The APN is declared as an OctetString and has no converter or ID.
            cfcf = new CommandFieldConfig().SetDisplayName("APN").SetUnit(String.Empty);
            temp_field = new CommandField(cfcf, _deviceparameters, "---");
            temp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.30.0", SnmpLib.SnmpType.OctetString, snmpcfg, temp_field.DisplayName, timeout: 1500);
            _gprsAPN = new SNMPCommandFieldLocal(temp_field, temp, null, null, null, null, null);
            _fieldlist.Add(GprsAPN);
        }

        /// <summary>
        /// Gets the SMMP fields.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();

            // The foreach casts each entry to SNMPCommandFieldLocal, so the list must hold only
            // that type; InitFields only adds such instances.
            foreach (SNMPCommandFieldLocal item in FieldList)
            {
                // The main SNMP object is added for every field, whether or not it has optional
                // objects. For example, three fields with no Ini or Fac objects give a result of
                // three items.
                result.Add(item.SNMPObject);

                // The optional Ini and Fac objects follow their field's main object and are
                // included only when non-null.
                if (item.SNMPObjectIni != null)
                {
                    result.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null)
                {
                    result.Add(item.SNMPObjectFac);
                }
            }

            return result;
        }

        /// <summary>
        /// Synchronizes the data.
        /// </summary>
        /// <param name="autorefresh">if set to <c>true</c> [autorefresh].</param>
        /// <param name="forcerefresh">if set to <c>true</c> [forcerefresh].</param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Each field syncs in list order with the same two flags passed through unchanged.
            foreach (SNMPCommandFieldLocal item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            // This method always returns true; the method does not read any result from
            // SyncValues.
            return true;
        }

        /// <summary>
        /// Gets the field config.
        /// </summary>
        /// <param name="superuser">if set to <c>true</c> [superuser].</param>
        /// <param name="onlyconfig">if set to <c>true</c> [onlyconfig].</param>
        /// <returns></returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();

            // The superuser and onlyconfig parameters are not read in this method; only the ID
            // check decides which fields are returned.
            foreach (SNMPCommandFieldLocal item in FieldList)
            {
                // This keeps fields whose ID differs from String.Empty and returns only their main
                // SNMP object, without the Ini or Fac objects. In InitFields, SetID is called only
                // on the three interval fields.
                if (item.FieldObject.ID != String.Empty)
                {
                    result.Add(item.SNMPObject);
                }
            }

            return result;
        }

        #endregion
    }
}
