/*
 * Builds the monitoring and setting fields for one downlink module, each bound to an SNMP OID made
 * from a template tag, an OID prefix, an RF index and a slave index. Either constructor stores the
 * indexes and OID rewrite parts, then InitFields creates every field and puts all but the
 * module-current field into _fieldlist. ChangeDisplayIndex and IsBlockError walk _fieldlist, while
 * SyncData, GetFields and GetSNMPFields go through FieldList. RefreshAlarms takes a positional
 * list of alarm flags, sets alarm levels on four fields and derives a PAM display state.
 * SetAdaptiveGain, IsParameterMismatch and GetFieldConfig each work on fixed subsets of the
 * fields.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// One instance stands for one module. _moduleIndex 1 selects the first set of alarm positions
    /// in RefreshAlarms and HandlePamState, and any other value selects the second set.
    /// </summary>
    public class HSawModuleData : DevParamBlock
    {
        /// <summary>
        /// _rfIndex and _slaveIndex go to HelperClass.GenerateOid for every OID, so both must be
        /// set before InitFields runs. Both constructors default them to 1.
        /// </summary>
        int _rfIndex;
        int _slaveIndex;
        /// <summary>
        /// Only read by RefreshAlarms and HandlePamState to pick alarm-list positions. It can be
        /// set only through BlockConfig.ModuleIndex in the second constructor.
        /// </summary>
        protected int _moduleIndex = 1;
        /// <summary>
        /// Prefix passed to GenerateOid for every field. Its default matches the start of each
        /// template tag in InitFields, and the second constructor can replace it from
        /// BlockConfig.PreOid.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        /// <summary>
        /// _newOidPart and _oldOidPart go to ReplaceOid for every template tag before the OID is
        /// generated. Both stay empty unless BlockConfig supplies them.
        /// </summary>
        protected string _newOidPart = "";
        protected string _oldOidPart = "";



        /// <summary>
        /// Takes the indexes directly, so the OID prefix, the rewrite parts and _moduleIndex keep
        /// their field defaults. This is the only way to use explicit indexes without a
        /// BlockConfig.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters,
                                        IParam deviceparameters = null,
                                        int rfIndex = 1,
                                        int slaveIndex = 1
                                        ): base(parameters, deviceparameters)
        {
            // These assignments must come before InitFields, because every OID built there reads
            // _rfIndex and _slaveIndex.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
            // This must follow InitFields, because _moduleCurrent is null until InitFields creates
            // it. The field is hidden but still built and exported by GetFieldConfig.
            _moduleCurrent.FieldObject.ControlVisible = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Every setting comes from blockConfig. A null blockConfig gives the same values as the
        /// first constructor with its default indexes.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters,
                                        IParam deviceparameters = null,
                                        BlockConfig blockConfig = null
                                        ) : base(parameters, deviceparameters)
        {
            _rfIndex = blockConfig?.RfIndex ?? 1;
            _slaveIndex = blockConfig?.SlaveIndex ?? 1;

            // The fallback prefix equals the field initializer, so a missing PreOid yields the
            // same OIDs as the first constructor.
            _oidPreTag = blockConfig?.PreOid ?? "1.3.6.1.4.1.38142.5.1.1.2.103.4";
            _newOidPart = blockConfig?.NewPart ?? "";
            _oldOidPart = blockConfig?.OldPart ?? "";
            _moduleIndex = blockConfig?.ModuleIndex ?? 1;

            // Runs after all six values are stored, so ReplaceOid and GenerateOid see the
            // configured prefix, rewrite parts and indexes.
            InitFields(parameters);
            _moduleCurrent.FieldObject.ControlVisible = System.Windows.Visibility.Hidden;
        }

        private SNMPCommandField _rfState;
        public SNMPCommandField RFState { get { return _rfState; } }

        private SNMPCommandField _alcregvolt;
        public SNMPCommandField ALCRegVolt { get { return _alcregvolt; } }

        private SNMPCommandField _overdrivestate;
        public SNMPCommandField OverdriveState { get { return _overdrivestate; } }

        private SNMPCommandField _overdriveLevel;
        public SNMPCommandField OverdriveLevel { get { return _overdriveLevel; } }

        private SNMPCommandField _forwardpower;
        public SNMPCommandField ForwardPower { get { return _forwardpower; } }

        /// <summary>
        /// Built in InitFields but never added to _fieldlist, so ChangeDisplayIndex and
        /// IsBlockError skip it. It is still returned by GetFieldConfig when onlyconfig is false.
        /// </summary>
        private SNMPCommandField _moduleCurrent;
        public SNMPCommandField ModuleCurrent { get { return _moduleCurrent; } }

        private SNMPCommandField _pamcurrent;
        public SNMPCommandField PamCurrent { get { return _pamcurrent; } }


        private SNMPCommandField _reflectedPower;
        public SNMPCommandField ReflectedPower { get { return _reflectedPower; } }

        private SNMPCommandField _temperature;
        public SNMPCommandField Temperature { get { return _temperature; } }

        private SNMPCommandField _pamState;
        public SNMPCommandField PAMState { get { return _pamState; } }

        /// <summary>
        /// A plain CommandField with no SNMP channel and not in _fieldlist. Its text and alarm
        /// level are written only by HandlePamState.
        /// </summary>
        private CommandField _pamDisplayState;
        public CommandField PamDisplayState { get { return _pamDisplayState; } }

        private SNMPCommandField _gain;
        public SNMPCommandField Gain { get { return _gain; } }

        private SNMPCommandField _alc;
        public SNMPCommandField ALC { get { return _alc; } }

        private SNMPCommandField _overdriveprot;
        public SNMPCommandField OverdriveProt { get { return _overdriveprot; } }

        private SNMPCommandField _returnLoss;
        public SNMPCommandField ReturnLoss { get { return _returnLoss; } }

        private SNMPCommandField _returnLossMonitor;
        public SNMPCommandField ReturnLossMonitor { get { return _returnLossMonitor; } }



        private SNMPCommandField _adapen;
        public SNMPCommandField AdapEn { get { return _adapen; } }

        private SNMPCommandField _adaplevel;
        public SNMPCommandField AdapLevel { get { return _adaplevel; } }

        private SNMPCommandField _lowPowerEn;
        public SNMPCommandField LowPowerEn { get { return _lowPowerEn; } }

        private SNMPCommandField _lowPowerLevel;
        public SNMPCommandField LowPowerLevel { get { return _lowPowerLevel; } }




        /// <summary>
        /// Compares the current text of AdapEn with "ENABLED" using exact, case-sensitive equality.
        /// Any other text, including the "---" placeholder set at creation, returns false.
        /// </summary>
        public bool GetAdapGainState()
        {
            if (AdapEn.FieldObject.MomText == "ENABLED")
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Sets the same DisplayIndex on every field in _fieldlist. _moduleCurrent and
        /// _pamDisplayState are not in the list and keep theirs. The null check covers a call made
        /// before InitFields has built the list.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Each field follows the same steps. A CommandFieldConfig gives the name, unit, ID and
        /// converters, and a CommandField starts with the text "---". The template tag goes through
        /// ReplaceOid, then through GenerateOid with the prefix and indexes. An SNMPField is made
        /// with a type byte and the shared snmpconfig, and the two are wrapped in an
        /// SNMPCommandField. The order of _fieldlist.Add calls sets the order of GetFields,
        /// GetSNMPFields and SyncData.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prepended to most SNMP channel names. PAMState, LowPowerLevel, AdapEn and AdapLevel
            // use the bare display name.
            string instanceprefix = "Downlink ";
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField cfield = null;
            SNMPChannel.SNMPField snmpchannel = null;
            SNMPChannel.SNMPField snmpchannelini = null;
            SNMPChannel.SNMPField snmpchannelfac = null;
            var prettytag = string.Empty;

            // A single SNMPConfig, read from the constructor parameters, is shared by every
            // channel created below.
            snmpconfig = SNMPConfig.GetConfig(actparameters);



            //RF State
            CommandFieldConfig config = new CommandFieldConfig().SetDisplayName("RF State").SetFieldValueConverter(BRDFBaseParameters.InOnOffErrorConverter).SetFieldAlarmConverter(BRDFBaseParameters.OnOffAlarmConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.7.0";
            // The same rewrite runs on every template tag, so one old/new pair moves all OIDs of
            // the block together.
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            // The byte argument is 4 for the read-only fields and for some settings. It is passed
            // to SNMPField unchanged.
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _rfState = new SNMPCommandField(cfield, snmpchannel);
            // Added through the property right after the backing field is assigned, so the list
            // holds the same object the property returns.
            _fieldlist.Add(RFState);



            //OverdriveState
            config = new CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(BRDFBaseParameters.InOverdriveConverter).SetFieldAlarmConverter(BRDFBaseParameters.OverdriveAlarmConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.9.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _overdrivestate = new SNMPCommandField(cfield, snmpchannel);
            _fieldlist.Add(OverdriveState);

            //OverdriveLevel OverdriveProtectionLevelDownLink
            config = new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB").SetFieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.17.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _overdriveLevel = new SNMPCommandField(cfield, snmpchannel);
            _fieldlist.Add(OverdriveLevel);

            //Temperature
            config = new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C").SetFieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.30.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _temperature = new SNMPCommandField(cfield, snmpchannel);
            _fieldlist.Add(Temperature);

            //ReturnLoss
            config = new CommandFieldConfig().SetDisplayName("Return Loss").SetUnit("dB").SetFieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            // The field labelled "Return Loss" is stored in _returnLossMonitor and exposed as
            // ReturnLossMonitor. The _returnLoss field holds the alarm-level setting built further
            // down.
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.23.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _returnLossMonitor = new SNMPCommandField(cfield, snmpchannel);
            _fieldlist.Add(ReturnLossMonitor);

            //ForwardPower
            config = new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm").SetFieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.10.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _forwardpower = new SNMPCommandField(cfield, snmpchannel);
            _fieldlist.Add(ForwardPower);

            //PAMCurrent
            config = new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A").SetFieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.11.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _pamcurrent = new SNMPCommandField(cfield, snmpchannel);
            _fieldlist.Add(PamCurrent);

            //ModuleCurrent
            config = new CommandFieldConfig().SetDisplayName("Current").SetUnit("A").SetFieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            // Uses the same template tag as PAM Current above, so both fields read the same OID.
            // Unlike every other field here, it is not added to _fieldlist.
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.11.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _moduleCurrent = new SNMPCommandField(cfield, snmpchannel);

            //ALC Regulation Voltage
            config = new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V").SetFieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.8.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _alcregvolt = new SNMPCommandField(cfield, snmpchannel);
            _fieldlist.Add(ALCRegVolt);

            //ReflectedPower
            config = new CommandFieldConfig().SetDisplayName("Reflected Power").SetUnit("V");
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.20.0";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _reflectedPower = new SNMPCommandField(cfield, snmpchannel);
            _fieldlist.Add(ReflectedPower);

            //PAMState
            config = new CommandFieldConfig().SetDisplayName("PAM State");
            cfield = new CommandField(config, _deviceparameters, "---");
            // The display-state field is created from the same config as PAMState, so it carries
            // the name "PAM State" but no SNMP channel.
            _pamDisplayState = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.4.1.5.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            // The channel name has no instance prefix here, unlike the fields above it.
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, cfield.DisplayName);
            // The InOnOffErrorConverter is passed to the SNMPCommandField constructor with
            // explicit null ini and fac channels, not set on the config as for RF State.
            _pamState = new SNMPCommandField(cfield, snmpchannel, null, null, BRDFBaseParameters.InOnOffErrorConverter);
            _fieldlist.Add(PAMState);

            //Gain
            config = new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN");
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.2.1.2.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.2.1.3.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelini = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.2.1.4.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelfac = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            // Gain and the other three-channel fields contribute all three SNMP objects to
            // GetSNMPFields, but only the main object to GetFieldConfig.
            _gain = new SNMPCommandField(cfield, snmpchannel, snmpchannelini, snmpchannelfac);
            _fieldlist.Add(Gain);

            //ALC Level
            config = new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCDOWN").SetFieldValueConverter(BRDFBaseParameters.TruncConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.1.1.2.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.1.1.3.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelini = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.1.1.4.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelfac = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, instanceprefix + cfield.DisplayName);
            _alc = new SNMPCommandField(cfield, snmpchannel, snmpchannelini, snmpchannelfac);
            _fieldlist.Add(ALC);

            //OverDrive Protection
            config = new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP").SetFieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter).SetSendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter);
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.3.1.2.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.3.1.3.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelini = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.3.1.4.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelfac = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            _overdriveprot = new SNMPCommandField(cfield, snmpchannel, snmpchannelini, snmpchannelfac);
            _fieldlist.Add(OverdriveProt);

            //ReturnLossAlarm
            config = new CommandFieldConfig().SetDisplayName("Ret. Loss Alarm Lvl").SetID("RLOSS").SetUnit("dBm");
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.22.1.2.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.22.1.3.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelini = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.22.1.4.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelfac = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            _returnLoss = new SNMPCommandField(cfield, snmpchannel, snmpchannelini, snmpchannelfac);
            _fieldlist.Add(ReturnLoss);

            //LowPowerAlarm
            config = new CommandFieldConfig().SetDisplayName("Low Power Alarm").SetID("LPOWL").SetUnit("dBm");
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.35.1.2.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.35.1.3.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelini = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.35.1.4.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelfac = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, instanceprefix + cfield.DisplayName);
            _lowPowerEn = new SNMPCommandField(cfield, snmpchannel, snmpchannelini, snmpchannelfac);
            _fieldlist.Add(LowPowerEn);

            //LowPowerLevel
            config = new CommandFieldConfig().SetDisplayName("Low Power Lvl").SetFieldValueConverter(BRDFBaseParameters.TruncConverter).SetID("LPOWL").SetUnit("dBm");
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.35.1.5.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, cfield.DisplayName);
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.35.1.6.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelini = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, cfield.DisplayName);
            prettytag = ".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.35.1.7.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelfac = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, cfield.DisplayName);
            _lowPowerLevel = new SNMPCommandField(cfield, snmpchannel, snmpchannelini, snmpchannelfac);
            _fieldlist.Add(LowPowerLevel);

            //AdapGain
            config = new CommandFieldConfig().SetDisplayName("Adap. Gain ").SetFieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter).SetSendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter).SetID("ADAPGAINEN");
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.25.1.2.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.25.1.3.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelini = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.25.1.4.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelfac = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, cfield.DisplayName);
            _adapen = new SNMPCommandField(cfield, snmpchannel, snmpchannelini, snmpchannelfac);
            _fieldlist.Add(AdapEn);

            //AdapGainLevel
            config = new CommandFieldConfig().SetDisplayName("Adap. Gain Lvl").SetFieldValueConverter(BRDFBaseParameters.TruncConverter).SetID("ADAPGAINLEVEL").SetUnit("dBm");
            cfield = new CommandField(config, _deviceparameters, "---");
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.25.1.5.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannel = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.25.1.6.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelini = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, cfield.DisplayName);
            prettytag = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.25.1.7.1";
            prettytag = ReplaceOid(prettytag, _oldOidPart, _newOidPart);
            snmpchannelfac = new SNMPChannel.SNMPField(HelperClass.GenerateOid(prettytag, _oidPreTag, _rfIndex, _slaveIndex), (byte)4, snmpconfig, cfield.DisplayName);
            _adaplevel = new SNMPCommandField(cfield, snmpchannel, snmpchannelini, snmpchannelfac);
            _fieldlist.Add(AdapLevel);

        }

        /// <summary>
        /// alarmlist is indexed by fixed positions. For _moduleIndex 1 the positions are 10, 3, 6
        /// and 7; for any other value they are 21, 14, 17 and 18, each 11 higher. A list shorter
        /// than 11 entries (module 1) or 22 entries (other modules) throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            int alarmid;

            // Example: with _moduleIndex 2, alarmid is 21, so alarmlist[21] true sets Temperature
            // to High and false sets it to OK.
            alarmid = _moduleIndex == 1 ? 10 : 21;
            Temperature.FieldObject.SetAlarmLevel(alarmlist[alarmid] ? (byte)eAlarmLevel.High : (byte)eAlarmLevel.OK);

            alarmid = _moduleIndex == 1 ? 3 : 14;
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[alarmid] == true ? (byte)eAlarmLevel.High : (byte)eAlarmLevel.OK);

            alarmid = _moduleIndex == 1 ? 6 : 17;
            ForwardPower.FieldObject.SetAlarmLevel(alarmlist[alarmid] == true ? (byte)eAlarmLevel.High : (byte)eAlarmLevel.OK);

            alarmid = _moduleIndex == 1 ? 7 : 18;
            // Position 7/18 is also read as the reflected-power flag in HandlePamState, so one
            // flag alarms this field and shows "VSWR" as the PAM state.
            ReturnLossMonitor.FieldObject.SetAlarmLevel(alarmlist[alarmid] == true ? (byte)eAlarmLevel.High : (byte)eAlarmLevel.OK);

            // Runs last so the PAM display state uses the same alarmlist as the field alarm levels
            // above.
            HandlePamState(alarmlist);
        }

        /// <summary>
        /// Combines three alarm-list flags with the current PAMState text into one display text and
        /// alarm level. Positions are 7, 5 and 8 for module 1, and 18, 16 and 19 otherwise.
        /// </summary>
        protected void HandlePamState(List<bool> alarmlist)
        {
            int alarmid;
            alarmid = _moduleIndex == 1 ? 7 : 18;
            bool reflectedpower = alarmlist[alarmid];

            alarmid = _moduleIndex == 1 ? 5 : 16;
            bool overpower = alarmlist[alarmid];

            // Upper-cases the text before searching, so "Off" and "OFF" both count. Any text
            // containing "OFF", not only an exact match, sets pamoff.
            bool pamoff = PAMState.FieldObject.MomText.ToUpper().Contains("OFF");

            alarmid = _moduleIndex == 1 ? 8 : 19;
            bool pamerr = alarmlist[alarmid];


            // The error flag is not part of the alarm level. For example, pamerr true with the
            // other three flags false shows "ERROR" with alarm level OK.
            bool pamalarm = reflectedpower || overpower || pamoff;

            // The checks run in order and later ones overwrite earlier ones, so precedence is
            // VSWR, then OVERPOWER, then ERROR, then OFF, then OK. For example, pamoff and
            // overpower both true gives "OVERPOWER" with alarm level High.
            string pamdisplaystate = "OK";
            if (pamoff)
            {
                pamdisplaystate = "OFF";
            }
            if (pamerr)
            {
                pamdisplaystate = "ERROR";
            }
            if (overpower)
            {
                pamdisplaystate = "OVERPOWER";
            }

            if (reflectedpower)
            {
                pamdisplaystate = "VSWR";
            }

            // Written straight to the plain CommandField. No converter or SNMP write is involved.
            PamDisplayState.MomText = pamdisplaystate;
            PamDisplayState.SetAlarmLevel(pamalarm ? (byte)eAlarmLevel.High : (byte)eAlarmLevel.OK);
        }



        /// <summary>
        /// Checks every field in _fieldlist and reports an error if any has a nonzero IsAlarm.
        /// _moduleCurrent and _pamDisplayState are not in the list, so their alarms do not count.
        /// </summary>
        public override bool IsBlockError()
        {
            bool error = false;
            foreach (var field in _fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0)
                {
                    error = true;
                }
            }

            // ISModuleDisabled returns false in this class, so the result is just whether any
            // listed field alarms.
            return error && !ISModuleDisabled();
        }

        /// <summary>
        /// Only Gain, ALC and OverdriveProt are checked, which are the same three settings
        /// SetAdaptiveGain locks. The comparison itself is left to ValidatParameters with the given
        /// checkMode.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            List<SNMPCommandField> parameterlist = new List<SNMPCommandField>();

            parameterlist.Add(Gain);
            parameterlist.Add(ALC);
            parameterlist.Add(OverdriveProt);

            return ValidatParameters(parameterlist, checkMode);
        }

        /// <summary>
        /// Returns false in every case. IsBlockError depends on this to report field alarms.
        /// </summary>
        public bool ISModuleDisabled()
        {
            return false;
        }

        /// <summary>
        /// true locks Gain, ALC and OverdriveProt against editing, and false unlocks them. The
        /// adaptive-gain fields and the low-power fields are left unchanged.
        /// </summary>
        public void SetAdaptiveGain(bool adapstate)
        {
            if (adapstate)
            {
                Gain.FieldObject.IsEnabled = false;
                ALC.FieldObject.IsEnabled = false;
                OverdriveProt.FieldObject.IsEnabled = false;
            }
            else
            {
                Gain.FieldObject.IsEnabled = true;
                ALC.FieldObject.IsEnabled = true;
                OverdriveProt.FieldObject.IsEnabled = true;
            }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its main SNMP object, followed by its ini and fac objects when
        /// they are not null. A three-channel field such as Gain adds three entries, and PAMState
        /// adds one.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> allfields = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                allfields.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null)
                {
                    allfields.Add(scf.SNMPObjectIni);
                }
                if (scf.SNMPObjectFac != null)
                {
                    allfields.Add(scf.SNMPObjectFac);
                }
            }
            return allfields;
        }

        /// <summary>
        /// Asks each field to sync with the same autorefresh and forcerefresh flags, in FieldList
        /// order, and returns true after the loop.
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
        /// Returns main SNMP objects only, never ini or fac ones.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> allfields = new List<object>();
            // With onlyconfig true, returns the seven settings: Gain, ALC, OverdriveProt, both
            // adaptive-gain fields and both low-power fields.
            if (onlyconfig)
            {
                allfields.Add(Gain.SNMPObject);
                allfields.Add(ALC.SNMPObject);
                allfields.Add(OverdriveProt.SNMPObject);

                allfields.Add(AdapEn.SNMPObject);
                allfields.Add(AdapLevel.SNMPObject);

                allfields.Add(LowPowerEn.SNMPObject);
                allfields.Add(LowPowerLevel.SNMPObject);
            }
            else
            {
                // With onlyconfig false, returns five readings, including the hidden
                // ModuleCurrent, followed by Gain, ALC and OverdriveProt. The adaptive-gain and
                // low-power fields are left out.
                allfields.Add(OverdriveState.SNMPObject);
                allfields.Add(ForwardPower.SNMPObject);
                allfields.Add(ModuleCurrent.SNMPObject);

                allfields.Add(ReflectedPower.SNMPObject);
                allfields.Add(ALCRegVolt.SNMPObject);

                allfields.Add(Gain.SNMPObject);
                allfields.Add(ALC.SNMPObject);
                allfields.Add(OverdriveProt.SNMPObject);
            }

            return allfields;
        }
    }
}
