/*
 * Builds and refreshes a block of general parameters for one RF channel and slave, read over SNMP.
 * The constructor stores the RF and slave indexes and then calls InitFields, which builds each
 * SNMP-backed field with an OID made from a template, the block prefix and those indexes, and adds
 * it to the shared field list. SyncData syncs every listed field and copies three of the read
 * values into the device parameter store. It then fills three calculated fields that have no SNMP
 * access: uplink and downlink ranges from the frequency code, and a device function text from the
 * two index fields. GetSNMPFields and GetFieldConfig hand out the underlying SNMP objects, either
 * all of them or a chosen set.
 */
using System;
using System.Collections.Generic;
using CommonHelpers;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using MelveTro;
using EllaNix;


namespace OPTICAL_SLAVE
{
    /// <summary>
    /// Class contains all general parameters
    /// </summary>
    public class GeneralProperties : DevParamBlock
    {
        #region session variables

        /// <summary>
        /// RF channel Index to access by Workbench
        /// </summary>
        private int _rfIndex;
        /// <summary>
        /// Slave index to access by Workbench
        /// </summary>
        private int _slaveIndex;

        #endregion

        #region private variables

        /// <summary>
        /// Full OID prefix used to access base parameters
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        /// <summary>
        /// Device function reported
        /// </summary>
        private CommandField _deviceFunction;
        /// <summary>
        /// Uplink freqency
        /// </summary>
        private CommandField _uplinkfreq;
        /// <summary>
        /// Dowlink frequency
        /// </summary>
        private CommandField _downlinkfreq;

        /// <summary>
        /// Device index RF / Slave
        /// </summary>
        private SNMPCommandField _deviceIndex;
        /// <summary>
        /// Device index RF
        /// </summary>
        private SNMPCommandField _deviceIndexA;
        /// <summary>
        /// Device Index Slave
        /// </summary>
        private SNMPCommandField _deviceIndexB;

        /// <summary>
        /// device type
        /// </summary>
        private SNMPCommandField _deviceType;
        /// <summary>
        /// serial number
        /// </summary>
        private SNMPCommandField _serialnumber;
        /// <summary>
        /// firmware version
        /// </summary>
        private SNMPCommandField _version;
        /// <summary>
        /// manufacturing date
        /// </summary>
        private SNMPCommandField _mandate;

        /// <summary>
        /// frequency code
        /// </summary>
        private SNMPCommandField _freqcode;
        /// <summary>
        /// Read under the display name "Remark" with ID "REMARK". It is the only object
        /// GetFieldConfig returns when onlyconfig is true.
        /// </summary>
        private SNMPCommandField _iden;

        /// <summary>
        /// Its ID "HW_VERSION" is the key under which SyncData writes the read text into the device
        /// parameter store.
        /// </summary>
        private SNMPCommandField _hardwareVersion;
        private SNMPCommandField _comment;

        private SNMPCommandField _numericID;
        /// <summary>
        /// Uses an absolute OID that is not passed through GenerateOid, so it reads the same object
        /// whatever the RF and slave indexes are.
        /// </summary>
        private SNMPCommandField _actuserprivilege;

        /// <summary>
        /// Like the privilege field, this uses a fixed OID that does not depend on the RF or slave
        /// index.
        /// </summary>
        private SNMPCommandField _firsttimesetup;



        #endregion

        #region constructor

