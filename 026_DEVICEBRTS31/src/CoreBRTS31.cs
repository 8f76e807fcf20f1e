using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MelveTro;
using MelveTro.SNMPChannel;
using static MelveTro.SnmpMessageExtensionSerial;
using EllaNix;
using CommonHelpers;
using DEVICE_BRTS31.BRTS31;
using DEVICE_BRTS31.BRTS31.ConfigManagement;
using DEVICE_BRTS31.BRTS31.ParameterBlocks;
using CommonDeviceModules.UserControls;
using CommonDeviceModules.UserManagement;
using DEVICE_BRTS31.ViewModels;
using Lextm.SharpSnmpLib;

namespace DEVICE_BRTS31
{
    /// <summary>
    ///     The core function of the device (logic, initialization, etc.)
    /// </summary>
    public class CoreBRTS31
    {
        private const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";
        private const int DEVICESCREEN = 0;
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int NETWORKSCREEN = 3;
        private const int SNMPSCREEN = 4;
        private const int USERMANAGEMENTSCREEN = 5;
        private const int CONFIGMANAGEMENTSCREEN = 6;
        private const int FACTORYSCREEN = 7;
        private const int EXTALARMSCREEN = 8;
        private const int MODEMSCREEN = 9;
        private const int GPRSMODEMSCREEN = 10;
        private const int MODEM_SIMCARD_UNLOCK_SCREEN = 11;
        private const int SECURITYSCREEN = 12;
        private bool _refreshmodeauto;
        private bool _refreshnow;
        protected static bool EnableEventLog = false;
        /// <summary>
        /// Static, so it is shared by every core instance in the process.
        /// </summary>
        public static bool DoOverlappedIfSerial = true;
        private bool _factorymode;

        private bool _firstcycle;
        private bool _doRecovery;
        private bool _makeDocument;
        private bool _doFactoryFirstTime;
        private readonly bool _isCliContainsSimUnlock;
        private int _faillimit = 5;

        protected MelveTro.CommunicationChannels _currentChannelType;

        private readonly ConcurrentQueue<int> _forceSyncQueue;

        private readonly IParam _deviceparameters;

        private readonly List<Tuple<int, DevParamBlock>> _deviceblocks;

        private readonly StressTest _stresser;

        private readonly DevConfigDisplay _configinfo;

        private readonly DeviceConfigData _configmanager;

        private readonly UserManagementData _usermanager;

        private readonly DeviceCommands _devcommands;

        private readonly DeviceNetworkSettings _networksettings;

        private readonly DeviceSNMPSettings _snmpsettings;

        private readonly GeneralProperties _genprops;

        private readonly CenterProperties _centerprop;

        private readonly DeviceCapabilities _devcapabilities;

        private readonly CenterAlarms _centeralarm;

        private readonly LSawModuleData _lmodule;

        private readonly HSawModuleData _hmodule;

        private readonly FactoryData _factorysettings;

        private readonly PowerManager _powerman;

        private readonly ExternalAlarms _extAlarms;

        private readonly ModemParameters _modemInfo;

        private readonly GPRSModemParameters _gprsmodemInfo;

        private readonly SnmpCommunities _communitySettings;

        private readonly DebugParameters _debugdata;

