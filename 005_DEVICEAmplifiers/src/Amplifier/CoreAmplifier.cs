/*
 * Groups one amplifier's SNMP parameter blocks and runs them through a repeating read-and-write
 * cycle, turning user-interface commands into block changes along the way. The constructor builds
 * each block with the same connection parameters and indices, and registers them in _deviceblocks
 * under numeric read ids. DeviceWork is called once per cycle: it writes device command fields,
 * reads every registered block's SNMP fields in one connection call, then syncs and writes each
 * block in a fixed order. ParseCommand changes the state that later cycles read, such as the
 * selected tab and the display index. After the first successful read, each cycle also refreshes
 * the state indicators, feature visibility and alarm support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using DEVICE_Amplifiers.Amplifier.ParameterBlocks;

namespace DEVICE_Amplifiers.Amplifier
{
    /// <summary>
    /// Owns the blocks it creates and exposes them through read-only properties; callers get the
    /// same instances that DeviceWork syncs.
    /// </summary>
    public class CoreAmplifier
    {
        private int _rfIndex;
        private int _slaveIndex;
        private int _ampIndex;
        private bool _isSlaveSubDevice;
        bool _refreshmodeauto;
        bool _refreshnow;
        bool _factorymode;
        private IParam _deviceparameters;
        private const int DEVICESCREEN = 0;
        private const int ALARMSCREEN = 1;
        private const int FACTORYSCREEN = 2;

        private CommandField _accesslevel;
        private bool _makeDocument;
        private bool _factoryMode;
        /// <summary>
        /// Pairs of read id and block. GetReadIDs and GetFieldList use this list to decide which
        /// SNMP fields go into each read, so a block left out of it is never read.
        /// </summary>
        private List<Tuple<int, DevParamBlock>> _deviceblocks;
        private GeneralProperties _genProps;
        private AmpSettings _ampSettingsParam;
        private DeviceCommands _devCommands;
        private AmpMonitoredParameters _ampMonitoredParam;
        private CenterAlarms _centerAlarm;
        /// <summary>
        /// Holds the display index most recently accepted by the CHANGEDIPSLAY command.
        /// </summary>
        private CommandField _displayvalueindex;
        /// <summary>
        /// Holds the selected tab as text. DeviceWork compares it with the screen constants'
        /// ToString() values, so "0", "1" and "2" choose the device, alarm and factory screens.
        /// </summary>
        private CommandField _tabselect;
        private IConnection _actconnection;
        private IPAddress _acttargetip;
        /// <summary>
        /// Stays true until the first successful read in DeviceWork. While it is true, the
        /// block-state and feature handlers are skipped and the alarm mask refresh is forced.
        /// </summary>
        private bool _firstcycle = true;

        /// <summary>
        /// Builds every block with the same connection parameters and indices. The "IP" entry must
        /// be present, because the Dictionary indexer throws KeyNotFoundException when the key is
        /// missing.
        /// </summary>
        public CoreAmplifier(Dictionary<string, string> connectionparameters,
            int rfIndex = 1, int slaveIndex = 1, int ampIndex = 1, bool isSlaveSubDevice = false, IParam deviceparameters = null)
        {
            
            // Every block gets this shifted amp index, not the raw argument. For example, the
            // default ampIndex of 1 becomes 6.
            _ampIndex = ampIndex + 5;
            _refreshmodeauto = true;
            _refreshnow = false;
            _isSlaveSubDevice = isSlaveSubDevice;
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // When the IP text does not parse, TryParse leaves _acttargetip null, and every later
            // read and write in DeviceWork gets that null address.
            System.Net.IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            // When no device parameters are given, a default AmplifierBaseParameters is used here
            // and by the feature checks. The blocks below still receive the deviceparameters
            // argument exactly as it was passed in.
            _deviceparameters = deviceparameters ?? new AmplifierBaseParameters(); ;

            _genProps = new GeneralProperties(connectionparameters, rfIndex, slaveIndex, _ampIndex, deviceparameters);
            _ampMonitoredParam = new AmpMonitoredParameters(connectionparameters, rfIndex, slaveIndex, _ampIndex, deviceparameters);
            // The device parameters decide which CenterAlarms type is built. Either way, the rest
            // of the class sees it only as CenterAlarms.
            _centerAlarm = _deviceparameters.IsFeatureSupported(DeviceFeature.SecondDryContact) ? new CenterAlarmsSecondDryContact(connectionparameters, rfIndex, slaveIndex, _ampIndex, deviceparameters) :
                                                                                      new CenterAlarms(connectionparameters, rfIndex, slaveIndex, _ampIndex, deviceparameters);
            _ampSettingsParam = new AmpSettings(connectionparameters, rfIndex, slaveIndex, _ampIndex, deviceparameters);
            FactoryData = new FactoryParameters(connectionparameters, rfIndex, slaveIndex, _ampIndex, deviceparameters);
            _devCommands = new DeviceCommands(connectionparameters, rfIndex, slaveIndex, _ampIndex, deviceparameters);

            // Read ids do not have to be unique: the monitored and settings blocks both use 10.
            // GetFieldList adds the fields of every block with a matching id.
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(11, _devCommands)); //Device Commands
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _genProps)); //General Parameters
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(10, _ampMonitoredParam)); //Monitored Parameters
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(10, _ampSettingsParam)); //PA Settings
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(3, _centerAlarm)); //Center Alarm Masks
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactoryData)); //Factory Parameters


            // The tab starts on the device screen, so on the first cycles AmpSettingsParam is not
            // auto-refreshed.
            _tabselect = new CommandField("", "", "", "", null);
            _tabselect.MomText = DEVICESCREEN.ToString();

            _accesslevel = new CommandField("", "", "", "", null);
            _displayvalueindex = new CommandField("", "", "", "", null);
            DeviceMainState = new CommandField("", "", "", "", null);
            CenterAlarmsState = new CommandField("", "", "", "", null);

            // Must run after the blocks exist, because DeviceWork reads _factorymode to decide
            // whether FactoryData is synced.
            CheckFactoryMode(connectionparameters);
        }

        #region Fields
        public CommandField AccessLevel { get { return _accesslevel; } }
        public CommandField DeviceMainState { get; protected set; }
        public CommandField CenterAlarmsState { get; protected set; }
        public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }
        public FactoryParameters FactoryData { get; protected set; }
        public GeneralProperties GenProps { get { return _genProps; } }
        public AmpSettings AmpSettingsParam { get { return _ampSettingsParam; } }
        public DeviceCommands DevCommands { get { return _devCommands; } }
        public AmpMonitoredParameters AmpMonitoredParam { get { return _ampMonitoredParam; } }
        public CenterAlarms CenterAlarm { get { return _centerAlarm; } }
        public CommandField DisplayValueIndex { get { return _displayvalueindex; } }
        public CommandField TabSelect { get { return _tabselect; } }
        public IConnection ActConnection { get { return _actconnection; } }
        private IPAddress ActTargetIP { get { return _acttargetip; } }
        #endregion

        #region Properties
        public Dictionary<ParameterState, bool> ModuleState
        {
            get { return null; }
        }
        #endregion
        

        #region Module Methods

        public bool HasAddress(out int rfIndex, out int SlaveIndex)
        {
            rfIndex = _rfIndex;
            SlaveIndex = 0;
            return true;
        }
        /// <summary>
        /// Returns true only for a confirmed restart and for CHANGETAB. Every other command returns
        /// false, even after it has changed state or staged a command value.
        /// </summary>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            switch (command)
            {
                // Asks for confirmation in a modal dialog, so this call blocks the calling thread
                // until the user answers. Any answer except Yes cancels without staging the
                // restart.
                case CommandCode.RESTARTDEVICE:
                    if (MessageBox.Show("RF transmisison will be interrupted for a few seconds while the Amplifier unit restarts." + Environment.NewLine +
                                        " Are you sure you want to proceed?", "Remote Restart", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    {
                        return false;
                    }
                    // Only stores "1" on the restart field object; this method sends nothing over
                    // the connection itself.
                    DevCommands.RestartModule.FieldObject.SetCommandValue("1");
                    return true;
                case CommandCode.CHANGETAB:
                    _tabselect.MomText = commandvalue1;
                    return true;
                // A non-integer value is ignored. A valid one is passed to every block in
                // _deviceblocks before DisplayValueIndex is updated, so all blocks switch to the
                // same index.
                case CommandCode.CHANGEDIPSLAY:
                    int act;
                    if (int.TryParse(commandvalue1, out act))
                    {
                        foreach (var actdevblock in _deviceblocks)
                        {
                            actdevblock.Item2.ChangeDisplayIndex(act);
                        }
                        DisplayValueIndex.SetMomValue(act.ToString(), false, false, true);
                    }
                    return false;
                // bool.TryParse sets its out value to false when parsing fails. So an unparsable
                // value such as "abc" turns automatic refresh off, not on.
                case CommandCode.CHANGEREFRESHMODE:
                    bool tempauto = true;
                    bool.TryParse(commandvalue1, out tempauto);
                    _refreshmodeauto = tempauto;
                    return false;
                case CommandCode.REFRESHNOW:
                    _refreshnow = true;
                    return false;
                // The recall, save and factory-recall commands each store "1" on their DevCommands
                // field and fall through to the shared return false.
                case CommandCode.RECALLINI:
                    DevCommands.LoadAll.FieldObject.SetCommandValue("1");
                    break;
                case CommandCode.SAVEINI:
                    DevCommands.SaveAll.FieldObject.SetCommandValue("1");
                    break;
                case CommandCode.RECALLFACTORY:
                    DevCommands.RecallFactory.FieldObject.SetCommandValue("1");
                    break;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Returns one id for each registered block, in registration order and with repeats. For
        /// the blocks built here that is 11, 1, 10, 10, 3, 20.
        /// </summary>
        private List<int> GetReadIDs()
        {
            List<int> result = new List<int>();
            foreach (var actblock in _deviceblocks)
            {
                result.Add(actblock.Item1);
            }
            return result;
        }
        /// <summary>
        /// Factory mode is on only when the connection parameters contain an SNMPUSER entry equal
        /// to the fixed literal. A null dictionary or a missing key turns it off.
        /// </summary>
        protected bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            if (connectionparameters != null && connectionparameters.ContainsKey("SNMPUSER") && connectionparameters["SNMPUSER"] == "ixvefen")
            {
                _factorymode = true;
                return true;
            }
            _factorymode = false;
            return false;
        }
        #endregion

        #region SNMP Methods
        /// <summary>
        /// Runs one poll cycle and returns true only when a connection is available and the read
        /// succeeds. The refresh arguments here, not the _refreshmodeauto or _refreshnow fields,
        /// control the syncing.
        /// </summary>
        internal bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, IConnection connection = null)
        {
            // A null connection keeps the one stored by an earlier call. If no call has ever
            // supplied one, the cycle does nothing and returns false.
            _actconnection = connection == null ? _actconnection : connection;
            if (_actconnection != null)
            {
                // Command fields are written before the read, so any staged command values are
                // sent before the cycle reads the device.
                SetFields(DevCommands.FieldList, ActTargetIP);
                List<object> readfieldsResult;
                var actids = GetReadIDs();
                // Fields are grouped by read id in the order of actids. Because 10 appears twice
                // in actids, the fields of both blocks with id 10 are added for each occurrence.
                List<object> readfields = GetFieldList(_deviceblocks, actids);
                // Starting with the second cycle, state flags, feature visibility and alarm
                // support are updated from the data of the previous read, before the new read.
                if (!_firstcycle)
                {
                    HandleBlockState();
                    HandleDeviceFeature();
                    HandleDeviceCapabilities();
                }
                // The read is done in a single call for all blocks. If it fails, nothing is synced
                // or written and _firstcycle keeps its value.
                var readResult = _actconnection.Read(readfields, out readfieldsResult, this._acttargetip, 1);
                if (readResult)
                {
                    // While the alarm tab is shown, automatic syncing of the alarm block is
                    // suppressed, but an explicit refreshnow still goes through.
                    bool showalarm = _tabselect.MomText == ALARMSCREEN.ToString();
                    CenterAlarm.SyncData(refreshmodeauto && !showalarm, refreshnow);
                    // && binds tighter than ||, so the mask is refreshed when auto is on and the
                    // alarm tab is not shown, when refreshnow is set, or on the first cycle.
                    CenterAlarm.RefreshAlarmMask(refreshmodeauto && !showalarm || refreshnow || _firstcycle);
                    this.SetFields(CenterAlarm.FieldList, ActTargetIP);

                    GenProps.SyncData(refreshmodeauto, refreshnow);
                    SetFields(GenProps.FieldList, ActTargetIP);

                    // Gets the alarm states from CenterAlarm, which was synced earlier in this
                    // same cycle, so the monitored block sees this cycle's alarm data.
                    AmpMonitoredParam.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    AmpMonitoredParam.SyncData(refreshmodeauto, refreshnow);
                    this.SetFields(AmpMonitoredParam.FieldList, ActTargetIP);

                    bool showdevice = _tabselect.MomText == DEVICESCREEN.ToString();
                    // Settings are auto-synced only while the device tab is not shown. For
                    // example, with tab "0" and auto on, only refreshnow can sync them.
                    AmpSettingsParam.SyncData(refreshmodeauto && !showdevice, refreshnow);
                    SetFields(AmpSettingsParam.FieldList, ActTargetIP);

                    // FactoryData is always part of the read, because id 20 is always in actids,
                    // but it is only synced and written in factory mode.
                    if (_factorymode)
                    {
                        bool showfactory = _tabselect.MomText == FACTORYSCREEN.ToString();
                        FactoryData.SyncData(refreshmodeauto && !showfactory, refreshnow);
                        SetFields(FactoryData.FieldList, ActTargetIP);
                    }
                    // Set only after a successful read, so the next cycle will also run the
                    // block-state and feature handlers.
                    _firstcycle = false;
                    AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Combines block checks into two indicators. The settings or monitored blocks drive
        /// DeviceMainState, and the alarm block drives CenterAlarmsState. A block error sets
        /// IsAlarm to 1, and a parameter mismatch sets IsLatchAlarm to 1.
        /// </summary>
        private void HandleBlockState()
        {
            bool tempdeviceerror = false;
            bool tempdevicemismatch = false;

            tempdeviceerror = AmpSettingsParam.IsBlockError() || AmpMonitoredParam.IsBlockError();
            tempdevicemismatch = AmpSettingsParam.IsParameterMismatch();

            DeviceMainState.IsAlarm = tempdeviceerror ? 1 : 0;
            DeviceMainState.IsLatchAlarm = tempdevicemismatch ? 1 : 0;

            tempdeviceerror = CenterAlarm.IsBlockError();
            tempdevicemismatch = CenterAlarm.IsParameterMismatch();

            CenterAlarmsState.IsAlarm = tempdeviceerror ? 1 : 0;
            CenterAlarmsState.IsLatchAlarm = tempdevicemismatch ? 1 : 0;
        }
        /// <summary>
        /// Uses the same block-error checks as HandleBlockState but ignores parameter mismatches,
        /// and it does not change any indicator.
        /// </summary>
        public bool HasAnyError()
        {
            var result = false;
            result |= AmpSettingsParam.IsBlockError() || AmpMonitoredParam.IsBlockError();
            result |= CenterAlarm.IsBlockError();
            return result;
        }
        /// <summary>
        /// Runs on every cycle after the first. It sets each field's visibility from the device
        /// feature flags and passes alarm indices to SetAlarmSupport with the matching flag. Each
        /// call is made every time, so a flag that turns off is also applied.
        /// </summary>
        private void HandleDeviceFeature()
        {
            _ampMonitoredParam.Voltage4.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.Feat48VMonitoring) ? Visibility.Visible : Visibility.Collapsed;
            CenterAlarm.SetAlarmSupport(_deviceparameters.IsFeatureSupported(DeviceFeature.Feat48VMonitoring), new List<int>() { 5 });
            _ampMonitoredParam.InputCurrent.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.Feat120VMonitoring) ? Visibility.Visible : Visibility.Collapsed;
            CenterAlarm.SetAlarmSupport(_deviceparameters.IsFeatureSupported(DeviceFeature.Feat120VMonitoring), new List<int>() { 6 });
            _ampMonitoredParam.MaxGain.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatMaxGain) ? Visibility.Visible : Visibility.Collapsed;
            _ampMonitoredParam.CPUTemperature.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatFans) ? Visibility.Visible : Visibility.Collapsed;
            CenterAlarm.SetAlarmSupport(_deviceparameters.IsFeatureSupported(DeviceFeature.FeatFans), new List<int>() { 8 });
            _ampMonitoredParam.ReflectedPower.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatReflectedPower) ? Visibility.Visible : Visibility.Collapsed;
            CenterAlarm.SetAlarmSupport(_deviceparameters.IsFeatureSupported(DeviceFeature.FeatReflectedPower), new List<int>() { 14 });
            _ampSettingsParam.LowerAlarmThreshold.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatLowerAlarmThreshold) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.LowerAlarmThresholdEnable.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatLowerAlarmThreshold) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.ChannelFrequency.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatChannelFrequency) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.ALCTargetLevel.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.ALC) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.ALCEnable.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.ALC) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.IFAttenuator1.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.IFAttenuation) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.IFAttenuator2.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.IFAttenuation) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.MuteThreshold.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.Mute) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.MuteThresholdEnable.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.Mute) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.InputAttenuator.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.Attenuator) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.TargetForwardPower.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatConstantPowerMode) ? Visibility.Visible : Visibility.Collapsed;
            _ampSettingsParam.AdapGainEnable.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.AdaptiveGainControl) ? Visibility.Visible : Visibility.Collapsed;
            CenterAlarm.SetAlarmSupport(_deviceparameters.IsFeatureSupported(DeviceFeature.AdaptiveGainControl), new List<int>() { 15 });
            _ampMonitoredParam.PAMCurrent.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatReportOutputCurrent) ? Visibility.Visible : Visibility.Collapsed;
            _ampMonitoredParam.InputPower.FieldObject.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatInputPower) ? Visibility.Visible : Visibility.Collapsed;
            _genProps.DownlinkFreq.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatDownlinkFreqMonitoring) ? Visibility.Visible : Visibility.Collapsed;
            _genProps.UplinkFreq.ControlVisible = _deviceparameters.IsFeatureSupported(DeviceFeature.FeatUplinkFreqMonitoring) ? Visibility.Visible : Visibility.Collapsed;
            // The device type is checked with type tests on the parameters object. If none of
            // these types matches, every type-specific SetAlarmSupport call below gets false.
            bool isBBGN10 = _deviceparameters is BBGN10Parameters;
            bool isBRRV30 = _deviceparameters is BRRV30Parameters;
            bool isBRRV25 = _deviceparameters is BRRV25Parameters;
            // For example, with BRRV30Parameters, indices 18, 19, 11 and 16 get true, while 17, 7
            // and 10 get false.
            CenterAlarm.SetAlarmSupport(isBBGN10, new List<int>() { 17, 7 });
            CenterAlarm.SetAlarmSupport(isBRRV25 || isBBGN10, new List<int>() { 10 });
            CenterAlarm.SetAlarmSupport(isBRRV30, new List<int>() { 18, 19, 11 });
            CenterAlarm.SetAlarmSupport(isBBGN10 || isBRRV30, new List<int>() { 16 });
            // Renames every mask entry with index 10 on each call: BBGN10 gets "PAM Overpower",
            // and every other type gets "Forward power".
            var alarm10mask = CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 10).ToList();
            alarm10mask.ForEach(y =>y.AlarmName = isBBGN10 ? "PAM Overpower" : "Forward power");
            // Index 9 is named "PAM Temperature" for BBGN10 or BRRV30 and "Temperature" otherwise.
            var alarm9mask = CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 9).ToList();
            alarm9mask.ForEach(y => y.AlarmName = isBBGN10 || isBRRV30 ? "PAM Temperature" : "Temperature");
        }
        private void HandleDeviceCapabilities()
        {
        }
        private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
        {
            int result = 0;
            if (fieldstoread != null)
            {
                foreach (SNMPCommandField actfield in fieldstoread)
                {
                    if (actfield.ReadField(actip))
                    {
                        result++;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Writes each field and returns how many writes succeeded. A null list writes nothing and
        /// returns 0.
        /// </summary>
        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            List<string> alarmmasks = new List<string>() { "TRAPMASK", "DRYMASK" };
            int result = 0;
            if (fieldstoset != null)
            {
                for (int i = 0; i < fieldstoset.Count; i++)
                {
                    var actfield = fieldstoset[i];
                    if (actfield.SetField(actip))
                    {
                        string fieldId = actfield.FieldObject.ID;
                        if (alarmmasks.Any(x => x.Equals(fieldId)))
                        {
                            // After a TRAPMASK or DRYMASK field is written successfully, the
                            // calling thread blocks for 3.5 seconds, so a cycle that writes both
                            // takes at least 7 seconds longer.
                            System.Threading.Thread.Sleep(3500);
                        }
                        result++;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Outer loop over ids, inner loop over blocks. The output therefore follows the order of
        /// actids, and a null argument gives an empty list.
        /// </summary>
        private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            List<object> result = new List<object>();
            if (devfields != null && actids != null)
            {
                foreach (int actid in actids)
                {
                    foreach (var actconfigid in devfields)
                    {
                        if (actconfigid.Item1 == actid)
                        {
                            result.AddRange(actconfigid.Item2.GetSNMPFields());
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Opens the manual on a thread-pool thread, using the device type text as it is read
        /// inside that task.
        /// </summary>
        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            Tuple<bool, string> result = Tuple.Create(false, string.Empty);
            try
            {
                result = await Task.Run(() =>
                {
                    return (HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
                });
            }
            catch (Exception ex)
            {
                // An exception is turned into a false result that carries the exception message,
                // instead of being passed to the caller.
                result = Tuple.Create(false, ex.Message);
                return result;
            }
            return result;
        }

    }
}