        /// <summary>
        /// Creates the general parameter block for the given RF channel and slave
        /// </summary>
        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters, null)
        {
            // Both indexes must be stored before InitFields runs, because every generated OID
            // reads them. If InitFields ran earlier, both indexes would still hold their default
            // of 0.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // Runs after the base constructor, so _deviceparameters is available to every field
            // created here.
            InitFields(parameters);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Created with an empty default. SyncData sets it to "Slave " followed by the texts of
        /// DeviceIndexA and DeviceIndexB.
        /// </summary>
        public CommandField DeviceFunction
        {
            get { return _deviceFunction; }
        }

        /// <summary>
        /// Holds a "min - max MHz" range that SyncData derives from the frequency code; it is not
        /// read from the device.
        /// </summary>
        public CommandField UplinkFreq
        {
            get { return _uplinkfreq; }
        }

        public CommandField DownlinkFreq
        {
            get { return _downlinkfreq; }
        }

        /// <summary>
        /// Reads the same OID template as DeviceIndexA, but its value passes through
        /// SlaveBaseParameters.InDeviceFunctionConverter.
        /// </summary>
        public SNMPCommandField DeviceIndex
        {
            get { return _deviceIndex; }
        }

        public SNMPCommandField DeviceIndexA
        {
            get { return _deviceIndexA; }
        }

        public SNMPCommandField DeviceIndexB
        {
            get { return _deviceIndexB; }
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

        public SNMPCommandField HardwareVersion
        {
            get { return _hardwareVersion; }
        }

        public SNMPCommandField Comment
        {
            get { return _comment; }
        }

        public SNMPCommandField NumericID
        {
            get { return _numericID; }
        }

        public SNMPCommandField ActUserPrivilege
        {
            get { return _actuserprivilege; }
        }

        public SNMPCommandField FirstTimeSetup
        {
            get { return _firsttimesetup; }
        }

        #endregion

        #region overrides

        /// <summary>
        /// Creates all fields of the block
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replacing the list means each call starts from empty. The order of the Add calls
            // below sets the order in which SyncData syncs the fields and GetSNMPFields returns
            // their objects.
            _fieldlist = new List<SNMPCommandField>();

            // One SNMP configuration is derived from the parameters and shared by every SNMP field
            // in this block.
            SNMPConfig snmpConfig = SNMPConfig.GetConfig(actparameters);
            CommandFieldConfig fieldConfig;
            CommandField field;
            SNMPChannel.SNMPField snmpField;

            // calculated fields without SNMP access
            fieldConfig = new CommandFieldConfig().SetDisplayName("Uplink");
            // The three calculated fields are never added to _fieldlist. As a result, the sync
            // loop and GetSNMPFields skip them, and only SyncData sets their values directly.
            _uplinkfreq = new CommandField(fieldConfig, _deviceparameters, string.Empty);
            fieldConfig = new CommandFieldConfig().SetDisplayName("Downlink");
            _downlinkfreq = new CommandField(fieldConfig, _deviceparameters, string.Empty);
            fieldConfig = new CommandFieldConfig().SetDisplayName("Device Function");
            _deviceFunction = new CommandField(fieldConfig, _deviceparameters, string.Empty);

            // device type
            fieldConfig = new CommandFieldConfig().SetDisplayName("Device Type");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            // HelperClass.GenerateOid combines the template with _oidPreTag and both indexes. The
            // second SNMPField argument is 4 for the text-like fields and 2 for the index,
            // privilege and setup fields; the trailing arguments are the same for every field.
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.2.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _deviceType = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            // The property returns the field assigned just above, so the list holds the same
            // instance that the property exposes.
            _fieldlist.Add(DeviceType);

            // device index RF / Slave
            fieldConfig = new CommandFieldConfig().SetDisplayName("Device Function").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.InDeviceFunctionConverter));
            // Unlike DeviceIndexA, this field carries a value converter, so the same device object
            // can appear in two forms.
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.50.0", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _deviceIndex = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(DeviceIndex);

            // device index RF
            fieldConfig = new CommandFieldConfig().SetDisplayName("Device Function");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.50.0", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _deviceIndexA = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(DeviceIndexA);

            // device index Slave
            fieldConfig = new CommandFieldConfig().SetDisplayName("Device Function");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            // Differs from DeviceIndexA only in its OID template.
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.51.0", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _deviceIndexB = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(DeviceIndexB);

            // serial number
            fieldConfig = new CommandFieldConfig().SetDisplayName("Serial Number");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.3.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _serialnumber = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(SerialNumber);

            // firmware version
            fieldConfig = new CommandFieldConfig().SetDisplayName("Version").SetID("FW_VERSION");
            // The ID "FW_VERSION" is the key under which SyncData stores this field's text in the
            // device parameter store.
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.4.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _version = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(Version);

            // manufacturing date
            fieldConfig = new CommandFieldConfig().SetDisplayName("Manufact. Date");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.5.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _mandate = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(ManDate);

            // frequency code
            fieldConfig = new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE");
            // Its text is written to the device parameter store under "FREQCODE". It is also the
            // input from which SyncData computes the uplink and downlink ranges.
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.6.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _freqcode = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(FreqCode);

            // remark
            fieldConfig = new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.9.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _iden = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(Iden);

