/*
 * Connects one device to its screens and keeps them in step. The constructor builds parameter
 * blocks on one shared parameter store and registers each block with a group number. It then
 * starts a background worker whose loop reads the selected groups over the connection, syncs every
 * block, writes pending values back, and updates the state fields bound to the UI. ParseCommand is
 * the entry point from the UI: most commands only set a flag or queue an action, and the worker
 * loop acts on it during a later pass on its own thread. GetCoreState turns the worker's count of
 * consecutive failed reads into a running or error state.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using DEVICE_BRTS28.BRTS28.ConfigManagement;
using DEVICE_BRTS28.UserControls;
using DEVICE_BRTS28.ViewModels;
using CommonDeviceModules.UserControls;
using CommonDeviceModules.UserManagement;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTS28
{
    /// <summary>
    /// Holds all device blocks, UI command fields and the worker for a single target address. The
    /// fields below are shared between the UI thread, which calls ParseCommand and the properties,
    /// and the worker thread, which runs DeviceCycle.
    /// </summary>
    public class CoreBRTS28
    {
        /// <summary>
        /// ProcessSwitches makes DocumentMode visible when any connection parameter key contains
        /// this text.
        /// </summary>
        private const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";
        /// <summary>
        /// Screen indexes are compared as decimal text with TabSelect.MomText. DeviceWork uses them
        /// to pause interval reading of the selected screen, and CreateDocument and first-time
        /// setup write them into TabSelect to switch screens.
        /// </summary>
        private const int DEVICESCREEN = 0;
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int NETWORKSCREEN = 3;
        private const int SNMPSCREEN = 4;
        private const int USERMANAGEMENTSCREEN = 5;
        private const int CONFIGMANAGEMENTSCREEN = 6;
        private const int FACTORYSCREEN = 7;
        private const int SECURITYSCREEN = 8;
        /// <summary>
        /// Compared with the integer parsed from the "SNMPVERSION" connection parameter. Only an
        /// exact match takes the V3 user-management paths; any other number, or unparsable text
        /// (which TryParse turns into 0), takes the non-V3 paths.
        /// </summary>
        private const int SNMPVERSION_V3 = 5;

        #region private valiables
        /// <summary>
        /// Starts true so the first pass uses automatic refresh. The first cycle then switches it
        /// off, and after that only CHANGEREFRESHMODE changes it. DeviceCycle copies it once at the
        /// start of each pass.
        /// </summary>
        private bool _refreshmodeauto = true;
        /// <summary>
        /// One-shot request set by REFRESHNOW. DeviceCycle clears it at the start of the next pass
        /// and hands that pass a forced refresh.
        /// </summary>
        private bool _refreshnow = false;
        /// <summary>
        /// Set only by CheckFactoryMode in the constructor. It decides whether group 2 is read,
        /// which file-name suffixes are used, whether AccessLevel is visible, and what the
        /// "factory" entry in the parameter store holds.
        /// </summary>
        private bool _factorymode = false;
        /// <summary>
        /// Reset to true by StartWorker, so every restarted worker runs the first-cycle block
        /// again.
        /// </summary>
        private bool _firstcycle = true;
        private EllaNix.IParam _deviceparameters;
        /// <summary>
        /// Pairs of read group and block. GetFieldList reads a block only when its group is in
        /// GetReadIDs. Every entry, whatever its group, still takes part in GetConfigList and in
        /// CHANGEDIPSLAY.
        /// </summary>
        private List<Tuple<int, DevParamBlock>> _deviceblocks = new List<Tuple<int, DevParamBlock>>();
        private StressTest _stresser;
        private DevConfigDisplay _configinfo;
        private DEVICE_BRTS28.BRTS28.ConfigManagement.DeviceConfigData _configmanager;
        private UserManagementData _usermanager;
        private DeviceCommands _devcommands;
        private DEVICE_BRPL38.ParameterBlocks.SnmpCommunities _communitySettings;
        private DeviceNetworkSettings _networksettings;
        private DeviceSNMPSettings _snmpsettings;
        private GeneralProperties _genprops;
        private DeviceCapabilities _devcapabilities;
        private CenterProperties _centerprop;
        private CenterAlarms _centeralarm;
        private LSawModuleData _lmodule;
        private HSawModuleData _hmodule;
        private FactoryData _factorysettings;
        private PowerManager _powerman;
        private DebugParameters _debugdata;

        /// <summary>
        /// The CommandField members below are bound by the view. This class writes their MomText,
        /// their visibility and their alarm flags.
        /// </summary>
        private CommandField _displayvalueindex;
        private CommandField _tabselect;
        private CommandField _factoryTabIndex;
        private CommandField _accesslevel;
        private CommandField _documentMode;

        /// <summary>
        /// DeviceWork does no device I/O while this is null.
        /// </summary>
        private IConnection _actconnection;
        /// <summary>
        /// Failure threshold for GetCoreState. With 3, up to three consecutive failed reads still
        /// count as running.
        /// </summary>
        private int _faillimit = 3;
        /// <summary>
        /// Incremented by each failed read in DeviceWork and reset to 0 by each successful read and
        /// by StopWorker. A worker exception sets it to twice the limit.
        /// </summary>
        private int _failedcycles=0;
        private System.Net.IPAddress _acttargetip;
        private BackgroundWorker _deviceworker;
        /// <summary>
        /// Created signaled, so the first WaitOne in DeviceCycle returns at once. This class never
        /// calls Set, so every later pass waits the full 800 ms timeout before it starts.
        /// </summary>
        private AutoResetEvent _waitfor;
        private CommandField _ctime;
        /// <summary>
        /// TTime receives the duration in milliseconds and the alarm level of each DeviceWork call.
        /// </summary>
        private CommandField _ttime;
 
        private CommandField _snmpv3options;
        private CommandField _snmpv2options;
        /// <summary>
        /// The visibility of these state fields is set from capabilities and the SNMP version in
        /// HandleDeviceCapabilities, and their alarm flags are set in HandleBlockState.
        /// </summary>
        private CommandField _snmpUserManagerState;
        private CommandField _devicemainstate;
        private CommandField _powermanagerstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;
        private CommandField _snmpSecurityState;

        /// <summary>
        /// Sub windows opened by Windowreq, each bound to its settings block.
        /// </summary>
        private SubWindow<NetworkSettingsWindow> _networkwin;
        private SubWindow<W_SNMPSettings> _snmpsettingswin;


        #endregion

        /// <summary>
        /// Builds every block on one parameter store and registers them by group, creates the UI
        /// fields, and finally starts the worker thread.
        /// </summary>
        public CoreBRTS28(Dictionary<string, string> connectionparameters, IConnection actchannel, EllaNix.IParam deviceParameters)
        {
            // connectionparameters must contain the "IP" key, or the indexer below throws.
            // Unparsable address text leaves the target address null.
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            System.Net.IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            
            // When no store is supplied, a fresh BRTS28Parameters is used. Every block below is
            // built on this same instance.
            _deviceparameters = deviceParameters ?? new BRTS28Parameters();
            
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);
            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters);
            _lmodule = new LSawModuleData(connectionparameters, _deviceparameters);

            _hmodule = new HSawModuleData(connectionparameters, _deviceparameters);

            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
            _powerman = new PowerManager(connectionparameters, _deviceparameters);
            
            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters, "factoryuser");
            _communitySettings = new ParameterBlocks.SnmpCommunities(connectionparameters, _deviceparameters);
            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);

            // The debug block is in group 2, so it is read only in factory mode. It is registered
            // in every mode, so it still feeds config lists and display index changes.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _debugdata));
            
            _stresser = new StressTest(_devcommands, _factorysettings);

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _genprops));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _centerprop));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _centeralarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _lmodule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _hmodule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _communitySettings));
            // The power manager block is the only group 3 entry, read only when the device reports
            // the POWERMANAGER capability. The properties used from here on return the fields
            // assigned above, so the blocks must be created before this point.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(3, PowerMan));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, NetworkSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, SNMPSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, DevCommands));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, DevCapabilities));

            // The factory blocks and their tables join the read list and config list only for the
            // "factoryuser" SNMP user. DeviceWork still syncs and writes them every pass in both
            // modes.
            if (CheckFactoryMode(connectionparameters))
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings.DownlinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings.UplinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings.DownlinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings.UplinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings.DownlinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings.UplinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings.UplinkMuteTable));
            }
            
            _usermanager = new UserManagementData();
            
            _ctime = new CommandField("Cycle Time");
            _ttime = new CommandField("Cycle Time");
            _tabselect = new CommandField("");
            _factoryTabIndex = new CommandField("");
            _accesslevel = new CommandField("");
            _displayvalueindex = new CommandField("");
            _documentMode = new CommandField("");

            _snmpv3options = new CommandField("");
            _snmpv2options = new CommandField("");

            _networkwin = new SubWindow<NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<W_SNMPSettings>();

            _configinfo = new DevConfigDisplay();
            // The config manager gets the info-changed callback of the display object and
            // GetConfigList, so it can pull the current configuration of all registered blocks
            // whenever it needs it.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

            _devicemainstate = new CommandField("");

            _powermanagerstate = new CommandField("");
            _networksettingsstate = new CommandField("");
            _snmpsettingsstate = new CommandField("");
            _snmpSecurityState = new CommandField("");
            // Hidden until HandleDeviceCapabilities decides on the first pass which of the two
            // SNMP state fields to show.
            _snmpSecurityState.ControlVisible = Visibility.Collapsed;
            _snmpUserManagerState = new CommandField("");
            

            // The helpers must exist before Start, because the worker's first pass calls
            // UpdateView. Start comes last because the worker thread touches nearly every field
            // assigned above.
            LinkSideHelper = new ParameterViewModelHelper();
            HSideHelper = new ParameterViewModelHelper();
            ProcessSwitches(connectionparameters);
            Start(connectionparameters);
        }

        /// <summary>
        /// Returns the live list itself, so a caller that changes it changes what the worker reads.
        /// </summary>
        public List<Tuple<int,DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }
        public DevConfigDisplay ConfigInfo { get { return _configinfo; } }
        public DeviceConfigData ConfigManager { get { return _configmanager; } }
        public UserManagementData UserManager { get { return _usermanager; } }
        public DeviceCommands DevCommands { get { return _devcommands; } }
        public ParameterBlocks.SnmpCommunities CommunitySettings { get { return _communitySettings; } }
        public DeviceNetworkSettings NetworkSettings { get { return _networksettings; } }
        public DeviceSNMPSettings SNMPSettings { get { return _snmpsettings; } }
        public GeneralProperties GenProps { get { return _genprops; } }
        public DeviceCapabilities DevCapabilities { get { return _devcapabilities; } }
        public CenterProperties CenterProp { get { return _centerprop; } }
        public CenterAlarms CenterAlarm { get { return _centeralarm; } }
        public LSawModuleData LModule { get { return _lmodule; } }
        public HSawModuleData HModule { get { return _hmodule; } }
        public FactoryData FactorySettings { get { return _factorysettings; } }
        public PowerManager PowerMan { get { return _powerman; } }
        public DebugParameters DebugData { get { return _debugdata; } }

        public CommandField DisplayValueIndex { get { return _displayvalueindex; } }
        public CommandField TabSelect { get { return _tabselect; } }
        public CommandField FactoryTabIndex { get { return _factoryTabIndex; } }
        public CommandField AccessLevel { get { return _accesslevel; } }
        public CommandField DocumentMode { get { return _documentMode; } }

        public IConnection ActConnection { get { return _actconnection; } }
        private System.Net.IPAddress ActTargetIP { get { return _acttargetip; } }
        
        public CommandField CTime { get { return _ctime; } }
        public CommandField TTime { get { return _ttime; } }
        
        public CommandField SNMPV3Options { get { return _snmpv3options; } }
        public CommandField SNMPV2Options { get { return _snmpv2options; } }

        /// <summary>
        /// LinkSideHelper gets the visible row count of the L and H modules on every pass.
        /// </summary>
        public ParameterViewModelHelper LinkSideHelper { get; protected set; }
        public ParameterViewModelHelper HSideHelper { get; protected set; }
        public CommandField SnmpUserManagerState { get { return _snmpUserManagerState; } }
        public CommandField DeviceMainState { get { return _devicemainstate; } }
        public CommandField PowerManagerState { get { return _powermanagerstate; } }
        public CommandField NetworkSettingsState { get { return _networksettingsstate; } }
        public CommandField SNMPSettingsState { get { return _snmpsettingsstate; } }

        public CommandField SNMPSecurityState { get { return _snmpSecurityState; } }

        public SubWindow<NetworkSettingsWindow> NetworkWin { get { return _networkwin; } }
        public SubWindow<W_SNMPSettings> SNMPSettingsWin { get { return _snmpsettingswin; } }




        #region Public Methods

        /// <summary>
        /// Hides DocumentMode, then shows it if any key contains DOCUMENTMODE_SWITCH as a
        /// substring; values are ignored. For example, the key "X_USER_SCREENSHOT" matches. A null
        /// dictionary leaves the control hidden.
        /// </summary>
        private void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
            DocumentMode.ControlVisible = Visibility.Collapsed;
            if (connectionParameters != null)
            {
                foreach (string key in connectionParameters.Keys)
                {
                    if (key.Contains(DOCUMENTMODE_SWITCH))
                    {
                        DocumentMode.ControlVisible = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after HandleDeviceCapabilities in each pass, so the row count reflects the
        /// visibility just changed.
        /// </summary>
        protected void UpdateView()
        {
            LinkSideHelper.UpdateVisibleRowCount(new List<DevParamBlock> { LModule, HModule });
        }

        /// <summary>
        /// Runs after every pass, successful or not, and turns the current capability and
        /// general-property values into the enabled and visible state of module, center and tab
        /// fields.
        /// </summary>
        private void HandleDeviceCapabilities()
        {
            // Both modules' frequency fields are disabled together when ShouldDisableFreqSettings
            // returns true for the current FreqCode text.
            bool hassawsupport = DevCapabilities.ShouldDisableFreqSettings(_genprops.FreqCode.FieldObject.MomText);
            LModule.Freq.FieldObject.IsEnabled = !hassawsupport;
            HModule.Freq.FieldObject.IsEnabled = !hassawsupport;

            bool mutehardwaresupported = DevCapabilities.IsFunctionAvailable((int)CapEnum.MUTEHW);
            bool mutesoftwaresupported = DevCapabilities.IsFunctionAvailable((int)CapEnum.MUTESW);
            // Software mute counts only when hardware mute exists. For example, MUTEHW false with
            // MUTESW true hides all four mute fields, including MuteSpeed.
            if (!mutehardwaresupported)
                mutesoftwaresupported = false;
            LModule.MuteEn.FieldObject.ControlVisible = mutehardwaresupported ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = mutehardwaresupported ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteState.FieldObject.ControlVisible = mutehardwaresupported ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = mutesoftwaresupported ? Visibility.Visible : Visibility.Collapsed;

            // Only the L module has unmute fields.
            var unmutesupported = DevCapabilities.IsFunctionAvailable((int)CapEnum.UNMUTEHW);
            LModule.UnMuteLevel.FieldObject.ControlVisible = unmutesupported ? Visibility.Visible : Visibility.Collapsed;
            LModule.UnMuteSpeed.FieldObject.ControlVisible = unmutesupported ? Visibility.Visible : Visibility.Collapsed;

            var adapgainsupported = DevCapabilities.IsFunctionAvailable((int)CapEnum.ADAPTIVEGAIN);
            CenterProp.AdapEn.FieldObject.ControlVisible = adapgainsupported? Visibility.Visible : Visibility.Collapsed;
            CenterProp.AdapLevel.FieldObject.ControlVisible = adapgainsupported ? Visibility.Visible : Visibility.Collapsed;

            var tampersupported = DevCapabilities.IsFunctionAvailable((int)CapEnum.TAMPDETECT);
            CenterProp.Tamper.FieldObject.ControlVisible = tampersupported ? Visibility.Visible : Visibility.Collapsed;

            // One capability drives both the power manager screen state and its field in the
            // center properties.
            var isPowerManager = DevCapabilities.IsFunctionAvailable((int)CapEnum.POWERMANAGER);
            PowerManagerState.ControlVisible = isPowerManager ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.PowerManagerState.FieldObject.ControlVisible = isPowerManager ? Visibility.Visible : Visibility.Collapsed;

            // The alarm-mask entries with indexes 28 and 29 are marked supported only while the
            // power manager capability is present.
            var alarmitems = CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 29 || x.AlarmIndex == 28).ToList();
            alarmitems.ForEach(x => x.IsSupported=isPowerManager);

            bool isSnmpManagerV3 = false;
            // Re-read on every pass from the connection's current parameters. A missing key or a
            // value other than the V3 value shows the security state and hides the user manager
            // state; a V3 value does the reverse.
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                var snmpversion = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpversion);
                if (snmpversion == SNMPVERSION_V3)
                    isSnmpManagerV3 = true;
            }
            SnmpUserManagerState.ControlVisible = isSnmpManagerV3 ? Visibility.Visible : Visibility.Collapsed;
            SNMPSecurityState.ControlVisible = isSnmpManagerV3 ? Visibility.Collapsed :Visibility.Visible;
        }

        /// <summary>
        /// Factory mode needs an exact, case-sensitive "factoryuser" value under "SNMPUSER". It
        /// stores the result in _factorymode as well as returning it. A null dictionary gives
        /// false.
        /// </summary>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            if (connectionparameters != null)
            {
                 if (connectionparameters.ContainsKey("SNMPUSER") && connectionparameters["SNMPUSER"] == "factoryuser")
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
            if (GenProps != null)
            {
                if (GenProps.ActUserPrivilege != null)
                {
                    var strupl = GenProps.ActUserPrivilege.FieldObject.MomText;
                    int upl = 0;
                    if (int.TryParse(strupl, out upl))
                    {

                        switch (upl)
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
                            default:
                                break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Opens the matching sub window at screen point (10,10) and binds it to the same settings
        /// block that DeviceWork writes and syncs each pass. Other codes do nothing.
        /// </summary>
        public void Windowreq(WindowCodes window)
        {
            switch (window)
            {
                case WindowCodes.NETWORKSETTINGS:
                    _networkwin.StartNormal(new System.Windows.Point(10, 10));
                    _networkwin.ActWindow.DataContext = NetworkSettings;
                    
                    break;
                case WindowCodes.SNMPSETTINGS:
                    _snmpsettingswin.StartNormal(new System.Windows.Point(10, 10));
                    _snmpsettingswin.ActWindow.DataContext = SNMPSettings;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called from the UI and from the worker itself. Flag commands and V3 user actions return
        /// true, SAVEACTCONFIG returns the result of the save, and every other command, handled or
        /// not, returns false.
        /// </summary>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
            switch (command)
            {
                // These three only raise flags. DeviceCycle acts on them later in a pass, on the
                // worker thread.
                case CommandCode.FACTORYFIRST:
                    _doFactoryFirstTime = true;
                    return true;
                case CommandCode.MAKEDOCUMENT:
                    _makeDocument = true;
                    return true;
                case CommandCode.RECOVERPW:
                    _dorecovery=true;
                    return true;
                case CommandCode.V3USER_REFRESH:
                    // Each V3 user action is queued with the target address and a snapshot of the
                    // connection parameters. DeviceWork runs the queue through
                    // UserManager.ExecuteAction only after a successful read and only when
                    // SNMPVERSION is the V3 value.
                    _usermanager.Addaction(UserManagementData.ActionID.REFRESH, new object[] { ActTargetIP, ActConnection.GetConnectionParameters() });
                    return true;
                case CommandCode.V3USER_CLONE:
                    // Clone carries commandvalue1, and the key and privilege changes carry both
                    // values; the other user actions ignore both.
                    _usermanager.Addaction(UserManagementData.ActionID.CLONEUSER, new object[] { ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1 });
                    return true;
                case CommandCode.V3USER_DELETE:
                    _usermanager.Addaction(UserManagementData.ActionID.DELETEUSER, new object[] { ActTargetIP, ActConnection.GetConnectionParameters() });
                    return true;
                case CommandCode.V3USER_ENABLE:
                    _usermanager.Addaction(UserManagementData.ActionID.ENABLEUSER, new object[] { ActTargetIP, ActConnection.GetConnectionParameters() });
                    return true;
                case CommandCode.V3USER_DISABLE:
                    _usermanager.Addaction(UserManagementData.ActionID.DISABLEUSER, new object[] { ActTargetIP, ActConnection.GetConnectionParameters() });
                    return true;
                case CommandCode.V3USER_CHANGEAUTHPW:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY, new object[] { ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2 });
                    return true;
                case CommandCode.V3USER_CHANGEPRIVPW:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY, new object[] { ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2 });
                    return true;
                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, new object[] { ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2 });
                    return true;
                case CommandCode.SAVEACTCONFIG:
                    // The caller's first value is replaced with the factory mode as "True" or
                    // "False". commandvalue2 must parse as a bool: the default empty string makes
                    // bool.Parse throw FormatException. For example, type "X", serial "12" and
                    // "true" give a name of the form X_SN12_SaveConfig_ followed by the time as
                    // yyyy_MM_dd-HH_mm_ss.
                    commandvalue1 = _factorymode.ToString();
                    return _configmanager.SaveFile(new object[] {commandvalue1, commandvalue2, string.Format("{0}_SN{1}_{2}_{3}", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText, bool.Parse(commandvalue2)? "SaveConfig":"SaveReport",DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss"))});
                case CommandCode.LOADCONFIG:
                    // Only queued; the config manager's ExecuteAction call in DeviceWork picks it
                    // up.
                    _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    return false;
                case CommandCode.APPLYCONFIG:
                    // Captures the current user parameters and connection at queue time.
                    _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, new object[] { _configmanager.UserParameters, _actconnection });
                    return false;
                case CommandCode.CHANGEDIPSLAY:
                    // Non-numeric text changes nothing. A number goes to every registered block
                    // and then to DisplayValueIndex, so the factory tables change only in factory
                    // mode, where they are registered.
                    int value = 0;
                    if (int.TryParse(commandvalue1, out value))
                    {
                        foreach (var sideblk in _deviceblocks)
                        {
                            sideblk.Item2.ChangeDisplayIndex(value);
                        }
                        DisplayValueIndex.SetMomValue(value.ToString());
                    }
                    return false;
                case CommandCode.CHANGEREFRESHMODE:
                    bool newrefreshvalue = true;
                    // bool.TryParse sets its out value to false on failure, so unparsable text
                    // turns automatic refresh off rather than leaving it on.
                    bool.TryParse(commandvalue1, out newrefreshvalue);
                    _refreshmodeauto = newrefreshvalue;
                    return false;
                case CommandCode.REFRESHNOW:
                    _refreshnow = true;
                    return false;
            }
            return false;
        }

        /// <summary>
        /// For example, 3 failed reads give RUNNING and 4 give ERROR. After a worker exception the
        /// count is 6, so the state stays ERROR until StopWorker resets it.
        /// </summary>
        public PluginState GetCoreState()
        {
            if(_failedcycles <= _faillimit)
                return PluginState.RUNNING;
            return PluginState.ERROR;
        }

        /// <summary>
        /// The parameters are not used here. The result is that of StartWorker, which is false.
        /// </summary>
        public bool Start(Dictionary<string, string> startparameters)
        {
            
            return StartWorker();
        }


        /// <summary>
        /// Only requests cancellation and returns true without waiting for the loop to end.
        /// </summary>
        public bool Stop()
        {
            return StopWorker();
        }

        #endregion



        #region Private methods
        /// <summary>
        /// These flags are set by ParseCommand and read and cleared inside DeviceCycle.
        /// </summary>
        bool _doFactoryFirstTime = false;
        bool _makeDocument = false;
        bool _dorecovery = false;

        /// <summary>
        /// StopWorker only requests cancel on the old worker. The old loop still ends at its next
        /// condition check, because it tests its own sender and not the field replaced here.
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
        /// An exception escaping DeviceCycle ends the loop. Setting the count to twice the limit (6
        /// with the limit of 3) makes GetCoreState report ERROR. A normal cancel leaves the count
        /// alone.
        /// </summary>
        void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _failedcycles= _faillimit*2;
            }
        }

        /// <summary>
        /// Resetting the count makes GetCoreState report RUNNING again until new failed reads
        /// accumulate.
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
        /// Runs until cancellation is requested. Each pass waits, calls DeviceWork and times it,
        /// refreshes state and visibility, and then handles the first-cycle work and the pending
        /// flags.
        /// </summary>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            while (!(sender as BackgroundWorker).CancellationPending)
            {
                _waitfor.WaitOne(800);
                bool doforcedrefresh = false;
                // Both values are taken before the work starts. A REFRESHNOW that arrives during
                // DeviceWork therefore applies to the next pass.
                bool localrefreshauto = _refreshmodeauto;
                if (_refreshnow)
                {
                    doforcedrefresh = true;
                    _refreshnow = false;
                }
                Stopwatch cw = new Stopwatch();
                
                // TTime shows INFO while the read is in progress, then GOOD or ERROR, and its
                // value is the elapsed time of DeviceWork alone.
                TTime.SetAlarmLevel((int)AlarmState.ALARM_INFO);
                cw.Start();
                if (DeviceWork(localrefreshauto, doforcedrefresh) == true)
                {
                    TTime.SetAlarmLevel((int)AlarmState.ALARM_GOOD);
                    
                }
                else
                {
                    TTime.SetAlarmLevel((int)AlarmState.ALARM_ERROR);
                }
                cw.Stop();
                TTime.SetMomValue(cw.ElapsedMilliseconds.ToString());

                // These run even after a failed read, using the values already held by the blocks.
                HandleBlockState();
                HandleDeviceCapabilities();
                UpdateView();


                #region first time things
                // After the first pass has run with automatic refresh on, automatic refresh is
                // switched off; later passes pass false unless CHANGEREFRESHMODE turns it on
                // again.
                if (_firstcycle)
                {
                    _firstcycle = false;
                    _refreshmodeauto=false;
                    bool isSnmpManagerV3 = false;
                    // Chooses between the V3 and V2 option panels. If the "SNMPVERSION" key is
                    // missing, neither panel's visibility is changed.
                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        var snmpversion = -1; 
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpversion);
                        if (snmpversion == SNMPVERSION_V3)
                        {
                            isSnmpManagerV3 = true;
                            SNMPV3Options.ControlVisible = Visibility.Visible;
                            SNMPV2Options.ControlVisible = Visibility.Collapsed;
                        }
                        else
                        {
                            SNMPV3Options.ControlVisible = Visibility.Collapsed;
                            SNMPV2Options.ControlVisible = Visibility.Visible;
                        }
                    }
                    if (isSnmpManagerV3)
                    {
                        ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                    }
                    
                    // A "0" in FirstTimeSetup on a non-factory V3 connection switches to the user
                    // management screen and shows a modal message. The worker thread blocks until
                    // the user closes it.
                    if(GenProps.FirstTimeSetup.FieldObject.MomText == "0")
                    {
                        if (!_factorymode && _actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                        {
                            var snmpversion = -1; 
                            int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpversion);
                            if (snmpversion == SNMPVERSION_V3)
                            {
                                ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                                TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
                                MessageBox.Show("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ", "First Time Setup");
                            }
                        }
                    }
                }
                #endregion
                #region makedocument
                // Runs on the worker thread, so no device pass happens while the document is being
                // built.
                if (_makeDocument)
                {
                    CreateDocument();
                    _makeDocument = false;
                }
                #endregion
                #region doFactoryfirst
                // The factory first-time sequence: recall, optional writes, save to INI, save to
                // factory, then reports and user setup. Each step is pushed with SetFields and
                // followed by a forced full DeviceWork, and the save steps also get a one-second
                // pause.
                if (_doFactoryFirstTime == true)
                {

                    var factoryuser2pw1 = string.Empty;
                    var enablesnmp = string.Empty;
                    var enablehearbeatmessage = string.Empty;
                    var hearbeatintervall = string.Empty;
                    var g1tipbytenum1 = string.Empty;
                    var g1tport1 = string.Empty;
                    var community = string.Empty;
                    var fullband20w = string.Empty;
                    var fullband30w = string.Empty;
                    var mutelevel = string.Empty;
                    var mutespeed = string.Empty;
                    var unmutelevel = string.Empty;
                    var unmutespeed = string.Empty;
                    var netmask = string.Empty;
                    var gateway = string.Empty;
                    var dhcpenabled = string.Empty;

                    // The recall command is written before any optional value, and the forced read
                    // afterwards loads the recalled values before the selective writes below.
                    DevCommands.RecallINI.FieldObject.SetCommandValue("1");
                    SetFields(DevCommands.FieldList, ActTargetIP);
                    DeviceWork(true, true);
                    System.Threading.Thread.Sleep(1000);
                    if (!string.IsNullOrEmpty(enablesnmp))
                        SNMPSettings.GlobalTrapEn.FieldObject.SetCommandValue(enablesnmp);
                    if (!string.IsNullOrEmpty(enablehearbeatmessage))
                        SNMPSettings.HBEnable.FieldObject.SetCommandValue(enablehearbeatmessage);
                    if (!string.IsNullOrEmpty(hearbeatintervall))
                    {
                        SNMPSettings.TrapintervalFailed.FieldObject.SetCommandValue(hearbeatintervall);
                        SNMPSettings.TrapintervalHB.FieldObject.SetCommandValue(hearbeatintervall);
                    }
                    // Trap enable needs port, community and target; community needs target; the
                    // target is set whenever it is present.
                    if (!string.IsNullOrEmpty(g1tport1) && !string.IsNullOrEmpty(community) && !string.IsNullOrEmpty(g1tipbytenum1))
                            SNMPSettings.Row1.TrapEnable.FieldObject.SetCommandValue(g1tport1);
                    if (!string.IsNullOrEmpty(community) && !string.IsNullOrEmpty(g1tipbytenum1))
                        SNMPSettings.Row1.TrapCommunity.FieldObject.SetCommandValue(community);
                    if (!string.IsNullOrEmpty(g1tipbytenum1))
                        SNMPSettings.Row1.TrapTarget.FieldObject.SetCommandValue(g1tipbytenum1);
                    SetFields(SNMPSettings.FieldList, ActTargetIP);
                    // The network block is written only if at least one of gateway, mask or DHCP
                    // has a value.
                    if (!string.IsNullOrEmpty(gateway) || !string.IsNullOrEmpty(netmask) || !string.IsNullOrEmpty(dhcpenabled))
                    {
                        if (!string.IsNullOrEmpty(gateway))
                            NetworkSettings.Gateway.FieldObject.SetCommandValue(gateway);
                        if (!string.IsNullOrEmpty(netmask))
                            NetworkSettings.IPMask.FieldObject.SetCommandValue(netmask);
                        if (!string.IsNullOrEmpty(dhcpenabled))
                            NetworkSettings.DHCP.FieldObject.SetCommandValue(dhcpenabled);
                        SetFields(NetworkSettings.FieldList, ActTargetIP);
                    }
                    // Collects the L module changes so its field list is written once, no matter
                    // how many values were set.
                    bool sendlinkvalues = false;
                    if (!string.IsNullOrEmpty(fullband20w))
                    {
                        LModule.Gain.FieldObject.SetCommandValue(fullband20w);
                        sendlinkvalues = true;
                    }
                    if (!string.IsNullOrEmpty(mutelevel))
                    {
                        LModule.MuteLevel.FieldObject.SetCommandValue(mutelevel);
                        sendlinkvalues = true;

                    }
                    if (!string.IsNullOrEmpty(mutespeed))
                    {
                        LModule.MuteSpeed.FieldObject.SetCommandValue(mutespeed);
                        sendlinkvalues = true;
                    }
                    if (!string.IsNullOrEmpty(unmutelevel))
                    {
                        LModule.UnMuteLevel.FieldObject.SetCommandValue(unmutelevel);
                        sendlinkvalues = true;
                    }
                    if (!string.IsNullOrEmpty(unmutespeed))
                    {
                        LModule.UnMuteSpeed.FieldObject.SetCommandValue(unmutespeed);
                        sendlinkvalues = true;
                    }
                    if (sendlinkvalues)
                    {
                        SetFields(LModule.FieldList, ActTargetIP);
                    }
                    if (!string.IsNullOrEmpty(fullband30w))
                    {
                        HModule.Gain.FieldObject.SetCommandValue(fullband30w);
                        SetFields(HModule.FieldList, ActTargetIP);
                    }

                    DeviceWork(true, true);
                    System.Threading.Thread.Sleep(1000);//Dont spam network
                    DevCommands.SaveINI.FieldObject.SetCommandValue("1");
                    SetFields(DevCommands.FieldList, ActTargetIP);
                    DeviceWork(true, true);
                    System.Threading.Thread.Sleep(1000);//Dont spam network
                    DevCommands.SaveFactory.FieldObject.SetCommandValue("1");
                    SetFields(DevCommands.FieldList, ActTargetIP);
                    DeviceWork(true, true);
                    CreateDocument();
                    try
                    {
                        // A failed report save is skipped without notice. A failed config save
                        // below shows its message, and the sequence goes on in both cases.
                        var actfilename = HelperClass.GenerateStandardFileName(GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText, "report", "xml", _factorymode ? "factory" : "user");
                        ConfigManager.SaveReportFile(actfilename);
                    }catch(Exception)
                    {
                        //Dont save
                    }

                    try
                    {
                        var actfilename = HelperClass.GenerateStandardFileName(GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText, "config", "xml", _factorymode ? "factory" : "user");
                        ConfigManager.SaveConfigFile(actfilename);
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show("Save Error:" + ex.Message);
                        //Dont save
                    }

                    // Calls ExecuteAction three times directly, so the config manager is advanced
                    // here rather than in later passes.
                    ConfigManager.ExecuteAction();
                    ConfigManager.ExecuteAction();
                    ConfigManager.ExecuteAction();
                    
                    // The user setup runs only when both community and password are present;
                    // otherwise a message is shown.
                    if(!string.IsNullOrEmpty(community) && !string.IsNullOrEmpty(factoryuser2pw1))
                        UserManager.DoFactoryFirstTimeSetup(community, factoryuser2pw1, factoryuser2pw1, _actconnection.GetConnectionParameters(), ActTargetIP);
                    else
                        MessageBox.Show("Wrong User Setup!!!");
                    // The flag is cleared only after the whole sequence, so a FACTORYFIRST that
                    // arrives while it runs is dropped.
                    _doFactoryFirstTime = false;
                }
                #endregion
                // Written on every pass: the shared parameter store gets "factoryuser" under
                // "factory" in factory mode and an empty string otherwise.
                AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
                _deviceparameters.SetValue("factory", "", "", _factorymode ? "factoryuser" : "");

                if (_dorecovery)
                {
                    _dorecovery = false;
                }
            }
        }

        /// <summary>
        /// Maps block health to the screen state fields. For example, an error only in HModule sets
        /// DeviceMainState.IsAlarm to 1. Network and SNMP settings report mismatches only, as latch
        /// alarms.
        /// </summary>
        private void HandleBlockState()
        {
            bool iserror = false;
            bool ismismatch = false;
            
            iserror = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError() || GenProps.IsBlockError();
            ismismatch = LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch();
            DeviceMainState.IsAlarm = (iserror) ? 1 : 0;
            DeviceMainState.IsLatchAlarm = (ismismatch) ? 1 : 0;

            
            iserror = PowerMan.IsBlockError();
            ismismatch = PowerMan.IsParameterMismatch();
            PowerManagerState.IsAlarm = (iserror) ? 1 : 0;
            PowerManagerState.IsLatchAlarm = (ismismatch) ? 1 : 0;

            ismismatch = NetworkSettings.IsParameterMismatch();
            NetworkSettingsState.IsLatchAlarm = (ismismatch) ? 1 : 0;

            ismismatch = SNMPSettings.IsParameterMismatch();
            SNMPSettingsState.IsLatchAlarm = (ismismatch) ? 1 : 0;
        }

        /// <summary>
        /// Collects fields by group in the order of the ids, and within a group in registration
        /// order. For example, ids [1,3] give all group 1 fields followed by the power manager
        /// fields. Null arguments give an empty list, and a repeated id adds its fields twice.
        /// </summary>
        private List<object> GetFieldList(List<Tuple<int,DevParamBlock>> devfields, List<int> actids)
        {
            var returnlist = new List<object>();
            if (devfields != null && actids != null)
            {
                foreach (var actid in actids)
                {
                    foreach (var bdata in devfields)
                    {
                        if (bdata.Item1 == actid)
                        {
                            returnlist.AddRange(bdata.Item2.GetSNMPFields());
                        }
                    }
                }
            }
            return returnlist;
        }

        /// <summary>
        /// Uses every registered block, whatever its group. One throwing block aborts the whole
        /// call and returns null rather than a partial list; a message box appears only when a
        /// debugger is attached.
        /// </summary>
        private List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            var configparameters = _deviceblocks;
            var returnlist = new List<object>();
            if (configparameters != null)
            {
                foreach (var par in configparameters)
                {
                    if (par != null)
                    {
                        try
                        {
                            returnlist.AddRange(par.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            if (Debugger.IsAttached)
                            {
                                MessageBox.Show(string.Format("GetConfig Error! {0}", par.Item2 == null ? string.Empty : par.Item2.ToString()));
                            }
                            return null;
                        }
                    }
                }
            }
            return returnlist;
        }

        /// <summary>
        /// Group 1 is always read, group 2 only in factory mode, and group 3 only when the power
        /// manager capability is present.
        /// </summary>
        private List<int> GetReadIDs()
        {
            var returnlist = new List<int>();
            returnlist.Add(1);
            if (_factorymode)
                returnlist.Add(2);
            if(DevCapabilities.IsFunctionAvailable((int)CapEnum.POWERMANAGER))
                returnlist.Add(3);
            return returnlist;
        }

        /// <summary>
        /// Sends pending device commands, reads the selected groups, and on success syncs and
        /// writes each block in dependency order. It returns true only after a successful read.
        /// </summary>
        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            
            if (_actconnection != null)
            {
                // Pending device commands are sent before the read, so the values read in the same
                // pass can already reflect them.
                SetFields(DevCommands.FieldList, ActTargetIP);
                List<object> objectslist;
                var fieldlist = GetFieldList(_deviceblocks, GetReadIDs());
                // Without the power manager capability, only SNMPField items whose description
                // exists and lacks "Power Manager" are kept. Items of other types and fields with
                // no description are dropped as well.
                if (!DevCapabilities.IsFunctionAvailable((int)CapEnum.POWERMANAGER))
                {
                    fieldlist = fieldlist.Where(x =>
                    {
                        var snmpx = x as SNMPField;
                        if (x is SNMPField)
                            if (snmpx.FieldDescription != null)
                                if (snmpx.FieldDescription.Contains("Power Manager") == false)
                                    return true;
                        return false;
                    }).ToList();
                }
                // A failed read increments the failure count and skips all syncing and writing.
                // The command write above has already happened.
                if (_actconnection.Read(fieldlist, out objectslist, new object[] { ActTargetIP }))
                {
                    #region DEVICE LOGIC
                    
                    // Capabilities and alarms are synced before the blocks that use the alarm
                    // state list. CenterProp comes before the modules because they take its
                    // adaptive gain state.
                    CommunitySettings.SyncData(refreshmodeauto, refreshnow);
                    SetFields(CommunitySettings.FieldList, ActTargetIP);
                    DebugData.SyncData(refreshmodeauto, refreshnow);
                    SetFields(DebugData.FieldList, ActTargetIP);
                    DevCapabilities.SyncData(refreshmodeauto, refreshnow);
                    CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                    SetFields(CenterAlarm.FieldList, ActTargetIP);
                    GenProps.SyncData(refreshmodeauto, refreshnow);
                    SetFields(GenProps.FieldList, ActTargetIP);
                    
                    CenterProp.SyncData(refreshmodeauto, refreshnow);
                    CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(CenterProp.FieldList, ActTargetIP);

                    // A disabled module is neither synced nor written.
                    if (!LModule.ISModuleDisabled())
                    {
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

                    #endregion

                    PowerMan.SyncData(refreshmodeauto, refreshnow);
                    PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(PowerMan.FieldList, ActTargetIP);

                    // The settings are written before syncing. While their own screen is selected,
                    // automatic refresh is passed as false, but a forced refresh still goes
                    // through.
                    SetFields(NetworkSettings.FieldList, ActTargetIP);
                    
                    var readintervall = _tabselect.MomText == NETWORKSCREEN.ToString() ? false : true;
                    NetworkSettings.SyncData(refreshmodeauto && readintervall, refreshnow);
                    
                    SetFields(SNMPSettings.FieldList, ActTargetIP);
                    
                    readintervall = _tabselect.MomText == SNMPSCREEN.ToString() ? false : true;
                    SNMPSettings.SyncData(refreshmodeauto && readintervall, refreshnow);

                    

                    // Only the main factory block is gated by the factory screen; its tables
                    // follow the plain refresh mode.
                    readintervall = _tabselect.MomText == FACTORYSCREEN.ToString() ? false : true;
                    
                    FactorySettings.SyncData(refreshmodeauto && readintervall, refreshnow);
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
                    
                    DevCommands.SyncData(refreshmodeauto, refreshnow);
                    // The alarm-mask refresh is skipped while the alarm screen is selected, and
                    // the FEAT refresh while the factory screen is.
                    if(_tabselect.MomText != ALARMSCREEN.ToString())
                        CenterAlarm.RefreshAlarmMask(true);
                    if(_tabselect.MomText != FACTORYSCREEN.ToString())
                        FactorySettings.RefreshFEAT();

                    // Called once per successful pass; this is where the LOADCONFIG and
                    // APPLYCONFIG actions queued by ParseCommand are taken up, on the worker
                    // thread.
                    ConfigManager.ExecuteAction();
                    
                    // V3 user actions run only on V3 connections. When a user name list exists, it
                    // is copied to all five trap rows.
                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        var snmpversion = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpversion);
                        if (snmpversion == SNMPVERSION_V3)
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
                _failedcycles++;
                
            }
            return false;
        }

        /// <summary>
        /// Counts the fields whose ReadField succeeded. A null list gives 0.
        /// </summary>
        private int ReadFields(List<SNMPCommandField> fieldstoread, System.Net.IPAddress actip)
        {
            int count = 0;
            if (fieldstoread != null)
            {
                foreach (var command in fieldstoread)
                {
                    if (command.ReadField(actip))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Calls SetField on every field for the target address and returns how many reported
        /// success; a null list gives 0. The callers here ignore the count.
        /// </summary>
        private int SetFields(List<SNMPCommandField> fieldstoset, System.Net.IPAddress actip)
        {
            int count = 0;
            if (fieldstoset != null)
            {
                foreach (var command in fieldstoset)
                {
                    if (command.SetField(actip))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// A numeric serial is zero-padded to five digits: "42" becomes "00042", "123456" stays as
        /// it is, and non-numeric text is used unchanged. The mask is the device type, the serial
        /// and a fixed ScreenCapture part.
        /// </summary>
        public void Capture_Click(Window act)
        {
            var actclient = GenProps.DeviceType.FieldObject.MomText;
            int tmp = 0;
            var sernum = GenProps.SerialNumber.FieldObject.MomText;
            if (int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out tmp))
            {
                sernum = tmp.ToString("00000");
            }
            var mask = string.Format("{0}_SN{1}_ScreenCapture_", actclient, sernum);
            HelperClass.CreateScreenShot(act, mask);
        }

        
        /// <summary>
        /// Runs on the worker thread. All window work goes through the synchronous
        /// Dispatcher.Invoke; the method switches screens and display indexes, captures each into a
        /// temporary image, builds the document and deletes the images.
        /// </summary>
        private void CreateDocument()
        {
            var actclient = GenProps.DeviceType.FieldObject.MomText;
            int tmp = 0;
            var sernum = GenProps.SerialNumber.FieldObject.MomText;
            if (int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out tmp))
            {
                sernum = tmp.ToString("00000");
            }
            var dt = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss");
            var docName = string.Format("{0}_SN{1}_{2}_{3}", actclient, sernum, _factorymode ? "ScreenshotsFactory":"ScreenshotsUser", dt);
            Window waitw=null;
            // If the wait window cannot be built, the error is shown, waitw stays null and the
            // captures go on without it.
            System.Windows.Application.Current.Dispatcher.Invoke((() => { try {
                waitw = new Window();
                StackPanel docp = new StackPanel();
                docp.HorizontalAlignment = HorizontalAlignment.Center;
                docp.VerticalAlignment = VerticalAlignment.Center;
                Label waittitle = new Label();
                waittitle.HorizontalAlignment = HorizontalAlignment.Center;
                waittitle.VerticalAlignment = VerticalAlignment.Center;
                waittitle.Content = "Please Wait!";
                waittitle.FontSize = 50;
                docp.Children.Add(waittitle);
                Label waitinfo = new Label();
                waitinfo.HorizontalAlignment = HorizontalAlignment.Center;
                waitinfo.VerticalAlignment = VerticalAlignment.Center;
                waitinfo.Content = string.Format("Document {0} being created.", docName);
                docp.Children.Add(waitinfo);
                waitw.Content = docp;
                waitw.Height = Application.Current.MainWindow.Height;
                waitw.Width = Application.Current.MainWindow.Width;
                waitw.HorizontalAlignment = HorizontalAlignment.Center;
                waitw.VerticalAlignment = VerticalAlignment.Center;
                waitw.Left = Application.Current.MainWindow.Left;
                waitw.Top = Application.Current.MainWindow.Top;
                waitw.Show();
                } catch(Exception ex)
                    {
                        waitw = null;
                        MessageBox.Show(ex.Message);
                    }
            }));

            var imagenamelist = new List<string>();
            // The pause after each switch gives the view time to show the new selection before the
            // capture. The selected screen and display index are not restored afterwards.
            _tabselect.MomText = DEVICESCREEN.ToString();
            // The device screen is captured three times, once for each display index 0, 1 and 2,
            // and each goes through CHANGEDIPSLAY to all registered blocks.
            ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            System.Threading.Thread.Sleep(1000);//Dont spam network
            Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
            {
                try
                {
                    AddScreenShot(imagenamelist);
                }
                catch
                {
                    //Do noting for now
                }
            }));
            
            ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            System.Threading.Thread.Sleep(1000);//Dont spam network
            Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
            {
                try
                {
                    AddScreenShot(imagenamelist);
                }
                catch
                {
                    //Do noting for now
                }
            }));
            
            ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            System.Threading.Thread.Sleep(1000);//Dont spam network
            Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
            {
                try
                {
                    AddScreenShot(imagenamelist);
                }
                catch
                {
                    //Do noting for now
                }
            }));
            
            // The power manager screen is captured only when the capability is present.
            if (DevCapabilities.IsFunctionAvailable((int)CapEnum.POWERMANAGER))
            {
                _tabselect.MomText = POWERMANAGERSCREEN.ToString();
                System.Threading.Thread.Sleep(1000);//Dont spam network
                Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
                {
                    try
                    {
                        AddScreenShot(imagenamelist);
                    }
                    catch
                    {
                        //Do noting for now
                    }
                }));
            }
            
            _tabselect.MomText = ALARMSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);//Dont spam network
            Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
            {
                try
                {
                    AddScreenShot(imagenamelist);
                }
                catch
                {
                    //Do noting for now
                }
            }));
            _tabselect.MomText = NETWORKSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);//Dont spam network
            Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
            {
                try
                {
                    AddScreenShot(imagenamelist);
                }
                catch
                {
                    //Do noting for now
                }
            }));
            _tabselect.MomText = SNMPSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);//Dont spam network
            Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
            {
                try
                {
                    AddScreenShot(imagenamelist);
                }
                catch
                {
                    //Do noting for now
                }
            }));
            // The user management and security screens follow the option panel visibility set in
            // the first cycle. If neither panel was made visible, neither screen is captured.
            if (SNMPV3Options.ControlVisible == Visibility.Visible)
            {
                _tabselect.MomText = USERMANAGEMENTSCREEN.ToString();
                System.Threading.Thread.Sleep(400);//Dont spam network
                Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
                {
                    try
                    {
                        AddScreenShot(imagenamelist);
                    }
                    catch
                    {
                        //Do noting for now
                    }
                }));
            }
            if (SNMPV2Options.ControlVisible == Visibility.Visible)
            {
                _tabselect.MomText = SECURITYSCREEN.ToString();
                System.Threading.Thread.Sleep(400);//Dont spam network
                Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
                {
                    try
                    {
                        AddScreenShot(imagenamelist);
                    }
                    catch
                    {
                        //Do noting for now
                    }
                }));
            }
            // In factory mode, both factory sub tabs (indexes 0 and 1) are captured.
            if (_factorymode)
            {
                _tabselect.MomText = FACTORYSCREEN.ToString();
                _factoryTabIndex.MomText = "0";
                System.Threading.Thread.Sleep(1000);//Dont spam network
                Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
                {
                    try
                    {
                        AddScreenShot(imagenamelist);
                    }
                    catch
                    {
                        //Do noting for now
                    }
                }));
                _factoryTabIndex.MomText = "1";
                System.Threading.Thread.Sleep(1000);//Dont spam network
                Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
                {
                    try
                    {
                        AddScreenShot(imagenamelist);
                    }
                    catch
                    {
                        //Do noting for now
                    }
                }));
            }
            Application.Current.Dispatcher.Invoke(new Action(() => //Cross thread thing. 
            {
                try
                {
                    if(waitw!=null)
                        waitw.Hide();
                    waitw = null;
                }
                catch
                {
                    //Do noting for now
                }
            }));
            
            // The document is written to the current working directory, then every temporary image
            // listed is deleted.
            HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, imagenamelist);
            foreach(string imagename in imagenamelist)
            {
                System.IO.File.Delete(imagename);
            }
        }

        #endregion

        /// <summary>
        /// Runs the manual lookup on the thread pool. An exception becomes (false, message) instead
        /// of escaping to the caller.
        /// </summary>
        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            Tuple<bool, string> outp = Tuple.Create(false, string.Empty);
            try
            {
                outp = await Task.Run(() => HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
            }
            catch (Exception ex)
            {
                outp = Tuple.Create(false, ex.Message);
                return outp;
            }
            return outp;
        }

        /// <summary>
        /// Must run on the UI thread, which is why every caller goes through the dispatcher. The
        /// name of the captured file is appended for the later document build.
        /// </summary>
        internal static void AddScreenShot(List<string> screens)
        {
            string fn;
            HelperClass.CreateScreenShot(Application.Current.MainWindow, out fn);
            screens.Add(fn);
        }



    }
}
