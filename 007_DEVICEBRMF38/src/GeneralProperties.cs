/*
 * Builds the general identification block of the BR MF-38 from a set of SNMP-backed text fields
 * and four display-only frequency-range fields that have no OID of their own. The SNMP fields
 * cover device type, serial number, version, manufacturing date, frequency code, remark, user
 * privilege and the first-time-setup flag. InitFields runs once from the constructor, creates
 * every SNMP field and records it in _fieldlist, whose order sets the order of polling and of
 * GetSNMPFields. SyncData first refreshes all SNMP fields and then derives the uplink and downlink
 * ranges from the freshly read frequency code, showing the second pair only when that code yields
 * a second band. GetFieldConfig chooses which objects to fetch before a configuration window
 * opens.
 */
namespace DEVICE_BRMF38
{
    using MelveTro;
    using MelveTro.SNMPChannel;
    using EllaNix;
    using CommonDeviceModules;
    using CommonHelpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// TITAN BR MF-38 General Properties Parameter Block class
    /// </summary>
    public class GeneralProperties : DevParamBlock
    {
        #region Fields

        /// <summary>
        /// Display-only range fields; they are never added to _fieldlist, so they are not polled
        /// and get their text only from SyncData, computed from the frequency code.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;
        private CommandField _uplinkfreq2;
        private CommandField _downlinkfreq2;

        /// <summary>
        /// Each of these pairs a display CommandField with an SNMPField and is polled through
        /// _fieldlist once InitFields has created it.
        /// </summary>
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;
        private SNMPCommandField _iden;
        private SNMPCommandField _hardwareVersion;
        private SNMPCommandField _comment;
        private SNMPCommandField _numericID;
        private SNMPCommandField _actuserprivilege;
        private SNMPCommandField _firsttimesetup;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The base constructor runs first; InitFields then reads _deviceparameters and replaces
        /// _fieldlist, neither of which this class assigns itself.
        /// </summary>
        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #endregion Constructors

        #region Properties

        public CommandField UplinkFreq => _uplinkfreq;

        public CommandField DownlinkFreq => _downlinkfreq;

        public CommandField UplinkFreq2 => _uplinkfreq2;

        public CommandField DownlinkFreq2 => _downlinkfreq2;

        public SNMPCommandField DeviceType => _deviceType;

        public SNMPCommandField SerialNumber => _serialnumber;

        public SNMPCommandField Version => _version;

        public SNMPCommandField ManDate => _mandate;

        public SNMPCommandField FreqCode => _freqcode;

        /// <summary>
        /// Holds the field displayed as "Remark"; InitFields builds it with the REMARK id.
        /// </summary>
        public SNMPCommandField Iden => _iden;

        public SNMPCommandField HardwareVersion => _hardwareVersion;

        public SNMPCommandField Comment => _comment;

        public SNMPCommandField NumericID => _numericID;

        public SNMPCommandField ActUserPrivilege => _actuserprivilege;

        /// <summary>
        /// OID = 1.3.6.1.4.1.38142.2.1.6.55
        /// </summary>
        public SNMPCommandField FirstTimeSetup => _firsttimesetup;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Rebuilds the field list from scratch, so a second call drops fields made earlier. Every
        /// SNMP field goes through the same steps: a config with a display name, then a
        /// CommandField defaulting to "---", then an SNMPField with OID, SNMP type and the shared
        /// snmpconfig, and finally the combined SNMPCommandField appended to _fieldlist.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            SNMPConfig snmpconfig = null;
            CommandField cmdfield = null;
            SNMPField snmpfield = null;
            CommandFieldConfig config = null;

            _fieldlist = new List<SNMPCommandField>();
            // One SNMP configuration, taken from the supplied parameters, is shared by every field
            // of this block.
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            // The frequency fields get an empty default and no SNMPField, because SyncData writes
            // their text directly.
            config = new CommandFieldConfig().SetDisplayName("Uplink 1");
            _uplinkfreq = new CommandField(config, _deviceparameters, string.Empty);
            config = new CommandFieldConfig().SetDisplayName("Uplink 2");
            _uplinkfreq2 = new CommandField(config, _deviceparameters, string.Empty);
            config = new CommandFieldConfig().SetDisplayName("Downlink 1");
            _downlinkfreq = new CommandField(config, _deviceparameters, string.Empty);
            config = new CommandFieldConfig().SetDisplayName("Downlink 2");
            _downlinkfreq2 = new CommandField(config, _deviceparameters, string.Empty);

            // *************** DEVICE_TYPE ******************
            config = new CommandFieldConfig()
                .SetDisplayName("Device Type");
            cmdfield = new CommandField(config, _deviceparameters, "---");

            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.1.2.0", SnmpType.OctetString, snmpconfig, cmdfield.DisplayName);
            _deviceType = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(DeviceType);

            // *************** SerialNumber ******************
            config = new CommandFieldConfig()
                .SetDisplayName("Serial Number");
            cmdfield = new CommandField(config, _deviceparameters, "---");

            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.1.3.0", SnmpType.OctetString, snmpconfig, cmdfield.DisplayName);
            _serialnumber = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(SerialNumber);

            // *************** Version ******************
            config = new CommandFieldConfig()
                .SetDisplayName("Version");
            cmdfield = new CommandField(config, _deviceparameters, "---");

            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.1.4.0", SnmpType.OctetString, snmpconfig, cmdfield.DisplayName);
            _version = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(Version);

            // *************** ManDate ******************
            config = new CommandFieldConfig()
                .SetDisplayName("Manufact. Date");
            cmdfield = new CommandField(config, _deviceparameters, "---");

            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.1.5.0", SnmpType.OctetString, snmpconfig, cmdfield.DisplayName);
            _mandate = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(ManDate);

