/*
 * Drives one connected device of this type. The constructor builds the parameter blocks that
 * describe its SNMP data, puts them into read groups keyed by an integer, and starts a background
 * worker. On each pass the worker writes pending command fields and bulk-reads the selected groups
 * through the IConnection. It then lets each block sync its values and alarms, calls SetField on
 * each block's field list, and updates UI visibility from the reported capabilities. The UI
 * reaches the core through ParseCommand and Windowreq, which mostly set flags or queue actions
 * that the worker loop consumes on its next pass. Block state, cycle timing and the failure count
 * feed the indicator fields and GetCoreState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using static CommonDeviceModules.AlarmMask;
using DEVICE_BRPL38.BRPL38.ViewModels;
using DEVICE_BRPL38.BRTS28.ConfigManagement;
using DEVICE_BRPL38.ParameterBlocks;
using DEVICE_BRPL38.UserControls;
using CommonDeviceModules.UserControls;
using CommonDeviceModules.UserManagement;

namespace DEVICE_BRPL38
{
    /// <summary>
    /// Owns every parameter block and the worker for one device connection. Construction starts
    /// polling at once, so Stop has to be called to end the worker.
    /// </summary>
    public class CoreBRPL38
    {
        #region screen_constants
        /// <summary>
        /// The document mode control is shown when any connection parameter key contains this text;
        /// an exact match is not required.
        /// </summary>
        const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";

        /// <summary>
        /// Tab indices of the main view. They are compared as strings against TabSelect.MomText, so
        /// DEVICESCREEN matches the text "0" and AUTOMASKSCREEN matches "10".
        /// </summary>
        const int DEVICESCREEN  = 0;
        const int POWERMANAGERSCREEN = 1;
        const int ALARMSCREEN = 2;
        const int NETWORKSCREEN = 3;
        const int SNMPSCREEN = 4;
        const int USERMANAGEMENTSCREEN = 5;
        const int CONFIGMANAGEMENTSCREEN = 6;
        const int FACTORYSCREEN = 7;
        const int EXTALARMSCREEN = 8;
        const int AUTOMASKSCREEN = 10;

        #endregion
        #region private_fields
        //refresh timing
        private bool _refreshmodeauto;
        /// <summary>
        /// _refreshnow is a one-shot request. REFRESHNOW sets it and the worker clears it when it
        /// copies it. _refreshmodeauto starts true, but the worker clears it after the first pass,
        /// so automatic refresh after that depends on CHANGEREFRESHMODE.
        /// </summary>
        private bool _refreshnow;

        //authority mode
        private bool _factorymode;

        //firsttime mode
        private bool _firstcycle = true;

        //recovery request
        private bool _dorecovery;
        //document creation request
        private bool _makeDocument;
        //faillimit
        private int _faillimit = 3;

        /// <summary>
        /// Set by the FACTORYFIRST command; the worker clears it after running the factory
        /// first-time user setup once.
        /// </summary>
        private bool _doFactoryFirstTime;

        //params
        private BRPL38Parameters _deviceparameters;
        //masks
        private List<Tuple<int, DevParamBlock>> _deviceblocks;
        //stress tester
        private StressTest _stresser;
        /// <summary>
        /// Factory view model that combines the factory, center and both module blocks. It is built
        /// near the end of the constructor, after all four exist.
        /// </summary>
        private FactoryView _factoryParameters;
        private DevConfigDisplay _configinfo;
        /// <summary>
        /// The config manager receives GetConfigList as a callback, so saved or applied
        /// configurations are built from whatever blocks _deviceblocks holds at that moment.
        /// </summary>
        private DeviceConfigData _configmanager;
        private UserManagementData _usermanager;
        /// <summary>
        /// Write-side command block. DeviceWork sends its field list at the start of every pass,
        /// before the bulk read.
        /// </summary>
        private DeviceCommands _devcommands;
        private SnmpCommunities _communitySettings;
        private DeviceNetworkSettings _networksettings;
        private DeviceSNMPSettings _snmpsettings;
        private GeneralProperties _genprops;
        private DeviceCapabilities _devcapabilities;
        private CenterProperties _centerprop;
        private CenterAlarms _centeralarm;
        private LSawModuleData _lmodule;
        private HSawModuleData _hmodule;
        /// <summary>
        /// Built from the center block's AutoSHDN field, so _centerprop has to exist before this
        /// block is created.
        /// </summary>
        private AutoShutdownOptions _autoMask;
        private FactoryData _factorysettings;
        private PowerManager _powerman;
        private ExternalAlarms _extAlarms;
        private DebugParameters _debugdata;
        //display value index for IP
        private CommandField _displayvalueindex;
        //tab selection
        private CommandField _tabselect;
        //factory fields
        private CommandField _factoryTabIndex;
        //visible when factory mode enabled
        private CommandField _accesslevel;
        //document mode
        private CommandField _documentMode;
        /// <summary>
        /// Shared channel used for reads and writes. It also supplies the connection parameters
        /// whose SNMPVERSION value is checked on every pass.
        /// </summary>
        private IConnection _actconnection;
        /// <summary>
        /// Stays null when the IP parameter does not parse, because IPAddress.TryParse writes null
        /// on failure. Every read and write passes this address.
        /// </summary>
        private IPAddress _acttargetip;

        //background worker for device cycle
        private BackgroundWorker _deviceworker;

        //action async mode
        private AutoResetEvent _waitfor;

        //failed cycles
        private int _failedcycles;


        /// <summary>
        /// Indicator fields for cycle timing. The worker writes only TTime: the measured pass
        /// duration in milliseconds, with alarm level 1 while a pass runs, 0 after a successful
        /// read and 2 otherwise.
        /// </summary>
        private CommandField _ctime;
        private CommandField _ttime;

        #endregion

        #region private field access
        //alarm window

        private CommandField _autoSHDNSettingsState;
        /// <summary>
        /// Per-screen state indicators. HandleBlockState sets their alarm flags and
        /// HandleDeviceCapabilities sets their visibility on each pass.
        /// </summary>
        private CommandField _snmpUserManagerState;
        private CommandField _devicemainstate;
        private CommandField _powermanagerstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;

        //subWIndow access
        SubWindow<NetworkSettingsWindow> _networkwin;
        /// <summary>
        /// Sub windows are created once. Windowreq reopens them and rebinds their DataContext each
        /// time it is called.
        /// </summary>
        SubWindow<W_SNMPSettings> _snmpsettingswin;
        #endregion

        /// <summary>
        /// Reads "IP" through the dictionary indexer, so a dictionary without that key throws
        /// KeyNotFoundException before anything is built. The order of steps matters: blocks come
        /// before the tuple list that reaches them through their properties, the document mode
        /// field comes before ProcessSwitches, and Start comes last so the worker only sees a fully
        /// built object.
        /// </summary>
        public CoreBRPL38(Dictionary<string,string> connectionparameters, IConnection actchannel)
        {
            #region default_init
            //default refresh
            _refreshmodeauto = true;
            _refreshnow = false;

            //empty blocklist
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();

            //save actconnection
            _actconnection = actchannel;

            //init the waithandler
            _waitfor = new AutoResetEvent(true);

            //save target ip
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            #endregion

            #region device_parameters

            //setup parameters
             _deviceparameters = new BRPL38Parameters();
            //paramblocks for monitor and stress tester
            _genprops = new GeneralProperties(connectionparameters,_deviceparameters);
            // Each block receives the same connection parameters and the shared BRPL38Parameters
            // object created just above.
            _centerprop = new CenterProperties(connectionparameters,_deviceparameters);
            _centeralarm = new CenterAlarms(connectionparameters,_deviceparameters);
            _devcapabilities = new DeviceCapabilities(connectionparameters,_deviceparameters);
            _lmodule = new LSawModuleData(connectionparameters,_deviceparameters);
            _hmodule = new HSawModuleData(connectionparameters,_deviceparameters);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
            _powerman = new PowerManager(connectionparameters, _deviceparameters);
            _networksettings = new DeviceNetworkSettings(connectionparameters,_deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters,_deviceparameters);
            // DeviceCommands receives the same literal user name that CheckFactoryMode tests
            // SNMPUSER against.
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters, "bhe");
            //only for settings
            _autoMask = new AutoShutdownOptions(connectionparameters,
                _deviceparameters, _centerprop.AutoSHDN);
            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _communitySettings = new SnmpCommunities(connectionparameters,_deviceparameters);
            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);
            // Debug data is placed in read group 2, which GetReadIDs requests only in factory
            // mode, so its values are polled only for that user. DebugData returns _debugdata,
            // which is assigned on the line above.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(2,DebugData));
            _stresser = new StressTest(_devcommands,_factorysettings);
            //handle the blocks for monitoring data in general
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CenterProp));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CenterAlarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, LModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, HModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CommunitySettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(3, PowerMan));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, NetworkSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, SNMPSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, ExtAlarms));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, AutoMask));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, DevCommands));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, DevCapabilities));

            //create devfac blocks
            if (CheckFactoryMode(connectionparameters))
            {
                // The factory block and its nine tables are listed only for the factory user, so
                // only then do GetConfigList and CHANGEDIPSLAY reach them. DeviceWork still syncs
                // them and calls SetField on their fields directly on every successful pass.
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownlinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.UplinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownlinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.UplinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownlinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.UplinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.UplinkGainCompTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownlinkGainCompTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownReflectedTable));
            }
            #endregion
            #region other_blocks
            //create user management
            _usermanager = new UserManagementData();
            #endregion

            #region ui_tehetsegek
            _ctime = new CommandField("Cycle Time");
            _ttime = new CommandField("Cycle Time");

            // Pure UI state fields. TabSelect.MomText holds the selected tab index as text;
            // DeviceWork reads it to pause auto refresh on the settings tab that is currently
            // shown.
            _tabselect = new CommandField("");
            _factoryTabIndex = new CommandField("");
            _accesslevel = new CommandField("");
            _displayvalueindex = new CommandField("");
            _documentMode = new CommandField("");
            #endregion
            #region ui_fieldaccess
            _networkwin = new SubWindow<NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<W_SNMPSettings>();
            #endregion

            // _configinfo is created first because its InfoChanged handler is passed to the config
            // manager.
            _configinfo = new DevConfigDisplay();
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);
            #region alarm_init
            _devicemainstate = new CommandField("");
            _powermanagerstate = new CommandField("");
            _networksettingsstate = new CommandField("");
            _snmpsettingsstate = new CommandField("");
            _snmpUserManagerState = new CommandField("");
            _autoSHDNSettingsState = new CommandField("");
            #endregion
            //check start parameters for
            //UI switches
            ProcessSwitches(connectionparameters);


            #region display_specific_parameters
            // Needs FactorySettings, CenterProp and both modules, all of which are assigned
            // earlier in the constructor.
            _factoryParameters = new FactoryView(FactorySettings, CenterProp, LModule, HModule);
            #endregion
            //start worker
            Start(connectionparameters);
        }

        /// <summary>
        /// Returns the list object itself, so anything a caller adds or removes changes what the
        /// worker reads and what configurations contain.
        /// </summary>
        public List<Tuple<int, DevParamBlock>> DeviceBlocks
        {
            get { return _deviceblocks; }
        }

        public FactoryView FactoryParameters => _factoryParameters;
        public DevConfigDisplay ConfigInfo => _configinfo;

        public DeviceConfigData ConfigManager => _configmanager;
        public UserManagementData UserManager => _usermanager;
        #region parameter_access

        public DeviceCommands DevCommands => _devcommands;

        public SnmpCommunities CommunitySettings => _communitySettings;

        public DeviceNetworkSettings NetworkSettings => _networksettings;

        public DeviceSNMPSettings SNMPSettings => _snmpsettings;

        public GeneralProperties GenProps => _genprops;
        public DeviceCapabilities DevCapabilities => _devcapabilities;
        public CenterProperties CenterProp => _centerprop;
        public CenterAlarms CenterAlarm => _centeralarm;
        public LSawModuleData LModule => _lmodule;
        public HSawModuleData HModule => _hmodule;
        public AutoShutdownOptions AutoMask => _autoMask;
        public FactoryData FactorySettings => _factorysettings;
        public PowerManager PowerMan => _powerman;
        public ExternalAlarms ExtAlarms => _extAlarms;
        public DebugParameters DebugData => _debugdata;
        #endregion
        #region command_fields_access
        public CommandField DisplayValueIndex => _displayvalueindex;
        public CommandField TabSelect => _tabselect;
        public CommandField FactoryTabIndex => _factoryTabIndex;
        public CommandField AccessLevel => _accesslevel;
        public CommandField DocumentMode => _documentMode;
        #endregion
        #region ui_rendering

        public IConnection ActConnection => _actconnection;

        private IPAddress ActTargetIP => _acttargetip;

        public CommandField CTime => _ctime;

        public CommandField TTime => _ttime;

        public CommandField AutoSHDNSettingsState => _autoSHDNSettingsState;

        public CommandField SnmpUserManagerState => _snmpUserManagerState;

        public CommandField DeviceMainState => _devicemainstate;

        public CommandField PowerManagerState => _powermanagerstate;

        public CommandField NetworkSettingsState => _networksettingsstate;

        public CommandField SNMPSettingsState => _snmpsettingsstate;

        public SubWindow<NetworkSettingsWindow> NetworkWin => _networkwin;
        public SubWindow<W_SNMPSettings> SNMPSettingsWin => _snmpsettingswin;
        #endregion

        #region startup_switches
        /// <summary>
        /// Hides the document mode control first, so it stays hidden for a null dictionary or when
        /// no key contains DOCUMENTMODE_SWITCH. Only keys are tested, never values; for example, a
        /// key "USER_SCREENSHOT_ON" also turns the control on.
        /// </summary>
        private void ProcessSwitches(Dictionary<string,string> connectionParameters)
        {
            //set hidden mode for the document mode switch
            DocumentMode.ControlVisible = Visibility.Collapsed;
            //process the connection parameters, if it is available
            if (connectionParameters != null)
            {
                foreach (var key in connectionParameters.Keys)
                {
                    //look for the document mode key
                    if (key.Contains(DOCUMENTMODE_SWITCH))
                    {
                        DocumentMode.ControlVisible = Visibility.Visible;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs on the worker thread after every pass, so field visibility and alarm support follow
        /// the latest capability values. Each IsFunctionAvailable id switches a group of fields on
        /// or off.
        /// </summary>
        private void HandleDeviceCapabilities()
        {
            // Capability 5 decides whether the IndepFreq command field is shown.
            var isIndepFreq = DevCapabilities.IsFunctionAvailable(5);
            DevCommands.IndepFreq.FieldObject.ControlVisible = isIndepFreq
                ? Visibility.Visible
                : Visibility.Collapsed;
            // Fixed at false, so the Freq fields of both modules are collapsed whatever the
            // capabilities report.
            var isIndepFreqSettings = false;

            LModule.Freq.FieldObject.ControlVisible = isIndepFreqSettings
                ? Visibility.Visible
                : Visibility.Collapsed;
            HModule.Freq.FieldObject.ControlVisible = isIndepFreqSettings
                ? Visibility.Visible
                : Visibility.Collapsed;

            var isMuteSupported = DevCapabilities.IsFunctionAvailable(AUTOMASKSCREEN);
            var isMuteSpeedSupported = DevCapabilities.IsFunctionAvailable(23);

            // Mute speed can show only when mute itself is supported. If capability 23 is present
            // but the mute capability is not, the speed field is still collapsed.
            if (false == isMuteSupported)
            {
                isMuteSpeedSupported = false;
            }


            LModule.MuteEn.FieldObject.ControlVisible = isMuteSupported
                ? Visibility.Visible
                : Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = isMuteSupported
                ? Visibility.Visible
                : Visibility.Collapsed;
            LModule.MuteState.FieldObject.ControlVisible = isMuteSupported
                ? Visibility.Visible
                : Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = isMuteSpeedSupported
                ? Visibility.Visible
                : Visibility.Collapsed;
            

            var isDry = DevCapabilities.IsFunctionAvailable(7);
            // Dry contact support is written into every alarm mask entry, and the dry polarity
            // field is shown only when it is present.
            CenterAlarm.AlarmMask.ForEach(x => x.DrySupported = isDry);
            CenterAlarm.CenterAlarmDryPolarity.FieldObject.ControlVisible =
                isDry ? Visibility.Visible : Visibility.Collapsed;

            var isAdapEn = DevCapabilities.IsFunctionAvailable(9);
            CenterProp.AdapEn.FieldObject.ControlVisible = isAdapEn
                ? Visibility.Visible
                : Visibility.Collapsed;
            CenterProp.AdapLevel.FieldObject.ControlVisible = isAdapEn
                ? Visibility.Visible
                : Visibility.Collapsed;

            var isTamper = DevCapabilities.IsFunctionAvailable(6);
            CenterProp.Tamper.FieldObject.ControlVisible = isTamper
                ? Visibility.Visible
                : Visibility.Collapsed;
            
            var isPowerManager = DevCapabilities.IsFunctionAvailable(20);
            PowerManagerState.ControlVisible =
                isPowerManager ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.PowerManagerState.FieldObject.ControlVisible =
                isPowerManager ? Visibility.Visible : Visibility.Collapsed;


            // Alarm entries 28 and 29 are marked supported only when the power manager is present;
            // entries with other indices keep their current flag.
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 29 || x.AlarmIndex == 28).ToList().ForEach(x=>x.IsSupported = isPowerManager);

            var isFan = DevCapabilities.IsFunctionAvailable(2);
            CenterProp.FanState.FieldObject.ControlVisible = isFan
                ? Visibility.Visible
                : Visibility.Collapsed;
            // Alarm entry 7 follows the fan capability, like the fan state field above it.
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 7).ToList().ForEach(x => x.IsSupported = isFan);

            var isAutoShdn = DevCapabilities.IsFunctionAvailable(25);
            CenterProp.AutoSHDN.FieldObject.ControlVisible = isAutoShdn
                ? Visibility.Visible
                : Visibility.Collapsed;
            CenterProp.AutoSHDNState.FieldObject.ControlVisible = isAutoShdn
                ? Visibility.Visible
                : Visibility.Collapsed;
            AutoSHDNSettingsState.ControlVisible = isAutoShdn
                ? Visibility.Visible
                : Visibility.Collapsed;

            var isRedundantPowerSupply = DevCapabilities.IsFunctionAvailable(22);
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 31).ToList().ForEach(y=>y.IsSupported = isRedundantPowerSupply);
            // With a redundant supply, alarm 5 and the A voltage field get supply-A names and the
            // B voltage and center voltage fields appear. Without it, the single-supply names are
            // used and both extra fields are collapsed.
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 5).ToList()
                .ForEach(y => y.AlarmName = isRedundantPowerSupply
                    ? "Supply Voltage(A)"
                    : "Center Supply Voltage");
            CenterProp.SupplyVoltageB.FieldObject.ControlVisible = isRedundantPowerSupply
                ? Visibility.Visible
                : Visibility.Collapsed;
            CenterProp.CenterVoltage.FieldObject.ControlVisible = isRedundantPowerSupply
                ? Visibility.Visible
                : Visibility.Collapsed;
            CenterProp.SupplyVoltageA.FieldObject.DisplayName = isRedundantPowerSupply
                ? "Supply Voltage A"
                : "Center Voltage";

            //check the protocol version
            var isV3 = false;
            // The SNMP user manager tab appears only when SNMPVERSION parses to 5, which this
            // class treats as v3 throughout. A missing or non-numeric value leaves the tab hidden.
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                var snmpver = -1;
                int.TryParse(
                    _actconnection.GetConnectionParameters()[
                        "SNMPVERSION"],
                    out snmpver);
                if (snmpver == 5)
                    isV3 = true;
            }

            SnmpUserManagerState.ControlVisible = isV3 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Sets _factorymode as a side effect, and GetReadIDs, the worker loop and document naming
        /// all read that flag. The test is an exact, case-sensitive comparison of SNMPUSER with the
        /// literal name; a null dictionary or a missing key means user mode.
        /// </summary>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            if (connectionparameters != null && connectionparameters.ContainsKey("SNMPUSER") && 
                connectionparameters["SNMPUSER"] == "bhe")
            {
                _factorymode = true;
                return true;
            }
            else
            {
                _factorymode = false;
                return false;
            }
          
        }

        private void HandleUserPriv()
        {
            if (GenProps?.ActUserPrivilege != null)
            {
                string userstring = GenProps.ActUserPrivilege.FieldObject.MomText;
                int enumval = 0;

                if (int.TryParse(userstring, out enumval))
                {
                    switch (enumval)
                    {
                        case 0:
                        {
                            break;
                        }
                        case 1:
                        {
                            break;
                        }
                        case 2:
                        {
                            break;
                        }
                        case 3:
                        {
                            break;
                        }
                        case 4:
                        {
                            break;
                        }
                    }
                }
            }
        }

        #region command_parse
        /// <summary>
        /// Used to open subwindows
        /// </summary>
        public void Windowreq(WindowCodes window)
        {
            // Opens the window at a fixed 10,10 offset and then binds the matching settings block
            // as its DataContext. Any other code does nothing.
            switch (window)
            {
                case WindowCodes.NETWORKSETTINGS:
                {
                    _networkwin.StartNormal(new Point(10, 10));
                    _networkwin.ActWindow.DataContext = NetworkSettings;
                    break;
                }
                case WindowCodes.SNMPSETTINGS:
                {
                        _snmpsettingswin.StartNormal(new Point(10, 10));
                    _snmpsettingswin.ActWindow.DataContext = SNMPSettings;
                    break;
                }
                default:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Parse the display command codes
        /// </summary>
        /// <param name="command">the command thytpe</param>
        /// <param name="commandvalue1">the value for the given command 1</param>
        /// <param name="commandvalue2">second value</param>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
            // Returns true for the flag and user management commands and for a successful save.
            // Returns false for load, apply, display and refresh commands and for any code it does
            // not handle. Flag commands only mark work, so their effect appears on the worker's
            // next pass.
            switch (command)
            {
                case CommandCode.FACTORYFIRST:
                {
                        _doFactoryFirstTime = true;
                        return true;
                }
                case CommandCode.MAKEDOCUMENT:
                {
                    _makeDocument = true;
                    return true;
                }
                case CommandCode.RECOVERPW:
                {
                    //recover mode
                    _dorecovery = true;
                    return true;
                }
                // User actions are queued with the target address and the current connection
                // parameters. UserManager.ExecuteAction runs them inside DeviceWork, and only on
                // v3 connections.
                case CommandCode.V3USER_REFRESH:
                {
                    //request the data from lower level source
                    _usermanager.Addaction(UserManagementData.ActionID.REFRESH,ActTargetIP, ActConnection.GetConnectionParameters() );
                    return true;
                }
                case CommandCode.V3USER_CLONE:
                {
                    _usermanager.Addaction(UserManagementData.ActionID.CLONEUSER,
                        ActTargetIP, ActConnection.GetConnectionParameters(),
                        commandvalue1);
                    return true;
                }
                case CommandCode.V3USER_DELETE:
                {
                    _usermanager.Addaction(UserManagementData.ActionID.DELETEUSER,
                        ActTargetIP, _actconnection.GetConnectionParameters());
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
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY,ActTargetIP, 
                        ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;
                }
                case CommandCode.V3USER_CHANGEPRIVPW:
                {
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY, ActTargetIP, ActConnection.GetConnectionParameters(),
                        commandvalue1, commandvalue2);
                    return true;
                }
                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                {
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, ActTargetIP,ActConnection.GetConnectionParameters(),commandvalue1,commandvalue2);
                    return true;
                }
                case CommandCode.SAVEACTCONFIG:
                {
                    // The suggested file name joins device type, serial number, "config" or
                    // "report", and the current date as year_month_day. commandvalue2 must be
                    // "true" or "false" (case-insensitive), because bool.Parse throws on anything
                    // else, including the default empty string.
                    return _configmanager.SaveFile(commandvalue1, commandvalue2,
                        string.Format("{0}_{1}_{2}_{3}", GenProps.DeviceType.FieldObject.MomText,
                            GenProps.SerialNumber.FieldObject.MomText, bool.Parse(commandvalue2)? "config":"report"
                            , DateTime.Now.ToString("yyyy_MM_dd")));
                }
                case CommandCode.LOADCONFIG:
                {
                    // Load and apply are only queued here. ConfigManager.ExecuteAction runs them
                    // during the next successful pass.
                    _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    return false;
                }
                case CommandCode.APPLYCONFIG:
                {
                    _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE,_configmanager.UserParameters,ActConnection);
                    return false;
                }
                case CommandCode.CHANGEDIPSLAY:
                {
                    // A non-numeric commandvalue1 leaves every block untouched. With "2", every
                    // block in _deviceblocks gets index 2 and DisplayValueIndex shows "2"; factory
                    // blocks in user mode are not in the list and are not changed.
                    var indx = 0;
                    if (int.TryParse(commandvalue1, out indx))
                    {
                        //assign to the display indexed parameters
                        foreach (var dd in _deviceblocks)
                            dd.Item2.ChangeDisplayIndex(indx);

                        //update the ip value
                        //use the direct access that will send the change to the devicehint
                        DisplayValueIndex.SetMomValue(indx.ToString());
                    }

                    return false;
                }
                case CommandCode.CHANGEREFRESHMODE:
                {
                    // bool.TryParse sets val to false when parsing fails, which overwrites the
                    // true default, so an empty or invalid value turns auto refresh off.
                    var val = true;

                    bool.TryParse(commandvalue1, out val);
                    _refreshmodeauto = val;
                    return false;
                }
                case CommandCode.REFRESHNOW:
                {
                    // One-shot request: the worker copies and clears it on its next pass, forcing
                    // one full refresh.
                    _refreshnow = true;
                    return false;
                }
            }

            return false;
        }
        #endregion

        #region worker_methods

        /// <summary>
        /// Give back the state of the core
        /// </summary>
        public PluginState GetCoreState()
        {
            // Reports RUNNING while at most _faillimit (3) consecutive reads have failed, so the
            // fourth failure in a row gives ERROR. A worker exception sets the count to 6, which
            // stays ERROR until StopWorker resets the count.
            if(_failedcycles <= _faillimit)
                return PluginState.RUNNING;
            else
                return PluginState.ERROR;
        }

        /// <summary>
        /// startparameters is not read. Calling Start again stops the current worker and starts a
        /// new one, which repeats the first-cycle handling.
        /// </summary>
        public bool Start(Dictionary<string, string> startparameters)
        {
           return StartWorker();
        }

        public bool Stop()
        {
            return StopWorker();
        }

        /// <summary>
        /// Stops any earlier worker first, then rearms the first-cycle handling and runs
        /// DeviceCycle through a BackgroundWorker, which uses a thread pool thread.
        /// </summary>
        private bool StartWorker()
        {
            //kill ongoings
            StopWorker();

            _firstcycle = true;

            //create and start the worker
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();
            return false;
        }


        /// <summary>
        /// Fires only when DeviceCycle exits. An exception escaping the loop pushes the failure
        /// count past the limit, so GetCoreState reports ERROR.
        /// </summary>
        private void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Error!=null)
                _failedcycles =_faillimit*2;
        }

        /// <summary>
        /// CancelAsync only requests cancellation, so the old loop finishes its current pass before
        /// it sees CancellationPending. Resetting _failedcycles makes GetCoreState report RUNNING
        /// again.
        /// </summary>
        private bool StopWorker()
        {
            if (_deviceworker != null)
                _deviceworker.CancelAsync();
            _deviceworker = null;

            //reset failedcycles
            _failedcycles = 0;
            return true;
        }

        /// <summary>
        /// Worker method, read from the device
        /// </summary>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            // Loops until cancellation is requested. _waitfor is created signalled and is never
            // set again in this class, so the first wait returns at once and each later wait runs
            // the full 800 ms. The gap between reads is therefore 800 ms plus the pass's own work.
            while (!(sender as BackgroundWorker).CancellationPending)
            {
                //tick every 800 ms cycle, than check for read requests
                _waitfor.WaitOne(800);

                // Flags are copied once per pass, so DeviceWork sees one refresh mode even if
                // ParseCommand changes it meanwhile. _refreshnow is cleared right away, so one
                // request forces exactly one refreshing pass.
                var refreshnow = false;
                var refreshmodeauto = _refreshmodeauto;
                //if refresh request
                if (_refreshnow)
                {
                    refreshnow = true;
                    //reset
                    _refreshnow = false;
                }

                //benchmark
                var sw = new Stopwatch();
                // Level 1 marks a pass in progress. It ends as 0 after a successful read, or 2
                // when the read failed or there is no connection.
                TTime.SetAlarmLevel(1);
                sw.Start();
                if (DeviceWork(refreshmodeauto, refreshnow))
                {
                    TTime.SetAlarmLevel(0);
                }
                else
                {
                    TTime.SetAlarmLevel(2);
                }


                sw.Stop();
                TTime.SetMomValue(sw.ElapsedMilliseconds.ToString());
                
                
                //handle registed readblocks
                HandleBlockState();
                // Both run after every pass, successful or not, so indicators and visibility
                // reflect whatever values the blocks last held.
                HandleDeviceCapabilities();

                // First pass only: auto refresh is switched off after the initial full read, and
                // on v3 connections the user list is requested. If a non-factory v3 device still
                // reports first-time setup "0", the list is requested again, the user management
                // tab is selected and a modal message box is shown from this worker thread, which
                // pauses polling until it is closed.
                if (_firstcycle)
                {
                    _firstcycle = false;
                    //turn off auto refresh if on
                    _refreshmodeauto = false;

                    var isV3 = false;
                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        var snmpver = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"],out snmpver);
                        if (snmpver == 5)
                            isV3 = true;
                    }

                    if(isV3)
                        ParseCommand(CommandCode.V3USER_REFRESH); 

                    if (GenProps.FirstTimeSetup.FieldObject.MomText == "0" && _factorymode == false)
                    {
                        if(_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                        {
                            var snmpver = -1;
                            int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"],out snmpver);
                            if (snmpver == 5)
                            {
                                ParseCommand(CommandCode.V3USER_REFRESH);
                                TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
                                MessageBox.Show("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ","First Time Setup");
                            }
                        }
                    }
                }

                if (_makeDocument)
                {
                    // Document creation runs inline and includes at least seven one-second sleeps,
                    // so no device reads happen until it finishes.
                    CreateDocument(); _makeDocument = false;
                }

                if (_doFactoryFirstTime)
                {
                    // Runs the factory first-time setup with fixed user and key strings, once per
                    // FACTORYFIRST request.
                    UserManager.DoFactoryFirstTimeSetup("tms-user",
                        "<FACTORY_AUTH_KEY>",
                        "<FACTORY_PRIV_KEY>", ActConnection.GetConnectionParameters(),
                        ActTargetIP);
                    _doFactoryFirstTime = false;
                }

                // Written on every pass. In factory mode the factory entry in the shared
                // parameters object holds the literal user name; otherwise it holds an empty
                // string.
                AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
                _deviceparameters.SetValue("factory", "", "", _factorymode ? "bhe" : "");

                if (_dorecovery)
                {
                    _dorecovery = false;
                }
            }
        }

        /// <summary>
        /// DeviceMainState combines the four monitoring blocks: IsAlarm is 1 if any of them has a
        /// block error, and IsLatchAlarm is 1 if any has a parameter mismatch. Network and SNMP
        /// settings only report mismatches, so only their latch flag is written here.
        /// </summary>
        private void HandleBlockState()
        {
            //handle the block indicators
            var isblockerr = false;
            var isparammissmatch = false;
            isblockerr = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError()
                         || GenProps.IsBlockError();
            isparammissmatch = LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch()
                               || GenProps.IsParameterMismatch();

            DeviceMainState.IsAlarm = isblockerr ? 1 : 0;
            DeviceMainState.IsLatchAlarm = isparammissmatch ? 1 : 0;

            isblockerr = PowerMan.IsBlockError();
            isparammissmatch = PowerMan.IsParameterMismatch();
            
            PowerManagerState.IsAlarm = isblockerr ? 1 : 0;
            PowerManagerState.IsLatchAlarm = isparammissmatch ? 1 : 0;

            isparammissmatch = NetworkSettings.IsParameterMismatch();
            NetworkSettingsState.IsLatchAlarm = isparammissmatch ? 1 : 0;

            isparammissmatch = SNMPSettings.IsParameterMismatch();
            SNMPSettingsState.IsLatchAlarm = isparammissmatch ? 1 : 0;

        }

        /// <summary>
        /// Create a readable list of the given datablocks by id
        /// </summary>
        private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            // Walks the ids in the order given and the blocks in list order, so the result is
            // grouped by id. For example, ids [1, 3] return all group 1 fields in registration
            // order and then the power manager fields. Null inputs give an empty list, and an id
            // with no blocks adds nothing.
            var returnvalue = new List<object>();

            if (devfields != null && actids != null)
            {
                foreach (var sa in actids)
                {
                    foreach (var x in devfields)
                    {
                        if (x.Item1 == sa)
                            returnvalue.AddRange(x.Item2.GetSNMPFields());
                    }
                }
            }

            return returnvalue;
        }


        /// <summary>
        /// Callback for DeviceConfigData that collects each block's config fields. If any block
        /// throws, the whole result is null rather than partial; the message box appears only when
        /// a debugger is attached.
        /// </summary>
        private List<object> GetConfigList(bool bheuser=false,bool onlyconfig = false)
        {
            var datablocks = _deviceblocks;
            var cl = new List<object>();

            if (datablocks != null)
            {
                foreach (var block in datablocks)
                {
                    if (block != null)
                    {
                        try
                        {
                            cl.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            if (Debugger.IsAttached)
                            {
                                MessageBox.Show(string.Format("GetConfig Error! {0}", block.Item2?.ToString()));
                            }
                            return null;
                        }
                    }
                }
            }
            return cl;
        }


        /// <summary>
        /// Get relevant readids from device capabilities
        /// </summary>
        private List<int> GetReadIDs()
        {
            //commonfields
            var readids = new List<int>();
            // Example: a user-mode connection to a device that reports capability 20 reads [1, 3],
            // and factory mode gives [1, 2, 3]. Capabilities come from earlier passes, so on the
            // first pass group 3 depends on what DevCapabilities held before this read.
            readids.Add(1);

            //indep fac
            if (_factorymode)
            {
                readids.Add(2);
            }

            if (DevCapabilities.IsFunctionAvailable(20))
            {
                readids.Add(3);
            }

            return readids;
        }

        /// <summary>
        /// Handle Device Cycle work
        /// </summary>
        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            // With no connection, returns false without touching _failedcycles. Otherwise it
            // writes pending commands and bulk-reads the selected groups. On success it syncs each
            // block, calls SetField on it and resets the failure count to 0; a failed read adds
            // one to the count.
            if (_actconnection != null)
            {
                //set mode fields
                //standard set

                SetFields(DevCommands.FieldList, ActTargetIP);
                //read the required parameters

                List<object> fieldstoread;
                var readandforget = GetFieldList(_deviceblocks, GetReadIDs());

                // Without capability 20, the read list keeps only SNMPField items whose
                // description does not mention Power Manager.
                if(!DevCapabilities.IsFunctionAvailable(20))
                {
                    //remove the power mgr parameters
                    readandforget =  readandforget.Where(x => (x is SNMPField && false ==
                                                               (x as SNMPField).FieldDescription?.Contains(
                                                                   "Power Manager"))).ToList();
                }

                if (_actconnection.Read(readandforget, out fieldstoread, ActTargetIP))
                {
                    // Blocks are synced in dependency order: CenterAlarm before every block that
                    // calls GetAlarmStateList, and CenterProp before the modules that take its
                    // adaptive gain state.
                    CommunitySettings.SyncData(refreshmodeauto , refreshnow);
                    SetFields(CommunitySettings.FieldList, ActTargetIP);


                    DebugData.SyncData(refreshmodeauto, refreshnow);
                    SetFields(DebugData.FieldList, ActTargetIP);

                    DevCapabilities.SyncData(refreshmodeauto, refreshnow);
                    CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                    SetFields(CenterAlarm.FieldList, ActTargetIP);
                    //genprops
                    GenProps.SyncData(refreshmodeauto, refreshnow);
                    SetFields(GenProps.FieldList, ActTargetIP);

                    //centerprops
                    CenterProp.SyncData(refreshmodeauto, refreshnow);
                    CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(CenterProp.FieldList, ActTargetIP);


                    AutoMask.SyncData(refreshmodeauto, refreshnow);
                    AutoMask.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(AutoMask.FieldList, ActTargetIP);

                    //LSaw
                    if (LModule.ISModuleDisabled() == false)
                    {
                        LModule.SyncData(refreshmodeauto, refreshnow);
                        LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        SetFields(LModule.FieldList, ActTargetIP);
                        LModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
                    }

                    //HSaw
                    if (HModule.ISModuleDisabled() == false)
                    {
                        HModule.SyncData(refreshmodeauto, refreshnow);
                        HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        SetFields(HModule.FieldList, ActTargetIP);
                        HModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
                    }

                    PowerMan.SyncData(refreshmodeauto, refreshnow);
                    PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(PowerMan.FieldList, ActTargetIP);

                    // While the external alarm, network, SNMP or factory tab is shown, that block
                    // gets auto refresh off, so it is not refreshed automatically while the user
                    // works on it. A REFRESHNOW request still reaches it through refreshnow.
                    var isextalarms = _tabselect.MomText == EXTALARMSCREEN.ToString();
                    ExtAlarms.SyncData(refreshmodeauto && !isextalarms, refreshnow);
                    ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(ExtAlarms.FieldList, ActTargetIP);

                    var isnetsettings = _tabselect.MomText == NETWORKSCREEN.ToString();
                    NetworkSettings.SyncData(refreshmodeauto & !isnetsettings, refreshnow);
                    SetFields(NetworkSettings.FieldList, ActTargetIP);

                    var issnmpsettings = _tabselect.MomText == SNMPSCREEN.ToString();
                    SNMPSettings.SyncData(refreshmodeauto && !issnmpsettings, refreshnow);
                    SetFields(SNMPSettings.FieldList, ActTargetIP);

                    var isfactoryactive = _tabselect.MomText == FACTORYSCREEN.ToString();
                    //parsing the FeatList need fields from the factory blocks, so its must parsed after all
                    FactorySettings.SyncData(refreshmodeauto && !isfactoryactive, refreshnow);
                    // The factory tables keep auto refresh even while the factory tab is open;
                    // only the main factory block pauses. They are synced after the main block, as
                    // the comment above requires.
                    FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);
              
                    FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);
             
                    FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);
              
                    FactorySettings.UplinkGainCompTable.SyncData(refreshmodeauto, refreshnow);
                    FactorySettings.DownlinkGainCompTable.SyncData(refreshmodeauto, refreshnow);

                    FactorySettings.DownReflectedTable.SyncData(refreshmodeauto, refreshnow);
                    //start the fields indicators
                    SetFields(FactorySettings.FieldList, ActTargetIP);
                    SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);
                  
                    SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);
                 
                    SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);
                  
                    SetFields(FactorySettings.UplinkGainCompTable.FieldList, ActTargetIP);
                    SetFields(FactorySettings.DownlinkGainCompTable.FieldList, ActTargetIP);
                    //downreflected
                    SetFields(FactorySettings.DownReflectedTable.FieldList, ActTargetIP);

                    //writeonly fields
                    DevCommands.SyncData(refreshmodeauto, refreshnow);

                    //UI post-processing
                    //alarm mask with popup opportunities
                    CenterAlarm.RefreshAlarmMask(TabSelect.MomText != ALARMSCREEN.ToString() | refreshnow);
                    // The alarm mask and auto mask views refresh when their tab is not shown or a
                    // manual refresh was requested. The non-short-circuit | gives the same result
                    // as || for these booleans.
                    AutoMask.RefreshAutoMask(TabSelect.MomText != AUTOMASKSCREEN.ToString() | refreshnow);

                    //set refresh value, because its window is not visible too
                    if (TabSelect.MomText != FACTORYSCREEN.ToString())
                    {
                        // FEAT is refreshed only while the factory tab is not shown.
                        FactorySettings.RefreshFEAT();
                    }

                    //do post processing
                    //auto level compensations parsed after all data acquired
                    FactorySettings.DoAutoCompensate(_actconnection.GetConnectionParameters());
                    
                    //handle config manager
                    ConfigManager.ExecuteAction();

                    //handle user manager
                    if(ActConnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        // User actions run, and user names reach the five SNMP settings rows, only
                        // when SNMPVERSION parses to 5. On other versions, ExecuteAction is not
                        // called.
                        var snmpver = 0;
                        if (int.TryParse(ActConnection.GetConnectionParameters()["SNMPVERSION"],out snmpver))
                        {
                            if (snmpver == 5)
                            {
                                //do user manager

                                UserManager.ExecuteAction();
                                var usernames = UserManager.V3UserNames;
                                if (usernames != null)
                                {
                                    SNMPSettings.Row1.RefreshUserNames(usernames);
                                    SNMPSettings.Row2.RefreshUserNames(usernames);
                                    SNMPSettings.Row3.RefreshUserNames(usernames);
                                    SNMPSettings.Row4.RefreshUserNames(usernames);
                                    SNMPSettings.Row5.RefreshUserNames(usernames);
                                }
                            }
                        }

                    }

                    // Any successful read ends the failure streak, so GetCoreState returns to
                    // RUNNING.
                    _failedcycles = 0;
                    return true;

                }
                else
                {
                    _failedcycles += 1;
                }
            }

            return false;
        }

        /// <summary>
        /// Gives back the number of successfully read fields
        /// </summary>
        private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
        {
            // Counts the fields whose ReadField call reports success; a null list gives 0.
            var paramindex = 0;

            if (fieldstoread != null)
            {
                foreach (var field in fieldstoread)
                {
                    if (field.ReadField(actip))
                    {
                        paramindex += 1;
                    }
                }
            }

            return paramindex;
        }

        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            // Calls SetField on each field with the target address and returns how many report
            // success; a null list gives 0.
            var paramindex = 0;

            if (fieldstoset != null)
            {
                foreach (var field in fieldstoset)
                {
                    if (field.SetField(actip))
                    {
                        paramindex += 1;
                    }
                }
            }

            return paramindex;
        }

        #endregion
        #region screen_capture
        /// <summary>
        /// The file name is the device type followed by the serial number with no separator, or
        /// empty when GenProps is null. The message from CreateScreenShot is discarded.
        /// </summary>
        public void Capture_Click(Window act)
        {
            string filename = "";
            if (GenProps != null)
            {
                filename = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
            }

            string msg;
            CommonHelpers.HelperClass.CreateScreenShot(act,out msg,filename);

        }

        #endregion

        #region document_creation

        /// <summary>
        /// Runs on the worker thread. It builds the document name and shows a wait window through
        /// the dispatcher. It then switches tabs and display indices, sleeping one second after
        /// each switch before a dispatcher call captures the main window. The captures are combined
        /// into one document in the current directory and then deleted.
        /// </summary>
        private void CreateDocument()
        {
            var devtype = GenProps.DeviceType.FieldObject.MomText;
            var snitm = 0;
            var snstr = GenProps.SerialNumber.FieldObject.MomText;

            // A numeric serial is normalised through int, so "00123" becomes "123"; a non-numeric
            // serial is used as read.
            if (int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out snitm))
                snstr = snitm.ToString();

            var now = DateTime.Now;
            var ts = now.ToString("yyyy-MM-dd_HH-mm-ss");
            var docName = String.Format("{0}_SN{1}_screenshots_{2}_{3}", devtype, snstr,_factorymode? "factory":"user", ts);



            Window waitwindow = null;
            //wait info
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The wait window is sized and placed to match the main window. If creating it
                // fails, the error is shown and capturing continues without it.
                try
                {
                    waitwindow = new Window();
                    var stp = new StackPanel();
                    stp.HorizontalAlignment = HorizontalAlignment.Center;
                    stp.VerticalAlignment = VerticalAlignment.Center;
                    var content = new Label();
                    content.HorizontalAlignment = HorizontalAlignment.Center;
                    content.VerticalAlignment = VerticalAlignment.Center;
                    content.Content = "Please Wait!";
                    content.FontSize = 50;
                    stp.Children.Add(content);

                    var content2 = new Label();
                    content2.HorizontalAlignment = HorizontalAlignment.Center;
                    content2.VerticalAlignment = VerticalAlignment.Center;
                    content2.Content = String.Format("Document {0} being created.",docName);
                    stp.Children.Add(content2);
                    waitwindow.Content = stp;
                    waitwindow.Height = Application.Current.MainWindow.Height;
                    waitwindow.Width = Application.Current.MainWindow.Width;
                    waitwindow.HorizontalAlignment = HorizontalAlignment.Center;
                    waitwindow.VerticalAlignment = VerticalAlignment.Center;
                    waitwindow.Left = Application.Current.MainWindow.Left;
                    waitwindow.Top = Application.Current.MainWindow.Top;
                    waitwindow.Show();
                }
                catch (Exception e)
                {
                    waitwindow = null;
                    MessageBox.Show(e.Message);
                }
            }));

            //create the screenshots
            //to file
            var fileNames = new List<string>();
            // The device screen is captured three times, at display indices 0, 1 and 2, through
            // CHANGEDIPSLAY. Index 2 and the last selected tab stay set after the document is
            // finished.
            TabSelect.MomText = DEVICESCREEN.ToString();
            ParseCommand(CommandCode.CHANGEDIPSLAY,"0","");
            // Each sleep gives the bindings time to show the new tab or index before the capture
            // runs on the UI thread.
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    try
                    {
                        // Capture exceptions are swallowed, so a failed screen just adds no file
                        // to the list.
                        RefreshScreenShots(fileNames);
                    }
                    catch (Exception e)
                    {
                    }
                }));

            ParseCommand(CommandCode.CHANGEDIPSLAY,"1","");
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    try
                    {
                        RefreshScreenShots(fileNames);
                    }
                    catch (Exception e)
                    {
                    }
                }));
            ParseCommand(CommandCode.CHANGEDIPSLAY,"2","");
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    try
                    {
                        RefreshScreenShots(fileNames);
                    }
                    catch (Exception e)
                    {
                    }
                }));

            //power manager
            if (DevCapabilities.IsFunctionAvailable(20))
            {
                // Optional screens use the same capability ids as elsewhere: 20 for power manager,
                // 3 for external alarms and 25 for auto mask. For example, a user-mode device with
                // all three gives 10 captures and about 10 seconds of sleeps.
                TabSelect.MomText = POWERMANAGERSCREEN.ToString();
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        try
                        {
                            RefreshScreenShots(fileNames);
                        }
                        catch (Exception e)
                        {
                        }
                    }));
            }
            //external alarms
            if (DevCapabilities.IsFunctionAvailable(3))
            {
                TabSelect.MomText = EXTALARMSCREEN.ToString();
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        try
                        {
                            RefreshScreenShots(fileNames);
                        }
                        catch (Exception e)
                        {
                        }
                    }));
            }
            //auto mask
            if (DevCapabilities.IsFunctionAvailable(25))
            {
                TabSelect.MomText = AUTOMASKSCREEN.ToString();
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        try
                        {
                            RefreshScreenShots(fileNames);
                        }
                        catch (Exception e)
                        {
                        }
                    }));
            }

            // The alarm, network, SNMP and user management screens are captured on every device.
            TabSelect.MomText = ALARMSCREEN.ToString();
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    try
                    {
                        RefreshScreenShots(fileNames);
                    }
                    catch (Exception e)
                    {
                    }
                }));
            TabSelect.MomText = NETWORKSCREEN.ToString();
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    try
                    {
                        RefreshScreenShots(fileNames);
                    }
                    catch (Exception e)
                    {
                    }
                }));
            TabSelect.MomText = SNMPSCREEN.ToString();
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    try
                    {
                        RefreshScreenShots(fileNames);
                    }
                    catch (Exception e)
                    {
                    }
                }));
            TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    try
                    {
                        RefreshScreenShots(fileNames);
                    }
                    catch (Exception e)
                    {
                    }
                }));

           

            if (_factorymode)
            {
                // Factory mode adds two captures of the factory tab, one for sub tab 0 and one for
                // sub tab 1.
                TabSelect.MomText = FACTORYSCREEN.ToString();
                FactoryTabIndex.MomText = "0";
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        try
                        {
                            RefreshScreenShots(fileNames);
                        }
                        catch (Exception e)
                        {
                        }
                    }));
                FactoryTabIndex.MomText = "1";
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        try
                        {
                            RefreshScreenShots(fileNames);
                        }
                        catch (Exception e)
                        {
                        }
                    }));
            }

            //hide the waitwindow
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Also safe when the wait window was never created: waitwindow is null then
                    // and the ?. call does nothing.
                    waitwindow?.Hide();
                    waitwindow = null;
                }
                catch (Exception e)
                {
                }
            }));

            // Files go in the order they were captured. An exception from document creation or
            // File.Delete escapes DeviceCycle, which ends the worker and makes GetCoreState report
            // ERROR.
            CommonHelpers.HelperClass.CreateDocument(Directory.GetCurrentDirectory(),docName,fileNames,null);
            
            //delete the generated screenshot files
            foreach (var file in fileNames)
            {
                File.Delete(file);
            }
        }

        #endregion


        #region help_handle

        /// <summary>
        /// Looks up the manual by device type on a thread pool thread. Any exception, including one
        /// caused by a null GenProps, is returned as (false, message) instead of being thrown.
        /// </summary>
        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            var retval = Tuple.Create(false, string.Empty);
            try
            {
                retval = await Task.Run(() => CommonHelpers.HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
            }
            catch (Exception ex)
            {
                retval = Tuple.Create<bool, string>(false, ex.Message);
            }
            return retval;
        }
        #endregion
        #region helperFunctions

        /// <summary>
        /// Captures the whole main window with an empty name hint and appends the file name that
        /// CreateScreenShot returns. It touches the main window, so CreateDocument calls it through
        /// the dispatcher.
        /// </summary>
        internal static void RefreshScreenShots(List<string> screens)
        {
            string screenFile;
            CommonHelpers.HelperClass.CreateScreenShot(Application.Current.MainWindow, out screenFile, "");
            screens.Add(screenFile);
        }
        #endregion
    }

}
