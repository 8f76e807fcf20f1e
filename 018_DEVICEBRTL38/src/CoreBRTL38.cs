/*
 * Polls one device over SNMP on a background worker and keeps parameter blocks and UI state fields
 * in step with it. The constructor builds each block on one shared parameter set, files it under a
 * read ID in _deviceblocks and starts the worker. Each cycle DeviceWork reads, in batches, the
 * fields of the IDs the open tab needs, and RefreshValues syncs the blocks, alarm block first
 * since others use its state. Serial or CSD reads go to an overlapped response manager and finish
 * in callbacks, with a time-token job closing the cycle. ParseCommand turns UI commands into flags
 * or queued actions.
 */
using MelveTro;
using static MelveTro.SnmpMessageExtensionSerial;
using EllaNix;
using CommonHelpers;
using DEVICE_BRTL38.BRTL38.CommandCodes;
using DEVICE_BRPL38.BRTS28.ConfigManagement;
using DEVICE_BRTL38.BRTL38.ParameterBlocks;
using DEVICE_BRTL38.BRTL38.ViewModels;
using CommonDeviceModules.UserControls;
using CommonDeviceModules.UserManagement;
using Lextm.SharpSnmpLib;
using SmallUCLibrary;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
namespace DEVICE_BRTL38
{
    /// <summary>
    /// Owns the connection, every parameter block and the polling worker for one device. Besides
    /// the worker, its state is changed by ParseCommand, the TabSelect change handler and the
    /// overlapped response callbacks.
    /// </summary>
    public class CoreBRTL38
    {

        protected static bool EnableEventLog = false;
        /// <summary>
        /// Auto-refresh flag copied into each DeviceWork call. It starts true and is cleared by
        /// DeviceWork_PostWork after the first cycle. After that it changes only through
        /// CHANGEREFRESHMODE.
        /// </summary>
        private bool _refreshmodeauto = true;
        /// <summary>
        /// if true overlapped logic enabled in case of serial or CSD type connections
        /// </summary>
        public static bool DoOverlappedIfSerial = true;
        /// <summary>
        /// True only when the static switch is on and the connection is serial or CSD. DeviceCycle
        /// checks it at the start of each cycle to choose between waiting on the overlapped manager
        /// and a plain one-second wait. It checks it again after DeviceWork to decide whether the
        /// post-work runs at once or in the token callback.
        /// </summary>
        public bool OverlappedLogicUsed
        {
            get { return DoOverlappedIfSerial && ConnectionUsesSerialPort; }
        }
        /// <summary>
        /// A null connection counts as not serial. Only ChannelSerial and ChannelCSD match, so any
        /// other channel type always takes the synchronous read path in ReadByDeviceList.
        /// </summary>
        public bool ConnectionUsesSerialPort
        {
            get
            {
                if (_actconnection == null)
                    return false;

                return (_actconnection is ChannelSerial) || (_actconnection is ChannelCSD);
            }
        }

        /// <summary>
        /// Any connection-parameter key that contains this text makes the document-mode control
        /// visible in ProcessSwitches.
        /// </summary>
        const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";
        /// <summary>
        /// _failedcycles may reach this value and still report RUNNING. GetCoreState reports ERROR
        /// from 6 upward, and worker errors jump straight to twice this value, 10.
        /// </summary>
        private int _faillimit = 5;
        /// <summary>
        /// One-shot request set by REFRESHNOW. DeviceCycle copies it into a local and clears it
        /// before DeviceWork, so one request affects one cycle.
        /// </summary>
        private bool _refreshnow = false;
        /// <summary>
        /// Screen indexes that CreateDocument writes as text into TabSelect and that RefreshValues
        /// compares against it, alongside the CommandCode values used by the other tab checks.
        /// </summary>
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
        private const int SECURITYSCREEN = 10;
        private const int AUTOMASKSCREEN = 11;
        /// <summary>
        /// AlarmIndex of the alarm-mask entry whose IsSupported follows the redundant-power
        /// capability in HandleDeviceCapabilities.
        /// </summary>
        private const int REDUNDANTPOWER_ALARMINDEX = 31;
        /// <summary>
        /// Set only by CheckFactoryMode in the constructor. It decides whether factory blocks are
        /// registered and read and whether the access-level control shows. It also sets the factory
        /// marker that DeviceWork_PostWork writes every cycle.
        /// </summary>
        private bool _factorymode = false;
        /// <summary>
        /// True until the first DeviceWork_PostWork. While it is true, GetReadIDs is asked for a
        /// full read of every tab's IDs. StartWorker sets it again on each restart.
        /// </summary>
        private bool _firstcycle = true;
        private bool _dorecovery = false;
        /// <summary>
        /// Set by MAKEDOCUMENT. DeviceWork_PostWork clears it and then runs CreateDocument on the
        /// same thread that is running the post-work.
        /// </summary>
        private bool _makeDocument = false;
        private bool _doFactoryFirstTime = false;

        /// <summary>
        /// Tab IDs waiting for a forced read. The TabSelect handler enqueues one when the network,
        /// SNMP, external alarm or modem tab opens, and DeviceWork dequeues at most one per cycle.
        /// The concurrent queue lets the two sides run on different threads without a lock.
        /// </summary>
        ConcurrentQueue<int> _forceSyncQueue = new ConcurrentQueue<int>();

        /// <summary>
        /// Single parameter store passed to every block in the constructor. DeviceWork_PostWork
        /// also writes the factory marker into it.
        /// </summary>
        BRTL38.ParameterBlocks.BRTL38Parameters _deviceparameters;
        /// <summary>
        /// Pairs of read ID and block. DeviceWork and GetFieldDoubleList select blocks by the ID,
        /// and several blocks share one ID. List order decides the order of their fields within the
        /// read batches.
        /// </summary>
        private List<Tuple<int, DevParamBlock>> _deviceblocks = new List<Tuple<int, DevParamBlock>>();
        StressTest _stresser;
        private FactoryView _factoryParameters;

        /// <summary>
        /// Returns the same list the worker reads, so any change made through it affects later
        /// reads and config collection.
        /// </summary>
        public List<Tuple<int, DevParamBlock>> DeviceBlocks
        {
            get { return _deviceblocks; }
        }

        public FactoryView FactoryParameters
        {
            get { return _factoryParameters; }
        }

        private ParameterBlocks.AutoShutdownOptions _autoMask;

        public ParameterBlocks.AutoShutdownOptions AutoMask
        {
            get { return _autoMask; }
        }

        private DevConfigDisplay _configinfo;

        private DeviceConfigData _configmanager;

        private UserManagementData _usermanager;

        private DeviceCommands _devcommands;

        private DeviceNetworkSettings _networksettings;

        private DeviceSNMPSettings _snmpsettings;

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

        public ModemParameters ModemInfo
        {
            get { return _modemInfo; }
        }

        public SnmpCommunities CommunitySettings
        {
            get { return _communitySettings; }
        }

