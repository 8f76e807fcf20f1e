/*
 * Builds the SNMP-backed fields that describe one amplifier unit, chosen by an RF index and a
 * slave index, and hands them out for polling and display. The constructor stores both indexes and
 * then calls InitFields. InitFields builds one CommandField and SNMPField pair per parameter,
 * wraps each pair in an SNMPCommandField and appends it to the inherited field list. GetSNMPFields
 * and SyncData walk that list, and GetFieldConfig reads the stored fields, so InitFields must run
 * before any of them. The alarm field stays outside the list and is driven only through
 * RefreshAlarms.
 */
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Generic;
using System.Linq;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using MelveTro;
using System.Windows;

namespace DEVICE_BRSD10
{
    public class AmplifierParameters : DevParamBlock
    {
        #region private Fields

        /// <summary>
        /// Both indexes are passed to every GenerateOid call in InitFields, so they must be
        /// assigned before it runs; an int field that is never assigned reads as 0.
        /// </summary>
        private int _rfIndex;
        private int _slaveIndex;

        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _iden;
        private SNMPCommandField _userMute;
        private SNMPCommandField _rackID;
        private SNMPCommandField _rackName;
        private SNMPCommandField _ipAddress;

        /// <summary>
        /// Created in InitFields but never added to the field list, so SyncData, both GetSNMPFields
        /// overloads and GetFieldConfig all leave it out.
        /// </summary>
        private CommandField _ampAlarm;

        /// <summary>
        /// Passed to GenerateOid beside each full OID string, and every OID string in InitFields is
        /// this prefix followed by a parameter-specific suffix.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";


        #endregion

        #region Constructor

        /// <summary>
        /// Only the parameter dictionary is required, since the device parameters default to null
        /// and both indexes to 1; the base constructor runs first, then the indexes are stored,
        /// then the fields are built.
        /// </summary>
        public AmplifierParameters(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex = 1, int slaveIndex=1) :
            base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // Must follow the two index assignments above, because InitFields reads _rfIndex and
            // _slaveIndex while it builds each OID.
            InitFields(parameters);
        }

        #endregion

        #region Public Functions

        public SNMPCommandField DeviceType { get { return _deviceType; } }
        public SNMPCommandField SerialNumber { get { return _serialnumber; } }
        public SNMPCommandField Version { get { return _version; } }
        public SNMPCommandField ManDate { get { return _mandate; } }
        public SNMPCommandField Iden { get { return _iden; } }
        public SNMPCommandField UserMute { get { return _userMute; } }
        public SNMPCommandField RackID { get { return _rackID; } }
        public SNMPCommandField RackName { get { return _rackName; } }
        public SNMPCommandField IPAddress { get { return _ipAddress; } }
        public CommandField AmpAlarm { get { return _ampAlarm; } }

        #endregion

        #region Overrided Functions

        /// <summary>
        /// Replaces _fieldlist with a new list, so a second call discards the earlier fields
        /// instead of adding duplicates. Each parameter goes through the same steps: a display
        /// config, a CommandField built with the shared device parameters and "---", an OctetString
        /// SNMPField whose OID comes from GenerateOid, and an SNMPCommandField with two null
        /// trailing arguments. The fields are appended in declaration order, from device type to IP
        /// address.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Create field list
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;

            // Create CommandField object
            CommandField tmpcommand = null;

            // Create SNMPField Object
            MelveTro.SNMPChannel.SNMPField tmpsnmpfield = null; ;

            CommandFieldConfig fieldcfg;
            string tmpstr1 = string.Empty;
            string tmpstr2 = string.Empty;

            // One SNMP configuration, read from the dictionary passed to the constructor, is
            // shared by every SNMPField created below.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            fieldcfg = new CommandFieldConfig().SetDisplayName("Alarm");
            // Gets an empty string instead of "---" and is never paired with an SNMPField, so
            // RefreshAlarms is the only thing that changes it.
            _ampAlarm = new CommandField(fieldcfg, _deviceparameters, string.Empty);

