using MelveTro;
using static MelveTro.SnmpMessageExtensionSerial;
using EllaNix;
using CommonDeviceModules.Translate;
using CommonHelpers;
using DEVICE_BRTL33.BRTL33.ParameterBlocks;
using DEVICE_BRTL33.BRTL33.Views;
using DEVICE_BRTL33P.RTL33.ParameterBlocks.DeviceHistroy;
using DEVICE_BRTL33P.RTL33.Views;
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Xml.Linq;
using static CommonHelpers.HelperClass;
using static DEVICE_BRTL33.BRTL33.ParameterBlocks.DKFData;

namespace DEVICE_BRTL33
{
    /// <summary>
    /// Polls one repeater over SNMP from a background worker, keeps every parameter block in sync
    /// with the screens, and runs the one-shot tasks: factory first-time setup, user creation and
    /// the screenshot document.
    /// </summary>
    public class CoreBRTL33
    {
        #region ControlPage
        /// <summary>
        /// Screen numbers are the values TabSelect.MomText holds; GetReadIDs compares them as
        /// strings.
        /// </summary>
        private const int DEVICESCREEN = 0;
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int NETWORKSCREEN = 3;
        private const int SNMPSCREEN = 4;
        private const int USERMANAGEMENTSCREEN = 5;
        private const int CONFIGMANAGEMENTSCREEN = 6;
        private const int FACTORYSCREEN = 7;
        private const int FIRSTTIMESCREEN = 8;
        /// <summary>
        /// This has the same value as FIRSTTIMESCREEN, so a switch over screen numbers can list
        /// only one of them.
        /// </summary>
        private const int DETAILEDINFOSCREEN = 8;
        private const int ISOLSCREEN = 9;
        private const int SPECSCREEN = 10;
        private const int FILTERSCREEN = 11;
        private const int EXTALARMSCREEN = 12;
        private const int MODEMSCREEN = 13;
        private const int AUTOMASKSCREEN = 14;
        #endregion


        #region status blocks
        /// <summary>
        /// Status block IDs sit above the channel IDs, so a test of "ID &gt;= BANDindex" also
        /// matches them.
        /// </summary>
        private const int LMODULEBLOCK = 201; //201
        private const int HMODULEBLOCK = 202; //202
        private const int DKFCOMMONBLOCK = 203; //203
        #endregion

        #region output blocks
        // DKFData dependent block indexes
        private const int BANDindex = 100; //100
        /// <summary>
        /// A channel ID is BANDindex plus the channel index, so channel 3 is 103.
        /// </summary>
        private const int CH1index = 101; //101
        private const int CH2index = 102; //102
        private const int CH3index = 103; //103
        private const int CH4index = 104; //104
        private const int CH5index = 105; //105
        private const int CH6index = 106; //106
        private const int CH7index = 107; //107
        private const int CH8index = 108; //108
        private const int CH9index = 109; //109
        private const int CH10index = 110; //110
        #endregion

        /// <summary>
        /// The highest numbered cycle already applied, reset to 0 on each start.
        /// </summary>
        protected int _lastCycleID = 0;

        private bool _refreshmodeauto = true;
        private bool _refreshnow = false;
        private bool _factorymode = false;
        private bool _firstcycle = true;
        /// <summary>
        /// Counts down once per RefreshValues; at 0 the first cycle ends.
        /// </summary>
        private int _firstCycleCounter = 2;
        private bool _validateOffsetMode = true;
        private bool _makeDocument = false;
        private bool _doFactoryFirstTime = false;
        private bool _createNewUser = false;
        private int _usersToCreate = 0;

        /// <summary>
        /// Overlapped logic needs both the static switch and a serial or CSD link.
        /// </summary>
        public bool OverlappedLogicUsed => DoOverlappedIfSerial && ConnectionUsesSerialPort;

        /// <summary>
        /// This is static, so changing it affects every instance.
        /// </summary>
        public static bool DoOverlappedIfSerial = true;

        public bool ConnectionUsesSerialPort
        {
            get
            {
                if (_actconnection == null) return false;
                return _actconnection is ChannelSerial || _actconnection is ChannelCSD;
            }
        }

        /// <summary>
        /// Set by the cycle token to end the worker's wait early.
        /// </summary>
        protected bool MakeAnotherCycle { get; set; }

        public static Language CurrentLanguage = Language.English;

        BRTL33Parameters _deviceparameters;
        /// <summary>
        /// Pairs of block ID and master flag. A true flag makes the last chunk's reply refresh with
        /// refresh-now.
        /// </summary>
        ConcurrentQueue<Tuple<int, bool>> _forceSyncQueue;
        List<Tuple<int, DevParamBlock>> _deviceblocks;

        HistoryView _historyInfo;
        HistorySettings _historyData;

        DevConfigDisplay _configinfo;
        DeviceConfigData _configmanager;

        FilterData _filtermanager;

        ExternalAlarms _extalarms;

        UserManagementData _usermanager;
        DeviceCommands _devcommands;
        DeviceNetworkSettings _networksettings;
        DeviceSNMPSettings _snmpsettings;
        GeneralProperties _genprops;
        CenterProperties _centerprop;
        DeviceCapabilities _devcapabilities;

        CenterAlarms _centeralarm;

        protected LSawModuleData _lmodule;
        protected HSawModuleData _hmodule;
        protected DKFData _digitKF;

        FactoryData _factorysettings;
        PowerManager _powerman;

        ISOLManager _isolhandler;

        SpecAnalManager _specanalhandler;

        CommandField _displayvalueindex;
        CommandField _tabselect;
        CommandField _factoryTabIndex;
        CommandField _accesslevel;
        CommandField _snmpv3options;
        CommandField _currentUser;

        IConnection _actconnection;
        IPAddress _acttargetip;


        BackgroundWorker _deviceworker;
        AutoResetEvent _waitfor;
        /// <summary>
        /// Failures above _faillimit put GetCoreState into ERROR.
        /// </summary>
        int _faillimit;
        int _failedcycles;

        #region StateViecntrols



        public CommandField CTime => _ctime;

        public CommandField TTime => _ttime;

        public CommandField DeviceMainState => _devicemainstate;

        public CommandField AlarmSettingsState => _alarmSettingsState;

        public CommandField PowerManagerState => _powermanagerstate;

        public CommandField NetworkSettingsState => _networksettingsstate;

        public CommandField SNMPSettingsState => _snmpsettingsstate;

        public CommandField ExtAlarmSettingsState => _extalarmsettingsstate;

        CommandField _ctime;
        CommandField _ttime;

        #endregion

        CommandField _devicemainstate;
        CommandField _alarmSettingsState;
        CommandField _powermanagerstate;
        CommandField _networksettingsstate;
        CommandField _snmpsettingsstate;
        CommandField _extalarmsettingsstate;

        /// <summary>
        /// Set-up order matters. Blocks and views must exist before InitView, before Translate and
        /// before the handlers subscribe to ModeView. Start comes last, so the worker never sees
        /// half-built state. A missing "IP" key throws KeyNotFoundException. A value that does not
        /// parse leaves the target address null.
        /// </summary>
        public CoreBRTL33(Dictionary<string, string> connectionparameters, IConnection actchannel, int dkfChannelNumber = 8, Language language = Language.English)
        {
            _faillimit = 3;

            _forceSyncQueue = new ConcurrentQueue<Tuple<int, bool>>();

            #region ConnectionModules
            _actconnection = actchannel;
            // The event starts signalled, so the very first WaitOne returns at once. Nothing in
            // this class sets it again, so every later wait runs for its full timeout.
            _waitfor = new AutoResetEvent(true);
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            #endregion

            #region DataModules
            _deviceparameters = new BRTL33Parameters();
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);

            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters);