        public DebugParameters DebugData
        {
            get { return _debugdata; }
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
        /// <summary>
        /// Display-value index as text. ParseCommand writes it for CHANGEDIPSLAY, and DeviceWork
        /// reads it to choose which field set is requested: read, INI or factory.
        /// </summary>
        private CommandField _displayvalueindex;
        /// <summary>
        /// Text of the open tab. RefreshValues, GetReadIDs and the change handler compare it as a
        /// string with CommandCode values and with screen indexes.
        /// </summary>
        private CommandField _tabselect;
        /// <summary>
        /// Sub-tab of the factory screen as text. RefreshValues skips its first FEAT refresh when
        /// it is "1", and CreateDocument steps it from "0" to "3".
        /// </summary>
        private CommandField _factoryTabIndex;
        private CommandField _accesslevel;
        private CommandField _documentMode;
        private CommandField _ctime;
        /// <summary>
        /// Carries the measured cycle time in milliseconds and an alarm level: 1 while DeviceWork
        /// runs, then 0 on success or 2 on failure.
        /// </summary>
        private CommandField _ttime;
        private CommandField _autoShutdownState;
        private CommandField _devicemainstate;
        private CommandField _externalstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;
        private GeneralProperties _genprops;
        private CenterProperties _centerprop;
        private DeviceCapabilities _devcapabilities;
        private CenterAlarms _centeralarm;
        private LSawModuleData _lmodule;
        private HSawModuleData _hmodule;
        private FactoryData _factorysettings;

        private PowerManager _powerman;

        private ExternalAlarms _extAlarms;
        private ModemParameters _modemInfo;
        private SnmpCommunities _communitySettings;
        private DebugParameters _debugdata;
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

        public CommandField DocumentMode
        {
            get { return _documentMode; }
        }

        public CommandField CTime
        {
            get { return _ctime; }
        }

        public CommandField TTime
        {
            get { return _ttime; }
        }

        public CommandField AutoShutdownState
        {
            get { return _autoShutdownState; }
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

        /// <summary>
        /// Channel used for every read. While it is null, DeviceWork returns false without reading.
        /// </summary>
        IConnection _actconnection = null;
        public IConnection ActConnection
        {
            get { return _actconnection; }
        }

        /// <summary>
        /// Target address parsed from the IP parameter. When parsing fails, IPAddress.TryParse
        /// leaves it null, and it is passed on as null to SetFields and to the user actions.
        /// </summary>
        System.Net.IPAddress _acttargetip = null;
        System.Net.IPAddress ActTargetIP
        {
            get { return _acttargetip; }
        }

        /// <summary>
        /// Current polling worker. StopWorker only requests cancellation and drops the reference,
        /// so a cancelled worker can still finish the cycle it is in.
        /// </summary>
        BackgroundWorker _deviceworker = null;

        /// <summary>
        /// Pacing event for DeviceCycle. It starts signaled, so the first wait returns at once. No
        /// code here sets it again, so later waits run to their timeout.
        /// </summary>
        AutoResetEvent _waitfor = new AutoResetEvent(true);

        /// <summary>
        /// Builds all blocks, registers them, wires the UI state fields and starts polling, so the
        /// worker is already running when the constructor returns. The dictionary must contain an
        /// IP key, because it is indexed directly and a missing key throws KeyNotFoundException.
        /// </summary>
        public CoreBRTL38(Dictionary<string, string> connectionparameters, IConnection actchannel)
        {
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            System.Net.IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            _deviceparameters = new BRTL38.ParameterBlocks.BRTL38Parameters();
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
            // AutoShutdownOptions is given CenterProp's AutoSHDN field, so _centerprop has to be
            // created before this line.
            _autoMask = new ParameterBlocks.AutoShutdownOptions(connectionparameters, _deviceparameters, _centerprop.AutoSHDN);
            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _modemInfo = new ModemParameters(connectionparameters, _deviceparameters);
            _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);
            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);

            // DebugData is registered under FACTORY_DATA and first in the list. It is therefore
            // read only when GetReadIDs includes FACTORY_DATA, which happens only in factory mode.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, DebugData));
            _stresser = new StressTest(_devcommands, _factorysettings);

            // The order of these GEN_PROPS entries is the order in which their fields enter the
            // GEN_PROPS read batches.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, GenProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, DevCapabilities));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, CenterProp));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, CenterAlarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, LModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, HModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.MODEM_INFO, ModemInfo));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, CommunitySettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, AutoMask));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.GEN_PROPS, PowerMan));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.NETWORK_SETTINGS, NetworkSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.SNMP_SETTINGS, SNMPSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.EXTALARM_INFO, ExtAlarms));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.DEVICE_COMMAND, DevCommands));

            // The factory base settings and the eight tables built on them are registered only
            // when CheckFactoryMode succeeds. Otherwise DebugData is the only block under
            // FACTORY_DATA.
            if (CheckFactoryMode(connectionparameters))
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings.DownlinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings.UplinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings.DownlinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings.UplinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings.DownlinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings.UplinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings.UplinkMuteTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)CommandCode.FACTORY_DATA, FactorySettings.DownReflectedTable));
            }

            //managment

            _usermanager = new UserManagementData();
            _ctime = new CommandField("Cycle Time");
            _ttime = new CommandField("Cycle Time");

            _tabselect = new CommandField();
            _factoryTabIndex = new CommandField();
            _accesslevel = new CommandField();
            _displayvalueindex = new CommandField();
            // "0" makes DeviceWork request neither INI nor factory fields, so polling starts on
            // the read-value set.
            _displayvalueindex.MomText = "0";
            _documentMode = new CommandField();

            //subwindows
            _networkwin = new SubWindow<NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<W_SNMPSettings>();

            //parameter config
            _configinfo = new DevConfigDisplay();
            // DeviceConfigData receives GetConfigList as a callback, which gathers the config of
            // every registered block, factory blocks included when they are registered.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

            _devicemainstate = new CommandField();
            _externalstate = new CommandField();
            _networksettingsstate = new CommandField();
            _snmpsettingsstate = new CommandField();
            _autoShutdownState = new CommandField();
            ((NormalNotify)TabSelect).PropertyChanged += TabSelect_PropertyChanged;

            _factoryParameters = new FactoryView(FactorySettings, CenterProp, LModule, HModule);

            // Start comes last because it launches the worker, which uses every field set above.
            ProcessSwitches(connectionparameters);
            Start(connectionparameters);
        }

        /// <summary>
        /// Reacts to TabSelect text changes. Every change, whatever the new value, drops the jobs
        /// still waiting in the overlapped manager. A parsable ID of the network, SNMP, external
        /// alarm or modem tab is queued so that DeviceWork reads that block on its next cycle.
        /// Other numbers, and text that is not a number, queue nothing.
        /// </summary>
        private void TabSelect_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches with Contains rather than equality, so any property name that includes the
            // MomText name triggers the handling.
            if (e.PropertyName.Contains(nameof(TabSelect.MomText)))
            {
                string tabindex = TabSelect.MomText;
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
                int newindex = 0;
                if (int.TryParse(tabindex, out newindex))
                {
                    switch (newindex)
                    {
                        case (int)CommandCode.NETWORK_SETTINGS:
                        case (int)CommandCode.SNMP_SETTINGS:
                        case (int)CommandCode.EXTALARM_INFO:
                        case (int)CommandCode.MODEM_INFO:
                            {
                                _forceSyncQueue.Enqueue(newindex);
                                break;
                            }
                        default: //nincs tenniváló
                            break;
                    }

                }


            }
        }





        #region subscreens
        private SubWindow<NetworkSettingsWindow> _networkwin;
        private SubWindow<W_SNMPSettings> _snmpsettingswin;

        public SubWindow<NetworkSettingsWindow> NetworkWin
        {
            get { return _networkwin; }
        }

        public SubWindow<W_SNMPSettings> SNMPSettingsWin
        {
            get { return _snmpsettingswin; }
        }
        #endregion


        #region setupMethods 
        /// <summary>
        /// Hides the document-mode control first and shows it again only if some key contains the
        /// switch text. Values are ignored, so such a key enables the mode whatever its value. A
        /// null dictionary leaves the control hidden.
        /// </summary>
        void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
            DocumentMode.ControlVisible = System.Windows.Visibility.Collapsed;
            if (connectionParameters != null)
            {
                foreach (var param in connectionParameters.Keys)
                {

                    if (param.Contains(DOCUMENTMODE_SWITCH))
                    {
                        DocumentMode.ControlVisible = System.Windows.Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the capability flags held in DevCapabilities onto field visibility, alarm-mask
        /// support and labels. DeviceWork_PostWork calls it after every cycle, so the UI follows
        /// the capabilities as last read.
        /// </summary>
        void HandleDeviceCapabilities()
        {
            bool AutoShutdownEnabled = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_AUTOSHDN_LMODULE);
            AutoShutdownState.ControlVisible = (AutoShutdownEnabled) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            CenterProp.AutoSHDNState.FieldObject.ControlVisible = (AutoShutdownEnabled) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            CenterProp.AutoSHDN.FieldObject.ControlVisible = (AutoShutdownEnabled) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // Advanced mute depends on basic mute. Without the mute capability, the advanced speed
            // field hides even if the device reports advanced mute.
            bool hasMuteFunction = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_MUTE_FUNCTION);
            bool hasAdvancedMuteFunction = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_ADVANCEDMUTE);

            if (!hasMuteFunction) //eltuntetjuk az advanced mute-t is
            {
                hasAdvancedMuteFunction = false;
            }
            LModule.MuteEn.FieldObject.ControlVisible = (hasMuteFunction) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = (hasMuteFunction) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = (hasAdvancedMuteFunction) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            LModule.MuteState.FieldObject.ControlVisible = (hasMuteFunction) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // The uplink mute calibration table also follows the basic mute capability.
            FactorySettings.UplinkMuteTable.ChangeVisibility(hasMuteFunction);

            bool hasAdaptiveFunction = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_ADAPTIVE_GAIN);
            CenterProp.AdapSpeed.FieldObject.ControlVisible = (hasAdaptiveFunction) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            bool hasTamperProtect = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_TAMPERPROTECT);

            CenterProp.Tamper.FieldObject.ControlVisible = (hasTamperProtect) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            bool isExtAlarm = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_CONVERTER_EXTALARM);
            ExternalState.ControlVisible = (isExtAlarm) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // The four external-alarm input entries of the alarm mask count as supported only when
            // the converter external-alarm capability is present. Entries are matched by
            // AlarmIndex, so their order in the mask does not matter.
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CommandCode.EXTALARM_INPUT1 || x.AlarmIndex == (int)CommandCode.EXTALARM_INPUT2 || x.AlarmIndex == (int)CommandCode.EXTALARM_INPUT3 || x.AlarmIndex == (int)CommandCode.EXTALARM_INPUT4).ToList().ForEach(x => x.IsSupported = isExtAlarm);

            // The automask capability also governs the state indicators of the network and SNMP
            // settings screens. CreateDocument uses the same flag to include those two screens.
            bool hasAlarmMaskLatch = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_AUTOMASK);
            SNMPSettingsState.ControlVisible = (hasAlarmMaskLatch) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            NetworkSettingsState.ControlVisible = (hasAlarmMaskLatch) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            bool hasMutesnmpwork = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_MUT_SNNPWORK);

            bool isDry = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_DRY_POLARITY);
            // Every mask entry gets the dry-polarity flag, and the polarity field shows only when
            // the capability is present.
            CenterAlarm.AlarmMask.ForEach(x => x.DrySupported = isDry);
            CenterAlarm.CenterAlarmDryPolarity.FieldObject.ControlVisible = (isDry) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;


            bool isShutdownAvail = (AutoMask.ModuleSHDN.FieldObject.MomText.IndexOfAny(new[] { '0', '1' }) >= 0);
            AutoMask.ModuleSHDN.FieldObject.ControlVisible = (isShutdownAvail) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // Both return-loss fields hide when the upper-cased monitor text contains N, O or a
            // dash. For example, a text of "-" hides both the level and the monitor field itself.
            string monitemp = HModule.ReturnLossMonitor.FieldObject.MomText;
            bool lossenbled = true;
            if (monitemp.ToUpper().IndexOfAny(new[] { 'N', 'O', '-' }) >= 0)
            {
                lossenbled = false;
            }
            HModule.ReturnLosslevel.FieldObject.ControlVisible = (lossenbled) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            HModule.ReturnLossMonitor.FieldObject.ControlVisible = (lossenbled) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;


            // Redundant power switches three things: support of alarm index 31, the name of the
            // center-voltage warning ("Supply Voltage(A)" instead of "Center Supply Voltage"), and
            // the visibility and labels of the A and B voltage fields.
            bool isRedundantPowerSupply = DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_REDUNDANT_POWER);

            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == REDUNDANTPOWER_ALARMINDEX).ToList().ForEach(y => y.IsSupported = isRedundantPowerSupply);


            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CommandCode.WARNING_CENTER_VOLT).ToList().ForEach(y => { y.AlarmName = (isRedundantPowerSupply) ? "Supply Voltage(A)" : "Center Supply Voltage"; });
            CenterProp.SupplyVoltageB.FieldObject.ControlVisible = (isRedundantPowerSupply) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            CenterProp.CenterVoltage.FieldObject.ControlVisible = (isRedundantPowerSupply) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            CenterProp.SupplyVoltageA.FieldObject.DisplayName = (isRedundantPowerSupply) ? "Supply Voltage A" : "Center Voltage";

            AutoMask.ModuleSHDN.FieldObject.ControlVisible = (_factorymode) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Factory mode needs both the SNMPUSER and SNMPVERSION keys, SNMPUSER equal to one fixed
        /// user name, and SNMPVERSION parsing to 5. Any other case, a null dictionary included,
        /// sets the flag false. Besides returning the result, it stores it in _factorymode, which
        /// the rest of the class reads.
        /// </summary>
        bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            int snmpversion = 0;
            if (connectionparameters != null)
            {
                if (connectionparameters.ContainsKey("SNMPUSER") && connectionparameters.ContainsKey("SNMPVERSION"))
                {
                    if (connectionparameters["SNMPUSER"] == "bhe" && int.TryParse(connectionparameters["SNMPVERSION"], out snmpversion) && snmpversion == 5)
                    {
                        _factorymode = true;
                        return true;
                    }
                }
            }
            _factorymode = false;
            return false;
        }

        void HandleUserPriv()
        {
            if (GenProps != null && GenProps.ActUserPrivilege != null)
            {
                string upriv = GenProps.ActUserPrivilege.FieldObject.MomText;

                int userindex = 0;

                if (int.TryParse(upriv, out userindex))
                {
                    switch (userindex)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            break;
                        default:
                            break;
                    }
                }
            }
        }


        #endregion

        /// <summary>
        /// Entry point for UI commands. Most cases only set a flag or queue an action, which the
        /// worker runs later in RefreshValues or DeviceWork_PostWork. The result is true for the
        /// flag and user-management cases and the save result for SAVEACTCONFIG. Every other case
        /// returns false, including LOADCONFIG and APPLYCONFIG, whose actions are still queued.
        /// </summary>
        public bool ParseCommand(BRTL38.CommandCodes.CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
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
                        _dorecovery = true;
                        return true;
                    }
                case CommandCode.V3USER_REFRESH:
                    {
                        // Each user action carries the target address and the connection
                        // parameters as returned now. UserManagementData runs the action when
                        // RefreshValues calls ExecuteAction.
                        _usermanager.Addaction(UserManagementData.ActionID.REFRESH,
                            ActTargetIP,
                            ActConnection.GetConnectionParameters());

                        return true;
                    }
                case CommandCode.V3USER_CLONE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CLONEUSER,
                            ActTargetIP,
                            ActConnection.GetConnectionParameters(),
                            commandvalue1);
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
                        // The default file name is the device type and serial joined by an
                        // underscore; type X with serial 123 gives X_123. The factory flag is
                        // passed as the text "True" or "False" from bool.ToString.
                        string defname = $"{GenProps.DeviceType.FieldObject.MomText}_{GenProps.SerialNumber.FieldObject.MomText}";

                        return _configmanager.SaveFile(_factorymode.ToString(), commandvalue2, defname);
                    }
                case CommandCode.LOADCONFIG:
                    {

                        // Only queued here. The load happens when RefreshValues next calls
                        // ConfigManager.ExecuteAction.
                        _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                        break;
                    }
                case CommandCode.APPLYCONFIG:
                    {
                        // Queues applying the config manager's user parameters over the current
                        // connection. This also runs on the next ExecuteAction.
                        _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, _configmanager.UserParameters, _actconnection);
                        break;
                    }
                case CommandCode.CHANGEDIPSLAY:
                    {
                        // Sets the display index on every registered block and mirrors it into
                        // DisplayValueIndex, which the next DeviceWork reads. Text that does not
                        // parse changes nothing.
                        int displayindex = 0;
                        if (int.TryParse(commandvalue1, out displayindex))
                        {
                            foreach (var item in _deviceblocks)
                            {
                                item.Item2.ChangeDisplayIndex(displayindex);
                            }
                            DisplayValueIndex.SetMomValue(displayindex.ToString(), false, false, true);
                        }
                        return false;
                    }
                case CommandCode.CHANGEREFRESHMODE:
                    {
                        // bool.TryParse sets mode to false when the text does not parse. An
                        // invalid value such as "yes" therefore turns auto refresh off rather than
                        // keeping the default true.
                        bool mode = true;
                        bool.TryParse(commandvalue1, out mode);
                        _refreshmodeauto = mode;
                        return false;
                    }
                case CommandCode.REFRESHNOW:
                    {
                        // Consumed by the next DeviceCycle pass, which clears it.
                        _refreshnow = true;
                        return false;
                    }
                default:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Reports RUNNING while _failedcycles is at most _faillimit. With the limit of 5, five
        /// failed reads in a row still report RUNNING and the sixth gives ERROR. A completed
        /// refresh or overlapped response resets the count to 0.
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

        /// <summary>
        /// Restarts polling through StartWorker, which first stops any worker that is running.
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
        /// Cancels any previous worker, re-arms the full read of the first cycle and launches
        /// DeviceCycle on a new BackgroundWorker that supports cancellation. StopWorker also resets
        /// the failure count, so a restart begins in RUNNING state.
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
        /// An exception escaping DeviceCycle sets the failure count to twice the limit, 10.
        /// GetCoreState then reports ERROR until the count is reset.
        /// </summary>
        private void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _failedcycles = _faillimit * 2;
            }
        }

        /// <summary>
        /// Requests cancellation, which DeviceCycle checks between waits and between cycles, and
        /// forgets the worker at once. The count is reset, so GetCoreState returns RUNNING after a
        /// stop.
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
        /// Failure counter shared by reads, timeouts and callbacks. Failed reads and response
        /// timeouts add one, a completed RefreshValues or overlapped response sets it to 0, and
        /// worker errors set it to 10.
        /// </summary>
        int _failedcycles = 0;

        /// <summary>
        /// Set by the time-token callbacks to end the overlapped wait in DeviceCycle early.
        /// DeviceCycle clears it at the start and end of each overlapped cycle.
        /// </summary>
        protected bool MakeAnotherCycle { get; set; }
        /// <summary>
        /// Worker loop. Each pass waits, runs DeviceWork under a stopwatch and then finishes the
        /// cycle. On synchronous links it calls DeviceWork_PostWork directly; on overlapped links
        /// it queues a time-token job whose callbacks run the post-work. Any exception leaves the
        /// loop and sets the failure count to 10, so the worker ends and GetCoreState reports
        /// ERROR.
        /// </summary>
        void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;
                // Names the worker thread once, from the class name, so it can be identified while
                // debugging.
                if (System.Threading.Thread.CurrentThread.Name == null)
                    System.Threading.Thread.CurrentThread.Name = this.GetType().ToString() + " DeviceCycle";
                while (!bw.CancellationPending)
                {
                    // In overlapped mode the wait ends on cancellation, on a token callback, on an
                    // empty send queue, or after 451 waits of up to 100 ms each, about 45 seconds,
                    // whichever comes first.
                    int maxWait = 450;
                    int currentwaits = 0;

                    if (OverlappedLogicUsed)
                    {
                        while (!(
                              (currentwaits++ > maxWait) || bw.CancellationPending || MakeAnotherCycle || (MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.CountJobsWaitingToBeSent() == 0)
                               ))
                        {
                            _waitfor.WaitOne(100);
                        }

                        // Device Cycle: Time Token received || (~1 second passed && sending list is empty)
                        MakeAnotherCycle = false;
                        MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs(); // clear job list as this is SNMP logic (packet is lost if not arrived in the given time)
                    }
                    else
                    {
                        // Synchronous links just pause up to one second between cycles.
                        _waitfor.WaitOne(1000);
                    }

                    if (bw.CancellationPending)
                        break;
                    // Copies the flags so that one cycle uses one consistent pair even if
                    // ParseCommand changes them meanwhile. The refresh-now flag is cleared as it
                    // is taken.
                    var refreshmodeauto = _refreshmodeauto;
                    bool refreshnow = false;
                    if (_refreshnow)
                    {
                        refreshnow = true;
                        _refreshnow = false;
                    }
                    System.Diagnostics.Stopwatch sw = new Stopwatch();
                    // Alarm level 1 marks a cycle in progress, and DeviceWork's result then sets 0
                    // or 2. On overlapped links a true result only means the reads were queued.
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

                    if (!OverlappedLogicUsed) // non-overlapped work => simply end cylce
                    {
                        sw.Stop();
                        TTime.SetMomValue(Convert.ToString(sw.ElapsedMilliseconds), false, false, true);

                        DeviceWork_PostWork();
                    }
                    else // device logic is deferred partly to callbacks of overlapped SNMP reads
                    {
                        // add timetoken job and finish all device logic on token-dependent callback  
                        var timetokenjob = new MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.SNMPSendTimeTokenJob(sw, BRTL38_SNMPCycleToken, 20000 /* 20 sec timeout*/, BRTL38_SNMPCycleTokenTimeout);
                        // Queued after this cycle's read jobs. If the 20 s timeout fires instead,
                        // its callback still runs the post-work and releases the next cycle, but
                        // TTime keeps the previous cycle time.
                        MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.AddJob(timetokenjob);

                        MakeAnotherCycle = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Covers DeviceWork, the post-work and any CreateDocument run from here. The loop
                // is left, so this worker ends.
                _failedcycles = _faillimit * 2;
            }

        }


        /// <summary>
        /// End-of-cycle step. DeviceCycle runs it on synchronous links, and the token callbacks run
        /// it on overlapped ones. It updates the summary states and the capability-driven
        /// visibility, handles first-cycle setup and runs a pending document request.
        /// </summary>
        protected void DeviceWork_PostWork()
        {
            HandleBlockState();
            HandleDeviceCapabilities();
            if (_firstcycle)
            {
                // After the first full cycle, auto refresh is turned off and returns only through
                // CHANGEREFRESHMODE. With SNMP version 5, one V3 user-list refresh is queued at
                // this point.
                _firstcycle = false;
                _refreshmodeauto = false;
                if (IsV3ModeSupported())
                {
                    ParseCommand(DEVICE_BRTL38.BRTL38.CommandCodes.CommandCode.V3USER_REFRESH);
                }
            }
            AccessLevel.ControlVisible = (_factorymode) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // Writes the factory marker into the shared parameter set every cycle. Outside factory
            // mode the value is empty.
            _deviceparameters.SetValue("factory", "", "", (_factorymode) ? "bhe" : "");


            if (_makeDocument)
            {
                // The static overlapped switch is turned off while CreateDocument runs and then
                // restored. This sends its reads through the synchronous path, which refreshes
                // values as each batch arrives. Being static, the change applies to every instance
                // meanwhile. Pending overlapped jobs are dropped first.
                bool prevOverlappedState = DoOverlappedIfSerial;
                DoOverlappedIfSerial = false; //override it on screnshot maker 
                SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();

                _makeDocument = false;
                CreateDocument();

                DoOverlappedIfSerial = prevOverlappedState;
            }
            if (_dorecovery)
            {
                _dorecovery = false;
            }
        }






        /// <summary>
        /// Rolls block states into the summary fields. The main state alarms on a block error and
        /// latches on a parameter mismatch in any of LModule, HModule, CenterProp or GenProps. The
        /// external state uses ExtAlarms alone. The network and SNMP states only latch, because
        /// those blocks are checked for mismatch only.
        /// </summary>
        void HandleBlockState()
        {
            bool isalarm = false;
            bool islatch = false;

            isalarm = (LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError() || GenProps.IsBlockError());
            islatch = (LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch());
            DeviceMainState.IsAlarm = (isalarm) ? 1 : 0;

            DeviceMainState.IsLatchAlarm = (islatch) ? 1 : 0;

            #region EXTData
            isalarm = ExtAlarms.IsBlockError();
            islatch = ExtAlarms.IsParameterMismatch();
            ExternalState.IsAlarm = (isalarm) ? 1 : 0;

            ExternalState.IsLatchAlarm = (islatch) ? 1 : 0;
            #endregion

            #region NetWork
            islatch = NetworkSettings.IsParameterMismatch();
            NetworkSettingsState.IsLatchAlarm = (islatch) ? 1 : 0;
            #endregion

            #region SNMP
            islatch = SNMPSettings.IsParameterMismatch();
            SNMPSettingsState.IsLatchAlarm = (islatch) ? 1 : 0;
            #endregion




        }
        /// <summary>
        /// Flattens the SNMP fields of every block whose ID is in actids, in ID order and then
        /// registration order. A null argument gives an empty list.
        /// </summary>
        List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids, bool isFactory = true, bool IsIni = true)
        {
            List<object> actfields = new List<object>();

            if (devfields != null && actids != null)
            {
                foreach (var actid in actids)
                {
                    foreach (var devid in devfields)
                    {
                        if (devid.Item1 == actid)
                        {
                            actfields.AddRange(devid.Item2.GetSNMPFields(isFactory, IsIni));
                        }
                    }
                }
            }
            return actfields;
        }
        /// <summary>
        /// Groups the SNMP fields of the requested IDs into read batches. Blocks are taken in ID
        /// order, then registration order, and are never split. A block joins the current batch
        /// only if the combined count stays within the limit; otherwise it starts a new batch, even
        /// when it alone exceeds the limit. With a limit of 2, blocks of 1, 1 and 3 fields give
        /// batches of 2 and 3 fields.
        /// </summary>
        List<List<object>> GetFieldDoubleList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids, int batchSize = 15, bool isFactory = true, bool IsIni = true)
        {
            List<List<object>> actfieldsTable = new List<List<object>>();

            List<object> actbatch = null;
            List<object> currentList = null;
            batchSize = 2;

            if (devfields != null && actids != null)
            {
                foreach (var actid in actids)
                {
                    foreach (var devid in devfields)
                    {
                        if (devid.Item1 == actid)
                        {
                            currentList = devid.Item2.GetSNMPFields(isFactory, IsIni);
                            if ((actbatch != null) && (actbatch.Count + currentList.Count <= batchSize))
                            {
                                actbatch.AddRange(currentList);
                            }
                            else
                            {
                                // The block's returned list itself becomes the new batch, and
                                // later blocks that fit are appended to it.
                                actbatch = currentList;
                                actfieldsTable.Add(actbatch);
                            }
                        }
                    }
                }
            }
            return actfieldsTable;
        }
        /// <summary>
        /// Callback for DeviceConfigData that gathers field configs from every registered block in
        /// list order. If any block throws, the whole result is null rather than a partial list. A
        /// message box appears only when a debugger is attached.
        /// </summary>
        List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            var fieldlist = _deviceblocks;

            List<object> actproplist = new List<object>();
            if (fieldlist != null)
            {
                foreach (var fullitem in fieldlist)
                {
                    if (fullitem != null)
                    {
                        try
                        {
                            actproplist.AddRange(fullitem.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception ex)
                        {
                            if (Debugger.IsAttached)
                            {
                                MessageBox.Show($"GetConfig Error! {fullitem.Item2?.ToString()}");
                            }
                            return null;
                        }
                    }
                }
            }
            return actproplist;
        }

        /// <summary>
        /// Chooses the IDs to read this cycle: the optional ID matching the open tab, or all of
        /// them on a full read, with FACTORY_DATA only in factory mode. GEN_PROPS is appended last
        /// every time, so its batches follow all others.
        /// </summary>
        List<int> GetReadIDs(bool fullRead = false)
        {
            List<int> ids = new List<int>();
            if (TabSelect.MomText == ((int)CommandCode.MODEM_INFO).ToString() || fullRead)
            {
                ids.Add((int)CommandCode.MODEM_INFO);
            }
            if (TabSelect.MomText == ((int)CommandCode.NETWORK_SETTINGS).ToString() || fullRead)
            {
                ids.Add((int)CommandCode.NETWORK_SETTINGS);
            }
            if (TabSelect.MomText == ((int)CommandCode.ALARM_INFO).ToString() || fullRead)
            {
                ids.Add((int)CommandCode.ALARM_INFO);
            }
            if (TabSelect.MomText == ((int)CommandCode.NETWORK_SETTINGS).ToString() || fullRead)
            {
                ids.Add((int)CommandCode.NETWORK_SETTINGS);
            }

            if (TabSelect.MomText == ((int)CommandCode.SNMP_SETTINGS).ToString() || fullRead)
            {
                ids.Add((int)CommandCode.SNMP_SETTINGS);
            }
            if (TabSelect.MomText == ((int)CommandCode.EXTALARM_INFO).ToString() || fullRead)
            {
                ids.Add((int)CommandCode.EXTALARM_INFO);
            }
            if (_factorymode && (TabSelect.MomText == ((int)CommandCode.FACTORY_DATA).ToString() || fullRead))
            {
                ids.Add((int)CommandCode.FACTORY_DATA);
            }

            ids.Add((int)CommandCode.GEN_PROPS); // NOT OPTIONAL - OTHER PARAMS DEPEND ON GEN_PROPS
            return ids;
        }

        /// <summary>
        /// One read pass. Without a connection it returns false and reads nothing. Otherwise it
        /// sends the device-command fields, picks the field set from the display index, and reads
        /// either the custom IDs alone or one forced tab ID followed by the normal IDs. The result
        /// ANDs every batch read, so one failed batch makes it false.
        /// </summary>
        bool DeviceWork(bool refreshmodeauto = true,
            bool refreshnow = false,
            List<int> customReadIDs = null)
        {
            if (_actconnection != null)
            {
                // Calls SetField for every device-command field before any read, on every cycle.
                SetFields(_devcommands.FieldList, ActTargetIP);



                bool actresult = true;
                bool forinijson = true;
                bool forfactory = true;

                int index = 0;
                // Display index 0 asks for neither INI nor factory fields, 1 for INI only and 2
                // for factory only. Any other number, or unparsable text, keeps both flags true.
                if (int.TryParse(DisplayValueIndex.MomText, out index))
                {
                    switch (index)
                    {
                        case 0:
                            {
                                forfactory = false;
                                forinijson = false;
                                break;
                            }
                        case 1:
                            {
                                forfactory = false;
                                forinijson = true;
                                break;
                            }
                        case 2:
                            {
                                forfactory = true;
                                forinijson = false;
                                break;
                            }
                    }
                }

                // A full read on the first cycle after a start; otherwise only the open tab's ID
                // plus GEN_PROPS.
                var readIDs = GetReadIDs(_firstcycle);

                // Custom IDs, as CreateDocument passes them, replace the normal read. Only those
                // blocks are read, with refresh forced on, and then synced with both flags true.
                // The forced queue is left untouched for later cycles.
                if (customReadIDs != null && customReadIDs.Count > 0)
                {
                    var fields = GetFieldDoubleList(_deviceblocks, customReadIDs, 8, forfactory, forinijson);
                    foreach (var field in fields)
                    {
                        actresult &= ReadByDeviceList(field, refreshmodeauto, refreshnow, new RefreshSettings() { Refreshmodeauto = true, Refreshnow = true });
                    }
                    _deviceblocks.Where(x => customReadIDs.Contains(x.Item1))?.ToList()?.ForEach(x => x.Item2.SyncData(true, true));

                    return actresult;
                }
                int forcedID = 0;
                // At most one forced ID per cycle. Its blocks are read with refresh forced, one
                // occurrence of the ID is removed from the normal list, and its blocks are synced
                // with both flags true.
                if (_forceSyncQueue.TryDequeue(out forcedID))
                {
                    var fields = GetFieldDoubleList(_deviceblocks, new List<int>() { forcedID }, 24, forfactory, forinijson);
                    foreach (var field in fields)
                    {
                        actresult &= ReadByDeviceList(field, refreshmodeauto, refreshnow, new RefreshSettings() { Refreshmodeauto = true, Refreshnow = true });
                    }
                    readIDs.Remove(forcedID);
                    _deviceblocks.Where(x => x.Item1 == forcedID)?.ToList()?.ForEach(x => x.Item2.SyncData(true, true));
                }

                // The normal read passes the caller's refresh flags, so these blocks follow the
                // current auto-refresh setting.
                var terminallistfields = GetFieldDoubleList(_deviceblocks, readIDs, 24, forfactory, forinijson);
                foreach (var fieldonetocloud in terminallistfields)
                {
                    actresult &= ReadByDeviceList(fieldonetocloud, refreshmodeauto, refreshnow);
                }
                return actresult;
            }
            else
            {
                return false;
            }

        }


        /// <summary>
        /// Reads one batch. On serial or CSD links with the switch on, it only queues an overlapped
        /// request in chunks of 3 with a 12 s timeout. The values land later in the response
        /// callback, which receives the given RefreshSettings or, failing that, the call's own
        /// flags. Every other case reads synchronously in chunks of 8 with a 10 s timeout and runs
        /// RefreshValues after each successful batch. Each failed read adds one to the failure
        /// count.
        /// </summary>
        private bool ReadByDeviceList(List<object> devicelist, bool refreshmodeauto = true, bool refreshnow = false, RefreshSettings refreshSettings = null)
        {
            if ((_actconnection is ChannelSerial) || (_actconnection is ChannelCSD))
            {
                if (DoOverlappedIfSerial)
                {
                    if (_actconnection.Read(devicelist, out List<object> readlist, new ChannelSNMPBase.SNMP_Params() { SyncGet = false, PreferredChunkSize = 3, ReqTimeout = 12000, FallbackToSingleReRequest = false
                        , ResponseFunc = BRTL38_SNMPGetOverlappedResponseCallback
                        , GetResponseCallbackOptionalParam = (refreshSettings ?? new RefreshSettings() { Refreshmodeauto = refreshmodeauto, Refreshnow = refreshnow })
                        , ResponseTimeoutFunc = BRTL38_SNMPGetOverlappedResponseTimeoutCallback
                    }))
                    {
                        // the request now waits in the queue of the overlapped response manager, values are refreshed in the callback
                        return true;
                    }
                    else
                    {
                        _failedcycles = _failedcycles + 1;
                        return false;
                    }
                }
                else
                {
                    if (_actconnection.Read(devicelist, out List<object> readlist, new ChannelSNMPBase.SNMP_Params() { SyncGet = true, PreferredChunkSize = 8, ReqTimeout = 10000 }))
                    {
                        RefreshValues(refreshmodeauto, refreshnow);
                        return true;
                    }
                    else
                    {
                        _failedcycles = _failedcycles + 1;
                        return false;
                    }
                }
            }
            else
            {
                if (_actconnection.Read(devicelist, out List<object> readlist, new ChannelSNMPBase.SNMP_Params() { SyncGet = true, PreferredChunkSize = 8, ReqTimeout = 10000 }))
                {
                    RefreshValues(refreshmodeauto, refreshnow);
                    return true;
                }
                else
                {
                    _failedcycles = _failedcycles + 1;
                    return false;
                }
            }
        }

        /// <summary>
        /// Token callback that closes an overlapped cycle. It stops the stopwatch started in
        /// DeviceCycle, runs the post-work, stores the elapsed milliseconds in TTime, releases
        /// DeviceCycle's wait through MakeAnotherCycle and removes the token job from the manager.
        /// </summary>
        public void BRTL38_SNMPCycleToken(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
        {
            context.Stop();
            DeviceWork_PostWork();
            TTime.SetMomValue(Convert.ToString(context.ElapsedMilliseconds), false, false, true);

            this.MakeAnotherCycle = true;
            SNMPOverlappedResponseManager.Instance.KillJob(sender.RequestID);
        }
        /// <summary>
        /// Timeout path of the token. The post-work still runs and the next cycle is released, but
        /// the stopwatch is not stopped and TTime keeps its previous value.
        /// </summary>
        public void BRTL38_SNMPCycleTokenTimeout(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
        {
            this.DeviceWork_PostWork();

            this.MakeAnotherCycle = true;
        }
        /// <summary>
        /// Completes one overlapped read. It copies the response variables into the context's
        /// fields, then refreshes the blocks with the settings sent with the request, defaulting to
        /// auto refresh on and refresh-now off. Its reset of the failure count holds even when
        /// RefreshValues returns early without resetting it.
        /// </summary>
        public void BRTL38_SNMPGetOverlappedResponseCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context, IList<Lextm.SharpSnmpLib.Variable> response)
        {
            var refrsettings = new RefreshSettings();
            if ((context.GetResponseCallbackOptionalParam != null) && (context.GetResponseCallbackOptionalParam is RefreshSettings))
            {
                refrsettings = (RefreshSettings)context.GetResponseCallbackOptionalParam;
            }
            ChannelSNMPBase.ParseResponseFieldValues(context.Fields, response);
            RefreshValues(refrsettings.Refreshmodeauto, refrsettings.Refreshnow);

            _failedcycles = 0;
        }

        /// <summary>
        /// Each timed-out batch counts as one failure toward the ERROR limit in GetCoreState.
        /// </summary>
        public void BRTL38_SNMPGetOverlappedResponseTimeoutCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context)
        {
            _failedcycles = _failedcycles + 1;
        }

        /// <summary>
        /// Pushes freshly read values into the blocks and writes their fields back through
        /// SetFields. It runs after every synchronous batch and every overlapped response, so once
        /// per batch. The user and config actions queued by ParseCommand run near the end, on
        /// whichever thread made this call.
        /// </summary>
        private void RefreshValues(bool refreshmodeauto = true, bool refreshnow = false)
        {
            #region refresh


            // The community and debug blocks sync before the alarm check, so they update even on
            // calls that stop at the empty alarm list.
            CommunitySettings.SyncData(refreshmodeauto, refreshnow);
            SetFields(CommunitySettings.FieldList, ActTargetIP);

            DebugData.SyncData(refreshmodeauto, refreshnow);
            SetFields(DebugData.FieldList, ActTargetIP);

            CenterAlarm.SyncData(refreshmodeauto, refreshnow);
            SetFields(CenterAlarm.FieldList, ActTargetIP);
            // The GEN_PROPS batches come last and the alarm word in one of them, so the batches
            // before it find an empty alarm list: the blocks below wait for the batch that reads it.
            if (CenterAlarm.GetAlarmStateList().Count == 0)
                return;

            GenProps.SyncData(refreshmodeauto, refreshnow);
            SetFields(GenProps.FieldList, ActTargetIP);

            CenterProp.SyncData(refreshmodeauto, refreshnow);
            CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(CenterProp.FieldList, ActTargetIP);

            AutoMask.SyncData(refreshmodeauto, refreshnow);
            AutoMask.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(AutoMask.FieldList, ActTargetIP);

            // A disabled module is skipped entirely: no sync, no alarms and no field writes. The
            // adaptive gain state comes from CenterProp, which is already synced above.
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

            // PowerMan is synced when the device names the power manager among its capabilities,
            // as CreateDocument gates that screen (FEAT, which FactorySettings reads, is read in
            // factory mode only).
            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_POWER_MAGR))
            {
                PowerMan.SyncData(refreshmodeauto, refreshnow);
                PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                SetFields(PowerMan.FieldList, ActTargetIP);
            }

            // A block whose tab is open gets auto refresh passed as false, while refresh-now
            // passes unchanged. The same holds for the network, SNMP and factory blocks below.
            bool onExternalTab = (_tabselect.MomText == ((int)CommandCode.EXTALARM_INFO).ToString());
            ExtAlarms.SyncData(refreshmodeauto && !onExternalTab, refreshnow);
            ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(ExtAlarms.FieldList, ActTargetIP);

            ModemInfo.SyncData(refreshmodeauto, refreshnow);
            ModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            SetFields(ModemInfo.FieldList, ActTargetIP);

            // Network and SNMP fields are written before their sync, the reverse of the order used
            // for the blocks above.
            SetFields(NetworkSettings.FieldList, ActTargetIP);
            bool onnetworksettingstab = (_tabselect.MomText == ((int)CommandCode.NETWORK_SETTINGS).ToString());
            NetworkSettings.SyncData(refreshmodeauto && !(onnetworksettingstab), refreshnow);

            SetFields(SNMPSettings.FieldList, ActTargetIP);
            bool onsnmpsettingstab = (_tabselect.MomText == ((int)CommandCode.SNMP_SETTINGS).ToString());
            SNMPSettings.SyncData(refreshmodeauto && !(onsnmpsettingstab), refreshnow);

            DevCapabilities.SyncData(refreshmodeauto, refreshnow);

            bool onfactorymodetab = (_tabselect.MomText == ((int)CommandCode.FACTORY_DATA).ToString());
            FactorySettings.SyncData(refreshmodeauto && !onfactorymodetab, refreshnow);
            // The calibration tables sync with the plain flags even while the factory tab is open.
            // Outside factory mode they are not registered, so no read supplies them with values.
            FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkMuteTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownReflectedTable.SyncData(refreshmodeauto, refreshnow);
            SetFields(FactorySettings.FieldList, ActTargetIP);
            // The FEAT refresh is skipped while factory sub-tab "1" is shown. In factory mode it
            // is called again below unless the factory screen is open.
            if (_factoryTabIndex.MomText != "1")
            {
                FactorySettings.RefreshFEAT();
            }
            SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);

            SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);

            SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.UplinkMuteTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownReflectedTable.FieldList, ActTargetIP);

            DevCommands.SyncData(refreshmodeauto, refreshnow);


            // The alarm mask refreshes unless the alarm tab is open. The auto-shutdown mask
            // refreshes unless its screen is open, though refresh-now overrides that.
            CenterAlarm.RefreshAlarmMask(!(_tabselect.MomText == ((int)CommandCode.ALARM_INFO).ToString()));
            AutoMask.RefreshAutoMask(!(_tabselect.MomText == ((int)AUTOMASKSCREEN).ToString()) || refreshnow);

            if (_factorymode)
            {
                if (_tabselect.MomText != ((int)FACTORYSCREEN).ToString())
                {
                    FactorySettings.RefreshFEAT();
                }


            }

            // Queued user-management and configuration actions run here, on the polling thread or
            // callback that called RefreshValues.
            UserManager.ExecuteAction();
            ConfigManager.ExecuteAction();
            // With SNMP version 5, all five SNMP settings rows get the V3 user names once the user
            // manager holds a list.
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int version = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version);
                if (version == 5)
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


            #endregion
            // Reached only when the alarm list was non-empty. A call that stops at the alarm check
            // leaves the count unchanged.
            _failedcycles = 0;
        }

        #region setget

        /// <summary>
        /// Collects, across all registered blocks, the fields whose CmdOn flag is set.
        /// </summary>
        private List<SNMPCommandField> GetSetList()
        {
            List<SNMPCommandField> setlist = new List<SNMPCommandField>();
            foreach (var block in DeviceBlocks)
            {
                List<SNMPCommandField> commandfields = block.Item2.GetFields().Where(x => x.FieldObject.CmdOn).ToList();
                setlist.AddRange(commandfields);
            }
            return setlist;
        }

        /// <summary>
        /// Reads each field at the given address and returns how many succeeded. A null list gives
        /// 0.
        /// </summary>
        private int ReadFields(List<SNMPCommandField> fieldstoread, System.Net.IPAddress actip)
        {
            int results = 0;
            if (fieldstoread != null)
            {

                foreach (var actfield in fieldstoread)
                {
                    if (actfield.ReadField(actip))
                    {
                        results++;
                    }
                }


            }
            return results;
        }

        /// <summary>
        /// Calls SetField on each field for the target address and returns how many reported
        /// success. A null list gives 0.
        /// </summary>
        private int SetFields(List<SNMPCommandField> fieldstoset, System.Net.IPAddress actip)
        {
            int results = 0;
            if (fieldstoset != null)
            {
                foreach (var actfield in fieldstoset)
                {
                    if (actfield.SetField(actip))
                    {
                        results++;

                    }
                }
            }
            return results;
        }

        #endregion

        /// <summary>
        /// Saves a screenshot of the given window, named by the device type and serial joined with
        /// no separator; type X with serial 123 gives X123. Without GenProps the name is empty.
        /// </summary>
        public void Capture_Click(System.Windows.Window act)
        {
            string screenshotName = "";

            if ((GenProps != null))
            {
                screenshotName = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
            }
            HelperClass.CreateScreenShot(act, screenshotName);
        }

        /// <summary>
        /// Builds a screenshot document of every screen the device supports. It shows a wait window
        /// over the main window and then makes two passes. The first pass reads each screen's data,
        /// the device screen once per display index. The second switches screens again and captures
        /// the main window for each one through the UI dispatcher. The captures are combined into
        /// one document in the current directory and then deleted.
        /// </summary>
        private void CreateDocument()
        {
            // Updates the status label on the UI thread. Any error, including a label that was
            // never created, is swallowed.
            void ChangeStatus(string newStatus, Label label)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        label.Content = $"Current Screen: {newStatus}";
                    }
                    catch { }
                });
            }

            string devicetype = GenProps.DeviceType.FieldObject.MomText;

            int delaybyscreen = 150;

            // A numeric serial is rewritten through int, so leading zeros drop: "00123" becomes
            // "123". A non-numeric serial is used as it is.
            int snnumint = 0;
            string filedSNString = GenProps.SerialNumber.FieldObject.MomText;
            if (int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out snnumint))
            {
                filedSNString = snnumint.ToString();
            }



            string timeexport = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

            // The name combines the type, SN plus serial, factory or user, and a local timestamp
            // in yyyy-MM-dd_HH-mm-ss form.
            string docName = $"{devicetype}_SN{filedSNString}_screenshots_{((_factorymode) ? "factory" : "user")}_{timeexport}";

            Label autoFactoryLabel = null;
            Window webSetupWindow = null;
            // The wait window is built and shown on the UI thread with the main window's size and
            // position. If that fails, its reference is cleared, the error is shown and the run
            // continues without it.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {

                    webSetupWindow = new Window();
                    StackPanel webSetupWindowSp = new StackPanel();
                    webSetupWindowSp.HorizontalAlignment = HorizontalAlignment.Center;
                    webSetupWindowSp.VerticalAlignment = VerticalAlignment.Center;
                    Label titleLabel = new Label();
                    titleLabel.HorizontalAlignment = HorizontalAlignment.Center;
                    titleLabel.VerticalAlignment = VerticalAlignment.Center;
                    titleLabel.Content = $"Please Wait!";
                    titleLabel.FontSize = 50;
                    webSetupWindowSp.Children.Add(titleLabel);
                    Label webiptext = new Label();
                    webiptext.HorizontalAlignment = HorizontalAlignment.Center;
                    webiptext.VerticalAlignment = VerticalAlignment.Center;
                    webiptext.Content = $"Document {docName} being created.";
                    webSetupWindowSp.Children.Add(webiptext);
                    autoFactoryLabel = new Label();
                    autoFactoryLabel.HorizontalAlignment = HorizontalAlignment.Center;
                    autoFactoryLabel.VerticalAlignment = VerticalAlignment.Center;
                    autoFactoryLabel.Content = string.Empty;
                    webSetupWindowSp.Children.Add(autoFactoryLabel);


                    webSetupWindow.Content = webSetupWindowSp;
                    webSetupWindow.Height = System.Windows.Application.Current.MainWindow.Height;
                    webSetupWindow.Width = System.Windows.Application.Current.MainWindow.Width;
                    webSetupWindow.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    webSetupWindow.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    webSetupWindow.Left = System.Windows.Application.Current.MainWindow.Left;
                    webSetupWindow.Top = System.Windows.Application.Current.MainWindow.Top;
                    webSetupWindow.Show();
                }
                catch (Exception e)
                {
                    webSetupWindow = null;
                    System.Windows.MessageBox.Show(e.Message);
                }
            });






            List<string> screens = new List<string>();

            // Captures the main window and records the file name. Every call goes through the
            // dispatcher and swallows errors, so a failed capture simply leaves that screen out.
            void TakeScreenshot(List<string> screenList)
            {
                HelperClass.CreateScreenShot(System.Windows.Application.Current.MainWindow, out string name, "");
                screenList.Add(name);
            };

            // First pass: reads and refreshes data screen by screen with custom read IDs. The
            // second pass then only refreshes and captures.
            var readonlyIDs = new List<int>() { (int)CommandCode.GEN_PROPS };

            // The device screen is read once for each display index 0, 1 and 2, since each index
            // makes DeviceWork request a different field set.
            TabSelect.MomText = ((int)DEVICESCREEN).ToString();
            ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            ChangeStatus("Device Screen, Read values", autoFactoryLabel);
            System.Threading.Thread.Sleep(delaybyscreen);
            DeviceWork(true, true, readonlyIDs);
            RefreshValues(true, true);
            System.Threading.Thread.Sleep(delaybyscreen);

            ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            ChangeStatus("Device Screen, INI values", autoFactoryLabel);
            System.Threading.Thread.Sleep(delaybyscreen);
            DeviceWork(true, true, readonlyIDs);
            RefreshValues(true, true);
            System.Threading.Thread.Sleep(delaybyscreen);
            ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            ChangeStatus("Device Screen, Factory values", autoFactoryLabel);
            System.Threading.Thread.Sleep(delaybyscreen);
            DeviceWork(true, true, readonlyIDs);
            RefreshValues(true, true);
            System.Threading.Thread.Sleep(delaybyscreen);

            // Optional screens are included by the same capability flags that
            // HandleDeviceCapabilities uses for visibility.
            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_POWER_MAGR))
            {
                readonlyIDs.Clear();
                readonlyIDs.Add((int)CommandCode.GEN_PROPS); // NOT OPTIONAL - OTHER PARAMS DEPEND ON GEN_PROPS
                TabSelect.MomText = ((int)POWERMANAGERSCREEN).ToString();
                System.Threading.Thread.Sleep(delaybyscreen);
                DeviceWork(true, true, readonlyIDs);
                RefreshValues(true, true);
            }

            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_CONVERTER_EXTALARM))
            {
                readonlyIDs.Clear();
                readonlyIDs.Add((int)CommandCode.EXTALARM_INFO);
                TabSelect.MomText = ((int)EXTALARMSCREEN).ToString();
                ChangeStatus("External Alarms Screen", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                DeviceWork(true, true, readonlyIDs);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
            }

            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_GSM_MODEM))
            {
                readonlyIDs.Clear();
                readonlyIDs.Add((int)CommandCode.MODEM_INFO);
                TabSelect.MomText = ((int)MODEMSCREEN).ToString();
                ChangeStatus("Modem Settings Screen", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                DeviceWork(true, true, readonlyIDs);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
            }

            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_AUTOMASK))
            {
                readonlyIDs.Clear();
                readonlyIDs.Add((int)CommandCode.NETWORK_SETTINGS);
                TabSelect.MomText = ((int)NETWORKSCREEN).ToString();
                ChangeStatus("Network Settings Screen", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                DeviceWork(true, true, readonlyIDs);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);

                readonlyIDs.Clear();
                readonlyIDs.Add((int)CommandCode.SNMP_SETTINGS);
                TabSelect.MomText = ((int)SNMPSCREEN).ToString();
                ChangeStatus("SNMP Settings Screen", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                DeviceWork(true, true, readonlyIDs);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);

            }

            // Function code 103 gates the auto-shutdown screen in both passes.
            if (DevCapabilities.IsFunctionAvailable(103))
            {
                readonlyIDs.Clear();
                readonlyIDs.Add((int)AUTOMASKSCREEN);
                TabSelect.MomText = ((int)AUTOMASKSCREEN).ToString();
                ChangeStatus("Auto Shutdown Settings Screen", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                DeviceWork(true, true, readonlyIDs);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
            }

            // In factory mode, the FACTORY_DATA blocks are read and FEAT is refreshed once, with
            // factory sub-tab 0 selected.
            if (_factorymode)
            {
                TabSelect.MomText = ((int)FACTORYSCREEN).ToString();
                readonlyIDs.Clear();
                readonlyIDs.Add((int)CommandCode.FACTORY_DATA);
                System.Threading.Thread.Sleep(delaybyscreen);
                FactoryTabIndex.MomText = "0";
                ChangeStatus("Factory Screen 1", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                DeviceWork(true, true, readonlyIDs);
                RefreshValues(true, true);
                FactorySettings.RefreshFEAT();
                System.Threading.Thread.Sleep(delaybyscreen);
            }
            // Second pass: each screen is selected and refreshed from values already held, then
            // captured. A 150 ms pause comes before and after every capture.
            TabSelect.MomText = ((int)DEVICESCREEN).ToString();
            ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            ChangeStatus("Device Screen, Read values", autoFactoryLabel);
            RefreshValues(true, true);
            System.Threading.Thread.Sleep(delaybyscreen);
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            { try { TakeScreenshot(screens); } catch { } });
            System.Threading.Thread.Sleep(delaybyscreen);

            ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            ChangeStatus("Device Screen, INI values", autoFactoryLabel);
            RefreshValues(true, true);
            System.Threading.Thread.Sleep(delaybyscreen);
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            { try { TakeScreenshot(screens); } catch { } });
            System.Threading.Thread.Sleep(delaybyscreen);
            ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            ChangeStatus("Device Screen, Factory values", autoFactoryLabel);
            RefreshValues(true, true);
            System.Threading.Thread.Sleep(delaybyscreen);
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            { try { TakeScreenshot(screens); } catch { } });
            System.Threading.Thread.Sleep(delaybyscreen);

            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_POWER_MAGR))
            {
                TabSelect.MomText = ((int)POWERMANAGERSCREEN).ToString();
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);
            }

            RefreshValues(true, true);
            TabSelect.MomText = ((int)ALARMSCREEN).ToString();
            ChangeStatus("Alarm Screen", autoFactoryLabel);
            RefreshValues(true, true);
            System.Threading.Thread.Sleep(delaybyscreen);
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            { try { TakeScreenshot(screens); } catch { } });
            System.Threading.Thread.Sleep(delaybyscreen);

            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_CONVERTER_EXTALARM))
            {
                TabSelect.MomText = ((int)EXTALARMSCREEN).ToString();
                ChangeStatus("External Alarms Screen", autoFactoryLabel);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);
            }

            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_GSM_MODEM))
            {
                TabSelect.MomText = ((int)MODEMSCREEN).ToString();
                ChangeStatus("Modem Settings Screen", autoFactoryLabel);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);
            }

            if (DevCapabilities.IsFunctionAvailable((int)CommandCode.DEV_FUNC_AUTOMASK))
            {
                TabSelect.MomText = ((int)NETWORKSCREEN).ToString();
                ChangeStatus("Network Settings Screen", autoFactoryLabel);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);
                TabSelect.MomText = ((int)SNMPSCREEN).ToString();
                ChangeStatus("SNMP Settings Screen", autoFactoryLabel);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);

            }

            if (DevCapabilities.IsFunctionAvailable(103))
            {
                TabSelect.MomText = ((int)AUTOMASKSCREEN).ToString();
                ChangeStatus("Auto Shutdown Settings Screen", autoFactoryLabel);
                ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
                ChangeStatus("Auto Shutdown Settings Screen, Read values", autoFactoryLabel);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);
                ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
                ChangeStatus("Auto Shutdown Settings Screen, INI values", autoFactoryLabel);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);
                ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
                ChangeStatus("Auto Shutdown Settings Screen, Factory values", autoFactoryLabel);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);
            }

            // Factory screens are captured on sub-tabs 0 to 3. Sub-tab 1 relies on the explicit
            // FEAT refresh, because RefreshValues skips its first FEAT refresh there.
            if (_factorymode)
            {
                TabSelect.MomText = ((int)FACTORYSCREEN).ToString();
                FactoryTabIndex.MomText = "0";
                ChangeStatus("Factory Screen 1", autoFactoryLabel);
                RefreshValues(true, true);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);

                FactoryTabIndex.MomText = "1";
                ChangeStatus("Factory Screen 2", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                RefreshValues(true, true);
                FactorySettings.RefreshFEAT();

                System.Threading.Thread.Sleep(delaybyscreen);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);

                FactoryTabIndex.MomText = "2";
                ChangeStatus("Factory Screen 3", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                RefreshValues(true, true);
                FactorySettings.RefreshFEAT();
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);

                FactoryTabIndex.MomText = "3";
                ChangeStatus("Factory Screen 4", autoFactoryLabel);
                System.Threading.Thread.Sleep(delaybyscreen);
                RefreshValues(true, true);
                FactorySettings.RefreshFEAT();
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Threading.Thread.Sleep(delaybyscreen);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                { try { TakeScreenshot(screens); } catch { } });
                System.Threading.Thread.Sleep(delaybyscreen);

            }
            // Hides the wait window and builds the document from the captured files in the current
            // directory. After a 1.5 s pause it deletes the captures, ignoring any file that
            // cannot be deleted.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                try { webSetupWindow?.Hide(); webSetupWindow = null; } catch { };
            });
            HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, screens, null);
            System.Threading.Thread.Sleep(1500);
            foreach (var item in screens)
            {
                try
                {
                    System.IO.File.Delete(item);
                }
                catch { }
            }
        }

        /// <summary>
        /// True only when the connection's SNMPVERSION parses to 5. A missing connection, key or
        /// number gives false, since a failed parse sets version to 0.
        /// </summary>
        protected bool IsV3ModeSupported()
        {
            if (_actconnection?.GetConnectionParameters()?.ContainsKey("SNMPVERSION") ?? false)
            {
                int version = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version);
                if (version == 5)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the manual for the current device type on a thread-pool task. Any exception
        /// becomes a false result carrying the exception message.
        /// </summary>
        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            Tuple<bool, string> retVal = new Tuple<bool, string>(false, string.Empty);
            try
            {
                retVal = await Task.Run(() => CommonHelpers.HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
            }
            catch (Exception e)
            {
                retVal = new Tuple<bool, string>(false, e.Message);
                return retVal;
            }
            return retVal;
        }

        #region Overlapped
        /// <summary>
        /// Refresh flags carried through an overlapped request to its response callback. The
        /// defaults are auto refresh on and refresh-now off, the same values the callback uses when
        /// none arrive.
        /// </summary>
        public class RefreshSettings
        {
            public RefreshSettings()
            {

            }

            public bool Refreshnow { set; get; }
            public bool Refreshmodeauto { set; get; } = true;
        }
        #endregion
    }



}