            // public SNMPCommandField DeviceType
            fieldcfg = new CommandFieldConfig().SetDisplayName("Device Type");
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.11.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _deviceType = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.DeviceType);

            // public SNMPCommandField SerialNumber
            fieldcfg = new CommandFieldConfig().SetDisplayName("Serial Number");
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.12.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _serialnumber = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.SerialNumber);

            // public SNMPCommandField Version
            fieldcfg = new CommandFieldConfig().SetDisplayName("Version");
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.14.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _version = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.Version);

            // public SNMPCommandField ManDate
            fieldcfg = new CommandFieldConfig().SetDisplayName("Manufact. Date");
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.15.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _mandate = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.ManDate);

            // public SNMPCommandField Iden
            fieldcfg = new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK").SetControlVisible(Visibility.Collapsed);
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.19.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _iden = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.Iden);


            // public SNMPCommandField UserMute
            fieldcfg = new CommandFieldConfig().SetDisplayName("User Mute").SetFieldValueConverter(BRSD10Parameters.InActiveConverter);
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.20.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _userMute = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.UserMute);

            // public SNMPCommandField RackID
            fieldcfg = new CommandFieldConfig().SetDisplayName("Rack ID");
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.40.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _rackID = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.RackID);

            // public SNMPCommandField RackName
            fieldcfg = new CommandFieldConfig().SetDisplayName("Rack Name");
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.50.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _rackName = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.RackName);

            // public SNMPCommandField IPAddress
            fieldcfg = new CommandFieldConfig().SetDisplayName("IP Address");
            tmpcommand = new CommandField(fieldcfg, _deviceparameters, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(_oidPreTag + ".1.4.6.75.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.OctetString, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _ipAddress = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(this.IPAddress);

        }

        /// <summary>
        /// This block never reports a parameter mismatch, whatever its field values are.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }


        /// <summary>
        /// Flattens the field list into SNMP objects, adding each field's main object first. The
        /// init object follows only when it is non-null and IsIni is true, and the factory object
        /// only when it is non-null and IsFactory is true. With both flags true the output matches
        /// the parameterless overload.
        /// </summary>
        public List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> retval = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                retval.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null & IsIni)
                {
                    retval.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null & IsFactory)
                {
                    retval.Add(field.SNMPObjectFac);
                }
            }

            return retval;
        }

        /// <summary>
        /// Same walk as the overload above with both flags set, so init and factory objects are
        /// added whenever they are present.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> retval = new List<object>();

            foreach (SNMPCommandField field in FieldList)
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
        /// Calls SyncValues on every listed field with the caller's flags and returns true no
        /// matter what each call does; AmpAlarm is not synced because it is not in the list.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        #endregion

        #region Getter Functions
        /// <summary>
        /// When onlyconfig is false this returns the main SNMP objects of the five identity fields
        /// in a fixed order; when it is true the list comes back empty. superuser is never read,
        /// and the mute, rack and IP fields are never included.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retval = new List<object>();

            if (!onlyconfig)
            {
                retval.Add(DeviceType.SNMPObject);
                retval.Add(SerialNumber.SNMPObject);
                retval.Add(Version.SNMPObject);
                retval.Add(ManDate.SNMPObject);
                retval.Add(Iden.SNMPObject);
            }
            return retval;
        }
        #endregion
        /// <summary>
        /// Sets the alarm level to 2 if any entry is true and to 0 otherwise: [false, true] gives
        /// 2, and both [false] and an empty list give 0. A null list leaves the level unchanged,
        /// and any exception from SetAlarmLevel is caught and dropped.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            try
            {
                if(alarmlist!=null)
                AmpAlarm.SetAlarmLevel(alarmlist.Contains(true) ? 2 : 0);
            }
            catch
            { }
        }
    }
}