            // hardware version
            fieldConfig = new CommandFieldConfig().SetDisplayName("HW. Version").SetID("HW_VERSION");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.25.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _hardwareVersion = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(HardwareVersion);

            // actual user privilege
            fieldConfig = new CommandFieldConfig().SetDisplayName("ActUserPriv");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            // Passed as a literal OID rather than through GenerateOid.
            snmpField = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _actuserprivilege = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(ActUserPrivilege);

            // first time setup
            fieldConfig = new CommandFieldConfig().SetDisplayName("FirstTimeSetup");
            field = new CommandField(fieldConfig, _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _firsttimesetup = new SNMPCommandField(field, snmpField, null, null, null, null, null);
            _fieldlist.Add(FirstTimeSetup);
        }

        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            // Always reports no mismatch, for every check mode.
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            // Returns the base class's FieldList rather than building a new list.
            return base.FieldList;
        }

        /// <summary>
        /// Returns all SNMP objects of the block
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            // Each field adds its main SNMP object. A field contributes one, two or three entries
            // depending on whether its Ini and Fac objects are set.
            List<object> snmpFields = new List<object>();
            foreach (SNMPCommandField commandField in base.FieldList)
            {
                snmpFields.Add(commandField.SNMPObject);
                if (commandField.SNMPObjectIni != null)
                {
                    snmpFields.Add(commandField.SNMPObjectIni);
                }
                if (commandField.SNMPObjectFac != null)
                {
                    snmpFields.Add(commandField.SNMPObjectFac);
                }
            }
            return snmpFields;
        }

        /// <summary>
        /// Synchronizes all fields and updates the calculated values
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField commandField in base.FieldList)
            {
                // Syncing comes first so that the MomText values read below come from this pass.
                // Fields are synced in the order InitFields added them.
                commandField.SyncValues(autorefresh, forcerefresh);
            }

            // Each call keys the store by the field's configured ID, so these three fields depend
            // on the SetID calls in InitFields.
            _deviceparameters.SetValue(_hardwareVersion.FieldObject.ID, string.Empty, string.Empty, HardwareVersion.FieldObject.MomText, new object[0]);
            _deviceparameters.SetValue(_version.FieldObject.ID, string.Empty, string.Empty, Version.FieldObject.MomText, new object[0]);
            _deviceparameters.SetValue(_freqcode.FieldObject.ID, string.Empty, string.Empty, FreqCode.FieldObject.MomText, new object[0]);

            // The result is indexed directly by FREQUP1MIN, FREQDOWN1MIN and BANDWIDTH. If any of
            // these keys is missing, the dictionary indexer throws and the rest of SyncData does
            // not run.
            Dictionary<string, double> frequencies = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
            // The upper bound is the minimum plus the bandwidth. For example, FREQUP1MIN 1920 and
            // BANDWIDTH 60 give "1920 - 1980 MHz", with both values in default double formatting.
            _uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", frequencies["FREQUP1MIN"], frequencies["FREQUP1MIN"] + frequencies["BANDWIDTH"]), false, false, true);
            // The downlink range is built the same way and uses the same BANDWIDTH value.
            _downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", frequencies["FREQDOWN1MIN"], frequencies["FREQDOWN1MIN"] + frequencies["BANDWIDTH"]), false, false, true);
            // The two texts are joined with no separator. For example, A = "1" and B = "2" give
            // "Slave 12".
            _deviceFunction.SetMomValue(string.Format("Slave {0}{1}", _deviceIndexA.FieldObject.MomText, _deviceIndexB.FieldObject.MomText), false, false, true);
            // Returns true regardless of what the individual field syncs did.
            return true;
        }

        /// <summary>
        /// Returns the SNMP objects used for configuration
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> configFields = new List<object>();
            // The result depends only on onlyconfig; superuser does not change which objects are
            // returned.
            if (onlyconfig)
            {
                configFields.Add(Iden.SNMPObject);
            }
            else
            {
                // Returns six objects in a fixed order. The index, hardware version, privilege and
                // setup fields are never included.
                configFields.Add(DeviceType.SNMPObject);
                configFields.Add(SerialNumber.SNMPObject);
                configFields.Add(Version.SNMPObject);
                configFields.Add(ManDate.SNMPObject);
                configFields.Add(FreqCode.SNMPObject);
                configFields.Add(Iden.SNMPObject);
            }
            return configFields;
        }

        #endregion
    }
}
