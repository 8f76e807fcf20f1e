/*
 * Drives one device connection for a WPF view. The constructor builds parameter blocks that all
 * share one BRTM19Parameters object, registers them in _deviceblocks and starts a
 * BackgroundWorker. On each pass DeviceWork first writes pending command fields, then reads every
 * registered block's fields through the IConnection in a single call. After a good read, each
 * block syncs, refreshes its alarms and writes its pending values back, and then queued
 * user-management and config actions run. ParseCommand is the entry point from the view: most
 * cases only set flags or queue actions for the worker loop, so the UI thread and the worker share
 * those fields. CreateDocument is started from the loop; it switches tabs and display indexes,
 * captures the main window through the dispatcher and joins the images into one document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MelveTro;
using DEVICE_BRTM19V1.UserControls;
using System.Net;
using EllaNix;
using CommonHelpers;
using CommonDeviceModules.UserControls;
using CommonDeviceModules.UserManagement;

namespace DEVICE_BRTM19V1
{
    public class CoreBRTM19
    {
        // screens
        #region Screens

        private const int DEVICESCREEN = 0;
        /// <summary>
        /// Tab indexes. They are compared as decimal strings against TabSelect.MomText, so the
        /// external alarm tab counts as selected when MomText is "9" and the factory tab when it is
        /// "7".
        /// </summary>
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int NETWORKSCREEN = 3;
        private const int SNMPSCREEN = 4;
        private const int USERMANAGEMENTSCREEN = 5;
        private const int CONFIGMANAGEMENTSCREEN = 6;
        private const int FACTORYSCREEN = 7;
        private const int FIRSTTIMESCREEN = 8;
        private const int EXTALARMSCREEN = 9;
        #endregion
        // booleans
        #region Booleans

        private bool _refreshmodeauto;	// is it on automode?
        /// <summary>
        /// _refreshmodeauto starts true and is turned off after the first worker pass. _refreshnow
        /// is set by ParseCommand(REFRESHNOW) and cleared by the worker as soon as it is read, so
        /// each request forces exactly one pass.
        /// </summary>
        private bool _refreshnow;	// do a complete refesh

        // user priv
        private bool _factorymode;	// display or don't display say that we are a richer mode anyway
        #endregion
        // other parameters
        #region Parameteres

        // device parameters data
        private BRTM19Parameters _deviceparameters;
        /// <summary>
        /// Every block in this list goes into the combined read list in GetFieldList, into the
        /// field configuration built by GetConfigList and into display-index changes. The factory
        /// block and its tables are added only when CheckFactoryMode matched during construction.
        /// </summary>
        private List<DevParamBlock> _deviceblocks;    // all the blocks we have

        // classes
        private StressTest _stresser;

        // classes to handle elements
        private DevConfigDisplay _configinfo;

        // blocks
        private DeviceConfigData _configmanager;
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
        private ExternalAlarms _extAlarms;
        private DebugParameters _debugdata;
        // display
        private CommandField _displayvalueindex;

        // tab selection
        private CommandField _tabselect;
        /// <summary>
        /// Sub-tab index of the factory screen. CreateDocument sets it to "0" and then "1" to
        /// capture both factory pages.
        /// </summary>
        private CommandField _factoryTabIndex;

        // access privelege
        private CommandField _accesslevel;

        #endregion
        // connection configuration details
        private IConnection _actconnection;
        private IPAddress _acttargetip;

        #region Background Worker object and function

        // the background worker object
        private BackgroundWorker _deviceworker;
        /// <summary>
        /// Created signalled, so the first WaitOne in DeviceCycle returns at once. The event then
        /// resets, nothing in this class signals it again, and later passes wait for the full 800
        /// ms timeout.
        /// </summary>
        private AutoResetEvent _waitfor;
        /// <summary>
        /// Counts consecutive failed reads. A successful DeviceWork or StopWorker sets it back to
        /// 0, and a worker that ends with an exception forces it to twice _faillimit.
        /// </summary>
        private int _failedcycles = 0;
        private bool _firstcycle = true;
        /// <summary>
        /// With a limit of 3, GetCoreState first reports ERROR on the fourth consecutive failure,
        /// because 4 &gt; 3.
        /// </summary>
        private int _faillimit = 3;

        // general commandfields

        // cycle time
        private CommandField _ctime;
        /// <summary>
        /// TTime holds the milliseconds the last DeviceWork pass took, plus an alarm level: 1 while
        /// the pass runs, 0 after success, 2 after failure.
        /// </summary>
        private CommandField _ttime;

        // message

        private CommandField _devicemainstate;
        /// <summary>
        /// Summary state fields. HandleBlockState fills them on every worker pass, setting IsAlarm
        /// and IsLatchAlarm to 1 or 0.
        /// </summary>
        private CommandField _externalstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;

        // windows

        private SubWindow<NetworkSettingsWindow> _networkwin;
        /// <summary>
        /// Window wrappers. Windowreq opens them and binds them to the network or SNMP settings
        /// block.
        /// </summary>
        private SubWindow<W_SNMPSettings> _snmpsettingswin;
        
        #endregion

        #region GET SETs

        public List<DevParamBlock> DeviceBlocks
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

        public DeviceSNMPSettings SNMPSettings
        {
            get { return _snmpsettings; }
        }

        public GeneralProperties GenProps
        {
            get { return _genprops; }
        }

        public CenterProperties CenterProp
        {
            get { return _centerprop; }
        }

        public DeviceCapabilities DevCapabilities
        {
            get { return _devcapabilities; }
        }

        public CenterAlarms CenterAlarm
        {
            get { return _centeralarm; }
        }

        public LSawModuleData LModule
        {
            get { return _lmodule; }
        }

        public HSawModuleData HModule
        {
            get { return _hmodule; }
        }

        public FactoryData FactorySettings
        {
            get { return _factorysettings; }
        }

        public PowerManager PowerMan
        {
            get { return _powerman; }
        }

        public ExternalAlarms ExtAlarms
        {
            get { return _extAlarms; }
        }

        public DebugParameters DebugData
        {
            get { return _debugdata; }
        }

        public CommandField DisplayValueIndex
        {
            get { return _displayvalueindex; }
        }

        public CommandField TabSelect
        {
            get { return _tabselect; }
        }

        public CommandField FactoryTabIndex
        {
            get { return _factoryTabIndex; }
        }

        public CommandField AccessLevel
        {
            get { return _accesslevel; }
        }

        /// <summary>
        /// the actual connection instance
        /// </summary>
        public IConnection ActConnection
        {
            get { return _actconnection; }
        }

        /// <summary>
        /// the actual target IP parsed into an IpAddress class
        /// </summary>
        private IPAddress ActTargetIP
        {
            // Null when the "IP" entry could not be parsed, because IPAddress.TryParse sets its
            // out value to null on failure.
            get { return _acttargetip; }
        }

        public CommandField CTime
        {
            get { return _ctime; }
        }

        public CommandField TTime
        {
            get { return _ttime; }
        }

        public CommandField DeviceMainState
        {
            get { return _devicemainstate; }
        }

        public CommandField ExternalState
        {
            get { return _externalstate; }
        }

        public CommandField NetworkSettingsState
        {
            get { return _networksettingsstate; }
        }

        public CommandField SNMPSettingsState
        {
            get { return _snmpsettingsstate; }
        }

        public SubWindow<NetworkSettingsWindow> NetworkWin
        {
            get { return _networkwin; }
        }

        public SubWindow<W_SNMPSettings> SNMPSettingsWin
        {
            get { return _snmpsettingswin; }
        }
        #endregion

        /// <summary>
        /// A constructor that simply set up everything and make a call to Start() so call this plugin is up and running
        /// </summary>
        /// <param name="connectionparameters"></param>
        /// <param name="actchannel"></param>
        public CoreBRTM19(Dictionary<string, string> connectionparameters, IConnection actchannel)
        {
            // Auto refresh starts on, so the first worker pass syncs every block. DeviceCycle
            // switches it off after that pass.
            _refreshmodeauto = true;
            _refreshnow = false;

            _deviceblocks = new List<DevParamBlock>();

            // get the connection and the target ip and the target port
            _actconnection = actchannel;

            // Initially signalled, so the worker's first wait does not delay the first read.
            _waitfor = new AutoResetEvent(true);

            // The "IP" key is required; the dictionary indexer throws KeyNotFoundException when it
            // is missing. A value that is not an address leaves _acttargetip null and does not
            // throw.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            // parameters
            _deviceparameters = new BRTM19Parameters();

            // create the blocks
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            // Every block gets the same connection dictionary and the same BRTM19Parameters
            // instance. DeviceCycle later writes the factory flag into that shared instance.
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);
            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters);
            _lmodule = new LSawModuleData(connectionparameters, _deviceparameters);
            _hmodule = new HSawModuleData(connectionparameters, _deviceparameters);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
            _powerman = new PowerManager(connectionparameters, _deviceparameters);
            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters);
            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);
            // DebugData is registered before every other block, so its fields lead the combined
            // read list and the output of GetConfigList.
            _deviceblocks.Add(_debugdata);

            // add it to the device blocks
            _stresser = new StressTest(_devcommands, _factorysettings);
            _deviceblocks.Add(_genprops);
            _deviceblocks.Add(_devcapabilities);
            _deviceblocks.Add(_centerprop);
            _deviceblocks.Add(_centeralarm);
            _deviceblocks.Add(_lmodule);
            _deviceblocks.Add(_hmodule);
            _deviceblocks.Add(_powerman);
            _deviceblocks.Add(_networksettings);
            _deviceblocks.Add(_snmpsettings);
            _deviceblocks.Add(_devcommands);
            _deviceblocks.Add(_extAlarms);
            // CheckFactoryMode also sets _factorymode as a side effect. The worker loop reads that
            // flag later to decide access-level visibility and FEAT refreshing.
            if (CheckFactoryMode(connectionparameters))
            {
                // add it to the device blocks
                _deviceblocks.Add(_factorysettings);
                _deviceblocks.Add(_factorysettings.DownlinkALCTable);
                _deviceblocks.Add(_factorysettings.UplinkALCTable);
                _deviceblocks.Add(_factorysettings.DownlinkForwardTable);
                _deviceblocks.Add(_factorysettings.UplinkForwardTable);
                _deviceblocks.Add(_factorysettings.DownlinkOverdTable);
                _deviceblocks.Add(_factorysettings.UplinkOverdTable);
                _deviceblocks.Add(_factorysettings.UplinkMuteTable);
            }

            // do the management parts
            _usermanager = new UserManagementData();

            // commandfields
            _ctime = new CommandField("Cycle Time", "", "", "", null, "---");
            _ttime = new CommandField("Cycle Time", "", "", "", null, "---");
            // These fields are shared between the view and the worker. The worker reads
            // TabSelect.MomText to decide which blocks skip auto refresh, and CreateDocument
            // writes to TabSelect to change pages.
            _tabselect = new CommandField("", "", "", "", null, "---");
            _factoryTabIndex = new CommandField("", "", "", "", null, "---");
            _accesslevel = new CommandField("", "", "", "", null, "---");
            _displayvalueindex = new CommandField("", "", "", "", null, "---");

            // windows
            _networkwin = new SubWindow<NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<W_SNMPSettings>();

            // configinfo
            _configinfo = new DevConfigDisplay();
            // The config manager receives the display's InfoChanged callback and GetConfigList.
            // This lets it request the current field configuration of every registered block when
            // it runs its queued actions.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

            // These state fields must exist before Start is called, because HandleBlockState
            // writes to them on the first worker pass.
            _devicemainstate = new CommandField("", "", "", "", null, "---");
            _externalstate = new CommandField("", "", "", "", null, "---");
            _networksettingsstate = new CommandField("", "", "", "", null, "---");
            _snmpsettingsstate = new CommandField("", "", "", "", null, "---");

            // start now
            Start(connectionparameters);
        }

        /// <summary>
        /// Called on every worker pass. It shows or collapses controls according to the capability
        /// flags. Mute speed is shown only when mute itself is available, so a device that reports
        /// function 23 but not function 10 still hides the mute speed control.
        /// </summary>
        private void HandleDeviceCapabilities()
        {
            bool muteenavailable = DevCapabilities.IsFunctionAvailable(10);
            bool mutespeedavailable = DevCapabilities.IsFunctionAvailable(23);

            if (!muteenavailable)
                mutespeedavailable = false;

            LModule.MuteEn.FieldObject.ControlVisible = muteenavailable ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = muteenavailable ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = mutespeedavailable ? Visibility.Visible : Visibility.Collapsed;

            // is there adap gain speed?
            bool adapgainspeedav = DevCapabilities.IsFunctionAvailable(19);
            CenterProp.AdapSpeed.FieldObject.ControlVisible = adapgainspeedav ? Visibility.Visible : Visibility.Collapsed;
            
            bool tamper = DevCapabilities.IsFunctionAvailable(6);
            CenterProp.Tamper.FieldObject.ControlVisible = tamper ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// checks the connection parameters on who we are dealing with
        /// </summary>
        /// <param name="connectionparameters"></param>
        /// <returns></returns>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            // Factory mode needs a non-null dictionary whose SNMPUSER entry equals one fixed
            // value. A missing key, a null dictionary or any other value returns false and clears
            // _factorymode.
            if (connectionparameters != null)
            {
                if (connectionparameters.ContainsKey("SNMPUSER") && connectionparameters["SNMPUSER"] == "ixvefen")
                {
                    _factorymode = true;
                    return true;
                }
            }

            _factorymode = false;

            return false;
        }

        private void HandleUserPriv()
        {
            // priv
            if (GenProps != null && GenProps.ActUserPrivilege != null)
            {
                // Runs only when GenProps and its privilege field both exist. Text that is not an
                // integer skips the switch entirely.
                string userprivstr = GenProps.ActUserPrivilege.FieldObject.MomText;
                int userpriv = 0;

                if (int.TryParse(userprivstr, out userpriv))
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
                }
            }
        }
        #region MEMBER FUNCTIONS

        /// <summary>
        /// call it from the view, when a window is desired from the core
        /// </summary>
        /// <param name="window"></param>
        public void Windowreq(WindowCodes window)
        {
            // The window is opened at (10,10) before its DataContext is set, so ActWindow must
            // exist once StartNormal returns. Any other window code does nothing.
            switch (window)
            {
                case WindowCodes.NETWORKSETTINGS:
                    _networkwin.StartNormal(new System.Windows.Point(10, 10), null, true);
                    _networkwin.ActWindow.DataContext = NetworkSettings;
                    break;
                case WindowCodes.SNMPSETTINGS:
                    _snmpsettingswin.StartNormal(new System.Windows.Point(10, 10), null, true);
                    _snmpsettingswin.ActWindow.DataContext = SNMPSettings;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// parsing commands from the view that will be wired through to the snmp pakets
        /// </summary>
        /// <param name="command"></param>
        /// <param name="commandvalue1"></param>
        /// <param name="commandvalue2"></param>
        /// <returns></returns>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
            // The return value is true for the flag cases, for queued user actions and for a
            // successful save. Every other command returns false, including queued config actions,
            // display changes and refresh changes.
            switch (command)
            {
                case CommandCode.FACTORYFIRST:
                    // do make factory first
                    _doFactoryFirstTime = true;
                    return true;
                // The document request is handled at the end of the next DeviceCycle pass, which
                // runs CreateDocument on the worker thread.
                case CommandCode.MAKEDOCUMENT:
                    // make document
                    _makeDocument = true;
                    return true;
                case CommandCode.RECOVERPW:
                    // first do the recovery
                    _dorecovery = true;
                    return true;
                // User actions are queued with the current target IP and connection parameters.
                // UserManager.ExecuteAction runs them only inside the successful-read branch of
                // DeviceWork, so a failed read delays them.
                case CommandCode.V3USER_REFRESH:
                    _usermanager.Addaction(UserManagementData.ActionID.REFRESH, ActTargetIP, ActConnection.GetConnectionParameters());
                    return true;
                case CommandCode.V3USER_CLONE:
                    // Cloning passes one extra value, commandvalue1. The key and privilege changes
                    // below pass both commandvalue1 and commandvalue2.
                    _usermanager.Addaction(UserManagementData.ActionID.CLONEUSER, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1);
                    return true;
                case CommandCode.V3USER_DELETE:
                    _usermanager.Addaction(UserManagementData.ActionID.DELETEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                    return true;
                case CommandCode.V3USER_ENABLE:
                    _usermanager.Addaction(UserManagementData.ActionID.ENABLEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                    return true;
                case CommandCode.V3USER_DISABLE:
                    _usermanager.Addaction(UserManagementData.ActionID.DISABLEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                    return true;
                case CommandCode.V3USER_CHANGEAUTHPW:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;
                case CommandCode.V3USER_CHANGEPRIVPW:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;
                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;

                case CommandCode.SAVEACTCONFIG:     // configuration management
                    // Builds a default file name from device type, serial number, "config" or
                    // "report" chosen by commandvalue2, and today's date. For example, type X,
                    // serial 123 and commandvalue2 "true" give X_123_config_ followed by
                    // year_month_day. commandvalue2 must be "true" or "false", because bool.Parse
                    // throws FormatException on any other text.
                    return _configmanager.SaveFile(commandvalue1, commandvalue2, string.Format("{0}_{1}_{2}_{3}", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText, bool.Parse(commandvalue2) ? "config" : "report", DateTime.Now.ToString("yyyy_MM_dd")));
                    
                case CommandCode.LOADCONFIG:
                    // Load and apply are only queued; ConfigManager.ExecuteAction runs them after
                    // the next successful read. Apply captures UserParameters and the connection
                    // at the moment it is queued.
                    _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    return false;
                case CommandCode.APPLYCONFIG:
                    _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, _configmanager.UserParameters, _actconnection);
                    return false;

                case CommandCode.CHANGEDIPSLAY:
                    {
                        // Text that is not a number leaves every block unchanged. Otherwise every
                        // registered block switches its index first, and DisplayValueIndex is
                        // updated only after that.
                        int dogindex = 0;
                        if (int.TryParse(commandvalue1, out dogindex))
                        {
                            foreach (var dev in _deviceblocks)
                            {
                                dev.ChangeDisplayIndex(dogindex);
                            }

                            DisplayValueIndex.SetMomValue(dogindex.ToString(), false, false, true);
                        }
                        return false;
                    }
                case CommandCode.CHANGEREFRESHMODE:
                    // bool.TryParse writes false into refreshauto when the text is invalid,
                    // replacing the true default. Any text other than a bool string therefore
                    // turns auto refresh off.
                    bool refreshauto = true;
                    bool.TryParse(commandvalue1, out refreshauto);
                    _refreshmodeauto = refreshauto;
                    return false;

                case CommandCode.REFRESHNOW:
                    // Read once and cleared by the next DeviceCycle pass.
                    _refreshnow = true;
                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// For example, three failed reads leave _failedcycles at 3 and the state RUNNING. A fourth
        /// failure gives 4 &gt; 3 and ERROR. A worker exception sets the count to 6, which also
        /// gives ERROR.
        /// </summary>
        public PluginState GetCoreState()
        {
            // not matter what state we are in if it is a command

            if (_failedcycles > _faillimit)
                return PluginState.ERROR;
            else
                return PluginState.RUNNING;
        }

        /// <summary>
        /// start parameters: at least a connectionparameter list should be in there, wich contains IP,PORT and SNMPREADVERSION
        /// worker parameters: how often do want to call the loop
        /// </summary>
        /// <param name="startparameters"></param>
        /// <returns></returns>
        public bool Start(Dictionary<string, string> startparameters)
        {
            // Returns StartWorker's result, which is false on every path.
            return StartWorker();
        }

        public bool Stop()
        {
            return StopWorker();
        }

        /// <summary>
        /// Create the background worker and start the work async.
        /// </summary>
        /// <returns>false</returns>
        private bool StartWorker()
        {
            // Cancels any earlier worker and resets the failure count first. _firstcycle is set
            // again so the new loop repeats its one-time steps. CancelAsync only requests
            // cancellation, so an earlier loop can still finish its current pass.
            StopWorker();
            _firstcycle = true;

            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            // DeviceCycle runs on a thread-pool thread. Any UI work inside it has to go through
            // the dispatcher, as CreateDocument does.
            _deviceworker.RunWorkerAsync();
            return false;
        }

        void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception that escapes DeviceCycle ends the loop for good. It pushes
            // _failedcycles to twice the limit, so GetCoreState reports ERROR until StopWorker or
            // StartWorker resets the count.
            if (e.Error != null)
            {
                _failedcycles = _faillimit*2;
            }
        }

        /// <summary>
        /// Stop the background worker.
        /// </summary>
        /// <returns>true if succeeding, false if not</returns>
        private bool StopWorker()
        {
            // DeviceCycle checks cancellation on its own sender, so clearing the field here still
            // stops the old loop at the top of its next iteration.
            if (_deviceworker != null)
                _deviceworker.CancelAsync();
            _deviceworker = null;

            _failedcycles = 0;
            return true;
        }

        /// <summary>
        /// The actual work in the background.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            // while we are not in cancel pending
            while (!((sender as BackgroundWorker).CancellationPending))
            {
                // this is the default delay
                _waitfor.WaitOne(800);

                // get the automode and the refresnow parameters first
                bool dononautorefresh = false;
                // The shared flag is copied once per pass, so a ParseCommand change in the middle
                // of a pass takes effect only on the next pass.
                bool doautorefresh = _refreshmodeauto;

                // if refreshmode now
                if (_refreshnow)
                {
                    // Cleared as soon as it is seen, so one REFRESHNOW request produces exactly
                    // one forced pass, even if DeviceWork fails.
                    dononautorefresh = true;
                    _refreshnow = false;
                }

                // do device stuff
                Stopwatch sw = new Stopwatch();
                // The alarm level stays at 1 for as long as DeviceWork runs, then becomes 0 on
                // success or 2 on failure.
                TTime.SetAlarmLevel(1);
                sw.Start();
                if (DeviceWork(doautorefresh, dononautorefresh))
                {
                    TTime.SetAlarmLevel(0);
                }
                else
                {
                    TTime.SetAlarmLevel(2);
                }
                sw.Stop();
                // Times DeviceWork only, not the 800 ms wait. A pass that takes 120 ms writes
                // "120".
                TTime.SetMomValue(sw.ElapsedMilliseconds.ToString(), false, false, true);

                // refresh block alarms, that are not displayvalue oriented
                HandleBlockState();
                // Block states and capability visibility are refreshed even after a failed read,
                // using whatever values the blocks last held.
                HandleDeviceCapabilities();

                // if we are on the first cycle we work some things out
                if (_firstcycle)
                {
                    // One-time steps. The first pass, which ran with auto refresh on, turns auto
                    // refresh off and queues a user list refresh. Later passes sync automatically
                    // only if CHANGEREFRESHMODE turns auto refresh back on.
                    _firstcycle = false;

                    _refreshmodeauto = false;

                    ParseCommand(CommandCode.V3USER_REFRESH);
                }

                // toggle visibility if we are factory or users
                AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
                // Every pass writes the factory flag into the parameter store that all blocks
                // share: the fixed factory user value in factory mode, an empty string otherwise.
                _deviceparameters.SetValue("factory", "", "", _factorymode ? "ixvefen" : "");
 
                if (_makeDocument)
                {
                    // The flag is cleared before CreateDocument runs, so a request made while a
                    // document is being built triggers one more document on the next pass.
                    _makeDocument = false;
                    CreateDocument();
                }

                if(_dorecovery)
                {
                    _dorecovery = false;
                }
            }
        }

        /// <summary>
        /// checking the blocks for errors and latched mismatch states
        /// </summary>
        private void HandleBlockState()
        {
            // The main state combines four blocks: it shows an error if any of them reports a
            // block error, and a latch alarm if any reports a parameter mismatch. External alarms
            // get both states. Network and SNMP settings only drive a latch state. The two locals
            // are reassigned before each use.
            bool haserr = false;
            bool haslatch = false;

            // main state error
            haserr = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError() || GenProps.IsBlockError();
            haslatch = LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch();
            DeviceMainState.IsAlarm = haserr ? 1 : 0;
            DeviceMainState.IsLatchAlarm = haslatch ? 1 : 0;

            // external alarm
            haserr = ExtAlarms.IsBlockError();
            haslatch = ExtAlarms.IsParameterMismatch();
            ExternalState.IsAlarm = haserr ? 1 : 0;
            ExternalState.IsLatchAlarm = haslatch ? 1 : 0;

            // network settings
            haslatch = NetworkSettings.IsParameterMismatch();
            NetworkSettingsState.IsLatchAlarm = haslatch ? 1 : 0;

            // snmp settings
            haslatch = SNMPSettings.IsParameterMismatch();
            SNMPSettingsState.IsLatchAlarm = haslatch ? 1 : 0;
        }

        /// <summary>
        /// in here you combine the FieldList from the ISNMPBlock interfaces and give it back to the device or whtatsover
        /// </summary>
        /// <param name="devfields"></param>
        /// <returns></returns>
        private List<object> GetFieldList(List<DevParamBlock> devfields)
        {
            // Joins each block's read fields in _deviceblocks order and skips null entries. The
            // foreach casts each DevParamBlock to ISNMPBlock, so an entry that does not implement
            // it throws InvalidCastException. A null list gives an empty list.
            List<object> devlist = new List<object>();

            if (devfields != null)
            {
                foreach (ISNMPBlock item in devfields)
                {
                    // first add to the read list
                    if (item != null)
                    {
                        devlist.AddRange(item.GetSNMPFields(true, true));
                    }
                }
            }

            return devlist;
        }

        private List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            // Uses the live block list, so factory blocks appear only when factory mode was
            // detected at construction.
            List<DevParamBlock> devfields = _deviceblocks;

            List<object> devlist = new List<object>();

            if (devfields != null)
            {
                foreach (ISNMPBlock item in devfields)
                {
                    if (item != null)
                    {
                        try
                        {
                            devlist.AddRange(item.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Windows.MessageBox.Show(item.ToString());

                            // If any block throws, the whole result is null rather than a partial
                            // list. With a debugger attached, the failing block's text is shown in
                            // a message box first.
                            return null;
                        }
                    }
                }
            }

            return devlist;
        }

        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            // With no connection, returns false without counting a failure. Otherwise the order
            // matters. Pending command writes go out before the read. CenterAlarm syncs before the
            // blocks that use its GetAlarmStateList. CenterProp syncs before the saw modules that
            // take its adaptive gain state.
            if (_actconnection != null)
            {
                SetFields(DevCommands.FieldList, ActTargetIP);

                List<object> devlist;
                // A single Read covers every registered block. If it returns false, this pass
                // skips all syncing, writes and queued actions and counts one failure.
                var infotoread = GetFieldList(_deviceblocks);

                // the two lines are the real job for the worker thread
                if (_actconnection.Read(infotoread, out devlist, new object[] { ActTargetIP }))
                {
                    // FIRST
                    DebugData.SyncData(refreshmodeauto, refreshnow);
                    SetFields(DebugData.FieldList, ActTargetIP);

                    // center's alarms
                    CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                    SetFields(CenterAlarm.FieldList, ActTargetIP);

                    // general properties
                    GenProps.SyncData(refreshmodeauto, refreshnow);
                    SetFields(GenProps.FieldList, ActTargetIP);

                    // center / power parameters
                    CenterProp.SyncData(refreshmodeauto, refreshnow);
                    CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(CenterProp.FieldList, ActTargetIP);

                    // L and H Saw module
                    // it needs the actual alarm settings, so it is displayed the correct way
                    if (!LModule.ISModuleDisabled())
                    {
                        // Reached only when the module is not disabled, so a disabled module's
                        // fields are neither synced nor written. Alarms and gain come from this
                        // pass's CenterAlarm and CenterProp data.
                        LModule.SyncData(refreshmodeauto, refreshnow);
                        LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        SetFields(LModule.FieldList, ActTargetIP);

                        LModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
                    }

                    if (!HModule.ISModuleDisabled())
                    {
                        HModule.SyncData(refreshmodeauto, refreshnow);
                        HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        SetFields(HModule.FieldList, ActTargetIP);

                        HModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
                    }

                    if (DevCapabilities.IsFunctionAvailable(20))
                    {
                        // power manager, only synced if the device names a power module among its capabilities
                        PowerMan.SyncData(refreshmodeauto, refreshnow);
                        PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        SetFields(PowerMan.FieldList, ActTargetIP);
                    }

                    // external alarms
                   bool doonextalarmscreen = _tabselect.MomText == EXTALARMSCREEN.ToString();
                    // Auto refresh is withheld from this block while its tab is selected: MomText
                    // "9" makes ExtAlarms sync with auto set to false. The forced refreshnow value
                    // is passed through unchanged.
                    ExtAlarms.SyncData(refreshmodeauto && !doonextalarmscreen, refreshnow);
                    ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(ExtAlarms.FieldList, ActTargetIP);

                    // networksettings
                    bool donetcatscreen = _tabselect.MomText == NETWORKSCREEN.ToString();
                    // Same tab rule as for external alarms, using "3" for the network tab.
                    NetworkSettings.SyncData(refreshmodeauto && !donetcatscreen, refreshnow);
                    SetFields(NetworkSettings.FieldList, ActTargetIP);

                    // snmp settings
                    bool dosnmpcatscreen = _tabselect.MomText == SNMPSCREEN.ToString();
                    // Same tab rule again, using "4" for the SNMP tab.
                    SNMPSettings.SyncData(refreshmodeauto && !dosnmpcatscreen, refreshnow);
                    SetFields(SNMPSettings.FieldList, ActTargetIP);

                    // if we are in expert mode ... factory settings
                    DevCapabilities.SyncData(refreshmodeauto, refreshnow);
                    // DevCapabilities is synced here, after the capability check for the power
                    // manager earlier in this method.
                    bool dofactcatscreen = _tabselect.MomText == FACTORYSCREEN.ToString();
                    // FactorySettings follows the tab rule with "7". Its tables below ignore the
                    // tab and use refreshmodeauto directly, then all of them write their pending
                    // fields.
                    FactorySettings.SyncData(refreshmodeauto && !dofactcatscreen, refreshnow);
                    FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.UplinkMuteTable.SyncData(refreshmodeauto, refreshnow);
                    SetFields(FactorySettings.FieldList, ActTargetIP);
                    SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.UplinkMuteTable.FieldList, ActTargetIP);

                    // Commands refresh, just mask the current alarm
                    DevCommands.SyncData(refreshmodeauto, refreshnow);

                    // refresh the alarm mask unless the alarms tab is open, or when a refresh is forced
                    CenterAlarm.RefreshAlarmMask(_tabselect.MomText != ALARMSCREEN.ToString() || refreshnow);
                    // In factory mode, FactorySettings.RefreshFEAT runs on every successful pass
                    // except while the factory tab "7" is selected.
                    if (_factorymode)
                    {
                        if (_tabselect.MomText != FACTORYSCREEN.ToString())
                            FactorySettings.RefreshFEAT();
                    }

                    // execute action after all these pakets have already passed
                    UserManager.ExecuteAction();

                    // config manager
                    ConfigManager.ExecuteAction();

                    // when connection is V3 tool update the possible usernames for the v3 decoding at the traps
                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        // int.TryParse writes 0 into ver for text that is not a number, replacing
                        // the -1. Either way, only "5" matches. In that case the five SNMP trap
                        // rows receive the user names the user manager has collected, unless that
                        // list is null.
                        int ver = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out ver);
                        if (ver == 5)
                        {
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

                    // A successful pass clears the failure count.
                    _failedcycles = 0;
                    return true;
                }
                // Only a Read that returned false is counted here.
                _failedcycles++;
            }

            return false;
        }




        /// <summary>
        /// Read the fields from the device (SNMP)
        /// </summary>
        /// <param name="fieldstoread"></param>
        /// <param name="actip"></param>
        /// <returns></returns>
        private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
        {
            // Counts the fields whose ReadField reports success. A null list gives 0.
            int ret = 0;
            if (fieldstoread != null)
            {
                foreach (var command in fieldstoread)
                {
                    if (command.ReadField(actip))
                        ret++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Set data in the device you type it in in the commandfield here (SNMP)
        /// </summary>
        /// <param name="fieldstoset"></param>
        /// <param name="actip"></param>
        /// <returns></returns>
        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            // Calls SetField on every field in list order and returns how many reported success.
            // The callers in this class ignore the count.
            int ret = 0;

            if (fieldstoset != null)
            {
                foreach (var command in fieldstoset)
                {
                    if (command.SetField(actip))
                        ret++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Create a screenshot of the actual visible window.
        /// </summary>
        /// <param name="act">the actual window</param>
        public void Capture_Click(Window act)
        {
            // The screenshot name suffix is the device type followed directly by the serial
            // number. When GenProps is null, no suffix is added.
            string nameappend = "";
            if (GenProps != null)
                nameappend = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;

            CommonHelpers.HelperClass.CreateScreenShot(act, nameappend);
        }
        #endregion

        private void CreateDocument()
        {
            // Runs inside one DeviceCycle pass on the worker thread, so no device reads happen
            // until it returns. Every window operation goes through Dispatcher.Invoke, and the
            // sleeps after each page change give the view time to update before it is captured.
            string devicetype = GenProps.DeviceType.FieldObject.MomText;
            int devicesnumber = 0;
            string devsn = GenProps.SerialNumber.FieldObject.MomText;
            // A numeric serial is reformatted through int, which drops leading zeros: "00123"
            // becomes "123". Text that is not a number is kept as it is.
            if (int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out devicesnumber))
                devsn = devicesnumber.ToString();

            string snap = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            // For example, type X, serial 123 in user mode gives X_SN123_screenshots_user_
            // followed by the date-time stamp.
            string docName = string.Format("{0}_SN{1}_screenshots_{2}_{3}", devicetype, devsn, _factorymode ? "factory" : "user", snap);

            Window tempwindow = null;
            // Shows a wait window the size of the main window, at the same position. If building
            // it throws, tempwindow stays null and a message box shows the error, but the document
            // is still produced.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    tempwindow = new Window();
                    StackPanel panel = new StackPanel();
                    panel.HorizontalAlignment = HorizontalAlignment.Center;
                    panel.VerticalAlignment = VerticalAlignment.Center;
                    Label label = new Label();
                    label.HorizontalAlignment = HorizontalAlignment.Center;
                    label.VerticalAlignment = VerticalAlignment.Center;
                    label.Content = "Please Wait!";
                    label.FontSize = 50;
                    panel.Children.Add(label);
                    Label label2 = new Label();
                    label2.HorizontalAlignment = HorizontalAlignment.Center;
                    label2.VerticalAlignment = VerticalAlignment.Center;
                    label2.Content = string.Format("Document {0} being created.", docName);
                    panel.Children.Add(label2);
                    tempwindow.Content = panel;
                    tempwindow.Height = Application.Current.MainWindow.Height;
                    tempwindow.Width = Application.Current.MainWindow.Width;
                    tempwindow.HorizontalAlignment = HorizontalAlignment.Center;
                    tempwindow.VerticalAlignment = VerticalAlignment.Center;
                    tempwindow.Left = Application.Current.MainWindow.Left;
                    tempwindow.Top = Application.Current.MainWindow.Top;
                    tempwindow.Show();
                }
                catch (Exception instance)
                {
                    tempwindow = null;
                    System.Windows.MessageBox.Show(instance.Message);
                }
            }); ;
            // Same SNMPVERSION rule as in DeviceWork: only the value 5 sets devisv3, which decides
            // whether the user management page is captured.
            bool devisv3 = false;

            // is it a v3 based device
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int ver = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out ver);
                if (ver == 5)
                {
                    devisv3 = true;
                }
            }

            List<string> screens = new List<string>();

            // change the tab selections and capture each screen
            TabSelect.MomText = 0.ToString();
            // The device page is captured three times, for display indexes 0, 1 and 2. The index
            // is set through ParseCommand so every block switches too, and it stays at 2
            // afterwards.
            ParseCommand(CommandCode.CHANGEDIPSLAY, 0.ToString());
            Thread.Sleep(300);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // Capture errors are swallowed, so a failed capture just leaves one image
                    // fewer in the list.
                    CaptureScreen(screens);
                }
                catch { }
            }
            );
            ParseCommand(CommandCode.CHANGEDIPSLAY, 1.ToString());
            Thread.Sleep(300);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureScreen(screens);
                }
                catch { }
            }
            );
            ParseCommand(CommandCode.CHANGEDIPSLAY, 2.ToString());
            Thread.Sleep(300);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureScreen(screens);
                }
                catch { }
            }
            );



            // only capture the screens of available functions
            if (DevCapabilities.IsFunctionAvailable(20))
            {
                // Pages that depend on a capability are captured only when the device reports that
                // function, and they wait longer, 1100 ms, after the tab changes.
                TabSelect.MomText = POWERMANAGERSCREEN.ToString();
                Thread.Sleep(1100);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureScreen(screens);
                    }
                    catch { }
                }
                );
            }

            if (DevCapabilities.IsFunctionAvailable(3))
            {
                TabSelect.MomText = EXTALARMSCREEN.ToString();
                Thread.Sleep(1100);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureScreen(screens);
                    }
                    catch { }
                }
                );
            }

            // The alarm, network and SNMP pages are always captured, in that order.
            TabSelect.MomText = ALARMSCREEN.ToString();
            Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureScreen(screens);
                }
                catch { }
            }
            );
            TabSelect.MomText = NETWORKSCREEN.ToString();
            Thread.Sleep(400);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureScreen(screens);
                }
                catch { }
            }
            );
            TabSelect.MomText = SNMPSCREEN.ToString();
            Thread.Sleep(400);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CaptureScreen(screens);
                }
                catch { }
            }
            );
            // The user management page is captured only for version 5 connections. In factory
            // mode, both factory sub-tabs follow.
            if (devisv3)
            {
                TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
                Thread.Sleep(400);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureScreen(screens);
                    }
                    catch { }
                }
                );
            }
            if (_factorymode)
            {
                TabSelect.MomText = FACTORYSCREEN.ToString();
                FactoryTabIndex.MomText = "0";
                Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureScreen(screens);
                    }
                    catch { }
                }
                );
                FactoryTabIndex.MomText = "1";
                Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CaptureScreen(screens);
                    }
                    catch { }
                }
                );
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // Hides the wait window on the UI thread before the document is built.
                    // TabSelect stays on the last captured page.
                    tempwindow?.Hide();
                    tempwindow = null;
                }
                catch { }
            }
            ); ;
            Thread.Sleep(500);

            // Builds the document in the process's current directory from the images, in capture
            // order. Each image file is then deleted, and delete failures are ignored.
            CommonHelpers.HelperClass.CreateDocument(Directory.GetCurrentDirectory(), docName, screens, null);

            Thread.Sleep(500);
            foreach (string screen in screens)
            {
                try
                {
                    File.Delete(screen);
                }
                catch { }
            }
        }

        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            // Runs the manual lookup on a pool thread for the current device type. Any exception
            // comes back as (false, message) instead of being thrown to the caller.
            Tuple<bool, string> document = Tuple.Create<bool, string>(false, string.Empty);

            try
            {
                document = await Task.Run(() => CommonHelpers.HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
            }
            catch (Exception e)
            {
                document = Tuple.Create<bool, string>(false, e.Message);
                return document;
            }

            return document;
        }

        internal static void CaptureScreen(List<string> screens)
        {
            string filename;
            // Must run on the UI thread, because it reads Application.Current.MainWindow. The
            // produced file name is added to the caller's list.
            CommonHelpers.HelperClass.CreateScreenShot(System.Windows.Application.Current.MainWindow, out filename, "");
            screens.Add(filename);
        }

        // factory/user/first time install
        #region FACTORY FUNCTIONS

        private bool _doFactoryFirstTime = false;
        /// <summary>
        /// Set by ParseCommand from the view. _makeDocument is read and cleared by DeviceCycle,
        /// which then runs CreateDocument.
        /// </summary>
        private bool _makeDocument = false;
        private bool _dorecovery = false;
        #endregion
    }
}
