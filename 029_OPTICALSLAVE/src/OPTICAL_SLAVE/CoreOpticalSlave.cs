using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.Views;
using CommonHelpers;
using EllaNix;
using MelveTro;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks.ErrorHistory;

namespace OPTICAL_SLAVE
{
    /// <summary>
    /// Core of an optical slave: builds its parameter blocks, polls and syncs them over the
    /// connection and carries out the commands of the plug-in (modelled on 030's CoreSwitchDevice,
    /// same constructor and API).
    /// </summary>
    public class CoreOpticalSlave
    {
        /// <summary>
        /// Keys of the blocks in DeviceBlocks, as the master (009) asks for them: 100 the
        /// communication statistics, 3 the centre alarms.
        /// </summary>
        internal class READID
        {
            internal const int GENPROPS = 1;
            internal const int CENTERPROP = 2;
            internal const int CENTERALARM = 3;
            internal const int EXTALARMS = 6;
            internal const int UPLINK = 8;
            internal const int DOWNLINK = 9;
            internal const int SNMPCOMMS = 16;
            internal const int ERRORLOG = 17;
            internal const int FACTORY = 20;
            internal const int COMMSTATS = 100;
        }

        #region PARAMETERS
        int _rfIndex = 1;
        int _slaveIndex = 1;
        bool _subDevice = false;
        bool _refreshmodeauto = true;
        bool _refreshnow = false;
        bool _factorymode = false;
        bool _makeDocument = false;
        IsFeatureSupported _isMasterFeatureSupported = new IsFeatureSupported((i) =>
        {
            return true;
        });
        #endregion

        #region MEMBERS
        IParam _deviceparameters;
        bool _firstcycle = true;
        int _failedcycles = 0;
        int _faillimit = 6;
        BackgroundWorker _deviceworker;
        AutoResetEvent _waitfor;
        IPAddress _acttargetip;
        MelveTro.IConnection _actconnection;
        List<Tuple<int, DevParamBlock>> _deviceblocks;

        GeneralProperties _genprops;
        CenterProperties _centerprop;
        CenterAlarms _centeralarm;
        AutoShutdownOptions _autoMask;
        ExternalAlarms _extAlarms;
        LSawModuleData _uplink;
        HSawModuleData _downlink;
        SnmpCommunities _communitySettings;
        ErrorLogBlock _errorLog;
        ErrorLogView _errorLogInfo;
        FactoryData _factorysettings;
        CommunicationStatistics _commStats;
        FactoryView _factoryParameters;

        CommandField _tabselect;
        CommandField _displayvalueindex;
        CommandField _accesslevel;
        CommandField _ttime;
        CommandField _devicemainstate;
        CommandField _powermanagerstate;
        CommandField _networksettingsstate;
        CommandField _snmpsettingsstate;
        #endregion

