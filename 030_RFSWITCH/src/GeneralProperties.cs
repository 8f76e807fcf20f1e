/*
 * Builds the general-information block for the RF switch, made of seven SNMP-backed identity
 * fields (device type, serial number, firmware version, manufacturing date, frequency code,
 * remark, hardware version) and a local Device Function field with no OID. The constructor stores
 * the indexes and calls InitFields, which creates the fields and appends the seven SNMP ones to
 * the inherited field list. SyncData refreshes those fields, then writes firmware version,
 * hardware version and frequency code into the shared device parameters under their IDs, passes
 * the frequency code to HelperClass.ProcessCountryCode and sets Device Function. GetFieldConfig
 * returns a subset of the SNMP objects chosen by onlyconfig.
 */
using System.Collections.Generic;
using CommonHelpers;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using MelveTro;
using EllaNix;

namespace RF_SWITCH
{
    public class GeneralProperties : DevParamBlock
    {
        private int _rfIndex;
        private int _slaveIndex;
        /// <summary>
        /// Device Function has no SNMP object and is not in the field list, so the sync loop never
        /// touches it; SyncData writes its value directly.
        /// </summary>
        private CommandField _deviceFunction;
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

        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.50.20";

        /// <summary>
        /// InitFields runs here, so SyncData and GetFieldConfig, which dereference the fields
        /// without null checks, rely on construction having finished.
        /// </summary>
        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex =1) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
        }

        public CommandField DeviceFunction
        {
            get { return _deviceFunction; }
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
        /// <summary>
        /// Each SNMP field is built from a display-name config and "---", bound to its own scalar
        /// OID with the shared config, and appended to the field list in the order shown.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            Dictionary<string, string> actparam = actparameters;
            SNMPConfig config = null;
            CommandField cf;
            SNMPChannel.SNMPField oid;
            CommandFieldConfig cfc;
            string min, max;
            min = string.Empty;
            max = string.Empty;
            config = SNMPConfig.GetConfig(actparam);

           

            // Device Function is built without SetID and without an OID.
            cfc = new CommandFieldConfig().SetDisplayName("Device Function");
            _deviceFunction = new CommandField(cfc, _deviceparameters, string.Empty);

            cfc = new CommandFieldConfig().SetDisplayName("Device Type");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.2.2.0", 4, config, cf.DisplayName);
            _deviceType = new SNMPCommandField(cf, oid);
            _fieldlist.Add(DeviceType);

            cfc = new CommandFieldConfig().SetDisplayName("Serial Number");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.2.3.0", 4, config, cf.DisplayName);
            _serialnumber = new SNMPCommandField(cf, oid);
            _fieldlist.Add(SerialNumber);

            // SetID is applied only to version, frequency code, remark and hardware version;
            // SyncData uses three of these IDs as keys in the device parameters, so renaming one
            // changes the key written there.
            cfc = new CommandFieldConfig().SetDisplayName("Version").SetID("FW_VERSION");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.2.4.0", 4, config, cf.DisplayName);
            _version = new SNMPCommandField(cf, oid);
            _fieldlist.Add(Version);

            cfc = new CommandFieldConfig().SetDisplayName("Manufact. Date");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.2.5.0", 4, config, cf.DisplayName);
            _mandate = new SNMPCommandField(cf, oid);
            _fieldlist.Add(ManDate);

            cfc = new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.2.6.0", 4, config, cf.DisplayName);
            _freqcode = new SNMPCommandField(cf, oid);
            _fieldlist.Add(FreqCode);

            // The field displayed as Remark is stored in _iden and exposed as Iden.
            cfc = new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.2.9.0", 4, config, cf.DisplayName);
            _iden = new SNMPCommandField(cf, oid);
            _fieldlist.Add(Iden);

            cfc = new CommandFieldConfig().SetDisplayName("HW. Version").SetID("HW_VERSION");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.2.25.0", 4, config, cf.DisplayName);
            _hardwareVersion = new SNMPCommandField(cf, oid);
            _fieldlist.Add(HardwareVersion);
        }

        /// <summary>
        /// This block never reports a parameter mismatch, whatever the checkMode.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Main SNMP object always, Ini and Fac objects only when non-null; with none of those, the
        /// seven fields yield seven entries in field order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var o = new List<object>();
            foreach (SNMPCommandField cf in FieldList)
            {
                o.Add(cf.SNMPObject);

                if (cf.SNMPObjectIni != null)
                {
                    o.Add(cf.SNMPObjectIni);
                }
                if (cf.SNMPObjectFac != null)
                {
                    o.Add(cf.SNMPObjectFac);
                }
            }
            return o;
        }

        /// <summary>
        /// Fields are refreshed first so that the MomText values copied below are read after this
        /// sync rather than from the previous one.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField fl in FieldList)
            {
                fl.SyncValues(autorefresh, forcerefresh);
            }

            // The two empty strings are passed unchanged for every value written here; only the ID
            // key and the field's MomText differ between the three calls.
            _deviceparameters.SetValue(_hardwareVersion.FieldObject.ID, string.Empty, string.Empty, HardwareVersion.FieldObject.MomText);
            _deviceparameters.SetValue(_version.FieldObject.ID, string.Empty, string.Empty, Version.FieldObject.MomText);
            _deviceparameters.SetValue(_freqcode.FieldObject.ID, string.Empty, string.Empty, FreqCode.FieldObject.MomText);
            // The frequency code text is handed on after it has been stored in the device
            // parameters.
            HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);

            // Device Function is set to the fixed text "RF Switch" on every sync, independent of
            // anything read from the device.
            _deviceFunction.SetMomValue("RF Switch", false, false, true);

            return true;
        }
        /// <summary>
        /// With onlyconfig the list holds just the remark object; otherwise it holds six objects in
        /// field order, every SNMP field except hardware version. superuser is not used here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ol = new List<object>();
            if (onlyconfig)
            {
                ol.Add(Iden.SNMPObject);
            }
            else
            {
                ol.Add(DeviceType.SNMPObject);
                ol.Add(SerialNumber.SNMPObject);
                ol.Add(Version.SNMPObject);
                ol.Add(ManDate.SNMPObject);
                ol.Add(FreqCode.SNMPObject);
                ol.Add(Iden.SNMPObject);
            }
            return ol;
        }
    }
}
