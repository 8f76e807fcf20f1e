/*
 * Reads a device's option flags over SNMP and answers whether a given capability is present.
 * InitFields builds one SNMP field for a combined DeviceOptions integer and one field for each
 * individual option, and collects them all in the inherited field list that SyncData refreshes and
 * GetSNMPFields exports. The constructor then maps capability indices to the per-option fields, so
 * it must run after InitFields. IsFunctionAvailable reports true when either the indexed bit of
 * the DeviceOptions value or the mapped option field says the capability is there.
 */
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using EllaNix;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Holds seventeen SNMP fields: DeviceOptions plus sixteen per-option fields. Each is created
    /// once in InitFields and exposed through a read-only property that returns null until
    /// InitFields has assigned it.
    /// </summary>
    public class DeviceCapabilities : DevParamBlock
    {
        /// <summary>
        /// Maps a capability index to the option field that FunctionInstalled checks. It has
        /// seventeen keys over sixteen fields, because keys 0 and 7 both point to DryContactOption,
        /// and indices 1 and 11 to 13 have no entry.
        /// </summary>
        private Dictionary<int, SNMPCommandField> _optionDictionary;
        /// <summary>
        /// Holds the combined options integer whose bits IsFunctionAvailable tests. It is the first
        /// field added to the field list.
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
        /// The base constructor runs before this body. The dictionary is filled after InitFields
        /// because the option properties return null until InitFields assigns their backing fields;
        /// adding them any earlier would store null values under every key.
        /// </summary>
        public DeviceCapabilities(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {

            InitFields(parameters);
            _optionDictionary = new Dictionary<int, SNMPCommandField>();
            // Keys are the capability indices passed to IsFunctionAvailable. Adding a key that is
            // already present throws ArgumentException, whereas the same field may appear under
            // several keys.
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
            _optionDictionary.Add(16,AlcInDbmOption);
            _optionDictionary.Add(17, MultiGainOption);
            _optionDictionary.Add(18, AutoTurboOption);
            _optionDictionary.Add(19, AdapGainSpeedOption);
            _optionDictionary.Add(20, PowerManagerOption);



        }

        public SNMPCommandField DeviceOptions
        {
            get
            {
                return _deviceOptions;
            }
        }
        public SNMPCommandField DryContactOption
        {
            get
            {
                return _dryContactOption;
            }
        }
        public SNMPCommandField FanOption
        {
            get
            {
                return _fanOption;
            }
        }
        public SNMPCommandField ExtAlarmOption
        {
            get
            {
                return _extAlarmOption;
            }
        }
        public SNMPCommandField ModemOption
        {
            get
            {
                return _modemOption;
            }
        }
        public SNMPCommandField DigitKFOption
        {
            get
            {
                return _digitKFOption;
            }
        }
        public SNMPCommandField TamperOption
        {
            get
            {
                return _tamperOption;
            }
        }
        public SNMPCommandField TurboOption
        {
            get
            {
                return _turboOption;
            }
        }
        public SNMPCommandField AdapGainOption
        {
            get
            {
                return _adapGainOption;
            }
        }
        public SNMPCommandField MuteOption
        {
            get
            {
                return _muteOption;
            }
        }
        public SNMPCommandField ErrorLogOption
        {
            get
            {
                return _errorLogOption;
            }
        }
        public SNMPCommandField RTCOption
        {
            get
            {
                return _rtcOption;
            }
        }
        public SNMPCommandField AlcInDbmOption {
            get
            {
                return _alcInDbmOption;
            }
        }
        public SNMPCommandField MultiGainOption
        {
            get
            {
                return _multiGainOption;
            }
        }
        public SNMPCommandField AutoTurboOption
        {
            get
            {
                return _autoTurboOption;
            }
        }
        public SNMPCommandField AdapGainSpeedOption
        {
            get
            {
                return _adapGainSpeedOption;
            }
        }
        public SNMPCommandField PowerManagerOption
        {
            get
            {
                return _powerManagerOption;
            }
        }
        /// <summary>
        /// Returns true if either source reports the capability. Example: with index 2, a true
        /// result from the bit test is enough, and so is FanOption text (key 2) that parses to a
        /// positive integer, even when the DeviceOptions text is empty.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            // Reads the text of the DeviceOptions field. When that text is null, empty or not a
            // valid Int32, result stays false and FunctionInstalled alone decides.
            string capability = this.DeviceOptions.FieldObject.MomText;
            bool result = false;
            int MomDeviceOptions;
            if (!string.IsNullOrEmpty(capability) && int.TryParse(capability, out MomDeviceOptions))
            {
                // BitFromInt32 receives the parsed options value and capabilityindex unchanged.
                // For indices that have no entry in _optionDictionary, such as 1 or 12, this call
                // is the only source of a true result.
                result = HelperClass.BitFromInt32(MomDeviceOptions, capabilityindex);
            }
            // The non-short-circuit | evaluates FunctionInstalled even when the bit test already
            // returned true. The outcome is the same as with ||.
            return result | FunctionInstalled(capabilityindex);
        }
        /// <summary>
        /// Looks the index up in _optionDictionary. An index without an entry gives false rather
        /// than throwing, because ContainsKey is checked before the indexer is used.
        /// </summary>
        private bool FunctionInstalled(int capabilityIndex)
        {
            // An option counts as on only when its text is non-null and parses to an integer above
            // zero. So "0", "-3", "" and "on" all give false, while "1" or "2" give true.
            bool OptionOn(SNMPCommandField field)
            {
                string fieldStr = field.FieldObject.MomText;
                int fieldDeviceOptions;
                return fieldStr != null &&
                    int.TryParse(fieldStr, out fieldDeviceOptions)&&
                    fieldDeviceOptions > 0;
            }
            return _optionDictionary.ContainsKey(capabilityIndex) &&          
            OptionOn(this._optionDictionary[capabilityIndex]);
        }



        /// <summary>
        /// Only forwards to the base implementation and adds no handling of its own.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }



        /// <summary>
        /// Returns a new empty list whatever superuser and onlyconfig are, so this block adds no
        /// entries to the field configuration.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fielddef = new List<object>();
            return fielddef;
        }

        /// <summary>
        /// Returns the inherited FieldList as is.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens every field into its SNMP objects in field order. The main SNMPObject is always
        /// added, then SNMPObjectIni and SNMPObjectFac only when they are not null, so each field
        /// contributes one to three entries. A call with no arguments binds to this overload.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> outtuple = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                outtuple.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null) 
                {
                    outtuple.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null) 
                {
                    outtuple.Add(field.SNMPObjectFac);
                }
            }
            return outtuple;
        }

        /// <summary>
        /// Defers entirely to the base class check.
        /// </summary>
        public override bool IsBlockError()
        {
            return base.IsBlockError();
        }

        /// <summary>
        /// Defers entirely to the base class check.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return base.IsParameterMismatch();
        }

        /// <summary>
        /// Asks each field, in list order, to sync with the same flags. Returns true without
        /// inspecting the individual outcomes.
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
        /// Starts a new _fieldlist, so each call replaces every field object. The constructor
        /// copies the properties into _optionDictionary only after this method returns.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField MomCommandField = null;
            SNMPField snmpFieldPID = null;
            // OID of the combined options integer that IsFunctionAvailable reads.
            const string devOpt = "1.3.6.1.4.1.38142.3.15.127.0";

            // One SNMPConfig, derived from the constructor parameters, is shared by all seventeen
            // SNMPFields created below.
            config = SNMPConfig.GetConfig(actparameters);
            // Every field below is built in the same four steps. First a CommandField is made with
            // a display name and "---". Then an Integer32 SNMPField is made on that field's OID
            // with the shared config. Both are wrapped in an SNMPCommandField, which is then
            // appended to _fieldlist. Here the CommandFields receive null where the other blocks
            // pass _deviceparameters.
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("DeviceCapabilities"), null, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(devOpt, Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._deviceOptions = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(DeviceOptions);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("DryContactOption"), null, "---");
            // This OID, like devOpt, is written without a leading dot, unlike the option OIDs that
            // follow.
            snmpFieldPID = new SNMPField("1.3.6.1.4.1.38142.3.15.1.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._dryContactOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(DryContactOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("FanOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._fanOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(FanOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("ExtAlarmOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._extAlarmOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(ExtAlarmOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("ModemOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.30.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._modemOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(ModemOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("DigitKFOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.35.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._digitKFOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(DigitKFOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("TamperOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.40.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._tamperOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(TamperOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("TurboOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.50.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._turboOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(TurboOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.60.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._adapGainOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(AdapGainOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("MuteOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.70.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._muteOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(MuteOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("ErrorLogOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.72.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._errorLogOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(ErrorLogOption);


            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("RTCOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.74.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._rtcOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(RTCOption);

            // The display name is spelled ALCInDBmOption while the property is AlcInDbmOption. The
            // display name is also the one passed to the SNMPField.
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("ALCInDBmOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.75.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._alcInDbmOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(AlcInDbmOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("MultiGainOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.76.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._multiGainOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(MultiGainOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("AutoTurboOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.78.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._autoTurboOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(AutoTurboOption);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainSpeedOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.80.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._adapGainSpeedOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(AdapGainSpeedOption);

            // PowerManagerOption is added last, so it ends the order used by SyncData and
            // GetSNMPFields.
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("PowerManagerOption"), null, "---");
            snmpFieldPID = new SNMPField(".1.3.6.1.4.1.38142.3.15.82.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._powerManagerOption = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(PowerManagerOption);
        }

        /// <summary>
        /// Same flattening as the parameterless GetSNMPFields, but passing false for IsIni or
        /// IsFactory drops the initial or factory objects. These defaults only apply when at least
        /// one argument is given, since an empty call binds to the parameterless overload.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> outtuple = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                outtuple.Add(field.SNMPObject);

                // The non-short-circuit & evaluates both sides and gives the same result as &&:
                // the object is added only when it exists and IsIni is true.
                if (field.SNMPObjectIni != null & IsIni)
                {
                    outtuple.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null & IsFactory)
                {
                    outtuple.Add(field.SNMPObjectFac);
                }
            }
            return outtuple;
        }
    }
}
