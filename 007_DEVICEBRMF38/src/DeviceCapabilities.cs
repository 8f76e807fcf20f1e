using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRMF38
{
    /// <summary>
    /// Capability block: reads the hardware version, an options bitmask and one flag field per
    /// installed option, and answers feature-availability queries from them.
    /// </summary>
    public class DeviceCapabilities : DevParamBlock
    {
        /// <summary>
        /// Capability indices as IsFunctionAvailable takes them. EVENTLOG is 28, the index the
        /// BRDF38 slaves test for the same purpose (hiding the error log settings).
        /// </summary>
        public static class Features
        {
            public const int FAN = 2;
            public const int EXTALARM = 3;
            public const int MODEM = 4;
            public const int TAMPER = 6;
            public const int ERRORLOG = 14;
            public const int POWERMANAGEMENT = 20;
            public const int REDUNDANTSUPPLY = 22;
            public const int EVENTLOG = 28;
        }

        Dictionary<int, SNMPCommandField> _optionDictionary;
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
        private SNMPCommandField _hardwareVersion;

        public DeviceCapabilities(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // InitFields must run first, because the option properties return the fields it
            // assigns; filling the dictionary earlier would store nulls.
            this.InitFields(parameters);
            // Keys are capability indices as passed to IsFunctionAvailable. Indices without an
            // entry (1 and 11 to 13) can only be enabled through the DeviceOptions bitmask.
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

        #region Property

        public SNMPCommandField DeviceOptions { get { return this._deviceOptions; } }

        public SNMPCommandField DryContactOption { get { return this._dryContactOption; } }

        public SNMPCommandField FanOption { get { return this._fanOption; } }

        public SNMPCommandField ExtAlarmOption { get { return this._extAlarmOption; } }

        public SNMPCommandField ModemOption { get { return this._modemOption; } }

        public SNMPCommandField DigitKFOption { get { return this._digitKFOption; } }

        public SNMPCommandField TamperOption { get { return this._tamperOption; } }

        public SNMPCommandField TurboOption { get { return this._turboOption; } }

        public SNMPCommandField AdapGainOption { get { return this._adapGainOption; } }

        public SNMPCommandField MuteOption { get { return this._muteOption; } }

        public SNMPCommandField ErrorLogOption { get { return this._errorLogOption; } }

        public SNMPCommandField RTCOption { get { return this._rtcOption; } }

        public SNMPCommandField AlcInDbmOption { get { return this._alcInDbmOption; } }
        public SNMPCommandField MultiGainOption { get { return this._multiGainOption; } }

        public SNMPCommandField AutoTurboOption { get { return this._autoTurboOption; } }

        public SNMPCommandField AdapGainSpeedOption { get { return this._adapGainSpeedOption; } }
        public SNMPCommandField PowerManagerOption { get { return this._powerManagerOption; } }

        public SNMPCommandField HardwareVersion { get { return this._hardwareVersion; } }

        #endregion Property

        /// <summary>
        /// A capability is available if its bit in the DeviceOptions value is set or its own option
        /// field reads a positive number. Either source alone is enough.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            // MomText is the last value read from the device. Before the first sync, or if it is
            // empty or not an Int32, the bitmask contributes false and only the option field
            // decides.
            string deviceOptions = this.DeviceOptions.FieldObject.MomText;
            bool available = false;
            int options;
            if (!string.IsNullOrEmpty(deviceOptions) && Int32.TryParse(deviceOptions, out options))
            {
                available = HelperClass.BitFromInt32(options, capabilityindex);
            }

            // Non-short-circuit OR, so FunctionInstalled runs even when the bitmask already
            // answered. Example: bitmask unreadable and TamperOption reads "1" gives true for
            // index 6. An index absent from the dictionary can only come back true from the
            // bitmask.
            return available | FunctionInstalled(capabilityindex);
        }

        /// <summary>
        /// True only for an index that has a mapped option field whose value is a positive integer.
        /// </summary>
        private bool FunctionInstalled(int capabilityIndex)
        {
            return this._optionDictionary.ContainsKey(capabilityIndex) && OptionOn(this._optionDictionary[capabilityIndex]);

            // Null, non-numeric, zero and negative readings all count as not installed.
            bool OptionOn(SNMPCommandField field)
            {
                string momText = field.FieldObject.MomText;
                int momInt;
                return (momText != null && Int32.TryParse(momText, out momInt) && momInt > 0);
            }
        }

        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// This block adds nothing to the field configuration, whatever superuser and onlyconfig
        /// are.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Collects the SNMP object of every listed field, plus its ini and factory objects where
        /// they exist. Every field is therefore polled together with its stored variants.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> retval = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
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
        /// Syncs each field in list order and always reports true. A failing field does not change
        /// the result.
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
        /// Every field here shares one SNMPConfig built from the same parameters. The order of
        /// _fieldlist sets the sync and polling order, with the hardware version first. Calling
        /// this again builds new field objects, but _optionDictionary still holds the ones made at
        /// construction.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField uiConfig = null;
            SNMPChannel.SNMPField field = null;

            config = SNMPConfig.GetConfig(actparameters);

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("Hardware Version"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.1.25.0", 4, config, uiConfig.DisplayName, -1, 2, 1500);
            // The backing field must be set before the property is added to the list, since the
            // property only returns it.
            this._hardwareVersion = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.HardwareVersion);

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("DeviceCapabilities"), null);
            // This is the bitmask that IsFunctionAvailable parses as an Int32.
            field = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.15.127.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._deviceOptions = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.DeviceOptions);

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("DryContactOption"), null);
            field = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.15.1.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._dryContactOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.DryContactOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("FanOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.10.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._fanOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.FanOption);

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("ExtAlarmOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.20.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._extAlarmOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.ExtAlarmOption);

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("ModemOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.30.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._modemOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.ModemOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("DigitKFOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.35.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._digitKFOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.DigitKFOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("TamperOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.40.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._tamperOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.TamperOption);
           
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("TurboOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.50.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._turboOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.TurboOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.60.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._adapGainOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.AdapGainOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("MuteOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.70.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._muteOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.MuteOption);
           
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("ErrorLogOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.72.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._errorLogOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.ErrorLogOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("RTCOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.74.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._rtcOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.RTCOption);

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("ALCInDBmOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.75.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._alcInDbmOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.AlcInDbmOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("MultiGainOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.76.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._multiGainOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.MultiGainOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("AutoTurboOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.78.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._autoTurboOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.AutoTurboOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainSpeedOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.80.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._adapGainSpeedOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.AdapGainSpeedOption);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("PowerManagerOption"), null);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.82.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._powerManagerOption = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.PowerManagerOption);
        }
    }
}