        public CoreOpticalSlave(Dictionary<string, string> connectionparameters,
            MelveTro.IConnection actchannel, IsFeatureSupported isMasterFeatureSupported,
            int rfIndex = 1, int slaveIndex = 1, bool isSubDevice = false, IParam deviceParameters = null)
        {
            // Slave j sits at table position j + 3 (as 006, 013 and 030 shift it, and as 009 reads
            // the slave types), so every block gets the shifted index: slave 1 reads ...10.4.<rf>.4.
            slaveIndex += 3;
            _subDevice = isSubDevice;
            _isMasterFeatureSupported = isMasterFeatureSupported ?? new IsFeatureSupported((i) =>
            {
                return true;
            });
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            _deviceparameters = deviceParameters ?? new SlaveBaseParameters();

            _genprops = new GeneralProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            // The auto-shutdown block takes its enable field from CenterProp.AutoShEn.
            _autoMask = new AutoShutdownOptions(connectionparameters, _deviceparameters, _centerprop.AutoShEn, rfIndex, slaveIndex, isSubDevice);
            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _uplink = new LSawModuleData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _downlink = new HSawModuleData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);
            _errorLog = new ErrorLogBlock(rfIndex, slaveIndex, ReadSNMPList, SetSNMPField, connectionparameters, _deviceparameters);
            _errorLogInfo = new ErrorLogView(_errorLog, _genprops);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _commStats = new CommunicationStatistics(connectionparameters, _deviceparameters, rfIndex, slaveIndex);

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.GENPROPS, _genprops));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.CENTERPROP, _centerprop));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.CENTERALARM, _centeralarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.CENTERPROP, _autoMask));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.EXTALARMS, _extAlarms));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.UPLINK, _uplink));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.DOWNLINK, _downlink));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.COMMSTATS, _commStats));
            if (!_subDevice)
            {
                // Communities and error history belong to a unit of its own; as a sub-device the
                // master holds them.
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.SNMPCOMMS, _communitySettings));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.ERRORLOG, _errorLog));
            }

            _tabselect = new CommandField("", "", "", "", null, "0");
            _displayvalueindex = new CommandField("", "", "", "", null, "0");
            _accesslevel = new CommandField();
            _ttime = new CommandField("Cycle Time");
            _devicemainstate = new CommandField();
            _powermanagerstate = new CommandField();
            _networksettingsstate = new CommandField();
            _snmpsettingsstate = new CommandField();
            _factoryParameters = new FactoryView(_factorysettings, _centerprop, _uplink, _downlink, null);

            if (CheckFactoryMode(connectionparameters))
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.FACTORY, _factorysettings));
                // The factory screen's tables (as 012 and 017 register theirs): read, synced and
                // their Set Real/Dummy values written with the factory block.
                foreach (var table in _factoryParameters.UplinkTables.Concat(_factoryParameters.DownlinkTables).Concat(_factoryParameters.RSSITables))
                {
                    _deviceblocks.Add(new Tuple<int, DevParamBlock>(READID.FACTORY, table));
                }
            }
            // Sub-devices get no worker of their own: the master polls them through DeviceWork.
            if (!_subDevice)
            {
                Start(connectionparameters);
            }
        }

        #region PROPERTIES
        public CommandField TabSelect { get { return _tabselect; } }
        public CommandField DisplayValueIndex { get { return _displayvalueindex; } }
        public CommandField AccessLevel { get { return _accesslevel; } }
        public CommandField TTime { get { return _ttime; } }
        public CommandField DeviceMainState { get { return _devicemainstate; } }
        public CommandField PowerManagerState { get { return _powermanagerstate; } }
        public CommandField NetworkSettingsState { get { return _networksettingsstate; } }
        public CommandField SNMPSettingsState { get { return _snmpsettingsstate; } }
        public IPAddress ActTargetIP { get { return _acttargetip; } }
        public MelveTro.IConnection ActConnection { get { return _actconnection; } }
        public GeneralProperties GenProps { get { return _genprops; } }
        public CenterProperties CenterProp { get { return _centerprop; } }
        public CenterAlarms CenterAlarm { get { return _centeralarm; } }
        public AutoShutdownOptions AutoMask { get { return _autoMask; } }
        public ExternalAlarms ExtAlarms { get { return _extAlarms; } }
        public LSawModuleData Uplink { get { return _uplink; } }
        public HSawModuleData Downlink { get { return _downlink; } }
        public SnmpCommunities CommunitySettings { get { return _communitySettings; } }
        public ErrorLogBlock ErrorLog { get { return _errorLog; } }
        public ErrorLogView ErrorLogInfo { get { return _errorLogInfo; } }
        public FactoryData FactorySettings { get { return _factorysettings; } }
        public FactoryView FactoryParameters { get { return _factoryParameters; } }
        public CommunicationStatistics CommStats { get { return _commStats; } }
        public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }
        public bool IsMasterFeatureSupported(int featureID) { return _isMasterFeatureSupported(featureID); }
        #endregion

        protected bool SetSNMPField(SNMPCommandField field, object valueToSet)
        {
            return field.SNMPObject.TrySetValue(this.ActTargetIP, valueToSet);
        }

        /// <summary>
        /// Reads each field and its Ini and Fac companions one by one; the callback gets the
        /// 1-based position. Null or empty lists give false.
        /// </summary>
        protected bool ReadSNMPList(List<SNMPCommandField> fieldsToRead, Action<int, bool> fieldReaded = null)
        {
            if (fieldsToRead != null && fieldsToRead.Count > 0)
            {
                var readList = new List<object>();
                foreach (var item in fieldsToRead)
                {
                    readList.Add(item.SNMPObject);
                    if (item.SNMPObjectIni != null)
                        readList.Add(item.SNMPObjectIni);
                    if (item.SNMPObjectFac != null)
                        readList.Add(item.SNMPObjectFac);
                }
                var result = true;
                var index = 0;
                foreach (var item in readList)
                {
                    index++;
                    List<object> actualresult;
                    var ret = this._actconnection?.Read(new List<object> { item }, out actualresult) ?? false;
                    result &= ret;
                    fieldReaded?.Invoke(index, ret);
                }
                return result;
            }
            return false;
        }

        /// <summary>
        /// The factory block joins only when the SNMP user is the factory user.
        /// </summary>
        bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            string user;
            _factorymode = connectionparameters.TryGetValue("SNMPUSER", out user) && user == "ixvefen";
            _accesslevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
            return _factorymode;
        }

        internal Dictionary<ParameterState, bool> ValidateParameters()
        {
            var ret = new Dictionary<ParameterState, bool>();
            var configmismatch = false;
            var devmismatch = false;
            foreach (var item in this._deviceblocks.Where((x) => { return x.Item1 != READID.FACTORY; }).ToList())
            {
                configmismatch |= item.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
                devmismatch |= item.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
            }
            ret.Add(ParameterState.ReadIniEqual, !configmismatch);
            ret.Add(ParameterState.ReadSetEqual, !devmismatch);
            return ret;
        }

        #region COMMANDS
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            switch (command)
            {
                case CommandCode.CHANGETAB:
                    _tabselect.MomText = commandvalue1;
                    return true;
                case CommandCode.CHANGEDIPSLAY:
                    int displayvalueind = 0;
                    if (int.TryParse(commandvalue1, out displayvalueind))
                    {
                        foreach (Tuple<int, DevParamBlock> block in this._deviceblocks)
                        {
                            block.Item2.ChangeDisplayIndex(displayvalueind);
                        }
                        this.DisplayValueIndex.SetMomValue(displayvalueind.ToString());
                    }
                    return false;
                case CommandCode.CHANGEREFRESHMODE:
                    bool refreshmodeauto = true;
                    bool.TryParse(commandvalue1, out refreshmodeauto);
                    _refreshmodeauto = refreshmodeauto;
                    return false;
                case CommandCode.REFRESHNOW:
                    _refreshnow = true;
                    return false;
                case CommandCode.FACTORYFIRST:
                    // 030's first-time setup, which this Core follows, also writes SNMP, network and
                    // user settings that a slave has no block for; here it is the full read and the
                    // document that follows it.
                case CommandCode.MAKEDOCUMENT:
                    _makeDocument = true;
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// OK up to and including 6 failed cycles; a worker exception sets 12.
        /// </summary>
        public PluginState GetCoreState()
        {
            if (this._failedcycles <= this._faillimit)
            {
                return PluginState.RUNNING;
            }
            return PluginState.ERROR;
        }
        #endregion

        #region Start - Stop
        public bool Start(Dictionary<string, string> startparameters)
        {
            return StartWorker();
        }
        public bool Stop()
        {
            return StopWorker();
        }
        bool StartWorker()
        {
            StopWorker();
            this._firstcycle = true;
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
                this._failedcycles = this._faillimit * 2;
            }
        }
        bool StopWorker()
        {
            if (this._deviceworker != null)
            {
                this._deviceworker.CancelAsync();
            }
            this._deviceworker = null;
            this._failedcycles = 0;
            return true;
        }
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            while (!worker.CancellationPending)
            {
                this._waitfor.WaitOne(800);
                var readdevcap = false;
                var readall = this._refreshmodeauto;
                if (_refreshnow)
                {
                    readdevcap = true;
                    _refreshnow = false;
                }
                this.TTime.SetAlarmLevel(SlaveBaseParameters.WARNING);
                var watch = System.Diagnostics.Stopwatch.StartNew();
                this.TTime.SetAlarmLevel(this.DeviceWork(readall, readdevcap) ? SlaveBaseParameters.NOALARM : SlaveBaseParameters.ERROR);
                watch.Stop();
                this.TTime.SetMomValue(watch.ElapsedMilliseconds.ToString());
                if (this._firstcycle)
                {
                    this._firstcycle = false;
                    this._refreshmodeauto = false;
                }
                _errorLog.FetchTable();
            }
        }
        #endregion

        #region DEVICE WORK
        private void HandleBlockState()
        {
            var isalarm = this.CenterProp.IsBlockError() || this.GenProps.IsBlockError();
            var islatchalarm = this.CenterProp.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet) || this.GenProps.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
            this.DeviceMainState.IsAlarm = isalarm ? 1 : 0;
            this.DeviceMainState.IsLatchAlarm = islatchalarm ? 1 : 0;
        }

        List<object> GetFieldList(List<int> actids)
        {
            var ret = new List<object>();
            foreach (int id in actids)
            {
                foreach (Tuple<int, DevParamBlock> block in _deviceblocks)
                {
                    if (block.Item1 == id)
                    {
                        ret.AddRange(block.Item2.GetSNMPFields());
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// One poll: sends the pending sets, reads the blocks of readIDList (all blocks when null),
        /// then syncs them. A failed read counts towards GetCoreState.
        /// </summary>
        internal bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false,
            MelveTro.IConnection connection = null, List<int> readIDList = null)
        {
            if (_refreshnow)
            {
                refreshnow = true;
                _refreshnow = false;
            }
            this._actconnection = (connection != null) ? connection : this._actconnection;
            if (this._actconnection == null)
                return false;

            var readids = readIDList ?? _deviceblocks.Select(x => x.Item1).Distinct().ToList();
            var blocks = _deviceblocks.Where(x => readids.Contains(x.Item1)).Select(x => x.Item2).ToList();
            foreach (var block in blocks)
            {
                SetFields(block.FieldList, this.ActTargetIP);
            }
            List<object> actualresult;
            if (!this._actconnection.Read(GetFieldList(readids), out actualresult, new object[] { this.ActTargetIP }))
            {
                this._failedcycles++;
                return false;
            }
            var isAlarmScreen = this._tabselect.MomText == "1";
            foreach (var block in blocks)
            {
                block.SyncData(refreshmodeauto, refreshnow);
            }
            var alarms = this.CenterAlarm.GetAlarmStateList();
            foreach (var block in blocks)
            {
                block.RefreshAlarms(alarms);
            }
            this.CenterAlarm.RefreshAlarmMask(!isAlarmScreen || refreshnow);
            this.AutoMask.RefreshAutoMask(!isAlarmScreen || refreshnow);
            if (readIDList == null)
            {
                if (_makeDocument)
                {
                    CreateDocument();
                    _makeDocument = false;
                }
                this._failedcycles = 0;
                this.HandleBlockState();
            }
            return true;
        }

        int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            var actfield = 0;
            if (fieldstoset != null)
            {
                foreach (var field in fieldstoset)
                {
                    if (field.SetField(actip))
                    {
                        actfield++;
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            return actfield;
        }
        #endregion

        #region Document
        /// <summary>
        /// Builds the document from the screenshots in the current directory, then deletes them.
        /// </summary>
        void CreateDocument()
        {
            var docName = HelperClass.GenerateStandardFileName(this.GenProps.DeviceType.FieldObject.MomText,
                                                this.GenProps.SerialNumber.FieldObject.MomText, _factorymode ? "factory" : "user");
            var fileNames = GetScreenShots();
            HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, fileNames);
            foreach (var name in fileNames)
            {
                System.IO.File.Delete(name);
            }
        }

        internal static void CreateScreens(List<string> screens)
        {
            string actfilename;
            HelperClass.CreateScreenShot(Application.Current.MainWindow, out actfilename);
            screens.Add(actfilename);
        }

        /// <summary>
        /// Shows each display index of the device tab, then the alarm tab, and captures the main
        /// window each time. The files are returned and not deleted.
        /// </summary>
        public List<string> GetScreenShots()
        {
            var fileNames = new List<string>();
            this._tabselect.MomText = "0";
            for (var display = 0; display < 3; display++)
            {
                this.ParseCommand(CommandCode.CHANGEDIPSLAY, display.ToString());
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
            }
            this._tabselect.MomText = "1";
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CreateScreens(fileNames);
                }
                catch
                {
                }
            });
            return fileNames;
        }
        #endregion
    }
}
