/*
 * Wraps a device's identity values (type, serial number, version, manufacture date, frequency code
 * and a remark) as SNMPCommandFields bound to SNMP OIDs, and derives two display-only uplink and
 * downlink frequency ranges from the frequency code. InitFields, called by the constructor, builds
 * the six SNMP fields into _fieldlist and the two plain CommandFields outside it. SyncData syncs
 * the six fields and then recomputes the ranges from the freshly synced frequency code, so the
 * ranges are only as current as the last sync. GetFieldConfig chooses between the remark alone and
 * all six fields.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTF22
{
    public class GeneralProperties : DevParamBlock
    {
        SNMPCommandField _deviceType;
        SNMPCommandField _serialnumber;
        SNMPCommandField _version;
        SNMPCommandField _mandate;
        SNMPCommandField _freqcode;
        SNMPCommandField _iden;
        /// <summary>
        /// Plain CommandFields with no SNMP binding; their values are set only in SyncData.
        /// </summary>
        CommandField _uplinkfreq;
        CommandField _downlinkfreq;
        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField DeviceType
        {
            get { return _deviceType; }
        }

        public SNMPCommandField SerialNumber
        {
            get { return _serialnumber; }
        }

        public SNMPCommandField Version
        {
            get { return _version; }
        }

        public SNMPCommandField ManDate
        {
            get { return _mandate; }
        }

        public SNMPCommandField FreqCode
        {
            get { return _freqcode; }
        }

        public SNMPCommandField Iden
        {
            get { return _iden; }
        }

        public CommandField UplinkFreq
        {
            get { return _uplinkfreq; }
        }

        public CommandField _DownlinkFreq
        {
            get { return _downlinkfreq; }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField cmdfield = null;
            SNMPField snmpfield = null;
            config = SNMPConfig.GetConfig(actparameters);


            // The two range fields are not added to _fieldlist, so GetSNMPFields and
            // GetFieldConfig never include them.
            _uplinkfreq = new CommandField("Uplink:", "", "", "", _deviceparameters);
            _downlinkfreq = new CommandField("Downlink:", "", "", "", _deviceparameters);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.5.2.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _deviceType = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(DeviceType);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Serial Number"), _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.5.3.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _serialnumber = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(SerialNumber);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.5.4.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _version = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(Version);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Manufact. Date"), _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.5.5.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _mandate = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(ManDate);

            // Frequency Code and Remark also get an ID through SetID; the other four fields set
            // only a display name.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE"), _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.5.6.0", SnmpType.OctetString, config, cmdfield.DisplayName);            
            _freqcode = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(FreqCode);      
               
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK"), _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.5.9.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _iden = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(Iden);

        }
        /// <summary>
        /// Reports a mismatch when the remark field's MomDisplayText differs from its MomText; no
        /// other field is compared.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return Iden.FieldObject.MomDisplayText != Iden.FieldObject.MomText;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Each field yields its SNMPObject, followed by its Ini and Fac objects only when they are
        /// non-null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fieldlist = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                fieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    fieldlist.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    fieldlist.Add(item.SNMPObjectFac);
                }
            }

            return fieldlist;
        }


        /// <summary>
        /// Unlike FactoryData, this passes the caller's autorefresh and forcerefresh through to
        /// each field. The method always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            // The dictionary from ProcessCountryCode must hold FREQUP1MIN, FREQDOWN1MIN and
            // BANDWIDTH. Reading a missing key with the Dictionary indexer throws
            // KeyNotFoundException, which would escape SyncData after the fields have already
            // synced.
            Dictionary<string, double> result = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
            // Each range runs from its start to start plus bandwidth, using the same bandwidth for
            // both directions; for example, FREQUP1MIN 880 and BANDWIDTH 35 give the text "880 -
            // 915 MHz".
            _uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", result["FREQUP1MIN"], result["FREQUP1MIN"] + result["BANDWIDTH"]), false, false);
            _downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", result["FREQDOWN1MIN"], result["FREQDOWN1MIN"] + result["BANDWIDTH"]), false, false);

            return true;
        }

        /// <summary>
        /// The method does not consult superuser. With onlyconfig set, only the remark object is
        /// returned; otherwise it returns all six SNMP objects in the order they were added to
        /// _fieldlist, without Ini or Fac objects.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldlist = new List<object>();
            if (onlyconfig)
            {
                fieldlist.Add(Iden.SNMPObject);
            }
            else
            {
                fieldlist.Add(DeviceType.SNMPObject);
                fieldlist.Add(SerialNumber.SNMPObject);
                fieldlist.Add(Version.SNMPObject);
                fieldlist.Add(ManDate.SNMPObject);
                fieldlist.Add(FreqCode.SNMPObject);
                fieldlist.Add(Iden.SNMPObject);
            }

            return fieldlist;
        }

    }
}