            // *************** FreqCode ******************
            config = new CommandFieldConfig()
                .SetDisplayName("Frequency Code")
                .SetID("FREQCODE");
            // The text read into this field is what SyncData hands to ProcessCountryCode to
            // compute the frequency ranges.
            cmdfield = new CommandField(config, _deviceparameters, "---");

            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.1.6.0", SnmpType.OctetString, snmpconfig, cmdfield.DisplayName);
            _freqcode = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(FreqCode);

            // *************** REMARK ******************
            config = new CommandFieldConfig()
                .SetDisplayName("Remark")
                .SetID("REMARK")
                .SetFieldValueConverter(BRMF38Parameters.TrimEndConverter);
            // Values of the Remark field pass through BRMF38Parameters.TrimEndConverter set on its
            // config.
            cmdfield = new CommandField(config, _deviceparameters, "---");

            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.1.9.0", SnmpType.OctetString, snmpconfig, cmdfield.DisplayName);
            _iden = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(Iden);

            //************* ACTUSERPRIVILEGE ******************
            config = new CommandFieldConfig()
                .SetDisplayName("ActUserPriv");
            cmdfield = new CommandField(config, _deviceparameters, "---");

            // These two fields use Integer32 rather than OctetString and are polled with the rest,
            // but GetFieldConfig never requests them.
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", SnmpType.Integer32, snmpconfig, cmdfield.DisplayName);
            _actuserprivilege = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(ActUserPrivilege);

            //***************** FIRSTTIMESETUP ******************
            config = new CommandFieldConfig()
                .SetDisplayName("FirstTimeSetup");
            cmdfield = new CommandField(config, _deviceparameters, "---");

            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", SnmpType.Integer32, snmpconfig, cmdfield.DisplayName);
            _firsttimesetup = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(FirstTimeSetup);
        }

        /// <summary>
        /// This block performs no parameter checks, so it never reports a mismatch.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode) => false;

        public override List<SNMPCommandField> GetFields() => FieldList;

        /// <summary>
        /// Flattens FieldList into raw SNMP objects in field order: each field adds its main
        /// object, then its Ini and Fac objects only when those are not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();

            foreach (SNMPCommandField fld in FieldList)
            {
                ret.Add(fld.SNMPObject);

                if (fld.SNMPObjectIni != null)
                {
                    ret.Add(fld.SNMPObjectIni);
                }

                if (fld.SNMPObjectFac != null)
                {
                    ret.Add(fld.SNMPObjectFac);
                }
            }

            return ret;
        }

        /// <summary>
        /// Order matters: all fields are synced first so FreqCode holds the current value before
        /// the ranges are computed; reversing the steps would show ranges from the previous poll.
        /// Always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField fld in FieldList)
            {
                fld.SyncValues(autorefresh, forcerefresh);
            }

            // ProcessCountryCode turns the frequency code text into named values; FREQUP1MIN,
            // FREQDOWN1MIN and BANDWIDTH are read every time, the second-band keys only when
            // FREQUP2MIN is present.
            var res = CommonHelpers.HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
            // Each range is written as the minimum, then the minimum plus the bandwidth; with
            // numeric values FREQUP1MIN 450 and BANDWIDTH 10 the text is "450 - 460 MHz".
            _uplinkfreq.SetMomValue($"{res["FREQUP1MIN"]} - {res["FREQUP1MIN"] + res["BANDWIDTH"]} MHz", false, false, true);
            _downlinkfreq.SetMomValue($"{res["FREQDOWN1MIN"]} - {res["FREQDOWN1MIN"] + res["BANDWIDTH"]} MHz", false, false, true);

            // Only the presence of FREQUP2MIN decides whether a second band exists; without it the
            // second pair is collapsed rather than emptied.
            bool show = res.ContainsKey("FREQUP2MIN");
            _uplinkfreq2.ControlVisible = show ? Visibility.Visible : Visibility.Collapsed;
            _downlinkfreq2.ControlVisible = show ? Visibility.Visible : Visibility.Collapsed;

            if (show)
            {
                _uplinkfreq2.SetMomValue($"{res["FREQUP2MIN"]} - {res["FREQUP2MIN"] + res["BANDWIDTH2"]} MHz", false, false, true);
                _downlinkfreq2.SetMomValue($"{res["FREQDOWN2MIN"]} - {res["FREQDOWN2MIN"] + res["BANDWIDTH2"]} MHz", false, false, true);

                // With two bands the numbered names are set again, since an earlier sync with one
                // band may have shortened them.
                _uplinkfreq.DisplayName = "Uplink 1";
                _downlinkfreq.DisplayName = "Downlink 1";

                _uplinkfreq2.DisplayName = "Uplink 2";
                _downlinkfreq2.DisplayName = "Downlink 2";
            }
            else
            {
                // Single-band names drop the number; the hidden second-pair fields keep whatever
                // text they last had.
                _uplinkfreq.DisplayName = "Uplink";
                _downlinkfreq.DisplayName = "Downlink";
            }

            return true;
        }

        // returns SNMP parameters, which must be get from the device, for showing the proper configuration window
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // superuser is not consulted. With onlyconfig only the Remark object is returned;
            // otherwise the six identification objects from device type to remark, in that order.
            List<object> ret = new List<object>();

            if (onlyconfig)
            {
                ret.Add(Iden.SNMPObject);
            }
            else
            {
                ret.Add(DeviceType.SNMPObject);
                ret.Add(SerialNumber.SNMPObject);
                ret.Add(Version.SNMPObject);
                ret.Add(ManDate.SNMPObject);
                ret.Add(FreqCode.SNMPObject);
                ret.Add(Iden.SNMPObject);
            }

            return ret;
        }

        #endregion Methods
    }
}