            _lmodule = new LSawModuleData(connectionparameters, _deviceparameters);
            _hmodule = new HSawModuleData(connectionparameters, _deviceparameters);
            // A channel count above 8 registers the CH9 and CH10 blocks. With 8 or fewer, IDs 109
            // and 110 match no block and read nothing.
            _digitKF = new DKFData(connectionparameters, _deviceparameters, dkfChannelNumber);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
            _powerman = new PowerManager(connectionparameters, _deviceparameters);
            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters);
            _extalarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            // History reads go through ReadCustomList, one object per request.
            _historyData = new HistorySettings((data) => ReadCustomList(data), connectionparameters, _deviceparameters);
            _historyInfo = new HistoryView(_historyData);

            // These are pairs of read ID and block; several blocks may share one ID and are then
            // read together. ID 1 holds the blocks read every cycle.
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();


            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, DevCapabilities));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CenterProp));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CenterAlarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(LMODULEBLOCK, LModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(HMODULEBLOCK, HModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, HistoryData));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(NETWORKSCREEN, NetworkSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(SNMPSCREEN, SNMPSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(DEVICESCREEN, DevCommands));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(DKFCOMMONBLOCK, DigitKF));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(BANDindex, DigitKF.UpLink.Band));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(BANDindex, DigitKF.DownLink.Band));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH1index, DigitKF.UpLink.CH1));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH1index, DigitKF.DownLink.CH1));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH2index, DigitKF.UpLink.CH2));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH2index, DigitKF.DownLink.CH2));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH3index, DigitKF.UpLink.CH3));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH3index, DigitKF.DownLink.CH3));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH4index, DigitKF.UpLink.CH4));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH4index, DigitKF.DownLink.CH4));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH5index, DigitKF.UpLink.CH5));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH5index, DigitKF.DownLink.CH5));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH6index, DigitKF.UpLink.CH6));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH6index, DigitKF.DownLink.CH6));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH7index, DigitKF.UpLink.CH7));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH7index, DigitKF.DownLink.CH7));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH8index, DigitKF.UpLink.CH8));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH8index, DigitKF.DownLink.CH8));
            if (dkfChannelNumber > 8)
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH9index, DigitKF.UpLink.CH9));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH9index, DigitKF.DownLink.CH9));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH10index, DigitKF.UpLink.CH10));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH10index, DigitKF.DownLink.CH10));
            }
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(EXTALARMSCREEN, ExtAlarms));
            // The factory tables are registered under FACTORYSCREEN, so they are read only in
            // factory mode on the factory tab. The ALC and mute tables are not registered and are
            // only synced and written during refresh.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkForwardTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkForwardTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkOverdTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkOverdTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.AmpCompDown));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.AmpCompUp));

            _isolhandler = new ISOLManager(connectionparameters, _deviceparameters);
            _specanalhandler = new SpecAnalManager(connectionparameters, _deviceparameters);

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(ISOLSCREEN, ISOLHandler));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(SPECSCREEN, SpecAnalHandler));

            _usermanager = new UserManagementData();
            #endregion

            #region UiModules

            #region Standard Controls
            _ctime = new CommandField("Cycle Time", "", "", "", null, "---");
            _ttime = new CommandField("Cycle Time", "", "", "", null, "---");
            _tabselect = new CommandField("", "", "", "", null, "---");
            _factoryTabIndex = new CommandField("", "", "", "", null, "---");
            _accesslevel = new CommandField("", "", "", "", null, "---");
            _snmpv3options = new CommandField("", "", "", "", null, "---");
            _displayvalueindex = new CommandField("", "", "", "", null, "---");
            // Index 0 makes OverlappedMode read live values only.
            DisplayValueIndex.SetMomValue("0", false);
            _configinfo = new DevConfigDisplay();
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);
            CheckFactoryMode(connectionparameters);
            _currentUser = new CommandField("", "", "", "", null, "---");
            GetCurrentUser(connectionparameters);
        
            _devicemainstate = new CommandField("", "", "", "", null, "---");
            _alarmSettingsState = new CommandField("", "", "", "", null, "---");
            _powermanagerstate = new CommandField("", "", "", "", null, "---", Visibility.Collapsed);
            _networksettingsstate = new CommandField("", "", "", "", null, "---");
            _snmpsettingsstate = new CommandField("", "", "", "", null, "---");
            _extalarmsettingsstate = new CommandField("", "", "", "", null, "---");

            // Key 0 is the band filter and keys 1 to 10 are the channel filters, whatever the
            // channel count.
            Dictionary<int, SNMPCommandField> filters = new Dictionary<int, SNMPCommandField>()
            {
                {0, DigitKF.BandFilter },
                {1, DigitKF.CH1Filter },
                {2, DigitKF.CH2Filter },
                {3, DigitKF.CH3Filter },
                {4, DigitKF.CH4Filter },
                {5, DigitKF.CH5Filter },
                {6, DigitKF.CH6Filter },
                {7, DigitKF.CH7Filter },
                {8, DigitKF.CH8Filter },
                {9, DigitKF.CH9Filter },
                {10, DigitKF.CH10Filter },
            };

            _filtermanager = new FilterData(filters);
            _filtermanager.StartFilterProcess(string.Empty);
            #endregion

            // The caller's dictionary is changed: SNMPTIMEOUT becomes 5000 whatever was passed in.
            // This happens after the data modules were built from the same dictionary.
            var snmptimeout = 5000;
            if (connectionparameters.ContainsKey("SNMPTIMEOUT"))
            {
                connectionparameters["SNMPTIMEOUT"] = snmptimeout.ToString();
            }
            else
            {
                connectionparameters.Add("SNMPTIMEOUT", snmptimeout.ToString());
            }

            #endregion

            // The views must exist before ModeView is used by Translate, by the handler
            // subscriptions and by the worker.
            InitView();
            CurrentLanguage = language;
            _translator = new Translator();
            _mainDisplayView = new MainDisplayView();
            _mainDisplayView.Translate = _translator.GetDisplayNameFromOffAirDigitDictionary;
            _mainDisplayView.CurrentLanguage = language;
            _mainDisplayView.ApplyTransation();
            _availableLanguages = new ObservableCollection<string>();
            _availableLanguages.Add(Language.English.ToString());
            _availableLanguages.Add(Language.Hungarian.ToString());
            Translate(_translator.GetDisplayNameFromOffAirDigitDictionary, language);
            (TabSelect as NormalNotify).PropertyChanged += TabSelect_PropertyChanged;
            ((NormalNotify)(ModeView.ActDKFChannelIndex as CommandField)).PropertyChanged += ActDKFChannelIndex_PropertyChanged;
            // Starting the worker here means polling begins as soon as the object exists. Handler
            // reactions stay off until the first cycle ends.
            Start(connectionparameters);
        }

        /// <summary>
        /// This handler is ignored during the first cycle. Afterwards a channel change drops unsent
        /// jobs and queues a master read of that channel's block. Index 0 selects the band block.
        /// Indexes outside 0 to 10, or text that does not parse, queue nothing.
        /// </summary>
        private void ActDKFChannelIndex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_firstcycle) return;

            if (e.PropertyName.Contains(nameof(CommandField.MomText)))
            {
                var valnum = ModeView.ActDKFChannelIndex.MomText;
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
                if (int.TryParse(valnum, out int index))
                {
                    switch (index)
                    {
                        case 0:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(BANDindex, true));
                            break;
                        case 1:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH1index, true));
                            break;
                        case 2:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH2index, true));
                            break;
                        case 3:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH3index, true));
                            break;
                        case 4:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH4index, true));
                            break;
                        case 5:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH5index, true));
                            break;
                        case 6:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH6index, true));
                            break;
                        case 7:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH7index, true));
                            break;
                        case 8:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH8index, true));
                            break;
                        case 9:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH9index, true));
                            break;
                        case 10:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH10index, true));
                            break;
                        default:
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Only the network, SNMP, factory, external alarm, modem and auto-mask tabs get an
        /// immediate master read. Other tabs wait for the normal read list. Unsent jobs are dropped
        /// on any tab change.
        /// </summary>
        private void TabSelect_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_firstcycle) return;

            if (e.PropertyName.Contains(nameof(CommandField.MomText)))
            {
                var valnum = TabSelect.MomText;
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
                if (int.TryParse(valnum, out int result))
                {
                    //Conditional Screen constrol -->
                    switch (result)
                    {
                        case NETWORKSCREEN:
                        case SNMPSCREEN:
                        case FACTORYSCREEN:
                        case EXTALARMSCREEN:
                        case MODEMSCREEN:
                        case AUTOMASKSCREEN:
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(result, true));
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #region partial access for screenshot

        public List<Tuple<int, DevParamBlock>> DeviceBlocks => _deviceblocks;

        public HistoryView HistoryInfo => _historyInfo;

        public HistorySettings HistoryData => _historyData;

        public DevConfigDisplay ConfigInfo => _configinfo;

        public DeviceConfigData ConfigManager => _configmanager;

        public FilterData FilterManager => _filtermanager;

        public ExternalAlarms ExtAlarms => _extalarms;

        public UserManagementData UserManager => _usermanager;

        public DeviceCommands DevCommands => _devcommands;

        public DeviceNetworkSettings NetworkSettings => _networksettings;

        public DeviceSNMPSettings SNMPSettings => _snmpsettings;

        public GeneralProperties GenProps => _genprops;

        public CenterProperties CenterProp => _centerprop;

        public DeviceCapabilities DevCapabilities => _devcapabilities;

        public CenterAlarms CenterAlarm => _centeralarm;

        public LSawModuleData LModule => _lmodule;

        public HSawModuleData HModule => _hmodule;

        public FactoryData FactorySettings => _factorysettings;

        public PowerManager PowerMan => _powerman;

        public DKFData DigitKF => _digitKF;

        public ISOLManager ISOLHandler => _isolhandler;

        public SpecAnalManager SpecAnalHandler => _specanalhandler;

        public CommandField DisplayValueIndex => _displayvalueindex;

        public CommandField TabSelect => _tabselect;

        public CommandField FactoryTabIndex => _factoryTabIndex;

        public CommandField AccessLevel => _accesslevel;

        public CommandField SNMPV3Options => _snmpv3options;

        public CommandField CurrentUser => _currentUser;

        public IConnection ActConnection => _actconnection;

        IPAddress ActTargetIP => _acttargetip;


        ObservableCollection<string> _availableLanguages;
        Translator _translator;
        MainDisplayView _mainDisplayView;
        DKFModeView _modeview;
        ChannelView _bandview;
        ChannelView _channel1view;
        ChannelView _channel2view;
        ChannelView _channel3view;
        ChannelView _channel4view;
        ChannelView _channel5view;
        ChannelView _channel6view;
        ChannelView _channel7view;
        ChannelView _channel8view;
        ChannelView _channel9view;
        ChannelView _channel10view;
        public ObservableCollection<string> AvailableLanguages => _availableLanguages;

        public Translator Translator => _translator;

        public MainDisplayView MainDisplayView => _mainDisplayView;

        public DKFModeView ModeView => _modeview;

        public ChannelView BandView => _bandview;

        public ChannelView Channel1View => _channel1view;
        public ChannelView Channel2View => _channel2view;
        public ChannelView Channel3View => _channel3view;
        public ChannelView Channel4View => _channel4view;
        public ChannelView Channel5View => _channel5view;
        public ChannelView Channel6View => _channel6view;
        public ChannelView Channel7View => _channel7view;
        public ChannelView Channel8View => _channel8view;
        public ChannelView Channel9View => _channel9view;
        public ChannelView Channel10View => _channel10view;
        #endregion


        #region View gen

        /// <summary>
        /// Visibility follows the device's function flags. Mute speed needs both function 23 and
        /// function 10. Alarm indexes 28 and 29 follow function 20, index 7 follows function 2, and
        /// 19 and 21 are always marked unsupported.
        /// </summary>
        void HandleDeviceCapabilities()
        {
            var hasMultiBandSupport = DevCapabilities.IsFunctionAvailable(10);
            var hasMuteSpeedSupport = DevCapabilities.IsFunctionAvailable(23);
            if (!hasMultiBandSupport)
            {
                hasMuteSpeedSupport = false;
            }
            var hasDeviceDisableDetectSupport = DevCapabilities.IsFunctionAvailable(0);
            CenterAlarm.SetSupportOptions(hasDeviceDisableDetectSupport);
            LModule.MuteEn.FieldObject.ControlVisible = hasMultiBandSupport ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = hasMultiBandSupport ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = hasMuteSpeedSupport ? Visibility.Visible : Visibility.Collapsed;
            var hasAlcSupport = DevCapabilities.IsFunctionAvailable(9);
            CenterProp.AdapEn.FieldObject.ControlVisible = hasAlcSupport ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.AdapLevel.FieldObject.ControlVisible = hasAlcSupport ? Visibility.Visible : Visibility.Collapsed;
            var hasAlcSpeedSupport = DevCapabilities.IsFunctionAvailable(19);
            CenterProp.AdapSpeed.FieldObject.ControlVisible = hasAlcSpeedSupport ? Visibility.Visible : Visibility.Collapsed;

            var hasTamperSupport = DevCapabilities.IsFunctionAvailable(6);

            CenterProp.Tamper.FieldObject.ControlVisible = hasTamperSupport ? Visibility.Visible : Visibility.Collapsed;
            var isPowerManager = DevCapabilities.IsFunctionAvailable(20);
            PowerManagerState.ControlVisible = isPowerManager ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.PowerManagerState.FieldObject.ControlVisible = isPowerManager ? Visibility.Visible : Visibility.Collapsed;
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 29 || x.AlarmIndex == 28).ToList().ForEach(x => x.IsSupported = isPowerManager);
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 19 || x.AlarmIndex == 21).ToList().ForEach(x => x.IsSupported = false);
            var isFan = DevCapabilities.IsFunctionAvailable(2);
            CenterProp.FanState.FieldObject.ControlVisible = isFan ? Visibility.Visible : Visibility.Collapsed;
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 7).ToList().ForEach(x => x.IsSupported = isFan);
        }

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
            _modeview = new DKFModeView();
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

        bool GetCurrentUser(Dictionary<string, string> connectionparameters)
        {
            if (connectionparameters != null && connectionparameters.ContainsKey("SNMPUSER"))
            {
                _currentUser.DisplayName = "Current User:";
                _currentUser.MomText = connectionparameters["SNMPUSER"];
            }
            return false;
        }

        void HandleUserPriv()
        {
            if (GenProps != null && GenProps.ActUserPrivilege != null)
            {
                var actprivstring = GenProps.ActUserPrivilege.FieldObject.MomText;
                int actpriv = 0;
                if (int.TryParse(actprivstring, out actpriv))
                {
                    switch (actpriv)
                    {
                        case (int)UserPrivilegeLevel.NONE:
                            break;
                        case (int)UserPrivilegeLevel.OBSERVER:
                            break;
                        case (int)UserPrivilegeLevel.USER:
                            break;
                        case (int)UserPrivilegeLevel.ADMIN:
                            break;
                        case (int)UserPrivilegeLevel.MANAGER:
                            break;
                    }

                    if (_factorymode)
                    {
                    }
                }
            }
        }

        #region Commands

        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
            switch (command)
            {
                case CommandCode.RECALLFACTORY:
                    // The command value is written at the start of the next cycle, together with
                    // the other DevCommands fields.
                    DevCommands.RecallFactory.FieldObject.SetCommandValue("1");
                    return true;
                case CommandCode.GENERATEUSERS:
                    _createNewUser = true;
                    // A failed parse sets the count to 0, so no users are created. The wait window
                    // in CreateNewUsers is still shown and hidden.
                    int.TryParse(commandvalue1, out _usersToCreate);
                    return true;
                case CommandCode.FACTORYFIRST:
                    _doFactoryFirstTime = true;
                    return true;
                case CommandCode.CHANGE_OFFSET:
                    {
                        var n = 1;
                        // TryParse sets n to 0 on failure, so the initial 1 never survives.
                        // Unparsable text applies offset mode 0.
                        var a = int.TryParse(commandvalue1, out n);
                        var chan = int.TryParse(ModeView.ActDKFChannelIndex.MomText, out int chanVal);
                        // Band and invalid modes leave offsets alone. Every other mode, including
                        // values outside the listed ones, sets CH1 to CH8 of both links; CH9 and
                        // CH10 are not changed.
                        switch (ModeView.ActChannelMode)
                        {
                            case DKFChannelMode.BANDMODE:
                                break;
                            case DKFChannelMode.INVALIDMODE:
                                break;
                            case DKFChannelMode.CHANNELMODE1:
                            case DKFChannelMode.CHANNELMODE2:
                            case DKFChannelMode.CHANNELMODE4:
                            case DKFChannelMode.CHANNELMODE8:
                            case DKFChannelMode.CHANNELMODE10:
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
                case CommandCode.CHANGE_TETRADISPLAY:
                    {
                        var n = 0;
                        var a = int.TryParse(commandvalue1, out n);
                        // The display is reversed when the country code table puts the uplink
                        // minimum above the downlink minimum. A missing key in that table throws
                        // KeyNotFoundException out of ParseCommand.
                        var reverse = IsReversed(GenProps.FreqCode.FieldObject.MomText);
                        bool IsReversed(string freqCode)
                        {
                            var ret = CommonHelpers.HelperClass.ProcessCountryCode(freqCode);
                            return ret["FREQUP1MIN"] > ret["FREQDOWN1MIN"];
                        }
                        _bandview?.ChangeTetraDisplay(n, reverse);
                        _channel1view?.ChangeTetraDisplay(n, reverse);
                        _channel2view?.ChangeTetraDisplay(n, reverse);
                        _channel3view?.ChangeTetraDisplay(n, reverse);
                        _channel4view?.ChangeTetraDisplay(n, reverse);
                        _channel5view?.ChangeTetraDisplay(n, reverse);
                        _channel6view?.ChangeTetraDisplay(n, reverse);
                        _channel7view?.ChangeTetraDisplay(n, reverse);
                        _channel8view?.ChangeTetraDisplay(n, reverse);
                        _channel9view?.ChangeTetraDisplay(n, reverse);
                        _channel10view?.ChangeTetraDisplay(n, reverse);
                        return true;
                    }
                case CommandCode.CHANGE_DEVICEMODE:
                    {
                        var n1 = 0;
                        var n2 = 0;
                        if (int.TryParse(commandvalue1, out n1) && int.TryParse(commandvalue2, out n2))
                        {
                            DigitKF.ChangeDeviceMode((DeviceMode)n1, n2);
                        }
                        return true;
                    }
                case CommandCode.CHANGE_DKFMODE:
                    {
                        var n1 = 0;
                        var a = int.TryParse(commandvalue1, out n1);
                        // The value is the index in ModeView.DKFModes (BAND, 1Ch, 2Ch, 4Ch, 8Ch,
                        // 10Ch), as ActDKFMode shows it; DKFChannelMode's values are channel counts.
                        var mode = (DKFChannelMode)(n1 < 3 ? n1 : n1 == 5 ? 10 : 1 << (n1 - 1));
                        // A mode change is sent only for a parsed value that differs from the
                        // current mode. UpdateCount is set only when a change was sent.
                        if (a
                            && mode != ModeView.ActChannelMode)
                        {
                            DigitKF.ChangeDKFMode(mode);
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
                case CommandCode.CHANGE_FILTERPATH:
                    {
                        _filtermanager.StartFilterProcess(commandvalue1);
                        return false;
                    }
                case CommandCode.APPLYCONFIG:
                    {
                        _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, _configmanager.UserParameters, _actconnection);
                        return false;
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
            // Up to 3 failed cycles still count as running; the 4th gives ERROR. An exception in
            // the worker sets the count to 6, which gives ERROR until StopWorker clears it.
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
                // The value 6 is above the fail limit of 3, so GetCoreState reports ERROR.
                _failedcycles = _faillimit * 2;
            }
        }

        private bool StopWorker()
        {
            if (_deviceworker != null)
            {
                _deviceworker?.CancelAsync();
            }
            // Clearing the failure count here puts GetCoreState back to RUN even before a new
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

                    // This is the number of 100 ms waits allowed for the send queue to drain: 65
                    // normally, 450 on CSD.
                    int cyclelength = (_actconnection is ChannelCSD ? 450 : 65);
                    var cyclecount = 0;
                    if (OverlappedLogicUsed)
                    {
                        // This waits at most cyclelength + 1 times 100 ms: 66 waits (about 6.6 s)
                        // normally, 451 (about 45 s) on CSD. It ends early on cancel, when the
                        // cycle token sets MakeAnotherCycle, or once nothing is left to send. Jobs
                        // still unsent after the wait are dropped before the next cycle starts.
                        while (cyclecount++ <= cyclelength && !workerref.CancellationPending && !MakeAnotherCycle && SNMPOverlappedResponseManager.Instance.CountJobsWaitingToBeSent() > 0)
                        {
                            _waitfor.WaitOne(100);
                        }
                        // Any cycle-end signal from the token is consumed here, and leftover
                        // unsent jobs are discarded so a new cycle starts from an empty queue.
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
                        // Timeout is 200 × 100 = 20000. The token is queued after this cycle's
                        // read jobs. Its callback does the post-work and ends the wait loop early;
                        // its timeout callback does the post-work with success false, which skips
                        // the field writes.
                        var fsToken = new SNMPOverlappedResponseManager.SNMPSendTimeTokenJob(cycleTime, BRTL33_SNMPCycleToken, sendTimeout: lasttimeout * 100, onSendTimeoutFunc: BRTL33_SNMPCycleTokenTimeout);
                        SNMPOverlappedResponseManager.Instance.AddJob(fsToken);
                        MakeAnotherCycle = false;
                    }

                }
            }
            catch (Exception)
            {
                // Any exception ends the loop and leaves the plugin in ERROR. RunWorkerCompleted
                // then sees no error, because the exception is caught here.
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
                    // forced read, so a later cycle reads the new values back. With success false,
                    // nothing is written here.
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
                    MessageBox.Show((CurrentLanguage == Language.Hungarian ? "Hiba mentés közben:" : "Save Error:") + ee.Message);
                }
                ConfigManager.ExecuteAction();
                ConfigManager.ExecuteAction();
                ConfigManager.ExecuteAction();
                // Do First time setup
                UserManager.DoFactoryFirstTimeSetup("monitor-account", "<FACTORY_SETUP_PASSWORD>", "<FACTORY_SETUP_PASSWORD>", _actconnection.GetConnectionParameters(), ActTargetIP);
                // The flag is cleared only after the whole sequence, so an exception above leaves
                // it set for the next post-work.
                _doFactoryFirstTime=false;
            }
            if (_createNewUser) { 

                CreateNewUsers();
                _createNewUser = false;
            }
        }

        /// <summary>
        /// IsAlarm reflects block errors and IsLatchAlarm reflects parameter mismatches. Network,
        /// SNMP, external alarm and alarm settings report only mismatches.
        /// </summary>
        private void HandleBlockState()
        {
            bool activityerror = false;
            bool alarmMismatch = false;

            #region DeviceMain
            // DeviceMainState combines the L and H modules, center properties, general properties
            // and the DKF block: any one of them in error raises it.
            activityerror = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError() || GenProps.IsBlockError() || DigitKF.IsBlockError();
            alarmMismatch = LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch() || DigitKF.IsParameterMismatch();

            DeviceMainState.IsAlarm = activityerror ? 1 : 0;
            DeviceMainState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region PowerManager
            activityerror = PowerMan.IsBlockError();
            alarmMismatch = PowerMan.IsParameterMismatch();

            PowerManagerState.IsAlarm = activityerror ? 1 : 0;
            PowerManagerState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region NetworkSettings

            alarmMismatch = NetworkSettings.IsParameterMismatch();

            NetworkSettingsState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region SNMPSettings
            alarmMismatch = SNMPSettings.IsParameterMismatch();

            SNMPSettingsState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region ExtAlarmsSettings

            alarmMismatch = ExtAlarms.IsParameterMismatch();

            ExtAlarmSettingsState.IsLatchAlarm = alarmMismatch ? 1 : 0;
            #endregion

            #region CenterAlarmSetting
            alarmMismatch = CenterAlarm.IsParameterMismatch();
            AlarmSettingsState.IsLatchAlarm = alarmMismatch ? 1 : 0;

            #endregion
        }

        #region Read and Set fields
        /// <summary>
        /// Fields come out grouped by ID in list order and, within an ID, in registration order. An
        /// ID listed twice contributes its blocks twice. An unknown ID contributes nothing. A null
        /// argument gives an empty list.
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
        /// Chunk size is the largest number of SNMP objects per request. Callers use 8 for custom
        /// reads, 12 for forced blocks and 14 for the default read.
        /// </summary>
        private List<List<object>> GetFieldDoubleList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids, int batchSize = 15, bool isFactory = true, bool IsIni = true)
        {
            return HelperClass.SplitIntoChunks<object>(GetFieldList(devfields, actids, IsIni, isFactory), batchSize);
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
            DigitKF.UpLink.Band.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH1.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH2.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH3.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH4.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH5.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH6.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH7.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH8.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            if(DigitKF.UpLink.CH9 != null)
                DigitKF.UpLink.CH9.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            if (DigitKF.UpLink.CH10 != null)
                DigitKF.UpLink.CH10.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.Band.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH1.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH2.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH3.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH4.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH5.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH6.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH7.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH8.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            if (DigitKF.DownLink.CH9 != null)
                DigitKF.DownLink.CH9.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            if (DigitKF.DownLink.CH10 != null)
                DigitKF.DownLink.CH10.ChannelMuteTime.FieldObject.ControlVisible = showTimedMute ? Visibility.Visible : Visibility.Collapsed;
            #endregion

            #region 8 Modem Alarm show

            // Alarm indexes 13 and 14, the values of MODEMSCREEN and AUTOMASKSCREEN, are supported
            // only when the mode view allows more than 8 channels.
            var maxch = ModeView.MaxChannelNumber;

            var is10Ch = maxch > 8;
            CenterAlarm.DKFDownMask.Where(x => x.AlarmIndex == MODEMSCREEN || x.AlarmIndex == AUTOMASKSCREEN).ToList().ForEach(y => y.IsSupported = is10Ch);

            #endregion



        }

        /// <summary>
        /// On the device tab, the selected channel's block is read; index 0 is the band block and 1
        /// to 10 map to IDs 101 to 110. Every call adds the standard blocks. A first read adds
        /// every screen; later reads add only the open tab.
        /// </summary>
        private List<int> GetReadIDs(bool firstRead = false)
        {
            var ret = new List<int>();
            if (TabSelect.MomText == DEVICESCREEN.ToString())
            {
                // A null channel index is treated as "0", the band block. Indexes outside 0 to 10
                // add no channel block.
                if ((Int32.TryParse(ModeView.ActDKFChannelIndex.MomText ?? "0", out int valnum)))
                {
                    switch (valnum)
                    {
                        case 0:
                            ret.Add(BANDindex);
                            break;
                        case 1:
                            ret.Add(CH1index);
                            break;
                        case 2:
                            ret.Add(CH2index);
                            break;
                        case 3:
                            ret.Add(CH3index);
                            break;
                        case 4:
                            ret.Add(CH4index);
                            break;
                        case 5:
                            ret.Add(CH5index);
                            break;
                        case 6:
                            ret.Add(CH6index);
                            break;
                        case 7:
                            ret.Add(CH7index);
                            break;
                        case 8:
                            ret.Add(CH8index);
                            break;
                        case 9:
                            ret.Add(CH9index);
                            break;
                        case 10:
                            ret.Add(CH10index);
                            break;
                        default:
                            break;
                    }
                }
            }

            #region Standard Refreshes

            ret.Add(1);
            ret.Add(LMODULEBLOCK);
            ret.Add(HMODULEBLOCK);
            ret.Add(DKFCOMMONBLOCK);
            #endregion

            #region Exception Add

            // A first read covers the band, CH1 to CH8 and every screen ID. CH9, CH10 and
            // POWERMANAGERSCREEN are not added here. FIRSTTIMESCREEN and DETAILEDINFOSCREEN are
            // both 8, so that ID is listed twice.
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
                ret.Add(AUTOMASKSCREEN);

                if (_factorymode)
                {
                    ret.Add(FACTORYSCREEN);
                }
            }
            else
            {
                if (TabSelect.MomText == ISOLSCREEN.ToString())
                {
                    ret.Add(ISOLSCREEN);
                }
                if (TabSelect.MomText == SPECSCREEN.ToString())
                {
                    ret.Add(SPECSCREEN);
                }
                if (TabSelect.MomText == MODEMSCREEN.ToString())
                {
                    ret.Add(MODEMSCREEN);
                }
                if (TabSelect.MomText == AUTOMASKSCREEN.ToString())
                {
                    ret.Add(AUTOMASKSCREEN);
                }
                if (TabSelect.MomText == NETWORKSCREEN.ToString())
                {
                    ret.Add(NETWORKSCREEN);
                }
                if (TabSelect.MomText == ALARMSCREEN.ToString())
                {
                    ret.Add(ALARMSCREEN);
                }
                if (TabSelect.MomText == SNMPSCREEN.ToString())
                {
                    ret.Add(SNMPSCREEN);
                }
                if (TabSelect.MomText == EXTALARMSCREEN.ToString())
                {
                    ret.Add(EXTALARMSCREEN);
                }

                // ID 1 is already in the list, so with function 20 the ID-1 blocks are listed
                // twice.
                if (DevCapabilities.IsFunctionAvailable(20))
                {
                    ret.Add(1);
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

        /// <summary>
        /// Each object is read in its own request and the result is not inspected. The method
        /// returns true whenever the list is non-empty, and false for null or empty input. The
        /// device type is read last.
        /// </summary>
        protected bool ReadCustomList(List<SNMPCommandField> fieldList)
        {

            if (fieldList != null && fieldList.Count > 0)
            {
                // ProgressMax counts fields, but Progress advances once per object read.
                _historyInfo.ProgressMax = fieldList.Count;
                var readfields = new List<object>();
                foreach (var field in fieldList)
                {
                    readfields.Add(field.SNMPObject);
                    if (field.SNMPObjectIni != null)
                    {
                        readfields.Add(field.SNMPObjectIni);
                    }
                    if (field.SNMPObjectFac != null)
                    {
                        readfields.Add(field.SNMPObjectFac);
                    }
                }
                readfields.Add(GenProps.DeviceType.SNMPObject);

                bool retval = true;
                foreach (var snmpoff in readfields)
                {
                    _actconnection?.Read(new List<object>() { snmpoff }, out List<object> readresult);

                    _historyInfo.Progress += 1;
                }
                return retval;
            }
            return false;
        }

        #endregion

        #region ReadCycle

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
        /// Serial and CSD links use the overlapped read when enabled; their values are applied in
        /// the response callback. Otherwise, and on other links, the read is synchronous and
        /// RefreshValues runs after every chunk. Each failed request adds one failed cycle.
        /// </summary>
        private bool ReadByDeviceList(List<object> devicelist, bool refreshmodeauto = true, bool refreshnow = false, RefreshSettings refreshSettings = null)
        {
            if (_actconnection is ChannelSerial || _actconnection is ChannelCSD)
            {
                // The response timeout is 12000 on CSD and 11000 on a plain serial link.
                int responseTimeout = _actconnection is ChannelCSD ? 12000 : 11000;
                if (DoOverlappedIfSerial)
                {
                    // A caller's RefreshSettings wins. Without one, the chunk gets CycleID
                    // _lastCycleID + 1, so every chunk sent before the first reply shares the same
                    // ID. A true return means the request was accepted; the values arrive later in
                    // the response callback.
                    if (_actconnection.Read(devicelist, out List<object> results,
                        new ChannelSNMPBase.SNMP_Params()
                        {
                            SyncGet = false,
                            ReqTimeout = responseTimeout,
                            FallbackToSingleReRequest = false,
                            ResponseFunc = BRTL33_SNMPGetOverlappedResponseCallback,
                            GetResponseCallbackOptionalParam = refreshSettings ?? new RefreshSettings()
                            {
                                Refreshmodeauto = refreshmodeauto,
                                Refreshnow = refreshnow,
                                CycleID = _lastCycleID + 1
                            },

                            ResponseTimeoutFunc = BRTL33_SNMPGetOverlappedResponseTimeoutCallback
                        }))
                    {
                        return true;
                    }
                    else
                    {
                        _failedcycles++;
                        return false;
                    }
                }
                else
                {
                    // A synchronous serial read uses chunks of 8 and timeout 10000.
                    if (_actconnection.Read(devicelist, out List<object> results,
                        new ChannelSNMPBase.SNMP_Params()
                        {
                            SyncGet = true,
                            ReqTimeout = 10000,
                            PreferredChunkSize = 8
                        }))
                    {
                        RefreshValues(refreshmodeauto, refreshnow);
                        return true;
                    }
                    else
                    {
                        _failedcycles++;
                        return false;
                    }
                }
            }

            // Non-serial links read synchronously with chunks of 14.
            if (_actconnection.Read(devicelist, out List<object> results2,
                                    new ChannelSNMPBase.SNMP_Params()
                                    {
                                        SyncGet = true,
                                        ReqTimeout = 10000,
                                        PreferredChunkSize = 14
                                    }))
            {
                RefreshValues(refreshmodeauto, refreshnow);
                return true;
            }
            else
            {
                _failedcycles++;
                return false;
            }
        }


        /// <summary>
        /// All fields of the selected IDs are read in one request. A failed read counts one failed
        /// cycle and skips every sync below. customReadIDs is not used on this path.
        /// </summary>
        protected bool SyncMode(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (_actconnection != null)
            {
                // DevCommands sits under DEVICESCREEN and is skipped by the post-work writes. This
                // call at the start of each cycle is where queued commands such as RecallFactory
                // are actually sent.
                SetFields(DevCommands.FieldList, ActTargetIP);

                // While the first cycle lasts, this reads every screen's block. Afterwards only
                // the standard blocks and the open tab are read.
                if (!_actconnection.Read(GetFieldList(_deviceblocks, GetReadIDs(_firstcycle)), out List<object> cresponse, ActTargetIP))
                {
                    _failedcycles += 1;
                    return false;
                }

                #region LogicForNonOverlappedProtocol

                HistoryData.SyncData(refreshmodeauto, refreshnow);
                SetFields(HistoryData.FieldList, ActTargetIP);

                CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                SetFields(CenterAlarm.FieldList, ActTargetIP);

                GenProps.SyncData(refreshmodeauto, refreshnow);
                SetFields(GenProps.FieldList, ActTargetIP);

                // Capabilities are always synced with auto refresh and refresh-now both on,
                // whatever the cycle mode. The visibility rules depend on this.
                DevCapabilities.SyncData(true, true);

                CenterProp.SyncData(refreshmodeauto, refreshnow);
                CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));

                SetFields(CenterProp.FieldList, ActTargetIP);

                // A disabled module is neither synced nor written in this cycle.
                if (!LModule.ISModuleDisabled())
                {
                    LModule.SyncData(refreshmodeauto, refreshnow);
                    LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));

                    SetFields(LModule.FieldList, ActTargetIP);
                    LModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
                }
                if (!HModule.ISModuleDisabled())
                {
                    HModule.SyncData(refreshmodeauto, refreshnow);
                    HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));

                    SetFields(HModule.FieldList, ActTargetIP);
                    HModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
                }


                DigitKF.SyncData(refreshmodeauto, refreshnow);
                SetFields(DigitKF.FieldList, ActTargetIP);

                DigitKF.UpLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.UPLINK));
                DigitKF.DownLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.DOWNLINK));

                var n = 0;
                var maxch = 0;
                var maxch2 = 0;
                var chnum = 0;
                int.TryParse(DigitKF.OperationalMode.FieldObject.MomText, out n);
                int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.MomText, out maxch);
                int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.MomText, out maxch2);
                int.TryParse(DigitKF.ChannelNumber.FieldObject.MomText, out chnum);
                ModeView.ValidateChannelSettings(maxch, maxch2, (DKFMode)n, chnum, 0, refreshmodeauto, refreshnow);
                var maxchUp = maxch;
                var maxchDown = maxch2;
                // maxch and maxch2 are copied into maxchUp and maxchDown because both are
                // reassigned just below with the ini and factory values. The lambda runs later on
                // the UI thread and would otherwise read those later values. Exceptions inside it
                // are dropped, so a failed mode-list update does not reach the dispatcher.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        ModeView.ValidateandChangeModesCollection(maxchUp, maxchDown);
                    }
                    catch
                    {
                    }
                }));
                int.TryParse(DigitKF.OperationalMode.FieldObject.INITEXT, out n);
                int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.INITEXT, out maxch);
                int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.INITEXT, out maxch2);
                int.TryParse(DigitKF.ChannelNumber.FieldObject.INITEXT, out chnum);
                ModeView.ValidateChannelSettings(maxch, maxch2, (DKFMode)n, chnum, 1, true);

                int.TryParse(DigitKF.OperationalMode.FieldObject.FactoryText, out n);
                int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.FactoryText, out maxch);
                int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.FactoryText, out maxch2);
                int.TryParse(DigitKF.ChannelNumber.FieldObject.FactoryText, out chnum);
                ModeView.ValidateChannelSettings(maxch, maxch2, (DKFMode)n, chnum, 2, true);

                var n2 = 0;
                int.TryParse(ModeView.ActDKFChannelIndex.MomText, out n2);
                ModeView.SetDevMode(DigitKF.GetDeviceMode(n2));

                // This runs until a known offset mode is found once.
                if (_validateOffsetMode)
                {
                    //get possible offset from each fields each field even if they are not avail atm
                    var mode = HandleOffsetMode(out _validateOffsetMode);
                    //handle logic with them through.
                    if (mode != OffsetMode.Unknown)
                    {
                        ModeView.ActDKFChannelOffset.MomText = ((int)mode).ToString();
                    }

                }
                // The channel offset control is hidden in band mode.
                ModeView.ActDKFChannelOffset.ControlVisible = ModeView.ActChannelMode == DKFChannelMode.BANDMODE ? Visibility.Collapsed : Visibility.Visible;

                if (DevCapabilities.IsFunctionAvailable(20))
                {
                    PowerMan.SyncData(refreshmodeauto, refreshnow);
                    PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
                    SetFields(PowerMan.FieldList, ActTargetIP);
                }

                // While the network tab is open, these settings are synced with auto refresh off.
                // The same rule is applied to the SNMP, external alarm and factory tabs below.
                var KeepDisplayValues = (_tabselect.MomText == NETWORKSCREEN.ToString());
                NetworkSettings.SyncData(refreshmodeauto && !KeepDisplayValues, refreshnow);
                SetFields(NetworkSettings.FieldList, ActTargetIP);


                KeepDisplayValues = _tabselect.MomText == SNMPSCREEN.ToString();
                SNMPSettings.SyncData(refreshmodeauto && !KeepDisplayValues, refreshnow);
                SetFields(SNMPSettings.FieldList, ActTargetIP);

                ISOLHandler.SyncData(refreshmodeauto, refreshnow);
                SetFields(ISOLHandler.FieldList, ActTargetIP);
                SetFields(ISOLHandler.UplinkISOL.FieldList, ActTargetIP);
                SetFields(ISOLHandler.DownlinkISOL.FieldList, ActTargetIP);

                // The spectrum point count is span divided by 25000, plus 1. For example, min
                // 380000000 and max 385000000 give 200 + 1 = 201 points. The ISOL step is 100000,
                // so the same span gives 51.
                double upminfreq = _deviceparameters.GetMin("FREQUP", null, null);
                double downminfreq = _deviceparameters.GetMin("FREQDOWN", null, null);
                double upmaxfreq = _deviceparameters.GetMax("FREQUP", null, null);
                double downmaxfreq = _deviceparameters.GetMax("FREQDOWN", null, null);

                SpecAnalHandler.UplinkSpec.ModifySpectrumLimits(upminfreq, (int)((upmaxfreq - upminfreq) / 25000d) + 1, upminfreq < downminfreq);
                SpecAnalHandler.DownlinkSpec.ModifySpectrumLimits(downminfreq, (int)((downmaxfreq - downminfreq) / 25000d) + 1, !(upminfreq < downminfreq));
                ISOLHandler.ModifySpectrumLimits(upminfreq, downminfreq, (int)((downmaxfreq - downminfreq) / 100000d) + 1);

                SpecAnalHandler.SyncData(refreshmodeauto, refreshnow);
                SetFields(SpecAnalHandler.GetFields(), ActTargetIP);

                KeepDisplayValues = _tabselect.MomText == EXTALARMSCREEN.ToString();
                ExtAlarms.SyncData(refreshmodeauto && !KeepDisplayValues, refreshnow);
                ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
                SetFields(ExtAlarms.FieldList, ActTargetIP);

                KeepDisplayValues = _tabselect.MomText == FACTORYSCREEN.ToString();

                FactorySettings.SyncData(refreshmodeauto && !KeepDisplayValues, refreshnow);

                FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
                FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);
                FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
                FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);
                FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
                FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);
                FactorySettings.UplinkMuteTable.SyncData(refreshmodeauto, refreshnow);

                FactorySettings.AmpCompUp.SyncData(refreshmodeauto, refreshnow);
                FactorySettings.AmpCompDown.SyncData(refreshmodeauto, refreshnow);

                SetFields(FactorySettings.FieldList, ActTargetIP);

                SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
                SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);
                SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
                SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);
                SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
                SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);
                SetFields(FactorySettings.UplinkMuteTable.FieldList, ActTargetIP);

                SetFields(FactorySettings.AmpCompDown.FieldList, ActTargetIP);
                SetFields(FactorySettings.AmpCompUp.FieldList, ActTargetIP);

                DevCommands.SyncData(refreshmodeauto, refreshnow);

                // The alarm mask is not refreshed while the alarm tab is open.
                if(_tabselect.MomText != ALARMSCREEN.ToString())
                    CenterAlarm.RefreshAlarmMask();

                // FEAT values are not refreshed while the factory tab is open.
                if (_tabselect.MomText != FACTORYSCREEN.ToString())
                {
                    FactorySettings.RefreshFEAT();
                    FactorySettings.RefreshSDRFEAT();
                }

                UserManager.ExecuteAction();
                ConfigManager.ExecuteAction();
                HandleOptionalCapabilities();
                HistoryData.FetchTables();

                #endregion


                // With no SNMPVERSION key, the v3 options keep whatever visibility they had.
                if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                {
                    int n3 = -1;
                    var a3 = int.TryParse( _actconnection.GetConnectionParameters()["SNMPVERSION"] , out n3);
                    if (n3 == 5)
                    { 
                        // we are verison 3 we need to include v3 options if we dont they are already included
                        if (_usermanager.V3UserNames != null)
                        {
                            SNMPSettings.Row1.RefreshUserNames(_usermanager.V3UserNames);
                            SNMPSettings.Row2.RefreshUserNames(_usermanager.V3UserNames);
                            SNMPSettings.Row3.RefreshUserNames(_usermanager.V3UserNames);
                            SNMPSettings.Row4.RefreshUserNames(_usermanager.V3UserNames);
                            SNMPSettings.Row5.RefreshUserNames(_usermanager.V3UserNames);
                        }
                        SNMPV3Options.ControlVisible = Visibility.Visible;
                    }
                    else
                    {
                        SNMPV3Options.ControlVisible = Visibility.Collapsed;

                    }

                }

                // A completed sync clears the failure count. RefreshValues uses the instance flags
                // here, not this method's arguments.
                _failedcycles = 0;
                RefreshValues(_refreshmodeauto, _refreshnow);

                return true;
            }
            return false;
        }

        protected bool OverlappedMode(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (_actconnection != null)
            {
                // Queued commands are written before any read, matching SyncMode. DEVICESCREEN
                // blocks are written nowhere else.
                SetFields(DevCommands.FieldList, ActTargetIP);
                var retVal = true;
                var getFactoryFields = true;
                var getIniVal = true;
                // Display index 0 reads only live values, 1 adds ini values, and 2 adds factory
                // values. Any other number, or text that does not parse, keeps both extras on.
                if ((Int32.TryParse(DisplayValueIndex.MomText, out int valnum)))
                {
                    switch (valnum)
                    {
                        case 0:
                            getFactoryFields = false;
                            getIniVal = false;
                            break;
                        case 1:
                            getFactoryFields = false;
                            getIniVal = true;
                            break;
                        case 2:
                            getFactoryFields = true;
                            getIniVal = false;
                            break;
                        default:
                            break;
                    }
                }
                // Overlapped mode always asks for the non-first-read ID set. The all-screens first
                // read happens only in SyncMode.
                var defblocks = GetReadIDs(false);
                List<List<object>> readFieldLists = null;

                // A custom ID list replaces the whole cycle. The forced queue and the default
                // blocks are not touched, and the listed blocks are synced with auto refresh and
                // refresh-now both on.
                if (customReadIDs != null && customReadIDs.Count > 0)
                {
                    readFieldLists = GetFieldDoubleList(_deviceblocks, customReadIDs, 8, getFactoryFields, getIniVal);
                    foreach (var fieldchunk in readFieldLists)
                    {
                        retVal &= ReadByDeviceList(fieldchunk, refreshmodeauto, refreshnow, new RefreshSettings() { Refreshmodeauto = true, Refreshnow = true });
                    }

                    _deviceblocks.Where(x => customReadIDs.Contains(x.Item1))?.ToList()?.ForEach(x => x.Item2.SyncData(true, true));

                    return retVal;
                }

                // At most one forced block is taken per cycle; the rest stay queued for later
                // cycles. Forced reads use chunks of 12 and CycleID 0, so they never drive the
                // numbered-cycle refresh.
                if (_forceSyncQueue.TryDequeue(out Tuple<int, bool> blockidIsMaster))
                {
                    readFieldLists = GetFieldDoubleList(_deviceblocks, new List<int> { blockidIsMaster.Item1 }, 12, getFactoryFields, getIniVal);
                    for (int i = 0; i < readFieldLists.Count; i++)
                    {
                        var fieldchunk = readFieldLists[i];

                        // Only the last chunk carries the queued master flag as Refreshnow.
                        // Earlier chunks use the current _refreshnow. Every chunk carries BlockID,
                        // so each reply re-syncs that block.
                        if (i == readFieldLists.Count - 1)
                        {
                            retVal &= ReadByDeviceList(fieldchunk, refreshmodeauto, refreshnow, new RefreshSettings() { Refreshmodeauto = _refreshmodeauto, Refreshnow = blockidIsMaster.Item2, CycleID = 0, BlockID = blockidIsMaster.Item1 });
                        }
                        else
                        {
                            retVal &= ReadByDeviceList(fieldchunk, refreshmodeauto, refreshnow, new RefreshSettings() { Refreshmodeauto = _refreshmodeauto, Refreshnow = _refreshnow, CycleID = 0 ,BlockID=blockidIsMaster.Item1});
                        }
                    }
                    // The forced block is removed from the default list so it is not read twice
                    // this cycle. List.Remove drops only the first occurrence, so an ID listed
                    // twice is still read once more.
                    defblocks.Remove(blockidIsMaster.Item1);
                }

                readFieldLists = GetFieldDoubleList(_deviceblocks, defblocks, 14, getFactoryFields, getIniVal);
                foreach (var fieldchunk in readFieldLists)
                {
                    retVal &= ReadByDeviceList(fieldchunk, refreshmodeauto, refreshnow);
                }

                HistoryData.FetchTables();
                return retVal;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Serial and CSD links always take the chunked path, even with overlapping off;
        /// ReadByDeviceList then switches to synchronous chunks.
        /// </summary>
        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (_actconnection is ChannelCSD || _actconnection is ChannelSerial)
            {
                return OverlappedMode(refreshmodeauto, refreshnow, customReadIDs);
            }
            return SyncMode(refreshmodeauto, refreshnow, customReadIDs);
        }

        /// <summary>
        /// The stopwatch stops when the token is reached. The post-work runs on the thread that
        /// invokes this callback. MakeAnotherCycle ends the worker's wait loop early.
        /// </summary>
        public void BRTL33_SNMPCycleToken(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
        {
            context.Stop();

            
            DeviceWork_PostWork();

            TTime.SetMomValue(context.ElapsedMilliseconds.ToString());
            MakeAnotherCycle = true;
            SNMPOverlappedResponseManager.Instance.KillJob(sender.RequestID);
        }

        /// <summary>
        /// On timeout, no field writes are done, but block states, capabilities and one-shot tasks
        /// still run.
        /// </summary>
        public void BRTL33_SNMPCycleTokenTimeout(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
        {
            DeviceWork_PostWork(false);
            MakeAnotherCycle = true;
        }
        public void BRTL33_SNMPGetOverlappedResponseCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender,
            SNMPOverlappedResponseParamsContext context,
            IList<Variable> response)
        {
            RefreshSettings refreshSettings = new RefreshSettings();
            if(context.GetResponseCallbackOptionalParam!=null &&context.GetResponseCallbackOptionalParam is RefreshSettings)
            {
                refreshSettings = (RefreshSettings)context.GetResponseCallbackOptionalParam;
            }
            ChannelSNMPBase.ParseResponseFieldValues(context.Fields, response);

            // Only the first response of a numbered cycle triggers RefreshValues. Every chunk of
            // one cycle is tagged with _lastCycleID + 1. With _lastCycleID at 3, all chunks carry
            // 4; the first reply refreshes and sets the counter to 4, and the rest fail this test.
            // Cycle 1 only advances the counter without a refresh. Forced-block reads carry
            // CycleID 0 and never pass here.
            if (refreshSettings.CycleID != _lastCycleID &&refreshSettings.CycleID >_lastCycleID)
            {
                if (refreshSettings.CycleID>1)
                {
                    RefreshValues(refreshSettings.Refreshmodeauto, refreshSettings.Refreshnow);
                }
                
                _lastCycleID = refreshSettings.CycleID;
            }

            // BlockID 0 means no block sync. Because DEVICESCREEN is also 0, blocks registered
            // under DEVICESCREEN can never be synced from this callback.
            if (refreshSettings.BlockID!=0)
            {
                _deviceblocks.Where(x => x.Item1 == refreshSettings.BlockID)?.ToList()?.ForEach(x => x.Item2.SyncData(refreshSettings.Refreshmodeauto, refreshSettings.Refreshnow));
            }
            _failedcycles = 0;
        }
        public void BRTL33_SNMPGetOverlappedResponseTimeoutCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender,
           SNMPOverlappedResponseParamsContext context)
        {
            // Every timed-out request counts one failed cycle, so more than three in a row put the
            // plugin in ERROR until a response clears the count.
            _failedcycles++;
        }

        private void RefreshValues(bool refreshmodeauto = true, bool refreshnow = false)
        {

            // History and alarms are synced first because later blocks read CenterAlarm's alarm
            // state lists.
            HistoryData.SyncData(refreshmodeauto, refreshnow);

            CenterAlarm.SyncData(refreshmodeauto, refreshnow);
            

            foreach (var deviceblock in _deviceblocks)
            {
                // This uses the same write-and-requeue rule as DeviceWork_PostWork. DEVICESCREEN
                // blocks are written only at the start of a cycle, and factory blocks are written
                // explicitly below.
                if (deviceblock.Item1 != DEVICESCREEN && deviceblock.Item1 != FACTORYSCREEN && 0 < SetFields(deviceblock.Item2.FieldList, ActTargetIP))
                {
                    _forceSyncQueue.Enqueue(new Tuple<int, bool>(deviceblock.Item1, false));
                }
            }

            GenProps.SyncData(refreshmodeauto, refreshnow);
            DevCapabilities.SyncData(true, true);
            CenterProp.SyncData(refreshmodeauto, refreshnow);
            CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));

            if (!LModule.ISModuleDisabled())
            {
                LModule.SyncData(refreshmodeauto, refreshnow);
                LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
                SetFields(LModule.FieldList, ActTargetIP);
                LModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
            }
            if (!HModule.ISModuleDisabled())
            {
                HModule.SyncData(refreshmodeauto, refreshnow);
                HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
                SetFields(HModule.FieldList, ActTargetIP);
                HModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
            }

            DigitKF.SyncData(refreshmodeauto, refreshnow);
            SetFields(DigitKF.FieldList, ActTargetIP);

            // This matches IDs 100 to 108 and also 201, 202 and 203, because those are above
            // BANDindex too. The module and common DKF blocks are therefore synced a second time
            // in this pass, and CH9 and CH10 are never synced here.
            DeviceBlocks.Where(b => b.Item1 >= BANDindex && b.Item1 != CH10index &&  !(b.Item1 == CH9index)).ToList().ForEach(x => x.Item2.SyncData(refreshmodeauto, refreshnow));


            var adapgain = CenterProp.GetAdapGainState();

            // Channel gain fields are editable only while adaptive gain is off. CH9 and CH10 are
            // not in this list and keep their previous state.
            new List<CommandField>() {
                DigitKF.UpLink.CH1.ChannelGainLevel.FieldObject,
                DigitKF.UpLink.CH2.ChannelGainLevel.FieldObject,
                DigitKF.UpLink.CH3.ChannelGainLevel.FieldObject,
                DigitKF.UpLink.CH4.ChannelGainLevel.FieldObject,
                DigitKF.UpLink.CH5.ChannelGainLevel.FieldObject,
                DigitKF.UpLink.CH6.ChannelGainLevel.FieldObject,
                DigitKF.UpLink.CH7.ChannelGainLevel.FieldObject,
                DigitKF.UpLink.CH8.ChannelGainLevel.FieldObject,
                DigitKF.UpLink.Band.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.CH1.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.CH2.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.CH3.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.CH4.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.CH5.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.CH6.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.CH7.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.CH8.ChannelGainLevel.FieldObject,
                DigitKF.DownLink.Band.ChannelGainLevel.FieldObject,
            }.ForEach(x =>
            x.IsEnabled = !adapgain
            );

            DigitKF.UpLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.UPLINK));
            DigitKF.DownLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.DOWNLINK));



            var n = 0;
            var maxch = 0;
            var maxch2 = 0;
            var chnum = 0;
            int.TryParse(DigitKF.OperationalMode.FieldObject.MomText, out n);
            int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.MomText, out maxch);
            int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.MomText, out maxch2);
            int.TryParse(DigitKF.ChannelNumber.FieldObject.MomText, out chnum);
            ModeView.ValidateChannelSettings(maxch, maxch2, (DKFMode)n, chnum, 0, refreshmodeauto, refreshnow);
            var maxchUp = maxch;
            var maxchDown = maxch2;
            // The limits are copied into separate locals for the same reason as in SyncMode. maxch
            // and maxch2 are overwritten with ini and factory values before the dispatcher runs
            // this lambda.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    ModeView.ValidateandChangeModesCollection(maxchUp, maxchDown);
                }
                catch
                {
                }
            }));
            int.TryParse(DigitKF.OperationalMode.FieldObject.INITEXT, out n);
            int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.INITEXT, out maxch);
            int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.INITEXT, out maxch2);
            int.TryParse(DigitKF.ChannelNumber.FieldObject.INITEXT, out chnum);
            // Index 1 validates the ini values and index 2 the factory values, both with refresh
            // forced on. Failed parses leave 0.
            ModeView.ValidateChannelSettings(maxch, maxch2, (DKFMode)n, chnum, 1, true);

            int.TryParse(DigitKF.OperationalMode.FieldObject.FactoryText, out n);
            int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.FactoryText, out maxch);
            int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.FactoryText, out maxch2);
            int.TryParse(DigitKF.ChannelNumber.FieldObject.FactoryText, out chnum);
            ModeView.ValidateChannelSettings(maxch, maxch2, (DKFMode)n, chnum, 2, true);

            var n2 = 0;
            int.TryParse(ModeView.ActDKFChannelIndex.MomText, out n2);
            ModeView.SetDevMode(DigitKF.GetDeviceMode(n2));

            if (_validateOffsetMode)
            {
                //get possible offset from each fields each field even if they are not avail atm
                var mode = HandleOffsetMode(out _validateOffsetMode);
                //handle logic with them through.
                if (mode != OffsetMode.Unknown)
                {
                    ModeView.ActDKFChannelOffset.MomText = ((int)mode).ToString();
                }
            }
            ModeView.ActDKFChannelOffset.ControlVisible = ModeView.ActChannelMode == DKFChannelMode.BANDMODE ? Visibility.Collapsed : Visibility.Visible;

            if(DevCapabilities.IsFunctionAvailable(20))
            {
                PowerMan.SyncData(refreshmodeauto, refreshnow);
                PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
                SetFields(PowerMan.FieldList, ActTargetIP);
            }

            var KeepDisplayValues = (_tabselect.MomText == NETWORKSCREEN.ToString());
            NetworkSettings.SyncData(refreshmodeauto && !KeepDisplayValues, refreshnow);
            SetFields(NetworkSettings.FieldList, ActTargetIP);


            KeepDisplayValues = _tabselect.MomText == SNMPSCREEN.ToString();
            SNMPSettings.SyncData(refreshmodeauto && !KeepDisplayValues, refreshnow);
            SetFields(SNMPSettings.FieldList, ActTargetIP);

            ISOLHandler.SyncData(refreshmodeauto, refreshnow);
            SetFields(ISOLHandler.FieldList, ActTargetIP);
            SetFields(ISOLHandler.UplinkISOL.FieldList, ActTargetIP);
            SetFields(ISOLHandler.DownlinkISOL.FieldList, ActTargetIP);

            double upminfreq = _deviceparameters.GetMin("FREQUP", null, null);
            double downminfreq = _deviceparameters.GetMin("FREQDOWN", null, null);
            double upmaxfreq = _deviceparameters.GetMax("FREQUP", null, null);
            double downmaxfreq = _deviceparameters.GetMax("FREQDOWN", null, null);

            SpecAnalHandler.UplinkSpec.ModifySpectrumLimits(upminfreq, (int)((upmaxfreq - upminfreq) / 25000d) + 1, upminfreq < downminfreq);
            SpecAnalHandler.DownlinkSpec.ModifySpectrumLimits(downminfreq,(int)((downmaxfreq - downminfreq) / 25000d) + 1, !(upminfreq < downminfreq));
            ISOLHandler.ModifySpectrumLimits(upminfreq, downminfreq, (int)((downmaxfreq - downminfreq) / 100000d) + 1);

            SpecAnalHandler.SyncData(refreshmodeauto, refreshnow);
            SetFields(SpecAnalHandler.GetFields(), ActTargetIP);

            KeepDisplayValues = _tabselect.MomText == EXTALARMSCREEN.ToString();
            ExtAlarms.SyncData(refreshmodeauto && !KeepDisplayValues, refreshnow);
            ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
            SetFields(ExtAlarms.FieldList, ActTargetIP);

            KeepDisplayValues = _tabselect.MomText == FACTORYSCREEN.ToString();

            FactorySettings.SyncData(refreshmodeauto && !KeepDisplayValues, refreshnow);
            FactorySettings.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
            FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkMuteTable.SyncData(refreshmodeauto, refreshnow);

            FactorySettings.AmpCompUp.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.AmpCompDown.SyncData(refreshmodeauto, refreshnow);

            SetFields(FactorySettings.FieldList, ActTargetIP);

            SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.UplinkMuteTable.FieldList, ActTargetIP);

            SetFields(FactorySettings.AmpCompDown.FieldList, ActTargetIP);
            SetFields(FactorySettings.AmpCompUp.FieldList, ActTargetIP);

            DevCommands.SyncData(refreshmodeauto, refreshnow);

            if (_tabselect.MomText != ALARMSCREEN.ToString())
                CenterAlarm.RefreshAlarmMask();

            if (_tabselect.MomText != FACTORYSCREEN.ToString())
            {
                FactorySettings.RefreshFEAT();
                FactorySettings.RefreshSDRFEAT();
            }
            UserManager.ExecuteAction();
            ConfigManager.ExecuteAction();
            HandleOptionalCapabilities();

            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int n4 = -1;
                var a4 = int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out n4);
                if (n4 == 5)
                {
                    // we are verison 3 we need to include v3 options if we dont they are already included
                    if (_usermanager.V3UserNames != null)
                    {
                        SNMPSettings.Row1.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row2.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row3.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row4.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row5.RefreshUserNames(_usermanager.V3UserNames);
                    }
                    SNMPV3Options.ControlVisible = Visibility.Visible;
                }
                else
                {
                    SNMPV3Options.ControlVisible = Visibility.Collapsed;

                }
            }


            // The first cycle lasts two RefreshValues calls. After that, auto refresh is switched
            // off, refresh-now is set, and the property-changed handlers start reacting.
            if (_firstcycle)
            {
                _firstCycleCounter -= 1;
            }

            if (_firstcycle && _firstCycleCounter <= 0)
            {
                _firstcycle = false;
                _firstCycleCounter = 0;
                _refreshmodeauto = false;
                _refreshnow = true;
                if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                {
                    int n4 = -1;
                    var a4 = int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out n4);
                    if (n4 == 5)
                    {
                        // On SNMP v3 with first-time setup not done and not in factory mode, the
                        // tab jumps to user management. MessageBox.Show blocks whichever thread is
                        // running RefreshValues until it is dismissed, and no further refresh runs
                        // on that thread meanwhile.
                        if (GenProps.FirstTimeSetup.FieldObject.MomText == "0" && !_factorymode)
                        {
                            TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
                            MessageBox.Show(CurrentLanguage == Language.Hungarian ? "Ez az eszköz még a gyári alapértelmezett felhasználói beállításokat tartalmazza.\nAz eszköz paramétereit ilyen állapotban csak kiolvasni lehet, megváltoztatni nem.\nA paraméterváltoztatás engedélyezéséhez el kell végezni az ún. \"first-time setup\" procedúrát. " : "This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ", "First Time Setup");
                        }
                    }
                }
                // The user list refresh is only queued here. It runs at a later
                // UserManager.ExecuteAction.
                ParseCommand(CommandCode.V3USER_REFRESH);
            }

            // A completed refresh clears the failure count, including refreshes run from a
            // response callback.
            _failedcycles = 0;
        }

        /// <summary>
        /// Only CH1 of each link is consulted. A known result is applied to CH1 to CH8 of both
        /// links through CHANGE_OFFSET, and recheckNeeded becomes false. The caller then stops
        /// validating for the rest of this instance's life. Unknown keeps the check running every
        /// refresh.
        /// </summary>
        protected OffsetMode HandleOffsetMode(out bool recheckNeeded)
        {
            OffsetMode UpResult = OffsetMode.Unknown;
            OffsetMode DownResult = OffsetMode.Unknown;
            recheckNeeded = false;

            // Up Link
            UpResult = DigitKF.UpLink.CH1.GetCommonOffsetMode(true);


            // Down Link
            DownResult = DigitKF.DownLink.CH1.GetCommonOffsetMode(true);

            var matchedOffsetMode = AreTheTwoLinkOffsetModesIdentical(UpResult, DownResult, out var isResetNeeded);

            if (matchedOffsetMode != OffsetMode.Unknown)
            {
                ParseCommand(CommandCode.CHANGE_OFFSET, ((int)matchedOffsetMode).ToString());
                recheckNeeded = false;
                return matchedOffsetMode;
            }
            recheckNeeded = true;
            return OffsetMode.Unknown;


        }

        /// <summary>
        /// The uplink mode wins whenever it is known, whatever the downlink says. Up A with down
        /// Unknown returns A. Up Unknown returns Unknown even when the downlink is known.
        /// syncNeeded is true exactly when the two modes are equal.
        /// </summary>
        internal static OffsetMode AreTheTwoLinkOffsetModesIdentical(OffsetMode mode1, OffsetMode mode2, out bool syncNeeded)
        {
            syncNeeded = mode1 == mode2;
            if (mode1 != OffsetMode.Unknown)
                return mode1;
            return OffsetMode.Unknown;
        }

        private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
        {
            var ret = 0;
            if (fieldstoread != null)
            {
                foreach (var field in fieldstoread)
                {
                    if (field.ReadField(actip))
                    {
                        ret += 1;

                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns how many fields accepted a write; callers queue a re-read when it is above 0.
        /// Each accepted write is followed by a 1 ms pause. A null list returns 0.
        /// </summary>
        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            var ret = 0;
            if (fieldstoset != null)
            {
                foreach (var field in fieldstoset)
                {
                    if (field.SetField(actip))
                    {
                        ret += 1;
                        Thread.Sleep(1);
                    }
                }
            }
            return ret;
        }
        #endregion

        #region Capture ScreenShot

        /// <summary>
        /// The name is device type and serial joined with no separator.
        /// </summary>
        public void Capture_Click(Window act)
        {
            var name = "";
            if (GenProps != null)
            {
                name = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
            }
            HelperClass.CreateScreenShot(act, name);
        }

        /// <summary>
        /// This must run on the UI thread; every caller wraps it in Dispatcher.Invoke.
        /// </summary>
        internal static void CaptureScreen(List<string> screens)
        {
            string screenfile;
            HelperClass.CreateScreenShot(Application.Current.MainWindow, out screenfile, "");
            screens.Add(screenfile);
        }

        void CreateDocument()
        {
            bool doScreenhots = true;

            // CreateDocument runs on a worker thread, so the confirmation is shown through
            // Dispatcher.Invoke, which waits for the answer. In factory mode it runs without
            // asking.
            if (!_factorymode)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var resw = MessageBox.Show("The control software will change the operational mode of the software defined radio modules while the screenshots are being created.\nThis might include enabling channels that are currently disabled, or putting the device into band operational mode.\nAt the end of the procedure, the initial settings will be recalled.\nAre you sure you want to proceed ? ", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    doScreenhots = resw == MessageBoxResult.Yes;
                });
            }
            if (doScreenhots)
            {
                Window window = null;
                var wait = CurrentLanguage == Language.Hungarian ? "Képkészítés folyamatban!" : "Please Wait!";
                var format = CurrentLanguage == Language.Hungarian ? "{0} dokumentum készítése." : "Document {0} being created.";
                var serialText = GenProps.SerialNumber.FieldObject.MomText;
                // A numeric serial is written without leading zeros, so "00123" becomes "123". A
                // non-numeric serial is used as it is.
                if (int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out int serialNumber))
                {
                    serialText = serialNumber.ToString();
                }
                // The document name is type, "SN" plus serial, "factory" or "user", and a
                // timestamp down to the second.
                string docName = string.Format("{0}_SN{1}_screenshots_{2}_{3}", GenProps.DeviceType.FieldObject.MomText, serialText, _factorymode ? "factory" : "user", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        window = new Window();
                        StackPanel window_panel = new StackPanel() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                        Label label1 = new Label() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Content = wait, FontSize = 50 };
                        window_panel.Children.Add(label1);
                        Label label2 = new Label() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Content = string.Format(format, docName) };
                        window_panel.Children.Add(label2);
                        window.Content = window_panel;
                        window.Height = Application.Current.MainWindow.Height;
                        window.Width = Application.Current.MainWindow.Width;
                        window.HorizontalAlignment = HorizontalAlignment.Center;
                        window.VerticalAlignment = VerticalAlignment.Center;
                        window.Left = Application.Current.MainWindow.Left;
                        window.Top = Application.Current.MainWindow.Top;
                        window.Show();
                    }
                    catch (Exception eee)
                    {
                        window = null;
                        MessageBox.Show(eee.Message);
                    }
                }));
                List<string> fileNames = new List<string>();
                #region Screens

                // Tab 2 is ALARMSCREEN. Each step here calls DeviceWork and RefreshValues, then
                // pauses 1.1 s.
                TabSelect.MomText = 2.ToString();
                DeviceWork(true, true);
                RefreshValues(true, true);
                Thread.Sleep(1100);
                if (_factorymode)
                {
                    // Tab 7 is FACTORYSCREEN, visited only in factory mode so FEAT values are read
                    // before the captures.
                    TabSelect.MomText = 7.ToString();
                    DeviceWork(true, true);
                    RefreshValues(true, true);
                    Thread.Sleep(1100);
                    FactorySettings.RefreshFEAT();
                    FactorySettings.RefreshSDRFEAT();
                    Thread.Sleep(1100);
                }
                // Tab 0 is DEVICESCREEN, where the channel and band captures are taken.
                TabSelect.MomText = 0.ToString();

                //mode change
                int dkfmode = 0;

                // The lambda reads dkfmode when it is called, not when it is created, so the
                // assignment on the dispatcher below retargets later calls. After two reads it
                // waits up to 10 × 500 ms for ActDKFMode to show the requested mode, then
                // continues whether or not it did.
                Action<int> tryChangeMode = (sleepWait) =>
                {
                    ParseCommand(CommandCode.CHANGE_DKFMODE, dkfmode.ToString());
                    if (DeviceWork(true, true))
                    {
                        Thread.Sleep(sleepWait);
                        DeviceWork(true, true);
                        Thread.Sleep(sleepWait);
                        // Brute to check if the mode change is succesful
                        var oldcount = 10;
                        while (!(this.ModeView.ActDKFMode.MomText == dkfmode.ToString()) && oldcount-- > 0)
                        {
                            Thread.Sleep(500);
                        }
                    }
                };

                // Mode 0 first gives the three display-index captures below.
                tryChangeMode(1000);

                ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
                Thread.Sleep(300);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));
                ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
                Thread.Sleep(300);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));
                ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
                Thread.Sleep(300);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));

                #region DigitKF Screens, 4 mode incl. band/8ch, 10 band/10ch

                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {

                        // DKFModes is read on the dispatcher because
                        // ValidateandChangeModesCollection changes it there. The last entry is
                        // chosen; if the read throws, dkfmode keeps its previous value.
                        dkfmode = ModeView.DKFModes.Count - 1;
                    }
                    catch { }
                }));

                tryChangeMode(250);
                tryChangeMode(250);
                Thread.Sleep(1100);


                // The switch overrides the initial value. Mode 4 gives 8 channel screens, mode 5
                // gives 10, and every other mode gives 4.
                var screeensplits = dkfmode == 4 ? 8 : 4;
                switch (dkfmode)
                {
                    case 4:
                        screeensplits = 8;
                        break;
                    case 5:
                        screeensplits = 10;
                        break;
                    default:
                        screeensplits = 4;
                        break;
                }
                // Each channel gets three captures, one per display index 0, 1 and 2. Mode 5
                // therefore adds 30 screenshots. Setting ActDKFChannelIndex also fires the channel
                // handler, which drops unsent jobs and queues a master read of that channel.
                for (int i = 1; i <= screeensplits; i++)
                {
                    ModeView.ActDKFChannelIndex.MomText = i.ToString();
                    Thread.Sleep(500);
                    ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
                    Thread.Sleep(500);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
                    Thread.Sleep(500);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
                    Thread.Sleep(500);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                }
                #endregion

                #region PowerManager Screens

                if (DevCapabilities.IsFunctionAvailable(20))
                {
                    // Tab 1 is POWERMANAGERSCREEN, captured only when function 20 is present.
                    TabSelect.MomText = 1.ToString();
                    Thread.Sleep(1100);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                }
                #endregion

                #region ExtAlarms Screens
                // Tab 12 is EXTALARMSCREEN, captured only when function 3 is present.
                if (DevCapabilities.IsFunctionAvailable(3))
                {
                    TabSelect.MomText = 12.ToString();
                    Thread.Sleep(1100);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                }
                #endregion

                #region NetworkSettings

                // Tab 2 again. The first capture hides the DKF masks, and the second hides the
                // center mask and shows the DKF masks.
                TabSelect.MomText = 2.ToString();
                CenterAlarm.RefreshAlarmMask();
                Thread.Sleep(1000);
                // this should not show nonsupported
                CenterAlarm.DKFUpMask.ForEach(x => x.IsSupported = false);
                CenterAlarm.DKFDownMask.ForEach(x => x.IsSupported = false);
                Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {

                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));
                // this shouldnt either
                CenterAlarm.AlarmMask.ForEach(x => x.IsSupported = false);
                // The DKF masks are left marked supported after this; HandleOptionalCapabilities
                // resets indexes 13 and 14 on the down mask in a later refresh.
                CenterAlarm.DKFUpMask.ForEach(x => x.IsSupported = true);
                CenterAlarm.DKFDownMask.ForEach(x => x.IsSupported = true);
                Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {

                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));
                // this time we check settings
                CenterAlarm.AlarmMask.ForEach(x => x.IsSupported = true);
                // Tab 3 is NETWORKSCREEN. The tab change queues a master read of that block.
                TabSelect.MomText = 3.ToString();
                Thread.Sleep(400);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));
                #endregion

                #region SNMP Settings

                // Tab 4 is SNMPSCREEN.
                TabSelect.MomText = 4.ToString();
                Thread.Sleep(400);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));

                #endregion

                #region UserManagement

                // Tab 5 is USERMANAGEMENTSCREEN.
                TabSelect.MomText = 5.ToString();
                Thread.Sleep(400);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));
                #endregion

                #region Config Management
                // Tab 8 is the value shared by FIRSTTIMESCREEN and DETAILEDINFOSCREEN.
                TabSelect.MomText = 8.ToString();
                Thread.Sleep(400);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));
                #endregion

                #region Filter Management
                // Tab 11 is FILTERSCREEN.
                TabSelect.MomText = 11.ToString();
                Thread.Sleep(400);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }
                }));
                #endregion
                #region Factory Screens

                if (_factorymode)
                {
                    // Factory sub-tabs 0 to 4 are captured in turn.
                    TabSelect.MomText = 7.ToString();
                    FactoryTabIndex.MomText = "0";
                    Thread.Sleep(500);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    FactoryTabIndex.MomText = "1";
                    Thread.Sleep(500);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    // Rows below 15 are removed from both compensation tables so the next capture
                    // shows later rows. The same step repeats at 30 and 45.
                    FactorySettings.AmpCompUp.TablePoints.Where(x => x.RowIndex < 15).ToList().ForEach(p =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {

                                FactorySettings.AmpCompUp.Comptable.Remove(p);
                            }));
                        }
                        catch { }
                    });
                    FactorySettings.AmpCompDown.TablePoints.Where(x => x.RowIndex < 15).ToList().ForEach(p =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                FactorySettings.AmpCompDown.Comptable.Remove(p);
                            }));
                        }
                        catch { }
                    });
                    Thread.Sleep(500);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    FactorySettings.AmpCompUp.TablePoints.Where(x => x.RowIndex < 30).ToList().ForEach(p =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                FactorySettings.AmpCompUp.Comptable.Remove(p);
                            }));
                        }
                        catch { }
                    });
                    FactorySettings.AmpCompDown.TablePoints.Where(x => x.RowIndex < 30).ToList().ForEach(p =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                FactorySettings.AmpCompDown.Comptable.Remove(p);
                            }));
                        }
                        catch { }
                    });
                    Thread.Sleep(500);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    FactorySettings.AmpCompUp.TablePoints.Where(x => x.RowIndex < 45).ToList().ForEach(p =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                FactorySettings.AmpCompUp.Comptable.Remove(p);
                            }));
                        }
                        catch { }
                    });
                    FactorySettings.AmpCompDown.TablePoints.Where(x => x.RowIndex < 45).ToList().ForEach(p =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                FactorySettings.AmpCompDown.Comptable.Remove(p);
                            }));
                        }
                        catch { }
                    });
                    Thread.Sleep(300);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    // Both tables are rebuilt from TablePoints, so the rows removed for the
                    // captures come back.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            FactorySettings.AmpCompDown.Comptable.Clear();
                        }
                        catch { }
                    }));
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            FactorySettings.AmpCompUp.Comptable.Clear();
                        }
                        catch { }
                    }));
                    foreach (var uppoint in FactorySettings.AmpCompUp.TablePoints)
                    {
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                FactorySettings.AmpCompUp.Comptable.Add(uppoint);
                            }
                            catch { }
                        }));
                    }
                    foreach (var downpoint in FactorySettings.AmpCompDown.TablePoints)
                    {
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                FactorySettings.AmpCompDown.Comptable.Add(downpoint);
                            }
                            catch { }
                        }));
                    }
                    FactoryTabIndex.MomText = "2";
                    Thread.Sleep(1000);
                    Thread.Sleep(500);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    FactoryTabIndex.MomText = "3";
                    Thread.Sleep(600);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));
                    FactoryTabIndex.MomText = "4";
                    Thread.Sleep(600);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }
                    }));


                }

                #endregion

                // Display index 0 is restored, and the recall command is queued. It is written at
                // the start of the next cycle.
                ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
                ParseCommand(CommandCode.RECALLFACTORY);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        window?.Hide();
                        window = null;
                    }
                    catch { }
                }));
                #endregion

                // The screenshots go into one document in the current directory. The image files
                // are then deleted, and failed deletions are ignored.
                Thread.Sleep(500);
                // Create Word Doc
               
                HelperClass.CreateDocument(Directory.GetCurrentDirectory(), docName, fileNames);
                Thread.Sleep(500);
                foreach (var filename in fileNames)
                {
                    try
                    {

                        File.Delete(filename);
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region Language

        /// <summary>
        /// Field names in every block are translated first, then the mode view.
        /// </summary>
        public void Translate(TranslateText translate, Language language)
        {
            foreach (var devblock in DeviceBlocks)
            {
                devblock.Item2.TranslateFields(translate, language);
            }
            TranslateView(translate, language);
        }

        void TranslateView(TranslateText translate, Language language)
        {
            //band specific things
            var bandname = translate(ModeView.ActDKFMode.NameID, language);
            // An empty or null translation keeps the current display name.
            ModeView.ActDKFMode.DisplayName = !string.IsNullOrEmpty(bandname) ? bandname : ModeView.ActDKFMode.DisplayName;
        }

        #endregion

        public void CreateNewUsers()
        {

            //create wait window 
            var wait = CurrentLanguage == Language.Hungarian ? "Felhasználók generálása folyamatban!" : "Please Wait!";
            // The text has no placeholder, so the user count passed to string.Format is not shown.
            var format = CurrentLanguage == Language.Hungarian ? "Felhasználók generálása." : "User are being created.";
            Window window = null;
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    
                    window = new Window();
                    StackPanel window_panel = new StackPanel() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                    Label label1 = new Label() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Content = wait, FontSize = 50 };
                    window_panel.Children.Add(label1);
                    Label label2 = new Label() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Content = string.Format(format, _usersToCreate) };
                    window_panel.Children.Add(label2);
                    window.Content = window_panel;
                    window.Height = Application.Current.MainWindow.Height;
                    window.Width = Application.Current.MainWindow.Width;
                    window.HorizontalAlignment = HorizontalAlignment.Center;
                    window.VerticalAlignment = VerticalAlignment.Center;
                    window.Left = Application.Current.MainWindow.Left;
                    window.Top = Application.Current.MainWindow.Top;
                    window.Show();
                }
                catch (Exception eee) { window = null;
                    MessageBox.Show(eee.Message);
                }
            }));

            while (_usersToCreate != 0)
            {
                //create users
                var username = "user" + _usersToCreate.ToString();
                    // Users are created counting down, so 3 gives user3, user2, user1.
                    _usermanager.CreateNewUser(username,"12345678","12345678", _actconnection.GetConnectionParameters(), ActTargetIP);

                _usersToCreate--;
            }

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    window?.Hide();
                    window = null;
                }
                catch { }
            }));
        }


        /// <summary>
        /// The manual is opened on the thread pool. Any exception becomes false plus its message,
        /// never a throw.
        /// </summary>
        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            Tuple<bool, string> ret = new Tuple<bool, string>(false,string.Empty);
            try { 
                ret =  await Task.Run(()=> HelperClass.ViewManual(this.GenProps.DeviceType.FieldObject.MomText));
            }
            catch(Exception ee)
            {
                ret = new Tuple<bool, string>(false,ee.Message);
                return ret;
            }

            return ret;
        }
        #endregion
    }
}
