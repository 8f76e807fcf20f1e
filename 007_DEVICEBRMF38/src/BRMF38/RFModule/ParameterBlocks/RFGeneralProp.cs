/*
 * Holds the identity data of one RF module. Five read-only OctetString SNMP fields (device type,
 * serial number, version, manufacture date and frequency code) live in _fieldlist. Two plain
 * CommandFields, for the uplink and downlink frequency ranges, have no SNMP object and sit outside
 * that list. SyncData refreshes the SNMP fields first and then builds the two range texts from the
 * frequency code's current text. The block never reports a mismatch or an error.
 */
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks
{
    public class RFGeneralProp : DevParamBlock
    {
        #region Data
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        //Fields
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;
        /// <summary>
        /// Must be set before InitFields runs, since every OID there is generated with it.
        /// </summary>
        protected int _rfIndex;
        #endregion //Data

        #region Constructor
        public RFGeneralProp(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null)
           : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            InitFields(parameters);
        }
        #endregion //Constructor

        #region Properties

        public CommandField UplinkFreq
        {
            get { return _uplinkfreq; }
        }

        public CommandField DownlinkFreq
        {
            get { return _downlinkfreq; }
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
        #endregion//Properties

        #region Methods

        /// <summary>
        /// Only the SNMP fields receive the new index; the uplink and downlink range fields keep
        /// theirs.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField f in _fieldlist)
                {
                    f.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig actconfig = SNMPConfig.GetConfig(actparameters);
            CommandField cf = null;
            SNMPField sf = null;
            string oid_mom = string.Empty;
            string oid_ini = string.Empty;

            // Uplink
            var cfConfigUp = new CommandFieldConfig().SetDisplayName("Uplink");
            // The range fields use an empty default text, unlike the "---" that the SNMP fields
            // show before their first value.
            _uplinkfreq = new CommandField(cfConfigUp, this._deviceparameters, string.Empty);

            // Downlink
            var cfConfigDown = new CommandFieldConfig().SetDisplayName("Downlink");
            _downlinkfreq = new CommandField(cfConfigDown, this._deviceparameters, string.Empty);

            //Device Type
            cfConfigUp = new CommandFieldConfig()
                .SetDisplayName("Device Type")
                .SetUnit("");
            cf = new CommandField(cfConfigUp, _deviceparameters, "---");
            sf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.2.2.0", _oidPreTag, _rfIndex), SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _deviceType = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(DeviceType);

            //Serial Number
            cfConfigUp = new CommandFieldConfig()
                .SetDisplayName("Serial Number")
                .SetUnit("");
            cf = new CommandField(cfConfigUp, _deviceparameters, "---");
            sf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.2.3.0", _oidPreTag, _rfIndex), SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _serialnumber = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(SerialNumber);

            //Version
            cfConfigUp = new CommandFieldConfig()
                .SetDisplayName("Version")
                .SetUnit("");
            cf = new CommandField(cfConfigUp, _deviceparameters, "---");
            sf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.2.4.0", _oidPreTag, _rfIndex), SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _version = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(Version);

            //Manufacturer Date

            cfConfigUp = new CommandFieldConfig()
                .SetDisplayName("Manufact. Date");
            cf = new CommandField(cfConfigUp, _deviceparameters, "---");
            sf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.2.5.0", _oidPreTag, _rfIndex), SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _mandate = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(ManDate);

            //Frequencycode
            cfConfigUp = new CommandFieldConfig()
                .SetDisplayName("Frequency Code")
                .SetID("FREQCODE");
            // The frequency code carries the ID FREQCODE. Its current text is what SyncData passes
            // to ProcessCountryCode.
            cf = new CommandField(cfConfigUp, _deviceparameters, "---");
            sf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.2.6.0", _oidPreTag, _rfIndex), SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _freqcode = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(FreqCode);
        }


        /// <summary>
        /// Always returns false; no identity field is compared in either check mode.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            bool retval = false;

            return retval;
        }

        /// <summary>
        /// Always reports no block error.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Each field here has only a current-value object, so the list holds five objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmplist = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                snmplist.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null) { snmplist.Add(scf.SNMPObjectIni); }
                if (scf.SNMPObjectFac != null) { snmplist.Add(scf.SNMPObjectFac); }
            }
            return snmplist;
        }

        /// <summary>
        /// The fields must sync before the range texts are built; otherwise ProcessCountryCode
        /// would read the previous frequency code text.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in this.FieldList)
            {
                f.SyncValues(autorefresh, forcerefresh);
            }

            // The dictionary is indexed directly by the keys FREQUP1MIN, FREQDOWN1MIN and
            // BANDWIDTH, so all three must be present in the result.
            var countryCodeDict = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);

            // Each range is shown as "minimum - minimum plus bandwidth MHz"; the uplink and
            // downlink ranges share the same BANDWIDTH entry.
            _uplinkfreq.SetMomValue($"{countryCodeDict["FREQUP1MIN"]} - {countryCodeDict["FREQUP1MIN"] + countryCodeDict["BANDWIDTH"]} MHz",
                false, false, true);
            _downlinkfreq.SetMomValue($"{countryCodeDict["FREQDOWN1MIN"]} - {countryCodeDict["FREQDOWN1MIN"] + countryCodeDict["BANDWIDTH"]} MHz",
                 false, false, true);

            return true;
        }

        /// <summary>
        /// None of these fields is configurable, so onlyconfig yields an empty list; superuser is
        /// ignored. The two frequency range fields are never included because they have no SNMP
        /// object.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> mo = new List<object>();

            if (!onlyconfig)
            {
                mo.Add(DeviceType.SNMPObject);
                mo.Add(SerialNumber.SNMPObject);
                mo.Add(Version.SNMPObject);
                mo.Add(ManDate.SNMPObject);
                mo.Add(FreqCode.SNMPObject);
            }
            return mo;
        }
        #endregion //Methods
    }
}
