/*
 * Reads a device's optional-feature flags over SNMP and answers whether a given feature is
 * available. InitFields builds one Integer32 field for a combined options value and one for each
 * individual option, and appends them all to the inherited list that SyncData refreshes. After
 * that, the constructor maps capability indexes to the individual option fields.
 * IsFunctionAvailable combines a bit test on the combined value with a check of the mapped option
 * field, so its answer depends on the text those fields currently hold.
 */
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Generic;
using EllaNix;
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRSD10
{
    public class DeviceCapabilities : DevParamBlock
    {
        #region private Fields

        private int _rfIndex;
        private int _slaveIndex;
        /// <summary>
        /// Maps a capability index to the option field that FunctionInstalled checks. Keys 0 and 7
        /// both point at DryContactOption. An index that is not a key is decided by the bit test
        /// alone.
        /// </summary>
        private Dictionary<int,SNMPCommandField> _optionDictionary;

        private SNMPCommandField _deviceOptions;
        private SNMPCommandField _dryContactOption;
        private SNMPCommandField _fanOption;
        private SNMPCommandField _extAlarmOption;
        private SNMPCommandField _modemOption;
        private SNMPCommandField _tamperOption;
        private SNMPCommandField _errorLogOption;
        private SNMPCommandField _rtcOption;
        private SNMPCommandField _multiGainOption;
        
        /// <summary>
        /// Passed to GenerateOid beside each OID, but the OID strings in InitFields are written out
        /// in full with a leading dot instead of being appended to this prefix.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

        #endregion

        #region Constructor

        public DeviceCapabilities(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex=1,int slaveIndex=1) :
            base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // Must run before the dictionary is filled: the option properties return the fields
            // InitFields creates, and reading them earlier would store nulls.
            InitFields(parameters);

            _optionDictionary = new Dictionary<int, SNMPCommandField>();
            // Dictionary.Add throws on a repeated key, so each index may appear only once,
            // although the same field may sit under several keys.
            _optionDictionary.Add(0,DryContactOption);
            _optionDictionary.Add(2, FanOption);
            _optionDictionary.Add(3, ExtAlarmOption);
            _optionDictionary.Add(4, ModemOption);
            _optionDictionary.Add(6, TamperOption);
            _optionDictionary.Add(7, DryContactOption);
            _optionDictionary.Add(14, ErrorLogOption);
            _optionDictionary.Add(15, RTCOption);
            _optionDictionary.Add(17, MultiGainOption);
        }

        #endregion
 
        #region Public Functions

        public SNMPCommandField DeviceOptions{get{return _deviceOptions;}}
        public SNMPCommandField DryContactOption{ get { return _dryContactOption;}}
        public SNMPCommandField FanOption {get{return _fanOption;}}
        public SNMPCommandField ExtAlarmOption{get{return _extAlarmOption;}}
        public SNMPCommandField ModemOption{get{return _modemOption;}}
        public SNMPCommandField TamperOption{get{return _tamperOption;}}
        public SNMPCommandField ErrorLogOption{get{return _errorLogOption;}}
        public SNMPCommandField RTCOption{get{return _rtcOption;}}
        public SNMPCommandField MultiGainOption { get { return _multiGainOption; } }

        /// <summary>
        /// Returns true if either source reports the feature: the BitFromInt32 test of
        /// capabilityindex against the combined DeviceOptions value, or the mapped option field
        /// reading as on. Example: with unparsable combined text, index 2 and FanOption text "1",
        /// the bit test is skipped but FunctionInstalled returns true, so the result is true.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            string momstr = DeviceOptions.FieldObject.MomText;
            bool DeviceHasOption = false;
            int momint;

            // Null, empty or non-numeric text leaves DeviceHasOption false, which leaves the
            // mapped option field as the only way to get true.
            if (!string.IsNullOrEmpty(momstr) && int.TryParse(momstr, out momint))
            {
                DeviceHasOption = HelperClass.BitFromInt32(momint, capabilityindex);
            }

            // The single | is a non-short-circuit OR, so FunctionInstalled runs even when the bit
            // test has already returned true.
            return DeviceHasOption | FunctionInstalled(capabilityindex);
        }

        #endregion

        #region private Functions

        /// <summary>
        /// Returns false for any index that is not a key, such as 1 or 5, without reading any
        /// field.
        /// </summary>
        private bool FunctionInstalled(int capabilityIndex)
        {
            if (_optionDictionary.ContainsKey(capabilityIndex))
            {
                return OptionOn(_optionDictionary[capabilityIndex]);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A field counts as on only when its text parses as an integer above zero: "1" gives true,
        /// while "0", "-1", "abc" and null give false.
        /// </summary>
        private bool OptionOn(SNMPCommandField field)
        {
            string momvalstr = field.FieldObject.MomText;
            int momval = 0;

            if (momvalstr != null)
            {
                if (int.TryParse(momvalstr, out momval))
                {
                    return (momval > 0);
                }
            }
            return false;

        }
        #endregion

        #region Overridden Functions

        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// This block adds nothing to configuration views, whatever the flags are.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Adds each field's main SNMP object, then its init and factory objects when they are
        /// non-null, in list order.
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

        public override bool IsBlockError()
        {
            return base.IsBlockError();
        }

        public override bool IsParameterMismatch()
        {
            return base.IsParameterMismatch();
        }

        /// <summary>
        /// Calls SyncValues on every option field with the caller's flags and returns true no
        /// matter what each call does.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Replaces _fieldlist with a new list whose first entry is the combined options field,
        /// followed by the individual options. Every field is Integer32, shares one SNMP
        /// configuration and passes null instead of _deviceparameters to its CommandField.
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

            string tmpstr1 = string.Empty;
            string tmpstr2 = string.Empty;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("DeviceCapabilities"), null, "---");
            // The combined value read by the bit test in IsFunctionAvailable; the per-option
            // fields below are the ones OptionOn parses.
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.80.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _deviceOptions = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(DeviceOptions);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("DryContactOption"), null, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.1.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _dryContactOption = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(DryContactOption);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("FanOption"), null, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.10.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _fanOption = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(FanOption);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("ExtAlarmOption"), null, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.20.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _extAlarmOption = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(ExtAlarmOption);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("ModemOption"), null, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.30.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _modemOption = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(ModemOption);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("TamperOption"), null, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.40.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _tamperOption = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(TamperOption);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("ErrorLogOption"), null, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.72.0",  _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _errorLogOption = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(ErrorLogOption);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("RTCOption"), null, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.74.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _rtcOption = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(RTCOption);

            tmpcommand = new CommandField(new CommandFieldConfig().SetDisplayName("MultiGainOption"), null, "---");
            tmpsnmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.76.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32, snmpconfig, tmpcommand.DisplayName, -1, 2, 1500);
            _multiGainOption = new SNMPCommandField(tmpcommand, tmpsnmpfield, null, null);
            _fieldlist.Add(MultiGainOption);
        }
        #endregion

      }
}
