/*
 * Reads a device's general identity data over SNMP and derives the uplink and downlink frequency
 * ranges shown beside it. InitFields pairs a display CommandField with an SNMPField OID for ten
 * values and collects them in the inherited _fieldlist. The Uplink and Downlink fields are never
 * polled; they are only filled in during SyncData. SyncData refreshes every listed field, stores
 * the frequency code in the device parameters, and then computes both ranges from it.
 * GetSNMPFields and GetFieldConfig hand the underlying SNMP objects to callers that read or
 * configure the device.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CommonDeviceModules.ParameterBlock;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRTM39
{
    /// <summary>
    /// Parameter block for general device properties; field ownership and the field list come from
    /// DevParamBlock.
    /// </summary>
    public class GeneralProperties : DevParamBlock
    {
        #region Private Fields

        /// <summary>
        /// Each SNMP-backed field below is created once in InitFields and added to _fieldlist in
        /// declaration order, apart from the two plain CommandFields.
        /// </summary>
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;
        private SNMPCommandField _bandwidth;
        private SNMPCommandField _iden;
        private SNMPCommandField _actuserprivilege;
        private SNMPCommandField _firsttimesetup;
        /// <summary>
        /// Uplink and downlink are display-only CommandFields with no OID and a "---" placeholder;
        /// they are left out of _fieldlist, so only SyncData sets their text.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;
        private SNMPCommandField _hwversion;

        #endregion

        /// <summary>
        /// The constructor calls InitFields with the same parameter dictionary, so every property
        /// below is non-null once construction returns.
        /// </summary>
        public GeneralProperties(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #region Public Fields

        public SNMPCommandField DeviceType
        {
            get
            {
                return _deviceType;
            }
        }
        public SNMPCommandField SerialNumber
        {
            get
            {
                return _serialnumber;
            }
        }
        public SNMPCommandField Version
        {
            get
            {
                return _version;
            }
        }
        public SNMPCommandField ManDate
        {
            get
            {
                return _mandate;
            }
        }
        public SNMPCommandField FreqCode
        {
            get
            {
                return _freqcode;
            }
        }
        public SNMPCommandField BandWidth
        {
            get
            {
                return _bandwidth;
            }
        }
        public SNMPCommandField Iden
        {
            get
            {
                return _iden;
            }
        }
        public SNMPCommandField ActUserPrivilege
        {
            get
            {
                return _actuserprivilege;
            }
        }
        public SNMPCommandField FirstTimeSetup
        {
            get
            {
                return _firsttimesetup;
            }
        }
        public CommandField UplinkFreq
        {
            get
            {
                return _uplinkfreq;
            }
        }
        /// <summary>
        /// Exposes _downlinkfreq under this exact public name; renaming it would break any caller
        /// or binding that uses it.
        /// </summary>
        public CommandField _DownlinkFreq
        {
            get
            {
                return _downlinkfreq;
            }
        }
        public SNMPCommandField HWVersion
        {
            get
            {
                return _hwversion;
            }
        }
        #endregion

        #region Protected Functions

        /// <summary>
        /// Initializes field objects.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaces any earlier list, so calling InitFields again drops the old field objects
            // rather than adding duplicates.
            this._fieldlist = new List<SNMPCommandField>();
            // One SNMPConfig built from the incoming parameters is shared by all ten SNMPFields.
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
            
            this._uplinkfreq = new CommandField("Uplink:", "", "","",_deviceparameters,"---");
            this._downlinkfreq = new CommandField("Downlink:", "", "", "", _deviceparameters, "---");

            CommandField config__DeviceType = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters);
            SNMPField field__DeviceType = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.2.0", SnmpType.OctetString, snmpconfig, config__DeviceType.DisplayName);
            this._deviceType = new SNMPCommandField(config__DeviceType, field__DeviceType, null);
            this._fieldlist.Add(this.DeviceType);

            CommandField config_SerialNumber = new CommandField(new CommandFieldConfig().SetDisplayName("Serial Number"), _deviceparameters);
            SNMPField field_SerialNumber = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.3.0", SnmpType.OctetString, snmpconfig, config_SerialNumber.DisplayName);
            this._serialnumber = new SNMPCommandField(config_SerialNumber, field_SerialNumber, null);
            this._fieldlist.Add(this.SerialNumber);

            CommandField config_Version = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters);
            SNMPField field_Version = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.4.0", SnmpType.OctetString, snmpconfig, config_Version.DisplayName);
            this._version = new SNMPCommandField(config_Version, field_Version, null);
            this._fieldlist.Add(this.Version);

            CommandField config_ManDate = new CommandField(new CommandFieldConfig().SetDisplayName("Manufact. Date"), _deviceparameters);
            SNMPField field_ManDate = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.5.0", SnmpType.OctetString, snmpconfig, config_ManDate.DisplayName);
            this._mandate = new SNMPCommandField(config_ManDate, field_ManDate, null);
            this._fieldlist.Add(this.ManDate);

            // The "FREQCODE" ID is the key under which SyncData writes the code into the device
            // parameters.
            CommandField config_FreqCode = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE"), _deviceparameters);
            SNMPField field_FreqCode = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.6.0", SnmpType.OctetString, snmpconfig, config_FreqCode.DisplayName);
            this._freqcode = new SNMPCommandField(config_FreqCode, field_FreqCode, null);
            this._fieldlist.Add(this.FreqCode);

            CommandField config_BandWidth = new CommandField(new CommandFieldConfig().SetDisplayName("Bandwidth(MHz)"), _deviceparameters);
            SNMPField field_BandWidth = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.7.0", SnmpType.OctetString, snmpconfig, config_BandWidth.DisplayName);
            this._bandwidth = new SNMPCommandField(config_BandWidth, field_BandWidth, null);
            this._fieldlist.Add(this.BandWidth);

            // This field is labelled "Remark" with ID "REMARK" even though its members are named
            // Iden; it is the only field GetFieldConfig returns in config-only mode.
            CommandField config_Iden = new CommandField(new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK"), _deviceparameters);
            SNMPField field_Iden = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0", SnmpType.OctetString, snmpconfig, config_Iden.DisplayName);
            this._iden = new SNMPCommandField(config_Iden, field_Iden, null);
            this._fieldlist.Add(this.Iden);

            CommandField config_ActUserPrivilege = new CommandField(new CommandFieldConfig().SetDisplayName("ActUserPriv"), _deviceparameters);
            // ActUserPrivilege and FirstTimeSetup use a different OID branch and Integer32, unlike
            // the OctetString identity fields.
            SNMPField field_ActUserPrivilege = new SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", SnmpType.Integer32, snmpconfig, config_ActUserPrivilege.DisplayName);
            this._actuserprivilege = new SNMPCommandField(config_ActUserPrivilege, field_ActUserPrivilege, null);
            this._fieldlist.Add(this.ActUserPrivilege);

            CommandField config_FirstTimeSetup = new CommandField(new CommandFieldConfig().SetDisplayName("FirstTimeSetup"), _deviceparameters);
            SNMPField field_FirstTimeSetup = new SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", SnmpType.Integer32, snmpconfig, config_FirstTimeSetup.DisplayName);
            this._firsttimesetup = new SNMPCommandField(config_FirstTimeSetup, field_FirstTimeSetup, null);
            this._fieldlist.Add(this.FirstTimeSetup);

            CommandField config_HWVersion = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("Hardware Version"),
            _deviceparameters);

            SNMPField field_HWVersion = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0", SnmpType.OctetString, snmpconfig, config_HWVersion.DisplayName);
            this._hwversion = new SNMPCommandField(config_HWVersion, field_HWVersion, null);
            this._fieldlist.Add(this.HWVersion);
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Always reports no mismatch; no field in this block is compared against expected
        /// parameters.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }
        public override List<SNMPCommandField> GetFields()
        {
            return base.FieldList;
        }

        /// <summary>
        /// Flattens the listed fields into raw SNMP objects, always adding SNMPObject and then
        /// SNMPObjectIni and SNMPObjectFac only when they are non-null. With no Ini or Fac objects
        /// this yields ten entries, in _fieldlist order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> returnlist = new List<object>();
            foreach (SNMPCommandField field in base.FieldList)
            {
                returnlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) returnlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) returnlist.Add(field.SNMPObjectFac);

            }
            return returnlist;
        }

        /// <summary>
        /// The order of steps matters: the fields must be synced first so that FreqCode's MomText
        /// holds the value just read before it is stored and used to compute the ranges.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in base.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            // Publishes the current frequency code to the shared device parameters under the
            // FREQCODE ID.
            _deviceparameters.SetValue(_freqcode.FieldObject.ID, string.Empty, string.Empty, this.FreqCode.FieldObject.MomText);

           // The dictionary indexer lookups below throw KeyNotFoundException if ProcessCountryCode
           // leaves out a needed key.
           Dictionary<string, double> countryfrequency = HelperClass.ProcessCountryCode(this.FreqCode.FieldObject.MomText);
          
            // Only code "F0149" uses separate per-direction bandwidth keys (BANDWIDTHUP1,
            // BANDWIDTHDOWN1); every other code adds the single shared BANDWIDTH to both minimums.
            if(this.FreqCode.FieldObject.MomText.Equals("F0149"))
            {
                // The upper bound is the minimum plus the bandwidth; for example, FREQUP1MIN 100
                // and BANDWIDTHUP1 5 give "100 - 105 MHz".
                this._uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", countryfrequency["FREQUP1MIN"], countryfrequency["FREQUP1MIN"] + countryfrequency["BANDWIDTHUP1"]), false, false, true);
                this._downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", countryfrequency["FREQDOWN1MIN"], countryfrequency["FREQDOWN1MIN"] + countryfrequency["BANDWIDTHDOWN1"]), false, false, true);
   }
            else
            {
                // With FREQUP1MIN 100, FREQDOWN1MIN 200 and BANDWIDTH 5, this yields "100 - 105
                // MHz" here and "200 - 205 MHz" on the next line.
                this._uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", countryfrequency["FREQUP1MIN"], countryfrequency["FREQUP1MIN"] + countryfrequency["BANDWIDTH"]), false, false, true);
                this._downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", countryfrequency["FREQDOWN1MIN"], countryfrequency["FREQDOWN1MIN"] + countryfrequency["BANDWIDTH"]), false, false, true);
            }
            // Returns true whatever values were read.
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> returnlist = new List<object>();
            // In config-only mode just the Remark object is returned, since it is the only entry
            // here offered for configuration.
            if (onlyconfig)
            {
                returnlist.Add(Iden.SNMPObject);
            }
            else
            {
                // The full list holds seven identity objects and leaves out ActUserPrivilege,
                // FirstTimeSetup and HWVersion, which GetSNMPFields does include.
                returnlist.Add(this.DeviceType.SNMPObject);
                returnlist.Add(this.SerialNumber.SNMPObject);
                returnlist.Add(this.Version.SNMPObject);
                returnlist.Add(this.ManDate.SNMPObject);
                returnlist.Add(this.FreqCode.SNMPObject);
                returnlist.Add(this.BandWidth.SNMPObject);
                returnlist.Add(this.Iden.SNMPObject);
            }
            return returnlist;
        }
        #endregion

    }
}
