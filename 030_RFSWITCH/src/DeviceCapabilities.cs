/*
 * Reads the device's capability and option values over SNMP and answers whether a given capability
 * is available. InitFields builds one SNMP-backed field for each option, all sharing one SNMP
 * configuration. The constructor then maps capability indices to those fields. IsFunctionAvailable
 * reports a capability as available when any of three sources says so: the DeviceOptions value,
 * the option field mapped to that index, or the shared device parameters. SyncData refreshes every
 * registered field, so these checks read the values from the most recent sync.
 */
using SnmpType = Lextm.SharpSnmpLib.SnmpType;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using MelveTro;
using System.Linq;
using CommonDeviceModules;
using System.Collections.Generic;
using System;

namespace RF_SWITCH
{
    /// <summary>
    /// Capability and option fields of the device
    /// </summary>
    public class DeviceCapabilities : CommonDeviceModules.ParameterBlock.DevParamBlock
    {
        /// <summary>
        /// OID prefix of the device's SNMP objects.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";
        /// <summary>
        /// RF index of the unit; defaults to 1 and is one of the inputs to HelperClass.GenerateOid
        /// for the templated OIDs.
        /// </summary>
        int _rfIndex;
        /// <summary>
        /// Slave index of the unit; defaults to 1 and is also passed to HelperClass.GenerateOid, so
        /// two instances with different slave indices query different OIDs for the same option.
        /// </summary>
        int _slaveIndex;
        /// <summary>
        /// Maps a capability index to the option field that FunctionInstalled checks; indices
        /// without an entry are never reported as installed by that path.
        /// </summary>
        private Dictionary<int, SNMPCommandField> _optionDictionary;

        /// <summary>
        /// Holds the combined capability value whose integer text IsFunctionAvailable tests by
        /// capability index.
        /// </summary>
        private SNMPCommandField _deviceOptions;
        private SNMPCommandField _dryContactOption;
        private SNMPCommandField _fanOption;
        private SNMPCommandField _extAlarmOption;
        private SNMPCommandField _modemOption;
        private SNMPCommandField _digitKFOption;
        private SNMPCommandField _tamperOption;
        private SNMPCommandField _turboOption;
        private SNMPCommandField _adapGainOption;
        private SNMPCommandField _muteOption;
        private SNMPCommandField _errorLogOption;
        private SNMPCommandField _rtcOption;
        private SNMPCommandField _alcInDbmOption;
        private SNMPCommandField _multiGainOption;
        private SNMPCommandField _autoTurboOption;
        private SNMPCommandField _adapGainSpeedOption;
        private SNMPCommandField _powerManagerOption;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters">Used parameterlist from the framework to access settings and configuration. This list was also passed when instatiating the plugin in the CreateDevice() method.</param>
        /// <param name="deviceparameters">Instance of the device parameter shared resourcc instance.</param>
        public DeviceCapabilities(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1):base(parameters, deviceparameters)
        {
            // The indices must be stored before InitFields runs, because InitFields reads them to
            // build the templated OIDs.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;

            // Must come before the dictionary is filled: the option properties return fields that
            // InitFields assigns, so building the map first would store nulls.
            InitFields(parameters);

            // Dictionary.Add throws on a repeated key, so each capability index may appear only
            // once here; one field may be mapped to several indices, as DryContactOption is at 0
            // and 7.
            _optionDictionary = new Dictionary<int, SNMPCommandField>();
            _optionDictionary.Add(0, this.DryContactOption);
            _optionDictionary.Add(2, this.FanOption);
            _optionDictionary.Add(3, this.ExtAlarmOption);
            _optionDictionary.Add(4, this.ModemOption);
            _optionDictionary.Add(5, this.DigitKFOption);
            _optionDictionary.Add(6, this.TamperOption);
            _optionDictionary.Add(7, this.DryContactOption);
            _optionDictionary.Add(8, this.TurboOption);
            _optionDictionary.Add(9, this.AdapGainOption);
            _optionDictionary.Add(10, this.MuteOption);
            _optionDictionary.Add(14, this.ErrorLogOption);
            _optionDictionary.Add(15, this.RTCOption);
            _optionDictionary.Add(16, this.AlcInDbmOption);
            _optionDictionary.Add(17, this.MultiGainOption);
            _optionDictionary.Add(18, this.AutoTurboOption);
            _optionDictionary.Add(19, this.AdapGainSpeedOption);
            _optionDictionary.Add(20, this.PowerManagerOption);
        }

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

