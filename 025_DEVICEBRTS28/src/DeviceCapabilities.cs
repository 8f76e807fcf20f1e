/*
 * Reads a device's capability information over SNMP and answers whether a given numbered function
 * is available. InitFields builds one SNMPCommandField per value read (firmware version, device
 * type, a capabilities integer and a set of per-option values), all sharing one SNMPConfig, and
 * collects them in the inherited field list. The constructor then maps capability indices to
 * option fields. After SyncData has refreshed the values, IsFunctionAvailable combines three
 * sources: the capabilities integer tested by index, whether the mapped option reports a positive
 * value, and a firmware-version rule for index 23. GetFieldConfig returns nothing, so none of
 * these fields are offered as configuration.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using MelveTro;
using SmallUCLibrary;

namespace DEVICE_BRTS28
{
    /// <summary>
    /// Every availability check reads the fields' current MomText, so SyncData has to run before
    /// IsFunctionAvailable gives meaningful answers.
    /// </summary>
    public class DeviceCapabilities : DevParamBlock
    {
        /// <summary>
        /// InitFields must run before the option map is built, because the option properties return
        /// the fields that InitFields creates; in the other order the map would hold null values.
        /// </summary>
        public DeviceCapabilities(System.Collections.Generic.Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);

            // Maps a capability index to the option field that shows whether that hardware is
            // installed. Indices not listed, such as 1, 11 to 13, or 21 and above, can only be
            // reported available through the capabilities integer or the firmware rule. Index 0
            // and index 7 both point at DryContactOption.
            _optionDictionary = new System.Collections.Generic.Dictionary<int, SNMPCommandField>();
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

        #region members
        /// <summary>
        /// Filled once in the constructor and read only by FunctionInstalled.
        /// </summary>
        private Dictionary<int, SNMPCommandField> _optionDictionary;
        /// <summary>
        /// Integer read from the device; IsFunctionAvailable passes it to HelperClass.BitFromInt32
        /// together with the capability index.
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
        /// Firmware version and device type texts are used only by the rule in
        /// FunctionBySoftwareVersion.
        /// </summary>
        private SNMPCommandField _firmwareVersion;
        private SNMPCommandField _deviceType;

        #endregion

        #region public funcs
        public SNMPCommandField DeviceOptions { get { return _deviceOptions; } }
        
        /// <summary>
        /// Each option property returns the field InitFields created for it, so these are null
        /// until InitFields has run.
        /// </summary>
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
        public SNMPCommandField FirmwareVersion { get { return _firmwareVersion; } }
        public SNMPCommandField DeviceType { get { return _deviceType; } }

        /// <summary>
        /// Returns true only for the exact, case-sensitive code F0161, and false for any other
        /// input, including null.
        /// </summary>
        public bool ShouldDisableFreqSettings(string frequencyCode)
        {
            if (frequencyCode == "F0161")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true if any of three independent checks passes. The single | operator evaluates
        /// all three, so FunctionInstalled and FunctionBySoftwareVersion run even when the first
        /// check already succeeded. Example: for index 2, if the first check is false but FanOption
        /// reads 1, the result is still true.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            string momValue = DeviceOptions.FieldObject.MomText;
            bool retVal1 = false;

            int momValueInt;
            //first part, device options bit field
            if (!string.IsNullOrEmpty(momValue) && int.TryParse(momValue, out momValueInt))
            {
                retVal1 = HelperClass.BitFromInt32(momValueInt, capabilityindex);
            }

            //second part, installed hardware
            bool retVal2 = FunctionInstalled(capabilityindex);
						
            //third part, check for software version
            bool retVal3 = FunctionBySoftwareVersion(capabilityindex);

            return (retVal1 | retVal2 | retVal3);
        }

        /// <summary>
        /// Grants capability 23 only when the device type text contains RTS28 and the firmware
        /// version parses to 2.04 or lower. Every other index returns false.
        /// </summary>
        private bool FunctionBySoftwareVersion(int capabilityIndex)
        {
            // Parses texts like V2.04 or v2,04. The V is dropped after upper-casing, and both
            // commas and dots become the current culture's decimal separator before
            // double.TryParse, so the same number results under a comma or a dot culture. Null,
            // empty text, or text that still fails to parse gives 0.
            double GetVersion(string version)
            {
                double retVal = 0;
                if(!string.IsNullOrEmpty(version))
                {
                    double.TryParse(version.ToUpper().Replace("V", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) , out retVal);
               }
                return retVal;
            }
            
            // Example: device type BRTS28 with firmware V2.03 gives 2.03 <= 2.04, so index 23 is
            // available; firmware V2.10 gives 2.1 and the rule returns false. A version that
            // cannot be parsed becomes 0 and therefore meets the limit.
            return ((capabilityIndex == 23 && _deviceType.FieldObject.MomText.ToString().Contains("RTS28") && (GetVersion(_firmwareVersion.FieldObject.MomText) <= 2.04)) ? true : false);
        }
        /// <summary>
        /// True only when the index has an entry in the option map and that option's current value
        /// is a positive integer.
        /// </summary>
        private bool FunctionInstalled(int capabilityIndex)
        {
            // Example: MomText 1 gives true, while 0, a negative number, null or non-numeric text
            // such as --- gives false.
            bool OptionOn(SNMPCommandField field)
            {
                string momValue = field.FieldObject.MomText;
                int val;
                return ((momValue != null) && int.TryParse(momValue, out val) && val > 0);
            }

            return ((_optionDictionary.ContainsKey(capabilityIndex)) && (OptionOn(_optionDictionary[capabilityIndex])));
        }

        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// Returns a new empty list whatever superuser and onlyconfig are, so this block
        /// contributes no configurable fields.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }

        /// <summary>
        /// Returns the inherited FieldList that InitFields filled.
        /// </summary>
        public override System.Collections.Generic.List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens each field into its SNMPObject, followed by SNMPObjectIni and SNMPObjectFac
        /// when those are non-null; the main object is added without a check. Example: three
        /// fields, of which only one has an Ini object, give four entries.
        /// </summary>
        public override System.Collections.Generic.List<object> GetSNMPFields()
        {
            List<object> retList = new List<object>();
            foreach (var fld in this.FieldList)
            {
                retList.Add(fld.SNMPObject);
                if (fld.SNMPObjectIni != null)
                    retList.Add(fld.SNMPObjectIni);

                if (fld.SNMPObjectFac != null)
                    retList.Add(fld.SNMPObjectFac);
            }
            return retList;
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
        /// Refreshes each field in list order with the same flags and returns true in every case;
        /// the individual SyncValues calls are not checked for success.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fld in FieldList)
            {
                fld.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }
        #endregion

        #region private funcs

        /// <summary>
        /// Rebuilds _fieldlist from scratch. The order of additions is the order in which SyncData
        /// and GetSNMPFields process the fields: firmware version, device type, the capabilities
        /// integer, then the options. One SNMPConfig derived from actparameters is shared by all
        /// fields.
        /// </summary>
        protected override void InitFields(System.Collections.Generic.Dictionary<string, string> actparameters)
        {
            _fieldlist = new System.Collections.Generic.List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField cf = null;
            SNMPChannel.SNMPField snmpfld = null;


            config = MelveTro.SNMPConfig.GetConfig(actparameters);

            // Each field pairs a CommandField, which has a display name and the default text ---,
            // with an SNMPField for one object identifier, using index -1, 2 retries and a 1500
            // timeout. Only Device Type receives _deviceparameters; the other fields get null.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("FirmwareVersion"), null, "---");
            // Firmware version and device type are read as OctetString text, and every other field
            // in this block is read as Integer32.
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.1.4.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _firmwareVersion = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(FirmwareVersion);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters, "---");
            snmpfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _deviceType = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(DeviceType);

            // The display name is DeviceCapabilities, but the field is stored in _deviceOptions
            // and exposed as DeviceOptions, which IsFunctionAvailable reads.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DeviceCapabilities"), null, "---");
            snmpfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.15.127.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _deviceOptions = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(DeviceOptions);

            // The option fields that follow are tested later by FunctionInstalled through the
            // index map built in the constructor.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DryContactOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.15.1.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _dryContactOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(DryContactOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("FanOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _fanOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(FanOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ExtAlarmOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _extAlarmOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(ExtAlarmOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ModemOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.30.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _modemOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(ModemOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DigitKFOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.35.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _digitKFOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(DigitKFOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("TamperOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.40.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _tamperOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(TamperOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("TurboOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.50.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _turboOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(TurboOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.60.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _adapGainOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(AdapGainOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("MuteOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.70.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _muteOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(MuteOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ErrorLogOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.72.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _errorLogOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(ErrorLogOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("RTCOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.74.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _rtcOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(RTCOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ALCInDBmOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.75.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _alcInDbmOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(AlcInDbmOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("MultiGainOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.76.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _multiGainOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(MultiGainOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("AutoTurboOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.78.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _autoTurboOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(AutoTurboOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("AdapGainSpeedOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.80.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _adapGainSpeedOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(AdapGainSpeedOption);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("PowerManagerOption"), null, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.82.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _powerManagerOption = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(PowerManagerOption);
        }
        #endregion
    }

    
}
