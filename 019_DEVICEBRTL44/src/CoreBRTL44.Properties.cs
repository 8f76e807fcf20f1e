using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.Views;
using CommonDeviceModules.UserManagement;
using CommonHelpers;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using DEVICE_BRTL44.BRTL44.Views;
using DEVICE_BRTL44.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;

namespace DEVICE_BRTL44
{
    public partial class CoreBRTL44
    {
        /// <summary>
        /// Maps a tab index to a band index of at least 9. Index 0 on DKF channel 10 goes straight
        /// to 11. Any other index is shifted up by one and raised to 9 if lower, so 0 becomes 9, 7
        /// becomes 9, 8 becomes 9 and 10 becomes 11.
        /// </summary>
        private int ValidateBandIndex(int dkfChannelNumber, int index)
        {
            if (index == 0 && dkfChannelNumber == 10) // Spectrum analyzer screen
                return 11; // Filter Screen
            else index++;

            if (index > 8) return index;
            else return 9;
        }

        public FilterData FilterManager { get { return _filtermanager; } }
        public SnmpCommunities CommunitySettings { get { return _communitySettings; } }
        public ExternalAlarms ExtAlarms { get { return _extalarms; } }
        public UserManagementData UserManager { get { return _usermanager; } }
        public DeviceCommands DevCommands { get { return _devcommands; } }
        public DeviceNetworkSettings NetworkSettings { get { return _networksettings; } }
        public DeviceSNMPSettings SNMPSettings { get { return _snmpsettings; } }
        public GeneralProperties GenProps { get { return _genprops; } }
        public CenterProperties CenterProp { get { return _centerprop; } }
        public DeviceCapabilities DevCapabilities { get { return _devcapabilities; } }
        public CenterAlarms CenterAlarm { get { return _centeralarm; } }
        public LSawModuleData LModule { get { return _lmodule; } }
        public HSawModuleData HModule { get { return _hmodule; } }
        public FactoryData FactorySettings { get { return _factorysettings; } }
        public ViewModels.FactoryView FactoryParameters { get; private set; } = null;
        public PowerManager PowerMan { get { return _powerman; } }
        public DKFData DigitKF { get { return _digitKF; } }
        public ParamComboBoxViewModel ParamComboBoxVM { get { return _paramComboBoxVM; } }
        public DKFModeView ModeView { get { return _modeview; } }
        public BandChannelLimitView LimitViewFactory { get { return _limitViewFactory; } }
        public ISOLManager ISOLHandler { get { return _isolhandler; } }
        public SpecAnalManager SpecAnalHandler { get { return _specanalhandler; } }
        public ErrorLogView ErrorLogInfo { get { return _errorLogInfo; } }
        public ErrorLog ErrorLogData { get { return _errorLogData; } }
        public ChannelView BandView { get { return _bandview; } }
        public ChannelView Channel1View { get { return _channel1view; } }
        public ChannelView Channel2View { get { return _channel2view; } }
        public ChannelView Channel3View { get { return _channel3view; } }
        public ChannelView Channel4View { get { return _channel4view; } }
        public ChannelView Channel5View { get { return _channel5view; } }
        public ChannelView Channel6View { get { return _channel6view; } }
        public ChannelView Channel7View { get { return _channel7view; } }
        public ChannelView Channel8View { get { return _channel8view; } }
        public ChannelView Channel9View { get { return _channel9view; } }
        public ChannelView Channel10View { get { return _channel10view; } }
        public ChannelView Channel11View { get { return _channel11view; } }
        public ChannelView Channel12View { get { return _channel12view; } }
        public ChannelView Channel13View { get { return _channel13view; } }
        public ChannelView Channel14View { get { return _channel14view; } }
        public ChannelView Channel15View { get { return _channel15view; } }
        public ChannelView Channel16View { get { return _channel16view; } }
        /// <summary>
        /// Unknown names default to shown. Capability-gated names are also shown when
        /// DevCapabilities is null.
        /// </summary>
        protected bool ErrorLogParameterSupported(string parameterName)
        {
            bool isBRTL47 = (_deviceparameters is BRTL47Parameters);
            switch (parameterName) {
                case "External Alarm 1": return DevCapabilities?.IsFunctionAvailable((int)Functionality.ExternalAlarms) ?? true;
                case "External Alarm 2": return DevCapabilities?.IsFunctionAvailable((int)Functionality.ExternalAlarms) ?? true;
                case "External Alarm 3": return DevCapabilities?.IsFunctionAvailable((int)Functionality.ExternalAlarms) ?? true;
                case "External Alarm 4": return DevCapabilities?.IsFunctionAvailable((int)Functionality.ExternalAlarms) ?? true;
                case "Tamper": return DevCapabilities?.IsFunctionAvailable((int)Functionality.Tamper) ?? true;
                case "Fan Error": return DevCapabilities?.IsFunctionAvailable((int)Functionality.FanSupport) ?? true;
                case "Modem": return DevCapabilities?.IsFunctionAvailable((int)Functionality.ModemSupport) ?? true;
                case "Low Battery Voltage": return DevCapabilities?.IsFunctionAvailable((int)Functionality.PowerManager) ?? true;
                case "Low Main Supply Voltage": return DevCapabilities?.IsFunctionAvailable((int)Functionality.PowerManager) ?? true;
                case "Supply Voltage (B)": return DevCapabilities?.IsFunctionAvailable((int)Functionality.SupplyVoltageMonitor) ?? true;
                // These three entries are hidden only on BRTL47.
                case "Downlink Low Power": return !isBRTL47;
                case "Uplink Overdrive (over 30 min)": return !isBRTL47;
                case "Downlink Overdrive (over 30 min)": return !isBRTL47;
            }
            return true;
        }