        /// <summary>
        /// Returns true when any of three sources reports the capability. A DeviceOptions text of
        /// "5" parses to 5, and HelperClass.BitFromInt32 is asked about capabilityindex.
        /// FunctionInstalled checks the mapped option field. FeatureSupported asks the shared
        /// device parameters.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            String text = this.DeviceOptions.FieldObject.MomText;
            bool value = false;
            
            Int32 i32;
            // Null, empty or non-numeric text, such as "---", leaves the DeviceOptions part false
            // instead of throwing. The other two sources are still consulted.
            if (!String.IsNullOrEmpty(text) && Int32.TryParse(text, out i32))
            {
                value = HelperClass.BitFromInt32(i32, capabilityindex);
            }

            // Non-short-circuit OR: all three checks always run, even when an earlier one is
            // already true.
            return value | FunctionInstalled(capabilityindex) | FeatureSupported(capabilityindex);
        }

        /// <summary>
        /// Capability index 2 maps to FanOption. Its text "1" gives true, while "0", "-3", "abc" or
        /// null give false. Index 1 has no entry and gives false without touching any field.
        /// </summary>
        private bool FunctionInstalled(int capabilityIndex)
        {
            bool OptionOn(SNMPCommandField field)
            {
                string text = field.FieldObject.MomText;
                int value;
                // Only a parsed value strictly greater than zero counts as installed; a null text
                // stops before the parse.
                return text != null && int.TryParse(text, out value) && value > 0;
            }
            // The ContainsKey guard keeps unmapped indices from raising KeyNotFoundException on
            // the indexer.
            return _optionDictionary.ContainsKey(capabilityIndex) && OptionOn(_optionDictionary[capabilityIndex]);
        }

