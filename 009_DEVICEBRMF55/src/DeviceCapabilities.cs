/*
 * Works out which optional functions a device offers by reading capability values over SNMP. The
 * constructor first builds one Integer32 SNMP field per capability under a private-enterprise OID
 * subtree, then maps capability indexes to the per-option fields. IsFunctionAvailable combines
 * three sources: the overall options value run through HelperClass.BitFromInt32, the per-option
 * field found through the index map, and the optional device parameters. SyncData refreshes every
 * field and GetSNMPFields hands out their SNMP objects. The block never reports errors or
 * mismatches and offers no configuration fields.
 */
using System.Collections.Generic;
using MelveTro;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using CommonHelpers;
using EllaNix;
using CommonDeviceModules;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;



namespace DEVICE_BRMF55
{
    /// <summary>
    /// Parameter block for capability values: each field is read from the device and then only
    /// inspected, never written, by the shown code.
    /// </summary>
    public class DeviceCapabilities : DevParamBlock
    {
        /// <summary>
        /// Maps a capability index to the field whose value tells whether that option is installed;
        /// FunctionInstalled uses it and the constructor fills it.
        /// </summary>
        private Dictionary<int, SNMPCommandFieldLocal> _optionDictionary;
        /// <summary>
        /// Holds the combined options value. It is not in the index map; only IsFunctionAvailable
        /// reads it directly.
        /// </summary>
        private SNMPCommandFieldLocal _deviceOptions;
        private SNMPCommandFieldLocal _dryContactOption;
        private SNMPCommandFieldLocal _fanOption;
        private SNMPCommandFieldLocal _extAlarmOption;
        private SNMPCommandFieldLocal _modemOption;
        private SNMPCommandFieldLocal _digitKFOption;
        private SNMPCommandFieldLocal _tamperOption;
        private SNMPCommandFieldLocal _turboOption;
        private SNMPCommandFieldLocal _adapGainOption;
        private SNMPCommandFieldLocal _muteOption;
        private SNMPCommandFieldLocal _errorLogOption;
        private SNMPCommandFieldLocal _rtcOption;
        private SNMPCommandFieldLocal _alcInDbmOption;
        private SNMPCommandFieldLocal _multiGainOption;
        private SNMPCommandFieldLocal _autoTurboOption;
        private SNMPCommandFieldLocal _adapGainSpeedOption;
        private SNMPCommandFieldLocal _powerManagerOption;
        private SNMPCommandFieldLocal _redundantSupplyOption;

        public DeviceCapabilities(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // InitFields must run before the map is built, because the properties below return the
            // backing fields, which stay null until InitFields assigns them; swapping the order
            // would store nulls in the map.
            this.InitFields(parameters);
            _optionDictionary = new Dictionary<int, SNMPCommandFieldLocal>();
            // Dictionary.Add throws on a repeated key, so each index may appear only once here.
            // Indexes left out (1, 11, 12, 13, 21 and anything above 22) have no per-option field,
            // and FunctionInstalled returns false for them.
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
            _optionDictionary.Add(22, this.RedundantSupplyOption);
        }
        



        public SNMPCommandFieldLocal DeviceOptions
        {
            get { return _deviceOptions; }
        }

        public SNMPCommandFieldLocal DryContactOption
        {
            get { return _dryContactOption; }
        }

        public SNMPCommandFieldLocal FanOption
        {
            get { return _fanOption; }
        }

        public SNMPCommandFieldLocal ExtAlarmOption
        {
            get { return _extAlarmOption; }
        }

        public SNMPCommandFieldLocal ModemOption
        {
            get { return _modemOption; }
        }

        public SNMPCommandFieldLocal DigitKFOption
        {
            get { return _digitKFOption; }
        }

        public SNMPCommandFieldLocal TamperOption
        {
            get { return _tamperOption; }
        }

        public SNMPCommandFieldLocal TurboOption
        {
            get { return _turboOption; }
        }

        public SNMPCommandFieldLocal AdapGainOption
        {
            get { return _adapGainOption; }
        }

        public SNMPCommandFieldLocal MuteOption
        {
            get { return _muteOption; }
        }

        public SNMPCommandFieldLocal ErrorLogOption
        {
            get { return _errorLogOption; }
        }

        public SNMPCommandFieldLocal RTCOption
        {
            get { return _rtcOption; }
        }

        public SNMPCommandFieldLocal AlcInDbmOption
        {
            get { return _alcInDbmOption; }
        }

        public SNMPCommandFieldLocal MultiGainOption
        {
            get { return _multiGainOption; }
        }

        public SNMPCommandFieldLocal AutoTurboOption
        {
            get { return _autoTurboOption; }
        }

        public SNMPCommandFieldLocal AdapGainSpeedOption
        {
            get { return _adapGainSpeedOption; }
        }

        public SNMPCommandFieldLocal PowerManagerOption
        {
            get { return _powerManagerOption; }
        }

        public SNMPCommandFieldLocal RedundantSupplyOption
        {
            get { return _redundantSupplyOption; }
        }
                
        /// <summary>
        /// Returns true if any of three sources reports the capability: the options value, the
        /// mapped per-option field, or the device parameters. Example: for index 2 with an
        /// unparsable options value, the result depends on FanOption being a positive number or on
        /// the device parameters supporting feature 2.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            // MomText is the field's current text as last synced, so this reflects the most recent
            // SyncData rather than a fresh device read.
            string devoptions = this.DeviceOptions.FieldObject.MomText;
            bool capabilitysetindevoptions = false;
            // A null or empty value leaves this source false instead of failing, so the other two
            // sources still decide.
            if (!string.IsNullOrEmpty(devoptions))
            {
                int hexoptions;
                // int.TryParse with default styles accepts only decimal text with an optional
                // sign, so text like "0x1F" or "abc" fails and this source stays false.
                if (int.TryParse(devoptions, out hexoptions))
                {
                    capabilitysetindevoptions = HelperClass.BitFromInt32(hexoptions, capabilityindex);
                }
            }
            
