/*
 * Builds the controller for one BRTL44 device: the constructor creates every parameter block from
 * the same connection parameters and parameter set, and registers each block in DeviceBlocks under
 * an integer key. It also creates the UI state fields, the per-screen refresh-time map and the DKF
 * filter map, then attaches three property-changed handlers and calls Start last. The handlers
 * react when the tab, the DKF channel or the factory tab changes. Each one clears unsent
 * overlapped SNMP jobs and turns the new selection into (key, true) entries on _forceSyncQueue.
 * While _firstcycle is true the handlers return at once, so no requests are queued during setup.
 */
using MelveTro;
using static MelveTro.SnmpMessageExtensionSerial;
using EllaNix;
using CommonDeviceModules.Views;
using CommonDeviceModules.UserManagement;
using CommonHelpers;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using DEVICE_BRTL44.BRTL44.Views;
using DEVICE_BRTL44.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace DEVICE_BRTL44
{
    public partial class CoreBRTL44
    {
        #region Definitions

        /// <summary>
        /// Screen keys 0 to 17 are the numbers read from TabSelect. They are also used as the first
        /// item of DeviceBlocks entries and of force-sync requests, so a tab and its blocks share
        /// one number.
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
        /// Has the same value 8 as FIRSTTIMESCREEN, so both names refer to one tab number and to
        /// one key in PageRefreshTime.
        /// </summary>
        private const int DETAILEDINFOSCREEN = 8;

        private const int ISOLSCREEN = 9;

        private const int SPECSCREEN = 10;

        private const int FILTERSCREEN = 11;

        private const int EXTALARMSCREEN = 12;

        private const int MODEMSCREEN = 13;

        private const int GPRSMODEMSCREEN = 14;

        private const int AUTOMASKSCREEN = 15;

        private const int ERRORSCREEN = 16;

        private const int COMMUNITYSCREEN = 17;

        /// <summary>
        /// Keys 201 to 203 label blocks that are not tabs: the L and H modules and the DKF common
        /// block. The constructor registers each of them once.
        /// </summary>
        private const int LMODULEBLOCK = 201;

        private const int HMODULEBLOCK = 202;

        private const int DKFCOMMONBLOCK = 203;

        /// <summary>
        /// Band and channel keys follow the rule 100 + n, so the band is 100 and channel 7 is 107.
        /// ActDKFChannelIndex_PropertyChanged depends on this rule when it maps a selected index n
        /// to a key.
        /// </summary>
        private const int BANDindex = 100;

        private const int CH1index = 101;

        private const int CH2index = 102;

        private const int CH3index = 103;

        private const int CH4index = 104;

        private const int CH5index = 105;

        private const int CH6index = 106;

        private const int CH7index = 107;

        private const int CH8index = 108;

        private const int CH9index = 109;

        private const int CH10index = 110;

        private const int CH11index = 111;

        private const int CH12index = 112;

        private const int CH13index = 113;

        private const int CH14index = 114;

        private const int CH15index = 115;

        private const int CH16index = 116;

        /// <summary>
        /// Factory tab numbers are compared with FactoryTabIndex. In the handler below, only
        /// FACCHGAIN (6) queues any sync.
        /// </summary>
        private const int FACMAIN = 0;

        private const int FACAMPCOMP = 2;

        private const int FACOPTION = 3;

        private const int FACSDRFACTORY = 4;

        private const int FACSDROPTION = 5;

        private const int FACCHGAIN = 6;

        /// <summary>
        /// Starts at 10. The constructor leaves this field and the other counters below at their
        /// initial values.
        /// </summary>
        private int _faillimit = 10;

        private int _lastCycleID;

        private int _failedcycles;

        /// <summary>
        /// Set from the constructor argument. Together with ConnectionSupportsOverlappedMode, it
        /// decides which of the two refresh-time fields is visible.
        /// </summary>
        private bool _refreshOnRequest;

        private bool _refreshmodeauto;

        private bool _refreshnow;

        /// <summary>
        /// Starts true. While it stays true, all three property-changed handlers return before
        /// clearing jobs or queuing anything.
        /// </summary>
        private bool _firstcycle = true;

        private int _firstCycleCounter = 2;

        private bool _validateOffsetMode = true;

        private bool _factorymode;

        private bool _makeDocument = false;

        private bool _doFactoryFirstTime;

        private object _firstTimePayload;

        //Addig command to the queue having this type :
        //Item1 : Command
        //Item2 : Updates the whole block
        private ConcurrentQueue<Tuple<int, bool>> _forceSyncQueue;

        #endregion

        #region Private fields

        /// <summary>
        /// Uses the parameter set passed in, or a new BRTL44Parameters when none is given. The same
        /// instance is handed to every block built in the constructor.
        /// </summary>
        private IParam _deviceparameters;

        private BlockStatesViewModel _viewStates;

        private IConnection _actconnection;

        /// <summary>
        /// Is null when the "IP" entry does not parse, because IPAddress.TryParse sets its out
        /// value to null on failure.
        /// </summary>
        private IPAddress _acttargetip;

        private BackgroundWorker _deviceworker;

        /// <summary>
        /// Created in the signaled state, so the first WaitOne returns without blocking; the event
        /// then resets itself.
        /// </summary>
        private AutoResetEvent _waitfor;

        private CommandField _ctime;

        private CommandField _ttime;
        private CommandField _currentPageRefreshTime;
        /// <summary>
        /// Maps a screen key to a refresh-time string. Only the keys added in the constructor
        /// exist, so reading any other key through the indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, string> _pageRefreshTime;
        private CommandField _displayvalueindex;

        private CommandField _tabselect;

        private CommandField _factoryTabIndex;

        private CommandField _accesslevel;

        private CommandField _snmpv3options;

        private CommandField _snmpv2options;

        /// <summary>
        /// Pairs of key and block. One key can appear several times, as with the five power manager
        /// blocks and the uplink and downlink blocks of each channel.
        /// </summary>
        private List<Tuple<int, DevParamBlock>> _deviceblocks;

        private List<SNMPCommandField> _applyButtonList;

        private DevConfigDisplay _configinfo;

        private DeviceConfigData _configmanager;

        private AutoShutdownOptions _autoMask;

        private ModemParameters _modemInfo;

        private GPRSModemParameters _gprsmodemInfo;

        private FilterData _filtermanager;

        private SnmpCommunities _communitySettings;

        private ExternalAlarms _extalarms;

        private UserManagementData _usermanager;

        private DeviceCommands _devcommands;

        private DeviceNetworkSettings _networksettings;

        private DeviceSNMPSettings _snmpsettings;

        private GeneralProperties _genprops;

        private CenterProperties _centerprop;

        private DeviceCapabilities _devcapabilities;

        private CenterAlarms _centeralarm;

        private LSawModuleData _lmodule;

        private HSawModuleData _hmodule;

        private FactoryData _factorysettings;

        private PowerManager _powerman;

        private DKFData _digitKF;

        private ParamComboBoxViewModel _paramComboBoxVM;

        private DKFModeView _modeview;

        private BandChannelLimitView _limitViewFactory;

        private ISOLManager _isolhandler;

        private SpecAnalManager _specanalhandler;

        private ErrorLogView _errorLogInfo;

        private ErrorLog _errorLogData;

        private ChannelView _bandview;

        private ChannelView _channel1view;

        private ChannelView _channel2view;

        private ChannelView _channel3view;

        private ChannelView _channel4view;

        private ChannelView _channel5view;

        private ChannelView _channel6view;

        private ChannelView _channel7view;

        private ChannelView _channel8view;

        private ChannelView _channel9view;

        private ChannelView _channel10view;

        private ChannelView _channel11view;

        private ChannelView _channel12view;

        private ChannelView _channel13view;

        private ChannelView _channel14view;

        private ChannelView _channel15view;

        private ChannelView _channel16view;

        #endregion

        #region Public interfaces

        public BlockStatesViewModel ViewStates { get { return _viewStates; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Requires an "IP" entry in connectionparameters; without it, the dictionary indexer
        /// throws before any block is built. dkfChannelNumber (8 by default) decides how many
        /// channel blocks are registered. refreshOnRequest decides which refresh-time field is
        /// shown.
        /// </summary>
        public CoreBRTL44(Dictionary<string, string> connectionparameters,
                          IConnection actchannel,
                          int dkfChannelNumber = 8,
                          IParam deviceParameters = null,
                          bool refreshOnRequest = false,
                          int upBandIndex = 9)
        {
            _viewStates = new BlockStatesViewModel();

            // A concurrent queue, so several threads can enqueue and dequeue without a lock around
            // it.
            _forceSyncQueue = new ConcurrentQueue<Tuple<int, bool>>();

            _refreshOnRequest = refreshOnRequest;
            _refreshmodeauto = true;
            _refreshnow = false;

            _deviceblocks = new List<Tuple<int, DevParamBlock>>();

            _actconnection = actchannel;

            // Starts signaled, so the first wait on it passes without blocking.
            _waitfor = new AutoResetEvent(true);

            // A parse failure is not raised as an error here; it only leaves _acttargetip null.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            // Every block below receives this same parameter set, so all of them read one
            // definition.
            _deviceparameters = deviceParameters ?? new BRTL44Parameters();

            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);

            _centerprop = new CenterProperties(connectionparameters, _deviceparameters);

            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);

            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters);

            _lmodule = new LSawModuleData(connectionparameters, _deviceparameters);

            _hmodule = new HSawModuleData(connectionparameters, _deviceparameters);

            // dkfChannelNumber is passed on unchanged. It is passed together with the value
            // ValidateBandIndex returns for it and upBandIndex.
            _digitKF = new DKFData(connectionparameters, _deviceparameters, dkfChannelNumber, ValidateBandIndex(dkfChannelNumber, upBandIndex));

            // Takes _centerprop.FanCurrent, so _centerprop must be built before this line.
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters, _centerprop.FanCurrent);

            FactoryParameters = new FactoryView();

            _powerman = new PowerManager(connectionparameters, _deviceparameters);

            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);

            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);

            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters);

            _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);

            _extalarms = new ExternalAlarms(connectionparameters, _deviceparameters);

            // ErrorLog receives ReadCustomList and a predicate that always returns false.
            _errorLogData = new ErrorLog(ReadCustomList, connectionparameters, _deviceparameters, () => false);

            // Wraps _errorLogData, so the data object must exist first. It also receives
            // _genprops, ErrorLogParameterSupported and the channel count.
            _errorLogInfo = new ErrorLogView(_errorLogData, _genprops, ErrorLogParameterSupported, dkfChannelNumber);

            _modemInfo = new ModemParameters(connectionparameters, _deviceparameters);

            _gprsmodemInfo = new GPRSModemParameters(connectionparameters, _deviceparameters);

            // Depends on _centerprop.AutoSHDN, which is another reason the center properties are
            // created early.
            _autoMask = new AutoShutdownOptions(connectionparameters, _deviceparameters, _centerprop.AutoSHDN);

            // A screen key may hold several blocks, so all five power manager blocks below are
            // refreshed when that key is synced. Each block property must already refer to its
            // constructed object when it is added, which is why these adds come after the
            // constructions above.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, GenProps));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, DevCapabilities));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, CenterProp));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, CenterAlarm));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, PowerMan));

            // The L and H module blocks and the DKF common block get keys of their own outside the
            // tab range.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(LMODULEBLOCK, LModule));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(HMODULEBLOCK, HModule));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(COMMUNITYSCREEN, CommunitySettings));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(NETWORKSCREEN, NetworkSettings));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(SNMPSCREEN, SNMPSettings));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(DEVICESCREEN, DevCommands));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(DKFCOMMONBLOCK, DigitKF));

            // The uplink and downlink band blocks share key 100. Below, each channel's uplink and
            // downlink pair likewise shares its key.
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

            // Channels 9 and 10 are registered only when there are more than 8 channels, and
            // channels 11 to 16 only when there are more than 11. A worked count: 8 channels give
            // the band plus CH1 to CH8, which is 18 DKF entries. 10 channels give 22 entries, and
            // 16 give 34.
            if (dkfChannelNumber > 8)
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH9index, DigitKF.UpLink.CH9));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH9index, DigitKF.DownLink.CH9));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH10index, DigitKF.UpLink.CH10));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH10index, DigitKF.DownLink.CH10));
            }

            if (dkfChannelNumber > 11)
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH11index, DigitKF.UpLink.CH11));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH11index, DigitKF.DownLink.CH11));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH12index, DigitKF.UpLink.CH12));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH12index, DigitKF.DownLink.CH12));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH13index, DigitKF.UpLink.CH13));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH13index, DigitKF.DownLink.CH13));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH14index, DigitKF.UpLink.CH14));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH14index, DigitKF.DownLink.CH14));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH15index, DigitKF.UpLink.CH15));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH15index, DigitKF.DownLink.CH15));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH16index, DigitKF.UpLink.CH16));

                _deviceblocks.Add(new Tuple<int, DevParamBlock>(CH16index, DigitKF.DownLink.CH16));
            }

            // The external alarm and error log blocks follow the DKF entries, so their position in
            // the list does not depend on the channel count.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(EXTALARMSCREEN, ExtAlarms));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(ERRORSCREEN, ErrorLogData));

            // The ISOL and spectrum handlers are built here, right before they are added to the
            // list.
            _isolhandler = new ISOLManager(connectionparameters, _deviceparameters);

            _specanalhandler = new SpecAnalManager(connectionparameters, _deviceparameters);

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(ISOLSCREEN, ISOLHandler));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(SPECSCREEN, SpecAnalHandler));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(MODEMSCREEN, ModemInfo));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(AUTOMASKSCREEN, AutoMask));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(GPRSMODEMSCREEN, GPRSModemInfo));

            _usermanager = new UserManagementData();

            // _ctime and _ttime start with the same "Cycle Time" label and the "---" value.
            // _ttime's visibility is set further down.
            _ctime = new CommandField("Cycle Time", "", "", "", null, "---");

            _ttime = new CommandField("Cycle Time", "", "", "", null, "---");

            _tabselect = new CommandField("", "", "", "", null, "---");

            _factoryTabIndex = new CommandField("", "", "", "", null, "---");

            _accesslevel = new CommandField("", "", "", "", null, @"---");

            _displayvalueindex = new CommandField("", "", "", "", null, @"---");

            _snmpv3options = new CommandField("", "", "", "", null, @"---");

            _snmpv2options = new CommandField("", "", "", "", null, @"---");

            // Needs _snmpsettings to already exist, because it reads the minimum and maximum SNMP
            // version objects from it.
            _paramComboBoxVM = new ParamComboBoxViewModel(_snmpsettings.MinSNMPVersion.FieldObject, _snmpsettings.MaxSNMPVersion.FieldObject);

            // Starts on tab 0 (DEVICESCREEN) with display index 0. The TabSelect handler is
            // attached only later, so this assignment queues no sync.
            TabSelect.SetMomValue(@"0", false, false, true);

            DisplayValueIndex.SetMomValue(@"0", false, false, true);

            _configinfo = new DevConfigDisplay();

            // Needs _configinfo for its InfoChanged callback, so the display object is created on
            // the line before.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

            _currentPageRefreshTime = new CommandField("", "", "", "", null, @"---");

            // Exactly one of the two time fields is visible. With refresh-on-request and a
            // connection that supports overlapped mode, the current-page field shows and _ttime
            // collapses. In every other case it is the reverse.
            _currentPageRefreshTime.ControlVisible = _refreshOnRequest && ConnectionSupportsOverlappedMode
                                                        ? Visibility.Visible
                                                        : Visibility.Collapsed;

            _ttime.ControlVisible = _refreshOnRequest && ConnectionSupportsOverlappedMode
                                                        ? Visibility.Collapsed
                                                        : Visibility.Visible;

            // One timestamp, formatted with the current culture, is shared by every entry seeded
            // with it.
            var now = DateTime.Now.ToString();

            // Screens 0, 2 and 17 start with the current time and the other listed keys with an
            // empty string. Keys 1, 9, 10, 11, 15 and 16 are never added.
            _pageRefreshTime = new Dictionary<int, string>
            {
                {DEVICESCREEN, now},

                {2, now},

                {3, string.Empty},

                {4, string.Empty},

                {5, string.Empty},

                {6, string.Empty},

                {7, string.Empty},

                {EXTALARMSCREEN, string.Empty},

                {MODEMSCREEN, string.Empty},

                {GPRSMODEMSCREEN, string.Empty},

                {8, string.Empty},

                {COMMUNITYSCREEN, now}
            };

            // Runs before the filter map, the views and the handlers are set up.
            CheckFactoryMode(connectionparameters);

            // Maps filter index 0 to the band filter and index n to channel n's filter. All 17
            // entries are listed whatever dkfChannelNumber is; FilterData receives the channel
            // count separately.
            var filterField = new Dictionary<int, SNMPCommandField>
            {
                {0, DigitKF.BandFilter},

                {1, DigitKF.CH1Filter},

                {2, DigitKF.CH2Filter},

                {3, DigitKF.CH3Filter},

                {4, DigitKF.CH4Filter},

                {5, DigitKF.CH5Filter},

                {6, DigitKF.CH6Filter},

                {7, DigitKF.CH7Filter},

                {8, DigitKF.CH8Filter},

                {9, DigitKF.CH9Filter},

                {10, DigitKF.CH10Filter},

                {11, DigitKF.CH11Filter},

                {12, DigitKF.CH12Filter},

                {13, DigitKF.CH13Filter},

                {14, DigitKF.CH14Filter},

                {15, DigitKF.CH15Filter},

                {16, DigitKF.CH16Filter}
            };

            _filtermanager = new FilterData(filterField, _digitKF, dkfChannelNumber, 1);

            _filtermanager.StartFilterProcess(string.Empty);

            #region Views

            // The views are built and the apply buttons are collected before the property-change
            // registration, and the three handlers are attached after it.
            InitView();

            //Fill Button list for enabling disabling buttons
            FillApplyButtonList();

            #endregion

            RegisterToPropChanged();

            // The handlers are attached only here, so earlier SetMomValue calls on these fields
            // trigger none of them.
            TabSelect.PropertyChanged += TabSelect_PropertyChanged;

            ModeView.ActDKFChannelIndex.PropertyChanged += ActDKFChannelIndex_PropertyChanged;

            FactoryTabIndex.PropertyChanged += FactoryTabIndex_PropertyChanged;

            // Start is called only after every block, field and handler above is in place.
            Start(connectionparameters);
        }

        /// <summary>
        /// Queues syncs when the factory tab changes; only the channel gain tab leads to requests.
        /// </summary>
        private void FactoryTabIndex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_firstcycle)
                return;

            // Only MomText changes count. The check uses Contains, so any property name that
            // includes MomText passes.
            if (e.PropertyName.Contains("MomText"))
            {
                var act = FactoryTabIndex.MomText;
                // Unsent jobs are dropped on every MomText change, even when the text is not a
                // number and nothing is queued afterwards.
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();

                int progtype;

                if (int.TryParse(act, out progtype))
                {
                    // The channel gain tab queues the band and channels 1 to 8 every time. Which
                    // further channels are queued depends on DigitKF.DkfType, not on
                    // dkfChannelNumber. For a CH10 type this gives 11 entries (the band plus CH1
                    // to CH10); for CH16 it gives 17.
                    if (progtype == FACCHGAIN)
                    {
                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(BANDindex, true));

                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH1index, true));

                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH2index, true));

                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH3index, true));

                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH4index, true));

                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH5index, true));

                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH6index, true));

                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH7index, true));

                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH8index, true));

                        if (DKFType.CH10 == DigitKF.DkfType || DKFType.CH16 == DigitKF.DkfType)
                        {
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH9index, true));

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH10index, true));
                        }

                        if (DKFType.CH16 == DigitKF.DkfType)
                        {
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH11index, true));

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH12index, true));

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH13index, true));

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH14index, true));

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH15index, true));

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH16index, true));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the selected DKF index into one force-sync request. 0 queues band key 100, and n
        /// from 1 to 16 queues 100 + n, so "5" queues 105.
        /// </summary>
        private void ActDKFChannelIndex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_firstcycle)
                return;

            if (e.PropertyName.Contains("MomText"))
            {
                var act = ModeView.ActDKFChannelIndex.MomText;
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();

                int progtype;

                if (int.TryParse(act, out progtype))
                {

                    switch (progtype)
                    {
                        default:
                            // Any number outside 0 to 16 returns without queuing; by this point
                            // the unsent jobs have already been cleared.
                            return;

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

                        case 11:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH11index, true));

                            break;

                        case 12:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH12index, true));

                            break;

                        case 13:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH13index, true));

                            break;

                        case 14:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH14index, true));

                            break;

                        case 15:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH15index, true));

                            break;

                        case 16:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(CH16index, true));

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Queues a full sync of the chosen tab for tabs 3, 4, 7, 8, 9, 10, 12, 13, 14 and 15. The
        /// device, power manager, alarm, user, config, filter, error and community tabs fall to
        /// default and queue nothing.
        /// </summary>
        private void TabSelect_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_firstcycle)
                return;

            if (e.PropertyName.Contains("MomText"))
            {
                var act = TabSelect.MomText;
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();

                int progtype;

                if (int.TryParse(act, out progtype))
                {

                    switch (progtype)
                    {
                        default:
                            return;

                        case NETWORKSCREEN:

                            // Each case queues the tab number itself as the key, which matches the
                            // key its blocks were registered under.
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

                            break;

                        case SNMPSCREEN:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

                            break;

                        case FACTORYSCREEN:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

                            break;

                        // FIRSTTIMESCREEN and DETAILEDINFOSCREEN are both 8, so this single case
                        // covers that number.
                        case FIRSTTIMESCREEN:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

                            break;

                        case ISOLSCREEN:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

                            break;

						case SPECSCREEN:

							_forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

							break;

						case EXTALARMSCREEN:

							_forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

							break;

						case MODEMSCREEN:

							_forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

                            break;

                        case GPRSMODEMSCREEN:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

                            break;

                        case AUTOMASKSCREEN:

                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(progtype, true));

                            break;
                    }
                }
            }
        }

        #endregion

        #region Public properties

        public IConnection ActConnection
        {
            get { return _actconnection; }
        }

        /// <summary>
        /// Private, unlike ActConnection. It holds null when the constructor could not parse the
        /// "IP" entry.
        /// </summary>
        private IPAddress ActTargetIP
        {
            get { return _acttargetip; }
        }

        #endregion

        #region Public commands

        public CommandField CurrentPageRefreshTime
        {
            get { return _currentPageRefreshTime; }
        }

        /// <summary>
        /// Returns the dictionary itself, so entries changed by callers are visible here and to
        /// every other reader.
        /// </summary>
        public Dictionary<int, string> PageRefreshTime
        {
            get { return _pageRefreshTime; }
        }
        /// <summary>
        /// CTime object definition with constraints and first time value
        /// </summary>
        public CommandField CTime { get { return _ctime; } }

        /// <summary>
        /// TTime object definition with constraints and first time value
        /// </summary>
        public CommandField TTime { get { return _ttime; } }

        /// <summary>
        /// DisplayValueIndex object definition with constraints and first time value
        /// </summary>
        public CommandField DisplayValueIndex
        {
            get { return _displayvalueindex; }
        }

        /// <summary>
        /// TabSelect object definition with constraints and first time value
        /// </summary>
        public CommandField TabSelect { get { return _tabselect; } }


        /// <summary>
        /// The factory tab selector. Its MomText changes drive FactoryTabIndex_PropertyChanged,
        /// which acts only on FACCHGAIN.
        /// </summary>
        public CommandField FactoryTabIndex { get { return _factoryTabIndex; } }

        /// <summary>
        /// AccessLevel object definition with constraints and first time value
        /// </summary>
        public CommandField AccessLevel { get { return _accesslevel; } }

        /// <summary>
        /// SNMPV3Options object definition with constraints and first time value
        /// </summary>
        public CommandField SNMPV3Options { get { return _snmpv3options; } }

        /// <summary>
        /// SNMPV2Options object definition with constraints and first time value
        /// </summary>
        public CommandField SNMPV2Options { get { return _snmpv2options; } }

        /// <summary>
        /// The list containing the SNMP objects and their blockindex
        /// item1 => block identifier where item2 belongs to.
        /// item2 => DevParamblock type object containing the SNMP commands
        /// </summary>
        public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }

        public List<SNMPCommandField> ApplyButtonList { get { return _applyButtonList; } }

        #endregion

        #region Configurations

        /// <summary>
        /// Get ConfigDisplay object
        /// </summary>
        public DevConfigDisplay ConfigInfo { get { return _configinfo; } }

        /// <summary>
        /// Get ConfigManager object
        /// </summary>
        public DeviceConfigData ConfigManager { get { return _configmanager; } }

        /// <summary>
        /// Gets the mask.
        /// </summary>
        public AutoShutdownOptions AutoMask
        {
            get { return _autoMask; }
        }

        public ModemParameters ModemInfo
        {
            get { return _modemInfo; }
        }

        public GPRSModemParameters GPRSModemInfo
        {
            get { return _gprsmodemInfo; }
        }

        #endregion
    }
}