        /// <summary>
        /// Delegates to the device parameter instance held by the base class, which the constructor
        /// received as deviceparameters.
        /// </summary>
        private bool FeatureSupported(int capabilityIndex)
        {
            return _deviceparameters.IsFeatureSupported(capabilityIndex);
        }

        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// Always returns a new empty list whatever the flags are, so this block contributes no
        /// configuration entries.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            return result;
        }

        /// <summary>
        /// Returns every registered field, including DeviceOptions, not just the individual
        /// options.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return base.FieldList;//Important to return all fields for handling in data interface manager page
        }

        /// <summary>
        /// Flattens the SNMP objects of all fields, in field order and in the order main, Ini, Fac
        /// for each field. The main object is added unconditionally; the Ini and Fac objects are
        /// added only when they are non-null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in base.FieldList)
            {
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    result.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    result.Add(field.SNMPObjectFac);
                }
            }
            return result;
        }

        public override bool IsBlockError()
        {
            return base.IsBlockError();
        }

        /// <summary>
        /// Always reports no mismatch for every check mode, so this block never flags a parameter
        /// difference.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// Calls SyncValues on each field in registration order with the same flags. It returns
        /// true unconditionally, whatever the individual field syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in base.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Starts a new list on each call, so calling InitFields again replaces the previous
            // fields instead of appending duplicates.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField field = null;
            MelveTro.SNMPChannel.SNMPField snmp = null;

            // One configuration built from the passed parameters is shared by every SNMP field
            // created below.
            config = MelveTro.SNMPConfig.GetConfig(actparameters);

            //Register for retieving Device Options             
            field = new CommandField(new CommandFieldConfig().SetDisplayName("DeviceCapabilities"), null, "---");
            // The OID comes from HelperClass.GenerateOid, fed with this template, _oidPreTag,
            // _rfIndex and _slaveIndex. Every field is registered as Integer32 and uses the same
            // remaining constructor arguments.
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.40.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            // Only the display field and the SNMP object are supplied; the other five constructor
            // arguments are null for this and every later field.
            _deviceOptions = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.DeviceOptions);


            //Register for retieving Dry Contact Option
            field = new CommandField(new CommandFieldConfig().SetDisplayName("DryContactOption"), null, "---");
            // The templated options share the capability template and differ only in the subindex
            // before the trailing 0.
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.15.1.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _dryContactOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.DryContactOption);
            
            //Register for retieving PA Fan Option.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("FanOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.15.10.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _fanOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.FanOption);
            
            //Register for retieving Ext.Alarm Option.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ExtAlarmOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.15.20.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _extAlarmOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.ExtAlarmOption);
            
            //Register for retieving Modem Option.
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ModemOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.15.30.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _modemOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.ModemOption);

            //Register for retiving DigitKF Option - SNMP object not defined
            field = new CommandField(new CommandFieldConfig().SetDisplayName("DigitKFOption"), null, "---");
            // This OID is a fixed literal not passed through GenerateOid, so it stays the same for
            // every RF and slave index.
            snmp = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.35.0", (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _digitKFOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.DigitKFOption);

            // Tamper Option
            field = new CommandField(new CommandFieldConfig().SetDisplayName("TamperOption"), null, "---");
            // Templated again, so the tamper OID follows _rfIndex and _slaveIndex like the dry
            // contact, fan, alarm and modem options.
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.15.40.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _tamperOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.TamperOption);

            // Turbo Option - SNMP object not defined yet
            field = new CommandField(new CommandFieldConfig().SetDisplayName("TurboOption"), null, "---");
            // This and the next two options use fixed literal OIDs, like DigitKFOption.
            snmp = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.50.0", (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _turboOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.TurboOption);

            // Adaptive Gain Option - SNMP object not defined yet
            field = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.60.0", (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _adapGainOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.AdapGainOption);

            // Mute Option - SNMP object not defined yet
            field = new CommandField(new CommandFieldConfig().SetDisplayName("MuteOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.70.0", (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _muteOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.MuteOption);

            //Register for retrieving Error Log Option
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ErrorLogOption"), null, "---");
            // Error log and RTC use the templated form, unlike the fixed OIDs just above.
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.15.72.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _errorLogOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.ErrorLogOption);

            // Real Time Clock Option
            field = new CommandField(new CommandFieldConfig().SetDisplayName("RTCOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.15.74.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _rtcOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.RTCOption);

            // ALC in dBm Option - SNMP object not defined yet
            field = new CommandField(new CommandFieldConfig().SetDisplayName("ALCInDBmOption"), null, "---");
            // Fixed literal OID, so it does not vary with the RF or slave index.
            snmp = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.75.0", (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _alcInDbmOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.AlcInDbmOption);

            //Register for retrieving Multi Gain Option
            field = new CommandField(new CommandFieldConfig().SetDisplayName("MultiGainOption"), null, "---");
            // Multi gain is the last option built through GenerateOid; the remaining three use
            // fixed literals.
            snmp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.15.76.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _multiGainOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.MultiGainOption);

            //Register for retrieving Auto Turbo Option- SNMP object not defined
            field = new CommandField(new CommandFieldConfig().SetDisplayName("AutoTurboOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.78.0", (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _autoTurboOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.AutoTurboOption);

            // Adaptive Gain Speed Option - SNMP object not defined yet
            field = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainSpeedOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.80.0", (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _adapGainSpeedOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            _fieldlist.Add(this.AdapGainSpeedOption);

            //Register for retrieving Power Manager Option- SNMP object not defined
            field = new CommandField(new CommandFieldConfig().SetDisplayName("PowerManagerOption"), null, "---");
            snmp = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.82.0", (byte)SnmpType.Integer32, config, field.DisplayName, -1, 2, 1500);
            _powerManagerOption = new SNMPCommandField(field, snmp, null, null, null, null, null);
            // The add order here sets the field order used by GetFields, GetSNMPFields and
            // SyncData.
            _fieldlist.Add(this.PowerManagerOption);
    
        }
        

    }




}
