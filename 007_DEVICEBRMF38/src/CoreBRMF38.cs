/*
 * Drives one SNMP-managed master device and the RF modules and slave units inside it, serving as
 * both data source and view model for its screens. The constructor builds parameter blocks around
 * one shared BRMF38Parameters, probes every RF and slave slot, then starts a BackgroundWorker
 * whose DeviceCycle loop runs DeviceWork after an 800 ms wait each time: write pending commands,
 * bulk-read the groups GetReadIDs picks, sync each block, poll submodules. ParseCommand takes UI
 * commands, forwarding some to the selected submodule and setting flags such as _refreshnow or
 * _makeDocument that the loop consumes. _selectedModule, shared by both threads, is this object or
 * a submodule keyed rf * 10 + slave.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;


using MelveTro;
using EllaNix;
using CommonHelpers;
using DEVICE_BRMF38.UserControls;
using System.IO;
using CommonDeviceModules;
using CommonDeviceModules.Views;
using System.Windows.Controls;
using WindowUCLibrary;
using DeviceConfigData = DEVICE_BRMF47.DeviceConfigData;
using DEVICE_BRMF38.ViewModels;
using System.Globalization;
using CommandCode = EllaNix.CommandCode;
using MelveTro.SNMPChannel;
using CommonDeviceModules.UserManagement;
using CommonHelpers.ViewHelpers;
using NetworkSettingsWindow = CommonDeviceModules.UserControls.NetworkSettingsWindow;
using W_SNMPSettings = CommonDeviceModules.UserControls.W_SNMPSettings;
using DeviceSNMPSettings = DEVICE_BRDF38.DeviceSNMPSettings;
using SnmpCommunities = DEVICE_BRDF38.SnmpCommunities;

namespace DEVICE_BRMF38
{
    /// <summary>
    /// Implements IModuleCore for the master and also stands in as one of the selectable modules:
    /// _selectedModule holds this when the master is shown, and several commands check for that
    /// before deciding whether to forward.
    /// </summary>
    public class CoreBRMF38 : IModuleCore
    {
        //debug controls
        private const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";
        /// <summary>
        /// ProcessSwitches looks for this text, like DOCUMENTMODE_SWITCH, inside the keys of the
        /// connection parameters. Values are ignored, and a key only has to contain the text, so
        /// "X_SECURITYTAB" also turns the option on.
        /// </summary>
        private const string _securityTab = "SECURITYTAB";
        //fixed tabindexes
        private const int DEVICESCREEN = 0;
        /// <summary>
        /// Like DEVICESCREEN, these tab indexes are compared as decimal text with
        /// TabSelect.MomText. DeviceWork checks, for example, whether _tabselect.MomText is "3" to
        /// know the network tab is shown, and this class selects a tab by writing one of these
        /// numbers into MomText.
        /// </summary>
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int NETWORKSCREEN = 3;
        private const int SNMPSCREEN = 4;
        private const int USERMANAGEMENTSCREEN = 5;
        private const int CONFIGMANAGEMENTSCREEN = 6;
        private const int FACTORYSCREEN = 7;
        private const int EXTALARMSCREEN = 8;


        private const int FIRSTTIMESCREEN = 8;

        private const int ERRORHISTORYSCREEN = 9;
        /// <summary>
        /// Serves twice: as the system configuration tab index and as the base of every module key,
        /// key = rf * SYSTEMCONFIGSCREEN + slave. Key 23 splits back into rf 23 / 10 = 2 and slave
        /// 23 % 10 = 3, and key 40 is the RF module of slot 4. Changing this value changes both
        /// uses, and the split only works while slave indexes stay below 10.
        /// </summary>
        private const int SYSTEMCONFIGSCREEN = 10;
        private const int COMMUNITYSCREEN = 11;


        /// <summary>
        /// Starts true, so the first DeviceCycle passes call SyncData in auto mode. DeviceCycle
        /// turns it off when the start-up phase ends, and CHANGEREFRESHMODE can set it again.
        /// </summary>
        private bool _refreshmodeauto;
        /// <summary>
        /// Set by REFRESHNOW and cleared by the next DeviceCycle pass or by
        /// RefreshBeforeScreenshot, which turns it into one forced refresh (refreshnow = true) for
        /// that pass only.
        /// </summary>
        private bool _refreshnow = false;
        /// <summary>
        /// Decided once by CheckFactoryMode. It adds read group 20 in GetReadIDs, the factory tabs
        /// and the "factory" suffix in CreateDocument, the text passed to SaveFile and the value
        /// stored under "factory" in _deviceparameters.
        /// </summary>
        private bool _factorymode = false;
        private bool _dorecovery = false;
        /// <summary>
        /// Set by MAKEDOCUMENT on the calling thread. DeviceCycle sees it at the end of a pass,
        /// runs CreateDocument on the worker thread and only then clears it, so no regular device
        /// pass runs while the document is built.
        /// </summary>
        private bool _makeDocument = false;
        /// <summary>
        /// Set by FACTORYFIRST. DeviceCycle acts on it only while _firstcycle is still true, that
        /// is, during the start-up passes after StartWorker.
        /// </summary>
        private bool _doFactoryFirstTime = false;


        /// <summary>
        /// One parameter set shared by every block built in the constructor and by the helper field
        /// in InitSubmodules, so it must exist before any of them; DeviceCycle writes the factory
        /// user into it.
        /// </summary>
        private BRMF38Parameters _deviceparameters;

        /// <summary>
        /// submodules available for  selection
        /// </summary>
        private object _locksubmoduls = new object();

        /// <summary>
        /// main device blocks
        /// </summary>
        private List<Tuple<int, DevParamBlock>> _deviceblocks;


        private ManualConfigView _manualConfig;

        private StressTest _stresser;
        /// <summary>
        /// Keys are read with the indexer, so they must be present: IP, PORT and SNMPVERSION
        /// always, READCOMMUNITY and WRITECOMMUNITY for non-v3, and SNMPSECURITY, SNMPPRIVPROT,
        /// SNMPAUTHPROT, SNMPUSER, SNMPPRIV and SNMPAUTH when SNMPVERSION is 5. A missing key
        /// throws KeyNotFoundException out of the constructor.
        /// </summary>
        private Dictionary<string, string> _connectionparameters;

        /// <summary>
        /// Always set to GetSubModuleWrapper by the constructor. InitSubmodules asks it which
        /// factory handles a slave type read from the device.
        /// </summary>
        private Func<Dictionary<string, string>, ISubModule> _getSubModule;
        /// <summary>
        /// Optional factory from the caller and may be null. GetSubModuleWrapper tries it first and
        /// falls back to its built-in RF types only when it returns null.
        /// </summary>
        private Func<Dictionary<string, string>, ISubModule> _externalGetSubModule;

        /// <summary>
        /// Lista submodulow markerowana przez indeks w srodku urzadzenia dziesietny zapis oznaczajacy w systemowym zapisie bajtAA - nr RF bajtBB - nr slave'a
        /// </summary>
        private Dictionary<int, ISubModule> _subModules;
        /// <summary>
        /// Mapowanie struktur segmentow w drzewie na SNMPField - mapa jest potrzebna, gdyz dalsza struktura segmentow zalezy od typu modulu
        /// </summary>
        private Dictionary<int, SNMPField> _subModuleTypes;
        /// <summary>
        /// Written by CHANGEDEVICE on the UI thread and read by the worker loop, which gives this
        /// module the separate ReadAndSyncData overload. CreateDocument switches it while taking
        /// module screenshots and restores it afterwards.
        /// </summary>
        private IModuleCore _selectedModule; //wskaznik do ViewModelu: albo this albo right hand side submodule 
        //
        //Handler do UI controls

        #region variables

        private DevConfigDisplay _configinfo;
        /// <summary>
        /// Gets DevConfigDisplay.InfoChanged for status text and GetConfigList as the source of
        /// configuration fields. LOADCONFIG and APPLYCONFIG only queue actions here; DeviceWork
        /// runs them through ExecuteAction on the worker thread.
        /// </summary>
        private DeviceConfigData _configmanager;

        private ViewModels.TreeHandler _treeData;

        /// <summary>
        /// V3USER commands queue actions here. DeviceWork runs the queue only when SNMPVERSION is
        /// 5, and then copies V3UserNames into the five SNMP settings rows.
        /// </summary>
        private UserManagementData _usermanager;
        private DeviceCommands _devcommands;
        private DeviceNetworkSettings _networksettings;
        private ExternalAlarms _extAlarms;
        /// <summary>
        /// Read group 16. It is read and synced only while SNMPV2OptionsState is visible.
        /// </summary>
        private SnmpCommunities _communitySettings;
        private ErrorLogView _errorLogInfo;
        /// <summary>
        /// Built with ReadCustomList as its reader callback. As read group 17 it is always part of
        /// the bulk read, but it is synced and its tables fetched only when the device reports the
        /// ERRORLOG capability.
        /// </summary>
        private ErrorLog _errorLogData;
        private ModulesTable _modulesTable;
        private DeviceSNMPSettings _snmpsettings;
        private GeneralProperties _genprops;
        private DeviceCapabilities _devcapabilities;
        private CenterProperties _centerprop;
        private CenterAlarms _centeralarm;
        private FactoryData _factorysettings;

        private DebugParameters _debugdata;

        /// <summary>
        /// Bound to the minimum and maximum SNMP version fields of _snmpsettings, so it can only be
        /// built after that block.
        /// </summary>
        private ParamComboBoxViewModel _paramComboBoxVM;

        #endregion

        #region CommandFields
        //
        private CommandField _displayvalueindex;
        private CommandField _restartSupported;
        /// <summary>
        /// Its MomText holds the shown tab index as text. DeviceWork compares it with the tab
        /// constants to take some blocks out of auto mode, and while detection mode is on it
        /// disables the field and moves it to the system configuration tab.
        /// </summary>
        private CommandField _tabselect;
        /// <summary>
        /// Selects the factory sub-tab; CreateDocument steps it through "0", "1" and "2".
        /// </summary>
        private CommandField _factoryTabIndex;
        /// <summary>
        /// Set by CHANGEDEVICE so the view knows which panel belongs to the current selection.
        /// </summary>
        private CommandField _deviceIndex;
        /// <summary>
        /// Visible only in factory mode. CheckFactoryMode and every start-up pass of DeviceCycle
        /// set its visibility from _factorymode.
        /// </summary>
        private CommandField _accesslevel;
        /// <summary>
        /// Collapsed unless a connection parameter key contains DOCUMENTMODE_SWITCH.
        /// </summary>
        private CommandField _documentMode;
        /// <summary>
        /// HandleDeviceCapabilities sets its visibility each pass, and that visibility acts as a
        /// switch elsewhere: it adds read group 16, enables the community sync in DeviceWork and
        /// adds the community tab to CreateDocument.
        /// </summary>
        private CommandField _snmpv2OptionsState;
        /// <summary>
        /// Set by ProcessSwitches when a key contains _securityTab. It lets the SNMPv2 options show
        /// even on a v3 connection.
        /// </summary>
        private bool _cliSecurityTabState;

        /// <summary>
        /// Every read goes through this connection. DeviceWork returns false at once when it is
        /// null, without counting a failed cycle.
        /// </summary>
        private IConnection _actconnection;
        /// <summary>
        /// Parsed from the IP parameter; IPAddress.TryParse leaves it null when the text is not an
        /// address.
        /// </summary>
        private IPAddress _acttargetip;
        //device handling

        private BackgroundWorker _deviceworker;
        /// <summary>
        /// Created signalled, so the first WaitOne in DeviceCycle returns at once. Nothing in this
        /// class sets it again, so every later pass waits the full 800 ms timeout.
        /// </summary>
        private AutoResetEvent _waitfor;
        /// <summary>
        /// Counts consecutive failed reads. DeviceWork adds one per failed read and resets it on
        /// success, StopWorker resets it too, and a worker that ends with an exception sets it to
        /// twice _faillimit.
        /// </summary>
        private int _failedcycles; //odpowiada za ilosc cykli, 
        /// <summary>
        /// Highest failure count for which GetCoreState still reports RUNNING.
        /// </summary>
        private int _faillimit = 3;
        /// <summary>
        /// True for the start-up phase of each worker start. StartWorker sets it, and DeviceCycle
        /// clears it once _forceRefreshOnConnect reaches zero.
        /// </summary>
        private bool _firstcycle = true;

        /// <summary>
        /// Keeps the first-time-setup message box to at most one showing per instance.
        /// </summary>
        private bool _notifyFirstTime = true;
        /// <summary>
        /// Number of start-up passes, counted down by DeviceCycle while _firstcycle is true.
        /// </summary>
        private int _forceRefreshOnConnect = 2;

        //for diagnostic
        private CommandField _ctime;
        /// <summary>
        /// Shares the "Cycle Time" caption with _ctime. DeviceCycle writes the duration and alarm
        /// level of each pass into this field.
        /// </summary>
        private CommandField _ttime;
        /// <summary>
        /// Set by DeviceWork: visible while IsDetectionModeOn reports detection mode, otherwise
        /// collapsed.
        /// </summary>
        private CommandField _configUpdateState;

        /// <summary>
        /// Visible only on a v3 connection (SNMPVERSION 5). CreateDocument uses that visibility to
        /// decide whether to capture the user management tab.
        /// </summary>
        private CommandField _snmpUserManagerState;

        /// <summary>
        /// Each pass, HandleBlockState clears the alarm flags of the main and power manager fields
        /// and sets the latch flags of the network and SNMP fields from set mismatches.
        /// _errorlogstate only has its visibility set, from the ERRORLOG capability.
        /// </summary>
        private CommandField _devicemainstate;
        private CommandField _powermanagerstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;
        private CommandField _errorlogstate;

        /// <summary>
        /// Opened by Windowreq, which then binds the window to NetworkSettings.
        /// </summary>
        private SubWindow<NetworkSettingsWindow> _networkwin;
        private SubWindow<W_SNMPSettings> _snmpsettingswin;


        /// <summary>
        /// Static, so the lazily built list is shared by every instance in the process.
        /// </summary>
        protected static List<string> _supportedRFModuleTypes;

        #endregion


        public ManualConfigView ManualConfig => _manualConfig;

        /// <summary>
        /// Recomputed on every read. ValidateParameters walks all blocks and present submodules
        /// each time, so every get repeats the whole check.
        /// </summary>
        public Dictionary<ParameterState, bool> ModuleState => ValidateParameters();


        /// <summary>
        /// CHANGEDEVICE swaps the control shown in these two views: RF module controls go into
        /// _rfModuleView and slave controls into _slaveModuleView.
        /// </summary>
        private SubModuleView _rfModuleView = new SubModuleView();

        private SubModuleView _slaveModuleView = new SubModuleView();

        /// <summary>
        /// Exposes the live list, not a copy.
        /// </summary>
        public List<Tuple<int, DevParamBlock>> DeviceBlocks => _deviceblocks;

        public DevConfigDisplay ConfigInfo => _configinfo;

        public DeviceConfigData ConfigManager => _configmanager;

        public SubModuleView RFModuleView => _rfModuleView;

        public SubModuleView SlaveModuleView => _slaveModuleView;

        public ViewModels.TreeHandler TreeData => _treeData;

        public UserManagementData UserManager => _usermanager;



        public DeviceCommands DevCommands => _devcommands;

        public DeviceNetworkSettings NetworkSettings => _networksettings;

        public ExternalAlarms ExtAlarms => _extAlarms;

        public SnmpCommunities CommunitySettings => _communitySettings;

        public ErrorLogView ErrorLogInfo => _errorLogInfo;

        public ErrorLog ErrorLogData => _errorLogData;

        public ModulesTable ModulesTable => _modulesTable;

        public DeviceSNMPSettings SNMPSettings => _snmpsettings;

        public GeneralProperties GenProps => _genprops;

        public DeviceCapabilities DevCapabilities => _devcapabilities;

        public CenterProperties CenterProp => _centerprop;

        public CenterAlarms CenterAlarm => _centeralarm;

        public FactoryData FactorySettings => _factorysettings;

        public DebugParameters DebugData => _debugdata;


        //ViewModel relevant

        public ParamComboBoxViewModel ParamComboBoxVM => _paramComboBoxVM;

        public CommandField DisplayValueIndex => _displayvalueindex;

        public CommandField RestartSupported => _restartSupported;

        public CommandField TabSelect => _tabselect;

        public CommandField FactoryTabIndex => _factoryTabIndex;

        public CommandField DeviceIndex => _deviceIndex;

        public CommandField AccessLevel => _accesslevel;

        public CommandField DocumentMode => _documentMode;

        public CommandField SNMPV2OptionsState => _snmpv2OptionsState;


        public IConnection ActConnection => _actconnection;

        private IPAddress ActTargetIP => _acttargetip;

        //for diagnostic
        public CommandField CTime => _ctime;

        public CommandField TTime => _ttime;

        public CommandField ConfigUpdateState => _configUpdateState;

        public CommandField SnmpUserManagerState => _snmpUserManagerState;


        public CommandField DeviceMainState => _devicemainstate;

        public CommandField PowerManagerState => _powermanagerstate;

        public CommandField NetworkSettingsState => _networksettingsstate;

        public CommandField SNMPSettingsState => _snmpsettingsstate;

        public CommandField ErrorLogState => _errorlogstate;

        public SubWindow<NetworkSettingsWindow> NetworkWin => _networkwin;

        public SubWindow<W_SNMPSettings> SNMPSettingsWin => _snmpsettingswin;



        /// <summary>
        /// GetSubModuleWrapper builds a built-in CoreRF only for a type equal to one of these
        /// names. Matching is exact and case-sensitive, so "BRMF26x" is not accepted.
        /// </summary>
        protected List<string> GetRfModuleSupportList()
        {
            if (_supportedRFModuleTypes == null)
            {
                _supportedRFModuleTypes = new List<string>() { "BRMF26", "BRMF31" };
            }

            return _supportedRFModuleTypes;
        }

        /// <summary>
        /// Order matters. The shared parameters come first, and InitSubmodules probes the device
        /// synchronously before ModulesTable and the views that read _subModules are built. The
        /// command fields exist before CheckFactoryMode and ProcessSwitches set their visibility,
        /// and Start runs last. A missing connection key or a non-numeric PORT throws from here.
        /// </summary>
        public CoreBRMF38(Dictionary<string, string> connectionparameters, IConnection actchannel, Func<Dictionary<string, string>, ISubModule> getSubModule = null, Action<Action> dispatch = null, IParam deviceParameters = null)
        {
            _refreshmodeauto = true;
            _refreshnow = false;

            _deviceblocks = new List<Tuple<int, DevParamBlock>>();



            _actconnection = actchannel;
            // Created signalled so the worker's first pass begins without waiting.
            _waitfor = new AutoResetEvent(true);

            _connectionparameters = connectionparameters;
            _externalGetSubModule = getSubModule;
            // InitSubmodules calls the wrapper, not the caller's factory directly, so built-in RF
            // types are handled even without an external factory.
            _getSubModule = new Func<Dictionary<string, string>, ISubModule>(GetSubModuleWrapper);
            // Needs the IP key. The result is the target of every read and write made by this
            // class.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            _deviceparameters = new BRMF38Parameters();

            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);
            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);

            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);

            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);


            _subModules = new Dictionary<int, ISubModule>();
            // Runs the SNMP probes that fill _subModules and the slot fields ModulesTable watches.
            // TreeHandler and ManualConfigView below receive that same dictionary, so they are
            // created after it.
            _subModuleTypes = InitSubmodules();

            // Receives the per-slot type fields from InitSubmodules. Its state-change event drives
            // _modulesTable_OnModuleStateChanged, which needs _subModules already filled.
            _modulesTable = new ModulesTable(connectionparameters, _deviceparameters, _subModuleTypes);
            _modulesTable.OnModuleStateChanged += _modulesTable_OnModuleStateChanged;


            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters);

            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);

            // ErrorLog reads through ReadCustomList, and the view asks ErrorLogParameterSupported
            // which named parameters the device actually has.
            _errorLogData = new ErrorLog(ReadCustomList, connectionparameters, _deviceparameters, null);
            _errorLogInfo = new ErrorLogView(_errorLogData, _genprops, ErrorLogParameterSupported);

            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);

            _stresser = new StressTest(_devcommands, _factorysettings);

            // The first item is a read group id, and GetReadIDs chooses which groups DeviceWork
            // bulk-reads. So NetworkSettings and SNMPSettings (both 5) are read together,
            // DevCommands (11) is never bulk-read, and CommunitySettings (16) only with SNMPv2
            // options. GetConfigList, ValidateParameters and CHANGEDIPSLAY use every block
            // whatever its id.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, CenterProp));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(3, CenterAlarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(4, ModulesTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(5, NetworkSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(5, SNMPSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(11, DevCommands));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(6, ExtAlarms));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(7, DevCapabilities));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(17, ErrorLogData));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(16, CommunitySettings));

            this._usermanager = new UserManagementData(connectionparameters);
            _ctime = new CommandField("Cycle Time", "", "", "", null, "---", Visibility.Visible);
            _ttime = new CommandField("Cycle Time", "", "", "", null, "---", Visibility.Visible);
            _tabselect = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _configUpdateState = new CommandField("", "", "", "", null, "---", Visibility.Visible);

            _factoryTabIndex = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _deviceIndex = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _accesslevel = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _displayvalueindex = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _restartSupported = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _documentMode = new CommandField("", "", "", "", null, "---", Visibility.Visible);



            _networkwin = new SubWindow<NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<W_SNMPSettings>();


            _configinfo = new DevConfigDisplay();
            // GetConfigList is passed as a delegate, so the configuration manager collects the
            // blocks and RF modules as they are at the time it runs.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

            _devicemainstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _powermanagerstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _networksettingsstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _snmpsettingsstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _snmpUserManagerState = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _errorlogstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);


            _snmpv2OptionsState = new CommandField("", "", "", "", null, "---", Visibility.Visible);

            _paramComboBoxVM = new ParamComboBoxViewModel(this._snmpsettings.MinSNMPVersion.FieldObject, this._snmpsettings.MaxSNMPVersion.FieldObject);
            // The tree gets HasAnyError to query whether any center alarm is active.
            _treeData = new ViewModels.TreeHandler(_modulesTable, _subModules, _genprops, HasAnyError);
            _manualConfig = new ManualConfigView(_modulesTable, _subModules, _devcommands, _centerprop);

            // Runs after the AccessLevel field exists, because it sets that field's visibility. In
            // factory mode the factory block joins the list as group 20.
            if (CheckFactoryMode(connectionparameters))
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings));
            }

            _cliSecurityTabState = false;
            // Collapses DocumentMode and may turn on _cliSecurityTabState, so it must come after
            // the field creation and before the worker starts.
            ProcessSwitches(connectionparameters);
            // From here DeviceCycle runs on a background thread while the constructor finishes.
            Start(connectionparameters);

            _selectedModule = this;



        }

        /// <summary>
        /// Probes up to 8 RF slots, each with 4 slave slots, synchronously. Returns the SNMPField
        /// for each slot keyed rf * 10 + slave, with the RF module itself at rf * 10. Every slot
        /// gets a field and every RF slot an entry in _subModules; a slave slot gets one only when
        /// its type read returns non-empty text. The worst case is 3 version reads plus 40 slot
        /// reads, each waiting on its own timeout.
        /// </summary>
        private Dictionary<int, SNMPField> InitSubmodules()
        {
            // Ends with one type field per slot: 8 RF slots times (1 + 4 slaves) gives 40 entries,
            // keys 10 to 14 up to 80 to 84.
            Dictionary<int, SNMPField> snmpFields = new Dictionary<int, SNMPField>();
            SNMPConfig config = null;
            CommandField field = null;
            SNMPField snmpfield = null;
            Object reply;
            string table_oid = string.Empty;

            //support for MF38 tree
            table_oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
            // Serves only to give the probe fields their display name.
            field = new CommandField(new CommonHelpers.CommandFieldConfig(), _deviceparameters, "---");
            string hwVersion = "";
            string swVersion = "";

            int snmpVersion = 0;
            // SNMPVERSION "5" selects the v3 settings. Any other number, or text that does not
            // parse (which TryParse leaves as 0), takes the community-string branch.
            int.TryParse(_connectionparameters["SNMPVERSION"], out snmpVersion);
            if (snmpVersion == 5)
            {
                SNMPv3Security security;
                SNMPv3PrivModes privMode;
                SNMPv3AuthModes authMode;
                // Unknown text in these three keys falls back to a default: NoAuthNoPriv for
                // security and the enum's zero value for the two protocols.
                switch (_connectionparameters["SNMPSECURITY"])
                {
                    case "NANP":
                        security = SNMPv3Security.NoAuthNoPriv;
                        break;
                    case "ANP":
                        security = SNMPv3Security.AuthNoPriv;
                        break;
                    case "AP":
                        security = SNMPv3Security.AuthPriv;
                        break;
                    default:
                        security = SNMPv3Security.NoAuthNoPriv;
                        break;
                }
                switch (_connectionparameters["SNMPPRIVPROT"])
                {
                    case "DES":
                        privMode = SNMPv3PrivModes.DES;
                        break;
                    case "AES":
                        privMode = SNMPv3PrivModes.AES;
                        break;
                    default:
                        privMode = default(SNMPv3PrivModes);
                        break;
                }
                switch (_connectionparameters["SNMPAUTHPROT"])
                {
                    case "MD5":
                        authMode = SNMPv3AuthModes.MD5;
                        break;
                    case "SHA1":
                        authMode = SNMPv3AuthModes.SHA1;
                        break;
                    default:
                        authMode = default(SNMPv3AuthModes);
                        break;
                }
                // PORT goes through Convert.ToInt32, so non-numeric text throws FormatException.
                // The v3 branch passes no community strings.
                config = new SNMPConfig(SNMPVersions.SNMPv3, _connectionparameters["IP"], Convert.ToInt32(_connectionparameters["PORT"]), "", "", security,
                    _connectionparameters["SNMPUSER"], _connectionparameters["SNMPPRIV"], _connectionparameters["SNMPAUTH"], privMode, authMode);
            }
            else
            {
                // The community-string branch uses the read and write communities with fixed v3
                // fields.
                config = new SNMPConfig((SNMPVersions)1, _connectionparameters["IP"], Convert.ToInt32(_connectionparameters["PORT"]), _connectionparameters["READCOMMUNITY"], _connectionparameters["WRITECOMMUNITY"],
                    SNMPv3Security.NoAuthNoPriv, "", "", "", SNMPv3PrivModes.AES, SNMPv3AuthModes.MD5);
            }

            // Each version probe keeps its default empty string unless the read succeeds with
            // non-empty text. A device that does not answer still gets every RF slot built with
            // those defaults.
            if (new SNMPField("1.3.6.1.4.1.38142.3.2.0", (byte)4, config, "", -1, 2, 5000).TryGetValue(this.ActTargetIP, out reply) && reply.ToString() != string.Empty)
                hwVersion = reply.ToString();
                   
            if (new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.1.25.0", (byte)4, config, "", -1, 2, 5000).TryGetValue(this.ActTargetIP, out reply) && reply.ToString() != string.Empty)
                swVersion = reply.ToString();
            
            if (new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.1.2.0", (byte)4, config, "",-1, 2, 5000).TryGetValue(this.ActTargetIP, out reply) && reply.ToString() != string.Empty)
                reply.ToString();

            // A leading "v" is stripped and the rest is parsed with invariant culture, so "v1.25"
            // gives 1.25. An empty or unparsable version leaves 0.
            double deviceVersion = 0d;
            double.TryParse(swVersion.TrimStart('v'), NumberStyles.Number, CultureInfo.InvariantCulture, out deviceVersion);

            // r runs over RF slots 1 to 8, and slot r owns keys r * 10 to r * 10 + 4.
            for (int r = 1; r < 9; r++)
            {
                //Tworzenie segmentu glownego
                snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.2.2.0", table_oid, r), 4, config, field.DisplayName, -1, 2, 5000);
                if (snmpfield.TryGetValue(this.ActTargetIP, out reply) && reply.ToString() != string.Empty)
                {
                    IParam param = GetRFModuleParameter(hwVersion, deviceVersion, reply.ToString());
                    _subModules.Add(r * 10, new BRMF38.RFModule.CoreRF(_connectionparameters, r, param));
                }
                else
                {
                    // An empty RF slot holds a CoreRF too: the tree, the system config view and the
                    // module-state handler read rf * 10 for every RF line.
                    _subModules.Add(r * 10, new BRMF38.RFModule.CoreRF(_connectionparameters, r, GetRFModuleParameter(hwVersion, deviceVersion, "")));
                }
                snmpFields.Add(r * 10, snmpfield);
                // Slave s is probed at table position s + 3, so slaves 1 to 4 map to positions 4
                // to 7 of RF row r.
                for (int s = 1; s < 5; s++)
                {
                    snmpfield = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.2.2.0", table_oid, r, s + 3), 4, config, field.DisplayName, -1, 2, 5000);
                    if (snmpfield.TryGetValue(this.ActTargetIP, out reply) && reply.ToString() != string.Empty)
                    {
                        // The first lookup carries only the type. If the built-in path answers,
                        // its CoreRF is made with RF index 1 and serves only as a factory: the
                        // module stored is whatever its CreateSubModule returns for the full
                        // settings with the real RF and slave indexes.
                        Dictionary<string, string> settings = new Dictionary<string, string>();
                        settings.Add("DeviceType", reply.ToString());
                        var submodule = _getSubModule?.Invoke(settings);
                        if (submodule != null)
                        {
                            settings = new Dictionary<string, string>();
                            settings.Add("RFIndex", r.ToString());
                            settings.Add("SlaveIndex", s.ToString());
                            settings.Add("DeviceType", reply.ToString());
                            AddSubmodule(r * 10 + s, submodule.CreateSubModule(settings));
                        }
                        else
                        {
                            // Any non-empty type that no factory claims gets a PluginBRDF38 for
                            // that RF and slave slot.
                            AddSubmodule(r * 10 + s, new DEVICE_BRDF38.PluginBRDF38(r, s));
                        }
                    }
                    snmpFields.Add(r * 10 + s, snmpfield);
                }


            }




            return snmpFields;
        }

        /// <summary>
        /// The choice depends on rftype alone. Any text containing "BRMF26" gets BRMF26Parameters,
        /// and everything else, including empty text, gets RFBaseParameters.
        /// </summary>
        private IParam GetRFModuleParameter(string mastertype, double masterhwversion, string rftype)
        {
            if (rftype.ToString().Contains("BRMF26"))
            {
                return new BRMF38.RFModule.BRMF26Parameters();
            }
            else
            {
                return new BRMF38.RFModule.RFBaseParameters();
            }
        }


        /// <summary>
        /// Obsluga eventu zmiany stanu submodulu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _modulesTable_OnModuleStateChanged(object sender, ModulesTable.ModuleStateChangedArgs e)
        {
            // Reacts only to transitions between present (New, Ok) and absent (Lost, NotPresent).
            // Other transitions, such as New to Ok, do nothing, and so does a slot with no module
            // (a slave whose type was not read at the start).
            if (sender == null)
                return;

            if (e == null)
                return;

            // Module keys are RFIndex * 10 + SlaveIndex, so RF 3 with slave 2 is 32. RF modules
            // themselves use slave index 0.
            if (!_subModules.ContainsKey((e.RFIndex * SYSTEMCONFIGSCREEN) + e.SlaveIndex))
                return;

            if (e.ActualState == ModulesTable.ModuleInstallState.New || e.ActualState == ModulesTable.ModuleInstallState.Ok)
            {
                if (e.PreviousState == ModulesTable.ModuleInstallState.Lost || e.PreviousState == ModulesTable.ModuleInstallState.NotPresent)
                {
                    (_subModules[(e.RFIndex * SYSTEMCONFIGSCREEN) + e.SlaveIndex] as IModuleCore)?.ParseCommand(CommandCode.REFRESHNOW);

                    // BeginInvoke queues the work, so it runs after this handler returns.
                    // Reselecting the module already selected rebuilds its view and enables it
                    // again if the table now reports it present.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (_selectedModule == (_subModules[(e.RFIndex * SYSTEMCONFIGSCREEN) + e.SlaveIndex] as IModuleCore))
                        {
                            ParseCommand(CommandCode.CHANGEDEVICE, e.RFIndex.ToString(), e.SlaveIndex.ToString());
                        }
                    }));
                }
            }

            if (e.ActualState == ModulesTable.ModuleInstallState.Lost || e.ActualState == ModulesTable.ModuleInstallState.NotPresent)
            {
                if (e.PreviousState == ModulesTable.ModuleInstallState.New || e.PreviousState == ModulesTable.ModuleInstallState.Ok)
                {
                    // Reselecting a module that has just gone absent disables its view and sends
                    // it DiscoveredDevice.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (_selectedModule == (_subModules[(e.RFIndex * SYSTEMCONFIGSCREEN) + e.SlaveIndex] as IModuleCore))
                        {
                            ParseCommand(CommandCode.CHANGEDEVICE, e.RFIndex.ToString(), e.SlaveIndex.ToString());
                        }
                    }));
                }
            }
        }

        #region private utilities

        /// <summary>
        /// Public interface to wrappered external _getSubModule delegate fn
        /// </summary>
        /// <param name="deviceParameters"></param>
        /// <returns></returns>

        protected ISubModule GetSubModuleWrapper(Dictionary<string, string> deviceParameters)
        {
            // The caller's factory wins; the built-in RF types are only a fallback.
            var extsubModule = _externalGetSubModule?.Invoke(deviceParameters);
            if (extsubModule != null)
            {
                return extsubModule;
            }

            // RFIndex defaults to 1 when the key is absent. A value that does not parse gives 0,
            // because TryParse sets its output on failure.
            int rfIndex = 1;
            string deviceType = "";
            foreach (var parameter in deviceParameters)
            {
                switch (parameter.Key)
                {
                    case "RFIndex":
                        int.TryParse(parameter.Value, out rfIndex);
                        break;
                    case "DeviceType":
                        deviceType = parameter.Value;
                        break;

                }
            }


            // Only the exact names from GetRfModuleSupportList build a CoreRF here. Any other type
            // returns null, which InitSubmodules turns into a PluginBRDF38.
            if (GetRfModuleSupportList().Contains(deviceType))
            {
                double MasterHWVersion = HelperClass.GetVersion(GenProps?.HardwareVersion.FieldObject.MomText);
                IParam bParam = GetRFModuleParameter(this.GenProps.DeviceType.FieldObject.MomText, MasterHWVersion, deviceType);
                return new BRMF38.RFModule.CoreRF(_connectionparameters, rfIndex, bParam);
            }

            return extsubModule;
        }

        /// <summary>
        /// by homogenize display and visibility for this module
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        protected bool ErrorLogParameterSupported(string parameterName)
        {
            // Names are matched exactly. Each listed name follows one capability flag, and unknown
            // names, as well as every name while DevCapabilities is null, count as supported.
            switch (parameterName)
            {
                case "External Alarm 1":
                case "External Alarm 2":
                case "External Alarm 3":
                case "External Alarm 4":
                    return this.DevCapabilities?.IsFunctionAvailable(DeviceCapabilities.Features.EXTALARM) ?? true;
                case "Tamper":
                    return this.DevCapabilities?.IsFunctionAvailable(DeviceCapabilities.Features.TAMPER) ?? true;
                case "Fan":
                    return this.DevCapabilities?.IsFunctionAvailable(DeviceCapabilities.Features.FAN) ?? true;
                case "Modem":
                    return this.DevCapabilities?.IsFunctionAvailable(DeviceCapabilities.Features.MODEM) ?? true;
                case "Supply Voltage B":
                    return this.DevCapabilities?.IsFunctionAvailable(DeviceCapabilities.Features.REDUNDANTSUPPLY) ?? true;
                default:
                    return true;

            }
        }

        protected Dictionary<ParameterState, bool> ValidateParameters()
        {
            // Both flags mean "everything matches". ReadIniEqual turns false as soon as any block
            // or present submodule reports a ReadIni mismatch, and ReadSetEqual likewise for
            // ReadSet.
            Dictionary<ParameterState, bool> pstate = new Dictionary<ParameterState, bool>();
            //step 1 - sumuj state listin z chilsow
            bool hasConfigMismatch = false;
            bool hasSetMismatch = false;
            //łączna lista błędów parametrów:

            //parameters from tabs
            foreach (var r in _deviceblocks)
            {
                // |= keeps a mismatch once found, but every block is still asked, including
                // DevCommands and the factory block.
                hasConfigMismatch |= (r.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni));
                hasSetMismatch |= (r.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet));
            }
            //parameters from control points
            List<Dictionary<ParameterState, bool>> deviceStates = new List<Dictionary<ParameterState, bool>>();

            foreach (ISubModule s in _subModules.Values)
            {
                // Splits the module's own index with the same rule as the keys, so 42 gives rf 4
                // and slave 2.
                int index = s.GetModuleIndex();
                int rf = index / SYSTEMCONFIGSCREEN;
                int submodule = index % SYSTEMCONFIGSCREEN;
                // Lost and NotPresent modules are left out, so a removed slave cannot hold the
                // flags at false.
                switch (_modulesTable.GetModuleInstallState(rf, submodule))
                {
                    case ModulesTable.ModuleInstallState.NotPresent:
                        break;
                    case ModulesTable.ModuleInstallState.Lost:
                        break;
                    default:
                        try
                        {
                            // A submodule that is not an IModuleCore throws InvalidCastException
                            // here. That error, and any error from its ModuleState, is swallowed,
                            // and the module simply counts as matching.
                            var state = ((IModuleCore)s).ModuleState;
                            if (state != null)
                            {
                                deviceStates.Add(state);
                            }
                        }
                        catch (Exception)
                        {
                        }

                        break;


                }
            }

            foreach (var state in deviceStates)
            {
                try
                {
                    // A state missing one of the keys throws and is ignored; if ReadIniEqual is
                    // the missing one, that state's ReadSetEqual is not looked at either. Example:
                    // all blocks match and one slave gives {ReadIniEqual=false,
                    // ReadSetEqual=true}, so the result is ReadIniEqual=false, ReadSetEqual=true.
                    hasConfigMismatch |= !state[ParameterState.ReadIniEqual];
                    hasSetMismatch |= !state[ParameterState.ReadSetEqual];
                }
                catch (Exception)
                {

                }
            }

            pstate.Add(ParameterState.ReadIniEqual, !hasConfigMismatch);
            pstate.Add(ParameterState.ReadSetEqual, !hasSetMismatch);

            return pstate;
        }

        /// <summary>
        /// An empty alarm list gives false.
        /// </summary>
        protected bool HasAnyError()
        {
            return (CenterAlarm.GetAlarmStateList().Any(x => x == true));
        }


        /// <summary>
        /// DocumentMode is collapsed on every call, and any key containing a switch turns the
        /// matching option on. A null dictionary only collapses DocumentMode.
        /// </summary>
        private void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
            DocumentMode.ControlVisible = System.Windows.Visibility.Collapsed;
            if (connectionParameters != null)
            {
                foreach (var cmdparam in connectionParameters.Keys)
                {
                    if (cmdparam.Contains(DOCUMENTMODE_SWITCH))
                    {
                        //document capture mode
                        DocumentMode.ControlVisible = System.Windows.Visibility.Visible;
                    }
                    if (cmdparam.Contains(_securityTab))
                    {
                        _cliSecurityTabState = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reader callback handed to ErrorLog. Each segment contributes its live object, plus its
        /// Ini and Fac objects when present, and the device type object is added last. Each object
        /// is then read on its own, so the view's Progress moves one step per object. Returns false
        /// only for a null or empty list.
        /// </summary>
        protected bool ReadCustomList(List<SNMPCommandField> fieldList)
        {
            if (fieldList != null)
            {
                if (fieldList.Count > 0)
                {
                    _errorLogInfo.ProgressMax = fieldList.Count;
                    List<Object> objectsList = new List<object>();
                    foreach (var segment in fieldList)
                    {
                        objectsList.Add(segment.SNMPObject);
                        if (segment.SNMPObjectIni != null)
                            objectsList.Add(segment.SNMPObjectIni);

                        if (segment.SNMPObjectFac != null)
                            objectsList.Add(segment.SNMPObjectFac);

                    }

                    objectsList.Add(this.GenProps.DeviceType.SNMPObject);

                    bool res = true;
                    int i = 0;
                    foreach (var obj in objectsList)
                    {
                        i++;
                        // Without a connection nothing is read here, but Progress still advances
                        // for each object.
                        ActConnection?.Read(new List<object>() { obj }, out var objs);
                        _errorLogInfo.Progress = _errorLogInfo.Progress + 1;
                    }

                    return res;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs after every DeviceWork pass, successful or not, so the visibility it sets reflects
        /// the capabilities from the latest successful read.
        /// </summary>
        private void HandleDeviceCapabilities()
        {
            //alarm error log
            bool isErrorLog = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.ERRORLOG);
            // The error log indicator follows ERRORLOG. The log's settings are hidden when the
            // device offers an event log.
            ErrorLogState.ControlVisible = isErrorLog ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            bool isEvents = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.EVENTLOG);
            ErrorLogInfo.SettingsVisible = isEvents ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

            //power manager

            bool isRedundantPowerSupply = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.REDUNDANTSUPPLY);
            // With a redundant supply, the single voltage field gives way to the A and B fields,
            // alarm 10 becomes supported and alarm 5 is named "Supply Voltage A". Without one,
            // alarm 5 reads "Center Voltage".
            CenterProp.CenterVoltage.FieldObject.ControlVisible = isRedundantPowerSupply ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            CenterProp.CenterVoltageA.FieldObject.ControlVisible = isRedundantPowerSupply ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            CenterProp.CenterVoltageB.FieldObject.ControlVisible = isRedundantPowerSupply ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 10).ToList().ForEach(y => y.IsSupported = isRedundantPowerSupply);
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 5).ToList().ForEach(y => y.AlarmName = isRedundantPowerSupply ? "Supply Voltage A" : "Center Voltage");
            bool isErrorLog2 = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.ERRORLOG);
            // Alarm 9 follows ERRORLOG and alarm 4 follows TAMPER; both are set again on every
            // pass.
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 9).ToList().ForEach(x => x.IsSupported = isErrorLog2);


            bool isTamper = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.TAMPER);
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 4).ToList().ForEach(y => y.IsSupported = isTamper);

            //snmp v3
            bool isV3 = false;
            // SNMPVERSION "5" marks a v3 connection here, as in InitSubmodules. A missing or
            // unparsable value counts as not v3.
            if (this._actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int ver = -1;
                int.TryParse(this._actconnection.GetConnectionParameters()["SNMPVERSION"], out ver);
                if (ver == 5)
                    isV3 = true;
            }

            bool isSnmpv2OptionsSupported;

            isSnmpv2OptionsSupported = this._deviceparameters.IsFeatureSupported(BRMF38Parameters.Features.CLISNMPV2OPTIONS);
            // Visible when the device supports the CLI SNMPv2 options and either the connection is
            // not v3 or the security switch was given. For example, v3 without the switch is
            // collapsed, v2 with support is visible, and without support it is always collapsed.
            this.SNMPV2OptionsState.ControlVisible = ((_cliSecurityTabState || !isV3) && isSnmpv2OptionsSupported) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.SnmpUserManagerState.ControlVisible = isV3 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;



        }

        /// <summary>
        /// Factory mode is on only when SNMPUSER exactly equals one fixed user name; a null
        /// dictionary or a missing key turns it off. The returned value also decides whether the
        /// constructor adds the factory block.
        /// </summary>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            if (connectionparameters != null)
            {
                if (connectionparameters.ContainsKey("SNMPUSER"))
                {
                    if (connectionparameters["SNMPUSER"] == "ixvefen")
                    {
                        _factorymode = true;
                        AccessLevel.ControlVisible = _factorymode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        return true;
                    }
                }
            }

            _factorymode = false;
            AccessLevel.ControlVisible = _factorymode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            return false;
        }

        /// <summary>
        /// Obsluga prawo dostepu
        /// </summary>
        private void HandleUserPriv()
        {
            if (GenProps != null)
            {
                if (GenProps.ActUserPrivilege != null)
                {
                    string privilege = GenProps.ActUserPrivilege.FieldObject.MomText;
                    int userpriv = 0;
                    if (int.TryParse(privilege, out userpriv))
                    {
                        switch (userpriv)
                        {
                            case 0:
                                break;
                            case 1:
                                break;
                            case 2:
                                break;
                            case 3:
                                break;
                            case 4:
                                break;
                        }
                        _ = _factorymode;
                    }
                }
            }
        }

        #endregion

        #region navigation functions

        /// <summary>
        /// Opens the window first and sets its DataContext once it is open. Codes other than the
        /// two handled here are ignored.
        /// </summary>
        public void Windowreq(WindowCodes window)
        {
            switch (window)
            {
                case WindowCodes.NETWORKSETTINGS:
                    NetworkWin.StartNormal(new Point(10, 10), null, true);
                    this.NetworkWin.ActWindow.DataContext = NetworkSettings;
                    break;
                case WindowCodes.SNMPSETTINGS:
                    SNMPSettingsWin.StartNormal(new Point(10, 10), null, true);
                    this.SNMPSettingsWin.ActWindow.DataContext = SNMPSettings;
                    break;
            }
        }
        /// <summary>
        /// Writes the module address rf * 10 + slave as decimal text into the RefreshNow command,
        /// so RF 3 with slave 2 gives "32" and the master gives "0". CHANGEDEVICE calls it for
        /// every selection.
        /// </summary>
        protected void RefreshDeviceNow(int rfIndex, int slaveIndex)
        {
            int modadress = rfIndex * SYSTEMCONFIGSCREEN + slaveIndex;
            _devcommands.RefreshNow.FieldObject.SetCommandValue(modadress.ToString());

        }
        /// <summary>
        /// Works in two passes. The first pass routes commands. File, ini and capture commands go
        /// only to the selected submodule when one is selected; with an RF module selected the
        /// file and capture commands stay with the master. Restart is handled in the first
        /// pass. Every other command is forwarded to all submodules, and the second pass then runs
        /// it here.
        /// </summary>
        public bool ParseCommand(EllaNix.CommandCode command, string commandvalue1 = "", string commandvalue2 = "",
                                 Dictionary<CommandParameterID, Object> commandParameters = null)
        {
            // In the first pass, with a slave module selected, SAVEACTCONFIG, LOADCONFIG,
            // APPLYCONFIG and MAKEDOCUMENT go through the goto into the RECALLINI path, where they
            // are forwarded and the method returns true. With the master selected, all seven fall
            // through to the second pass.
            switch (command)
            {
                case CommandCode.SAVEACTCONFIG:
                case CommandCode.LOADCONFIG:
                case CommandCode.APPLYCONFIG:
                case CommandCode.MAKEDOCUMENT:
                    // An RF module's configuration and document are the master's (GetConfigList,
                    // CreateDocument), so with one selected these go on to the second pass.
                    if (_selectedModule is BRMF38.RFModule.CoreRF)
                        break;
                    goto case CommandCode.RECALLINI;
                case CommandCode.RECALLINI:
                case CommandCode.SAVEINI:
                case CommandCode.RECALLFACTORY:
                    if (_selectedModule != this)
                    {
                        // Only the two values are forwarded; commandParameters does not reach the
                        // submodule.
                        _selectedModule?.ParseCommand(command, commandvalue1, commandvalue2);
                        return true;
                    }
                    break;
                case CommandCode.RESTARTDEVICE:
                    int rfIndex = 0;
                    int slaveIndex = 0;
                    int ampIndex = 0;
                    // The master's HasAddress returns false, so a master restart always lands in
                    // the branch below. A submodule that reports an address gets the remote
                    // restart command instead.
                    if (_selectedModule?.HasAddress(out rfIndex, out slaveIndex, out ampIndex) ?? false)
                    {
                        // Only a slave restart asks for confirmation. An RF module (slave 0) is
                        // restarted without a prompt.
                        if ((slaveIndex > 0) &&
                            MessageBox.Show("RF transmisison will be interrupted for a few seconds while the slave unit restarts." + Environment.NewLine +
                                " Are you sure you want to proceed?", "Remote Restart", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                                return false;
                            
                        // Packs the address into one number: RF in bits 8 and up, slave in bits 4
                        // to 7 and 1 in bit 0. RF 2 with slave 3 gives 0x231 = 561, sent as "561",
                        // and RF 2 alone gives 0x201 = 513. Slave indexes must stay below 16.
                        var msg = rfIndex << 8 | slaveIndex << 4 | 1; //1111 – For shutdown Modul
                        DevCommands.RestartRemoteDevice.FieldObject.SetCommandValue(msg.ToString());
                        return true;
                    }
                    else if (_selectedModule == this)
                    {
                        if (MessageBox.Show("Are you sure you want to restart?", "Remote Restart", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                            return false;
                        // After the master's restart is written, break leads to the second pass,
                        // whose default case returns false.
                        DevCommands.RestartDevice.FieldObject.SetCommandValue("1");
                    }
                    break;

                //connect all sub modules to selected module ones
                default:
                    // Forwards everything not handled above, including CHANGEDEVICE and
                    // REFRESHNOW, to every submodule that is an IModuleCore before the master
                    // handles the command itself.
                    foreach (ISubModule sm in _subModules.Values)
                    {
                        (sm as IModuleCore)?.ParseCommand(command, commandvalue1, commandvalue2);
                    }
                    break;

            }

            switch (command)//these commands are available for submodules
            {
                case CommandCode.CHANGEDEVICE:
                    {
                        string rfindex = commandvalue1;
                        string slaveindex = commandvalue2;
                        // Unparsable indexes become 0, so bad text selects the master.
                        int rfOriIndex; int.TryParse(rfindex, out rfOriIndex);
                        int slaveOriIndex; int.TryParse(slaveindex, out slaveOriIndex);

                        // Writes the RefreshNow command for the new selection before the views
                        // change, for the master too.
                        RefreshDeviceNow(rfOriIndex, slaveOriIndex);
                        // An rf of 0 or less selects the master, whatever the slave index.
                        if (rfOriIndex <= 0)
                        {
                            this.DeviceIndex.MomText = ((int)0).ToString();
                            _selectedModule = this;

                            this._restartSupported.ControlVisible = System.Windows.Visibility.Visible;
                        }
                        else
                        {

                            // The install state is read once. A Lost or NotPresent module is still
                            // selected, but handled as lost below.
                            var state = this._modulesTable.GetModuleInstallState(rfOriIndex, slaveOriIndex);
                            var sublost = state == ModulesTable.ModuleInstallState.Lost || state == ModulesTable.ModuleInstallState.NotPresent;// lost or notpresent
                            if (slaveOriIndex <= 0)
                            {
                                RFModuleView.SubControl = null;
                                // Every RF slot holds a module, an empty one too (InitSubmodules).
                                // DeviceIndex 0 shows the master, 1 the RF view and 2 the slave
                                // view.
                                var sub1 = _subModules[rfOriIndex * SYSTEMCONFIGSCREEN].GetSubControl();
                                sub1.DataContext = _subModules[rfOriIndex * SYSTEMCONFIGSCREEN];
                                this.RFModuleView.SubControl = sub1;
                                _selectedModule = _subModules[rfOriIndex * SYSTEMCONFIGSCREEN] as IModuleCore;
                                this.DeviceIndex.MomText = ((int)1).ToString();
                                // A lost or absent module stays selectable, but its view is
                                // disabled and it receives DiscoveredDevice.
                                if (sublost)//
                                {
                                    _selectedModule.ParseCommand(CommandCode.DiscoveredDevice, "0");
                                }
                                this.RFModuleView.SubControl.IsEnabled = !sublost;
                            }
                            // A slave slot with no module shows nothing.
                            else if (_subModules.ContainsKey(rfOriIndex * SYSTEMCONFIGSCREEN + slaveOriIndex))
                            {
                                this.SlaveModuleView.SubControl = _subModules[rfOriIndex * SYSTEMCONFIGSCREEN + slaveOriIndex].GetSubControl();
                                this.SlaveModuleView.SubControl.DataContext = _subModules[rfOriIndex * SYSTEMCONFIGSCREEN + slaveOriIndex];
                                _selectedModule = _subModules[rfOriIndex * SYSTEMCONFIGSCREEN + slaveOriIndex] as IModuleCore;
                                this.DeviceIndex.MomText = ((int)2).ToString();
                                if (sublost)
                                {
                                    _selectedModule.ParseCommand(CommandCode.DiscoveredDevice, "0");
                                }
                                this.SlaveModuleView.SubControl.IsEnabled = !sublost;
                                this._restartSupported.ControlVisible = System.Windows.Visibility.Visible;
                            }
                        }
                        return true;
                    }

                // REQUEST COMMANDS
                case CommandCode.FACTORYFIRST:
                    // Consumed only by DeviceCycle during start-up passes. If it is set later, it
                    // waits until the next StartWorker.
                    _doFactoryFirstTime = true;
                    return true;

                // Reaching this case means the master or an RF module is selected, so the flag is
                // set and the worker builds the document at the end of its next pass.
                case CommandCode.MAKEDOCUMENT:
                    if (_selectedModule != this && !(_selectedModule is BRMF38.RFModule.CoreRF))
                    {
                        _selectedModule.ParseCommand(command, commandvalue1, commandvalue2);
                    }
                    else
                    {
                        _makeDocument = true;
                    }
                    return true;
                case CommandCode.RECOVERPW:
                    _dorecovery = true;
                    return true;
                //NODE COMMANDS


                case CommandCode.V3USER_REFRESH:
                    // The V3 user commands only queue actions; DeviceWork executes them on the
                    // worker thread, and only on v3 connections. The first pass has also forwarded
                    // them to every submodule.
                    _usermanager.Addaction(UserManagementData.ActionID.REFRESH, ActTargetIP, this.ActConnection.GetConnectionParameters());
                    return true;
                case CommandCode.V3USER_CLONE:
                    _usermanager.Addaction(UserManagementData.ActionID.CLONEUSER, ActTargetIP, this.ActConnection.GetConnectionParameters(), commandvalue1);
                    return true;
                case CommandCode.V3USER_DELETE:
                    _usermanager.Addaction(UserManagementData.ActionID.DELETEUSER, ActTargetIP, this.ActConnection.GetConnectionParameters());
                    return true;

                case CommandCode.V3USER_ENABLE:
                    _usermanager.Addaction(UserManagementData.ActionID.ENABLEUSER, ActTargetIP, this.ActConnection.GetConnectionParameters());
                    return true;
                case CommandCode.V3USER_DISABLE:
                    _usermanager.Addaction(UserManagementData.ActionID.DISABLEUSER, ActTargetIP, this.ActConnection.GetConnectionParameters());
                    return true;
                case CommandCode.V3USER_CHANGEAUTHPW:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY, ActTargetIP, this.ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);

                    return true;
                case CommandCode.V3USER_CHANGEPRIVPW:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY, ActTargetIP, this.ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;
                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, ActTargetIP, this.ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;

                case CommandCode.SAVEACTCONFIG:
                    // The folder name is the device type and the serial joined by an underscore,
                    // so type "BRMF38" with serial "1234" gives "BRMF38_1234".
                    string configDirectoryName = string.Format("{0}_{1}", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText);

                    // commandParameters is replaced by what SaveFile returns, and the factory flag
                    // is passed as "True" or "False".
                    var success = _configmanager.SaveFile(configDirectoryName, out commandParameters, _factorymode.ToString(), commandvalue2);

                    //utilize all able submodules for operation
                    if (success)
                    {
                        string version = "";
                        if (commandParameters != null)
                        {
                            // The sub-modules get the folder of the master's file: a BRDF38 slave
                            // saves its own file straight into it.
                            version = commandParameters[CommandParameterID.Directory].ToString();
                        }

                        foreach (var submodule in _subModules.Values)
                        {
                            // &= does not short-circuit, so every submodule saves even after one
                            // has failed. A submodule that is not an IModuleCore counts as a
                            // failure and makes the result false.
                            success &= (submodule as IModuleCore)?.ParseCommand(command, version, commandvalue2, commandParameters) ?? false;
                        }
                    }

                    return success;

                case CommandCode.LOADCONFIG:
                    // Returns false at once; the load itself happens when DeviceWork next runs
                    // ExecuteAction.
                    _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    //device handling part moved to _configmanager
                    return false;

                case CommandCode.APPLYCONFIG:
                    _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, _configmanager.UserParameters, _actconnection);
                    //device handling part moved to _configmanager
                    return false;

                case CommandCode.CHANGEDIPSLAY:
                    int tempt;
                    // Non-numeric text changes nothing. A number is applied to every block,
                    // whatever its read group, and mirrored in DisplayValueIndex.
                    if (int.TryParse(commandvalue1, out tempt))
                    {
                        foreach (var s in _deviceblocks)
                        {
                            s.Item2.ChangeDisplayIndex(tempt);
                        }
                        DisplayValueIndex.SetMomValue(tempt.ToString(), false, false, true);
                    }
                    return false;
                //diagnostic commands
                case CommandCode.CHANGEREFRESHMODE:
                    bool mode = true;
                    // bool.TryParse sets its output to false on failure, so anything other than
                    // "true" or "false" (in any case) turns auto refresh off.
                    bool.TryParse(commandvalue1, out mode);
                    _refreshmodeauto = mode;
                    return false;
                case CommandCode.REFRESHNOW:
                    _refreshnow = true;
                    return false;
                case CommandCode.RECALLINI:
                    // These three cases are reached only with the master selected, because the
                    // first pass forwards them otherwise.
                    this.DevCommands.RecallINI.FieldObject.SetCommandValue("1");
                    return true;
                case CommandCode.SAVEINI:
                    this.DevCommands.SaveINI.FieldObject.SetCommandValue("1");
                    return true;
                case CommandCode.RECALLFACTORY:
                    this.DevCommands.RecallFactory.FieldObject.SetCommandValue("1");
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// With _faillimit at 3, zero to three failed passes give RUNNING and four or more give
        /// ERROR. A worker that ended with an exception reports ERROR until something resets the
        /// counter.
        /// </summary>
        public PluginState GetCoreState()
        {
            if (_failedcycles <= _faillimit)
            {
                return PluginState.RUNNING;
            }
            else
            {
                return PluginState.ERROR;
            }
        }
        #endregion


        #region dispatcher and device operation thread
        /// <summary>
        /// Stops any running worker and launches a new one through StartWorker.
        /// </summary>
        public bool Start(Dictionary<string, string> startparameters)
        {
            bool result = StartWorker();
            return result;
        }

        public bool Stop()
        {
            bool result = StopWorker();
            return result;
        }

        // THIS GOES TO OPERATION PROCESS
        private bool StartWorker()
        {
            // The old worker only gets a cancel request; its loop ends the next time it checks
            // CancellationPending.
            StopWorker();
            // Each start re-enters the start-up phase of DeviceCycle. The phase's length comes
            // from _forceRefreshOnConnect, which is not reset here.
            _firstcycle = true;
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();
            return false;
        }

        private void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error is set when DeviceCycle throws, and the loop is over by then. Pushing the
            // counter to twice the limit (6) makes GetCoreState report ERROR.
            if (e.Error != null)
            {
                _failedcycles = _faillimit * 2; //critical error
            }
        }

        /// <summary>
        /// Function stops hardware communication - 
        /// </summary>
        /// <returns></returns>
        private bool StopWorker()
        {
            if (_deviceworker != null)
            {
                // CancelAsync only sets CancellationPending. The running loop holds its own
                // reference as sender, so clearing the field does not stop it.
                _deviceworker.CancelAsync();
            }


            _deviceworker = null;
            // GetCoreState reports RUNNING right after a stop.
            _failedcycles = 0;
            return true;
        }

        //data refresh cycle:
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            // The loop checks the worker that raised DoWork, not _deviceworker, so it still ends
            // after StopWorker has cleared or replaced the field.
            while ((sender as BackgroundWorker).CancellationPending == false)
            {
                // The 800 ms pause comes on top of the time the pass itself takes, so the cycle
                // period grows when reads are slow.
                _waitfor.WaitOne(800);
                bool forcerefreshall = false; //for instance immediately after switching tab
                // Taken as a snapshot, so one pass uses one refresh mode even if CHANGEREFRESHMODE
                // changes it meanwhile.
                bool refreshmodeauto = _refreshmodeauto;
                // REFRESHNOW is consumed here: this pass runs with a forced refresh, and the flag
                // is cleared.
                if (_refreshnow == true)
                {
                    forcerefreshall = true;
                    _refreshnow = false;
                }

                Stopwatch sv = new Stopwatch();
                // TTime reports the last cycle: level 1 while it runs, 0 or 2 by the result of
                // DeviceWork, and the elapsed time in milliseconds.
                TTime.SetAlarmLevel(1);
                sv.Start();
                //contains absolutely all refresh staff
                if (DeviceWork(refreshmodeauto, forcerefreshall) == true)
                {
                    TTime.SetAlarmLevel(0);
                }
                else
                {
                    TTime.SetAlarmLevel(2);
                }
                sv.Stop();
                TTime.SetMomValue(sv.ElapsedMilliseconds.ToString(), false, false, true);


                // Both run even when DeviceWork failed, working on whatever values the last
                // successful read left.
                HandleBlockState();

                HandleDeviceCapabilities();

                if (_firstcycle == true)
                {

                    _forceRefreshOnConnect--;
                    // With the initial count of 2, the first pass leaves 1 and takes the else
                    // branch. The second pass leaves 0, ends the start-up phase and switches auto
                    // refresh off until CHANGEREFRESHMODE sets it again.
                    if (_forceRefreshOnConnect <= 0)
                    {
                        _firstcycle = false;
                        _refreshmodeauto = false;
                    }
                    else
                    {
                        bool isV3 = false;
                        if (this._actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                        {
                            int ver = -1;
                            int.TryParse(this._actconnection.GetConnectionParameters()["SNMPVERSION"], out ver);
                            if (ver == 5)
                                isV3 = true;
                        }
                        if (isV3)
                            this.ParseCommand(CommandCode.V3USER_REFRESH);

                        //setup the first-time flag if factory mode is off and it's the first time setup
                        if (GenProps.FirstTimeSetup.FieldObject.MomText == "0"
                            && !this._factorymode
                            && this._actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                        {
                            int ver = -1;
                            int.TryParse(this._actconnection.GetConnectionParameters()["SNMPVERSION"], out ver);
                            if (ver == 5)
                                if (_notifyFirstTime)
                            {
                                    _notifyFirstTime = false;
                                    this.ParseCommand(CommandCode.V3USER_REFRESH);
                                    this.TabSelect.MomText = ((int)USERMANAGEMENTSCREEN).ToString();
                                    System.Windows.MessageBox.Show("This device has not had its user configuration changed from factory defaults.\n" +
                                      "Device parameters can be monitored, but not changed in this state.\n" +
                                      "To enable write access, please perform the first-time setup procedure. ", "First Time Setup");
                                }
                        }
                    }
                    //snmp version = 3 and first time setup = true
                    if (_doFactoryFirstTime)
                    {
                        // Runs the first-time setup through UserManager with a fixed user name and
                        // keys, on the worker thread.
                        UserManager.DoFactoryFirstTimeSetup("tms-user", "<FACTORY_AUTH_KEY>", "<FACTORY_PRIV_KEY>",
                            this._actconnection.GetConnectionParameters(), ActTargetIP);
                        _doFactoryFirstTime = false; //this is due to possible new privileges user - in certain device already existing
                    }
                    AccessLevel.ControlVisible = _factorymode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    //musi byc po readallfields bo ewentualny brak prawa wykryty w generalparams
                    _deviceparameters.SetValue("factory", "", "", (_factorymode ? "ixvefen" : ""));

                    if (_dorecovery == true)
                    {
                        _dorecovery = false;
                    }
                }
                // Checked after every pass, not only during start-up. CreateDocument blocks the
                // loop for as long as the capture takes.
                if (_makeDocument)
                {
                    CreateDocument();
                    _makeDocument = false;

                }
            }

        }

        private void HandleBlockState()
        {
            // state and latch stay false for the first four assignments, so the main and power
            // manager indicators are cleared on every pass. Only the network and SNMP latches
            // follow real set mismatches.
            bool state = false;
            bool latch = false;

            DeviceMainState.IsAlarm = state ? 1 : 0;
            DeviceMainState.IsLatchAlarm = latch ? 1 : 0;
            PowerManagerState.IsAlarm = state ? 1 : 0;
            PowerManagerState.IsLatchAlarm = latch ? 1 : 0;

            latch = NetworkSettings.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
            NetworkSettingsState.IsLatchAlarm = latch ? 1 : 0;
            latch = SNMPSettings.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
            SNMPSettingsState.IsLatchAlarm = latch ? 1 : 0;

        }





        #endregion

        /// <summary>
        /// Collects SNMP fields in the order of actids, taking every block with each id. For ids
        /// [7, 5] the capabilities fields come first, then NetworkSettings and SNMPSettings. Ids
        /// with no block add nothing, a repeated id adds its fields twice, and null input returns
        /// an empty list.
        /// </summary>
        private List<Object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            List<Object> rfields = new List<Object>();
            if (devfields != null)
            {
                if (actids != null)
                {
                    foreach (int id in actids)
                    {
                        foreach (Tuple<int, DevParamBlock> t in devfields)
                        {
                            if (t.Item1 == id)
                            {
                                rfields.AddRange(t.Item2.GetSNMPFields());
                            }
                        }
                    }
                }
            }
            return rfields;
        }

        /// <summary>
        /// Gathers the configuration of every block, whatever its read group, then that of each
        /// present RF module. One failing block makes the whole result null, after a message box
        /// when a debugger is attached.
        /// </summary>
        private List<Object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            List<Tuple<int, DevParamBlock>> devfields = _deviceblocks;

            List<Object> rfields = new List<Object>();
            if (devfields != null)
            {
                foreach (Tuple<int, DevParamBlock> t in devfields)
                {
                    if (t != null)
                    {
                        try
                        {
                            rfields.AddRange(t.Item2.GetFieldConfig(bheuser, onlyconfig));

                        }
                        catch (System.Exception)
                        {
                            if (System.Diagnostics.Debugger.IsAttached)
                            {
                                System.Windows.MessageBox.Show($"GetConfig Error! {t.Item2?.ToString()}");
                            }
                            return null;
                        }
                    }
                }
            }

            foreach (var index in _subModules.Keys)
            {
                int tableindex = index / SYSTEMCONFIGSCREEN;
                int submoduleindex = index % SYSTEMCONFIGSCREEN;

                // Only RF module keys (slave index 0) pass, and only when they are neither Lost
                // nor NotPresent; slave configurations are not part of this list.
                if (submoduleindex == 0)
                {
                    var state = this._modulesTable.GetModuleInstallState(tableindex, submoduleindex);
                    if ((state != ModulesTable.ModuleInstallState.Lost) && (state != ModulesTable.ModuleInstallState.NotPresent))
                    {
                        rfields.AddRange(_subModules[index].GetConfigList(bheuser, onlyconfig));
                    }
                }
            }

            return rfields;
        }
        /// <summary>
        /// Read groups for the bulk read, in this order: 7 first, then 1 to 6 and 17. Group 16
        /// joins only while SNMPV2OptionsState is visible, as HandleDeviceCapabilities left it
        /// after the previous pass, and 20 only in factory mode. Group 11 is never included.
        /// </summary>
        private List<int> GetReadIDs()
        {
            List<int> _normalreadids = new List<int>();
            _normalreadids.Add(7);
            _normalreadids.Add(1);
            _normalreadids.Add(2);
            _normalreadids.Add(3);
            _normalreadids.Add(4);
            _normalreadids.Add(5);
            _normalreadids.Add(6);
            _normalreadids.Add(17);
            if (this.SNMPV2OptionsState.ControlVisible == Visibility.Visible)
                _normalreadids.Add(16);
            if (_factorymode)
                _normalreadids.Add(20);


            return _normalreadids;
        }

        /// <summary>
        /// Case-insensitive text test on ConfigState: "Updating" or "update" both count as
        /// detection mode.
        /// </summary>
        private bool IsDetectionModeOn()
        {
            return this.CenterProp.ConfigState.FieldObject.MomText.ToUpperInvariant().Contains("UPDAT");
        }

        /// <summary>
        /// True unless the ConfigState text contains "not" in any case, so "Not stored" gives false
        /// and empty text gives true.
        /// </summary>
        private bool IsConfigStored()
        {
            return !this.CenterProp.ConfigState.FieldObject.MomText.ToUpperInvariant().Contains("NOT");
        }

        /// <summary>
        /// One pass of device traffic. Pending commands are written first, so they go out even if
        /// the read that follows fails. Only a successful bulk read leads on to the syncs, the
        /// submodule polls and the queued actions; a failed read adds one to _failedcycles and
        /// returns false.
        /// </summary>
        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_actconnection != null)//nie ma na razie zadnego goto, ew trzeba bedzie recover polaczenie odpalic. _connection jest aktualizowane na starcie. 
            {
                SetFields(DevCommands.FieldList, ActTargetIP);

                List<Object> readfields = GetFieldList(_deviceblocks, GetReadIDs());
                // Without power management, only SNMPField items with a non-null description that
                // lacks "Power Manager" stay. Any other item in the list is dropped as well,
                // because comparing null with false gives false.
                if (!DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.POWERMANAGEMENT))
                    readfields = readfields.Where(x => (x as SNMPField)?.FieldDescription?.Contains("Power Manager") == false).ToList();

                if (_actconnection.Read(readfields, out List<Object> _readout, ActTargetIP))
                {

                    {
                        // ModulesTable is synced first, so the tree refresh and the submodule loop
                        // below see this pass's install states.
                        _modulesTable.SyncData(refreshmodeauto, refreshnow);
                        SetFields(ModulesTable.FieldList, ActTargetIP);
                    }

                    //update tree data if neccessary
                    {
                        TreeData.RefreshTree();

                    }

                    // update device setting for ini changes - expensive - shall be executed only when selected tab is configuration
                    {
                        bool configTab = _tabselect.MomText == ((int)SYSTEMCONFIGSCREEN).ToString();
                        // The argument is false only when the configuration tab is shown and no
                        // forced refresh is pending; in every other case it is true.
                        ManualConfig.FillConfigInfo(refreshnow | !configTab);
                    }

                    {
                        DebugData.SyncData(refreshmodeauto, refreshnow);
                        SetFields(DebugData.FieldList, ActTargetIP);
                    }

                    {
                        DevCapabilities.SyncData(refreshmodeauto, refreshnow);
                    }

                    {
                        CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                        SetFields(CenterAlarm.FieldList, ActTargetIP);
                    }


                    {
                        GenProps.SyncData(refreshmodeauto, refreshnow);
                        SetFields(GenProps.FieldList, ActTargetIP);
                    }

                    /* Tab screens handling */
                    bool forceRefresh = _tabselect.MomText == ((int)EXTALARMSCREEN).ToString();
                    {
                        ExtAlarms.SyncData(refreshmodeauto & !forceRefresh, refreshnow);
                        ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        SetFields(ExtAlarms.FieldList, ActTargetIP);
                    }

                    {
                        CenterProp.SyncData(refreshmodeauto, refreshnow);
                        CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        SetFields(CenterProp.FieldList, ActTargetIP);
                    }

                    forceRefresh = _tabselect.MomText == ((int)NETWORKSCREEN).ToString();
                    {
                        NetworkSettings.SyncData(refreshmodeauto & !forceRefresh, refreshnow);
                        SetFields(NetworkSettings.FieldList, ActTargetIP);
                    }
                    forceRefresh = _tabselect.MomText == ((int)SNMPSCREEN).ToString();
                    {
                        SNMPSettings.SyncData(refreshmodeauto & !forceRefresh, refreshnow);
                        SetFields(SNMPSettings.FieldList, ActTargetIP);
                    }

                    if (DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.ERRORLOG))
                    {
                        forceRefresh = _tabselect.MomText == ((int)ERRORHISTORYSCREEN).ToString();
                        ErrorLogData.SyncData(refreshmodeauto & !forceRefresh, refreshnow);
                        SetFields(ErrorLogData.FieldList, ActTargetIP);
                        ErrorLogData.FetchTables();
                    }

                    forceRefresh = _tabselect.MomText == ((int)FACTORYSCREEN).ToString();
                    {
                        FactorySettings.SyncData(refreshmodeauto & !forceRefresh, refreshnow);
                        SetFields(FactorySettings.FieldList, ActTargetIP);
                    }

                    {
                        DevCommands.SyncData(refreshmodeauto, refreshnow);
                    }

                    // The alarm mask is refreshed only while the alarm tab is not shown, and FEAT
                    // only while the factory tab is not shown.
                    if (_tabselect.MomText != ((int)ALARMSCREEN).ToString())
                    {
                        //clean list of alarms
                        CenterAlarm.RefreshAlarmMask();
                    }

                    if (_tabselect.MomText != ((int)FACTORYSCREEN).ToString())
                    {
                        FactorySettings.RefreshFEAT();
                    }

                    FactorySettings.DoAutoCompensate(_actconnection.GetConnectionParameters());

                    // While detection mode is on, tab selection is disabled and forced to the
                    // system configuration tab on every pass.
                    _tabselect.IsEnabled = !IsDetectionModeOn();
                    if (IsDetectionModeOn())
                    {
                        _tabselect.MomText = ((int)SYSTEMCONFIGSCREEN).ToString();
                    }

                    this._configUpdateState.ControlVisible = IsDetectionModeOn() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    // ConfigState is editable only when a configuration is stored and no detection
                    // is running. SaveConfig is editable only when none is stored.
                    this._centerprop.ConfigState.FieldObject.IsEnabled = (this.IsConfigStored() && !this.IsDetectionModeOn());
                    this._centerprop.SaveConfig.FieldObject.IsEnabled = !this.IsConfigStored();
                    // read all submodules

                    foreach (ISubModule m in _subModules.Values)
                    {
                        Thread.Sleep(10);
                        int index = m.GetModuleIndex();
                        int rf = index / SYSTEMCONFIGSCREEN;
                        int submodule = index % SYSTEMCONFIGSCREEN;
                        switch (_modulesTable.GetModuleInstallState(rf, submodule))
                        {
                            case ModulesTable.ModuleInstallState.NotPresent:
                                break;

                            default:

                                try
                                {
                                    if (_modulesTable.GetModuleInstallState(rf, submodule) == ModulesTable.ModuleInstallState.Lost)
                                    {
                                        m.ReadAndSyncData(new List<int>() { (int)MODULEFIELDID.INITIATEDETECTION }, ActConnection, refreshmodeauto, refreshnow);
                                    }
                                    else
                                    {
                                        if (m == _selectedModule)
                                        {
                                            m.ReadAndSyncData(ActConnection, refreshmodeauto, refreshnow);
                                        }
                                        else
                                        {
                                            List<int> fieldstosync = null;
                                            m.ReadAndSyncData(fieldstosync, ActConnection, refreshmodeauto, refreshnow);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                break;
                        }

                    }

                    //optional capabilities handling

                    HandleOptionalCapabilities();
                    //DeviceActions
                    ConfigManager.ExecuteAction();

                    // User management and community settings are handled only when the connection
                    // has an SNMPVERSION key. User actions run only for version 5, and community
                    // settings only while SNMPV2OptionsState is visible.
                    if (this._actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int ver = -1;
                        int.TryParse(this._actconnection.GetConnectionParameters()["SNMPVERSION"], out ver);
                        if (ver == 5)
                        {
                            UserManager.ExecuteAction();
                            if (this._usermanager.V3UserNames != null)
                            {
                                // The same name list is pushed into all five rows.
                                this.SNMPSettings.Row1.RefreshUserNames(this._usermanager.V3UserNames);
                                this.SNMPSettings.Row2.RefreshUserNames(this._usermanager.V3UserNames);
                                this.SNMPSettings.Row3.RefreshUserNames(this._usermanager.V3UserNames);
                                this.SNMPSettings.Row4.RefreshUserNames(this._usermanager.V3UserNames);
                                this.SNMPSettings.Row5.RefreshUserNames(this._usermanager.V3UserNames);
                            }
                        }

                        if (this.SNMPV2OptionsState.ControlVisible == System.Windows.Visibility.Visible)
                        {
                            CommunitySettings.SyncData(refreshmodeauto, refreshnow);
                            SetFields(CommunitySettings.FieldList, ActTargetIP);
                        }

                    }
                    _failedcycles = 0;
                    return true;
                }

                //połączenie nie działa
                _failedcycles++;
            }

            return false;
        }

        private void HandleOptionalCapabilities()
        {
            // Collapsed on every successful pass, overriding any earlier setting.
            PowerManagerState.ControlVisible = System.Windows.Visibility.Collapsed;

            // No filter view is set: the ErrorLogView lists the block's entries, which 009's
            // filter (over ErrorItem) can't take.
            _errorLogInfo.FilterView?.ValidateFilters();
        }

        private int ReadFields(List<CommonDeviceModules.SNMPCommandField> fieldstoread, IPAddress actip)
        {
            int replycount = 0;

            if (fieldstoread != null)
            {
                foreach (CommonDeviceModules.SNMPCommandField t in fieldstoread)
                {

                    if (t.ReadField(actip))
                        replycount++;
                }
            }

            return replycount;
        }


        /// <summary>
        /// Returns how many fields report a successful SetField, and 0 for a null list. Each
        /// field's SetField decides whether anything is sent, and DeviceWork does not use the
        /// count.
        /// </summary>
        private int SetFields(List<CommonDeviceModules.SNMPCommandField> fieldstoset, IPAddress actip)
        {


            int replycount = 0;
            if (fieldstoset != null)
            {
                foreach (CommonDeviceModules.SNMPCommandField t in fieldstoset)
                {

                    if (t.SetField(actip))
                        replycount++;



                }
            }
            return replycount;
        }

        //document capture mode - switched by cmd line switch

        /// <summary>
        /// Capture current screen when even cmd line capture mode active
        /// </summary>
        /// <param name="act"></param>
        public void Capture_Click(System.Windows.Window act)
        {
            string dn = "";
            if (this.GenProps != null)
            {
                // The file name hint is the device type followed directly by the serial, and it
                // stays empty when GenProps is null.
                dn = this.GenProps.DeviceType.FieldObject.MomText + this.GenProps.SerialNumber.FieldObject.MomText;
            }
            CommonHelpers.HelperClass.CreateScreenShot(act, out string pathname, dn);

        }
        /// <summary>
        /// Capture of all screens into one document
        /// </summary>
        private void CreateDocument()
        {
            // Runs on the worker thread, called from DeviceCycle. A full refresh, submodules
            // included, comes first so the screenshots show current values.
            RefreshBeforeScreenshot();
            //creation of first-id string
            string deviceTypeString = this.GenProps.DeviceType.FieldObject.MomText;

            int snInt = 0;
            string snString = this.GenProps.SerialNumber.FieldObject.MomText;
            // A numeric serial loses its leading zeros, so "000123" becomes "123"; any other text
            // is kept as it is.
            if (int.TryParse(this.GenProps.SerialNumber.FieldObject.MomText, out snInt))
            {
                snString = snInt.ToString();
            }
            // Local time written with hyphens and an underscore only, which keeps characters such
            // as colons out of the file name.
            string timeString = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

            // Type T, serial 123 in user mode gives "T_SN123_screenshots_user_" followed by the
            // time.
            string docName = string.Format("{0}_SN{1}_screenshots_{2}_{3}", deviceTypeString, snString, this._factorymode ? "factory" : "user", timeString);

            Window messageWindow = null;

            // Invoke blocks until the wait window is shown over the main window. If building it
            // fails, the error is shown and capture goes on without the window.
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {


                    messageWindow = new Window();

                    StackPanel wp = new StackPanel();
                    wp.HorizontalAlignment = HorizontalAlignment.Center;
                    wp.VerticalAlignment = VerticalAlignment.Center;

                    Label l1 = new Label();
                    l1.HorizontalAlignment = HorizontalAlignment.Center;
                    l1.VerticalAlignment = VerticalAlignment.Center;
                    l1.Content = "Please Wait!";
                    l1.FontSize = 50;
                    wp.Children.Add(l1);

                    Label l2 = new Label();
                    l2.HorizontalAlignment = HorizontalAlignment.Center;
                    l2.VerticalAlignment = VerticalAlignment.Center;
                    l2.Content = string.Format("Document {0} being created.", docName);
                    wp.Children.Add(l2);

                    messageWindow.Content = wp;
                    messageWindow.Height = System.Windows.Application.Current.MainWindow.Height;
                    messageWindow.Width = System.Windows.Application.Current.MainWindow.Width;
                    messageWindow.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    messageWindow.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    messageWindow.Left = System.Windows.Application.Current.MainWindow.Left;
                    messageWindow.Top = System.Windows.Application.Current.MainWindow.Top;
                    messageWindow.Show();
                }
                catch (Exception ex)
                {
                    messageWindow = null;
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }));


            //system tab
            List<string> fileNames = new List<string>();

            // The master's pages are taken with the master shown, the module pages below with each
            // module selected as the tree selects it (CHANGEDEVICE, on the UI thread); the module
            // selected before is shown again at the end.
            _selectedModule.HasAddress(out int selectedRf, out int selectedSlave, out _);
            Application.Current.Dispatcher.Invoke(new System.Action(() => this.ParseCommand(CommandCode.CHANGEDEVICE, "0", "0")));



            //printing of tabs
            this.TabSelect.MomText = ((int)DEVICESCREEN).ToString();
            // Display indexes 0, 1 and 2 are captured on the device tab in turn.
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));

            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));

            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));

            // Optional tabs are captured only when the device has the matching capability, or,
            // further down, when the matching tab state is visible.
            if (DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.POWERMANAGEMENT))
            {
                this.TabSelect.MomText = ((int)POWERMANAGERSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        CreateOneScreenshot(fileNames);
                    }
                    catch
                    {
                    }
                }));
            }

            if (DevCapabilities.IsFunctionAvailable(DeviceCapabilities.Features.EXTALARM))
            {
                this.TabSelect.MomText = ((int)EXTALARMSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        CreateOneScreenshot(fileNames);
                    }
                    catch
                    {
                    }
                }));
            }

            this.TabSelect.MomText = ((int)ALARMSCREEN).ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));

            this.TabSelect.MomText = ((int)NETWORKSCREEN).ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));

            this.TabSelect.MomText = ((int)SNMPSCREEN).ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));

            ManualConfig.RfLine1Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine2Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine3Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine4Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine5Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine6Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine7Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine8Vis.ControlVisible = System.Windows.Visibility.Collapsed;

            this.TabSelect.MomText = ((int)SYSTEMCONFIGSCREEN).ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));


            System.Threading.Thread.Sleep(500);

            ManualConfig.RfLine1Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine2Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine3Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine4Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine5Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine6Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine7Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine8Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            System.Threading.Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));


            System.Threading.Thread.Sleep(500);

            ManualConfig.RfLine1Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine2Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine3Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine4Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine5Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine6Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine7Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine8Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            System.Threading.Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));


            System.Threading.Thread.Sleep(500);

            ManualConfig.RfLine1Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine2Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine3Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine4Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine5Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine6Vis.ControlVisible = System.Windows.Visibility.Collapsed;
            ManualConfig.RfLine7Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine8Vis.ControlVisible = System.Windows.Visibility.Visible;
            System.Threading.Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    CreateOneScreenshot(fileNames);
                }
                catch
                {
                }
            }));

            System.Threading.Thread.Sleep(500);
            ManualConfig.RfLine1Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine2Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine3Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine4Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine5Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine6Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine7Vis.ControlVisible = System.Windows.Visibility.Visible;
            ManualConfig.RfLine8Vis.ControlVisible = System.Windows.Visibility.Visible;

            if (this.SnmpUserManagerState.ControlVisible == System.Windows.Visibility.Visible)
            {
                this.TabSelect.MomText = ((int)USERMANAGEMENTSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        CreateOneScreenshot(fileNames);
                    }
                    catch
                    {
                    }
                }));
            }

            if (this.SNMPV2OptionsState.ControlVisible == System.Windows.Visibility.Visible)
            {
                this.TabSelect.MomText = ((int)COMMUNITYSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        CreateOneScreenshot(fileNames);
                    }
                    catch
                    {
                    }
                }));
            }

            // Factory mode adds the three factory sub-tabs, 0 to 2.
            if (_factorymode == true)
            {
                this.TabSelect.MomText = ((int)FACTORYSCREEN).ToString();
                this.FactoryTabIndex.MomText = "0";
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        CreateOneScreenshot(fileNames);
                    }
                    catch
                    {
                    }
                }));

                this.FactoryTabIndex.MomText = "1";
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        CreateOneScreenshot(fileNames);
                    }
                    catch
                    {
                    }
                }));

                this.FactoryTabIndex.MomText = "2";
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        CreateOneScreenshot(fileNames);
                    }
                    catch
                    {
                    }
                }));
            }
            // Copied under the lock so the loop below works on a fixed list.
            List<ISubModule> smodules;
            lock (_locksubmoduls)
            {
                smodules = new List<ISubModule>(_subModules.Values);
            }
            foreach (ISubModule m in smodules)
            {
                Thread.Sleep(10);
                int index = m.GetModuleIndex();
                int rf = index / SYSTEMCONFIGSCREEN;
                int submodule = index % SYSTEMCONFIGSCREEN;
                // Each present module is selected on the UI thread, given 1 s, then asked for its
                // own screenshots, which are appended in module order.
                switch (_modulesTable.GetModuleInstallState(rf, submodule))
                {
                    case ModulesTable.ModuleInstallState.NotPresent:
                        break;
                    case ModulesTable.ModuleInstallState.Lost:
                        break;

                    default:

                        try
                        {
                            Application.Current.Dispatcher.Invoke(new System.Action(() => this.ParseCommand(CommandCode.CHANGEDEVICE, rf.ToString(), submodule.ToString())));
                            System.Threading.Thread.Sleep(1000);
                            List<string> p = m.GetScreenShots();
                            if (p != null)
                                if (p.Count > 0)
                                {
                                    fileNames.AddRange(p);
                                }
                        }
                        catch (Exception)
                        {
                        }


                        break;


                }
            }
            // Reselects the module that was selected before. For the master, HasAddress gives 0
            // and 0, which restores the master.
            Application.Current.Dispatcher.Invoke(new System.Action(() => this.ParseCommand(CommandCode.CHANGEDEVICE, selectedRf.ToString(), selectedSlave.ToString())));

            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try {

                    messageWindow?.Hide();
                    messageWindow = null;

                }
                catch
                {

                }
            }));

            // The document is written into the current working directory under docName.
            HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, fileNames, null);



            //clear screenshots

            System.Threading.Thread.Sleep(500);
            // After a 500 ms pause the temporary screenshot files are deleted; any that cannot be
            // deleted stay behind.
            foreach (var file in fileNames)
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows a wait window and runs one DeviceWork pass, consuming a pending REFRESHNOW just as
        /// DeviceCycle does. It then reads every submodule that is neither Lost nor NotPresent with
        /// the plain overload, not just the selected one, and hides the window.
        /// </summary>
        private void RefreshBeforeScreenshot()
        {
            Window messageWindow = null;
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    messageWindow = new Window();

                    StackPanel wp = new StackPanel();
                    wp.HorizontalAlignment = HorizontalAlignment.Center;
                    wp.VerticalAlignment = VerticalAlignment.Center;

                    Label l1 = new Label();
                    l1.HorizontalAlignment = HorizontalAlignment.Center;
                    l1.VerticalAlignment = VerticalAlignment.Center;
                    l1.Content = "Please Wait!";
                    l1.FontSize = 50;
                    wp.Children.Add(l1);

                    Label l2 = new Label();
                    l2.HorizontalAlignment = HorizontalAlignment.Center;
                    l2.VerticalAlignment = VerticalAlignment.Center;
                    l2.Content = string.Format("Refreshing parameters, this process might take a few minutes."); ;
                    wp.Children.Add(l2);

                    messageWindow.Content = wp;
                    messageWindow.Height = System.Windows.Application.Current.MainWindow.Height;
                    messageWindow.Width = System.Windows.Application.Current.MainWindow.Width;
                    messageWindow.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    messageWindow.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    messageWindow.Left = System.Windows.Application.Current.MainWindow.Left;
                    messageWindow.Top = System.Windows.Application.Current.MainWindow.Top;
                    messageWindow.Show();
                }
                catch (Exception ex)
                {
                    messageWindow = null;
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }));
            bool forcerefreshall = false; //for instance immediately after switching tab
            bool refreshmodeauto = _refreshmodeauto;
            if (_refreshnow == true)
            {
                forcerefreshall = true;
                _refreshnow = false;
            }
            this.DeviceWork(refreshmodeauto, forcerefreshall);

            List<ISubModule> smodules;
            lock (_locksubmoduls)
            {
                smodules = new List<ISubModule>(_subModules.Values);
            }
            foreach (ISubModule m in smodules)
            {
                Thread.Sleep(10);
                int index = m.GetModuleIndex();
                int rf = index / SYSTEMCONFIGSCREEN;
                int submodule = index % SYSTEMCONFIGSCREEN;
                switch (_modulesTable.GetModuleInstallState(rf, submodule))
                {
                    case ModulesTable.ModuleInstallState.NotPresent:
                        break;
                    case ModulesTable.ModuleInstallState.Lost:
                        break;

                    default:

                        try
                        {
                            m.ReadAndSyncData(ActConnection, refreshmodeauto, forcerefreshall);
                        }
                        catch (Exception)
                        {
                        }


                        break;


                }
            }
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {

                    messageWindow?.Hide();
                    messageWindow = null;

                }
                catch
                {

                }
            }));
        }
        /// <summary>
        /// The master has no module address, so this returns false with all three indexes at 0.
        /// ParseCommand's restart handling and CreateDocument's final reselection depend on that.
        /// </summary>
        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = 0;
            SlaveIndex = 0;
            ampIndex = 0;
            return false;
        }
        /// <summary>
        /// Captures the main window and appends the file path. It works on WPF objects, so every
        /// caller runs it through the dispatcher.
        /// </summary>
        internal static void CreateOneScreenshot(List<string> screens)
        {
            string dn;
            HelperClass.CreateScreenShot(System.Windows.Application.Current.MainWindow, out dn, "");
            screens.Add(dn);
        }

        /// <summary>
        /// Runs the manual lookup for the device type on the thread pool. An exception comes back
        /// as (false, message) instead of being thrown.
        /// </summary>
        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            Tuple<bool, string> result = new Tuple<bool, string>(false, string.Empty);
            try
            {
                result = await Task.Run(() =>
                {
                    return HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText);
                });
            }
            catch (Exception ex)
            {
                result = new Tuple<bool, string>(false, ex.Message);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Replaces an existing entry for the key instead of throwing as Dictionary.Add would.
        /// </summary>
        private void AddSubmodule(int key, ISubModule module)
        {
            if (_subModules.ContainsKey(key))
            {
                _subModules[key] = module;
            }
            else
            {
                _subModules.Add(key, module);
            }
        }
    }
}