        /// <summary>
        /// Only "Channel" and "Band" select fields, and any other tag does nothing. Nothing is set
        /// during the first cycle. A field is set only when its current text differs from the
        /// payload, so repeated calls with the same value set nothing again.
        /// </summary>
        public void ValdiateSelectDKFLimit(String payload, String typetag)
        {
            List<CommandField> fieldList = new List<CommandField>();
            if (typetag == "Channel")
            {
                fieldList.Add(FactorySettings.SDRUpLimitedChannels.FieldObject);
                fieldList.Add(FactorySettings.SDRDownLimitedChannels.FieldObject);
            }
            else if (typetag == "Band")
            {
                fieldList.Add(FactorySettings.SDRUpLimitedBands.FieldObject);
                fieldList.Add(FactorySettings.SDRDownLimitedBands.FieldObject);
            }
            foreach (CommandField field in fieldList)
            {
                if (!_firstcycle)
                {
                    if (fieldList != null && field.MomText.Equals(payload) == false)
                    {
                        field.SetCommandValue(payload);
                    }
                }
            }
        }

        /// <summary>
        /// FillApplyButtonList must have run first. Every FieldObject must be a NormalNotify, or
        /// the cast throws. Each call adds another subscription, so calling this twice makes one
        /// change run the handler twice.
        /// </summary>
        private void RegisterToPropChanged()
        {
            _applyButtonList.ForEach(x => ((NormalNotify)x.FieldObject).PropertyChanged += FieldObject_PropertyChanged);
        }

