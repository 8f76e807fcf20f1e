using MelveTro;
using EllaNix;
using CommonHelpers;
using CommonDeviceModules.SDR.SDRData;
using CommonDeviceModules.UserManagement;
using DEVICE_BRTL44.BRTL44.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using static MelveTro.SnmpMessageExtensionSerial;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// The Core's lifecycle, command handling and read lists, from CoreBRTL33 (017, the same code
    /// line), with the names of this part's blocks.
    /// </summary>
    public partial class CoreBRTL44
    {
        /// <summary>
        /// Passed with each overlapped read and returned in its response. CycleID 0 marks a read
        /// outside the numbered cycle. BlockID 0 requests no block sync.
        /// </summary>
        public class RefreshSettings
        {
            public bool Refreshmodeauto { get; set; } = true;
            public bool Refreshnow { get; set; }
            public int CycleID { get; set; }
            public int BlockID { get; set; }
        }

        /// <summary>
        /// Overlapped logic needs both the static switch and a serial or CSD link.
        /// </summary>
        public bool OverlappedLogicUsed => DoOverlappedIfSerial && ConnectionSupportsOverlappedMode;

        /// <summary>
        /// Serial and CSD links carry the overlapped SNMP requests.
        /// </summary>
        public bool ConnectionSupportsOverlappedMode
        {
            get
            {
                if (_actconnection == null) return false;
                return _actconnection is ChannelSerial || _actconnection is ChannelCSD;
            }
        }

        /// <summary>
        /// Set by the cycle token, or by a write, to end the worker's wait early.
        /// </summary>
        protected bool MakeAnotherCycle { get; set; }

        #region View gen

        /// <summary>
        /// One ChannelView per band and channel; the channels a DKF type lacks are null in their
        /// link blocks, so their views hold nulls.
        /// </summary>
        void InitView()
        {
            _bandview = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.Band, LModule, DigitKF.DownLink, DigitKF.DownLink.Band, HModule);
            _channel1view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH1, LModule, DigitKF.DownLink, DigitKF.DownLink.CH1, HModule);
            _channel2view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH2, LModule, DigitKF.DownLink, DigitKF.DownLink.CH2, HModule);
            _channel3view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH3, LModule, DigitKF.DownLink, DigitKF.DownLink.CH3, HModule);
            _channel4view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH4, LModule, DigitKF.DownLink, DigitKF.DownLink.CH4, HModule);
            _channel5view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH5, LModule, DigitKF.DownLink, DigitKF.DownLink.CH5, HModule);
            _channel6view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH6, LModule, DigitKF.DownLink, DigitKF.DownLink.CH6, HModule);
            _channel7view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH7, LModule, DigitKF.DownLink, DigitKF.DownLink.CH7, HModule);
            _channel8view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH8, LModule, DigitKF.DownLink, DigitKF.DownLink.CH8, HModule);
            _channel9view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH9, LModule, DigitKF.DownLink, DigitKF.DownLink.CH9, HModule);
            _channel10view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH10, LModule, DigitKF.DownLink, DigitKF.DownLink.CH10, HModule);
            _channel11view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH11, LModule, DigitKF.DownLink, DigitKF.DownLink.CH11, HModule);
            _channel12view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH12, LModule, DigitKF.DownLink, DigitKF.DownLink.CH12, HModule);
            _channel13view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH13, LModule, DigitKF.DownLink, DigitKF.DownLink.CH13, HModule);
            _channel14view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH14, LModule, DigitKF.DownLink, DigitKF.DownLink.CH14, HModule);
            _channel15view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH15, LModule, DigitKF.DownLink, DigitKF.DownLink.CH15, HModule);
            _channel16view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH16, LModule, DigitKF.DownLink, DigitKF.DownLink.CH16, HModule);
            _modeview = new DKFModeView();
            _limitViewFactory = new BandChannelLimitView();
        }

        #endregion

        #region logic

        /// <summary>
        /// Factory mode is on only when SNMPUSER exactly matches this user name; the comparison is
        /// case-sensitive. A null dictionary or a missing key means off.
        /// </summary>
        bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            _factorymode = false;
            if (connectionparameters != null && connectionparameters.ContainsKey("SNMPUSER") && connectionparameters["SNMPUSER"] == "ixvefen")
            {
                _factorymode = true;
            }
            return _factorymode;
        }

        /// <summary>
        /// The configuration counts as saved while no block's values differ from its saved (ini)
        /// values.
        /// </summary>
        public bool IsConfigSaved()
        {
            return !_deviceblocks.Any(x => x.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni));
        }

        /// <summary>
        /// Pause before an overlapped read is queued, in ms: none, the overlapped response manager
        /// paces the line.
        /// </summary>
        private int GetSendDelay()
        {
            return 0;
        }

        /// <summary>
        /// The uplink mode wins whenever it is known, whatever the downlink says. syncNeeded is
        /// true exactly when the two modes are equal.
        /// </summary>
        internal static OffsetMode AreTheTwoLinkOffsetModesIdentical(OffsetMode mode1, OffsetMode mode2, out bool syncNeeded)
        {
            syncNeeded = mode1 == mode2;
            if (mode1 != OffsetMode.Unknown)
                return mode1;
            return OffsetMode.Unknown;
        }

        /// <summary>
        /// Sends the DKF mode of the mode list code and reads twice, then waits up to 10 × 500 ms
        /// for ActDKFMode to show the requested mode, and goes on whether or not it did.
        /// </summary>
        private void WriteRegister(int dkfmode, int sleepWait)
        {
            ParseCommand(CommandCode.CHANGE_DKFMODE, dkfmode.ToString());
            if (DeviceWork(true, true))
            {
                Thread.Sleep(sleepWait);
                DeviceWork(true, true);
                Thread.Sleep(sleepWait);
                var oldcount = 10;
                while (!(this.ModeView.ActDKFMode.MomText == dkfmode.ToString()) && oldcount-- > 0)
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// The report's names of the factory screen's roll marks, "FactorySetting" + "Up" or
        /// "Down" + "AmpRolloff" + row: the RolledIndicator of that row of AmpCompUp or AmpCompDown
        /// (the other report branch addresses them so). Any other name gives null.
        /// </summary>
        private CommandField GetControlFromCoreByName(string name)
        {
            Match match = Regex.Match(name, @"^FactorySetting(Up|Down)AmpRolloff(\d+)$");
            if (!match.Success)
                return null;
            var table = match.Groups[1].Value == "Up" ? FactorySettings.AmpCompUp : FactorySettings.AmpCompDown;
            return table.TablePoints[int.Parse(match.Groups[2].Value)].RolledIndicator;
        }

        #endregion

        #region Commands

        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
            switch (command)
            {
                case CommandCode.RECALLINI:
                    // The command value is written at the start of the next cycle, together with
                    // the other DevCommands fields.
                    DevCommands.RecallINI.FieldObject.SetCommandValue("1");
                    return true;
                case CommandCode.FACTORYFIRST:
                    _doFactoryFirstTime = true;
                    return true;
                case CommandCode.CHANGE_OFFSET:
                    {
                        var n = 1;
                        // TryParse sets n to 0 on failure, so unparsable text applies offset mode 0.
                        var a = int.TryParse(commandvalue1, out n);
                        // Band and invalid modes leave offsets alone. Every other mode sets CH1 to
                        // CH8 of both links.
                        switch (ModeView.ActChannelMode)
                        {
                            case DKFChannelMode.BANDMODE:
                                break;
                            case DKFChannelMode.INVALIDMODE:
                                break;
                            default:
                                DigitKF.UpLink.CH1.SetOffsetMode((OffsetMode)n);
                                DigitKF.DownLink.CH1.SetOffsetMode((OffsetMode)n);
                                DigitKF.UpLink.CH2.SetOffsetMode((OffsetMode)n);
                                DigitKF.DownLink.CH2.SetOffsetMode((OffsetMode)n);
                                DigitKF.UpLink.CH3.SetOffsetMode((OffsetMode)n);
                                DigitKF.DownLink.CH3.SetOffsetMode((OffsetMode)n);
                                DigitKF.UpLink.CH4.SetOffsetMode((OffsetMode)n);
                                DigitKF.DownLink.CH4.SetOffsetMode((OffsetMode)n);
                                DigitKF.UpLink.CH5.SetOffsetMode((OffsetMode)n);
                                DigitKF.DownLink.CH5.SetOffsetMode((OffsetMode)n);
                                DigitKF.UpLink.CH6.SetOffsetMode((OffsetMode)n);
                                DigitKF.DownLink.CH6.SetOffsetMode((OffsetMode)n);
                                DigitKF.UpLink.CH7.SetOffsetMode((OffsetMode)n);
                                DigitKF.DownLink.CH7.SetOffsetMode((OffsetMode)n);
                                DigitKF.UpLink.CH8.SetOffsetMode((OffsetMode)n);
                                DigitKF.DownLink.CH8.SetOffsetMode((OffsetMode)n);
                                break;
                        }
                        return true;
                    }
                case CommandCode.CHANGE_DKFMODE:
                    {
                        var n1 = 0;
                        var a = int.TryParse(commandvalue1, out n1);
                        // The value is a mode list code (ChannelMode.ModeCode). A mode change is sent
                        // only for a parsed value that differs from the current mode.
                        if (a
                            && DKFModeView.ModeOfCode(n1) != ModeView.ActChannelMode)
                        {
                            DigitKF.ChangeDKFMode(DKFModeView.ModeOfCode(n1));
                            ModeView.ActDKFMode.UpdateCount = 4;
                        }
                        return true;
                    }

                case CommandCode.V3USER_REFRESH:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.REFRESH, ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }
                case CommandCode.V3USER_CLONE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CLONEUSER, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1);
                        return true;
                    }
                case CommandCode.V3USER_DELETE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.DELETEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }
                case CommandCode.V3USER_ENABLE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.ENABLEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }
                case CommandCode.V3USER_DISABLE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.DISABLEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }
                case CommandCode.V3USER_CHANGEAUTHPW:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                        return true;
                    }
                case CommandCode.V3USER_CHANGEPRIVPW:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                        return true;
                    }
                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                        return true;
                    }
                case CommandCode.SAVEACTCONFIG:
                    {
                        // bool.Parse throws FormatException for anything but "true" or "false",
                        // ignoring case. The file name is device type, serial, "config" or
                        // "report", and the date as yyyy_MM_dd, joined with underscores.
                        return _configmanager.SaveFile(commandvalue1, commandvalue2, $"{GenProps.DeviceType.FieldObject.MomText}_{GenProps.SerialNumber.FieldObject.MomText}_{(bool.Parse(commandvalue2) ? "config" : "report")}_{System.DateTime.Now.ToString("yyyy_MM_dd")}");
                    }
                case CommandCode.LOADCONFIG:
                    {
                        _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                        return false;
                    }
                case CommandCode.APPLYCONFIG:
                    {
                        _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, _configmanager.UserParameters, _actconnection);
                        return false;
                    }
                case CommandCode.APPLYCHANGES:
                    {
                        // The pending values of every block are written at once, off the calling
                        // thread, as a write from a screen field is (FieldObject_PropertyChanged).
                        System.Threading.Tasks.Task.Run(() => SendAllPending());
                        return true;
                    }
                case CommandCode.CHANGEDIPSLAY:
                    {
                        var n1 = 0;
                        var a = int.TryParse(commandvalue1, out n1);

                        // The index goes to every registered block and to the mode view.
                        // DisplayValueIndex then also decides which extra values OverlappedMode
                        // reads. Unparsable text changes nothing.
                        if (a)
                        {
                            foreach (var deviceblock in _deviceblocks)
                            {
                                deviceblock.Item2.ChangeDisplayIndex(n1);
                            }
                            ModeView.ActDKFMode.DisplayIndex = n1;
                            DisplayValueIndex.SetMomValue(n1.ToString());
                        }
                        return false;
                    }

                case CommandCode.CHANGEREFRESHMODE:
                    {
                        var refreshmode = true;
                        // A failed parse sets refreshmode to false, so any text other than "true"
                        // or "false" turns auto refresh off.
                        var a = bool.TryParse(commandvalue1, out refreshmode);
                        _refreshmodeauto = refreshmode;
                        return false;
                    }

                case CommandCode.REFRESHNOW:
                    {
                        _refreshnow = true;
                        return false;
                    }
                case CommandCode.REFRESHPAGE:
                    {
                        // The next cycle refreshes the shown page now; its refresh time is stamped.
                        _refreshnow = true;
                        RefreshPageTime(TabSelect.MomText);
                        return false;
                    }
                case CommandCode.MAKEDOCUMENT:
                    {
                        _makeDocument = true;
                        return true;
                    }

                default:
                    return false;
            }
        }

        #endregion

        public PluginState GetCoreState()
        {
            // Failed cycles up to the limit still count as running. An exception in the worker
            // sets the count to twice the limit, which gives ERROR until StopWorker clears it.
            if (_failedcycles <= _faillimit)
            {
                return PluginState.RUNNING;
            }

            return PluginState.ERROR;
        }

        public bool Start(Dictionary<string, string> startparameters)
        {
            return StartWorker();
        }

        public bool Stop()
        {
            return StopWorker();
        }

        private bool StartWorker()
        {
            // CancelAsync only raises a flag, so the previous DeviceCycle keeps running until its
            // next CancellationPending check. The new worker starts with a cleared cycle counter
            // and first-cycle state.
            StopWorker();
            _lastCycleID = 0;
            _firstcycle = true;
            _firstCycleCounter = 2;
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();
            return false;
        }

        private void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _failedcycles = _faillimit * 2;
            }
        }

        private bool StopWorker()
        {
            if (_deviceworker != null)
            {
                _deviceworker?.CancelAsync();
            }
            // Clearing the failure count here puts GetCoreState back to RUNNING even before a new
            // worker is started.
            _deviceworker = null;
            _failedcycles = 0;
            return true;
        }

        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            // 800 ms is the fixed pause between cycles when overlapped logic is off. 200 is scaled
            // by 100 to give the token timeout.
            var OverlappedNoReceiveTimeout = 800; //ms
            var lasttimeout = 200; //ms

            SNMPOverlappedResponseManager.Instance?.RemoveAllUnsentJobs();
            try
            {
                BackgroundWorker workerref = sender as BackgroundWorker;
                Thread.CurrentThread.Name = this.GetType().ToString() + " DeviceCycle";

                while (!workerref.CancellationPending)
                {
                    // The number of 100 ms waits allowed for the send queue to drain: 65
                    // normally, 450 on CSD.
                    int cyclelength = (_actconnection is ChannelCSD ? 450 : 65);
                    var cyclecount = 0;
                    if (OverlappedLogicUsed)
                    {
                        // Ends early on cancel, when the cycle token sets MakeAnotherCycle, or once
                        // nothing is left to send. Jobs still unsent after the wait are dropped
                        // before the next cycle starts.
                        while (cyclecount++ <= cyclelength && !workerref.CancellationPending && !MakeAnotherCycle && SNMPOverlappedResponseManager.Instance.CountJobsWaitingToBeSent() > 0)
                        {
                            _waitfor.WaitOne(100);
                        }
                        MakeAnotherCycle = false;
                        SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
                    }
                    else
                    {
                        _waitfor.WaitOne(OverlappedNoReceiveTimeout);
                    }
                    if (workerref.CancellationPending)
                    {
                        break;
                    }

                    var It1IsSnmpSyncMaster = false;

                    // The refresh mode is sampled once per cycle. _refreshnow is a one-shot flag:
                    // REFRESHNOW promotes exactly one cycle to master.
                    var actrefvoltagemode = _refreshmodeauto;
                    if (_refreshnow)
                    {
                        It1IsSnmpSyncMaster = true;
                        _refreshnow = false;
                    }

                    var cycleTime = new Stopwatch();
                    // TTime alarm level is 1 while a cycle runs, 0 on success and 2 on failure. In
                    // overlapped mode success only means the reads were queued.
                    TTime.SetAlarmLevel(1);
                    cycleTime.Start();
                    if (DeviceWork(actrefvoltagemode, It1IsSnmpSyncMaster))
                    {
                        TTime.SetAlarmLevel(0);
                    }
                    else
                    {
                        TTime.SetAlarmLevel(2);
                    }

                    // Without overlapped logic, the post-work runs right after the reads. With it,
                    // the post-work is deferred to the cycle token callback, which also records
                    // the elapsed time.
                    if (!OverlappedLogicUsed)
                    {
                        cycleTime.Stop();
                        TTime.SetMomValue(cycleTime.ElapsedMilliseconds.ToString());
                        DeviceWork_PostWork();
                    }
                    else
                    {
                        var fsToken = new SNMPOverlappedResponseManager.SNMPSendTimeTokenJob(cycleTime, BRTL44_SNMPCycleToken, sendTimeout: lasttimeout * 100, onSendTimeoutFunc: BRTL44_SNMPCycleTokenTimeout);
                        SNMPOverlappedResponseManager.Instance.AddJob(fsToken);
                        MakeAnotherCycle = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the loop and leaves the plugin in ERROR.
                _failedcycles = _faillimit * 2;
            }
        }

        protected void DeviceWork_PostWork(bool success = true)
        {
            if (success)
            {
                foreach (var deviceblock in _deviceblocks)
                {
                    // Pending values are written on every block except DEVICESCREEN and
                    // FACTORYSCREEN. Any block with an accepted write is queued for a non-master
                    // forced read, so a later cycle reads the new values back.
                    if (deviceblock.Item1 != DEVICESCREEN && deviceblock.Item1 != FACTORYSCREEN && 0 < SetFields(deviceblock.Item2.FieldList, ActTargetIP))
                    {
                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(deviceblock.Item1, false));
                    }
                }
            }
            HandleBlockState();
            HandleDeviceCapabilities();
            HandleBlockState();
            HandleDeviceCapabilities();
            AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;

            if (_makeDocument)
            {
                CreateDocument();
                _makeDocument = false;
            }

            // This runs once and in this order. The SNMP trap settings are written immediately, a
            // full read follows, then the screenshot document, then the report and config files,
            // then the first-time setup.
            if (_doFactoryFirstTime)
            {
                SNMPSettings.GlobalTrapEn.FieldObject.SetCommandValue("1");
                SNMPSettings.Row1.TrapEnable.FieldObject.SetCommandValue("1");
                SNMPSettings.Row1.TrapCommunity.FieldObject.SetCommandValue("monitor-account");
                SNMPSettings.Row1.TrapTarget.FieldObject.SetCommandValue("10.188.111.41");
                SetFields(SNMPSettings.FieldList, ActTargetIP);
                DeviceWork(true, true);
                CreateDocument();
                // Import and Export report
                string repNameFactory = string.Empty;
                // A failure saving the report is ignored. A failure saving the config is shown to
                // the user, and the sequence continues either way.
                try
                {
                    repNameFactory = $"{GenProps.DeviceType.FieldObject.MomText}_SN{GenProps.SerialNumber.FieldObject.MomText}_report.xml";
                    ConfigManager.SaveReportFile(repNameFactory);
                }
                catch (Exception)
                {
                }
                // Import and Export Config
                try
                {
                    repNameFactory = $"{GenProps.DeviceType.FieldObject.MomText}_SN{GenProps.SerialNumber.FieldObject.MomText}_config.xml";
                    ConfigManager.SaveConfigFile(repNameFactory);
                }
                catch (Exception ee)
                {
                    MessageBox.Show("Save Error:" + ee.Message);
                }
                ConfigManager.ExecuteAction();
                ConfigManager.ExecuteAction();
                ConfigManager.ExecuteAction();
                // Do First time setup
                UserManager.DoFactoryFirstTimeSetup("monitor-account", "<FACTORY_SETUP_PASSWORD>", "<FACTORY_SETUP_PASSWORD>", _actconnection.GetConnectionParameters(), ActTargetIP);
                // The flag is cleared only after the whole sequence, so an exception above leaves
                // it set for the next post-work.
                _doFactoryFirstTime = false;
            }
        }

        /// <summary>
        /// IsAlarm reflects block errors and IsLatchAlarm reflects parameter mismatches. Network,
        /// SNMP and external alarm settings report only mismatches.
        /// </summary>
        private void HandleBlockState()
        {
            bool activityerror = false;
            bool alarmMismatch = false;

            #region DeviceMain
            activityerror = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError() || GenProps.IsBlockError() || DigitKF.IsBlockError();
            alarmMismatch = LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch() || DigitKF.IsParameterMismatch();

            ViewStates.DeviceMainState.IsAlarm = activityerror ? 1 : 0;
            ViewStates.DeviceMainState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region PowerManager
            activityerror = PowerMan.IsBlockError();
            alarmMismatch = PowerMan.IsParameterMismatch();

            ViewStates.PowerManagerState.IsAlarm = activityerror ? 1 : 0;
            ViewStates.PowerManagerState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region NetworkSettings
            alarmMismatch = NetworkSettings.IsParameterMismatch();

            ViewStates.NetworkSettingsState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region SNMPSettings
            alarmMismatch = SNMPSettings.IsParameterMismatch();

            ViewStates.SNMPSettingsState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region ExtAlarmsSettings
            alarmMismatch = ExtAlarms.IsParameterMismatch();

            ViewStates.ExtAlarmSettingsState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion
        }

        #region Read and Set fields

        /// <summary>
        /// Fields come out grouped by ID in list order and, within an ID, in registration order. An
        /// unknown ID contributes nothing. A null argument gives an empty list.
        /// </summary>
        private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids, bool isIniRead = true, bool isFactoryRead = true)
        {
            List<object> snmplist = new List<object>();

            if (devfields != null && actids != null)
            {
                foreach (var actid in actids)
                {
                    foreach (var devparamblock in devfields)
                    {
                        if (devparamblock.Item1 == actid)
                        {
                            snmplist.AddRange(devparamblock.Item2.GetSNMPFields(isFactoryRead, isIniRead));
                        }
                    }
                }
            }

            return snmplist;
        }

        /// <summary>
        /// Chunk size is the largest number of SNMP objects per request.
        /// </summary>
        private List<List<object>> GetFieldDoubleList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids, int batchSize = 15, bool isFactory = true, bool IsIni = true)
        {
            List<List<object>> ret = new List<List<object>>();
            ret = HelperClass.SplitIntoChunks<object>(GetFieldList(devfields, actids, IsIni, isFactory), batchSize);
            return ret;
        }

        /// <summary>
        /// A single block that throws makes the whole result null rather than partial. The message
        /// box appears only with a debugger attached.
        /// </summary>
        private List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            var devfields = _deviceblocks;
            List<object> snmplist = new List<object>();
            if (devfields != null)
            {
                foreach (var devparamblock in devfields)
                {
                    if (devparamblock != null)
                    {
                        try
                        {
                            snmplist.AddRange(devparamblock.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            if (System.Diagnostics.Debugger.IsAttached)
                            {
                                MessageBox.Show($"GetConfig Error! {devparamblock.Item2?.ToString()}");
                            }
                            return null;
                        }
                    }
                }
            }
            return snmplist;
        }

        /// <summary>
        /// Each option is shown only when both links report exactly 1. An empty or unparsable value
        /// parses as 0 and hides it.
        /// </summary>
        void HandleOptionalCapabilities()
        {
            #region Spectrum
            int n1 = -1;
            int n2 = -1;
            var method1 = DigitKF.UpLink.SpectAnal.FieldObject.MomText;
            var method2 = DigitKF.DownLink.SpectAnal.FieldObject.MomText;
            var a1 = int.TryParse(method1, out n1);
            var a2 = int.TryParse(method2, out n2);
            bool hasOptions1 = n1 == 1 && n2 == 1;
            SpecAnalHandler.FunctionEnabled.ControlVisible = hasOptions1 ? Visibility.Visible : Visibility.Collapsed;
            #endregion

            #region ISOL
            method1 = DigitKF.UpLink.ISOL.FieldObject.MomText;
            method2 = DigitKF.DownLink.ISOL.FieldObject.MomText;
            a1 = int.TryParse(method1, out n1);
            a2 = int.TryParse(method2, out n2);
            bool hasOptions2 = n1 == 1 && n2 == 1;
            ISOLHandler.FunctionEnabled.ControlVisible = hasOptions2 ? Visibility.Visible : Visibility.Collapsed;
            #endregion

            #region UniBand
            method1 = DigitKF.UpLink.UniBand.FieldObject.MomText;
            method2 = DigitKF.DownLink.UniBand.FieldObject.MomText;
            a1 = int.TryParse(method1, out n1);
            a2 = int.TryParse(method2, out n2);
            FilterManager.SetUniBandMode((n1 == 1 && n2 == 1));
            #endregion

            #region TimedMute
            var hasTimedMute1 = int.TryParse(DigitKF.UpLink.TimedMute.FieldObject.MomText, out int timedMode1);
            var hasTimedMute2 = int.TryParse(DigitKF.DownLink.TimedMute.FieldObject.MomText, out int timedMode2);
            var showTimedMute = ((timedMode1 == 1 && timedMode2 == 1) && hasTimedMute1 && hasTimedMute2);
            // The channels a DKF type lacks are null.
            foreach (ChannelData channel in new[] { DigitKF.UpLink.Band, DigitKF.UpLink.CH1, DigitKF.UpLink.CH2, DigitKF.UpLink.CH3, DigitKF.UpLink.CH4, DigitKF.UpLink.CH5, DigitKF.UpLink.CH6, DigitKF.UpLink.CH7, DigitKF.UpLink.CH8, DigitKF.UpLink.CH9, DigitKF.UpLink.CH10, DigitKF.UpLink.CH11, DigitKF.UpLink.CH12, DigitKF.UpLink.CH13, DigitKF.UpLink.CH14, DigitKF.UpLink.CH15, DigitKF.UpLink.CH16,
                DigitKF.DownLink.Band, DigitKF.DownLink.CH1, DigitKF.DownLink.CH2, DigitKF.DownLink.CH3, DigitKF.DownLink.CH4, DigitKF.DownLink.CH5, DigitKF.DownLink.CH6, DigitKF.DownLink.CH7, DigitKF.DownLink.CH8, DigitKF.DownLink.CH9, DigitKF.DownLink.CH10, DigitKF.DownLink.CH11, DigitKF.DownLink.CH12, DigitKF.DownLink.CH13, DigitKF.DownLink.CH14, DigitKF.DownLink.CH15, DigitKF.DownLink.CH16 })
            {
                if (channel != null)
                    channel.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            }
            #endregion

            #region 8 Modem Alarm show

            // The low power alarms of channels 9 and 10 are supported only when the mode view
            // allows more than 8 channels.
            var maxch = ModeView.MaxChannelNumber;

            var is10Ch = maxch > 8;
            CenterAlarm.DKFDownMask.Where(x => x.AlarmIndex == CenterAlarms.DKFCHLOWPOWER9 || x.AlarmIndex == CenterAlarms.DKFCHLOWPOWER10).ToList().ForEach(y => y.IsSupported = is10Ch);

            #endregion
        }

        /// <summary>
        /// On the device tab, the selected channel's block is read; index 0 is the band block and 1
        /// to 16 the channel blocks. Every call adds the standard blocks. A first read adds every
        /// screen; later reads add only the open tab.
        /// </summary>
        private List<int> GetReadIDs(bool firstRead = false)
        {
            var ret = new List<int>();
            if (TabSelect.MomText == DEVICESCREEN.ToString())
            {
                // A null channel index is treated as "0", the band block. Indexes outside 0 to 16
                // add no channel block.
                if ((Int32.TryParse(ModeView.ActDKFChannelIndex.MomText ?? "0", out int valnum)) && valnum >= 0 && valnum <= 16)
                {
                    ret.Add(BANDindex + valnum);
                }
            }

            #region Standard Refreshes

            ret.Add(1);
            ret.Add(LMODULEBLOCK);
            ret.Add(HMODULEBLOCK);
            ret.Add(DKFCOMMONBLOCK);
            #endregion

            #region Exception Add

            if (firstRead)
            {
                ret.Add(BANDindex);
                ret.Add(CH1index);
                ret.Add(CH2index);
                ret.Add(CH3index);
                ret.Add(CH4index);
                ret.Add(CH5index);
                ret.Add(CH6index);
                ret.Add(CH7index);
                ret.Add(CH8index);
                ret.Add(ALARMSCREEN);
                ret.Add(NETWORKSCREEN);
                ret.Add(SNMPSCREEN);
                ret.Add(USERMANAGEMENTSCREEN);
                ret.Add(CONFIGMANAGEMENTSCREEN);
                ret.Add(FIRSTTIMESCREEN);
                ret.Add(DETAILEDINFOSCREEN);
                ret.Add(ISOLSCREEN);
                ret.Add(SPECSCREEN);
                ret.Add(EXTALARMSCREEN);
                ret.Add(MODEMSCREEN);
                ret.Add(GPRSMODEMSCREEN);
                ret.Add(AUTOMASKSCREEN);
                ret.Add(ERRORSCREEN);
                ret.Add(COMMUNITYSCREEN);

                if (_factorymode)
                {
                    ret.Add(FACTORYSCREEN);
                }
            }
            else
            {
                // The open tab's blocks: the screens whose blocks are registered under their
                // screen number.
                foreach (int screen in new[] { ISOLSCREEN, SPECSCREEN, MODEMSCREEN, GPRSMODEMSCREEN, AUTOMASKSCREEN, NETWORKSCREEN, ALARMSCREEN, SNMPSCREEN, EXTALARMSCREEN, ERRORSCREEN, COMMUNITYSCREEN })
                {
                    if (TabSelect.MomText == screen.ToString())
                    {
                        ret.Add(screen);
                    }
                }

                if (DevCapabilities.IsFunctionAvailable((int)Functionality.PowerManager))
                {
                    ret.Add(POWERMANAGERSCREEN);
                }
            }

            // The factory blocks are read only in factory mode, and only while the factory tab is
            // open.
            if (_factorymode && TabSelect.MomText == FACTORYSCREEN.ToString())
            {
                ret.Add(FACTORYSCREEN);
            }
            #endregion

            return ret;
        }

        #endregion
    }
}
