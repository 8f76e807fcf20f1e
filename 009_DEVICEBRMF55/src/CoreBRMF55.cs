/*
 * Drives a networked device over SNMP and feeds its parameter blocks and plug-in submodules to a
 * WPF UI. The constructor probes the device to build one submodule per RF slot and per detected
 * slave, registers numbered parameter blocks, and starts a BackgroundWorker whose DeviceCycle loop
 * reads fields, pushes pending writes and refreshes view state. Serial and CSD links take an
 * overlapped path: chunk reads are queued with a RefreshSettings context, reply callbacks sync the
 * blocks, and a time-token job ends each cycle by calling DeviceWork_PostWork. Other links read in
 * one synchronous pass in SyncMode. ParseCommand is the entry point for UI commands; it forwards
 * them to the selected submodule, or sets flags and queues work that the worker consumes on its
 * next cycle. Submodules live in _subModules keyed rf * 10 + slave, and the dictionary is copied
 * under _lock before anyone iterates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EllaNix;
using System.ComponentModel;
using System.Net;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System.IO;
using System.Threading;
using System.Windows;
using DEVICE_BRMF55.BRMF55.ConfigManagement;
using DEVICE_BRMF55.BRMF55;
using DEVICE_BRMF55.ViewModels;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Concurrent;
using DEVICE_BRMF55.BRMF55.RFModule;
using static DEVICE_BRMF55.ModulesTable;
using DEVICE_BRMF55.ViewModels.ErrorLog;
using CommonDeviceModules.DeviceSettings;
using System.Windows.Controls.Primitives;
using System.Diagnostics;
using SNMPOverlappedResponseManager = MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseManager;
using SNMPOverlappedResponseParamsContext = MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseParamsContext;

namespace DEVICE_BRMF55
{
    public class CoreBRMF55 : IModuleCore
    {
		/// <summary>
		/// Static, so one setting covers every instance. When set, serial and CSD links queue their
		/// reads and get replies through callbacks (see OverlappedLogicUsed and ReadByDeviceList).
		/// When cleared, those links still go through OverlappedMode in chunks, but each chunk is
		/// read synchronously and RefreshValues runs straight after it.
		/// </summary>
		public static bool DoOverlappedIfSerial = true;
		/// <summary>
		/// Built at the end of the constructor from _deviceblocks. GetConfigList uses it to pick
		/// which fields to save, judged by device capability and by the privilege level it computes
		/// from the connection.
		/// </summary>
		protected IDeviceSettings<SNMPCommandField> _configFilter;

		private IParam _deviceparameters;
		private const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";
		private const string _securityTab = "SECURITYTAB";
		/// <summary>
		/// Block IDs whose fields just had a write accepted, meaning SetFields returned more than
		/// zero. RefreshValues and DeviceWork_PostWork enqueue them, and RefreshValues can run
		/// inside the overlapped reply callback. OverlappedMode dequeues one ID per pass and reads
		/// that block back, so the values just written show up without waiting for the tab-driven
		/// read list.
		/// </summary>
		private ConcurrentQueue<Tuple<int, bool>> _forceSyncQueue = new ConcurrentQueue<Tuple<int, bool>>();
		/// <summary>
		/// Passed to every SyncData call as the auto-refresh flag. It starts true, is cleared when
		/// the first-cycle phase ends in DeviceWork_PostWork or RefreshValues, and
		/// CHANGEREFRESHMODE can set it either way.
		/// </summary>
		private bool _refreshmodeauto = true;
		/// <summary>
		/// One-shot request. REFRESHNOW sets it; DeviceCycle and RefreshBeforeScreenshot read it
		/// once, turn it into a forced pass and clear it straight away.
		/// </summary>
		private bool _refreshnow = false;
		/// <summary>
		/// Set by CheckFactoryMode when SNMPUSER equals "bhe". It adds block ID 20 to the read
		/// lists, factory pages to generated documents and "factory" to generated file names.
		/// </summary>
		private bool _factorymode;
		private BackgroundWorker _deviceworker;
		/// <summary>
		/// Paces DeviceCycle. Each wait on it is bounded: 50 ms per round in the overlapped wait
		/// loop, 500 ms otherwise. It is created signaled, so the first wait returns at once and
		/// the first pass starts without delay.
		/// </summary>
		private AutoResetEvent _waitfor;
		private IConnection _actconnection;
		private IPAddress _acttargetip;
		private CommandField _ctime;
		private CommandField _ttime;
		/// <summary>
		/// Pairs of block ID and block. IDs are not unique: 5 holds both the network and the SNMP
		/// settings blocks, and in factory mode 20 holds both the factory and the debug blocks.
		/// Selecting an ID through GetFieldList therefore reads every block that carries it. The
		/// list order is also the order fields are read and config is gathered.
		/// </summary>
		private List<Tuple<int, DevParamBlock>> _deviceblocks = new List<Tuple<int, DevParamBlock>>();
		private DevConfigDisplay _configinfo;
		private DeviceConfigData _configmanager;
		private TreeHandler _treeData;
		private UserManagementData _usermanager;
		private DeviceCommands _devcommands;
		private DeviceNetworkSettings _networksettings;
		private ExternalAlarms _extAlarms;
		private SnmpCommunities _communitySettings;
		private CommonDeviceModules.Views.ErrorLogView<ErrorItem> _errorLogInfo;
		private ErrorLog _errorLogData;
		private ModulesTable _modulesTable;
		private DeviceSNMPSettings _snmpsettings;
		private GeneralProperties _genprops;
		private DeviceCapabilities _devcapabilities;
		private CenterProperties _centerprop;
		private CenterAlarms _centeralarm;
		private FactoryData _factorysettings;
		private FactoryView _factoryParameters;
		private StressTest _stresser;
		private DebugParameters _debugdata;
		private ManualConfigView _manualConfig;
		private ModemParameters _modemInfo;
		private GPRSModemParameters _gprsmodemInfo;
		private CommonDeviceModules.Views.ParamComboBoxViewModel _paramComboBoxVM;
		/// <summary>
		/// Optional dispatcher passed in by the host. When it is null, the module reload in
		/// _modulesTable_OnModuleParameterChanged runs on whatever thread raised the event.
		/// </summary>
		private Action<Action> _dispatch;
		/// <summary>
		/// Always points at GetSubModuleWrapper. The wrapper asks the external factory in
		/// _externalGetSubModule first and falls back to building a CoreRF itself for the RF types
		/// it supports.
		/// </summary>
		private Func<Dictionary<string, string>, ISubModule> _getSubModule;
		private Func<Dictionary<string, string>, ISubModule> _externalGetSubModule;
		private Dictionary<string, string> _connectionparameters;
		/// <summary>
		/// Keyed rf * 10 + slave: RF 3 is key 30 and its slave 2 is key 32, and key / 10 and key %
		/// 10 recover the address. InitSubmodules fills it. The module-parameter handler replaces
		/// entries under _lock, and every reader copies Values under the same lock before
		/// iterating.
		/// </summary>
		private Dictionary<int, ISubModule> _subModules;
		/// <summary>
		/// The probed type field for each key, with the same keys as _subModules. It is handed to
		/// ModulesTable in the constructor.
		/// </summary>
		private Dictionary<int, SNMPField> _subModuleTypes;
		/// <summary>
		/// The module the UI currently shows, or this for the master. Only CHANGEDEVICE changes it.
		/// Config, memory and document commands are forwarded to it when it is a submodule, and its
		/// HasAddress result tells the master apart from submodules.
		/// </summary>
		private IModuleCore _selectedModule;
		/// <summary>
		/// Holds the value last applied by CHANGEDIPSLAY. OverlappedMode parses it each pass to set
		/// its getSpecial flags.
		/// </summary>
		private CommandField _displayvalueindex;
		private CommandField _restartSupported;
		private CommandField _tabselect;
		private CommandField _factoryTabIndex;
		private CommandField _deviceIndex;
		private CommandField _accesslevel;
		private CommandField _documentMode;
		private CommandField _configUpdateState;
		private CommandField _snmpUserManagerState;
		private CommandField _devicemainstate;
		private CommandField _powermanagerstate;
		private CommandField _networksettingsstate;
		private CommandField _snmpsettingsstate;
		private CommandField _errorlogstate;
		private CommandField _externalState;
		private CommandField _systemConfigState;
		private CommandField _modemsettingsstate;
		private CommandField _gprsmodemstate;
		private CommandField _snmpv2OptionsState;
		private bool _cliSecurityTabState;
		private SubWindow<CommonDeviceModules.UserControls.NetworkSettingsWindow> _networkwin;
		private SubWindow<CommonDeviceModules.UserControls.W_SNMPSettings> _snmpsettingswin;
		/// <summary>
		/// Guards _subModules between the worker thread, reply callbacks and the UI thread. Code
		/// takes it only long enough to copy or replace entries and never holds it while calling
		/// into a module.
		/// </summary>
		private object _lock = new object();
		/// <summary>
		/// Makes the first-time-setup message box appear only once per instance, however many first
		/// cycles see the factory-default state.
		/// </summary>
		private bool _notifyFirstTime = true;
		/// <summary>
		/// True until one of the two countdowns below runs out: _forceRefreshOnConnect counts
		/// DeviceWork_PostWork calls and _firstCycleCounter counts RefreshValues calls, both
		/// starting at 2. While it is true, SyncMode asks GetReadIDs for the extra first-read
		/// blocks.
		/// </summary>
		private bool _firstcycle = true;
		private int _forceRefreshOnConnect = 2;
		/// <summary>
		/// GetCoreState reports ERROR once _failedcycles goes above this limit. ReadByDeviceList
		/// raises it to 30 on serial and CSD links. A fatal worker error sets _failedcycles to
		/// twice the limit, for example 12 against the default 6, so the error state shows at once.
		/// </summary>
		private int _faillimit = 6;
		private int _failedcycles = 0;
		/// <summary>
		/// Highest CycleID seen in an overlapped reply. Each normal chunk read is tagged
		/// _lastCycleID + 1, so replies from the pass in flight count as newer.
		/// </summary>
		private int _lastCycleID = 0;
		private int _firstCycleCounter = 2;
		private SubModuleView _rfModuleView = new SubModuleView();
		private SubModuleView _slaveModuleView = new SubModuleView();
		/// <summary>
		/// Requests that ParseCommand records on the calling thread and DeviceWork_PostWork
		/// consumes on the next cycle: recovery, document creation, and the factory first-time
		/// sequence together with its payload.
		/// </summary>
		private bool _dorecovery = false;
		private bool _makeDocument = false;
		private bool _doFactoryFirstTime = false;
		private object _firstTimePayload = null;

		/// <summary>
		/// Tab indexes. TabSelect.MomText holds one of them as text, and code compares it with
		/// ToString() of these constants; for example, the network tab is "3".
		/// </summary>
		internal class TabId
        {
            internal const int DEVICESCREEN = 0;
            internal const int POWERMANAGERSCREEN = 1;
            internal const int ALARMSCREEN = 2;
            internal const int NETWORKSCREEN = 3;
            internal const int SNMPSCREEN = 4;
            internal const int USERMANAGEMENTSCREEN = 5;
            internal const int CONFIGMANAGEMENTSCREEN = 6;
            internal const int FACTORYSCREEN = 7;
            internal const int EXTALARMSCREEN = 8;
            internal const int FIRSTTIMESCREEN = 8;
            internal const int SYSTEMCONFIGSCREEN = 9;
            internal const int MODEMSCREEN = 10;
            internal const int GPRSMODEMSCREEN = 11;
            internal const int COMMUNITYSCREEN = 12;
            internal const int ERRORSCREEN = 13;
            internal const int NTPSETTINGSSCREEN = 14;
        }

		/// <summary>
		/// Context attached to each overlapped read and handed back in
		/// BRMF63_SNMPGetOverlappedResponseCallback. CycleID 0 marks a read outside the normal
		/// cycle numbering, so it never triggers a full RefreshValues. A non-zero BlockID makes the
		/// reply sync only the blocks with that ID.
		/// </summary>
		public class RefreshSettings
        {
            public bool Refreshmodeauto { get; set; } = true;
            public bool Refreshnow { get; set; } = false;
            public int CycleID { get; set; } = 0;
            public int BlockID { get; set; } = 0;
        }

        /// <summary>
        /// Needs connectionparameters to hold IP, PORT, SNMPVERSION and the SNMP credential keys
        /// that InitSubmodules indexes directly. An IP text that does not parse leaves _acttargetip
        /// null, because TryParse writes null on failure. The steps depend on their order:
        /// _getSubModule must be set before InitSubmodules probes slaves, the blocks must exist
        /// before they are listed, and CheckFactoryMode and ProcessSwitches set visibility on
        /// fields created earlier in this constructor.
        /// </summary>
        public CoreBRMF55(Dictionary<string, string> connectionparameters, IConnection actchannel, Func<Dictionary<string, string>, ISubModule> getSubModule = null, Action<Action> dispatch = null, IParam deviceParameters = null)
        {
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            _connectionparameters = connectionparameters;
            _dispatch = dispatch;
            _externalGetSubModule = getSubModule;
            // The wrapper keeps the external factory optional: a null getSubModule still yields
            // CoreRF modules for the supported RF types.
            this._getSubModule = new Func<Dictionary<string, string>, ISubModule>(GetSubModuleWrapper);

			IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

			_deviceparameters = deviceParameters ?? new BRMF55Parameters();
			_genprops = new GeneralProperties(connectionparameters, _deviceparameters);
			_centerprop = new CenterProperties(connectionparameters, _deviceparameters);
			_centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);
			_devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters);
			_factorysettings = new FactoryData(connectionparameters, _deviceparameters);
			_networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
			_snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
			_modemInfo = new ModemParameters(connectionparameters, _deviceparameters);
			_gprsmodemInfo = new GPRSModemParameters(connectionparameters, _deviceparameters);
            NTPSettingsParameters = new BRMF55.ParameterBlocks.NTPSettings(connectionparameters, _deviceparameters);
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters, "bhe");
			_extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters);
			_communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);

			// ErrorLog receives this class's single-field read and write helpers, not the
			// connection. Its view models receive ExecuteOnUI, so their updates are queued on the
			// WPF dispatcher.
			_errorLogData = new ErrorLog(ReadSNMPList, SetSNMPField, connectionparameters, _deviceparameters);
			var vm = new MasterErrorLogFilterViewModel(ExecuteOnUI, ErrorLogParameterSupported);
			_errorLogInfo = new MasterErrorLogViewModel(ExecuteOnUI, _errorLogData, vm, GetDeviceInfo, ErrorLogParameterSupported);

			_debugdata = new DebugParameters(connectionparameters, _deviceparameters);
			_stresser = new StressTest(_devcommands, _factorysettings);

			_subModules = new Dictionary<int, ISubModule>();
			// Reads the device through TryGetValue calls while the constructor runs, fills
			// _subModules, and returns the type fields that ModulesTable is built from.
			_subModuleTypes = InitSubmodules();

			_modulesTable = new ModulesTable(connectionparameters, _deviceparameters, _subModuleTypes);

			// These IDs are what GetReadIDs, GetAllReadIDs and the force-sync queue refer to. ID
			// 7, the capabilities block, is the one skipped when RefreshValues and
			// DeviceWork_PostWork push pending writes.
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(2, CenterProp));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(3, CenterAlarm));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(4, ModulesTable));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(5, NetworkSettings));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(5, SNMPSettings));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(11, DevCommands));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(6, ExtAlarms));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(7, DevCapabilities));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(12, ModemInfo));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(13, GPRSModemInfo));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(16, CommunitySettings));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(18, NTPSettingsParameters));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(17, ErrorLogData));

			_usermanager = new UserManagementData(connectionparameters);

			// Both fields are labelled Cycle Time. DeviceCycle and the time-token callback write
			// each pass's elapsed milliseconds into TTime, and set its alarm level to 1 while a
			// pass runs, 0 after success and 2 after failure.
			_ctime = new CommandField("Cycle Time", "", "", "", null, "---");
			_ttime = new CommandField("Cycle Time", "", "", "", null, "---");

			// The selector fields start at "0": the device tab, display value set 0, and no
			// submodule selected.
			_tabselect = new CommandField("", "", "", "", null, "0");
			_configUpdateState = new CommandField("", "", "", "", null, "---");

			_factoryTabIndex = new CommandField("", "", "", "", null, "0");
			_deviceIndex = new CommandField("", "", "", "", null, "0");
			_accesslevel = new CommandField("", "", "", "", null, "---");
			_displayvalueindex = new CommandField("", "", "", "", null, "0");
			_restartSupported = new CommandField("", "", "", "", null, "---");
			_documentMode = new CommandField("", "", "", "", null, "---");

			_networkwin = new SubWindow<CommonDeviceModules.UserControls.NetworkSettingsWindow>();
			_snmpsettingswin = new SubWindow<CommonDeviceModules.UserControls.W_SNMPSettings>();

			_configinfo = new DevConfigDisplay();
			_configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

			_devicemainstate = new CommandField("", "", "", "", null, "---");
			_powermanagerstate = new CommandField("", "", "", "", null, "---");
			_networksettingsstate = new CommandField("", "", "", "", null, "---");
			_snmpsettingsstate = new CommandField("", "", "", "", null, "---");
            _snmpUserManagerState = new CommandField("", "", "", "", null, "---");
            _externalState = new CommandField("", "", "", "", null, "---");
			_systemConfigState = new CommandField("", "", "", "", null, "---");
			_modemsettingsstate = new CommandField("", "", "", "", null, "---");
			_gprsmodemstate = new CommandField("", "", "", "", null, "---");
			_snmpv2OptionsState = new CommandField("", "", "", "", null, "---");
            _errorlogstate = new CommandField("", "", "", "", null, "---");
			NTPServerState = new CommandField("", "", "", "", null, "---");
			_factoryParameters = new FactoryView();

			// The module table raises these when a slot's type value or install state changes; the
			// handlers rebuild or refresh the affected submodule and re-show the current
			// selection.
			_modulesTable.OnModuleStateChanged += _modulesTable_OnModuleStateChanged;
			_modulesTable.OnModuleParameterChanged += _modulesTable_OnModuleParameterChanged;

			// TreeHandler and ManualConfigView receive the same _subModules dictionary object, so
			// later replacements made under _lock are visible to them.
			_treeData = new TreeHandler(_modulesTable, _subModules, GenProps, HasAnyError);
			_manualConfig = new ManualConfigView(_modulesTable, _subModules, _devcommands, _centerprop);

			// The factory block 20, and the debug settings of the Factory tab, join only for the
			// factory user, and GetReadIDs adds ID 20 under the same condition.
			if (CheckFactoryMode(connectionparameters))
			{
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, DebugData));
			}

			_cliSecurityTabState = false;

			// Runs after CheckFactoryMode; both only set visibility and flags on fields that
			// already exist.
			ProcessSwitches(connectionparameters);

			// Starts the polling worker, so DeviceCycle runs on another thread from here on.
			Start(connectionparameters);

			_selectedModule = this;

			// The SNMP version combo box binds to the minimum and maximum SNMP version fields of
			// the SNMP settings block.
			_paramComboBoxVM = new CommonDeviceModules.Views.ParamComboBoxViewModel(
				_snmpsettings.MinSNMPVersion.FieldObject,
				_snmpsettings.MaxSNMPVersion.FieldObject);

            _configFilter = ConfigFilter.CreateFilter(_deviceblocks);
		}

        /// <summary>
        /// Goes through the wrapper, so a module from the external factory gets the feature check
        /// attached and supported RF types fall back to CoreRF. The result is null when neither
        /// applies.
        /// </summary>
        protected ISubModule GetSubModule(Dictionary<string, string> moduleData)
        {
            var module = _getSubModule?.Invoke(moduleData);
            return module;
        }

		/// <summary>
		/// Fires when a module's type value changes. The event tag carries the _subModules key and
		/// e.NewValue the new type; tag 23 gives RF 2 (23 / 10) and slave 3 (23 % 10). A tag that
		/// is not an integer is ignored.
		/// </summary>
		private void _modulesTable_OnModuleParameterChanged(object sender, ModulesTable.ParameterValueChanged e)
		{
			int index;

			if (!int.TryParse(e.Tag.ToString(), out index))
				return;

			Action reloadModule = () =>
			{
				Dictionary<string, string> moduleData = new Dictionary<string, string>();
				moduleData.Add("DeviceType", e.NewValue);
				moduleData.Add("RFIndex", (index / 10).ToString());
				moduleData.Add("SlaveIndex", (index % 10).ToString());

				// The factory returns a prototype, and CreateSubModule makes the instance for this
				// address. The replacement is made under _lock so it cannot interleave with the
				// worker's locked copies, and the new module is then asked to refresh at once.
				var module = _getSubModule?.Invoke(moduleData);
				if (module != null)
				{
					lock (_lock)
					{
						// Keeps SNMP Subdevice data up To date
						_subModules[index] = module.CreateSubModule(moduleData);
					}
					(_subModules[index] as IModuleCore).ParseCommand(CommandCode.REFRESHNOW);
				}

				// Re-running CHANGEDEVICE for the current selection rebinds the view to whichever
				// module now sits at that key. The master has no address, so nothing is rebound
				// while it is selected.
				if (_selectedModule.HasAddress(out int rfIndex, out int slaveIndex, out int ampIndex))
				{
					// Common DataContext carrying module's data.
					ParseCommand(CommandCode.CHANGEDEVICE, rfIndex.ToString(), slaveIndex.ToString(), null);
				}
			};

			// With no dispatcher, the reload runs on the thread that raised the event.
			if (_dispatch != null)
            {
                _dispatch?.Invoke(reloadModule);
            }
            else
            {
                reloadModule();
            }
		}

		/// <summary>
		/// Refreshes a module that returns after being lost or absent, and re-displays the
		/// selection on the UI thread. A slot with no module (a slave whose type was not read at
		/// the start) is left alone.
		/// </summary>
		private void _modulesTable_OnModuleStateChanged(object sender, ModulesTable.ModuleStateChangedArgs e)
		{
			if (sender == null)
				return;
			if (e == null)
				return;
			// Uses the same key scheme as _subModules: RF 2 slave 0 checks key 20. A slot with no
			// entry is left alone.
			if (!_subModules.ContainsKey(e.RFIndex * 10 + e.SlaveIndex))
				return;

			// A return to service, meaning Lost or NotPresent changing to New or Ok, makes the
			// module refresh. The current selection is then re-shown on the UI thread so its view
			// is rebuilt against fresh data.
			if (e.ActualState == ModuleInstallState.New || e.ActualState == ModuleInstallState.Ok)
			{
				if (e.PreviousState == ModuleInstallState.Lost || e.PreviousState == ModuleInstallState.NotPresent)
				{
					(_subModules[e.RFIndex * 10 + e.SlaveIndex] as IModuleCore).ParseCommand(CommandCode.REFRESHNOW);

					if (_selectedModule.HasAddress(out int rfIndex, out int slaveIndex, out int ampIndex))
					{
						Application.Current.Dispatcher.BeginInvoke(new Action(() =>
						{
							ParseCommand(CommandCode.CHANGEDEVICE, rfIndex.ToString(), slaveIndex.ToString());
						}));
					}
				}
			}

			// Going out of service only matters for the module on screen: running CHANGEDEVICE on
			// it again sends it DiscoveredDevice "0" and disables its view.
			if (e.ActualState == ModuleInstallState.Lost || e.ActualState == ModuleInstallState.NotPresent)
			{
				if (e.PreviousState == ModuleInstallState.New || e.PreviousState == ModuleInstallState.Ok)
				{
					Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						if (_selectedModule == (_subModules[e.RFIndex * 10 + e.SlaveIndex] as IModuleCore))
						{
							ParseCommand(CommandCode.CHANGEDEVICE, e.RFIndex.ToString(), e.SlaveIndex.ToString());
						}
					}));
				}
			}
		}

		/// <summary>
		/// A null type or serial text becomes an empty string before it reaches the error-log view
		/// models.
		/// </summary>
		protected CommonDeviceModules.Views.ViewModelHelper.DeviceInfo GetDeviceInfo()
		{
			var type = _genprops.DeviceType.FieldObject.MomText ;
			var serNum = _genprops.SerialNumber.FieldObject.MomText;
			return new CommonDeviceModules.Views.ViewModelHelper.DeviceInfo(type ?? "", serNum ?? "");
		}

		/// <summary>
		/// Queues the action with BeginInvoke and returns without waiting, so a worker-thread
		/// caller does not block on the UI thread.
		/// </summary>
		protected void ExecuteOnUI(Action action)
		{
			Application.Current.Dispatcher.BeginInvoke(action);
		}

		/// <summary>
		/// Writes one value through the field's SNMP object to the target IP. ErrorLog uses this to
		/// change single settings.
		/// </summary>
		protected bool SetSNMPField(SNMPCommandField field, object valueToSet)
		{
			return field.SNMPObject.TrySetValue(ActTargetIP, valueToSet);
		}

		/// <summary>
		/// Builds the read list from each field's main object plus its Ini and Fac objects when
		/// present, then appends the device type object. The objects are read one at a time so
		/// fieldReaded can report progress. For example, two fields with an Ini object and no Fac
		/// object give five reads, reported as counts 1 to 5. Null or empty input returns false
		/// without reading anything.
		/// </summary>
		protected bool ReadSNMPList(List<SNMPCommandField> fieldsToRead, Action<int, bool> fieldReaded = null)
		{
			if (fieldsToRead == null || fieldsToRead.Count <= 0)
				return false;

			var list = new List<object>();

			foreach(var f in fieldsToRead)
			{ 
				list.Add(f.SNMPObject);

				if (f.SNMPObjectIni != null)
					list.Add(f.SNMPObjectIni);
				if(f.SNMPObjectFac != null)
					list.Add(f.SNMPObjectFac);
			}

			list.Add(GenProps.DeviceType.SNMPObject);

			var res = true;
			var readCount = 0;
			foreach (var fieldItem in list)
			{
				readCount ++;
				ActConnection?.Read(new List<object>() { fieldItem }, out List<object> fieldresultlist);
				fieldReaded?.Invoke(readCount, true);
			}

			return res;
		}

		public bool Firstcycle
        {
            get { return _firstcycle; }
        }

        public IConnection ActConnection
        {
            get { return _actconnection; }
        }

        private IPAddress ActTargetIP
        {
            get { return _acttargetip; }
        }

        public CommandField CTime
        {
            get
            {
                return _ctime;
            }
        }

        public CommandField TTime
        {
            get
            {
                return _ttime;
            }
        }


        public List<Tuple<int, DevParamBlock>> DeviceBlocks
        {
            get { return _deviceblocks; }
        }

        public DevConfigDisplay ConfigInfo
        {
            get { return _configinfo; }
        }

        public DeviceConfigData ConfigManager
        {
            get { return _configmanager; }
        }

        public TreeHandler TreeData
        {
            get { return _treeData; }
        }

        public UserManagementData UserManager
        {
            get { return _usermanager; }
        }

        public DeviceCommands DevCommands
        {
            get { return _devcommands; }
        }

        public DeviceNetworkSettings NetworkSettings
        {
            get { return _networksettings; }
        }

        public ExternalAlarms ExtAlarms
        {
            get { return _extAlarms; }
        }

        public SnmpCommunities CommunitySettings
        {
            get { return _communitySettings; }
        }

        public CommonDeviceModules.Views.ErrorLogView<ErrorItem> ErrorLogInfo
		{
			get { return _errorLogInfo; }
		}

        public ErrorLog ErrorLogData
        {
            get { return _errorLogData; }
        }

        public ModulesTable ModulesTable
		{
			get { return _modulesTable; }
		}

        public DeviceSNMPSettings SNMPSettings
        {
            get { return _snmpsettings; }
        }

        public GeneralProperties GenProps
        {
            get { return _genprops; }
        }

        public DeviceCapabilities DevCapabilities
        {
            get { return _devcapabilities; }
        }

        public CenterProperties CenterProp
        {
            get { return _centerprop; }
        }

        public CenterAlarms CenterAlarm
        {
            get { return _centeralarm; }
        }

        public FactoryData FactorySettings
        {
            get { return _factorysettings; }
        }

        public FactoryView FactoryParameters
        {
            get { return _factoryParameters; }
        }

        public DebugParameters DebugData
        {
            get { return _debugdata; }
        }

        public ManualConfigView ManualConfig
        {
            get { return _manualConfig; }
        }

        public ModemParameters ModemInfo
        {
            get { return _modemInfo; }
        }

        public GPRSModemParameters GPRSModemInfo
        {
            get { return _gprsmodemInfo; }
        }

        public BRMF55.ParameterBlocks.NTPSettings NTPSettingsParameters { get; private set; }

        public CommonDeviceModules.Views.ParamComboBoxViewModel ParamComboBoxVM
		{
			get { return _paramComboBoxVM; }
		}

        /// <summary>
        /// Recomputed on every access by walking all blocks and present submodules in
        /// ValidateParameters.
        /// </summary>
        public Dictionary<ParameterState, bool> ModuleState => ValidateParameters();
        public SubModuleView RFModuleView
		{
			get { return _rfModuleView; }
		}

		public SubModuleView SlaveModuleView
		{
			get { return _slaveModuleView; }
		}

		public CommandField DisplayValueIndex
		{
			get { return _displayvalueindex; }
		}

        public CommandField RestartSupported
        {
            get { return _restartSupported; }
        }

        public CommandField TabSelect
        {
            get { return _tabselect; }
        }

        public CommandField FactoryTabIndex
        {
            get { return _factoryTabIndex; }
        }

        public CommandField DeviceIndex
        {
            get { return _deviceIndex; }
        }

        public CommandField AccessLevel
        {
            get { return _accesslevel; }
        }

        public CommandField DocumentMode
        {
            get { return _documentMode; }
        }

        public CommandField ConfigUpdateState
        {
            get { return _configUpdateState; }
        }

        public CommandField SnmpUserManagerState
        {
            get { return _snmpUserManagerState; }
        }

        public CommandField DeviceMainState
        {
            get { return _devicemainstate; }
        }

        public CommandField PowerManagerState
        {
            get { return _powermanagerstate; }
        }

        public CommandField NetworkSettingsState
        {
            get { return _networksettingsstate; }
        }

        public CommandField SNMPSettingsState
        {
            get { return _snmpsettingsstate; }
        }

		public CommandField ErrorLogState
		{
			get { return _errorlogstate; }
		}

		public CommandField NTPServerState { get; private set; }

        public CommandField ExternalState
        {
            get { return _externalState; }
        }

        public CommandField SystemConfigState
        {
            get { return _systemConfigState; }
        }

        public CommandField ModemSettingsState
        {
            get { return _modemsettingsstate; }
        }

        public CommandField GPRSModemState
        {
            get { return _gprsmodemstate; }
        }

        public CommandField SNMPV2OptionsState
        {
            get { return _snmpv2OptionsState; }
        }

        public SubWindow<CommonDeviceModules.UserControls.NetworkSettingsWindow> NetworkWin
        {
            get { return _networkwin; }
        }

        public SubWindow<CommonDeviceModules.UserControls.W_SNMPSettings> SNMPSettingsWin
        {
            get { return _snmpsettingswin; }
        }

        /// <summary>
        /// Exact device-type strings for which GetSubModuleWrapper builds a CoreRF itself when the
        /// external factory returns nothing.
        /// </summary>
        protected List<string> GetRfModuleSupportList()
		{
			var list = new List<string>() { "BRMF26", "BRMF58", "FOM-M1", "FOM-M2" };
			return list;
		}

		/// <summary>
		/// The external factory has priority, and its module gets this device's feature check
		/// attached. Otherwise a DeviceType from the support list yields a CoreRF whose parameter
		/// set is chosen from the master's type and hardware version. Any other type returns null.
		/// </summary>
		protected ISubModule GetSubModuleWrapper(Dictionary<string, string> deviceParameters)
		{
			var submodule = _externalGetSubModule?.Invoke(deviceParameters);

			if (submodule == null)
			{
				// RFIndex defaults to 1 only when the key is absent. A key that is present but not
				// numeric becomes 0, because TryParse writes 0 on failure.
				int _rfIndex = 1;
				string _deviceType = string.Empty;

				foreach (KeyValuePair<string, string> kvp in deviceParameters)
				{
					switch (kvp.Key)
					{
						case "RFIndex":
							int.TryParse(kvp.Value, out _rfIndex);
							break;
						case "DeviceType":
							_deviceType = kvp.Value;
							break;
					}
				}

				if (GetRfModuleSupportList().Contains(_deviceType))
				{
					// The hardware version text is turned into a number by GetVersion before
					// GetRFModuleParameter compares it with 2.0.
					double hwVersion = CommonHelpers.HelperClass.GetVersion(this.GenProps?.HardwareVersion.FieldObject.MomText);
					IParam sf = GetRFModuleParameter(GenProps.DeviceType.FieldObject.MomText, hwVersion, _deviceType);
					return new BRMF55.RFModule.CoreRF(_connectionparameters, _rfIndex, sf);
				}
			}
			else
			{
				var featChecker = submodule as IFeatureChecker;
				if (featChecker != null)
				{
					featChecker.AddFeatureChecker(_deviceparameters.IsFeatureSupported);
				}

				return submodule;
			}

			return submodule;
		}

		/// <summary>
		/// Hides error-log parameters whose hardware function is missing: the four external alarms
		/// need capability 3, Tamper 6, Modem 4 and Supply Voltage B 22. Any other name counts as
		/// supported, and so does every name while DevCapabilities is null.
		/// </summary>
		protected bool ErrorLogParameterSupported(string parameterName)
		{
			switch (parameterName)
			{
				case "External Alarm 1":
				case "External Alarm 2":
				case "External Alarm 3":
				case "External Alarm 4":
					return DevCapabilities?.IsFunctionAvailable(3) ?? true;

				case "Tamper":
					return DevCapabilities?.IsFunctionAvailable(6) ?? true;
				case "Modem":
					return DevCapabilities?.IsFunctionAvailable(4) ?? true;
				case "Supply Voltage B":
					return DevCapabilities?.IsFunctionAvailable(22) ?? true;
			}

			return true;
		}

		/// <summary>
		/// nor collects any ReadSet mismatch and mis any ReadIni mismatch, from every block and
		/// from every present submodule; the result stores their negations. One mismatched block
		/// out of ten is enough: nor becomes true and ReadSetEqual is reported false.
		/// </summary>
		protected Dictionary<ParameterState, bool> ValidateParameters()
		{
			var dic = new Dictionary<ParameterState, bool>();
			bool nor = false;
			bool mis = false;

			foreach (var blk in _deviceblocks)
			{
				nor |= blk.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
				mis |= blk.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
			}

			var subdevstates_ = new List<Dictionary<ParameterState, bool>>();
			List<ISubModule> submodules;

			// Copies the values under the lock and queries the modules outside it, so slow
			// submodule calls do not hold the dictionary.
			lock (_lock)
			{
				submodules = _subModules.Values.ToList();
			}
			// Load SubDevice's Module State.
			foreach (var v in submodules)
			{
				int rfindx = v.GetModuleIndex() / 10;
				int slaveindx = v.GetModuleIndex() % 10;

				var status = _modulesTable.GetModuleInstallState(rfindx, slaveindx);
				// Modules that are lost or not present do not affect the combined state.
				if (status == ModuleInstallState.NotPresent || status == ModuleInstallState.Lost)
				{
					continue;
				}

				// A submodule that throws, or whose state lacks one of the two keys, is skipped
				// instead of failing the whole check.
				try
				{
					var temp = (v as IModuleCore).ModuleState;
					if (temp != null)
					{
						subdevstates_.Add(temp);
					}
				}
				catch (Exception)
				{
					continue;
				}
			}

			// Include SubDevice's Module State to the result variable
			foreach (var subMdlState in subdevstates_)
			{
				try
				{
					nor |= (!subMdlState[ParameterState.ReadSetEqual]);
					mis |= (!subMdlState[ParameterState.ReadIniEqual]);
				}
				catch (Exception)
				{
					continue;
				}
			}

			dic.Add(ParameterState.ReadSetEqual, !nor);
			dic.Add(ParameterState.ReadIniEqual, !mis);
			return dic;
		}

		/// <summary>
		/// True when any center alarm state is set. TreeHandler receives this method in the
		/// constructor.
		/// </summary>
		protected bool HasAnyError()
		{
			return (CenterAlarm.GetAlarmStateList().Where(x => x == true).Any());
		}

        /// <summary>
        /// Only the keys are examined, and they match by substring. Any key containing
        /// USER_SCREENSHOT shows the document-mode control, and any key containing SECURITYTAB sets
        /// _cliSecurityTabState. Without such keys the document control stays collapsed and the
        /// flag stays false.
        /// </summary>
        private void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
            DocumentMode.ControlVisible = Visibility.Collapsed;
            if (connectionParameters != null)
            {
                foreach (var key in connectionParameters.Keys)
                {
                    if (key.Contains(DOCUMENTMODE_SWITCH))
                    {
                        DocumentMode.ControlVisible = Visibility.Visible;
                    }

                    if (key.Contains(_securityTab))
                    {
                        _cliSecurityTabState = true;
                    }
                }
            }
        }

		/// <summary>
		/// DeviceWork_PostWork calls this after every cycle, so visibility follows the latest
		/// capability read. Capability 14 shows the error log and revalidates its filters, 15 and
		/// 1015 together show the NTP server page, and 4 shows both modem pages.
		/// </summary>
		private void HandleDeviceCapabilities()
		{
			bool isErrorlog = DevCapabilities.IsFunctionAvailable(14);
			ErrorLogState.ControlVisible = isErrorlog ? Visibility.Visible : Visibility.Collapsed;
			if (isErrorlog)
			{
				this._errorLogInfo.FilterView.ValidateFilters();
			}

			bool internetNtpServer = DevCapabilities.IsFunctionAvailable(15);
			bool isNTPServerSupportedParameter = DevCapabilities.IsFunctionAvailable(1015);
			NTPServerState.ControlVisible = (internetNtpServer && isNTPServerSupportedParameter) ? Visibility.Visible : Visibility.Collapsed;

			// Alarm mask entries with index 9 are marked supported exactly when the error-log
			// capability is present.
			List<AlarmMask.AlarmItem> modemItemList = this.CenterAlarm.AlarmMask
				.Where(x => x.AlarmIndex == 9).ToList();
			modemItemList.ForEach(x => x.IsSupported = isErrorlog);

			bool isThereUnitErrors = false;
			ErrorLogInfo.SettingsVisible = isThereUnitErrors ? Visibility.Collapsed : Visibility.Visible;

			bool modem = DevCapabilities.IsFunctionAvailable(4);
			ModemSettingsState.ControlVisible = modem ? Visibility.Visible : Visibility.Collapsed;
			GPRSModemState.ControlVisible = modem ? Visibility.Visible : Visibility.Collapsed;

			// SNMPVERSION "5" is the value InitSubmodules turns into an SNMPv3 config. A missing
			// or non-numeric value counts as not v3.
			bool isV3 = false;
			if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
			{
				int intver = -1;
				int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out intver);
				if (intver == 5)
                {
                    isV3 = true;
                }
            }

            bool snmpV2OptionFeatureEnabled = this._deviceparameters.IsFeatureSupported(1013);
            // Example: a v2c connection with feature 1013 shows the SNMP v2 options page; on v3
            // the page also needs the SECURITYTAB switch. The v3 user-management page shows only
            // on v3.
            SNMPV2OptionsState.ControlVisible = ((_cliSecurityTabState || !isV3) && snmpV2OptionFeatureEnabled) ? Visibility.Visible : Visibility.Collapsed;
			SnmpUserManagerState.ControlVisible = isV3 ? Visibility.Visible : Visibility.Collapsed;
		}
			
		/// <summary>
		/// Factory mode needs an SNMPUSER key whose value is exactly "bhe". Null parameters, a
		/// missing key or any other user clear the flag. AccessLevel visibility always follows the
		/// result.
		/// </summary>
		private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
		{
			if (connectionparameters != null)
			{
				if (connectionparameters.ContainsKey("SNMPUSER"))
				{
					if (connectionparameters["SNMPUSER"] == "bhe")
					{
						_factorymode = true;
						AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
						return true;
					}
				}
			}
			_factorymode = false;
			AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;

			return false;
		}

		private void HandleUserPriv()
		{
			string priv = "";
			if (GenProps != null)
			{
				if (GenProps.ActUserPrivilege != null)
				{
					string val = GenProps.ActUserPrivilege.FieldObject.MomText;
					int ival = 0;
					if (int.TryParse(val, out ival))
					{
						switch (ival)
						{
							case 0: priv = "0"; break;
							case 1: priv = "0"; break;
							case 2: priv = "0"; break;
							case 3: priv = "1"; break;
							case 4: priv = "2"; break;
						}

						if (_factorymode)
						{
							priv = "3";
						}
					}
				}
			}
		}

        /// <summary>
        /// Opens the network or SNMP settings window at (10, 10) and binds its DataContext to the
        /// matching block. Other window codes do nothing.
        /// </summary>
        public void Windowreq(WindowCodes window)
        {
            switch (window)
            {
                case WindowCodes.NETWORKSETTINGS:
                    _networkwin.StartNormal(new Point(10, 10), null, true);
                    _networkwin.ActWindow.DataContext = NetworkSettings;
                    break;

                case WindowCodes.SNMPSETTINGS:
                    _snmpsettingswin.StartNormal(new Point(10, 10), null, true);
                    _snmpsettingswin.ActWindow.DataContext = SNMPSettings;
                    break;
            }
        }

        /// <summary>
        /// Writes the module key as the RefreshNow command value: RF 3 slave 2 sends "32", and the
        /// master "0". DevCommands fields are pushed by SetFields at the start of each read pass.
        /// </summary>
        protected void RefreshDeviceNow(int rfIndex, int slaveIndex)
        {
            int index = rfIndex * 10 + slaveIndex;
            _devcommands.RefreshNow.FieldObject.SetCommandValue(index.ToString());
        }

        /// <summary>
        /// Works in two passes. The first switch forwards master-only config, memory and document
        /// commands to a selected submodule, handles restarts, and sends every other command to all
        /// submodules. The second switch then handles the command for the master. Most requests
        /// only set flags or queue actions that the worker runs later. LOADCONFIG, APPLYCONFIG,
        /// CHANGEDIPSLAY, CHANGEREFRESHMODE and REFRESHNOW return false even after acting.
        /// </summary>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "",
                                 Dictionary<CommandParameterID, object> commandParameters = null)
        {
            switch (command)
            {

				case CommandCode.SAVEACTCONFIG:
				case CommandCode.LOADCONFIG:
				case CommandCode.APPLYCONFIG:
				case CommandCode.MAKEDOCUMENT:
					// An RF module's configuration and document are the master's (GetConfigList,
					// CreateDocument), so with one selected these fall through to the second switch.
					if (_selectedModule is CoreRF)
						break;
					goto case CommandCode.RECALLINI;
				case CommandCode.RECALLINI:
				case CommandCode.SAVEINI:
				case CommandCode.RECALLFACTORY:
                    // With the master selected, these commands drop through to the second switch
                    // and act on the master.
                    if (_selectedModule != this)
                    {
                        _selectedModule?.ParseCommand(command, commandvalue1, commandvalue2, null);
						return true;
                    }
                    break;

                // A submodule is addressed by packing its position: rf << 8, plus slave << 4, plus
                // sector 1. RF 3 slave 2 gives 768 + 32 + 1 = 801, and RF 2 alone gives 513. A
                // slave restart asks for confirmation first, and a No returns false without
                // sending. The master uses the plain RestartDevice command instead.
                case CommandCode.RESTARTDEVICE:
					int intrfIndex = 0;
					int intSlaveIndex = 0;
					int intAmpIndex = 0;

					if (_selectedModule?.HasAddress(out intrfIndex, out intSlaveIndex, out intAmpIndex) == true)
					{
						if (intSlaveIndex > 0)
						{
							string message = "RF transmisison will be interrupted for a few seconds while the slave unit restarts." + Environment.NewLine + " Are you sure you want to proceed?";
							var mr = MessageBox.Show(message, "Remote Restart", MessageBoxButton.YesNo, MessageBoxImage.Warning);
							if (mr != MessageBoxResult.Yes)
							{
								return false;
							}
						}

						int sectornumber = 1;
						int devboardvalue = (intrfIndex << 8) + (intSlaveIndex << 4) + sectornumber;
						DevCommands.RestartRemoteDevice.FieldObject.SetCommandValue(devboardvalue.ToString());
						return true;
					}
					else if (_selectedModule == this)
					{
						DevCommands.RestartDevice.FieldObject.SetCommandValue("1");
					}
					break;

				// Every other command, CHANGEDEVICE and REFRESHNOW included, goes to all
				// submodules before the master handles it in the second switch.
				default:
                    List<ISubModule> submodules;
                    lock (_lock)
                    {
                        submodules = _subModules.Values.ToList();
                    }

					foreach (var m in submodules)
					{
						(m as IModuleCore)?.ParseCommand(command, commandvalue1, commandvalue2);
					}
					break;
			}

			switch (command)
			{
                // Both values parse to 0 when missing or not numeric, which selects the master. A
                // refresh request for the chosen key is written first. DeviceIndex tells the view
                // which panel to show: "0" for the master, "1" for an RF module, "2" for a slave.
                case CommandCode.CHANGEDEVICE:
					string rfindex = commandvalue1;
					string slot = commandvalue2;

					int _rfindex, _slot;
                    int.TryParse(rfindex, out _rfindex);
                    int.TryParse(slot, out _slot);

                    RefreshDeviceNow(_rfindex, _slot);

                    // RF or Slave was not chosen.
                    if (_rfindex <= 0)
                    {
                        DeviceIndex.MomText = "0";
						_selectedModule = this;
                        _restartSupported.ControlVisible = Visibility.Visible;
                    }
                    else
                    {
                        var installState = this._modulesTable.GetModuleInstallState(_rfindex, _slot);
                        bool moduleLost = installState == ModuleInstallState.Lost || installState == ModuleInstallState.NotPresent;
                        // RF module was selected
                        if (_slot <= 0)
                        {
                            // The RF key is rf * 10 with slave 0. Every RF slot holds a
                            // module, an empty one too (InitSubmodules).
                            RFModuleView.SubControl = null;
                            UserControl uc = _subModules[_rfindex * 10].GetSubControl();
                            uc.DataContext = _subModules[_rfindex * 10];
                            RFModuleView.SubControl = uc;

                            _selectedModule = _subModules[_rfindex * 10] as IModuleCore;
                            DeviceIndex.MomText = "1";

							// A lost module is told it is not discovered, and its view is disabled
							// until it returns.
							if (moduleLost)
								_selectedModule.ParseCommand(CommandCode.DiscoveredDevice, "0", "");

							RFModuleView.SubControl.IsEnabled = !moduleLost;
                            _restartSupported.ControlVisible = Visibility.Collapsed;
                        }
                        // Slave was selected; a slot with no module shows nothing.
                        else if (_subModules.ContainsKey(_rfindex * 10 + _slot))
                        {
                            SlaveModuleView.SubControl = _subModules[_rfindex * 10 + _slot].GetSubControl();
                            SlaveModuleView.SubControl.DataContext = _subModules[_rfindex * 10 + _slot];

                            _selectedModule = _subModules[_rfindex * 10 + _slot] as IModuleCore;
                            DeviceIndex.MomText = "2";

							if (moduleLost)
								_selectedModule.ParseCommand(CommandCode.DiscoveredDevice, "0", "");

							SlaveModuleView.SubControl.IsEnabled = !moduleLost;
                            _restartSupported.ControlVisible = Visibility.Visible;
                        }
                    }
                    return true;

                // Only stores the payload and the flag; DeviceWork_PostWork runs the first-time
                // sequence on the next cycle.
                case CommandCode.FACTORYFIRST:
                    _firstTimePayload = commandvalue1;
                    _doFactoryFirstTime = true;
                    return true;

                // Reached with the master or an RF module selected. The document itself is built
                // on the worker thread in DeviceWork_PostWork.
                case CommandCode.MAKEDOCUMENT:
                    {
                        if (_selectedModule != this && !(_selectedModule is CoreRF))
                        {
                            _selectedModule.ParseCommand(command, commandvalue1, commandvalue2, null);
                        }
                        else
                        {
                            _makeDocument = true;
                        }
                        return true;
                    }

                case CommandCode.RECOVERPW:
                    _dorecovery = true;
                    return true;

                // V3 user actions are queued on _usermanager with the target and the connection
                // parameters. UserManager.ExecuteAction runs them during the next v3 pass in
                // SyncMode or RefreshValues.
                case CommandCode.V3USER_REFRESH:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.REFRESH,
                            ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }

                case CommandCode.V3USER_CLONE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CLONEUSER,
                            ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1);
                        return true;
                    }

                case CommandCode.V3USER_DELETE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.DELETEUSER,
                            ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }

                case CommandCode.V3USER_ENABLE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.ENABLEUSER,
                            ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }

                case CommandCode.V3USER_DISABLE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.DISABLEUSER,
                            ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }

                case CommandCode.V3USER_CHANGEAUTHPW:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY,
                            ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                        return true;
                    }

                case CommandCode.V3USER_CHANGEPRIVPW:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY,
                            ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                        return true;
                    }


                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV,
                            ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                        return true;
                    }

                // bool.TryParse writes false when commandvalue2 is empty or not a boolean, so only
                // "true" names a config file and anything else names a report. After the master's
                // file is saved, each submodule saves with the file label from the returned
                // parameters. A submodule that returns false, or is not an IModuleCore, makes the
                // result false.
                case CommandCode.SAVEACTCONFIG:
                    bool doadmin = true;
                    bool.TryParse(commandvalue2, out doadmin);
                    string filename = CommonHelpers.HelperClass.GenerateStandardFileName(GenProps.DeviceType.FieldObject.MomText,
                                                                                         GenProps.SerialNumber.FieldObject.MomText,
                                                                                         doadmin ? "config" : "report",
                                                                                         "xml",
                                                                                         _factorymode ? "factory" : "user");

                    bool res = _configmanager.SaveFile(filename, out Dictionary<CommandParameterID, object> parameters, _factorymode.ToString(), commandvalue2);
                    if (res)
                    {
                        List<ISubModule> submodules;
                        lock (_lock)
                        {
                            submodules = _subModules.Values.ToList();
                        }
                        foreach (var m in submodules)
                        {
                            res &= (m as IModuleCore)?.ParseCommand(command,
                                                                    parameters[CommandParameterID.FileLabel].ToString(),
                                                                    commandvalue2,
                                                                    parameters) == true;
                        }
                    }
                    return res;

                // Only queued; the config manager runs the action when ExecuteAction is called in
                // a later pass.
                case CommandCode.LOADCONFIG:
                    _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    return false;

                case CommandCode.APPLYCONFIG:
                    _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE,
                                             _configmanager.UserParameters,
                                             _actconnection);
                    return false;

                // Every block switches its displayed value set, and DisplayValueIndex keeps the
                // choice for OverlappedMode. Input that is not numeric changes nothing.
                case CommandCode.CHANGEDIPSLAY:
                    int val = 0;
                    if (int.TryParse(commandvalue1, out val))
                    {
                        foreach (Tuple<int, DevParamBlock> dblock in _deviceblocks)
                        {
                            dblock.Item2.ChangeDisplayIndex(val);
                        }
                        DisplayValueIndex.SetMomValue(val.ToString());
                    }

                    return false;

                // A value that does not parse turns auto-refresh off, because TryParse writes
                // false on failure.
                case CommandCode.CHANGEREFRESHMODE:
                    bool refreshauto = true;
                    bool.TryParse(commandvalue1, out refreshauto);
                    _refreshmodeauto = refreshauto;
                    return false;

                case CommandCode.REFRESHNOW:
                    _refreshnow = true;
                    return false;

                // Reached only with the master selected; a selected submodule already received
                // these commands in the first switch.
                case CommandCode.RECALLINI:
                    {
                        DevCommands.RecallINI.FieldObject.SetCommandValue("1");
                        return true;
                    }
                case CommandCode.SAVEINI:
                    {
                        DevCommands.SaveINI.FieldObject.SetCommandValue("1");
                        return true;
                    }
                case CommandCode.RECALLFACTORY:
                    {
                        DevCommands.RecallFactory.FieldObject.SetCommandValue("1");
                        return true;
                    }
            }


            return false;
        }

        /// <summary>
        /// Reports ERROR only once failures strictly exceed the limit: 7 failures against the
        /// default 6, or 31 against the 30 used on serial links.
        /// </summary>
        public PluginState GetCoreState()
        {
            if (_failedcycles > _faillimit)
                return PluginState.ERROR;

            return PluginState.RUNNING;
        }

        public bool Start(Dictionary<string, string> startparameters)
        {
            return StartWorker();
        }

        public bool Stop()
        {
            return StopWorker();
        }



        /// <summary>
        /// Cancels any running worker first. Cancellation only takes effect when that worker's loop
        /// next checks CancellationPending.
        /// </summary>
        private bool StartWorker()
        {
            StopWorker();

            _firstcycle = true;
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();

            return false;
        }

        /// <summary>
        /// An exception escaping DoWork pushes the failure counter past the limit, so GetCoreState
        /// reports ERROR.
        /// </summary>
        private void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _failedcycles = _faillimit * 2;
            }
        }

        /// <summary>
        /// Requests cancellation, drops the reference and clears the failure count; the old loop
        /// ends at its next CancellationPending check.
        /// </summary>
        private bool StopWorker()
        {
            if (_deviceworker != null)
            {
                _deviceworker.CancelAsync();
            }
            _deviceworker = null;
            _failedcycles = 0;

            return true;
        }

        /// <summary>
        /// Set by the time-token callbacks so the overlapped wait in DeviceCycle ends early and the
        /// next pass starts.
        /// </summary>
        protected bool MakeAnotherCycle { get; set; }

        public bool OverlappedLogicUsed
        {
            get { return DoOverlappedIfSerial && ConnectionUsesSerialPort; }
        }

        /// <summary>
        /// CSD channels count as serial here, as they do in DeviceWork and ReadByDeviceList.
        /// </summary>
        public bool ConnectionUsesSerialPort
        {
            get
            {
                if (ActConnection == null)
                    return false;

                return (ActConnection is ChannelSerial || ActConnection is ChannelCSD);
            }
        }

        /// <summary>
        /// The polling loop: wait, run one DeviceWork pass, then post-process. Without overlap, the
        /// timing and DeviceWork_PostWork follow the pass directly. With overlap the pass only
        /// queues reads, so a time-token job is queued behind them and its callback does the
        /// post-processing; the next wait ends early once it has run. Any exception ends the loop
        /// and marks the core failed.
        /// </summary>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = (BackgroundWorker)sender;
                Thread.CurrentThread.Name = this.GetType().ToString() + " DeviceCycle";

                Stopwatch sw = new Stopwatch();

                // Additional delay on serial links. we cannot poll at full speed due to the slow modem.
                while (!worker.CancellationPending)
                {
                    // The wait runs up to delayMultiplier + 1 rounds of up to 50 ms while queued
                    // jobs remain unsent: 151 rounds, about 7.5 s, on serial and 451 rounds, about
                    // 22.5 s, on CSD.
                    int delayMultiplier = ActConnection is ChannelSerial ? 150 : 450;
                    var vw = 0;

                    if (OverlappedLogicUsed)
                    {
                        while (vw++ <= delayMultiplier && !worker.CancellationPending && !MakeAnotherCycle && SNMPOverlappedResponseManager.Instance.CountJobsWaitingToBeSent() != 0)
                        {
                            _waitfor.WaitOne(50);
                        }

                        MakeAnotherCycle = false;

                        // Remove the unsent jobs that held the waitlist for too long (but not yet timed-out)
                        var removed = SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
                    }
                    else _waitfor.WaitOne(500);

                    if (worker.CancellationPending)
                        break;

                    var forcechange = false;
                    // The flags are read once so the whole pass uses one consistent pair; a
                    // REFRESHNOW that arrives mid-pass is handled on the next cycle.
                    var rmmodeauto = _refreshmodeauto;
                    if (_refreshnow)
                    {
                        forcechange = true;
                        _refreshnow = false;
                    }

                    // A stopwatch that is still running, because the last token has not come back,
                    // is not reset, so its elapsed time carries into this measurement.
                    if (!sw.IsRunning) sw.Reset();
                    TTime.SetAlarmLevel(1);
                    sw.Start();

                    if (DeviceWork(rmmodeauto, forcechange))
                    {
                        TTime.SetAlarmLevel(0);
                    }
                    else
                    {
                        TTime.SetAlarmLevel(2);
                    }

                    if (!OverlappedLogicUsed)
                    {
                        sw.Stop();
                        TTime.SetMomValue(sw.ElapsedMilliseconds.ToString());
                        DeviceWork_PostWork();
                    }
                    else
                    {
                        // The token carries the stopwatch. Its completion callback post-processes
                        // the cycle with writes, and its timeout callback post-processes without
                        // them.
                        SNMPOverlappedResponseManager.SNMPSendTimeTokenJob job = new SNMPOverlappedResponseManager.SNMPSendTimeTokenJob(sw, BRMF63_SNMPCycleToken, 20000, BRMF63_SNMPCycleTokenTimeout);
                        SNMPOverlappedResponseManager.Instance.AddJob(job);
                        MakeAnotherCycle = false;
                    }
                }
            }
            catch
            {
                _failedcycles = _faillimit * 2;
            }
        }

        /// <summary>
        /// Runs once per completed cycle. On success it pushes pending writes for every block
        /// except IDs 0 and 7 and queues each block that accepted one for a read-back. It then
        /// updates block state flags and capability visibility, steps the first-cycle countdown,
        /// and runs any document, first-time or recovery request set by ParseCommand.
        /// </summary>
        protected void DeviceWork_PostWork(bool success = true)
        {
            if (success)
            {
                foreach (Tuple<int, DevParamBlock> dblock in _deviceblocks)
                {
                    if (dblock.Item1 != 0 && dblock.Item1 != 7)
                        if (SetFields(dblock.Item2.FieldList, ActTargetIP) > 0)
                        {
                            _forceSyncQueue.Enqueue(new Tuple<int, bool>(dblock.Item1, false));
                        }
                }
            }

			this.HandleBlockState();

			HandleDeviceCapabilities();

            // The first call (2 to 1) refreshes v3 users and checks first-time setup; the second
            // (1 to 0) ends the first-cycle phase and turns auto-refresh off.
            if (_firstcycle)
            {
                _forceRefreshOnConnect--;
                if (_forceRefreshOnConnect <= 0)
                {
                    _firstcycle = false;
                    _refreshmodeauto = false;
                }
                else
                {
                    bool isV3 = false;
                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int intver = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out intver);
                        if (intver == 5)
                        {
                            isV3 = true;
                        }
                    }

                    if (isV3)
                    {
                        ParseCommand(CommandCode.V3USER_REFRESH);
                    }

                    // FirstTimeSetup "0" on a v3 connection for a non-factory user shows the
                    // notice once and switches to the user-management tab.
                    if (GenProps.FirstTimeSetup.FieldObject.MomText == "0")
                    {
                        if (!_factorymode)
                        {
                            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                            {
                                int intver = -1;
                                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out intver);
                                if (intver == 5)
                                {
                                    if (_notifyFirstTime == true)
									{
										_notifyFirstTime = false;
										this.ParseCommand(CommandCode.V3USER_REFRESH);
										TabSelect.MomText = TabId.USERMANAGEMENTSCREEN.ToString();
										MessageBox.Show("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ",
														"First Time Setup");
									}
								}
                            }
                        }
                    }
                }
            }

			// Built here on the worker thread, because CreateDocument sleeps between pages and
			// marshals each capture to the UI thread.
			if(_makeDocument)
			{
				CreateDocument();
				_makeDocument = false;
			}

			if (_doFactoryFirstTime == true)
			{
				if (_doFactoryFirstTime == true)
				{
					string firstTimeParameters = _firstTimePayload.ToString();

					string trapip_ = string.Empty;
					string trapcomm_ = string.Empty;
					string trapen_ = string.Empty;
					string defgw_ = string.Empty;
					string mask_ = string.Empty;
					string hb_ = string.Empty;
					string hbint_ = string.Empty;
					string hen_ = string.Empty;
					string minsnmpver_ = string.Empty;
					string hbid_ = string.Empty;
					string dhcp_ = string.Empty;

					if (string.IsNullOrEmpty(minsnmpver_) == false)
						SNMPSettings.MinSNMPVersion.FieldObject.SetCommandValue(minsnmpver_);

					if (string.IsNullOrEmpty(hen_) == false)
						SNMPSettings.GlobalTrapEn.FieldObject.SetCommandValue(hen_);

					if (string.IsNullOrEmpty(hb_) == false)
						SNMPSettings.HBEnable.FieldObject.SetCommandValue(hb_);

					if (string.IsNullOrEmpty(hbint_) == false)
					{
						SNMPSettings.TrapintervalFailed.FieldObject.SetCommandValue(hbint_);
						SNMPSettings.TrapintervalHB.FieldObject.SetCommandValue(hbint_);
					}

					if (string.IsNullOrEmpty(trapen_) == false && string.IsNullOrEmpty(trapcomm_) == false && string.IsNullOrEmpty(trapip_) == false)
						SNMPSettings.Row1.TrapEnable.FieldObject.SetCommandValue(trapen_);

					if (string.IsNullOrEmpty(trapcomm_) == false && string.IsNullOrEmpty(trapip_) == false)
						SNMPSettings.Row1.TrapCommunity.FieldObject.SetCommandValue(trapcomm_);

					if (string.IsNullOrEmpty(trapip_) == false)
						SNMPSettings.Row1.TrapTarget.FieldObject.SetCommandValue(trapip_);

					if ((string.IsNullOrEmpty(defgw_) == false) || (string.IsNullOrEmpty(mask_) == false) || (string.IsNullOrEmpty(dhcp_) == false))
					{
						SetFields(SNMPSettings.FieldList, ActTargetIP);
						if (string.IsNullOrEmpty(defgw_) == false)
							NetworkSettings.Gateway.FieldObject.SetCommandValue(defgw_);
						if (string.IsNullOrEmpty(mask_) == false)
							NetworkSettings.IPMask.FieldObject.SetCommandValue(mask_);
						if (string.IsNullOrEmpty(dhcp_) == false)
							NetworkSettings.DHCP.FieldObject.SetCommandValue(dhcp_);
						SetFields(NetworkSettings.FieldList, ActTargetIP);
					}

                    // Refresh all read IDs
                    DeviceWork(true, true, GetAllReadIDs());

                    CreateDocument();

					string fileName = string.Empty;
					try
					{
						// Files are named type_SNserial_report.xml and type_SNserial_config.xml. A
						// failed report save is ignored, while a failed config save is shown in a
						// message box.
						fileName = String.Format("{0}_SN{1}_report.xml", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText);

						ConfigManager.SaveReportFile(fileName);
					}
					catch (Exception)
					{                     
					}

					try
					{
						fileName = String.Format("{0}_SN{1}_config.xml", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText);

						ConfigManager.SaveConfigFile(fileName);
					}
					catch (Exception ex)
					{
						MessageBox.Show("Save Error:" + ex.Message);
					}

					ConfigManager.ExecuteAction();
					ConfigManager.ExecuteAction();
					ConfigManager.ExecuteAction();

					if (string.IsNullOrEmpty(trapcomm_) == false && string.IsNullOrEmpty(hbid_) == false)
					{
						UserManager.DoFactoryFirstTimeSetup(trapcomm_, hbid_, hbid_, _actconnection.GetConnectionParameters(), ActTargetIP);
					}
					else
					{
						MessageBox.Show("Wrong User Setup!!!");
					}
					_doFactoryFirstTime = false;
				}

				AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;

				_deviceparameters.SetValue("factory", "", "", _factorymode ? "bhe" : "");

				if (_dorecovery)
				{
					_dorecovery = false;
				}
			}
        }

        /// <summary>
        /// Runs when the time-token job completes. It stops the stopwatch started in DeviceCycle,
        /// post-processes with writes, records the elapsed milliseconds in TTime, releases the next
        /// cycle and removes the job from the manager.
        /// </summary>
        public void BRMF63_SNMPCycleToken(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
        {
            context.Stop();

			DeviceWork_PostWork(true);

            TTime.SetMomValue(context.ElapsedMilliseconds.ToString());
            MakeAnotherCycle = true;

            SNMPOverlappedResponseManager.Instance.KillJob(sender.RequestID);
        }

        /// <summary>
        /// On token timeout the cycle is post-processed without pushing writes and the next cycle
        /// is released. The stopwatch keeps running, so the next measurement includes this time.
        /// </summary>
        public void BRMF63_SNMPCycleTokenTimeout(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
        {
            DeviceWork_PostWork(false);
            MakeAnotherCycle = true;
        }

		/// <summary>
		/// Parses the reply into the request's fields, then decides what to sync. A reply from a
		/// newer cycle triggers one full RefreshValues and records the ID, except for cycle 1, and
		/// later replies of that cycle only parse. Example: with the last ID at 4, the first reply
		/// tagged 5 refreshes and stores 5, and the rest only parse. Force-sync replies carry
		/// CycleID 0 and a BlockID, so they sync just that block. Any reply resets the failure
		/// count.
		/// </summary>
		public void BRMF63_SNMPGetOverlappedResponseCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context, System.Collections.Generic.IList<Lextm.SharpSnmpLib.Variable> response)
        {
            RefreshSettings refreshSettings = new RefreshSettings();
            if (context.GetResponseCallbackOptionalParam != null)
            {
                if (context.GetResponseCallbackOptionalParam is RefreshSettings)
                {
                    refreshSettings = (RefreshSettings)context.GetResponseCallbackOptionalParam;
                }
            }

            MelveTro.ChannelSNMPBase.ParseResponseFieldValues(context.Fields, response);

            if(refreshSettings.CycleID != _lastCycleID)
            {
                if(refreshSettings.CycleID > _lastCycleID)
                {
                    if(refreshSettings.CycleID > 1)
                        RefreshValues(refreshSettings.Refreshmodeauto, refreshSettings.Refreshnow);
                    _lastCycleID = refreshSettings.CycleID;
                }
            }

            if (refreshSettings.BlockID != 0)
            {
                var fields = _deviceblocks.Where(x => x.Item1 == refreshSettings.BlockID);
                if (fields == null)
                    return;
                fields.ToList()?.ForEach(x => x.Item2.SyncData(refreshSettings.Refreshmodeauto, refreshSettings.Refreshnow));
            }

			this._failedcycles = 0;
        }

		/// <summary>
		/// Each timed-out reply counts as one failure toward GetCoreState.
		/// </summary>
		public void BRMF63_SNMPGetOverlappedResponseTimeoutCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context)
        {
            _failedcycles++;
		}

        /// <summary>
        /// Reads one chunk. On serial and CSD with overlap, the read is only queued (SyncGet false,
        /// preferred chunk 18, timeout 20000 ms on CSD and 40000 ms on serial) and the reply
        /// callback does the syncing, so true here means queued. Without overlap, or on other
        /// links, the read completes in place and RefreshValues runs at once. A failed call counts
        /// as one failure.
        /// </summary>
        private bool ReadByDeviceList(List<object> devicelist, bool refreshmodeauto = true, bool refreshnow = false, RefreshSettings refreshSettings = null)
        {
            if (_actconnection is ChannelSerial || _actconnection is ChannelCSD)
            {
                int timeout = _actconnection is ChannelCSD ? 20000 : 40000;

                // Slow links tolerate up to 30 failures before GetCoreState reports ERROR.
                _faillimit = 30;

                if (DoOverlappedIfSerial)
                {
					// Callers that pass no context get one for the next normal cycle, tagged
					// _lastCycleID + 1.
					if (refreshSettings == null)
					{
						refreshSettings = new RefreshSettings()
						{
							Refreshmodeauto = refreshmodeauto,
							Refreshnow = refreshnow,
							CycleID = _lastCycleID + 1
						};
					}

					if (_actconnection.Read(devicelist,
													out List<object> fieldresultlist, 
													new ChannelSNMPBase.SNMP_Params()
													{
														SyncGet = false,
														ReqTimeout = timeout,
														FallbackToSingleReRequest = false,
														PreferredChunkSize = 18,
														ResponseFunc = BRMF63_SNMPGetOverlappedResponseCallback,
														GetResponseCallbackOptionalParam = refreshSettings,
														ResponseTimeoutFunc = BRMF63_SNMPGetOverlappedResponseTimeoutCallback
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
                    if (_actconnection.Read(devicelist,
                                                    out List<object> fieldresultlist,
                                                    new ChannelSNMPBase.SNMP_Params()
                                                    {
														SyncGet = true, // this sync flags wih SNMPOVerlapped says that it is high priority and to NOT try and bunch the requests up together.
														PreferredChunkSize = 14,
                                                        ReqTimeout = 10000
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
            else
            {
				if (_actconnection.Read(devicelist,
												out List<object> fieldresultlist,
												new ChannelSNMPBase.SNMP_Params()
												{
													SyncGet = true,
													PreferredChunkSize = 14,
													ReqTimeout = 10000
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

        /// <summary>
        /// Serial and CSD go through OverlappedMode even when overlap is off; only the way each
        /// chunk is read differs.
        /// </summary>
        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (_actconnection is ChannelCSD || _actconnection is ChannelSerial)
            {
                return OverlappedMode(refreshmodeauto, refreshnow, customReadIDs);
            }
            else
            {
                return SyncMode(refreshmodeauto, refreshnow, customReadIDs);
            }
        }
        
        /// <summary>
        /// Gathers the fields of the given block IDs through GetFieldList and splits them with
        /// SplitIntoChunks. The chunk size is set to 8 before splitting, so the sizes callers pass
        /// do not change it.
        /// </summary>
        private List<List<object>> GetFieldDoubleList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids, int batchSize = 15, bool isFactory = true, bool IsIni = true)
        {
            List<List<object>> fieldsToReturn = new List<List<object>>();
            List<object> fulldevicelist = GetFieldList(devfields, actids);

            batchSize = 8;

            fieldsToReturn = HelperClass.SplitIntoChunks(fulldevicelist, batchSize);
            
            return fieldsToReturn;
        }

        /// <summary>
        /// One chunked pass. Pending commands are pushed first. With customReadIDs it reads only
        /// those blocks, syncs them and returns. Otherwise one block from _forceSyncQueue is read
        /// back with its BlockID, so its replies sync just that block, and that ID is dropped from
        /// this pass's list before the tab-dependent read IDs are read.
        /// </summary>
        protected bool OverlappedMode(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (_actconnection != null)
            {
				// this call is OK, even if the fields fail to update, it's no biggie
                SetFields(DevCommands.FieldList, ActTargetIP);

                bool resretvalue = true;

                bool getAll = true;
                bool getSpecial = true;
                bool getSpecial2 = true;

                // DisplayValueIndex 0, 1 or 2 sets the two flags; any other or non-numeric value
                // leaves both true.
                if (int.TryParse(DisplayValueIndex.MomText, out var val))
                {
                    switch (val)
                    {
                        case 0:
                            getSpecial = false;
                            getSpecial2 = false;
                            break;
                        case 1:
                            getSpecial = false;
                            getSpecial2 = true;
                            break;
                        case 2:
                            getSpecial = true;
                            getSpecial2 = false;
                            break;
                    }
                }

                List<int> readids = GetReadIDs(false);
                List<List<object>> doubleList = null;
                if (customReadIDs != null && customReadIDs.Count > 0)
                {
                    doubleList = GetFieldDoubleList(_deviceblocks, customReadIDs, 8, getSpecial, getSpecial2);
                    for (int i = 0; i < doubleList.Count; ++i)
                    {
                        List<object> item = doubleList[i];
                        resretvalue &= ReadByDeviceList(item, refreshmodeauto, refreshnow, new RefreshSettings() { Refreshmodeauto = true, Refreshnow = true });
                    }

                    var fields = _deviceblocks.Where(x => customReadIDs.Contains(x.Item1));
                    if (fields == null)
                        return false;
                    fields.ToList()?.ForEach(x => x.Item2.SyncData(true, true));

                    return resretvalue;
                }

                if (_forceSyncQueue.TryDequeue(out Tuple<int, bool> actvalue))
                {
                    doubleList = GetFieldDoubleList(_deviceblocks, new List<int>() { actvalue.Item1 }, 12, getSpecial, getSpecial2);

                    for (int i = 0; i < doubleList.Count; ++i)
                    {
                        List< object> item = doubleList[i];

                        // Only the block's last chunk carries the queued Refreshnow value; earlier
                        // chunks carry the current _refreshnow.
                        if (i == doubleList.Count-1)
                        { resretvalue &= ReadByDeviceList(item, refreshmodeauto, refreshnow, 
                                                    new RefreshSettings() { Refreshmodeauto = _refreshmodeauto, Refreshnow = actvalue.Item2, CycleID = 0, BlockID = actvalue.Item1 }); }
                        else {resretvalue &= ReadByDeviceList(item, refreshmodeauto, refreshnow, 
                                                    new RefreshSettings() { Refreshmodeauto = _refreshmodeauto, Refreshnow = _refreshnow, CycleID = 0, BlockID = actvalue.Item1 }); }
                    }

                    // Removes the first matching ID so the block is not read twice in this pass.
                    readids.Remove(actvalue.Item1);
                }

                doubleList = GetFieldDoubleList(_deviceblocks, readids, 14, getSpecial, getSpecial2);

                foreach (List<object> item in doubleList)
                {
                    resretvalue &= ReadByDeviceList(item, refreshmodeauto, refreshnow);
                }

                // A requested error-log fetch reads synchronously, so it runs here on the worker
                // thread, never in the overlapped reply callback.
                if (DevCapabilities.IsFunctionAvailable(14))
                    ErrorLogData.FetchTable();
                return resretvalue;
            }
            return false;
        }

        /// <summary>
        /// One synchronous pass for network links: push commands, read every field of the chosen
        /// block IDs in a single Read, then sync blocks in a fixed order, push their writes,
        /// refresh submodules and run queued config and v3 user actions. A failed read counts one
        /// failure and returns false; a successful one resets the count.
        /// </summary>
        protected bool SyncMode(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (_actconnection != null)
            {
                // this call is OK, even if the fields fail to update, it's no biggie
                SetFields(DevCommands.FieldList, ActTargetIP);

                // During the first cycles GetReadIDs adds the blocks that are not tied to the open
                // tab.
                List<object> listtoread = GetFieldList(_deviceblocks, customReadIDs ?? GetReadIDs(_firstcycle));

                // Without capability 20, only SNMP fields whose description is present and lacks
                // "Power Manager" are kept; other objects and fields with no description are
                // dropped too.
                if (!DevCapabilities.IsFunctionAvailable(20))
                {
                    listtoread = listtoread.Where(x => x is SNMPField && (x as SNMPField).FieldDescription?.Contains("Power Manager") == false).ToList();
                }

				if (_actconnection.Read(listtoread, 
												out List<object> fieldresultlist, 
												ActTargetIP))
                {
                    ModulesTable.SyncData(refreshmodeauto, refreshnow);
                    SetFields(ModulesTable.FieldList, ActTargetIP);
                    TreeData.RefreshTree();

                    bool manualtabsel = (TabSelect.MomText == TabId.SYSTEMCONFIGSCREEN.ToString());
                    ManualConfig.FillConfigInfo(refreshnow || (!manualtabsel));

                    DebugData.SyncData(refreshmodeauto, refreshnow);
                    SetFields(DebugData.FieldList, ActTargetIP);

                    DevCapabilities.SyncData(refreshmodeauto, refreshnow);

                    // CenterAlarm is synced before ExtAlarms and CenterProp because both receive
                    // its alarm state list.
                    CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                    SetFields(CenterAlarm.FieldList, ActTargetIP);

                    if (DevCapabilities.IsFunctionAvailable(14))
                    {
                        bool selecterrorscr = (TabSelect.MomText == TabId.ERRORSCREEN.ToString());
                        ErrorLogData.SyncData(refreshmodeauto && (!selecterrorscr), refreshnow);
                        SetFields(ErrorLogData.FieldList, ActTargetIP);
						ErrorLogData.FetchTable();
                    }

                    GenProps.SyncData(refreshmodeauto, refreshnow);
                    SetFields(GenProps.FieldList, ActTargetIP);

                    // A block whose tab is on screen syncs with auto-refresh off; for example, on
                    // the network tab NetworkSettings gets false while other blocks keep
                    // refreshmodeauto.
                    bool extalarmtabsel = (TabSelect.MomText == TabId.EXTALARMSCREEN.ToString());
                    ExtAlarms.SyncData(refreshmodeauto && (!extalarmtabsel), refreshnow);
                    ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(ExtAlarms.FieldList, ActTargetIP);

                    CenterProp.SyncData(refreshmodeauto, refreshnow);
                    CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(CenterProp.FieldList, ActTargetIP);

                    bool netsettab = (TabSelect.MomText == TabId.NETWORKSCREEN.ToString());
                    NetworkSettings.SyncData(refreshmodeauto && (!netsettab), refreshnow);
                    SetFields(NetworkSettings.FieldList, ActTargetIP);

                    bool snmpsettingstab = (TabSelect.MomText == TabId.SNMPSCREEN.ToString());
                    SNMPSettings.SyncData(refreshmodeauto && (!snmpsettingstab), refreshnow);
                    SetFields(SNMPSettings.FieldList, ActTargetIP);



                    if (TabSelect.MomText != TabId.FACTORYSCREEN.ToString())
                    {
                        FactorySettings.RefreshFEAT();
                    }

                    bool rfampsettab = (TabSelect.MomText == TabId.FACTORYSCREEN.ToString());
                    FactorySettings.SyncData(refreshmodeauto && (!rfampsettab), refreshnow);
                    SetFields(FactorySettings.FieldList, ActTargetIP);


                    DevCommands.SyncData(refreshmodeauto, refreshnow);

                    if (TabSelect.MomText != TabId.ALARMSCREEN.ToString())
                    {
                        CenterAlarm.RefreshAlarmMask();
                    }

                    bool modemtabsel = (TabSelect.MomText == TabId.MODEMSCREEN.ToString());
                    ModemInfo.SyncData(refreshmodeauto && (!modemtabsel), refreshnow);

                    bool gprsmodemtabsel = (TabSelect.MomText == TabId.GPRSMODEMSCREEN.ToString());
                    GPRSModemInfo.SyncData(refreshmodeauto && (!gprsmodemtabsel), refreshnow);
                    SetFields(GPRSModemInfo.FieldList, ActTargetIP);

                    bool ntpsettingstab = (TabSelect.MomText == TabId.NTPSETTINGSSCREEN.ToString());
                    NTPSettingsParameters.SyncData(refreshmodeauto && (!ntpsettingstab), refreshnow);
                    SetFields(NTPSettingsParameters.FieldList, ActTargetIP);

                    // While the center reports an update in progress, the tab selector is disabled
                    // and held on the system config page.
                    TabSelect.IsEnabled = !IsDetectionModeOn();
                    if (IsDetectionModeOn())
                    {
                        TabSelect.MomText = TabId.SYSTEMCONFIGSCREEN.ToString();
                    }

                    ConfigUpdateState.ControlVisible = IsDetectionModeOn() ? Visibility.Visible : Visibility.Collapsed;

                    // ConfigState is enabled only when a config is stored and no update runs;
                    // SaveConfig is enabled only when none is stored.
                    _centerprop.ConfigState.FieldObject.IsEnabled = IsConfigStored() && (!IsDetectionModeOn());
                    _centerprop.SaveConfig.FieldObject.IsEnabled = !IsConfigStored();

                    if (SNMPV2OptionsState.ControlVisible == Visibility.Visible)
                    {
                        CommunitySettings.SyncData(refreshmodeauto, refreshnow);
                        SetFields(CommunitySettings.FieldList, ActTargetIP);
                    }

                    List<ISubModule> submodules;

                    lock (_lock)
                    {
                        submodules = _subModules.Values.ToList();
                    }

                    // Absent modules are skipped. Lost ones get a small read of IDs 100 and 3, the
                    // module on screen a full read, and the others the call with a null list. A 10
                    // ms sleep precedes each module.
                    foreach (var m in submodules)
                    {
                        Thread.Sleep(10);
                        int rfindx = m.GetModuleIndex() / 10;
                        int slaveindx = m.GetModuleIndex() % 10;

                        var status = _modulesTable.GetModuleInstallState(rfindx, slaveindx);
                        if (status == ModuleInstallState.NotPresent)
                        {
                            continue;
                        }
                        try
                        {
                            if (status == ModuleInstallState.Lost)
                            {
                                m.ReadAndSyncData(new List<int>() { 100, 3 }, ActConnection, refreshmodeauto, refreshnow);
                            }
                            else
                            {
                                // Slave should still work. We can read all statuses for now
                                if (m == _selectedModule)
                                {
                                    m.ReadAndSyncData(ActConnection, refreshmodeauto, refreshnow);
                                }
                                else
                                {
                                    List<int> statuses = null;
                                    m.ReadAndSyncData(statuses, ActConnection, refreshmodeauto, refreshnow);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }

                    HandleOptionalCapabilities();
                    // Runs a queued LOADCONFIG or APPLYCONFIG action, if one is waiting.
                    ConfigManager.ExecuteAction();

                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int intver = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out intver);
                        if (intver == 5)
                        {
                            UserManager.ExecuteAction();

                            if (_usermanager.V3UserNames != null)
                            {
                                SNMPSettings.Row1.RefreshUserNames(_usermanager.V3UserNames);
                                SNMPSettings.Row2.RefreshUserNames(_usermanager.V3UserNames);
                                SNMPSettings.Row3.RefreshUserNames(_usermanager.V3UserNames);
                                SNMPSettings.Row4.RefreshUserNames(_usermanager.V3UserNames);
                                SNMPSettings.Row5.RefreshUserNames(_usermanager.V3UserNames);
                            }
                        }
                    }

                    _failedcycles = 0;
                    return true;
                }
                else
                {
                    _failedcycles++;
                }
            }

            return false;
        }

        /// <summary>
        /// Post-read work for chunk reads. It pushes pending block writes and queues their
        /// read-backs, syncs every block in the same order as SyncMode, refreshes submodules, runs
        /// queued config and user actions, then steps the first-cycle countdown. ReadByDeviceList
        /// calls it after a direct read, and the reply callback calls it once per new cycle.
        /// </summary>
        private void RefreshValues(bool refreshmodeauto = true, bool refreshnow = false)
        {
            CenterAlarm.SyncData(refreshmodeauto, refreshnow);

            foreach (Tuple<int, DevParamBlock> dblock in _deviceblocks)
            {
                if (dblock.Item1 != 0 && dblock.Item1 != 7)
                    if (SetFields(dblock.Item2.FieldList, ActTargetIP) > 0)
                    {
                        _forceSyncQueue.Enqueue(new Tuple<int, bool>(dblock.Item1, false));
                    }
            }

            ModulesTable.SyncData(refreshmodeauto, refreshnow);
            SetFields(ModulesTable.FieldList, ActTargetIP);
            TreeData.RefreshTree();

            bool manualtabsel = (TabSelect.MomText == TabId.SYSTEMCONFIGSCREEN.ToString());
            ManualConfig.FillConfigInfo(refreshnow || (!manualtabsel));

            DebugData.SyncData(refreshmodeauto, refreshnow);
            SetFields(DebugData.FieldList, ActTargetIP);

            DevCapabilities.SyncData(refreshmodeauto, refreshnow);

            CenterAlarm.SyncData(refreshmodeauto, refreshnow);
            SetFields(CenterAlarm.FieldList, ActTargetIP);

            if (DevCapabilities.IsFunctionAvailable(14))
            {
                bool selecterrorscr = (TabSelect.MomText == TabId.ERRORSCREEN.ToString());
                ErrorLogData.SyncData(refreshmodeauto && (!selecterrorscr), refreshnow);
                SetFields(ErrorLogData.FieldList, ActTargetIP);
            }

            GenProps.SyncData(refreshmodeauto, refreshnow);
            SetFields(GenProps.FieldList, ActTargetIP);

            bool extalarmtabsel = (TabSelect.MomText == TabId.EXTALARMSCREEN.ToString());
            ExtAlarms.SyncData(refreshmodeauto && (!extalarmtabsel), refreshnow);
            ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(ExtAlarms.FieldList, ActTargetIP);

            CenterProp.SyncData(refreshmodeauto, refreshnow);
            CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(CenterProp.FieldList, ActTargetIP);

            bool netsettab = (TabSelect.MomText == TabId.NETWORKSCREEN.ToString());
            NetworkSettings.SyncData(refreshmodeauto && (!netsettab), refreshnow);
            SetFields(NetworkSettings.FieldList, ActTargetIP);

            bool snmpsettingstab = (TabSelect.MomText == TabId.SNMPSCREEN.ToString());
            SNMPSettings.SyncData(refreshmodeauto && (!snmpsettingstab), refreshnow);
            SetFields(SNMPSettings.FieldList, ActTargetIP);

            if (TabSelect.MomText != TabId.FACTORYSCREEN.ToString())
            {
                FactorySettings.RefreshFEAT();
            }

            bool rfampsettab = (TabSelect.MomText == TabId.FACTORYSCREEN.ToString());
            FactorySettings.SyncData(refreshmodeauto && (!rfampsettab), refreshnow);
            SetFields(FactorySettings.FieldList, ActTargetIP);

            DevCommands.SyncData(refreshmodeauto, refreshnow);

            if (TabSelect.MomText != TabId.ALARMSCREEN.ToString())
            {
                CenterAlarm.RefreshAlarmMask();
            }

            bool modemtabsel = (TabSelect.MomText == TabId.MODEMSCREEN.ToString());
            ModemInfo.SyncData(refreshmodeauto && (!modemtabsel), refreshnow);

            if (SNMPV2OptionsState.ControlVisible == Visibility.Visible)
            {
                CommunitySettings.SyncData(refreshmodeauto, refreshnow);
                SetFields(CommunitySettings.FieldList, ActTargetIP);
            }

            bool gprsmodemtabsel = (TabSelect.MomText == TabId.GPRSMODEMSCREEN.ToString());
            GPRSModemInfo.SyncData(refreshmodeauto && (!gprsmodemtabsel), refreshnow);
            SetFields(GPRSModemInfo.FieldList, ActTargetIP);

            bool ntpsettingstab = (TabSelect.MomText == TabId.NTPSETTINGSSCREEN.ToString());
            NTPSettingsParameters.SyncData(refreshmodeauto && (!ntpsettingstab), refreshnow);
            SetFields(NTPSettingsParameters.FieldList, ActTargetIP);

            TabSelect.IsEnabled = !IsDetectionModeOn();
            if (IsDetectionModeOn())
            {
                TabSelect.MomText = TabId.SYSTEMCONFIGSCREEN.ToString();
            }

            ConfigUpdateState.ControlVisible = IsDetectionModeOn() ? Visibility.Visible : Visibility.Collapsed;

            _centerprop.ConfigState.FieldObject.IsEnabled = IsConfigStored() && (!IsDetectionModeOn());
            _centerprop.SaveConfig.FieldObject.IsEnabled = !IsConfigStored();

            List<ISubModule> submodules;

            lock (_lock)
            {
                submodules = _subModules.Values.ToList();
            }

            // Lost modules read ID list {100}, modules other than the selected one read {100, 1,
            // 3}, and the selected module reads everything.
            foreach (var m in submodules)
            {
                Thread.Sleep(10);
                int rfindx = m.GetModuleIndex() / 10;
                int slaveindx = m.GetModuleIndex() % 10;

                var status = _modulesTable.GetModuleInstallState(rfindx, slaveindx);
                if (status == ModuleInstallState.NotPresent)
                {
                    continue;
                }
                try
                {
                    if (status == ModuleInstallState.Lost)
                    {
                        m.ReadAndSyncData(new List<int>() { 100 }, ActConnection, refreshmodeauto, refreshnow);
                    }
                    else
                    {
                        if (m == _selectedModule)
                        {
                            m.ReadAndSyncData(ActConnection, refreshmodeauto, refreshnow);
                        }
                        else
                        {
                            List<int> statuses = new List<int>() { 100, 1, 3 };
							m.ReadAndSyncData(statuses, ActConnection, refreshmodeauto, refreshnow);
                        }
                    }
                }
                catch (Exception)
                {
                    continue;
                }

            }

            HandleOptionalCapabilities();

            ConfigManager.ExecuteAction();

            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int intver = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out intver);
                if (intver == 5)
                {
                    UserManager.ExecuteAction();

                    if (_usermanager.V3UserNames != null)
                    {
                        SNMPSettings.Row1.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row2.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row3.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row4.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row5.RefreshUserNames(_usermanager.V3UserNames);
                    }
                }
            }


            _failedcycles = 0;

            // With _firstCycleCounter starting at 2, the second call ends the first-cycle phase:
            // auto-refresh goes off, a forced refresh is requested and v3 users are refreshed. A
            // v3 non-factory device still in first-time setup is moved to the user-management tab.
            if (_firstcycle)
            {
                _firstCycleCounter--;
            }

            if (_firstcycle && _firstCycleCounter <= 0)
            {
                _firstcycle = false;
                _firstCycleCounter = 0;
                _refreshmodeauto = false;
                _refreshnow = true;

                if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                {
                    int intver = -1;
                    int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out intver);
                    if (intver == 5)
                    {
                        if (GenProps.FirstTimeSetup.FieldObject.MomText == "0")
                        {
                            if (!_factorymode)
                            {
                                TabSelect.MomText = TabId.USERMANAGEMENTSCREEN.ToString();
                            }
                        }
                    }
                }

                ParseCommand(CommandCode.V3USER_REFRESH);
            }

            _failedcycles = 0;
        }

        private Dictionary<int, SNMPField> InitSubmodules()
        {
            const byte SnmpOctetString = 4;

            var fieldtypearray = new Dictionary<int, SNMPField>();

            SNMPConfig config = null;
            CommandField rf1type = null;
            SNMPField itemfield = null;

            CommandFieldConfig fconfig = null;
            string oidfrag = String.Empty;
            string oidaddr = String.Empty;
            string oidm1addr = "1.3.6.1.4.1.38142.5.1.1.1.10.4";


            fconfig = new CommandFieldConfig();
            rf1type = new CommandField(fconfig, _deviceparameters);

            Dictionary<string, string> deviceParameters = new Dictionary<string, string>();

            // The dictionary indexer throws when a key is missing, so SNMPVERSION, IP and PORT are
            // required, plus either the v3 keys (SNMPSECURITY, SNMPPRIVPROT, SNMPAUTHPROT,
            // SNMPUSER, SNMPPRIV, SNMPAUTH) or the v2c community keys. Unknown security or
            // protocol texts fall back to NoAuthNoPriv and None.
            string ver = _connectionparameters["SNMPVERSION"];
            int intver = 0;
            int.TryParse(ver, out intver);

            if (intver == 5)
            {
                SNMPv3Security sec;
                string sectxt = _connectionparameters["SNMPSECURITY"];

                switch (sectxt)
                {
                    case "NANP":
                        sec = SNMPv3Security.NoAuthNoPriv;
                        break;

                    case "ANP":
                        sec = SNMPv3Security.AuthNoPriv;
                        break;

                    case "AP":
                        sec = SNMPv3Security.AuthPriv;
                        break;

                    default:
                        sec = SNMPv3Security.NoAuthNoPriv;
                        break;
                }

                SNMPv3PrivModes priv;
                string privtxt = _connectionparameters["SNMPPRIVPROT"];
                switch (privtxt)
                {
                    case "DES":
                        priv = SNMPv3PrivModes.DES;
                        break;

                    case "AES":
                        priv = SNMPv3PrivModes.AES;
                        break;

                    default:
                        priv = SNMPv3PrivModes.None;
                        break;
                }
                SNMPv3AuthModes auth;
                string authtxt = _connectionparameters["SNMPAUTHPROT"];
                switch (authtxt)
                {
                    case "MD5":
                        auth = SNMPv3AuthModes.MD5;
                        break;

                    case "SHA1":
                        auth = SNMPv3AuthModes.SHA1;
                        break;

                    default:
                        auth = SNMPv3AuthModes.None;
                        break;
                }

                config = new SNMPConfig(
                                    SNMPVersions.SNMPv3,
                                _connectionparameters["IP"],
                                System.Convert.ToInt32(_connectionparameters["PORT"]),
                                "",
                                "",
                                sec,
                                _connectionparameters["SNMPUSER"],
                                _connectionparameters["SNMPPRIV"],
                                _connectionparameters["SNMPAUTH"],
                                priv,
                                auth);
            }
            else
            {
                config = new SNMPConfig(
                                SNMPVersions.SNMPv2c,
                                _connectionparameters["IP"],
                                System.Convert.ToInt32(_connectionparameters["PORT"]),
                                _connectionparameters["READCOMMUNITY"],
                                _connectionparameters["WRITECOMMUNITY"]);
            }

            string type1 = "";
            SNMPField itemfield1 = new SNMPField("1.3.6.1.4.1.38142.3.2.0", SnmpOctetString, config, "", -1);
            if (itemfield1.TryGetValue(ActTargetIP, out object itemvalue))
            {
                if (itemvalue.ToString() != String.Empty)
                {
                    type1 = itemvalue.ToString();
                }
            }

            string swvers = "";
			SNMPField itemfield2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.1.25.0", SnmpOctetString, config, "", -1);
            if (itemfield2.TryGetValue(ActTargetIP, out itemvalue))
            {
                if (itemvalue.ToString() != String.Empty)
                {
                    swvers = itemvalue.ToString();
                }
            }

            string unitconfig = "";
			SNMPField itemfield3 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.1.2.0", SnmpOctetString, config, "", -1);
            if (itemfield3.TryGetValue(ActTargetIP, out itemvalue))
            {
                if (itemvalue.ToString() != String.Empty)
                {
                    unitconfig = itemvalue.ToString();
                }
            }

            // hw version
            double master_hw = 0.0;
            // The version text is parsed with a leading 'v' trimmed and invariant culture: "v2.1"
            // gives 2.1, and an empty or failed read gives 0.0, which rules out
            // BRMF58HW2Parameters.
            double.TryParse(swvers.TrimStart(new char[] { 'v' }), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out master_hw);

            // Keys follow the _subModules scheme: RF i is i * 10 and its slave j is i * 10 + j, so
            // RF 8 slave 4 is 84.
            for (int i = 1; i < 9; ++i)
            {
                oidfrag = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.2.2.0";
                oidaddr = HelperClass.GenerateOid(oidfrag, oidm1addr, i);
                itemfield = new SNMPField(oidaddr, SnmpOctetString, config, rf1type.DisplayName, -1);

                if (itemfield.TryGetValue(ActTargetIP, out itemvalue))
                {
                    if (itemvalue.ToString() != String.Empty)
                    {
                        IParam settings = GetRFModuleParameter(type1, master_hw, itemvalue.ToString());
                        _subModules.Add(i * 10, new BRMF55.RFModule.CoreRF(_connectionparameters, i, settings));
                    }
                }
                // An empty RF slot holds a CoreRF too: the module tree, the system config view and
                // the module-state handler read i * 10 for every RF line.
                if (!_subModules.ContainsKey(i * 10))
                    _subModules.Add(i * 10, new BRMF55.RFModule.CoreRF(_connectionparameters, i, GetRFModuleParameter(type1, master_hw, "")));

                fieldtypearray.Add(i*10, itemfield);

                for (int j = 1; j < 5; ++j)
                {
                    oidfrag = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.2.2.0";

                    oidaddr = HelperClass.GenerateOid(oidfrag, oidm1addr, i, j+3);

                    itemfield = new SNMPField(oidaddr, SnmpOctetString, config, rf1type.DisplayName, -1);

                    if (itemfield.TryGetValue(ActTargetIP, out itemvalue))
                    {
                        if (itemvalue.ToString() != String.Empty)
                        {

                            deviceParameters = new Dictionary<string, string>();
                            deviceParameters.Add("DeviceType", itemvalue.ToString());

                            // Looks up a factory by type alone; the chosen factory then receives
                            // the full address to build the instance. Slaves are created only when
                            // their type reads non-empty.
                            ISubModule module = _getSubModule?.Invoke(deviceParameters);

                            if (module != null)
                            {
                                deviceParameters = new Dictionary<string, string>();
                                deviceParameters.Add("RFIndex", i.ToString());
                                deviceParameters.Add("SlaveIndex", j.ToString());
                                deviceParameters.Add("DeviceType", itemvalue.ToString());

                                var submodule = module.CreateSubModule(deviceParameters);

                                var featChecker = submodule as IFeatureChecker;
                                if (featChecker != null)
                                {
                                    featChecker.AddFeatureChecker(_deviceparameters.IsFeatureSupported);
                                }

                                _subModules.Add(i * 10 + j, submodule);
                            }
                            else
                            {
								// Optical Slave by default
								_subModules.Add(i * 10 + j, new OPTICAL_SLAVE.PluginOpticalSlave(i, j, _deviceparameters.IsFeatureSupported));
							}
                        }
                    }

                    fieldtypearray.Add(i*10+j, itemfield);
                }
            }

            return fieldtypearray;
        }

		/// <summary>
		/// Matches by substring, and the first matching rule wins. An RF type containing RMF58 or
		/// FOM-M1 gets BRMF58HW2Parameters under an RMF63 master at hardware 2.0 or above, and
		/// BRMF58Parameters otherwise. Next, an RMF50 master gets BRMF26Parameters; an RMF56 or
		/// RMF57 master, or an FOM-M2 RF type, gets BRMF26HW2Parameters; anything else gets
		/// RFParameters. Example: "BRMF58" under "BRMF63" at 1.9 gets BRMF58Parameters.
		/// </summary>
		private IParam GetRFModuleParameter(string mastertype, double masterhwversion, string rftype)
		{
			if (rftype.ToString().Contains("RMF58") || rftype.ToString().Contains("FOM-M1"))
			{
				if (mastertype.Contains("RMF63") && masterhwversion >= 2.0)
				{
					return new BRMF55.RFModule.BRMF58HW2Parameters();
				}
				else
				{
					return new BRMF55.RFModule.BRMF58Parameters();
				}
			}
			else if (mastertype.Contains("RMF50"))
			{
				return new BRMF55.RFModule.BRMF26Parameters();
			}
			else if (mastertype.Contains("RMF56") || mastertype.Contains("RMF57") || rftype.ToString().Contains("FOM-M2"))
			{
				return new BRMF55.RFModule.BRMF26HW2Parameters();
			}
			return new RFParameters();
		}

        /// <summary>
        /// The latch alarms on the network, SNMP, modem and GPRS pages follow each block's ReadIni
        /// mismatch check.
        /// </summary>
        private void HandleBlockState()
        {
            bool nrmflg = false;
            bool mismflg = false;

            DeviceMainState.IsAlarm = nrmflg ? 1 : 0;
            DeviceMainState.IsLatchAlarm = mismflg ? 1 : 0;

            PowerManagerState.IsAlarm = nrmflg ? 1 : 0;
            PowerManagerState.IsLatchAlarm = mismflg ? 1 : 0;

            mismflg = NetworkSettings.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
            NetworkSettingsState.IsLatchAlarm = mismflg ? 1 : 0;

            mismflg = SNMPSettings.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
            SNMPSettingsState.IsLatchAlarm = mismflg ? 1 : 0;

            bool modemmism = ModemInfo.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
            ModemSettingsState.IsLatchAlarm = modemmism ? 1 : 0;

            modemmism = GPRSModemInfo.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
            GPRSModemState.IsLatchAlarm = modemmism ? 1 : 0;
        }

        /// <summary>
        /// Collects SNMP fields for each requested ID in the order given, taking every block with
        /// that ID. Null blocks or IDs give an empty list, an ID listed twice yields its fields
        /// twice, and an ID with no block adds nothing.
        /// </summary>
        private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            List<object> fulldevicelist = new List<object>();
            if (devfields != null)
            {
                if (actids != null)
                {
                    foreach (int actid in actids)
                    {
                        foreach (Tuple<int, DevParamBlock> item in devfields)
                        {
                            if (item.Item1 == actid)
                            {
                                fulldevicelist.AddRange(item.Item2.GetSNMPFields());
                            }
                        }
                    }
                }
            }
            return fulldevicelist;
        }

        /// <summary>
        /// Handed to DeviceConfigData as its source of fields to save. It gathers each block's
        /// field config, narrows it with FilterHelper and _configFilter (capability check and
        /// connection privilege), keeps the SNMP objects of the survivors, and appends the config
        /// of each RF module that is present. Slave modules add nothing. If any block throws, the
        /// result is null.
        /// </summary>
        private List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            List<Tuple<int, DevParamBlock>> cblocks = _deviceblocks;
            List<object> fulldevicelist = new List<object>();

            if (cblocks != null)
            {
                foreach (Tuple<int, DevParamBlock> item in cblocks)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    try
                    {
                        fulldevicelist.AddRange(item.Item2.GetFieldConfig(bheuser, onlyconfig));
                    }
                    catch (Exception)
                    {
                        if (System.Diagnostics.Debugger.IsAttached)
                            MessageBox.Show(string.Format("GetConfig Error! {0}", item.Item2?.ToString()));
                        return null;
                    }
                }
            }

            List<ISubModule> submodules;

            lock (_lock)
            {
                submodules = _subModules.Values.ToList();
            }

            // Every item from GetFieldConfig must be an SNMPField, or the cast throws.
            List<SNMPField> fields = fulldevicelist.Cast<SNMPField>().ToList();

            List<SNMPCommandField> fieldsToQuery = BRMF55.ConfigManagement.ConfigFilter.FilterHelper(DeviceBlocks, fields);

            fieldsToQuery = _configFilter.SelectDeviceDataToSave(fieldsToQuery, DevCapabilities.IsFunctionAvailable, _configFilter.CalcultePrivilegeLevel(_actconnection));

            fulldevicelist.Clear();
            fieldsToQuery.ForEach(x => fulldevicelist.Add(x.SNMPObject));

            foreach (var m in submodules)
            {
                int index = m.GetModuleIndex();
                int rfIndex = index / 10;
                int slaveIndex = index % 10;
                if (slaveIndex == 0)
                {
                    var status = _modulesTable.GetModuleInstallState(rfIndex, slaveIndex);
                    if (status != ModuleInstallState.Lost && status != ModuleInstallState.NotPresent)
                    {
                        fulldevicelist.AddRange(m.GetConfigList(bheuser, onlyconfig));
                    }
                }
            }

            return fulldevicelist;
        }

        /// <summary>
        /// IDs 7, 4, 3, 2 and 17 are read on every pass. A first read without overlap adds 1, 5, 6,
        /// 100, 16 and 18; otherwise only the block behind the open tab is added. Factory mode adds
        /// 20. Example: overlapped, with the network tab open, gives 7, 4, 3, 2, 17, 5.
        /// </summary>
        private List<int> GetReadIDs(bool firstRead = false)
        {
            List<int> retlist = new List<int>();

            // Always read
            retlist.Add(7);
            retlist.Add(4);
            retlist.Add(3);
            retlist.Add(2);
            retlist.Add(17);

			if (!OverlappedLogicUsed & firstRead)
			{
				retlist.Add(1);
				retlist.Add(5);
				retlist.Add(6);
				retlist.Add(100);
				retlist.Add(16);
				retlist.Add(18);
			}
			else
			{
				if (TabSelect.MomText == TabId.COMMUNITYSCREEN.ToString()) { retlist.Add(16); } // Community
				if ((TabSelect.MomText == TabId.SNMPSCREEN.ToString()) || (TabSelect.MomText == TabId.NETWORKSCREEN.ToString())) { retlist.Add(5); } // network
				if (TabSelect.MomText == TabId.EXTALARMSCREEN.ToString()) { retlist.Add(6); } // external alarm
				if (TabSelect.MomText == TabId.DEVICESCREEN.ToString()) { retlist.Add(1); } // device screen
				if (TabSelect.MomText == TabId.MODEMSCREEN.ToString()) { retlist.Add(12); } // modem tab
				if (TabSelect.MomText == TabId.GPRSMODEMSCREEN.ToString()) { retlist.Add(13); } // gprs tab
				if (TabSelect.MomText == TabId.NTPSETTINGSSCREEN.ToString()) { retlist.Add(18); } // ntp tab
			}

            if (_factorymode)
            {
                retlist.Add(20);
            }

            return retlist;
        }

		/// <summary>
		/// Every block ID regardless of tab, for the forced read in the factory first-time
		/// sequence; 20 is added only in factory mode.
		/// </summary>
		private List<int> GetAllReadIDs()
		{
			List<int> retlist = new List<int>();
			retlist.Add(7);
			retlist.Add(4);
			retlist.Add(1);
			retlist.Add(2);
			retlist.Add(3);
			retlist.Add(5);
			retlist.Add(6);
			retlist.Add(12);
			retlist.Add(13);
			retlist.Add(16);
            retlist.Add(18);

			if (_factorymode)
			{
				retlist.Add(20);
			}

			return retlist;
		}

		/// <summary>
		/// Detection mode means the ConfigState text contains UPDAT in any letter case, as in
		/// "Updating".
		/// </summary>
		private bool IsDetectionModeOn()
        {
            string val = CenterProp.ConfigState.FieldObject.MomText;
            return val.ToUpperInvariant().Contains("UPDAT");
        }

        /// <summary>
        /// Counts as stored unless the text contains NOT, so "Not stored" gives false.
        /// </summary>
        private bool IsConfigStored()
        {
            string val = CenterProp.ConfigState.FieldObject.MomText;
            return !val.ToUpperInvariant().Contains("NOT");
        }
		
        /// <summary>
        /// Maps capabilities to alarm mask entries and center fields after each pass. Capability 3
        /// gates the external alarm page and alarms 0 to 3; 6 gates alarm 4; 4 gates alarm 8; 22
        /// gates alarm 10, the B supply and the A/center naming; 0 gates dry-contact support and
        /// polarity; and 1014 together with 0 shows the dry-contact mode.
        /// </summary>
        private void HandleOptionalCapabilities()
		{
			bool isExtAlarmInstalled = DevCapabilities.IsFunctionAvailable(3);
			ExternalState.ControlVisible = isExtAlarmInstalled ? Visibility.Visible : Visibility.Collapsed;

			List<int> alarmsToHide = new List<int>() { 0, 1, 2, 3 };
			CenterAlarm.AlarmMask.Where(x => alarmsToHide.Contains(x.AlarmIndex)).ToList().ForEach(y => y.IsSupported = isExtAlarmInstalled);

			PowerManagerState.ControlVisible = Visibility.Collapsed;

			bool modem = DevCapabilities.IsFunctionAvailable(4);
			bool tamper = DevCapabilities.IsFunctionAvailable(6);
			CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 4).ToList().ForEach(y => y.IsSupported = tamper);
			CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 8).ToList().ForEach(y => y.IsSupported = modem);

			bool RedundantPowerSupply = DevCapabilities.IsFunctionAvailable(22);
			bool dryContact = DevCapabilities.IsFunctionAvailable(0);

			CenterAlarm.AlarmMask.ForEach(y => y.DrySupported = dryContact);
			CenterAlarm.CenterAlarmDryPolarity.FieldObject.ControlVisible = dryContact ? Visibility.Visible : Visibility.Collapsed;

			CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 10).ToList().ForEach(y => y.IsSupported = RedundantPowerSupply);
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 5).ToList().ForEach(y => y.AlarmName = RedundantPowerSupply ? "Supply Voltage A" : "Center Voltage");

			CenterProp.SupplyVoltageB.FieldObject.ControlVisible = RedundantPowerSupply ? Visibility.Visible : Visibility.Collapsed;
			CenterProp.CenterVoltage.FieldObject.ControlVisible = RedundantPowerSupply ? Visibility.Visible : Visibility.Collapsed;
			CenterProp.SupplyVoltageA.FieldObject.DisplayName = RedundantPowerSupply ? "Supply Voltage A" : "Center Voltage";
			bool dryContactFeatureEnabled = DevCapabilities.IsFunctionAvailable(1014);
			this.CenterAlarm.DryContactOperationMode.FieldObject.ControlVisible = 
				dryContactFeatureEnabled && dryContact ? Visibility.Visible : Visibility.Collapsed;
		}


        private int ReadFields(List<BRMF55.ParameterBlocks.SNMPCommandFieldLocal> fieldstoread, IPAddress actip)
        {
            int hasReturnedValuesCount = 0;
            if (fieldstoread != null)
            {
                foreach (BRMF55.ParameterBlocks.SNMPCommandFieldLocal item in fieldstoread)
                {
                    if (item.ReadField(actip))
                    {
                        hasReturnedValuesCount++;
                    }
                }
            }

            return hasReturnedValuesCount;
        }

        /// <summary>
        /// Calls SetField on each field and returns how many reported success. RefreshValues and
        /// DeviceWork_PostWork treat any positive count as a write that needs reading back.
        /// </summary>
        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            int okSet = 0;
            if (fieldstoset != null)
            {
                foreach (SNMPCommandField item in fieldstoset)
                {
                    if (item.SetField(actip))
                    {
                        okSet++;
                    }
                }
            }

            return okSet;
        }

        /// <summary>
        /// Screenshot of the given window, named from the device type and serial number joined
        /// without a separator.
        /// </summary>
        public void Capture_Click(Window act)
        {
            string filename = "";
            if (GenProps != null)
            {
                filename = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
            }
            string actualfile;
            HelperClass.CreateScreenShot(act, out actualfile, filename);
        }

        /// <summary>
        /// Builds the device document from screenshots. It runs on the worker thread: it refreshes
        /// everything, covers the window with a wait overlay, shows the master, and for each page
        /// sets the tab or display index, sleeps so the UI can render, and captures the main window
        /// through the dispatcher. Which pages appear depends on capabilities, v3, the SNMP v2
        /// options page and factory mode. Present submodules add their own screenshots, and at the
        /// end the earlier selection comes back.
        /// </summary>
        private void CreateDocument()
        {
            RefreshBeforeScreenshot();

            string docName = HelperClass.GenerateStandardFileName(GenProps.DeviceType.FieldObject.MomText,
                                                                    GenProps.SerialNumber.FieldObject.MomText,
                                                                    _factorymode ? "factory" : "user");
            Window window = null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    window = new Window();
                    StackPanel sp = new StackPanel();
                    sp.HorizontalAlignment = HorizontalAlignment.Center;
                    sp.VerticalAlignment = VerticalAlignment.Center;
                    Label msg = new Label();
                    msg.HorizontalAlignment = HorizontalAlignment.Center;
                    msg.VerticalAlignment = VerticalAlignment.Center;
                    msg.Content = "Please Wait!";
                    msg.FontSize = 50;

                    sp.Children.Add(msg);
                    Label msg1 = new Label();
                    msg1.HorizontalAlignment = HorizontalAlignment.Center;
                    msg1.VerticalAlignment = VerticalAlignment.Center;
                    msg1.Content = String.Format("Document {0} being created.", docName);
                    sp.Children.Add(msg1);

                    window.Content = sp;
                    window.Height = Application.Current.MainWindow.Height;
                    window.Width = Application.Current.MainWindow.Width;
                    window.HorizontalAlignment = HorizontalAlignment.Center;
                    window.VerticalAlignment = VerticalAlignment.Center;
                    window.Left = Application.Current.MainWindow.Left;
                    window.Top = Application.Current.MainWindow.Top;
                    window.Show();
                }
                catch (Exception ex)
                {
                    window = null;
                    MessageBox.Show(ex.Message);
                }               

            });

            List<string> fileNames = new List<string>();
            // The master's pages are taken with the master shown; the selection comes back at the
            // end.
            _selectedModule.HasAddress(out int selectedRf, out int selectedSlave, out _);
            Application.Current.Dispatcher.Invoke(() => ParseCommand(CommandCode.CHANGEDEVICE, "0", "0"));
            TabSelect.MomText = TabId.DEVICESCREEN.ToString();
            // Display value sets 0, 1 and 2 each give one capture of the device tab.
            ParseCommand(CommandCode.CHANGEDIPSLAY, "0", "");
            Thread.Sleep(1000);         
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });

            ParseCommand(CommandCode.CHANGEDIPSLAY, "1", "");
            Thread.Sleep(1000);         
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });

            ParseCommand(CommandCode.CHANGEDIPSLAY, "2", "");
            Thread.Sleep(1000);         
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });

            if (DevCapabilities.IsFunctionAvailable(20))
            {
                TabSelect.MomText = TabId.POWERMANAGERSCREEN.ToString();
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });
            }

            if (DevCapabilities.IsFunctionAvailable(3))
            {
                TabSelect.MomText = TabId.EXTALARMSCREEN.ToString();
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });
            }

            TabSelect.MomText = TabId.ALARMSCREEN.ToString();
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });

            TabSelect.MomText = TabId.NETWORKSCREEN.ToString();
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });

            TabSelect.MomText = TabId.SNMPSCREEN.ToString();
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });

            if (IsV3Connection())
            {
                TabSelect.MomText = TabId.USERMANAGEMENTSCREEN.ToString();
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });
            }

            if (SNMPV2OptionsState.ControlVisible == Visibility.Visible)
            {
                TabSelect.MomText = TabId.COMMUNITYSCREEN.ToString();
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });
            }

            // The system config page is captured with two RF lines visible at a time (1-2, 3-4,
            // 5-6, 7-8), and all eight lines are shown again afterwards.
            ManualConfig.RfLine1Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine2Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine3Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine4Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine5Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine6Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine7Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine8Vis.ControlVisible = Visibility.Collapsed;
            TabSelect.MomText = TabId.SYSTEMCONFIGSCREEN.ToString();
            Thread.Sleep(1000);         
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });

            Thread.Sleep(500);
            ManualConfig.RfLine1Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine2Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine3Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine4Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine5Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine6Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine7Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine8Vis.ControlVisible = Visibility.Collapsed;
            Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });
            Thread.Sleep(500);
            ManualConfig.RfLine1Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine2Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine3Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine4Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine5Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine6Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine7Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine8Vis.ControlVisible = Visibility.Collapsed;
            Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });
            Thread.Sleep(500);
            ManualConfig.RfLine1Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine2Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine3Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine4Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine5Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine6Vis.ControlVisible = Visibility.Collapsed;
            ManualConfig.RfLine7Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine8Vis.ControlVisible = Visibility.Visible;
            Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureCallback(fileNames);
                }
                catch
                {

                }
            });
            Thread.Sleep(500);
            ManualConfig.RfLine1Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine2Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine3Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine4Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine5Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine6Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine7Vis.ControlVisible = Visibility.Visible;
            ManualConfig.RfLine8Vis.ControlVisible = Visibility.Visible;

            if (DevCapabilities.IsFunctionAvailable(4))
            {
                TabSelect.MomText = TabId.MODEMSCREEN.ToString();
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });

                TabSelect.MomText = TabId.GPRSMODEMSCREEN.ToString();
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });
            }

            // Factory mode adds the three factory sub-tabs, selected through FactoryTabIndex.
            if (_factorymode)
            {
                TabSelect.MomText = TabId.FACTORYSCREEN.ToString();
                FactoryTabIndex.MomText = "0";
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });

                FactoryTabIndex.MomText = "1";
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });

                FactoryTabIndex.MomText = "2";
                Thread.Sleep(1000);             
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureCallback(fileNames);
                    }
                    catch
                    {

                    }
                });
            }

            List<ISubModule> submodules;

            lock (_lock)
            {
                submodules = _subModules.Values.ToList();
            }

            foreach (var m in submodules)
            {
                Thread.Sleep(10);
                int rfindx = m.GetModuleIndex() / 10;
                int slaveindx = m.GetModuleIndex() % 10;
                var status = this._modulesTable.GetModuleInstallState(rfindx, slaveindx);
                if (status == ModuleInstallState.NotPresent || status == ModuleInstallState.Lost)
                {
                    continue;
                }

                try
                {
                    //Change TreeDevice selected module here
                    if (slaveindx != 0)
                    {
                        // Tree indexes: master node 0, RF child rf - 1, slave child slave - 1, so
                        // RF 3 slave 2 selects Children[2].Children[1].
                        TreeData.SelectedModule = TreeData.MasterCollection[0].Children[rfindx - 1].Children[slaveindx - 1];
                    }
                    else
                    {
                        TreeData.SelectedModule = TreeData.MasterCollection[0].Children[rfindx - 1];
                    }
                    // Shown as the tree shows a module: CHANGEDEVICE puts its screen on the Device
                    // tab, built on the UI thread.
                    TabSelect.MomText = TabId.DEVICESCREEN.ToString();
                    Application.Current.Dispatcher.Invoke(() => ParseCommand(CommandCode.CHANGEDEVICE, rfindx.ToString(), slaveindx.ToString()));
                    Thread.Sleep(1000);

                    // Get SubDevice's screen
                    List<string> fileNamesInSubModule = m.GetScreenShots();
                    if (fileNamesInSubModule != null && fileNamesInSubModule.Count > 0)
                    {
                        fileNames.AddRange(fileNamesInSubModule);
                    }
                }
                catch (Exception)
                {
                    continue;
                }

            }

            // The selection is restored on the UI thread; a master selection gives 0, 0, which
            // reselects the master.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    window?.Hide();
                    window = null;
                    ParseCommand(CommandCode.CHANGEDEVICE, selectedRf.ToString(), selectedSlave.ToString());
                }
                catch
                {
                }
            });

            // The document is written to the current directory. The images are then deleted after
            // a 500 ms pause, and a file that cannot be deleted is left in place.
            HelperClass.CreateDocument(Environment.CurrentDirectory, docName, fileNames);
            Thread.Sleep(500);
            foreach (string item in fileNames)
            {
                try
                {
                    File.Delete(item);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Must run on the UI thread. It saves a screenshot of the main window and appends the file
        /// path to screens.
        /// </summary>
        internal static void CaptureCallback(List<string> screens)
        {
            string actualfile;
            HelperClass.CreateScreenShot(Application.Current.MainWindow, out actualfile, "");
            screens.Add(actualfile);

        }

        private void AddOrReplaceSubModule(int key, ISubModule module)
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

        /// <summary>
        /// Shows a wait overlay, runs one DeviceWork pass that consumes any pending refresh-now
        /// request, gives every present submodule a full read with the same flags, then hides the
        /// overlay.
        /// </summary>
        private void RefreshBeforeScreenshot()
        {
            Window window = null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    window = new Window();
                    StackPanel sp = new StackPanel();
                    sp.HorizontalAlignment = HorizontalAlignment.Center;
                    sp.VerticalAlignment = VerticalAlignment.Center;
                    Label msg = new Label();
                    msg.HorizontalAlignment = HorizontalAlignment.Center;
                    msg.VerticalAlignment = VerticalAlignment.Center;
                    msg.Content = "Please Wait!";
                    msg.FontSize = 50;

                    sp.Children.Add(msg);
                    Label msg1 = new Label();
                    msg1.HorizontalAlignment = HorizontalAlignment.Center;
                    msg1.VerticalAlignment = VerticalAlignment.Center;
                    msg1.Content = String.Format("Refreshing parameters, this process might take a few minutes.");
                    sp.Children.Add(msg1);

                    window.Content = sp;
                    window.Height = Application.Current.MainWindow.Height;
                    window.Width = Application.Current.MainWindow.Width;
                    window.HorizontalAlignment = HorizontalAlignment.Center;
                    window.VerticalAlignment = VerticalAlignment.Center;
                    window.Left = Application.Current.MainWindow.Left;
                    window.Top = Application.Current.MainWindow.Top;
                    window.Show();
                }
                catch (Exception ex)
                {
                    window = null;
                    MessageBox.Show(ex.Message);
                }

            });

            bool forcechange = false;
            bool rfmodmode = _refreshmodeauto;
            if (_refreshnow)
            {
                forcechange = true;
                _refreshnow = false;
            }
            DeviceWork(rfmodmode, forcechange);
            
            List<ISubModule> submodules;

            lock (_lock)
            {
                submodules = _subModules.Values.ToList();
            }

            foreach (var m in submodules)
            {
                Thread.Sleep(10);
                int rfindx = m.GetModuleIndex() / 10;
                int slaveindx = m.GetModuleIndex() % 10;
                var status = this._modulesTable.GetModuleInstallState(rfindx, slaveindx);
                if (status == ModuleInstallState.NotPresent || status == ModuleInstallState.Lost)
                {
                    continue;
                }
                try
                {
                    m.ReadAndSyncData(ActConnection, rfmodmode, forcechange);
                }
                catch (Exception)
                {
                    continue;
                }
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    window?.Hide();
                    window = null;
                }
                catch
                {
                }
            });
            
        }

        #region Methods For SubManager regarding recognizing module

        /// <summary>
        /// The master has no address, so this returns false with every index 0. ParseCommand and
        /// the module handlers use false to tell the master from a submodule.
        /// </summary>
        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = 0;
            SlaveIndex = 0;
            ampIndex = 0;

            return false;
        }

        #endregion

        /// <summary>
        /// Same SNMPVERSION "5" test used elsewhere in this class.
        /// </summary>
        public bool IsV3Connection()
		{
			if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
			{
				int intver = -1;
				int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out intver);
				if (intver == 5)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Runs the manual lookup for the current device type on the thread pool; any exception
		/// becomes (false, message).
		/// </summary>
		public async Task<Tuple<bool, string>> ViewManualAsync()
		{
			Tuple<bool, string> res = Tuple.Create(false, string.Empty);
			try
			{
				res = await Task.Run(() => HelperClass.ViewManual(this.GenProps.DeviceType.FieldObject.MomText));
			}
			catch (Exception ex)
			{
				res = Tuple.Create(false, ex.Message);
				return res;
			}

			return res;
		}
	}
}