        /// <summary>
        /// Reacts to any property name containing "CmdOn" on an apply-list field. The set runs on a
        /// pool thread through Task.Run. The page time, the extra-cycle flag and the _waitfor
        /// signal follow only after it finishes, so the cycle that is woken starts after the write.
        /// </summary>
        private async void FieldObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Contains("CmdOn"))
            {
                List<SNMPCommandField> setList = GetSetList();
                // With nothing queued, there is no write, no timestamp and no extra cycle.
                if (setList != null && setList.Count > 0)
                {
                    await Task.Run(() => SetFields(setList, this.ActTargetIP));

                    RefreshPageTime(TabSelect.MomText);
                    this.MakeAnotherCycle = true;
                    _waitfor.Set();
                }
            }
        }

        /// <summary>
        /// Lists the fields whose "CmdOn" change triggers an immediate write. The list is rebuilt
        /// on each call. All referenced setting objects, GPRSModemInfo and ModemInfo must already
        /// exist.
        /// </summary>
        private void FillApplyButtonList()
        {
            _applyButtonList = new List<SNMPCommandField>();

            _applyButtonList.Add(CenterAlarm.DKFDownDryMask);
            _applyButtonList.Add(CenterAlarm.CenterAlarmDryMask);
            _applyButtonList.Add(CenterAlarm.CenterAlarmTrapMask);
            _applyButtonList.Add(NetworkSettings.DefaultIP);
            _applyButtonList.Add(NetworkSettings.DeviceMAC);
            _applyButtonList.Add(NetworkSettings.Gateway);
            _applyButtonList.Add(ExtAlarms.Ext1Name);
            _applyButtonList.Add(ExtAlarms.Ext2Name);
            _applyButtonList.Add(ExtAlarms.Ext3Name);
            _applyButtonList.Add(ExtAlarms.Ext4Name);
            _applyButtonList.Add(SNMPSettings.Row1.TrapTarget);
            _applyButtonList.Add(SNMPSettings.Row2.TrapTarget);
            _applyButtonList.Add(SNMPSettings.Row3.TrapTarget);
            _applyButtonList.Add(SNMPSettings.Row4.TrapTarget);
            _applyButtonList.Add(SNMPSettings.Row5.TrapTarget);
            _applyButtonList.Add(SNMPSettings.Row1.TrapCommunity);
            _applyButtonList.Add(SNMPSettings.Row2.TrapCommunity);
            _applyButtonList.Add(SNMPSettings.Row3.TrapCommunity);
            _applyButtonList.Add(SNMPSettings.Row4.TrapCommunity);
            _applyButtonList.Add(SNMPSettings.Row5.TrapCommunity);
            _applyButtonList.Add(this.GPRSModemInfo.GprsIpAddress);
            _applyButtonList.Add(this.GPRSModemInfo.GprsPort);
            _applyButtonList.Add(this.GPRSModemInfo.GprsAPN);
            _applyButtonList.Add(this.ModemInfo.SmsPhoneNumber);
        }
        /// <summary>
        /// The page id comes from tab text, and non-numeric text leaves all times unchanged. Pages
        /// 2 and 0 are stamped on every refresh when they are keys, even if the current page id is
        /// not one. The time uses the default format of the current culture.
        /// </summary>
        private void RefreshPageTime(string pageIDstring)
        {
            int pageID;

            if (int.TryParse(pageIDstring, out pageID))
            {
                String tString = DateTime.Now.ToString();
                // The displayed refresh time changes only when the page id is a key.
                if (this.PageRefreshTime.ContainsKey(pageID))
                {
                    this.PageRefreshTime[pageID] = tString;
                    this.CurrentPageRefreshTime.MomText = tString;
                    this.CurrentPageRefreshTime.IsEnabled = false;
                }

                if (this.PageRefreshTime.ContainsKey(2))
                {
                    this.PageRefreshTime[2] = tString;
                }

                if (this.PageRefreshTime.ContainsKey(0))
                {
                    this.PageRefreshTime[0] = tString;
                }

            }
        }
        private void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
        }
        /// <summary>
        /// Reads every SNMP object of the given fields, plus the device type, in batches of up to
        /// seven. Returns false only for a null or empty list. Otherwise it returns true whatever
        /// the reads report.
        /// </summary>
        protected bool ReadCustomList(List<SNMPCommandField> fieldList)
        {
            // Batch size. For 15 objects the batches are 7, 7 and 1.
            int listLen = 7;
            if (fieldList != null && fieldList.Count > 0)
            {
                this._errorLogInfo.ProgressMax = fieldList.Count;
                List<object> snmpObjectList = new List<object>();
                // Each field contributes its main object, then its Ini and Fac objects when
                // present. Two fields with both give 6 objects, and 7 once the device type is
                // appended.
                foreach (SNMPCommandField item in fieldList)
                {
                    snmpObjectList.Add(item.SNMPObject);
                    if (item.SNMPObjectIni != null)
                        snmpObjectList.Add(item.SNMPObjectIni);
                    if (item.SNMPObjectFac != null)
                        snmpObjectList.Add(item.SNMPObjectFac);
                }
                snmpObjectList.Add(this.GenProps.DeviceType.SNMPObject);
                this._errorLogInfo.ProgressMax += 1;
                bool retval = true;
                int i = 0;
                List<List<object>> failuresList = new List<List<object>>();
                List<List<object>> jobList = new List<List<object>>();
                List<object> act = new List<object>();
                foreach (object item in snmpObjectList)
                {
                    // A batch is closed when its seventh item is added. A shorter tail is added
                    // after the loop.
                    if (act.Count < (listLen - 1)) act.Add(item);
                    else
                    {
                        act.Add(item);
                        jobList.Add(act);
                        act = new List<object>();
                    }
                }
                if (act.Count > 0) jobList.Add(act);
                foreach (List<object> job in jobList)
                {
                    i++;
                    // With no connection the batch counts as failed, and the retry below is
                    // skipped as well.
                    if (this._actconnection?.Read(job, out var result) == true)
                    {
                        this._errorLogInfo.Progress += job.Count;
                    }
                    else
                    {
                        failuresList.Add(job);
                    }
                }
                // Each failed batch is retried once. The outcome is ignored and progress still
                // advances by the batch size, so progress covers every object attempted.
                foreach (var item in failuresList)
                {
                    this._actconnection?.Read(item, out var result);
                    this._errorLogInfo.Progress += item.Count;
                }
                return retval;
            }
            return false;

        }

        /// <summary>
        /// Sets which alarm rows are supported. The capability-driven rows come first and the
        /// per-model blocks after them, so a model block that touches an alarm decides its final
        /// flag. Some models appear in several blocks, such as BRTM47, and the order of the if
        /// statements decides their result. DevCapabilities must be non-null here because it is
        /// dereferenced directly.
        /// </summary>
        protected void HandleAlarmList()
        {
            // Channel-number visibility depends only on the FreqCode text.
            bool isChannelNumbersSupported = CommonHelpers.HelperClass.IsChannelNumbersSupported(this.GenProps.FreqCode.FieldObject.MomText);
            this.ViewStates.ChannelNumbersEnabled.ControlVisible = isChannelNumbersSupported ? Visibility.Visible : Visibility.Collapsed;
            bool isPowerManager = DevCapabilities.IsFunctionAvailable((int)Functionality.PowerManager);
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.POWER_BATTERY_LOW_ALARM || x.AlarmIndex == (int)CenterAlarms.AlarmType.POWER_MAIN_LOW_ALARM).ToList().ForEach(x=> x.IsSupported = isPowerManager);
            bool isTamper = DevCapabilities.IsFunctionAvailable((int)Functionality.Tamper);
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.TAMPER_ALARM).ToList().ForEach(x => x.IsSupported = isTamper);
            bool isFan = DevCapabilities.IsFunctionAvailable((int)Functionality.FanSupport);
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.FAN_ERROR).ToList().ForEach(x => x.IsSupported = isFan);
            bool isExtAlarm = DevCapabilities.IsFunctionAvailable((int)Functionality.ExternalAlarms);
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.EXT_ALARM1 || x.AlarmIndex == (int)CenterAlarms.AlarmType.EXT_ALARM2 || x.AlarmIndex == (int)CenterAlarms.AlarmType.EXT_ALARM3 || x.AlarmIndex == (int)CenterAlarms.AlarmType.EXT_ALARM4).ToList().ForEach(x => x.IsSupported = isExtAlarm);
            bool isModem = DevCapabilities.IsFunctionAvailable((int)Functionality.ModemSupport);
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.MODEM_ERROR).ToList().ForEach(x => x.IsSupported = isModem);
            bool isErrorLog = DevCapabilities.IsFunctionAvailable((int)Functionality.ErrorLog);
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.ACTIVE_ALARM).ToList().ForEach(x => x.IsSupported = isErrorLog);
            // NO4RF and NO3RF never get trap or dry output on any model. Only their IsSupported
            // flag varies below.
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.NO4RF_ALARM || x.AlarmIndex == (int)CenterAlarms.AlarmType.NO3RF_ALARM).ToList().ForEach(x => { x.TrapSupported = false; x.DrySupported = false; });
            if (_deviceparameters is BRTL47Parameters)
            {
                this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.LDSC_DL_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.LDSC_DL_CURR_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.ALC_UP_OV_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.ALC_DL_OV_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.NO4RF_ALARM
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.NO3RF_ALARM).ToList().ForEach(x => x.IsSupported = true);
                this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.ATPC_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.OSC_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.OPT_DL_LOW_ERROR).ToList().ForEach(x => x.IsSupported = false);
            }
            else if (_deviceparameters is BRTL42Parameters || _deviceparameters is BRTL37Parameters)
            {
            }
            else
            {
                // Reached for every model except BRTL47, BRTL42 and BRTL37. BRTL42 and BRTL37 keep
                // these two alarms as they were, through the empty branch above.
                this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.LDSC_DL_CURR_ERROR
                || x.AlarmIndex == (int)CenterAlarms.AlarmType.ALC_DL_OV_ERROR).ToList().ForEach(x => x.IsSupported = false);
            }
            // Runs after the model chain above, so on BRTM47 NO4RF and NO3RF always end up
            // unsupported.
            if (_deviceparameters is BRTM47Parameters)
            {
                this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.NO4RF_ALARM
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.NO3RF_ALARM).ToList().ForEach(x => x.IsSupported = false);
            }
            if ((_deviceparameters is BRTL42Parameters)
                || (_deviceparameters is BRTL35Parameters)
                || (_deviceparameters is BRTM32Parameters)
                || (_deviceparameters is BRTM38Parameters)
                || (_deviceparameters is BRTL37Parameters)
                || (_deviceparameters is BRTM37Parameters)
                || (_deviceparameters is BRTM47Parameters)
                || (_deviceparameters is BRTM36Parameters))
            {
                this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.ALC_UP_OV_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.LDSC_DL_ERROR).ToList().ForEach(x => x.IsSupported = false);
            }
            if ((_deviceparameters is BRTS34Parameters)
                || (_deviceparameters is BRTM32Parameters)
                || (_deviceparameters is BRTM38Parameters)
                || (_deviceparameters is BRTL37Parameters)
                || (_deviceparameters is BRTM37Parameters)
                || (_deviceparameters is BRTM39Parameters)
                || (_deviceparameters is BRTM36Parameters)
                || (_deviceparameters is BRTM47Parameters))
            {
                // Hides the fan-installed option on these models whatever the FanSupport
                // capability reports.
                this.ExtAlarms.FanInstalled.FieldObject.ControlVisible = Visibility.Collapsed;
            }
            if (_deviceparameters is BRTS34Parameters)
            {
                this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.ALC_UP_OV_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.LDSC_DL_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.OSC_ERROR).ToList().ForEach(x => x.IsSupported = false);
                // These indices come from DKFDownAlarmType, not AlarmType, and apply to the DKF
                // downlink mask only.
                this.CenterAlarm.DKFDownMask.Where(x => x.AlarmIndex == (int)CenterAlarms.DKFDownAlarmType.NO4RF_ALARM
                    || x.AlarmIndex == (int)CenterAlarms.DKFDownAlarmType.NO3RF_ALARM
                    || x.AlarmIndex == (int)CenterAlarms.DKFDownAlarmType.LDSC_UL_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.DKFDownAlarmType.ALC_DL_ACTIVE).ToList().ForEach(x => x.IsSupported = false);
            }
            if ((_deviceparameters is BRTM39Parameters) || (_deviceparameters is BRTL34Parameters))
            {
                this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmType.ALC_UP_OV_ERROR
                    || x.AlarmIndex == (int)CenterAlarms.AlarmType.LDSC_DL_ERROR).ToList().ForEach(x => x.IsSupported = false);
            }
        }

        /// <summary>
        /// Which feature id controls the composite downlink low-power controls depends on whether
        /// the uplink DKF type is "BUFI12".
        /// </summary>
        private void HandleDeviceCapabilities()
        {
            bool isLowPowerDlComposite = DigitKF.UpLink.TypeDKF.FieldObject.MomText == "BUFI12";
            bool isCompositeLwpwDlSupported = false;
            if (isLowPowerDlComposite)
            {
                isCompositeLwpwDlSupported = this._deviceparameters.IsFeatureSupported(1012);
            }
            else
            {
                isCompositeLwpwDlSupported = this._deviceparameters.IsFeatureSupported(1011);
            }
            this.CenterProp.CompositeDownlinkLowPower.FieldObject.ControlVisible = isCompositeLwpwDlSupported ? Visibility.Visible : Visibility.Collapsed;
            this.CenterProp.CompositeDownlinkLowPowerEnable.FieldObject.ControlVisible = isCompositeLwpwDlSupported ? Visibility.Visible : Visibility.Collapsed;
            this.CenterProp.CompDownlinkLowPowerAlarm.ControlVisible = isCompositeLwpwDlSupported ? Visibility.Visible : Visibility.Collapsed;            
            // With this feature, the sensitivity is split into UL and DL. The label names UL and
            // the DL field is enabled. Without it, one shared label is used and the DL field is
            // disabled.
            if (this._deviceparameters.IsFeatureSupported(2001))
            {
                this.FactorySettings.SensorSensitivity.FieldObject.DisplayName = "Sensor UL Sensitivity";
                this.FactorySettings.SensorDLSensitivity.FieldObject.IsEnabled = true;
            }
            else
            {
                this.FactorySettings.SensorSensitivity.FieldObject.DisplayName = "Sensor Sensitivity";
                this.FactorySettings.SensorDLSensitivity.FieldObject.IsEnabled = false;
            }
            if (this._deviceparameters.IsFeatureSupported(2000))
            {
                this.FactorySettings.SensorZeroCurrentOffset.FieldObject.DisplayName = "Sensor UL Zero Current Offset";
                this.FactorySettings.SensorDLZeroCurrentOffset.FieldObject.IsEnabled = true;
            }
            else
            {
                this.FactorySettings.SensorZeroCurrentOffset.FieldObject.DisplayName = "Sensor Zero Current Offset";
                this.FactorySettings.SensorDLZeroCurrentOffset.FieldObject.IsEnabled = false;
            }            
            bool challevelOption = DevCapabilities.IsFunctionAvailable((int)Functionality.SpectrumData);
            bool bandlevelOption = DevCapabilities.IsFunctionAvailable((int)Functionality.BandData);
            // Band-level data requires channel-level data, so MuteSpeed shows only when both are
            // available.
            if (!challevelOption) bandlevelOption = false;
            bool isReturnLossMonitor=this._deviceparameters.IsFeatureSupported(1013);
            this.CenterProp.ReturnLosslevel.FieldObject.ControlVisible = isReturnLossMonitor ? Visibility.Visible : Visibility.Collapsed;
            this.CenterProp.ReturnLossMonitor.FieldObject.ControlVisible = isReturnLossMonitor ? Visibility.Visible : Visibility.Collapsed;
            bool genAlarmAll = DevCapabilities.IsFunctionAvailable((int)Functionality.GenAlarmAll);
            // SetSupportOptions runs before HandleAlarmList, so the per-alarm flags set there are
            // applied afterwards.
            this.CenterAlarm.SetSupportOptions(genAlarmAll, true);
            HandleAlarmList();
            this.LModule.MuteEn.FieldObject.ControlVisible = challevelOption ? Visibility.Visible : Visibility.Collapsed;
            this.LModule.MuteLevel.FieldObject.ControlVisible = challevelOption ? Visibility.Visible : Visibility.Collapsed;
            this.LModule.MuteSpeed.FieldObject.ControlVisible = bandlevelOption ? Visibility.Visible : Visibility.Collapsed;

            bool autoAdaption = DevCapabilities.IsFunctionAvailable((int)Functionality.AutoAdaption);
            this.CenterProp.AdapEn.FieldObject.ControlVisible = autoAdaption ? Visibility.Visible : Visibility.Collapsed;
            this.CenterProp.AdapLevel.FieldObject.ControlVisible = autoAdaption ? Visibility.Visible : Visibility.Collapsed;
            bool adaptSpeed = DevCapabilities.IsFunctionAvailable((int)Functionality.AdaptSpeed);
            this.CenterProp.AdapSpeed.FieldObject.ControlVisible = adaptSpeed ? Visibility.Visible : Visibility.Collapsed;
            bool tamper = DevCapabilities.IsFunctionAvailable((int)Functionality.Tamper);
            this.CenterProp.Tamper.FieldObject.ControlVisible = tamper ? Visibility.Visible : Visibility.Collapsed;

            bool pwManager = DevCapabilities.IsFunctionAvailable((int)Functionality.PowerManager);
            this.ViewStates.PowerManagerState.ControlVisible = pwManager ? Visibility.Visible : Visibility.Collapsed;
            this.CenterProp.PowerManagerState.FieldObject.ControlVisible = pwManager ? Visibility.Visible : Visibility.Collapsed;
            bool fansupport = DevCapabilities.IsFunctionAvailable((int)Functionality.FanSupport);
            this.CenterProp.FanState.FieldObject.ControlVisible = fansupport ? Visibility.Visible : Visibility.Collapsed;

            bool adaptMaxGain = DevCapabilities.IsFunctionAvailable((int)Functionality.AdaptMaxGain);
            this.CenterProp.AdapGainMaxGain.FieldObject.ControlVisible = adaptMaxGain ? Visibility.Visible : Visibility.Collapsed;

            bool isExternalAlarmSettingsAcuallyDoubleExternalAlarms = DevCapabilities.IsFunctionAvailable((int)Functionality.ExternalAlarms);
            this.ViewStates.ExtAlarmSettingsState.ControlVisible = isExternalAlarmSettingsAcuallyDoubleExternalAlarms ? Visibility.Visible : Visibility.Collapsed;

            bool autoshutdown = DevCapabilities.IsFunctionAvailable((int)Functionality.AutoShutdown);
            this.ViewStates.AutoShutdownSettingsState.ControlVisible = autoshutdown ? Visibility.Visible : Visibility.Collapsed;

            bool isModemSupport = DevCapabilities.IsFunctionAvailable((int)Functionality.ModemSupport);
            this.ViewStates.ModemSettingsState.ControlVisible = isModemSupport ? Visibility.Visible : Visibility.Collapsed;
            this.ViewStates.GPRSModemState.ControlVisible = isModemSupport ? Visibility.Visible : Visibility.Collapsed;
            // Shown only in factory mode, independent of the capabilities.
            this.AutoMask.ModuleSHDN.FieldObject.ControlVisible = this._factorymode ? Visibility.Visible : Visibility.Collapsed;

            bool errorLogModule = DevCapabilities.IsFunctionAvailable((int)Functionality.ErrorLog);
            this.ViewStates.ErrorLogState.ControlVisible = errorLogModule ? Visibility.Visible : Visibility.Collapsed;
            bool errorLogOnDemand = DevCapabilities.IsFunctionAvailable((int)Functionality.ErrorLogOnDemand);
            // This is the inverse of the others. The settings are shown only when the unit lacks
            // the on-demand error log.
            this.ErrorLogInfo.SettingsVisible = errorLogOnDemand ? Visibility.Collapsed: Visibility.Visible;
            
            // Both ALC maxima are taken from the hardware version text, so that field must be read
            // before this runs.
            this._deviceparameters.SetValue("ALC", "UP", "MAX", this.GenProps.HardwareVersion.FieldObject.MomText);
            this._deviceparameters.SetValue("ALC", "DOWN", "MAX", this.GenProps.HardwareVersion.FieldObject.MomText);
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int snmpver = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpver);
            }
        }
    }
}
