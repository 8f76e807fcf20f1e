/*
 * Collects the device's general identity data over SNMP: device type, serial number, version,
 * manufacture date, frequency code, remark, user privilege, first-time-setup state and hardware
 * version. It also derives two display-only frequency ranges from the frequency code. InitFields
 * puts the SNMP-backed fields into _fieldlist and creates the uplink and downlink CommandFields
 * outside it. SyncData syncs the listed fields first, then parses the freshly synced frequency
 * code text to fill the two range fields. Parameter mismatch checking is switched off for this
 * block, and GetFieldConfig returns a fixed selection rather than walking the list.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using MelveTro;
using CommonHelpers;

namespace DEVICE_BRMF47
{
    public class GeneralProperties : DevParamBlock
    {
        #region Fields
        /// <summary>
        /// Display-only fields with no SNMP object. They are not in _fieldlist and get their text
        /// only from SyncData.
        /// </summary>
        private CommandField _uplinkfreq = null;
        private CommandField _downlinkfreq = null;
        private SNMPCommandField _deviceType = null;
        private SNMPCommandField _serialnumber = null;
        private SNMPCommandField _version = null;
        private SNMPCommandField _mandate = null;
        private SNMPCommandField _freqcode = null;
        private SNMPCommandField _iden = null;
        private SNMPCommandField _hardwareVersion = null;
        private SNMPCommandField _comment = null;
        private SNMPCommandField _numericID= null;
        private SNMPCommandField _actuserprivilege = null;
        private SNMPCommandField _firsttimesetup = null;
        #endregion

        #region Constructors

        /// <summary>
        /// The fields exist only after InitFields runs here, after the base constructor has stored
        /// the parameter object.
        /// </summary>
        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            this.InitFields(parameters);
        }
        #endregion

        #region Properties

        public CommandField UplinkFreq { get { return _uplinkfreq; } }
        public CommandField DownlinkFreq { get { return _downlinkfreq; } }
        public SNMPCommandField DeviceType { get { return _deviceType; } }
        public SNMPCommandField SerialNumber { get { return _serialnumber; } }
        public SNMPCommandField Version { get { return _version; } }
        public SNMPCommandField ManDate { get { return _mandate; } }
        public SNMPCommandField FreqCode { get { return _freqcode; } }
        public SNMPCommandField Iden { get { return _iden; } }
        public SNMPCommandField HardwareVersion { get { return _hardwareVersion; } }
        public SNMPCommandField Comment { get { return _comment; } }
        public SNMPCommandField NumericID { get { return _numericID; } }
        public SNMPCommandField ActUserPrivilege { get { return _actuserprivilege; } }
        public SNMPCommandField FirstTimeSetup { get { return _firsttimesetup; } }
        #endregion

        #region Public and private methods
        /// <summary>
        /// One SNMPConfig, built from the constructor parameters, is shared by every SNMP field
        /// below. Each field pairs a CommandField with an SNMPField at a fixed OID.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpfield = null;
            CommandFieldConfig fieldconfig = null;

            config = SNMPConfig.GetConfig(actparameters);

            // Uplink and downlink pass string.Empty as the last constructor argument, where the
            // SNMP fields pass "---". No SNMPField is paired with them.
            fieldconfig = new CommandFieldConfig().SetDisplayName("Uplink");
            _uplinkfreq = new CommandField(fieldconfig, _deviceparameters, string.Empty);

            fieldconfig = new CommandFieldConfig().SetDisplayName("Downlink");
            _downlinkfreq = new CommandField(fieldconfig, _deviceparameters, string.Empty);

            fieldconfig = new CommandFieldConfig().SetDisplayName("Device Type");
            
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.2.15.1.2.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _deviceType = new SNMPCommandField(commandfield, snmpfield);
            // The list keeps the order in which fields are added here, and SyncData and
            // GetSNMPFields follow that order.
            _fieldlist.Add(this.DeviceType);

            fieldconfig = new CommandFieldConfig().SetDisplayName("Serial Number");
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.2.15.1.3.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _serialnumber = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.SerialNumber);

            fieldconfig = new CommandFieldConfig().SetDisplayName("Version");
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.2.15.1.4.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _version = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.Version);

            fieldconfig = new CommandFieldConfig().SetDisplayName("Manufact. Date");
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.2.15.1.5.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _mandate = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.ManDate);

            // Apart from REMARK, this is the only field given an ID. Its MomText is what SyncData
            // passes to HelperClass.ProcessCountryCode.
            fieldconfig = new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE");
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.2.15.1.6.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _freqcode = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.FreqCode);

            // Displayed as Remark but stored in _iden and exposed as Iden. GetFieldConfig with
            // onlyconfig returns only this field.
            fieldconfig = new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK");
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.2.15.1.9.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _iden = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.Iden);

            // This field and the next two are synced with the rest but never returned by
            // GetFieldConfig.
            fieldconfig = new CommandFieldConfig().SetDisplayName("ActUserPriv");
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.2.1.6.60.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _actuserprivilege = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.ActUserPrivilege);

            fieldconfig = new CommandFieldConfig().SetDisplayName("FirstTimeSetup");
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.2.1.6.55.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _firsttimesetup = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.FirstTimeSetup);

            fieldconfig = new CommandFieldConfig().SetDisplayName("Hardware Version");
            commandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.15.1.25.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _hardwareVersion = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.HardwareVersion);
        }
        /// <summary>
        /// Always false for this block, replacing the base comparison of MomText with
        /// MomDisplayText.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }
        /// <summary>
        /// Returns the live list, so the two range fields are not included.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }
        /// <summary>
        /// Same flattening as the other blocks: for each listed field, SNMPObject, then
        /// SNMPObjectIni and SNMPObjectFac where not null. Uplink and downlink contribute nothing.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> templist = new List<object>();

            foreach (SNMPCommandField field in this.FieldList)
            {
                templist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    templist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    templist.Add(field.SNMPObjectFac);
                }
            }
            return templist;
        }
        /// <summary>
        /// The field sync loop must run first so that FreqCode holds current text before it is
        /// parsed.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            Dictionary<string, double> dic;

            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh,forcerefresh);
            }
            // Indexing dic throws KeyNotFoundException if the result of ProcessCountryCode lacks
            // FREQUP1MIN, FREQDOWN1MIN or BANDWIDTH.
            dic = HelperClass.ProcessCountryCode(this.FreqCode.FieldObject.MomText);
            // Both ranges start at the band minimum and add BANDWIDTH. Example: FREQUP1MIN 450 and
            // BANDWIDTH 5 give "450 - 455 MHz". The flags passed after the text are the same for
            // both fields.
            _uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", dic["FREQUP1MIN"], dic["FREQUP1MIN"] + dic["BANDWIDTH"]), false, false, true);
            _downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", dic["FREQDOWN1MIN"], dic["FREQDOWN1MIN"] + dic["BANDWIDTH"]), false, false, true);
            // Returns true unconditionally once both range fields are set.
            return true;
        }
        /// <summary>
        /// superuser is not consulted. With onlyconfig, only the Remark field's SNMPObject is
        /// returned. Otherwise six fields come back in a fixed order, device type through remark,
        /// leaving out user privilege, first-time setup and hardware version.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> templist = new List<object>();

            if (onlyconfig)
            {
                    templist.Add(Iden.SNMPObject);
            }
            else
            {
                templist.Add(DeviceType.SNMPObject);
                templist.Add(SerialNumber.SNMPObject);
                templist.Add(Version.SNMPObject);
                templist.Add(ManDate.SNMPObject);
                templist.Add(FreqCode.SNMPObject);
                templist.Add(Iden.SNMPObject);
            }
            return templist;
        }
        #endregion
    }
}