        /// <summary>
        ///     Core function initialization
        /// </summary>
        /// <param name="connectionparameters">Connection parameters given by the user interface</param>
        /// <param name="actchannel">Actual client channel</param>
        /// <param name="deviceParameters">Optional device parameters</param>
        public CoreBRTS31(Dictionary<string, string> connectionparameters, IConnection actchannel, IParam deviceParameters = null)
        {
            _forceSyncQueue = new ConcurrentQueue<int>();
            _refreshmodeauto = true;
            _refreshnow = false;
            _deviceblocks = new List<System.Tuple<int, DevParamBlock>>();
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            // The indexers throw KeyNotFoundException when "IP" or "SNMPVERSION" is missing. An IP
            // that cannot be parsed leaves _acttargetip null.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            int testint;
            // The numeric SNMPVERSION is cast to the channel type. Non-numeric text leaves the
            // enum default.
            if (int.TryParse(connectionparameters["SNMPVERSION"], out testint))
            {
                _currentChannelType = (MelveTro.CommunicationChannels)testint;
            }

            _isCliContainsSimUnlock = connectionparameters.ContainsKey("-SIMUNLOCK");
            _deviceparameters = deviceParameters ?? new BRTS31Parameters();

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
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters);
            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _modemInfo = new ModemParameters(connectionparameters, _deviceparameters);
            _gprsmodemInfo = new GPRSModemParameters(connectionparameters, _deviceparameters);
            ModemSimUnlockingParam = new ModemSimUnlockingParameters(connectionparameters, _deviceparameters);
            _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);
            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);
            // DebugData is registered under FACTORYSCREEN in every mode. It is read only where
            // GetReadIDs selects that screen.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, DebugData));

            _stresser = new StressTest(_devcommands, _factorysettings);
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, GenProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, DevCapabilities));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, CenterProp));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, CenterAlarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, LModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, HModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, PowerMan));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(MODEMSCREEN, ModemInfo));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(GPRSMODEMSCREEN, GPRSModemInfo));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(MODEM_SIMCARD_UNLOCK_SCREEN, ModemSimUnlockingParam));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, CommunitySettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(NETWORKSCREEN, NetworkSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(SNMPSCREEN, SNMPSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(DEVICESCREEN, DevCommands));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(EXTALARMSCREEN, ExtAlarms));

            // The factory tables are registered only in factory mode, so reads and GetConfigList
            // include them only then.
            if (CheckFactoryMode(connectionparameters))
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkMuteTable));
            }

            _usermanager = new UserManagementData();
            _networkwin = new SubWindow<NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<W_SNMPSettings>();

            //Init pre-defined-display fields
            _ctime = new CommandField("Cycle Time", "", "", "", null, "---");
            _ttime = new CommandField("Cycle Time", "", "", "", null, "---");
            _tabselect = new CommandField("", "", "", "", null, "---");
            _factoryTabIndex = new CommandField("", "", "", "", null, "---");
            _accesslevel = new CommandField("", "", "", "", null, "---");
            _displayvalueindex = new CommandField("", "", "", "", null, "---");
            // Display index 0 selects live values from the first cycle on.
            _displayvalueindex.MomText = "0";
            _documentMode = new CommandField("", "", "", "", null, "---");
            _configinfo = new DevConfigDisplay();
            // The config manager obtains the field list through GetConfigList, which uses the
            // blocks registered above.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);
            _devicemainstate = new CommandField("", "", "", "", null, "---");
            _externalstate = new CommandField("", "", "", "", null, "--", Visibility.Collapsed);
            _networksettingsstate = new CommandField("", "", "", "", null, "--", Visibility.Collapsed);
            _snmpsettingsstate = new CommandField("", "", "", "", null, "--", Visibility.Collapsed);
            _modemSettingsState = new CommandField("", "", "", "", null, "--", Visibility.Collapsed);
            _gprsModemState = new CommandField("", "", "", "", null, "--", Visibility.Collapsed);
            _modemSimUnlockingState = new CommandField("", "", "", "", null, "--", Visibility.Collapsed);
            _snmpv2States = new CommandField("", "", "", "", null, "--", Visibility.Collapsed);
            _snmpv3States = new CommandField("", "", "", "", null, "--", Visibility.Collapsed);
            SIMCardUnlockVM = new SIMCardUnlockViewModel(ModemSimUnlockingParam);

            ((NormalNotify) TabSelect).PropertyChanged += TabSelect_PropertyChanged;
            ProcessSwitches(connectionparameters);
            // The worker starts cycling before the constructor returns.
            Start(connectionparameters);
        }

        private void TabSelect_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Contains("MomText"))
            {
                var s = TabSelect.MomText;
                // Overlapped jobs still queued for the previous tab are dropped.
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
                int idx;
                if (int.TryParse(s, out idx))
                {
                    // Only these four screens get a forced sync. While shown, their blocks are
                    // otherwise synced with automatic refresh off.
                    if (idx == NETWORKSCREEN
                        || idx == SNMPSCREEN
                        || idx == EXTALARMSCREEN
                        || idx == MODEMSCREEN)
                    {
                        _forceSyncQueue.Enqueue(idx);
                    }
                }
            }
        }

        #region Properties

        private readonly CommandField _displayvalueindex;

        private readonly CommandField _tabselect;

        private readonly CommandField _factoryTabIndex;

        private readonly CommandField _accesslevel;

        /// <summary>
        ///     Document creating 
        /// </summary>
        private readonly CommandField _documentMode;

        /// <summary>
        ///     Actual client channel
        /// </summary>
        private IConnection _actconnection;

        /// <summary>
        ///     Actual target IP
        /// </summary>
        private IPAddress _acttargetip;

        /// <summary>
        ///     Thread for the core logic of the device
        /// </summary>
        private BackgroundWorker _deviceworker;

        /// <summary>
        ///     For waiting specified time
        /// </summary>
        private AutoResetEvent _waitfor;

        private int _failedcycles;

        /// <summary>
        ///     Cycle time display
        /// </summary>
        private readonly CommandField _ctime;

        /// <summary>
        ///     Total time display the last cycle
        /// </summary>
        private readonly CommandField _ttime;

        /// <summary>
        ///     Device alarm state browser
        /// </summary>
        private readonly CommandField _devicemainstate;

        private readonly CommandField _externalstate;

        private readonly CommandField _modemSettingsState;

        private readonly CommandField _networksettingsstate;

        private readonly CommandField _snmpsettingsstate;

        private readonly CommandField _gprsModemState;

        private readonly CommandField _modemSimUnlockingState;

        private readonly CommandField _snmpv2States;

        private readonly CommandField _snmpv3States;

        private readonly SubWindow<NetworkSettingsWindow> _networkwin;

        private readonly SubWindow<W_SNMPSettings> _snmpsettingswin;

        public List<Tuple<int, DevParamBlock>> DeviceBlocks => _deviceblocks;

        public DevConfigDisplay ConfigInfo => _configinfo;

        public DeviceConfigData ConfigManager => _configmanager;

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

        public ExternalAlarms ExtAlarms => _extAlarms;

        public ModemParameters ModemInfo => _modemInfo;

        public GPRSModemParameters GPRSModemInfo => _gprsmodemInfo;

        public ModemSimUnlockingParameters ModemSimUnlockingParam { get; private set; }

        public SnmpCommunities CommunitySettings => _communitySettings;

        public DebugParameters DebugData => _debugdata;

        public SIMCardUnlockViewModel SIMCardUnlockVM { get; private set; }

        /// <summary>
        ///     Actual index (what is shown)
        /// </summary>
        public CommandField DisplayValueIndex => _displayvalueindex;

        /// <summary>
        ///     Actual tab index
        /// </summary>
        public CommandField TabSelect => _tabselect;

        /// <summary>
        ///     Actual tab index
        /// </summary>
        public CommandField FactoryTabIndex => _factoryTabIndex;

        /// <summary>
        ///     Access level status
        /// </summary>
        public CommandField AccessLevel => _accesslevel;

        /// <summary>
        ///     Document creation of the screens
        /// </summary>
        public CommandField DocumentMode => _documentMode;

        /// <summary>
        ///     Actual client channel
        /// </summary>
        public IConnection ActConnection => _actconnection;

        /// <summary>
        ///     Actual target IP
        /// </summary>
        private IPAddress ActTargetIP => _acttargetip;

        /// <summary>
        ///     Cycle time display
        /// </summary>
        public CommandField CTime => _ctime;

        /// <summary>
        ///     Total time display the last cycle
        /// </summary>
        public CommandField TTime => _ttime;

        /// <summary>
        ///     Device state browser
        /// </summary>
        public CommandField DeviceMainState => _devicemainstate;

        public CommandField ExternalState => _externalstate;

        public CommandField ModemSettingsState => _modemSettingsState;

        public CommandField NetworkSettingsState => _networksettingsstate;

        public CommandField SNMPSettingsState => _snmpsettingsstate;

        public CommandField GPRSModemState => _gprsModemState;

        public CommandField ModemSimUnlockingState => _modemSimUnlockingState;

        public CommandField SNMPv2States => _snmpv2States;

        public CommandField SNMPv3States => _snmpv3States;

        public SubWindow<NetworkSettingsWindow> NetworkWin => _networkwin;

        public SubWindow<W_SNMPSettings> SNMPSettingsWin => _snmpsettingswin;

        #endregion

        private void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
            // Disable save document by default
            DocumentMode.ControlVisible = Visibility.Collapsed;

            // Enable save document button if shown user screenshot switch is set
            if (connectionParameters != null)
            {
                foreach (var key in connectionParameters.Keys)
                {
                    // Matches any key that contains the switch name, not only an exact key.
                    if (key.Contains(DOCUMENTMODE_SWITCH))
                    {
                        DocumentMode.ControlVisible = Visibility.Visible;
                    }
                }
            }
        }

        private void HandleDeviceCapabilities()
        {
            //Check for modem
            var modemavailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.MODEM);
            ModemInfo.ModemImei.FieldObject.ControlVisible = modemavailable ? Visibility.Visible : Visibility.Collapsed;

            // Check for GPRS Modem
            var gprsModemAvailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.GprsMODEM);
            _gprsModemState.ControlVisible = gprsModemAvailable ? Visibility.Visible : Visibility.Collapsed;

            // Check for modem simcard unlocking
            var modemSimCardUnlockAvailable = _isCliContainsSimUnlock;
            // The SIM unlock screen needs both the command line switch and the device capability.
            modemSimCardUnlockAvailable &= DevCapabilities.IsFunctionAvailable(DevCapFunctions.SIMCARDUNLOCKING);
            ModemSimUnlockingState.ControlVisible = modemSimCardUnlockAvailable ? Visibility.Visible : Visibility.Collapsed;
            // Check for gprs Modem ip is available
            var gprsIpAvailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.MODEM_GPRS_IP);
            GPRSModemInfo.GprsIpAddress.FieldObject.ControlVisible =
                gprsIpAvailable ? Visibility.Visible : Visibility.Collapsed;

            var modemOperatorAvailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.MODEM_OPERATOR);
            ModemInfo.ModemSelectOperatorNumeric.FieldObject.ControlVisible = modemOperatorAvailable
                ? Visibility.Visible
                : Visibility.Collapsed;

            //Check for mute screen
            var muteavailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.MUTE_SCREEN);
            // Mute speed is shown only when both the mute screen and mute functions are available.
            var mutesupport = DevCapabilities.IsFunctionAvailable(DevCapFunctions.MUTE);
            if (muteavailable == false)
            {
                mutesupport = false;
            }

            LModule.MuteEn.FieldObject.ControlVisible = muteavailable ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = muteavailable ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = mutesupport ? Visibility.Visible : Visibility.Collapsed;

            var adaplevelavailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.ADAPTIV_IP);
            CenterProp.AdapSpeed.FieldObject.ControlVisible = adaplevelavailable ? Visibility.Visible : Visibility.Collapsed;

            var tempAvailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.TAMPER_MANAGEMENT);
            CenterProp.Tamper.FieldObject.ControlVisible = tempAvailable ? Visibility.Visible : Visibility.Collapsed;

            // External alarm support check
            var isExtAlarm = DevCapabilities.IsFunctionAvailable(DevCapFunctions.EXT_ALARM);
            ExternalState.ControlVisible = isExtAlarm ? Visibility.Visible : Visibility.Collapsed;
            // Alarm mask entries 0 to 3 are supported only with the external alarm capability.
            CenterAlarm.AlarmMask
                .Where(x => x.AlarmIndex == 0 || x.AlarmIndex == 1 || x.AlarmIndex == 2 || x.AlarmIndex == 3)
                .ToList()
                .ForEach(x => { x.IsSupported = isExtAlarm; });

            // Check for gui changes independent from new released features
            var manageSupportAvailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.MANAGE_SUPPORT);
            SNMPSettingsState.ControlVisible = manageSupportAvailable ? Visibility.Visible : Visibility.Collapsed;
            NetworkSettingsState.ControlVisible = manageSupportAvailable ? Visibility.Visible : Visibility.Collapsed;

            var commandAvailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.COMMAND_MODULE);
            ModemSettingsState.ControlVisible = commandAvailable ? Visibility.Visible : Visibility.Collapsed;

            var userMngSupportAvailable = DevCapabilities.IsFunctionAvailable(DevCapFunctions.MANAGE_USER_MNG) || _factorymode;
            var v3Available = DevCapabilities.IsFunctionAvailable(DevCapFunctions.SNMPV3USM);
            // The SNMPv3 and SNMPv2 states follow the channel type from the connection, not the
            // device capabilities.
            _snmpv3States.ControlVisible = _currentChannelType == CommunicationChannels.SNMPV3
                ? Visibility.Visible
                : Visibility.Collapsed;
            _snmpv2States.ControlVisible = _currentChannelType == CommunicationChannels.SNMPV2
                ? Visibility.Visible
                : Visibility.Collapsed;

            // warning level support check
            var isPAMalarm = DevCapabilities.IsFunctionAvailable(DevCapFunctions.PAM_ALARM);
            // Entries 14 and 15 depend on the PAM alarm capability. Without it, entries 12 and 13
            // get the module current names.
            CenterAlarm.AlarmMask
                .Where(x => x.AlarmIndex == 14 || x.AlarmIndex == 15)
                .ToList()
                .ForEach(x => { x.IsSupported = isPAMalarm; });

            if (isPAMalarm == false)
            {
                CenterAlarm.AlarmMask
                    .Where(x => x.AlarmIndex == 12)
                    .ToList()
                    .ForEach(x => { x.AlarmName = "Uplink Module Current"; });
                CenterAlarm.AlarmMask
                    .Where(x => x.AlarmIndex == 13)
                    .ToList()
                    .ForEach(x => { x.AlarmName = "Downlink Module Current"; });
            }

            // "v2.1" becomes 2.1 and selects the new layout with a separate downlink bandwidth.
            // The invariant culture makes the dot the decimal separator on every locale.
            // Unparsable text leaves 0, which selects the old layout.
            double testversion = 0;
            double.TryParse(GenProps.HardwareVersion.FieldObject.MomText.TrimStart('v'), NumberStyles.Number,
                CultureInfo.InvariantCulture, out testversion);
            var newdisplay = testversion >= 2.0f;

            GenProps.BandWidthDownlink.FieldObject.ControlVisible = newdisplay ? Visibility.Visible : Visibility.Collapsed;
            FactorySettings.FactoryBandwidthDownlink.FieldObject.ControlVisible = newdisplay ? Visibility.Visible : Visibility.Collapsed;
            if (_deviceparameters is BRTS33Parameters)
            {
                // For BRTS33 parameters the version text is written as LPOWL on every post-work.
                _deviceparameters.SetValue("LPOWL", string.Empty, string.Empty, GenProps.Version.FieldObject.MomText, new object[] { GenProps.Version.FieldObject.MomText });
            }

            GenProps.BandWidth.FieldObject.DisplayName = newdisplay ? "Uplink Bandwidth(MHz)" : "Bandwidth(MHz)";
            FactorySettings.FactoryBandwidth.FieldObject.DisplayName = newdisplay ? "Uplink Bandwidth" : "Bandwidth";
        }

        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            int snmpversion;
            // Factory mode needs a fixed SNMPUSER name together with SNMPVERSION 5. _factorymode
            // is set as a side effect.
            if (connectionparameters != null
                && connectionparameters.ContainsKey("SNMPUSER")
                && connectionparameters["SNMPUSER"] == "bhe"
                && connectionparameters.ContainsKey("SNMPVERSION")
                && int.TryParse(connectionparameters["SNMPVERSION"], out snmpversion)
                && snmpversion == 5)
            {
                _factorymode = true;
                return true;
            }

            _factorymode = false;
            return false;
        }

        private void HandleUserPriv()
        {
            if (GenProps != null && GenProps.ActUserPrivilege != null)
            {
                var privvalue = GenProps.ActUserPrivilege.FieldObject.MomText;
                int priv = 0;

                if (int.TryParse(privvalue, out priv))
                {
                    switch (priv)
                    {
                        case 0:
                            //Engineer
                            break;

                        case 1:
                            //Tech
                            break;

                        case 2:
                            //Commissioning
                            break;

                        case 3:
                            //Monitoring+
                            break;

                        case 4:
                            //Monitoring
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Command callback regarding commands given by button clicking on the UI
        /// </summary>
        /// <param name="command">Command given by the UI</param>
        /// <param name="commandvalue1">The first command value from the UI</param>
        /// <param name="commandvalue2">The second command value from the UI</param>
        /// <returns>False if the command should be posted to the SNMP channel interface</returns>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
            // True means the command was handled here; false lets the caller post it to the SNMP
            // channel. SAVEACTCONFIG returns the result of SaveFile.
            switch (command)
            {
                case CommandCode.FACTORYFIRST:
                    // These flags are only set here and are consumed by the worker in
                    // DeviceWork_PostWork.
                    _doFactoryFirstTime = true;
                    return true;

                case CommandCode.MAKEDOCUMENT:
                    _makeDocument = true;
                    return true;

                case CommandCode.RECOVERPW:
                    _doRecovery = true;
                    return true;

                case CommandCode.V3USER_REFRESH:
                    // V3 user actions are queued and run during the next RefreshValues.
                    UserManager.Addaction(UserManagementData.ActionID.REFRESH, ActTargetIP, ActConnection.GetConnectionParameters());
                    return true;

                case CommandCode.V3USER_CLONE:
                    UserManager.Addaction(UserManagementData.ActionID.CLONEUSER, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1);
                    return true;

                case CommandCode.V3USER_DELETE:
                    UserManager.Addaction(UserManagementData.ActionID.DELETEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                    return true;

                case CommandCode.V3USER_ENABLE:
                    UserManager.Addaction(UserManagementData.ActionID.ENABLEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                    return true;

                case CommandCode.V3USER_DISABLE:
                    UserManager.Addaction(UserManagementData.ActionID.DISABLEUSER, ActTargetIP, ActConnection.GetConnectionParameters());
                    return true;

                case CommandCode.V3USER_CHANGEAUTHPW:
                    UserManager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;

                case CommandCode.V3USER_CHANGEPRIVPW:
                    UserManager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;

                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                    UserManager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2);
                    return true;

                case CommandCode.SAVEACTCONFIG:
                    // bool.Parse throws FormatException unless commandvalue2 is "true" or "false".
                    // For type A1, serial 42 and true, the name is "A1_42_config_" followed by the
                    // current date as yyyy_MM_dd.
                    return ConfigManager.SaveFile(commandvalue1, commandvalue2, string.Format("{0}_{1}_{2}_{3}", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText, bool.Parse(commandvalue2) ? "config" : "report", DateTime.Now.ToString("yyyy_MM_dd")));

                case CommandCode.LOADCONFIG:
                    ConfigManager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    return false;

                case CommandCode.APPLYCONFIG:
                    ConfigManager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, ConfigManager.UserParameters, _actconnection);
                    return false;

                case CommandCode.CHANGEDIPSLAY:
                    var testValue = 0;
                    // A non-numeric index leaves the display unchanged.
                    if (int.TryParse(commandvalue1, out testValue))
                    {
                        foreach (var item in _deviceblocks)
                        {
                            item.Item2.ChangeDisplayIndex(testValue);
                        }

                        DisplayValueIndex.SetMomValue(testValue.ToString());
                    }

                    return false;

                case CommandCode.CHANGEREFRESHMODE:
                    var autochecked = true;
                    // bool.TryParse sets false when it fails, so an unparsable value switches to
                    // manual refresh despite the initial true.
                    bool.TryParse(commandvalue1, out autochecked);
                    _refreshmodeauto = autochecked;
                    return false;

                case CommandCode.REFRESHNOW:
                    // Picked up and cleared by the next cycle, so the request applies to one cycle
                    // only.
                    _refreshnow = true;
                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        ///     Check the device state
        /// </summary>
        /// <returns>Device state</returns>
        public PluginState GetCoreState()
        {
            // Returns RUN while at most _faillimit (5) failures have accumulated; the sixth
            // consecutive failure gives ERR. A worker exception sets the count to 10, and it stays
            // ERR until a successful refresh or StopWorker resets the count.
            if (_failedcycles <= _faillimit)
            {
                return PluginState.RUNNING;
            }

            return PluginState.ERROR;
        }

        /// <summary>
        ///     Start the device comm and logic
        /// </summary>
        /// <param name="startparameters">Optional start parameters (IP,UserKey,LinkKey)</param>
        /// <returns>The result of starting the worker</returns>
        public bool Start(Dictionary<string, string> startparameters)
        {
            return StartWorker();
        }

        /// <summary>
        ///     Stop the device comm and logic
        /// </summary>
        public bool Stop()
        {
            return StopWorker();
        }

        private bool StartWorker()
        {
            // The previous worker only gets a cancellation request. It ends at its next
            // CancellationPending check, possibly after the new worker has started.
            StopWorker();
            _firstcycle = true;
            _deviceworker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();
            // Always returns false, whatever the outcome.
            return false;
        }

        private void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // An unhandled worker error pushes the failure count above the limit, so
                // GetCoreState reports ERR.
                _failedcycles = _faillimit * 2;
            }
        }

        private bool StopWorker()
        {
            if (_deviceworker != null)
            {
                _deviceworker.CancelAsync();
            }

            _deviceworker = null;
            // Reset so a restarted core reports RUN until new failures occur.
            _failedcycles = 0;
            return true;
        }

        /// <summary>
        /// Overlapped reads are used only on serial or CSD channels, and only while the static
        /// switch is on.
        /// </summary>
        public bool OverlappedLogicUsed => DoOverlappedIfSerial && ConnectionUsesSerialPort;

        public bool ConnectionUsesSerialPort => _actconnection != null && (_actconnection is ChannelSerial || _actconnection is ChannelCSD);

        /// <summary>
        ///     Signalizes if all jobs are processed by return get
        /// </summary>
        protected bool MakeAnotherCycle { get; set; }

        /// <summary>
        ///     Cyclic work done by the core
        /// </summary>
        /// <param name="sender">Sender thread/plugin</param>
        /// <param name="e">Empty parameters for the cycle</param>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = (BackgroundWorker)sender;
                Thread.CurrentThread.Name = GetType().ToString() + " DeviceCycle";

                while (!worker.CancellationPending)
                {
                    var waitCountMax = 450;
                    var waitCount = 0;
                    if (OverlappedLogicUsed)
                    {
                        // Waits in 100 ms steps, at most 451 times (about 45 s), while overlapped
                        // jobs are still queued. The cycle token callback sets MakeAnotherCycle to
                        // end the wait early once the previous cycle has been answered or timed
                        // out.
                        while (waitCount++ <= waitCountMax
                               && !worker.CancellationPending
                               && !MakeAnotherCycle
                               && SNMPOverlappedResponseManager.Instance.CountJobsWaitingToBeSent() != 0)
                        {
                            _waitfor.WaitOne(100);
                        }

                        MakeAnotherCycle = false;
                        // Any job still unsent after the wait is dropped, so each cycle starts
                        // with an empty send queue.
                        SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
                    }
                    else
                    {
                        // Without overlapped logic, cycles are separated by a fixed 1 s pause.
                        _waitfor.WaitOne(1000);
                    }

                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    var refreshnow = false;
                    // The flags are copied once per cycle. The manual refresh request is cleared
                    // here so it affects only this cycle.
                    var refreshmodeauto = _refreshmodeauto;
                    if (_refreshnow)
                    {
                        refreshnow = true;
                        _refreshnow = false;
                    }

                    var sw = new Stopwatch();
                    // Alarm level 1 marks a cycle in progress, 0 a successful cycle and 2 a failed
                    // read.
                    TTime.SetAlarmLevel(1);

                    //Work only one worker at the time
                    sw.Start();
                    if (DeviceWork(refreshmodeauto, refreshnow))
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
                        // In overlapped mode the cycle is closed by a token job added after all
                        // read jobs. Its callback, or its timeout after 20000 ms, runs the
                        // post-work and sets MakeAnotherCycle. This way the time shown covers the
                        // whole exchange, not just the queuing.
                        var sem = new SNMPOverlappedResponseManager.SNMPSendTimeTokenJob(sw, BRTS31_SNMPCycleToken, 20000, BRTS31_SNMPCycleTokenTimeout);
                        // Cleared again so the next wait loop cannot end before this token has
                        // been handled.
                        SNMPOverlappedResponseManager.Instance.AddJob(sem); MakeAnotherCycle = false;
                    }
                }
            }
            catch
            {
                // Any exception ends the loop and sets the failure count above the limit.
                _failedcycles = _faillimit * 2;
            }
        }

        /// <summary>
        ///     Steps that should be done regarding the latest cycle
        /// </summary>
        protected void DeviceWork_PostWork()
        {
            HandleBlockState();

            HandleDeviceCapabilities();

            // After the first cycle, automatic refresh is turned off and stays off until
            // CHANGEREFRESHMODE turns it on again. The V3 user list is requested once here.
            if (_firstcycle)
            {
                _firstcycle = false;
                _refreshmodeauto = false;
                if (IsV3ModeSupported())
                {
                    ParseCommand(CommandCode.V3USER_REFRESH);
                }
            }

            AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
            // The factory marker is written to the parameters on every post-work, so it follows
            // _factorymode.
            _deviceparameters.SetValue("factory", "", "", _factorymode ? "bhe" : "");
            if (_makeDocument)
            {
                // DoOverlappedIfSerial is static and is switched off for the document, so the
                // document's reads run synchronously and finish before each screenshot. Every
                // other instance sees the change until the value is restored.
                var templateDoa = DoOverlappedIfSerial;
                DoOverlappedIfSerial = false;
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
                _makeDocument = false;
                CreateDocument();
                DoOverlappedIfSerial = templateDoa;
            }

            if (_doRecovery)
            {
                _doRecovery = false;
            }
        }

        private void HandleBlockState()
        {
            bool iserr = false;
            bool islatch = false;
            // The main state combines errors and mismatches of the two modules, center and general
            // blocks. The network and SNMP states only show mismatches.
            iserr = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError() || GenProps.IsBlockError();
            islatch = LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch();
            DeviceMainState.IsAlarm = iserr ? 1 : 0;
            DeviceMainState.IsLatchAlarm = islatch ? 1 : 0;

            iserr = ExtAlarms.IsBlockError();
            islatch = ExtAlarms.IsParameterMismatch();
            ExternalState.IsAlarm = iserr ? 1 : 0;
            ExternalState.IsLatchAlarm = islatch ? 1 : 0;

            islatch = NetworkSettings.IsParameterMismatch();
            NetworkSettingsState.IsLatchAlarm = islatch ? 1 : 0;

            islatch = SNMPSettings.IsParameterMismatch();
            SNMPSettingsState.IsLatchAlarm = islatch ? 1 : 0;
        }

        private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids,
                                          bool isFactory = true, bool IsIni = true)
        {
            var rl = new List<object>();
            if (devfields != null && actids != null)
            {
                foreach (var id in actids)
                {
                    foreach (var item in devfields)
                    {
                        if (item.Item1 == id)
                        {
                            rl.AddRange(item.Item2.GetSNMPFields(isFactory, IsIni));
                        }
                    }
                }
            }

            return rl;
        }

        /// <summary>
        /// Packs the fields of the blocks for the requested screens into batches of at most
        /// batchSize fields. Blocks are taken in actids order, then in devfields order. A block is
        /// never split: with batchSize 15 and blocks of 6, 7 and 10 fields the result is [13],
        /// [10]. A single block of 20 fields forms a batch of 20 on its own.
        /// </summary>
        private List<List<object>> GetFieldDoubleList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids,
                                                      int batchSize = 15, bool isFactory = true, bool IsIni = true)
        {
            var rl = new List<List<object>>();
            List<object> actbatch = null;
            List<object> actbtip = null;
            if (devfields != null && actids != null)
            {
                foreach (var id in actids)
                {
                    foreach (var item in devfields)
                    {
                        if (item.Item1 == id)
                        {
                            actbtip = item.Item2.GetSNMPFields(isFactory, IsIni);

                            if (actbatch != null && actbatch.Count + actbtip.Count <= batchSize)
                            {
                                actbatch.AddRange(actbtip);
                            }
                            else
                            {
                                // Starts a new batch when there is none yet or when adding this
                                // block would exceed batchSize.
                                actbatch = actbtip;
                                rl.Add(actbatch);
                            }
                        }
                    }
                }
            }

            return rl;
        }

        private List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            // The parameter is always replaced by the current factory mode.
            bheuser = _factorymode;
            var devfields = _deviceblocks;
            var rl = new List<object>();
            if (devfields != null)
            {
                foreach (var item in devfields)
                {
                    if (item != null)
                    {
                        try
                        {
                            rl.AddRange(item.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            if (Debugger.IsAttached)
                            {
                                MessageBox.Show(String.Format("GetConfig Error! {0}", item.Item2));
                            }

                            // One failing block makes the whole list null rather than partial. The
                            // message box appears only with a debugger attached.
                            return null;
                        }
                    }
                }
            }

            return rl;
        }

        /// <summary>
        ///     Determines the needed block of fields according actually selected screen
        /// </summary>
        private List<int> GetReadIDs(bool addAll = false)
        {
            var nl = new List<int>();
            if (TabSelect.MomText == MODEMSCREEN.ToString() || addAll)
            {
                nl.Add(MODEMSCREEN);
            }

            if (TabSelect.MomText == GPRSMODEMSCREEN.ToString() || addAll)
            {
                nl.Add(GPRSMODEMSCREEN);
            }

            // The SIM unlock screen is only read when the -SIMUNLOCK switch was given on
            // connection.
            if (_isCliContainsSimUnlock && (TabSelect.MomText == MODEM_SIMCARD_UNLOCK_SCREEN.ToString() || addAll))
            {
                nl.Add(MODEM_SIMCARD_UNLOCK_SCREEN);
            }

            if (TabSelect.MomText == NETWORKSCREEN.ToString() || addAll)
            {
                nl.Add(NETWORKSCREEN);
            }

            //All other screen has to be read for having valid state
            if (TabSelect.MomText == ALARMSCREEN.ToString() || addAll)
            {
                nl.Add(ALARMSCREEN);
            }

            if (TabSelect.MomText == NETWORKSCREEN.ToString() || addAll)
            {
                nl.Add(NETWORKSCREEN);
            }

            if (TabSelect.MomText == SNMPSCREEN.ToString() || addAll)
            {
                nl.Add(SNMPSCREEN);
            }

            if (TabSelect.MomText == EXTALARMSCREEN.ToString() || addAll)
            {
                nl.Add(EXTALARMSCREEN);
            }

            // FACTORYSCREEN is only read in factory mode with the factory tab selected, or when
            // all screens are requested.
            if ((_factorymode & TabSelect.MomText == FACTORYSCREEN.ToString()) || addAll)
            {
                nl.Add(FACTORYSCREEN);
                // POWERMANAGERSCREEN is added for every tab. It holds the general, center and
                // module blocks that HandleBlockState evaluates for the main alarm state.
                nl.Add(POWERMANAGERSCREEN);
            }
            else
            {
                nl.Add(POWERMANAGERSCREEN);
            }

            // NETWORKSCREEN can be added twice above; Distinct keeps it only once.
            return nl.Distinct().ToList();
        }

        /// <summary>
        ///     Read all device values
        /// </summary>
        /// <param name="refreshnow">Manual refresh</param>
        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (ActConnection != null)
            {
                SetFields(DevCommands.FieldList);
                bool inifirstpriority = true;
                bool isfactory = true;
                bool isini = true;
                int actdisplayvalueindex;
                if (int.TryParse(DisplayValueIndex.MomText, out actdisplayvalueindex))
                {
                    // Display index 0 reads live values, 1 INI values and 2 factory values. Any
                    // other number, or non-numeric text, keeps both flags true.
                    switch (actdisplayvalueindex)
                    {
                        case 0:
                            isini = false;
                            isfactory = false;
                            break;

                        case 1:
                            inifirstpriority = true;
                            isini = true;
                            isfactory = false;
                            break;

                        case 2:
                            isfactory = true;
                            isini = false;
                            break;
                    }
                }

                // On the first cycle every screen is read, so all blocks have values before
                // capabilities and alarm states are evaluated.
                var readids = GetReadIDs(_firstcycle);
                if (customReadIDs != null
                    && customReadIDs.Count > 0)
                {
                    // Custom reads (used by document creation) use batches of 8 and force both
                    // refresh flags. The requested blocks are then synced directly as well.
                    foreach (var batch in GetFieldDoubleList(_deviceblocks, customReadIDs, 8, isfactory, isini))
                    {
                        // Starts true and is ANDed with every batch result, so one failed batch
                        // makes the whole cycle report failure.
                        inifirstpriority &=
                            ReadByDeviceList(batch, refreshmodeauto, refreshnow, new RefreshSettings
                            {
                                Refreshmodeauto = true,
                                Refreshnow = true
                            });
                    }

                    _deviceblocks
                        .Where(x => customReadIDs.Contains(x.Item1))
                        ?.ToList()?.ForEach(x => x.Item2.SyncData(true, true));
                }
                else
                {
                    int i;
                    if (_forceSyncQueue.TryDequeue(out i))
                    {
                        // A queued screen is read on its own, in batches of up to 24 fields. Only
                        // one queued screen is handled per cycle; any others wait for the
                        // following cycles.
                        var querycountmax = 24;

                        foreach (var batch in GetFieldDoubleList(_deviceblocks, new List<int> { i },
                            querycountmax, isfactory, isini))
                        {
                            inifirstpriority &= ReadByDeviceList(batch, refreshmodeauto, refreshnow,
                                new RefreshSettings
                                {
                                    Refreshmodeauto = true,
                                    Refreshnow = true
                                });
                        }

                        // Removed from the regular list so the forced screen is not read twice in
                        // the same cycle.
                        readids.Remove(i);

                        // Synced with both flags true so the screen gets fresh values immediately.
                        // While a screen is shown, RefreshValues passes automatic refresh as false
                        // for it.
                        var readsettings = _deviceblocks.Where(x => x.Item1 == i);
                        readsettings
                        ?.ToList()?.ForEach(x => x.Item2.SyncData(true, true));
                    }

                    foreach (var batch in GetFieldDoubleList(_deviceblocks, readids, 24, isfactory, isini))
                    {
                        inifirstpriority &= ReadByDeviceList(batch, refreshmodeauto, refreshnow);
                    }
                }

                return inifirstpriority;
            }
            else
            {
                return false;
            }
        }

        /// <param name="refreshnow">Manual refresh</param>
        private bool ReadByDeviceList(List<object> devicelist, bool refreshmodeauto = true, bool refreshnow = false, RefreshSettings refreshSettings = null)
        {
            List<object> uo;

            if (ActConnection is ChannelSerial || ActConnection is ChannelCSD)
            {
                if (DoOverlappedIfSerial)
                {
                    // Overlapped serial reads use chunks of 12 and no single-variable re-request
                    // fallback. A response timeout only increments the failure count.
                    var sNmpParams = new ChannelSNMPBase.SNMP_Params
                    {
                        SyncGet = false,
                        PreferredChunkSize = 12
                    };

                    sNmpParams.ReqTimeout = 10000;
                    sNmpParams.FallbackToSingleReRequest = false;

                    sNmpParams.ResponseFunc = BRTS31_SNMPGetOverlappedResponseCallback;
                    // Settings passed in by a forced sync or a document read take priority over
                    // the cycle's own refresh flags.
                    sNmpParams.GetResponseCallbackOptionalParam = refreshSettings ?? new RefreshSettings
                    {
                        Refreshmodeauto = refreshmodeauto,
                        Refreshnow = refreshnow
                    };
                    sNmpParams.ResponseTimeoutFunc = BRTS31_SNMPGetOverlappedResponseTimeoutCallback;
                    // With overlapped reads, true only means the request was accepted. Values are
                    // parsed and RefreshValues runs later, in
                    // BRTS31_SNMPGetOverlappedResponseCallback.
                    if (ActConnection.Read(devicelist, out uo, sNmpParams))
                    {
                        return true;
                    }

                    _failedcycles++;
                    return false;
                }

                var snmpParams = new ChannelSNMPBase.SNMP_Params
                {
                    SyncGet = true,
                    PreferredChunkSize = 8
                };
                snmpParams.ReqTimeout = 10000;

                // Synchronous reads refresh all blocks after every successful batch, so a cycle
                // with three batches runs RefreshValues three times.
                if (ActConnection.Read(devicelist, out uo, snmpParams))
                {
                    RefreshValues(refreshmodeauto, refreshnow);
                    return true;
                }

                _failedcycles++;
                return false;
            }

            {
                var snmpParams = new ChannelSNMPBase.SNMP_Params
                {
                    SyncGet = true,
                    PreferredChunkSize = 8
                };
                snmpParams.ReqTimeout = 10000;
                if (ActConnection.Read(devicelist, out uo, snmpParams))
                {
                    RefreshValues(refreshmodeauto, refreshnow);
                    return true;
                }

                _failedcycles++;
                return false;
            }
        }

        public void BRTS31_SNMPCycleToken(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
        {
            // The timer is stopped before the post-work so the time shown does not include it.
            // KillJob removes the token from the manager.
            context.Stop();
            DeviceWork_PostWork();
            TTime.SetMomValue(context.ElapsedMilliseconds.ToString());
            MakeAnotherCycle = true;

            SNMPOverlappedResponseManager.Instance.KillJob(sender.RequestID);
        }
        public void BRTS31_SNMPCycleTokenTimeout(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
        {
            // On timeout the post-work still runs and the next cycle is released, but the time
            // display keeps its previous value.
            DeviceWork_PostWork();
            MakeAnotherCycle = true;
        }

        public void BRTS31_SNMPGetOverlappedResponseCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context, IList<Variable> response)
        {
            // Falls back to automatic refresh on and manual refresh off when the job carries no
            // settings.
            var refreshSettings = new RefreshSettings();
            if (context.GetResponseCallbackOptionalParam != null && context.GetResponseCallbackOptionalParam is RefreshSettings)
            {
                refreshSettings = (RefreshSettings)context.GetResponseCallbackOptionalParam;
            }

            ChannelSNMPBase.ParseResponseFieldValues(context.Fields, response);
            RefreshValues(refreshSettings.Refreshmodeauto, refreshSettings.Refreshnow);
            // A successful overlapped response clears the failure count, just as a synchronous
            // refresh does.
            _failedcycles = 0;
        }
        public void BRTS31_SNMPGetOverlappedResponseTimeoutCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender,
                                                                    SNMPOverlappedResponseParamsContext context)
        {
            _failedcycles++;
        }
        public class RefreshSettings
        {
            public bool Refreshmodeauto { get; set; } = true;
            
            public bool Refreshnow { get; set; }
        }

        private void RefreshValues(bool refreshmodeauto = true, bool refreshnow = false)
        {
            // Order matters here. CenterAlarm is synced before any block calls GetAlarmStateList,
            // and CenterProp is synced before the modules take GetAdapGainState.
            CommunitySettings.SyncData(refreshmodeauto, refreshnow);
            SetFields(CommunitySettings.FieldList);
            DebugData.SyncData(refreshmodeauto, refreshnow);
            SetFields(DebugData.FieldList);
            CenterAlarm.SyncData(refreshmodeauto, refreshnow);
            SetFields(CenterAlarm.FieldList);
            GenProps.SyncData(refreshmodeauto, refreshnow);
            SetFields(GenProps.FieldList);
            CenterProp.SyncData(refreshmodeauto, refreshnow);
            CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(CenterProp.FieldList);

            // A disabled module is neither synced nor written to its fields.
            if (LModule.ISModuleDisabled() == false)
            {
                LModule.SyncData(refreshmodeauto, refreshnow);
                LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                SetFields(LModule.FieldList);
                LModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
            }

            if (HModule.ISModuleDisabled() == false)
            {
                HModule.SyncData(refreshmodeauto, refreshnow);
                HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                SetFields(HModule.FieldList);
                HModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
            }

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.POWER_MANAGER))
            {
                PowerMan.SyncData(refreshmodeauto, refreshnow);
                PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                SetFields(PowerMan.FieldList);
            }

            // For the screen on display, automatic refresh is passed as false. The network, SNMP,
            // external alarm and modem screens get fresh values through the sync queued on tab
            // change.
            var isextalarmscreen = _tabselect.MomText == EXTALARMSCREEN.ToString(); ;
            ExtAlarms.SyncData(refreshmodeauto & !isextalarmscreen, refreshnow);
            ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(ExtAlarms.FieldList);

            var isModemScreenSelected = _tabselect.MomText == MODEMSCREEN.ToString();
            ModemInfo.SyncData(refreshmodeauto & !isModemScreenSelected, refreshnow);
            SetFields(ModemInfo.FieldList);

            var isgprsModemScreenSelected = _tabselect.MomText == GPRSMODEMSCREEN.ToString();
            GPRSModemInfo.SyncData(refreshmodeauto & !isgprsModemScreenSelected, refreshnow);
            GPRSModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(GPRSModemInfo.FieldList);

            var isModemSimUnlockingScreenSelected = _tabselect.MomText == MODEM_SIMCARD_UNLOCK_SCREEN.ToString();
            ModemSimUnlockingParam.SyncData(refreshmodeauto & !isModemSimUnlockingScreenSelected, refreshnow);
            SetFields(ModemSimUnlockingParam.FieldList);

            var isnetworkscreen = _tabselect.MomText == NETWORKSCREEN.ToString();
            NetworkSettings.SyncData(refreshmodeauto & !isnetworkscreen, refreshnow);
            SetFields(NetworkSettings.FieldList);

            var issnmpscreen = _tabselect.MomText == SNMPSCREEN.ToString();
            SNMPSettings.SyncData(refreshmodeauto & !issnmpscreen, refreshnow);
            SetFields(SNMPSettings.FieldList);

            DevCapabilities.SyncData(refreshmodeauto, refreshnow);

            var isfactoryscreen = _tabselect.MomText == FACTORYSCREEN.ToString();
            FactorySettings.SyncData(refreshmodeauto & !isfactoryscreen, refreshnow);
            // The factory tables are synced on every refresh. Outside factory mode they are not
            // registered in _deviceblocks, so no reads are issued for them.
            FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkMuteTable.SyncData(refreshmodeauto, refreshnow);
            SetFields(FactorySettings.FieldList);
            // RefreshFEAT is skipped while factory tab index "1" is selected. In factory mode it
            // also runs below whenever the factory screen is not shown.
            if (_factoryTabIndex.MomText != "1")
            {
                FactorySettings.RefreshFEAT();
            }

            SetFields(FactorySettings.UplinkForwardTable.FieldList);
            SetFields(FactorySettings.DownlinkForwardTable.FieldList);
            SetFields(FactorySettings.UplinkALCTable.FieldList);
            SetFields(FactorySettings.DownlinkALCTable.FieldList);
            SetFields(FactorySettings.UplinkOverdTable.FieldList);
            SetFields(FactorySettings.DownlinkOverdTable.FieldList);
            SetFields(FactorySettings.UplinkMuteTable.FieldList);
            DevCommands.SyncData(refreshmodeauto, refreshnow);

            // The alarm mask is only refreshed while the alarm screen is not shown.
            if (_tabselect.MomText != ALARMSCREEN.ToString())
            {
                CenterAlarm.RefreshAlarmMask();
            }

            if (_factorymode)
            {
                if (_tabselect.MomText != FACTORYSCREEN.ToString())
                {
                    FactorySettings.RefreshFEAT();
                }
            }

            // User and configuration actions queued by ParseCommand run only here, as part of a
            // refresh, not at the moment they are queued.
            UserManager.ExecuteAction();
            ConfigManager.ExecuteAction();
            if (ActConnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                var cversion = -1;
                int.TryParse(ActConnection.GetConnectionParameters()["SNMPVERSION"], out cversion);
                // V3 user names are filled into the five SNMP settings rows only with SNMPVERSION
                // 5, and only once a user list exists.
                if (cversion == 5 && _usermanager.V3UserNames != null)
                {
                    SNMPSettings.Row1.RefreshUserNames(_usermanager.V3UserNames);
                    SNMPSettings.Row2.RefreshUserNames(_usermanager.V3UserNames);
                    SNMPSettings.Row3.RefreshUserNames(_usermanager.V3UserNames);
                    SNMPSettings.Row4.RefreshUserNames(_usermanager.V3UserNames);
                    SNMPSettings.Row5.RefreshUserNames(_usermanager.V3UserNames);
                }
            }

            //Refreshed so all after works reset the fail counter
            _failedcycles = 0;
        }

        private List<SNMPCommandField> GetSetList()
        {
            var list = new List<SNMPCommandField>();

            foreach (var item in DeviceBlocks)
            {
                var templist = item.Item2.GetFields().Where(x => x.FieldObject.CmdOn).ToList();
                list.AddRange(templist);
            }

            return list;
        }

        private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
        {
            var readstates = 0;
            if (fieldstoread != null)
            {
                foreach (var field in fieldstoread)
                {
                    if (field.ReadField(actip))
                    {
                        readstates++;
                    }
                }
            }

            return readstates;
        }

        private int SetFields(List<SNMPCommandField> fieldstoset)
        {
            int setstates = 0;
            if (fieldstoset != null)
            {
                foreach (var field in fieldstoset)
                {
                    if (field.SetField(ActTargetIP))
                    {
                        setstates++;
                    }
                }
            }

            return setstates;
        }

        public void Capture_Click(Window act)
        {
            var deviceSerialRelatedPart = "";
            if (GenProps != null)
            {
                deviceSerialRelatedPart = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
            }

            HelperClass.CreateScreenShot(act, deviceSerialRelatedPart);
        }

        /// <summary>
        ///     Iterates trough the screens document them to one word file
        ///     1. Read the values of every screen
        ///     2. Capture the screens (read, INI and factory values of the device screen included)
        ///     3. Capture the factory screens (if we are really in factory mode)
        /// </summary>
        private void CreateDocument()
        {
            // The 150 ms pauses give the UI time to render after each tab and value change.
            const int angrytimeout = 150;
            var docName = HelperClass.GenerateStandardFileName(GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText, _factorymode ? "factory" : "user");
            Label statusLabel = null;
            Window w = null;
            // Builds a status overlay on the UI thread, sized and placed like the main window. If
            // this fails, w is null and statusLabel may stay null; ChangeStatus swallows the
            // resulting exception.
            Application.Current.Dispatcher.Invoke(delegate
            {
                try
                {
                    w = new Window();
                    var stkpnl = new StackPanel();
                    stkpnl.HorizontalAlignment = HorizontalAlignment.Center;
                    stkpnl.VerticalAlignment = VerticalAlignment.Center;

                    var label_pls_wait = new Label();
                    label_pls_wait.HorizontalAlignment = HorizontalAlignment.Center;
                    label_pls_wait.VerticalAlignment = VerticalAlignment.Center;
                    label_pls_wait.Content = "Please Wait!";
                    label_pls_wait.FontSize = 50;
                    stkpnl.Children.Add(label_pls_wait);

                    var lbl = new Label();
                    lbl.HorizontalAlignment = HorizontalAlignment.Center;
                    lbl.VerticalAlignment = VerticalAlignment.Center;
                    lbl.Content = string.Format("Document {0} being created.", docName);
                    stkpnl.Children.Add(lbl);

                    statusLabel = new Label();
                    statusLabel.HorizontalAlignment = HorizontalAlignment.Center;
                    statusLabel.VerticalAlignment = VerticalAlignment.Center;
                    statusLabel.Content = string.Empty;
                    stkpnl.Children.Add(statusLabel);

                    w.Content = stkpnl;
                    w.Height = Application.Current.MainWindow.Height;
                    w.Width = Application.Current.MainWindow.Width;
                    w.HorizontalAlignment = HorizontalAlignment.Center;
                    w.VerticalAlignment = VerticalAlignment.Center;
                    w.Left = Application.Current.MainWindow.Left;
                    w.Top = Application.Current.MainWindow.Top;
                    w.Show();
                }
                catch (Exception ex)
                {
                    w = null;
                    MessageBox.Show(ex.Message);
                }
            });
            var actscreenlist = new List<string>();

            void ChangeStatus(string newStatus, Label label)
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    try
                    {
                        label.Content = string.Format("Current Screen: {0}", newStatus);
                    }
                    catch
                    {
                    }
                });
            }

            void TakeScreenShot()
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    try
                    {
                        AddScreenShot(actscreenlist);
                    }
                    catch
                    {
                    }
                });
            }

            // Read the values of the screens
            var actdevlist = new List<int>(); actdevlist.Add(POWERMANAGERSCREEN);
            _tabselect.MomText = DEVICESCREEN.ToString();
            ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            ChangeStatus("Device Screen, Read values", statusLabel);
            Thread.Sleep(angrytimeout);
            // The device screen is read three times, with display index 0, 1 and 2, because the
            // index decides which values the read fetches.
            DeviceWork(true, true, actdevlist);
            RefreshValues(true, true);
            Thread.Sleep(angrytimeout);

            ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            ChangeStatus("Device Screen, INI values", statusLabel);
            Thread.Sleep(angrytimeout);
            DeviceWork(true, true, actdevlist);
            RefreshValues(true, true);
            Thread.Sleep(angrytimeout);

            ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            ChangeStatus("Device Screen, Factory values", statusLabel);
            Thread.Sleep(angrytimeout);
            DeviceWork(true, true, actdevlist);
            RefreshValues(true, true);
            Thread.Sleep(angrytimeout);

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.POWER_MANAGER))
            {
                actdevlist.Clear(); actdevlist.Add(POWERMANAGERSCREEN);
                _tabselect.MomText = POWERMANAGERSCREEN.ToString();
                Thread.Sleep(angrytimeout);
                DeviceWork(true, true, actdevlist);
                RefreshValues(true, true);
            }

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.EXT_ALARM))
            {
                actdevlist.Clear(); actdevlist.Add(EXTALARMSCREEN);
                _tabselect.MomText = EXTALARMSCREEN.ToString();
                ChangeStatus("External Alarms Screen", statusLabel);
                Thread.Sleep(angrytimeout);
                DeviceWork(true, true, actdevlist);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
            }

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.COMMAND_MODULE))
            {
                actdevlist.Clear(); actdevlist.Add(MODEMSCREEN);
                _tabselect.MomText = MODEMSCREEN.ToString();
                ChangeStatus("Modem Settings Screen", statusLabel);
                Thread.Sleep(angrytimeout);
                DeviceWork(true, true, actdevlist);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
            }

            if (GPRSModemState.ControlVisible == Visibility.Visible)
            {
                actdevlist.Clear();
                actdevlist.Add(GPRSMODEMSCREEN);
                _tabselect.MomText = GPRSMODEMSCREEN.ToString();
                ChangeStatus("Packet-switched Communication Settings", statusLabel);
                Thread.Sleep(angrytimeout);
                DeviceWork(true, true, actdevlist);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
            }

            if (ModemSimUnlockingState.ControlVisible == Visibility.Visible)
            {
                actdevlist.Clear();
                actdevlist.Add(MODEM_SIMCARD_UNLOCK_SCREEN);
                _tabselect.MomText = MODEM_SIMCARD_UNLOCK_SCREEN.ToString();
                ChangeStatus("SIM Card Unlock", statusLabel);
                Thread.Sleep(angrytimeout);
                DeviceWork(true, true, actdevlist);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
            }

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.MANAGE_SUPPORT))
            {
                actdevlist.Clear(); actdevlist.Add(NETWORKSCREEN);
                _tabselect.MomText = NETWORKSCREEN.ToString();
                ChangeStatus("Network Settings Screen", statusLabel);
                Thread.Sleep(angrytimeout);
                DeviceWork(true, true, actdevlist);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
            }

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.MANAGE_SUPPORT))
            {
                actdevlist.Clear(); actdevlist.Add(SNMPSCREEN);
                _tabselect.MomText = SNMPSCREEN.ToString();
                ChangeStatus("SNMP Settings Screen", statusLabel);
                Thread.Sleep(angrytimeout);
                DeviceWork(true, true, actdevlist);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
            }

            if (_factorymode)
            {
                _tabselect.MomText = FACTORYSCREEN.ToString();
                actdevlist.Clear(); actdevlist.Add(FACTORYSCREEN);
                Thread.Sleep(angrytimeout);
                _factoryTabIndex.MomText = "0";
                ChangeStatus("Factory Screen 1", statusLabel);
                Thread.Sleep(angrytimeout);
                DeviceWork(true, true, actdevlist);
                RefreshValues(true, true);
                FactorySettings.RefreshFEAT();
                Thread.Sleep(angrytimeout);
            }

            // Capture the screens
            _tabselect.MomText = DEVICESCREEN.ToString();
            ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            ChangeStatus("Device Screen, Read values", statusLabel);
            RefreshValues(true, true);
            Thread.Sleep(angrytimeout);
            TakeScreenShot();
            Thread.Sleep(angrytimeout);

            ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            ChangeStatus("Device Screen, INI values", statusLabel);
            RefreshValues(true, true);
            Thread.Sleep(angrytimeout);
            TakeScreenShot();
            Thread.Sleep(angrytimeout);

            ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            ChangeStatus("Device Screen, Factory values", statusLabel);
            RefreshValues(true, true);
            Thread.Sleep(angrytimeout);
            TakeScreenShot();
            Thread.Sleep(angrytimeout);

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.POWER_MANAGER))
            {
                _tabselect.MomText = POWERMANAGERSCREEN.ToString();
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            _tabselect.MomText = ALARMSCREEN.ToString();
            ChangeStatus("Alarm Screen", statusLabel);
            RefreshValues(true, true);
            Thread.Sleep(angrytimeout);
            _tabselect.MomText = DEVICESCREEN.ToString();
            ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            Thread.Sleep(angrytimeout);
            RefreshValues(true, true);
            Thread.Sleep(angrytimeout);
            _tabselect.MomText = ALARMSCREEN.ToString();
            ChangeStatus("Alarm Screen", statusLabel);
            Thread.Sleep(angrytimeout);
            TakeScreenShot();
            Thread.Sleep(angrytimeout);

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.EXT_ALARM))
            {
                _tabselect.MomText = EXTALARMSCREEN.ToString();
                ChangeStatus("External Alarms Screen", statusLabel);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.COMMAND_MODULE))
            {
                _tabselect.MomText = MODEMSCREEN.ToString();
                ChangeStatus("Modem Settings Screen", statusLabel);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            if (GPRSModemState.ControlVisible == Visibility.Visible)
            {
                _tabselect.MomText = GPRSMODEMSCREEN.ToString();
                ChangeStatus("Packet-switched Communication Settings", statusLabel);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            if (ModemSimUnlockingState.ControlVisible == Visibility.Visible)
            {
                _tabselect.MomText = MODEM_SIMCARD_UNLOCK_SCREEN.ToString();
                ChangeStatus("SIM Card Unlock", statusLabel);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.MANAGE_SUPPORT))
            {
                _tabselect.MomText = NETWORKSCREEN.ToString();
                ChangeStatus("Network Settings Screen", statusLabel);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            if (DevCapabilities.IsFunctionAvailable(DevCapFunctions.MANAGE_SUPPORT))
            {
                _tabselect.MomText = SNMPSCREEN.ToString();
                ChangeStatus("SNMP Settings Screen", statusLabel);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            // The security screen is captured only on an SNMPv2 channel.
            if (SNMPv2States.ControlVisible == Visibility.Visible)
            {
                _tabselect.MomText = SECURITYSCREEN.ToString();
                ChangeStatus("Security", statusLabel);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            if (_factorymode)
            {
                _tabselect.MomText = FACTORYSCREEN.ToString();
                _factoryTabIndex.MomText = "0";
                ChangeStatus("Factory Screen 1", statusLabel);
                RefreshValues(true, true);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);

                _factoryTabIndex.MomText = "1";
                ChangeStatus("Factory Screen 2", statusLabel);
                Thread.Sleep(angrytimeout);
                RefreshValues(true, true);
                // Needed explicitly because RefreshValues skips RefreshFEAT while factory tab
                // index "1" is selected.
                FactorySettings.RefreshFEAT();
                Thread.Sleep(angrytimeout);
                Thread.Sleep(angrytimeout);
                TakeScreenShot();
                Thread.Sleep(angrytimeout);
            }

            Application.Current.Dispatcher.Invoke(delegate
            {
                try
                {
                    // The overlay is hidden before the document is written.
                    w?.Hide();
                    w = null;
                }
                catch
                {
                }
            });
            // The document is written to the current directory. After a 1.5 s pause the screenshot
            // files are deleted; a file that cannot be deleted is left in place.
            HelperClass.CreateDocument(Directory.GetCurrentDirectory(), docName, actscreenlist, null);
            Thread.Sleep(1500);
            foreach (var file in actscreenlist)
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
        ///     Check only if SNMP version is valid
        /// </summary>
        protected bool IsV3ModeSupported()
        {
            // True only for SNMPVERSION 5. A missing key or unparsable text gives false.
            if (_actconnection?.GetConnectionParameters()?.ContainsKey("SNMPVERSION") ?? false)
            {
                var cversion = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out cversion);
                if (cversion == 5)
                {
                    return true;
                }
            }

            return false;
        }

        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            Tuple<bool, string> manualInfo = Tuple.Create(false, string.Empty);
            try
            {
                // Exceptions are returned as (false, message) instead of being thrown.
                var result = await Task.Run(() => HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
                manualInfo = result;
            }
            catch (Exception e)
            {
                manualInfo = Tuple.Create(false, e.Message);
                return manualInfo;
            }

            return manualInfo;
        }

        /// <summary>
        ///     Captures the main window and adds the screenshot file to the list
        /// </summary>
        internal static void AddScreenShot(List<string> screens)
        {
            string filename;
            // Captures the main window as it is at that moment, so the tab must already be
            // switched and rendered.
            HelperClass.CreateScreenShot(Application.Current.MainWindow, out filename, "");
            screens.Add(filename);
        }

        /// <summary>
        ///     Waits until the field has a value or the wait limit is reached
        /// </summary>
        internal static void WaitForFieldValue(SNMPField field, int waitLimit = 200)
        {
            // Waits at most waitLimit × 50 ms, i.e. 10 s with the default of 200.
            for (var waitcount = 0; string.IsNullOrEmpty(field.GetFieldValue()) && waitcount < waitLimit; waitcount++)
            {
                Thread.Sleep(50);
            }
        }
    }
}
