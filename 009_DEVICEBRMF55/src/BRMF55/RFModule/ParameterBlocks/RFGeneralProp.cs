/*
 * Presents one RF module's identity data read over SNMP: device type, serial number, version,
 * manufacturing date and frequency code. All are read-only OctetString values with a single actual
 * object each. Two more fields, Uplink and Downlink, have no SNMP binding and are not in the field
 * list. SyncData fills them after the SNMP fields are refreshed, deriving frequency ranges from
 * the frequency code's current text. Nothing here is checked for mismatch or error.
 */
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using System;
using System.Collections.Generic;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55.BRMF55.RFModule.ParameterBlocks
{
    public class RFGeneralProp : DevParamBlock
    {
        protected int _rfIndex;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        /// <summary>
        /// Display-only fields. They stay out of _fieldlist, so ChangeDisplayIndex, GetSNMPFields
        /// and the sync loop never touch them.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;
        private SNMPCommandFieldLocal _deviceType;
        private SNMPCommandFieldLocal _serialnumber;
        private SNMPCommandFieldLocal _version;
        private SNMPCommandFieldLocal _mandate;
        private SNMPCommandFieldLocal _freqcode;

        /// <summary>
        /// _rfIndex has to be set before InitFields so the OIDs resolve for this module.
        /// </summary>
        public RFGeneralProp(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            InitFields(parameters);
        }
        public CommandField UplinkFreq { get { return _uplinkfreq; } }
        public CommandField DownlinkFreq { get { return _downlinkfreq; } }
        public SNMPCommandFieldLocal DeviceType { get { return _deviceType; } }
        public SNMPCommandFieldLocal SerialNumber { get { return _serialnumber; } }
        public SNMPCommandFieldLocal Version { get { return _version; } }
        public SNMPCommandFieldLocal ManDate { get { return _mandate; } }
        public SNMPCommandFieldLocal FreqCode { get { return _freqcode; } }

        /// <summary>
        /// Sets one display index on the five SNMP fields only; the Uplink and Downlink fields keep
        /// their own index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandFieldLocal scf in _fieldlist)
                {
                    scf.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        /// <summary>
        /// Builds the two frequency display fields first, then five SNMP fields in list order:
        /// type, serial, version, date, frequency code.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig snmpconfig = null;
            CommandField cf = null;
            MelveTro.SNMPChannel.SNMPField snmp = null;
            CommandFieldConfig cfc = null;
            string oids = string.Empty;
            string oid = string.Empty;

            snmpconfig = MelveTro.SNMPConfig.GetConfig(actparameters);

            //Uplink Downlink Freq
            cfc = new CommandFieldConfig().SetDisplayName("Uplink");
            // Empty initial text instead of "---"; the value appears only once SyncData has run.
            _uplinkfreq = new CommandField(cfc, _deviceparameters, string.Empty);
            cfc = new CommandFieldConfig().SetDisplayName("Downlink");
            _downlinkfreq = new CommandField(cfc, _deviceparameters, string.Empty);

            //Device Type
            cfc = new CommandFieldConfig().SetDisplayName("Device Type").SetUnit("");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.2.2.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            snmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.OctetString, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _deviceType = new SNMPCommandFieldLocal(cf, snmp, null, null, null, null, null);
            _fieldlist.Add(DeviceType);

            //Serial Number
            cfc = new CommandFieldConfig().SetDisplayName("Serial Number").SetUnit("");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.2.3.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            snmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.OctetString, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _serialnumber = new SNMPCommandFieldLocal(cf, snmp, null, null, null, null, null);
            _fieldlist.Add(SerialNumber);

            //Version
            cfc = new CommandFieldConfig().SetDisplayName("Version").SetUnit("");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.2.4.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            snmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.OctetString, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _version = new SNMPCommandFieldLocal(cf, snmp, null, null, null, null, null);
            _fieldlist.Add(Version);

            //Man Date
            cfc = new CommandFieldConfig().SetDisplayName("Manufact. Date");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.2.5.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            snmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.OctetString, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _mandate = new SNMPCommandFieldLocal(cf, snmp, null, null, null, null, null);
            _fieldlist.Add(ManDate);

            //Freq Code
            cfc = new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.2.6.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            snmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.OctetString, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _freqcode = new SNMPCommandFieldLocal(cf, snmp, null, null, null, null, null);
            _fieldlist.Add(FreqCode);
        }

        /// <summary>
        /// Identity data is never reported as mismatched.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }
        /// <summary>
        /// This block never reports an error, whatever its fields' alarm state.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }
        /// <summary>
        /// Each field has only an actual object, so five objects come back; the null checks add
        /// nothing here.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> SNMPList = new List<object>();
            foreach (SNMPCommandFieldLocal scf in this.FieldList)
            {
                SNMPList.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null) { SNMPList.Add(scf.SNMPObjectIni); }
                if (scf.SNMPObjectFac != null) { SNMPList.Add(scf.SNMPObjectFac); }
            }
            return SNMPList;
        }

        /// <summary>
        /// The SNMP fields are synced first so the frequency code text is current before it is
        /// parsed. The ranges are built as "min - (min + bandwidth) MHz": with FREQUP1MIN 1920 and
        /// BANDWIDTH 60 the uplink shows "1920 - 1980 MHz". Both directions share the same
        /// BANDWIDTH, and the dictionary must hold all three keys the indexers read. Always returns
        /// true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandFieldLocal scf in this.FieldList)
            {
                scf.SyncValues(autorefresh, forcerefresh);
            }
            Dictionary<string, double> dict = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
            _uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", dict["FREQUP1MIN"], dict["FREQUP1MIN"] + dict["BANDWIDTH"]), false, false, true);
            _downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", dict["FREQDOWN1MIN"], dict["FREQDOWN1MIN"] + dict["BANDWIDTH"]), false, false, true);
            return true;
        }

        /// <summary>
        /// Everything here is read-only, so onlyconfig gives an empty list. Otherwise all five SNMP
        /// objects are returned; superuser is ignored.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();

            if (!onlyconfig)
            {
                result.Add(DeviceType.SNMPObject);
                result.Add(SerialNumber.SNMPObject);
                result.Add(Version.SNMPObject);
                result.Add(ManDate.SNMPObject);
                result.Add(FreqCode.SNMPObject);
            }
            return result;
        }
    }
}