            // The || operators short-circuit, so FunctionInstalled and the device-parameter check
            // run only when the earlier sources are false; the null check keeps a block built
            // without device parameters from calling through a null reference.
            return (capabilitysetindevoptions || this.FunctionInstalled(capabilityindex)
                || (_deviceparameters != null && _deviceparameters.IsFeatureSupported(capabilityindex)));

        }

        /// <summary>
        /// Looks up the index in the option map and returns false for unmapped indexes, so no
        /// exception is raised for an unknown index.
        /// </summary>
        private bool FunctionInstalled(int capabilityIndex)
        {
            if (_optionDictionary.ContainsKey(capabilityIndex))
            {
                return IsOptionAvailable(this._optionDictionary[capabilityIndex]);
            }
            return false;
        }

        /// <summary>
        /// Only passes the new index to the base implementation and adds no behaviour of its own.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// Always returns a new empty list, so no field of this block shows up in a configuration
        /// view, whatever the superuser and onlyconfig flags are.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }

        /// <summary>
        /// Flattens every field into its SNMP objects in field-list order. The main object is
        /// always added, and the Ini and Fac objects follow only when they are not null. Example: a
        /// field with both extra objects set adds three entries, and a field with neither adds one.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandFieldLocal item in base.FieldList)
            {
                ret.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    ret.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    ret.Add(item.SNMPObjectFac);
                }                
            }
            return ret;
        }

        /// <summary>
        /// Always false, so this block never signals an error state.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }

        /// <summary>
        /// Always false for every check mode, so this block never reports a mismatch between
        /// expected and actual values.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// Passes both flags unchanged to each field's SyncValues in list order. Always returns
        /// true, whatever the individual fields report.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandFieldLocal item in base.FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Builds every capability field from the given parameters. Each field gets a display name,
        /// a CommandField with "---" as its third argument, and an Integer32 SNMP field on its own
        /// OID with -1 as the last argument. The order of the Add calls sets the order used by
        /// GetSNMPFields and SyncData.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list replaces any earlier one, so calling this again discards the previous
            // fields from the list; the option map still points to the fields created in the
            // earlier call.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig conf = null;
            CommandField field = null;
            SNMPChannel.SNMPField snmpfield = null;
            CommandFieldConfig cmdconf = null;

            // One SNMP configuration, derived once from the parameters, is shared by every field
            // created below.
            conf = SNMPConfig.GetConfig(actparameters);

            cmdconf = new CommandFieldConfig().SetDisplayName("DeviceCapabilities");
            field = new CommandField(cmdconf, null, "---");
            // The combined options value sits at sub-identifier 127 of the same subtree as the
            // per-option fields.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.15.127.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _deviceOptions = new SNMPCommandFieldLocal(field, snmpfield);
            // Each field is stored in its backing field and added to the list, so the property and
            // the list entry are the same object.
            _fieldlist.Add(this.DeviceOptions);

            cmdconf = new CommandFieldConfig().SetDisplayName("DryContactOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.15.1.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _dryContactOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.DryContactOption);

            // From here on the OIDs are written with a leading dot, unlike the two above; each
            // option keeps its own sub-identifier under the same subtree.
            cmdconf = new CommandFieldConfig().SetDisplayName("FanOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.10.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _fanOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.FanOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("ExtAlarmOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.20.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _extAlarmOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.ExtAlarmOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("ModemOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.30.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _modemOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.ModemOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("DigitKFOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.35.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _digitKFOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.DigitKFOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("TamperOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.40.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _tamperOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.TamperOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("TurboOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.50.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _turboOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.TurboOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("AdapGainOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.60.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _adapGainOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.AdapGainOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("MuteOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.70.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _muteOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.MuteOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("ErrorLogOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.72.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _errorLogOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.ErrorLogOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("RTCOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.74.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _rtcOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.RTCOption);

            // The display name is spelled differently from the property and backing field, so a
            // lookup by display name must use this exact text.
            cmdconf = new CommandFieldConfig().SetDisplayName("ALCInDBmOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.75.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _alcInDbmOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.AlcInDbmOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("MultiGainOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.76.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _multiGainOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.MultiGainOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("AutoTurboOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.78.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _autoTurboOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.AutoTurboOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("AdapGainSpeedOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.80.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _adapGainSpeedOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.AdapGainSpeedOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("PowerManagerOption");
            field = new CommandField(cmdconf, null, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.82.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _powerManagerOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.PowerManagerOption);

            cmdconf = new CommandFieldConfig().SetDisplayName("RedundantSupplyOption");
            field = new CommandField(cmdconf, null, "---");
            // The redundant-supply option is the last field added, so it comes last in
            // GetSNMPFields and SyncData.
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.95.0",
                SnmpType.Integer32, conf, field.DisplayName, -1);
            _redundantSupplyOption = new SNMPCommandFieldLocal(field, snmpfield);
            _fieldlist.Add(this.RedundantSupplyOption);

        }

        /// <summary>
        /// Treats an option as present when its current text parses as an integer greater than
        /// zero. Null text, non-numeric text, zero and negative numbers all give false.
        /// </summary>
        internal static bool IsOptionAvailable(SNMPCommandFieldLocal option)
        {
            string momtext = option.FieldObject.MomText;
            if (momtext != null)
            {
                int value;
                if (int.TryParse(momtext, out value))
                {
                    // Example: "2" gives true, while "0" or "-1" give false.
                    return value > 0;
                }
            }
            return false;
        }

    }
}
