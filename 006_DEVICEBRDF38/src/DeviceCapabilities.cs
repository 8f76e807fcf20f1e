/*
 * Reads a device's optional-function flags over SNMP and answers whether a numbered function is
 * available. The constructor stores the RF and slave indexes and then calls InitFields, which
 * builds seventeen SNMP-backed fields into the shared field list. After that it maps capability
 * indexes to the per-option fields. IsFunctionAvailable combines a bit of the capability bitmask
 * with the value of the mapped option field. SyncData refreshes all fields, and GetSNMPFields
 * flattens them into their SNMP objects, so a sync must have run before availability answers
 * reflect the device.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;
using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// Implementation of parameter device capabilities.
    /// </summary>
    public class DeviceCapabilities : DevParamBlock
    {

        /// <summary>
        /// The RF and slave indexes are passed to HelperClass.GenerateOid in InitFields, so they
        /// take part in building every templated OID; they are set only in the constructor.
        /// </summary>
        int _rfIndex;
        int _slaveIndex;

        /// <summary>
        /// Maps a capability index, as passed to IsFunctionAvailable, to the field holding that
        /// option's own value; an index without an entry is decided by the bitmask alone.
        /// </summary>
        Dictionary<int, SNMPCommandField> _optionDictionary;

        #region Variables

        /// <summary>
        /// Holds the capability bitmask; IsFunctionAvailable parses its text as an Int32 and hands
        /// it with the requested index to HelperClass.BitFromInt32.
        /// </summary>
        SNMPCommandField _deviceOptions;
        SNMPCommandField _dryContactOption;
        SNMPCommandField _fanOption;
        SNMPCommandField _extAlarmOption;
        SNMPCommandField _modemOption;
        SNMPCommandField _digitKFOption;
        SNMPCommandField _tamperOption;
        SNMPCommandField _turboOption;
        SNMPCommandField _adapGainOption;
        SNMPCommandField _muteOption;
        SNMPCommandField _errorLogOption;
        SNMPCommandField _rtcOption;
        SNMPCommandField _alcInDbmOption;
        SNMPCommandField _multiGainOption;
        SNMPCommandField _autoTurboOption;
        SNMPCommandField _adapGainSpeedOption;
        SNMPCommandField _powerManagerOption;

        #endregion Variables

        /// <summary>
        /// Passed with each templated OID to GenerateOid; every templated OID in InitFields begins
        /// with this same dotted sequence.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="deviceparameters"></param>
        /// <param name="rfIndex"></param>
        /// <param name="slaveIndex"></param>
        public DeviceCapabilities(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            // These assignments must come before InitFields, because it reads both indexes while
            // building OIDs; assigned later, the OIDs would be built with the default value zero.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;

            InitFields(parameters);

            // The dictionary is filled after InitFields because the properties only return fields
            // that InitFields creates; built earlier, every value would be null. Dictionary.Add
            // throws on a repeated key, so each index appears once. Keys 0 and 7 both point at the
            // dry contact field, and indexes 1 and 11 to 13 have no entry.
            _optionDictionary = new Dictionary<int, SNMPCommandField>();
            _optionDictionary.Add(0, DryContactOption);
            _optionDictionary.Add(2, FanOption);
            _optionDictionary.Add(3, ExtAlarmOption);
            _optionDictionary.Add(4, ModemOption);
            _optionDictionary.Add(5, DigitKFOption);
            _optionDictionary.Add(6, TamperOption);
            _optionDictionary.Add(7, DryContactOption);
            _optionDictionary.Add(8, TurboOption);
            _optionDictionary.Add(9, AdapGainOption);
            _optionDictionary.Add(10, MuteOption);
            _optionDictionary.Add(14, ErrorLogOption);
            _optionDictionary.Add(15, RTCOption);
            _optionDictionary.Add(16, AlcInDbmOption);
            _optionDictionary.Add(17, MultiGainOption);
            _optionDictionary.Add(18, AutoTurboOption);
            _optionDictionary.Add(19, AdapGainSpeedOption);
            _optionDictionary.Add(20, PowerManagerOption);
        }

        #region Field Access Values

        /// <summary>
        /// Each property returns the field InitFields created; the option properties are the ones
        /// the constructor registers in _optionDictionary.
        /// </summary>
        public SNMPCommandField DeviceOptions { get { return _deviceOptions; } }

        public SNMPCommandField DryContactOption { get { return _dryContactOption; } }
        public SNMPCommandField FanOption { get { return _fanOption; } }
        public SNMPCommandField ExtAlarmOption { get { return _extAlarmOption; } }
        public SNMPCommandField ModemOption { get { return _modemOption; } }
        public SNMPCommandField DigitKFOption { get { return _digitKFOption; } }
        public SNMPCommandField TamperOption { get { return _tamperOption; } }
        public SNMPCommandField TurboOption { get { return _turboOption; } }
        public SNMPCommandField AdapGainOption { get { return _adapGainOption; } }
        public SNMPCommandField MuteOption { get { return _muteOption; } }
        public SNMPCommandField ErrorLogOption { get { return _errorLogOption; } }
        public SNMPCommandField RTCOption { get { return _rtcOption; } }
        public SNMPCommandField AlcInDbmOption { get { return _alcInDbmOption; } }
        public SNMPCommandField MultiGainOption { get { return _multiGainOption; } }
        public SNMPCommandField AutoTurboOption { get { return _autoTurboOption; } }
        public SNMPCommandField AdapGainSpeedOption { get { return _adapGainSpeedOption; } }
        public SNMPCommandField PowerManagerOption { get { return _powerManagerOption; } }

        #endregion Field Access Values

        /// <summary>
        /// Reports a function as available when either the bitmask test for the index is true or
        /// the mapped option field holds a positive integer. Empty or non-numeric bitmask text
        /// leaves the bitmask part false instead of throwing, so before a sync the answer rests on
        /// the option fields alone.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            string text = DeviceOptions.FieldObject.MomText;
            bool value = false;
            int originalBitMask;
            if (!string.IsNullOrEmpty(text) && int.TryParse(text, out originalBitMask))
            {
                value = HelperClass.BitFromInt32(originalBitMask, capabilityindex);
            }
            // The non-short-circuit | evaluates FunctionInstalled even when the bitmask already
            // gave true; the result is the same either way.
            return value | FunctionInstalled(capabilityindex);
        }

        /// <summary>
        /// Returns true only when the index has an entry in _optionDictionary and that field's text
        /// parses as an integer above zero.
        /// </summary>
        private bool FunctionInstalled(int capabilityIndex)
        {
            // Helper function
            bool OptionOn(SNMPCommandField field)
            {
                string text = field.FieldObject.MomText;
                int value;
                // For example "1" or "5" gives true, while "0", "-1", "abc" or null give false.
                return (text != null && int.TryParse(text, out value) && (value > 0));
            }

            // ContainsKey is checked first and && short-circuits, so the indexer is never reached
            // for an unmapped index such as 1 or 12, where it would throw KeyNotFoundException.
            return _optionDictionary.ContainsKey(capabilityIndex) && OptionOn(_optionDictionary[capabilityIndex]);
        }

        #region Overrides

        /// <summary>
        /// Only forwards to the base class; no field of this block is rebuilt for the new index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// Returns a new empty list, so this block contributes no configuration entries whatever
        /// superuser or onlyconfig are.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldconfiglist = new List<object>();
            return fieldconfiglist;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields in FieldList order: the main SNMP object is always added, the
        /// initial and factory objects only when non-null, so each field contributes one to three
        /// entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmplist = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                snmplist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    snmplist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    snmplist.Add(field.SNMPObjectFac);
                }
            }
            return snmplist;
        }

        public override bool IsBlockError()
        {
            return base.IsBlockError();
        }

        /// <summary>
        /// Always reports no mismatch, whatever the check mode.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// Asks each field to refresh with the given flags and returns true unconditionally, so the
        /// return value does not show whether any field's refresh failed.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        #endregion Overrides

        #region Protected methods

        /// <summary>
        /// Initializes all fields of this class with configuration form parameters.
        /// </summary>
        /// <param name="actparameters">Configuration form parameters</param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list replaces any previous one, so calling InitFields again discards the
            // earlier fields instead of appending duplicates.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField field = null;
            SNMPField snmpfield = null;
            string oid = string.Empty;
            string title = string.Empty;

            // One SNMP configuration, built from the form parameters, is shared by all seventeen
            // fields created below.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // Device options bitmask
            field = new CommandField(new CommandFieldConfig().SetDisplayName(@"DeviceCapabilities"), null, "---");
            // Each field pairs a CommandField with an Integer32 SNMPField that takes the
            // CommandField's display name; this OID is a template passed with _oidPreTag and both
            // indexes to GenerateOid.
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.2.40.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _deviceOptions = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DeviceOptions);

            // Dry Contact
            field = new CommandField(new CommandFieldConfig().SetDisplayName("DryContactOption"), null, "---");
            // The dry contact field is the one the constructor registers under both key 0 and key
            // 7.
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.15.1.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _dryContactOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DryContactOption);

            // Fan
            field = new CommandField(new CommandFieldConfig().SetDisplayName("FanOption"), null, "---");
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.15.10.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _fanOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FanOption);

            // External Alarm
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ExtAlarmOption"), null, "---");
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.15.20.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _extAlarmOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ExtAlarmOption);

            // Modem
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ModemOption"), null, "---");
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.15.30.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _modemOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ModemOption);

            // Digital K-Factor
            field = new CommandField(new CommandFieldConfig().SetDisplayName("DigitKFOption"), null, "---");
            // Unlike the templated OIDs, this one is passed to SNMPField as written, so it does
            // not vary with _rfIndex or _slaveIndex. The turbo, adaptive gain, mute, ALC, auto
            // turbo, gain speed and power manager fields are built the same way.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.3.15.35.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _digitKFOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DigitKFOption);

            // Tamper Switch
            field = new CommandField(new CommandFieldConfig().SetDisplayName("TamperOption"), null, "---");
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.15.40.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _tamperOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(TamperOption);

            // Turbo Mode
            field = new CommandField(new CommandFieldConfig().SetDisplayName("TurboOption"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.3.15.50.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _turboOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(TurboOption);

            // Adaptiv Gain Mode
            field = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainOption"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.3.15.60.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _adapGainOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(AdapGainOption);

            // Mute
            field = new CommandField(new CommandFieldConfig().SetDisplayName("MuteOption"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.3.15.70.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _muteOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(MuteOption);

            // ErrorLog
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ErrorLogOption"), null, "---");
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.15.72.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _errorLogOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ErrorLogOption);

            // RTC
            field = new CommandField(new CommandFieldConfig().SetDisplayName("RTCOption"), null, "---");
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.15.74.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _rtcOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(RTCOption);

            // AlcInDbm
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ALCInDBmOption"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.3.15.75.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _alcInDbmOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(AlcInDbmOption);

            // Multi Gain
            field = new CommandField(new CommandFieldConfig().SetDisplayName("MultiGainOption"), null, "---");
            snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.15.76.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _multiGainOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(MultiGainOption);

            // Auto Turbo
            field = new CommandField(new CommandFieldConfig().SetDisplayName("AutoTurboOption"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.3.15.78.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _autoTurboOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(AutoTurboOption);

            // Adaptiv Gain Speed
            field = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainSpeedOption"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.3.15.80.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _adapGainSpeedOption = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(AdapGainSpeedOption);

            // Power Manager
            field = new CommandField(new CommandFieldConfig().SetDisplayName("PowerManagerOption"), null, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.3.15.82.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
            _powerManagerOption = new SNMPCommandField(field, snmpfield);
            // The power manager field is added last, so it is the final entry in FieldList and
            // supplies the last objects GetSNMPFields returns.
            _fieldlist.Add(PowerManagerOption);
        }

        #endregion Protected methods
    }
}
