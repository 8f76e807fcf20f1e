/*
 * Drives a single device connection by polling SNMP fields into parameter blocks, writing pending
 * values back, and exposing the results as bindable fields for the UI. The constructor builds
 * every block around one shared BRPL25Parameters store and registers each in _deviceblocks with a
 * screen id. That id decides which blocks a cycle reads. It then starts a BackgroundWorker whose
 * DeviceCycle loop calls DeviceWork. For serial and CSD channels, reads are queued as asynchronous
 * jobs and a timing token runs the post-work once they are answered; for other channels, reads are
 * synchronous and post-work follows at once. UI commands arrive through ParseCommand, which mostly
 * sets flags or queues actions that the worker consumes. _failedcycles, raised on failed reads and
 * reset on success, drives GetCoreState.
 */
using MelveTro;
using static MelveTro.SnmpMessageExtensionSerial;
using EllaNix;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using CommonHelpers;
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using DEVICE_BRPL38.ParameterBlocks;
using CommonDeviceModules.UserControls;
using CommonDeviceModules.UserManagement;
using DEVICE_BRPL38.BRTS28.ConfigManagement;
using System.Diagnostics;

namespace DEVICE_BRPL25
{
   /// <summary>
   /// Holds all per-connection state. Its public properties are the binding surface the device
   /// screens use, and its worker thread is the only place where device I/O starts.
   /// </summary>
   public class CoreBRPL25
   {
      private const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";//if found in the switch list, then the user can see the documentation button
      /// <summary>
      /// Screen ids serve both as the tab codes compared with TabSelect.MomText as strings and as
      /// the tags on _deviceblocks entries. Changing a value therefore changes both which tab
      /// triggers a read and which blocks get read.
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
      private const int SNMPCOMMUNITIYSCREEN = 8;
      private const int EXTALARMSCREEN = 9;
      private const int MODEMSCREEN = 10;
      private const int GPRSMODEMSCREEN = 11;

      /// <summary>
      /// Function indexes passed to DevCapabilities.IsFunctionAvailable. They control field
      /// visibility in HandleDeviceCapabilities, extra reads in GetReadIDs, and which screens
      /// CreateDocument captures.
      /// </summary>
      private const int FUNC_MAJORALARM = 0;
      private const int FUNC_FAN = 2;
      private const int FUNC_EXTALARM = 3;
      private const int FUNC_MODEM = 4;
      private const int FUNC_TAMPER = 6;
      private const int FUNC_ALARMDRY = 7;
      private const int FUNC_ADAPTIVEGAIN = 9;
      private const int FUNC_MUTING = 10;
      private const int FUNC_POWERMANAGER = 20;
      private const int FUNC_MUTINGSPEED = 23;

      /// <summary>
      /// Copied once at the start of each worker cycle and passed down to every block's SyncData.
      /// CHANGEREFRESHMODE sets it, and the first post-work pass forces it to false.
      /// </summary>
      private bool _refreshmodeauto;
      /// <summary>
      /// One-shot request set by REFRESHNOW. DeviceCycle reads and clears it, turning it into
      /// forceupdate for exactly one cycle.
      /// </summary>
      private bool _refreshnow;
      /// <summary>
      /// Set only by CheckFactoryMode in the constructor. It decides whether factory blocks are
      /// registered and read, whether AccessLevel is shown, and whether the document name says
      /// factory or user.
      /// </summary>
      private bool _factorymode;
      private bool _dorecovery;
      /// <summary>
      /// Both flags are requests raised on the caller's thread by ParseCommand. DeviceWork_PostWork
      /// carries them out on the worker side, after a cycle's values are synced, and clears them.
      /// </summary>
      private bool _makeDocument = false;
      private bool _doFactoryFirstTime = false;
      /// <summary>
      /// Tab ids are enqueued by _tabselect_PropertyChanged on whatever thread changes the tab.
      /// OverlappedMode dequeues them on the worker, one per cycle, so a concurrent queue is
      /// needed. Several quick tab changes are served one id per cycle in arrival order.
      /// </summary>
      private ConcurrentQueue<int> _forceSyncQueue = new ConcurrentQueue<int>();
      /// <summary>
      /// A single store handed to every block's constructor. DeviceWork_PostWork also writes the
      /// "factory" key into it directly on each pass.
      /// </summary>
      private BRPL25Parameters _deviceparameters;
      /// <summary>
      /// Pairs of screen id and block. GetFieldList and GetFieldDoubleList walk this list in order
      /// for each requested id, so insertion order is the order fields are requested. GetConfigList
      /// and CHANGEDIPSLAY visit every entry regardless of id.
      /// </summary>
      private List<Tuple<int, DevParamBlock>> _deviceblocks = new List<Tuple<int, DevParamBlock>>();
      private StressTest _stresser;
      private DevConfigDisplay _configinfo;
      private DeviceConfigData _configmanager;
      private UserManagementData _usermanager;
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
      private FactoryData _factorysettings;
      private PowerManager _powerman;
      private ExternalAlarms _extAlarms;
      private ModemParameters _modemInfo;
      private GPRSModemParameters _gprsmodemInfo;
      private DebugParameters _debugdata;

      private CommandField _displayvalueindex;
      private CommandField _tabselect;
      private CommandField _factoryTabIndex;
      private CommandField _accesslevel;
      private CommandField _documentMode;

      private IConnection _actconnection;
      private IPAddress _acttargetip;
      /// <summary>
      /// Replaced on every StartWorker and set to null by StopWorker, so at most one worker is
      /// referenced at a time.
      /// </summary>
      private BackgroundWorker _deviceworker = null;
      /// <summary>
      /// Created signaled, so the first wait in DeviceCycle returns at once. Later waits behave as
      /// timed pauses of 100 ms or 1000 ms unless the event is set.
      /// </summary>
      private AutoResetEvent _waitfor;
      /// <summary>
      /// Goes up on every failed read or response timeout and back to 0 on any successful refresh.
      /// With _faillimit 3, GetCoreState flips to ERROR on the fourth consecutive failure. Worker
      /// exceptions set it straight to 6.
      /// </summary>
      private int _failedcycles = 0;
      /// <summary>
      /// True until the first DeviceWork_PostWork pass after each StartWorker, which runs the
      /// one-time refresh-mode reset and SNMP v3 checks.
      /// </summary>
      private bool _firstcycle = true;
      private int _faillimit = 3;
      private CommandField _ctime;
      /// <summary>
      /// TTime carries the last measured cycle duration in milliseconds, and its alarm level shows
      /// whether that cycle's DeviceWork succeeded.
      /// </summary>
      private CommandField _ttime;

      private CommandField _modemstate;
      private CommandField _gprsmodemstate;
      private CommandField _extAlarmState;
      private CommandField _snmpUserManagerState;

      private CommandField _devicemainstate;
      private CommandField _powermanagerstate;
      private CommandField _networksettingsstate;
      private CommandField _snmpsettingsstate;

      private SubWindow<NetworkSettingsWindow> _networkwin;
      private SubWindow<W_SNMPSettings> _snmpsettingswin;

      /// <summary>
      /// All blocks, fields and windows must exist before the last line runs. Start launches the
      /// worker thread, which touches them immediately, so building this object begins device
      /// communication.
      /// </summary>
      public CoreBRPL25(Dictionary<string, string> connectionparameters, IConnection actchannel)
      {
         _refreshmodeauto = true;
         _refreshnow = false;
         _actconnection = actchannel;

         // Initial state signaled: the first DeviceCycle wait passes without delay.
         _waitfor = new AutoResetEvent(true);
         // Indexing throws KeyNotFoundException when "IP" is absent. An unparsable address leaves
         // _acttargetip null, and that null is then passed to every SetFields and Read call.
         IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

         _deviceparameters = new BRPL25Parameters();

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
         _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);
         _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters);
         _modemInfo = new ModemParameters(connectionparameters, _deviceparameters);
         _gprsmodemInfo = new GPRSModemParameters(connectionparameters, _deviceparameters);
         _debugdata = new DebugParameters(connectionparameters, _deviceparameters);

         // The stress test drives the device through the command block and the factory data block
         // that were just created.
         _stresser = new StressTest(_devcommands, _factorysettings);



         // Every block tagged POWERMANAGERSCREEN is read on every cycle, because GetReadIDs always
         // puts that id first. This group is therefore the base set polled whatever tab is shown,
         // not only the power manager screen.
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, DevCommands));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, DevCapabilities));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, GenProps));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, CenterProp));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, CenterAlarm));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, LModule));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, HModule));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, CommunitySettings));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, PowerMan));
         // These blocks carry their own screen id. They are read when GetReadIDs includes that id,
         // which happens for all ids on non-serial channels but only for the selected tab in
         // overlapped mode, or when the id is forced through _forceSyncQueue.
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(NETWORKSCREEN, NetworkSettings));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(SNMPSCREEN, SNMPSettings));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(EXTALARMSCREEN, ExtAlarms));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(MODEMSCREEN, ModemInfo));
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(GPRSMODEMSCREEN, GPRSModemInfo));
         // DebugData is tagged FACTORYSCREEN, so it is read only when that id is requested, and
         // GetReadIDs requests it only in factory mode.
         _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, DebugData));

         // Factory blocks and tables are registered only in factory mode. Outside it they are
         // never read, though RefreshValues still calls SyncData and SetFields on them.
         if (CheckFactoryMode(connectionparameters))
         {
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkALCTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkALCTable));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkForwardTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkForwardTable));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkOverdTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkOverdTable));

            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.UplinkGainCompTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, FactorySettings.DownlinkGainCompTable));
         }

         _usermanager = new UserManagementData();

         _ctime = new CommandField("Cycle Time");
         _ttime = new CommandField("Cycle Time");

         _tabselect = new CommandField();
         _factoryTabIndex = new CommandField();
         _accesslevel = new CommandField();
         _displayvalueindex = new CommandField();
         _documentMode = new CommandField();

         _networkwin = new SubWindow<NetworkSettingsWindow>();
         _snmpsettingswin = new SubWindow<W_SNMPSettings>();


         _configinfo = new DevConfigDisplay();
         // The config manager gets the display's change callback and GetConfigList. This lets it
         // gather field configuration from every registered block when saving or applying.
         _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

         _devicemainstate = new CommandField();
         _powermanagerstate = new CommandField();
         _networksettingsstate = new CommandField();
         _snmpsettingsstate = new CommandField();
         _snmpUserManagerState = new CommandField();
         _extAlarmState = new CommandField();
         _modemstate = new CommandField();
         _gprsmodemstate = new CommandField();

         // Must run after _documentMode is constructed, because ProcessSwitches sets its
         // visibility.
         ProcessSwitches(connectionparameters);

         // Subscribed before Start so tab changes made during the very first cycle already clear
         // stale jobs and force a sync.
         _tabselect.PropertyChanged += _tabselect_PropertyChanged;
         Start(connectionparameters);
      }

      /// <summary>
      /// Reacts only to MomText changes, and runs on whichever thread sets the tab: the UI, or the
      /// worker in DeviceWork_PostWork and CreateDocument. Unsent overlapped jobs are dropped on
      /// every change, even to non-numeric text. Only network, SNMP, external alarm, modem and GPRS
      /// modem ids are queued for a forced read. For example, a change to "3" enqueues 3, while "0"
      /// or "7" enqueue nothing.
      /// </summary>
      void _tabselect_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName.Contains("MomText"))
         {
            string tabcode = _tabselect.MomText;
            SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();

            int tab = -1;
            if (int.TryParse(tabcode, out tab))
               if (tab == NETWORKSCREEN || tab == SNMPSCREEN || tab == EXTALARMSCREEN || tab == MODEMSCREEN || tab == GPRSMODEMSCREEN)
                  _forceSyncQueue.Enqueue(tab);
         }
      }

      /// <summary>
      /// Returns the live list, not a copy; callers that add or remove entries change what the
      /// worker reads.
      /// </summary>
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

      public UserManagementData UserManager
      {
         get { return _usermanager; }
      }

      public DeviceCommands DevCommands
      {
         get { return _devcommands; }
      }

      public SnmpCommunities CommunitySettings
      {
         get { return _communitySettings; }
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

      public GPRSModemParameters GPRSModemInfo
      {
         get { return _gprsmodemInfo; }
      }

      public DebugParameters DebugData
      {
         get { return _debugdata; }
      }

      /// <summary>
      /// Holds the display index set by CHANGEDIPSLAY. OverlappedMode parses it each cycle to pick
      /// the field subset requested.
      /// </summary>
      public CommandField DisplayValueIndex
      {
         get { return _displayvalueindex; }
      }

      /// <summary>
      /// Its MomText is the selected screen id as a string. Several methods compare it with the
      /// screen constants, and setting it fires _tabselect_PropertyChanged.
      /// </summary>
      public CommandField TabSelect
      {
         get { return _tabselect; }
      }

      /// <summary>
      /// Selects the factory sub-tab; CreateDocument steps it through "0" to "3" for its captures.
      /// </summary>
      public CommandField FactoryTabIndex
      {
         get { return _factoryTabIndex; }
      }

      /// <summary>
      /// Its visibility follows _factorymode and is reapplied on every post-work pass.
      /// </summary>
      public CommandField AccessLevel
      {
         get { return _accesslevel; }
      }

      /// <summary>
      /// Visibility is set once by ProcessSwitches from the connection parameter keys.
      /// </summary>
      public CommandField DocumentMode
      {
         get { return _documentMode; }
      }

      public IConnection ActConnection
      {
         get { return _actconnection; }
      }
      /// <summary>
      /// Null when the "IP" parameter did not parse.
      /// </summary>
      private IPAddress ActTargetIP
      {
         get { return _acttargetip; }
      }

      public CommandField CTime
      {
         get { return _ctime; }
      }

      /// <summary>
      /// Set to alarm level 1 while a cycle runs, then to None or Fatal. Its value is the elapsed
      /// milliseconds, published either directly or by the cycle token.
      /// </summary>
      public CommandField TTime
      {
         get { return _ttime; }
      }

      /// <summary>
      /// The four capability states below get only their visibility from HandleDeviceCapabilities,
      /// which reapplies it after every cycle.
      /// </summary>
      public CommandField ModemState
      {
         get { return _modemstate; }
      }

      public CommandField GPRSModemState
      {
         get { return _gprsmodemstate; }
      }

      public CommandField ExtAlarmState
      {
         get { return _extAlarmState; }
      }

      public CommandField SnmpUserManagerState
      {
         get { return _snmpUserManagerState; }
      }

      /// <summary>
      /// The four block states below get their alarm and latch flags from HandleBlockState after
      /// every cycle.
      /// </summary>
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

      /// <summary>
      /// SubWindow wrappers opened by Windowreq. Each gets its settings block as DataContext.
      /// </summary>
      public SubWindow<NetworkSettingsWindow> NetworkWin
      {
         get { return _networkwin; }
      }

      public SubWindow<W_SNMPSettings> SNMPSettingsWin
      {
         get { return _snmpsettingswin; }
      }



      /// <summary>
      /// Collapses the document button first, so it is hidden unless a matching switch exists,
      /// including when the dictionary is null. Matching is by substring on keys, not values: any
      /// key containing the switch text turns it on.
      /// </summary>
      private void ProcessSwitches(Dictionary<string, string> connectionParameters)
      {
         DocumentMode.ControlVisible = Visibility.Collapsed;

         // If the connection parameter switch contains the USER_SCREENSHOT switch, then make the "Document" button visible.
         if (connectionParameters != null)
            foreach (string key in connectionParameters.Keys)
               if (key.Contains(DOCUMENTMODE_SWITCH))
                  DocumentMode.ControlVisible = Visibility.Visible;
      }

      /// <summary>
      /// Runs after every cycle, so visibility and alarm support follow the capability bits from
      /// the latest read. Each flag sets both the fields shown and which alarm mask entries are
      /// marked supported.
      /// </summary>
      private void HandleDeviceCapabilities()
      {
         // High-frequency fields are always collapsed here because the flag is a constant false.
         bool isHighFreqAvailable = false;
         LModule.Freq.FieldObject.ControlVisible = isHighFreqAvailable ? Visibility.Visible : Visibility.Collapsed;
         HModule.Freq.FieldObject.ControlVisible = isHighFreqAvailable ? Visibility.Visible : Visibility.Collapsed;

         bool isMutingVisible = DevCapabilities.IsFunctionAvailable(FUNC_MUTING);
         bool isMutingSpeedVisible = DevCapabilities.IsFunctionAvailable(FUNC_MUTINGSPEED);

         // Muting speed is shown only when both muting and muting speed are available. For
         // example, speed available without muting still hides it.
         if (!isMutingVisible)
            isMutingSpeedVisible = false;

         LModule.MuteEn.FieldObject.ControlVisible = isMutingVisible ? Visibility.Visible : Visibility.Collapsed;
         LModule.MuteLevel.FieldObject.ControlVisible = isMutingVisible ? Visibility.Visible : Visibility.Collapsed;
         LModule.MuteState.FieldObject.ControlVisible = isMutingVisible ? Visibility.Visible : Visibility.Collapsed;

         LModule.MuteSpeed.FieldObject.ControlVisible = isMutingSpeedVisible ? Visibility.Visible : Visibility.Collapsed;

         bool isAdaptiveGain = DevCapabilities.IsFunctionAvailable(FUNC_ADAPTIVEGAIN);
         CenterProp.AdapEn.FieldObject.ControlVisible = isAdaptiveGain ? Visibility.Visible : Visibility.Collapsed;
         CenterProp.AdapLevel.FieldObject.ControlVisible = isAdaptiveGain ? Visibility.Visible : Visibility.Collapsed;

         bool isTamper = DevCapabilities.IsFunctionAvailable(FUNC_TAMPER);
         CenterProp.Tamper.FieldObject.ControlVisible = isTamper ? Visibility.Visible : Visibility.Collapsed;

         bool isPowerManager = DevCapabilities.IsFunctionAvailable(FUNC_POWERMANAGER);
         PowerManagerState.ControlVisible = isPowerManager ? Visibility.Visible : Visibility.Collapsed;
         CenterProp.PowerManagerState.FieldObject.ControlVisible = isPowerManager ? Visibility.Visible : Visibility.Collapsed;
         // Only the power source and supply alarm entries of the mask follow the power manager
         // capability; other entries keep their support flag.
         CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmStates.PowerSourceAlarm || x.AlarmIndex == (int)CenterAlarms.AlarmStates.SuppAlarm).ToList().ForEach(x => x.IsSupported = isPowerManager);

         bool isFan = DevCapabilities.IsFunctionAvailable(FUNC_FAN);
         CenterProp.FanState.FieldObject.ControlVisible = isFan ? Visibility.Visible : Visibility.Collapsed;
         CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmStates.FanAlarm).ToList().ForEach(x => x.IsSupported = isFan);

         // The user manager tab appears only when the connection's SNMPVERSION parameter parses to
         // exactly 5. A missing key or non-numeric text leaves it hidden.
         bool isSnmpUserManager = false;
         if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
         {
            int param = -1;
            if (int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out param))
               if (param == 5)
                  isSnmpUserManager = true;
         }


         SnmpUserManagerState.ControlVisible = isSnmpUserManager ? Visibility.Visible : Visibility.Collapsed;

         bool isExtAlarm = DevCapabilities.IsFunctionAvailable(FUNC_EXTALARM);
         CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmStates.HighInputPower || x.AlarmIndex == (int)CenterAlarms.AlarmStates.LowInputPower || x.AlarmIndex == (int)CenterAlarms.AlarmStates.CombPilot || x.AlarmIndex == (int)CenterAlarms.AlarmStates.HighEndPilot).ToList().ForEach(x => x.IsSupported = isExtAlarm);
         ExtAlarmState.ControlVisible = isExtAlarm ? Visibility.Visible : Visibility.Collapsed;

         // Dry contact support is granted if either the dry alarm or the major alarm function
         // exists, and it is applied to every mask entry, not only selected ones.
         bool isDry = DevCapabilities.IsFunctionAvailable(FUNC_ALARMDRY) || DevCapabilities.IsFunctionAvailable(FUNC_MAJORALARM);
         CenterAlarm.AlarmMask.ForEach(x => x.DrySupported = isDry);
         CenterAlarm.CenterAlarmDryPolarity.FieldObject.ControlVisible = isDry ? Visibility.Visible : Visibility.Collapsed;

         // Both modem tabs and the signal level alarm share the single FUNC_MODEM bit.
         bool isModem = DevCapabilities.IsFunctionAvailable(FUNC_MODEM);
         ModemState.ControlVisible = isModem ? Visibility.Visible : Visibility.Collapsed;
         GPRSModemState.ControlVisible = isModem ? Visibility.Visible : Visibility.Collapsed;
         CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == (int)CenterAlarms.AlarmStates.signlevel).ToList().ForEach(x => x.IsSupported = isModem);
      }


      /// <summary>
      /// Sets _factorymode as a side effect as well as returning it. It is true only when SNMPUSER
      /// is present and equals the fixed string exactly, using case-sensitive ordinal comparison; a
      /// null dictionary or missing key yields false.
      /// </summary>
      private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
      {
         if (connectionparameters != null)
            if (connectionparameters.ContainsKey("SNMPUSER"))
               if (connectionparameters["SNMPUSER"] == "ixvefen")
               {
                  _factorymode = true;
                  return true;
               }
         _factorymode = false;
         return false;
      }
      private void HandleUserPriv()
      {
         if (GenProps != null)
            if (GenProps.ActUserPrivilege != null)
            {
               string param = GenProps.ActUserPrivilege.FieldObject.MomText;
               int value = 0;
               if (int.TryParse(param, out value))
               {
                  switch (value)
                  {
                     case (int)UserConfiguration.NoUser:
                        break;
                     case (int)UserConfiguration.GuestUser:
                        break;
                     case (int)UserConfiguration.NormalUser:
                        break;
                     case (int)UserConfiguration.PowerUser:
                        break;
                     case (int)UserConfiguration.FactoryUser:
                        break;
                     default:
                        break;
                  }
               }
            }
      }

      /// <summary>
      /// StartNormal must come first, so that ActWindow exists before its DataContext is assigned.
      /// Window codes other than the two handled are ignored.
      /// </summary>
      public void Windowreq(WindowCodes window)
      {
         switch (window)
         {
            case WindowCodes.NETWORKSETTINGS:
               _networkwin.StartNormal(new Point(10, 10));
               _networkwin.ActWindow.DataContext = NetworkSettings;
               break;
            case WindowCodes.SNMPSETTINGS:
               _snmpsettingswin.StartNormal(new Point(10, 10));
               _snmpsettingswin.ActWindow.DataContext = SNMPSettings;
               break;
         }
      }

      /// <summary>
      /// Runs on the caller's thread. Most cases only set a flag or queue an action that the worker
      /// executes later. Returns true for flags and user-manager actions, SaveFile's own result for
      /// SAVEACTCONFIG, and false for the rest, even when they were acted on.
      /// </summary>
      public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
      {
         switch (command)
         {
            case CommandCode.FACTORYFIRST:
               // The worker's DeviceWork_PostWork performs these three requests after its next
               // cycle, not here.
               _doFactoryFirstTime = true;
               return true;
            case CommandCode.MAKEDOCUMENT:
               _makeDocument = true;
               return true;
            case CommandCode.RECOVERPW:
               _dorecovery = true;
               return true;
            case CommandCode.V3USER_REFRESH:
               // Each user-manager action captures the target address and a fresh copy of the
               // connection parameters. Clone adds commandvalue1, and the key and privilege
               // changes add both values. UserManager.ExecuteAction runs them during
               // RefreshValues, and only for SNMP version 5.
               _usermanager.Addaction(UserManagementData.ActionID.REFRESH, new object[] { ActTargetIP, ActConnection.GetConnectionParameters() });
               return true;
            case CommandCode.V3USER_CLONE:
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
               // The name is built as type_serial_config_yyyy_MM_dd, with "report" in place of
               // "config" when commandvalue2 parses to false. bool.Parse throws FormatException
               // for anything other than "true" or "false" in any case, including the default
               // empty string.
               return _configmanager.SaveFile(new object[] { commandvalue1, commandvalue2, string.Format("{0}_{1}_{2}_{3}", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText, bool.Parse(commandvalue2) ? "config" : "report", DateTime.Now.ToString("yyyy_MM_dd")) });
            case CommandCode.LOADCONFIG:
               // Load and apply are only queued. ConfigManager.ExecuteAction runs them during the
               // worker's next RefreshValues pass.
               _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
               return false;
            case CommandCode.APPLYCONFIG:
               _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, new object[] { _configmanager.UserParameters, _actconnection });
               return false;
            case CommandCode.CHANGEDIPSLAY:
               // Non-numeric text is ignored. Otherwise every registered block gets the index,
               // whatever its screen, and DisplayValueIndex is updated; OverlappedMode then uses
               // it to choose the requested field subset. CreateDocument uses 0, 1 and 2.
               int cmdparam = 0;

               if (int.TryParse(commandvalue1, out cmdparam))
               {
                  foreach (var item in _deviceblocks)
                  {
                     item.Item2.ChangeDisplayIndex(cmdparam);
                  }
                  DisplayValueIndex.SetMomValue(cmdparam.ToString(), false, false, true);
               }
               return false;
            case CommandCode.CHANGEREFRESHMODE:
               // bool.TryParse sets the out value to false on failure. So "abc" turns automatic
               // refresh off despite the initial true, and only "true" in any case turns it on.
               bool tempvalue = true;
               bool.TryParse(commandvalue1, out tempvalue);
               _refreshmodeauto = tempvalue;
               return false;

            case CommandCode.REFRESHNOW:
               _refreshnow = true;
               return false;
            default:
               return false;
         }
      }

      /// <summary>
      /// With _faillimit 3, three failures still report RUNNING and the fourth reports ERROR. A
      /// worker exception sets the count to 6, which reports ERROR at once.
      /// </summary>
      public PluginState GetCoreState()
      {
         if (_failedcycles <= _faillimit)
            return PluginState.RUNNING;
         else
            return PluginState.ERROR;
      }


      #region WORKER METHODS

      /// <summary>
      /// The start parameters are not used; this only restarts the worker.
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
      /// Stops any running worker first, so repeated calls never leave two loops polling. It also
      /// resets _firstcycle so the one-time post-work steps run again for the new worker.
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
      /// An exception escaping DoWork sets the failure count to twice the limit, 6, so GetCoreState
      /// reports ERROR until StopWorker resets it.
      /// </summary>
      void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         if (e.Error != null)
         {
            _failedcycles = _faillimit * 2;
         }
      }

      /// <summary>
      /// CancelAsync only requests cancellation, so the old loop finishes its current wait or cycle
      /// before it sees the flag. Resetting the count makes GetCoreState report RUNNING immediately
      /// after a stop.
      /// </summary>
      private bool StopWorker()
      {
         if (_deviceworker != null)
            _deviceworker.CancelAsync();
         _deviceworker = null;
         _failedcycles = 0;
         return true;
      }

      

      /// <summary>
      /// Static, so it is shared by every instance; CreateDocument's temporary change to it affects
      /// all connections while a document is being made.
      /// </summary>
      public static bool DoOverlappedIfSerial = true;
      

      /// <summary>
      /// Overlapped handling needs both the static flag and a serial or CSD channel. A network
      /// channel never uses it.
      /// </summary>
      public bool OverlappedLogicUsed
      {
         get
         { return DoOverlappedIfSerial && ConnectionUsesSerialPort; }
      }

      public bool ConnectionUsesSerialPort 
      {
         get
         {
            if (_actconnection == null)
               return false;
            return 
               _actconnection is ChannelSerial ||
               _actconnection is ChannelCSD;
         }
      }

      /// <summary>
      /// Set by the cycle token callbacks to end DeviceCycle's wait loop early, and cleared by
      /// DeviceCycle before and after queuing a new cycle.
      /// </summary>
      protected bool MakeAnotherCycle { get; set; }

      /// <summary>
      /// Each pass waits, copies the refresh flags, runs DeviceWork, then either posts results
      /// directly or queues a timing token. Any exception ends the loop for good; the worker does
      /// not restart itself.
      /// </summary>
      private void DeviceCycle(object sender, DoWorkEventArgs e)
      {
         try
         {
            BackgroundWorker worker = (BackgroundWorker)sender;
            Thread.CurrentThread.Name = GetType().ToString() + " DeviceCycle";

            while (!worker.CancellationPending)
            {
               #region wait for data to be sent in the queues if we use serial/csd connection, then reset the whole queue before next cycle
               //Wait for the last function to finish, then cycle again
               int maximumwaitms = 450; // We make 450 iterations of 100ms. that way worst case scenario is we still cycle the instrument after about 45 seconds. 
               // The condition ims++ <= 450 lets ims take values 0 through 450. That gives 451
               // waits of up to 100 ms before giving up on queued jobs.
               int ims = 0;

               if (OverlappedLogicUsed)
               {
                  // The wait ends early when cancellation is requested, when a token callback sets
                  // MakeAnotherCycle, or when no jobs remain waiting to be sent.
                  while (ims++ <= maximumwaitms && !worker.CancellationPending && !MakeAnotherCycle && SNMPOverlappedResponseManager.Instance.CountJobsWaitingToBeSent() != 0)
                     _waitfor.WaitOne(100);

                  MakeAnotherCycle = false;
                  // Leftover unsent jobs are dropped so the new cycle does not queue behind stale
                  // requests.
                  SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();
               }
               else
               {
                  // Non-overlapped channels pause about one second between cycles. The first pass
                  // returns at once because the event starts signaled.
                  _waitfor.WaitOne(1000);
               }
               #endregion

               // Checked again after waiting so that Stop during the pause never triggers one more
               // device read.
               if (worker.CancellationPending)
                  break;

               bool forceupdate = false;
               // A local copy gives the whole cycle one refresh mode even if CHANGEREFRESHMODE
               // changes the field meanwhile. _refreshnow is consumed here, so one REFRESHNOW
               // forces exactly one cycle.
               bool _refreshmodeauto1 = _refreshmodeauto;
               if (_refreshnow)
               {
                  forceupdate = true;
                  _refreshnow = false;
               }

               System.Diagnostics.Stopwatch cycletime = new System.Diagnostics.Stopwatch();
               // Level 1 marks the cycle as in progress. It becomes None when DeviceWork returns
               // true and Fatal when it returns false.
               TTime.SetAlarmLevel(1);
               cycletime.Start();
               if (DeviceWork(_refreshmodeauto1, forceupdate))
                  TTime.SetAlarmLevel((int)WorstAlarmStates.AlarmNone);
               else
                  TTime.SetAlarmLevel((int)WorstAlarmStates.AlarmFatal);

               // In synchronous use the reads are already finished, so timing and post-work can
               // run right here.
               if (!OverlappedLogicUsed)
               {
                  cycletime.Stop();

                  TTime.SetMomValue(cycletime.ElapsedMilliseconds.ToString(), false, false, true);

                  DeviceWork_PostWork();
               }
               else
               {
                  // In overlapped use the reads are only queued, so a token job goes in behind
                  // them with a 20000 ms timeout. Its callback stops the stopwatch and runs the
                  // post-work, or the timeout callback runs post-work without timing.
                  SNMPOverlappedResponseManager.SNMPSendTimeTokenJob jobtotoken =
                     new SNMPOverlappedResponseManager.SNMPSendTimeTokenJob(cycletime, BRPL25_SNMPCycleToken, 20000, BRPL25_SNMPCycleTokenTimeout);

                  //Wait for all answers to come back, do time measurement after the last one, or in TIMEOUT, we decrement only the token count by 1. Now it is the token's responsibility to do the measurement
                  SNMPOverlappedResponseManager.Instance.AddJob(jobtotoken);
                  // Cleared after queuing so that a flag left over from the previous cycle does
                  // not skip the next wait for this cycle's jobs.
                  MakeAnotherCycle = false;
               }
            }
         }
         catch
         {
            // Setting twice the limit makes GetCoreState report ERROR right away instead of after
            // several cycles.
            _failedcycles = _faillimit * 2;
         }
      }

      /// <summary>
      /// Runs on the worker in synchronous use, or from a token callback in overlapped use. It
      /// updates block alarm states and capability visibility first, then the first-cycle steps,
      /// then the requested document action.
      /// </summary>
      protected void DeviceWork_PostWork()
      {
         HandleBlockState();
         HandleDeviceCapabilities();

         if (_firstcycle)
         {
            _firstcycle = false;

            // After the first pass, automatic refresh is off: later cycles pass false to SyncData
            // until CHANGEREFRESHMODE sets it again.
            _refreshmodeauto = false;

            //IsSNMPV3: refresh users here
            bool isSnmpUserManager = false;
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
               int version = -1;
               if (int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version))
                  if (version == 5)
                     isSnmpUserManager = true;
            }

            // On SNMP version 5 the user list is refreshed once at connect by queuing a
            // user-manager refresh.
            if (isSnmpUserManager)
            {
               ParseCommand(CommandCode.V3USER_REFRESH);
            }

            // A FirstTimeSetup value of "0" outside factory mode, on version 5, queues another
            // user refresh, switches to the user management tab and shows a message.
            // MessageBox.Show is modal, so the calling thread waits until the user closes it.
            if (GenProps.FirstTimeSetup.FieldObject.MomText == "0" && !_factorymode)
            {
               // Switch to the users page 
               if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
               {
                  int version = -1;
                  if (int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version))
                     if (version == 5)
                     {
                        ParseCommand(CommandCode.V3USER_REFRESH);
                        // Setting the tab fires _tabselect_PropertyChanged, which drops unsent
                        // jobs. Tab 5 is not one of the forced ids, so nothing is queued.
                        TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
                        MessageBox.Show("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ", "First Time Setup");
                     }
               }

            }
         }

         if (_doFactoryFirstTime)
         {
            // Passes a fixed user name and two fixed key strings with the connection parameters
            // and target address. The flag is cleared afterwards, so each FACTORYFIRST command
            // triggers one attempt.
            UserManager.DoFactoryFirstTimeSetup("tms-user", "<DEVICE_DEFAULT_PASSWORD>", "<DEVICE_DEFAULT_PASSWORD>", _actconnection.GetConnectionParameters(), ActTargetIP);
            _doFactoryFirstTime = false;
         }

         AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;

         // On every pass, the "factory" key in the shared store is written with the same fixed
         // value that enabled factory mode, or with an empty string outside it.
         _deviceparameters.SetValue("factory", "", "", _factorymode ? "ixvefen" : "");
         if (_makeDocument)
         {
            // If we use serial channel, then message overlapping is on, however we don't want to queue up a lot of screenshots. Also we need to wait for all the messages
            // to be properly procesed istead of timing out. That's why we switch to synchron mode during document making
            bool overlapbackup = DoOverlappedIfSerial;
            DoOverlappedIfSerial = false;
            SNMPOverlappedResponseManager.Instance.RemoveAllUnsentJobs();

            _makeDocument = false;
            // CreateDocument runs on this thread and sleeps about one second per capture, so
            // device polling stops until the document is finished.
            CreateDocument();


            // Restored afterwards so the static flag returns to its prior value for every
            // instance.
            DoOverlappedIfSerial = overlapbackup;
         }
         if (_dorecovery)
         {
            _dorecovery = false;
         }
      }

      /// <summary>
      /// IsAlarm reflects block errors and IsLatchAlarm reflects parameter mismatches, each stored
      /// as 1 or 0. The main state combines the two modules, center properties and general
      /// properties. Network and SNMP states get only the latch flag.
      /// </summary>
      private void HandleBlockState()
      {
         bool isalarm = false, islatchalarm = false;

         isalarm = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError() || GenProps.IsBlockError();
         islatchalarm = LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch();
         DeviceMainState.IsAlarm = isalarm ? 1 : 0;
         DeviceMainState.IsLatchAlarm = islatchalarm ? 1 : 0;

         isalarm = PowerMan.IsBlockError();
         islatchalarm = PowerMan.IsParameterMismatch();
         PowerManagerState.IsAlarm = isalarm ? 1 : 0;
         PowerManagerState.IsLatchAlarm = islatchalarm ? 1 : 0;

         islatchalarm = NetworkSettings.IsParameterMismatch();
         NetworkSettingsState.IsLatchAlarm = islatchalarm ? 1 : 0;

         islatchalarm = SNMPSettings.IsParameterMismatch();
         SNMPSettingsState.IsLatchAlarm = islatchalarm ? 1 : 0;
      }

      /// <summary>
      /// Fields are gathered in order of the ids given, then in registration order within each id.
      /// An id listed twice contributes its blocks' fields twice. A null list on either side yields
      /// an empty list.
      /// </summary>
      private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
      {
         List<object> retList = new List<object>();
         if (devfields != null && actids != null)
            foreach (var actid in actids)
               foreach (var item in devfields)
               {
                  if (item.Item1 == actid)
                     retList.AddRange(item.Item2.GetSNMPFields());
               }
         return retList;
      }

      /// <summary>
      /// Packs block fields into batches of at most batchSize, but never splits one block across
      /// batches. A block larger than the limit gets a batch of its own. For example, with
      /// batchSize 8, blocks of 5, 2, 4, 10 and 3 fields give batches of 7, 4, 10 and 3. isFactory
      /// and IsIni are passed straight to GetSNMPFields.
      /// </summary>
      private List<List<object>> GetFieldDoubleList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids, int batchSize = 15, bool isFactory = true, bool IsIni = true)
      {
         List<List<object>> r = new List<List<object>>();
         List<object> actlist=null;
         List<object> temp = null;
         if (devfields != null && actids != null)
            foreach (var actid in actids)
               foreach (var item in devfields)
               {
                  if (item.Item1 == actid)
                  {
                     temp = item.Item2.GetSNMPFields(isFactory, IsIni);
                     if (actlist != null && actlist.Count + temp.Count <= batchSize)
                        actlist.AddRange(temp);
                     else
                     {
                        actlist = temp;
                        r.Add(actlist);
                     }
                  }
               }
         return r;
      }


      /// <summary>
      /// Collects configuration from every registered block, whatever its screen. If any block
      /// throws, the whole result is null, and under an attached debugger a message names the
      /// block. With no blocks it returns an empty list.
      /// </summary>
      private List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
      {
         var configs = _deviceblocks;
         List<object> retList = new List<object>();
         if (configs != null)
            foreach (var item in configs)
               if (item != null)
                  try
                  {
                     retList.AddRange(item.Item2.GetFieldConfig(bheuser, onlyconfig));
                  }
                  catch (Exception)
                  {
                     if(Debugger.IsAttached)
                        MessageBox.Show(string.Format("GetConfig Error! {0}", item.Item2));
                     return null;
                  }
         return retList;
      }

      /// <summary>
      /// POWERMANAGERSCREEN always comes first, so the base blocks are read every cycle.
      /// Synchronous channels read every screen id, with FACTORYSCREEN only in factory mode. In
      /// overlapped use only the selected tab is added: for tab "4" the result is [1, 4], and for
      /// tab "7" outside factory mode it is [1].
      /// </summary>
      private List<int> GetReadIDs()
      {
         List<int> r = new List<int>();
         r.Add(POWERMANAGERSCREEN);

         if (!OverlappedLogicUsed)
         {
            r.Add(GPRSMODEMSCREEN);
            r.Add(MODEMSCREEN);
            r.Add(NETWORKSCREEN);
            r.Add(ALARMSCREEN);
            r.Add(NETWORKSCREEN);
            r.Add(SNMPSCREEN);
            r.Add(EXTALARMSCREEN);
            if (_factorymode)
               r.Add(FACTORYSCREEN);


            if (DevCapabilities.IsFunctionAvailable(FUNC_POWERMANAGER))
               r.Add(POWERMANAGERSCREEN);
         }
         else
         {
            if (TabSelect.MomText == GPRSMODEMSCREEN.ToString())
               r.Add(GPRSMODEMSCREEN);
            if (TabSelect.MomText == MODEMSCREEN.ToString())
               r.Add(MODEMSCREEN);
            if (TabSelect.MomText == NETWORKSCREEN.ToString())
               r.Add(NETWORKSCREEN);
            if (TabSelect.MomText == ALARMSCREEN.ToString())
               r.Add(ALARMSCREEN);
            if (TabSelect.MomText == NETWORKSCREEN.ToString())
               r.Add(NETWORKSCREEN);
            if (TabSelect.MomText == SNMPSCREEN.ToString())
               r.Add(SNMPSCREEN);
            if (TabSelect.MomText == EXTALARMSCREEN.ToString())
               r.Add(EXTALARMSCREEN);
            if (_factorymode && TabSelect.MomText == FACTORYSCREEN.ToString())
               r.Add(FACTORYSCREEN);

            if (TabSelect.MomText == POWERMANAGERSCREEN.ToString() && DevCapabilities.IsFunctionAvailable(FUNC_POWERMANAGER))
               r.Add(POWERMANAGERSCREEN);
         }
         return r;
      }

      /// <summary>
      /// Overlapped serial reads are queued asynchronously in chunks of 12 with a 10 s timeout and
      /// no single-field retry; true here only means the jobs were accepted. Values are applied
      /// later by the response callback, using the given RefreshSettings or one built from the two
      /// flags. The synchronous variants use chunks of 8 and run RefreshValues at once. Every
      /// failure adds one to _failedcycles.
      /// </summary>
      private bool ReadByDeviceList(List<object> devicelist, bool refreshmodeauto = true, bool refreshnow = false, RefreshSettings refreshSettings = null)
      {
         List<object> readResult;
         if (_actconnection is ChannelSerial || _actconnection is ChannelCSD)//Serial recognizing the instrument might take a while
         {
            if (DoOverlappedIfSerial)
            {
               if (_actconnection.Read(devicelist, out readResult, new object[] 
                  { new ChannelSNMPBase.SNMP_Params()
                     {SyncGet = false, PreferredChunkSize = 12,
                        ReqTimeout = 10000, FallbackToSingleReRequest=false,
                        
                        ResponseFunc = BRPL25_SNMPGetOverlappedResponseCallback,
                        GetResponseCallbackOptionalParam = refreshSettings ?? new RefreshSettings(){ Refreshmodeauto = refreshmodeauto, Refreshnow = refreshnow},
                        ResponseTimeoutFunc = BRPL25_SNMPGetOverlappedResponseTimeoutCallback
                     } }))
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
               if (_actconnection.Read(devicelist, out readResult, new object[] { new ChannelSNMPBase.SNMP_Params() {SyncGet = true, PreferredChunkSize= 8, ReqTimeout = 10000} }))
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
            if (_actconnection.Read(devicelist, out readResult, new object[] { new ChannelSNMPBase.SNMP_Params() {SyncGet = true, PreferredChunkSize = 8, ReqTimeout = 10000} }))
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
      /// Called when the token job queued behind a cycle's reads is reached. It stops the cycle
      /// stopwatch, runs post-work, publishes the elapsed milliseconds, lets DeviceCycle's wait
      /// loop end, and removes the token job.
      /// </summary>
      public void BRPL25_SNMPCycleToken(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
      {
         context.Stop();
         DeviceWork_PostWork();
         TTime.SetMomValue(context.ElapsedMilliseconds.ToString(), false, false, true);
         MakeAnotherCycle = true;
         SNMPOverlappedResponseManager.Instance.KillJob(sender.RequestID);//Token arrived, kill jobs
      }

      /// <summary>
      /// Runs when the token is not reached within 20000 ms. Post-work still happens, but TTime
      /// keeps its previous value because no time is measured.
      /// </summary>
      public void BRPL25_SNMPCycleTokenTimeout(SNMPOverlappedResponseManager.SNMPJobAbstract sender, Stopwatch context)
      {
         DeviceWork_PostWork();
         MakeAnotherCycle = true;//Do communication when Serial -> also do a screen refresh cycle. GUI won't be obstructed since only refresh if jobs were sent
      }
      /// <summary>
      /// Without attached settings, the defaults apply: automatic refresh on, forced refresh off.
      /// Every response batch parses its values into the fields and then runs a full RefreshValues
      /// pass, so a cycle of several batches refreshes all blocks several times. Any answered batch
      /// resets the failure count.
      /// </summary>
      public void BRPL25_SNMPGetOverlappedResponseCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context, IList<Variable> response)
      {
         RefreshSettings refreshSettings = new RefreshSettings();
         if (context.GetResponseCallbackOptionalParam != null && context.GetResponseCallbackOptionalParam is RefreshSettings)
            refreshSettings = (RefreshSettings)context.GetResponseCallbackOptionalParam;
         ChannelSNMPBase.ParseResponseFieldValues(context.Fields, response);

         RefreshValues(refreshSettings.Refreshmodeauto, refreshSettings.Refreshnow);
         _failedcycles = 0;
      }
      /// <summary>
      /// Each timed-out batch counts as one failure, so four timeouts without an answered batch in
      /// between push GetCoreState to ERROR.
      /// </summary>
      public void BRPL25_SNMPGetOverlappedResponseTimeoutCallback(SNMPOverlappedResponseManager.SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context)
      {
         _failedcycles++;
      }

      /// <summary>
      /// Each block is first synced, then its changed fields are written to the device by
      /// SetFields. Order matters: CenterAlarm is synced before the blocks that take its alarm
      /// state list, and CenterProp is synced before the modules that take its adaptive gain state.
      /// Every answered read in overlapped mode runs this method.
      /// </summary>
      private void RefreshValues(bool refreshmodeauto = true, bool refreshnow = false)
      {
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

         // A disabled module skips sync, alarm update and writes entirely.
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

         PowerMan.SyncData(refreshmodeauto, refreshnow);
         PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList());
         SetFields(PowerMan.FieldList, ActTargetIP);


         // A block whose tab is currently selected gets false for automatic refresh. For example,
         // on tab "3" NetworkSettings syncs with refreshmodeauto false while other blocks keep the
         // passed value.
         bool refmodewithnetwork = TabSelect.MomText == NETWORKSCREEN.ToString();
         NetworkSettings.SyncData(refreshmodeauto && !refmodewithnetwork, refreshnow);
         SetFields(NetworkSettings.FieldList, ActTargetIP);


         bool refmodewithsnmp = TabSelect.MomText == SNMPSCREEN.ToString();
         SNMPSettings.SyncData(refreshmodeauto && !refmodewithsnmp, refreshnow);
         SetFields(SNMPSettings.FieldList, ActTargetIP);

         bool refmodewithextalarm = TabSelect.MomText == EXTALARMSCREEN.ToString();
         ExtAlarms.SyncData(refreshmodeauto && !refmodewithextalarm, refreshnow);
         ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
         SetFields(ExtAlarms.FieldList, ActTargetIP);


         bool refmodewithmodem = TabSelect.MomText == MODEMSCREEN.ToString();
         ModemInfo.SyncData(refreshmodeauto && !refmodewithmodem, refreshnow);
         ModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList());
         SetFields(ModemInfo.FieldList, ActTargetIP);


         bool refmodewithgprsmodem = TabSelect.MomText == GPRSMODEMSCREEN.ToString();
         GPRSModemInfo.SyncData(refreshmodeauto && !refmodewithgprsmodem, refreshnow);
         GPRSModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList());
         SetFields(GPRSModemInfo.FieldList, ActTargetIP);


         bool refmodewithfactory = TabSelect.MomText == FACTORYSCREEN.ToString();
         // Only the main factory block follows the selected-tab rule. The eight tables always
         // receive the plain refreshmodeauto value.
         FactorySettings.SyncData(refreshmodeauto && !refmodewithfactory, refreshnow);

         FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
         FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);

         FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
         FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);

         FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
         FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);

         FactorySettings.UplinkGainCompTable.SyncData(refreshmodeauto, refreshnow);
         FactorySettings.DownlinkGainCompTable.SyncData(refreshmodeauto, refreshnow);

         SetFields(FactorySettings.FieldList, ActTargetIP);

         SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
         SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);

         SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
         SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);

         SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
         SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);


         SetFields(FactorySettings.UplinkGainCompTable.FieldList, ActTargetIP);
         SetFields(FactorySettings.DownlinkGainCompTable.FieldList, ActTargetIP);

         // At the end we set all params and execute all commands on the device
         DevCommands.SyncData(refreshmodeauto, refreshnow);

         // The alarm mask is refreshed with true unless the alarm tab is selected; refreshnow
         // forces true even on that tab.
         CenterAlarm.RefreshAlarmMask(TabSelect.MomText != ALARMSCREEN.ToString() || refreshnow);


         // RefreshFEAT runs only while the factory tab is not selected.
         if (TabSelect.MomText != FACTORYSCREEN.ToString())
         {
            FactorySettings.RefreshFEAT();
         }




         // Queued load and apply actions run here, on the worker or callback thread, not on the
         // thread that issued the command.
         ConfigManager.ExecuteAction();

         // Queued user-manager actions run only on SNMP version 5. When a user list exists, it is
         // then pushed into all five SNMP settings rows.
         if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
         {
            int version = -1;
            if (int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version))
               if (version == 5)
               {
                  //IsSNMPV3: Refresh Users here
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

         // Reaching the end counts as success and clears earlier failures.
         _failedcycles = 0;
      }


      /// <summary>
      /// Used for non-serial channels. Pending command fields are written first, then all fields
      /// for GetReadIDs are read in one blocking call that takes the target address as its
      /// parameter. On success it runs the block sync sequence and then RefreshValues with the
      /// instance's current _refreshmodeauto and _refreshnow. A failed read adds one failure and
      /// returns false; a null connection returns false without counting.
      /// </summary>
      protected bool SyncMode(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
      {
         if (_actconnection != null)
         {
            SetFields(DevCommands.FieldList, ActTargetIP);

            List<object> actresult;
            List<object> devicelist = GetFieldList(_deviceblocks, GetReadIDs());

            if (_actconnection.Read(devicelist, out actresult, new object[] { ActTargetIP}))
            {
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

               PowerMan.SyncData(refreshmodeauto, refreshnow);
               PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList());
               SetFields(PowerMan.FieldList, ActTargetIP);


               bool refmodewithnetwork = TabSelect.MomText == NETWORKSCREEN.ToString();
               NetworkSettings.SyncData(refreshmodeauto && !refmodewithnetwork, refreshnow);
               SetFields(NetworkSettings.FieldList, ActTargetIP);


               bool refmodewithsnmp = TabSelect.MomText == SNMPSCREEN.ToString();
               SNMPSettings.SyncData(refreshmodeauto && !refmodewithsnmp, refreshnow);
               SetFields(SNMPSettings.FieldList, ActTargetIP);

               bool refmodewithextalarm = TabSelect.MomText == EXTALARMSCREEN.ToString();
               ExtAlarms.SyncData(refreshmodeauto && !refmodewithextalarm, refreshnow);
               ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
               SetFields(ExtAlarms.FieldList, ActTargetIP);


               bool refmodewithmodem = TabSelect.MomText == MODEMSCREEN.ToString();
               ModemInfo.SyncData(refreshmodeauto && !refmodewithmodem, refreshnow);
               ModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList());
               SetFields(ModemInfo.FieldList, ActTargetIP);


               bool refmodewithgprsmodem = TabSelect.MomText == GPRSMODEMSCREEN.ToString();
               GPRSModemInfo.SyncData(refreshmodeauto && !refmodewithgprsmodem, refreshnow);
               GPRSModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList());
               SetFields(GPRSModemInfo.FieldList, ActTargetIP);


               bool refmodewithfactory = TabSelect.MomText == FACTORYSCREEN.ToString();
               FactorySettings.SyncData(refreshmodeauto && !refmodewithfactory, refreshnow);

               FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
               FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);

               FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
               FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);

               FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
               FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);


               FactorySettings.UplinkGainCompTable.SyncData(refreshmodeauto, refreshnow);
               FactorySettings.DownlinkGainCompTable.SyncData(refreshmodeauto, refreshnow);

               SetFields(FactorySettings.FieldList, ActTargetIP);

               SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
               SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);

               SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
               SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);

               SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
               SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);

               SetFields(FactorySettings.UplinkGainCompTable.FieldList, ActTargetIP);
               SetFields(FactorySettings.DownlinkGainCompTable.FieldList, ActTargetIP);


               // At the end we set all params and execute all commands on the device
               DevCommands.SyncData(refreshmodeauto, refreshnow);

               // Here the mask is refreshed with false, and only while the alarm tab is not
               // selected.
               if (TabSelect.MomText != ALARMSCREEN.ToString())
               {
                  CenterAlarm.RefreshAlarmMask(false);
               }

               if (TabSelect.MomText != FACTORYSCREEN.ToString())
               {
                  FactorySettings.RefreshFEAT();
               }

               ConfigManager.ExecuteAction();

               if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
               {
                  int version = -1;
                  if (int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version))
                     if (version == 5)
                     {
                        //IsSNMPV3: Refresh Users here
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
               RefreshValues(_refreshmodeauto, _refreshnow);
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
      /// Used for serial and CSD channels. Display index 0 requests neither full set, 1 only the
      /// second, and 2 only the first; other or non-numeric values request both. With custom ids it
      /// reads only those, in batches of 8, and returns early. Otherwise one forced tab id, if
      /// queued, is read first in batches of 24 and removed once from the regular list, and the
      /// regular ids follow. &amp;= evaluates every ReadByDeviceList call, so one failed batch
      /// makes the result false without skipping the rest.
      /// </summary>
      protected bool OverlappedMode(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
      {
         if (_actconnection != null)
         {
            int forcedID;
            SetFields(DevCommands.FieldList, ActTargetIP);

            //Do the overlapped response process
            bool fullalcmem = true, fullvmem = true, fullIsIni= true;
            int index;
            if(int.TryParse(DisplayValueIndex.MomText, out index))
               switch (index)
               {
                  case 0:
                     fullalcmem = false;
                     fullvmem = false;
                     break;
                  case 1:
                     fullalcmem = false;
                     fullvmem = true;
                     break;
                  case 2:                  
                     fullalcmem = true;
                     fullvmem = false;
                     break;
               }

            List<int> readids = GetReadIDs();
            if (customReadIDs != null && customReadIDs.Count > 0)
            {
               foreach(var devicelist in GetFieldDoubleList(_deviceblocks, customReadIDs, 8, fullalcmem, fullvmem))
                  fullIsIni &= ReadByDeviceList(devicelist, refreshmodeauto, refreshnow, new RefreshSettings(){Refreshmodeauto = true, Refreshnow = true});

               // After the custom reads are queued, every block with a matching id is synced with
               // both flags true.
               _deviceblocks.Where(x=>customReadIDs.Contains(x.Item1)).ToList().ForEach(x=>x.Item2.SyncData(true, true));
               return fullIsIni;
            }
            else if (_forceSyncQueue.TryDequeue(out forcedID))
            {
               foreach(var devicelist in GetFieldDoubleList(_deviceblocks, new List<int>{forcedID}, 24, fullalcmem, fullvmem))
                  fullIsIni &= ReadByDeviceList(devicelist, refreshmodeauto, refreshnow, new RefreshSettings(){Refreshmodeauto = true, Refreshnow = true});
               // List.Remove drops only the first occurrence of the forced id from the regular
               // read list.
               readids.Remove(forcedID);
               _deviceblocks.Where(x=>x.Item1 ==  forcedID).ToList().ForEach(x=>x.Item2.SyncData(true, true));
            }


            foreach (var devicelist in GetFieldDoubleList(_deviceblocks, readids, 24, fullalcmem, fullvmem))
               fullIsIni &= ReadByDeviceList(devicelist, refreshmodeauto, refreshnow);


            return fullIsIni;
         }

         return false;
      }

      /// <summary>
      /// The choice depends only on the channel type. A serial channel with DoOverlappedIfSerial
      /// false still goes through OverlappedMode, where ReadByDeviceList then falls back to
      /// synchronous reads.
      /// </summary>
      private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
      {
         if (_actconnection is ChannelCSD || _actconnection is ChannelSerial)
            return OverlappedMode(refreshmodeauto, refreshnow, customReadIDs);
         else
            return SyncMode(refreshmodeauto, refreshnow, customReadIDs);
      }

      /// <summary>
      /// Returns how many fields reported a successful read; a null list gives 0.
      /// </summary>
      private int ReadFields(List<SNMPCommandField> fieldstoread, System.Net.IPAddress actip)
      {
         int fieldcounter = 0;

         if (fieldstoread != null)
            foreach (var item in fieldstoread)
            {
               if (item.ReadField(actip))
                  fieldcounter++;
            }

         return fieldcounter;
      }

      /// <summary>
      /// Returns how many fields reported a successful write. RefreshValues and SyncMode call it
      /// after each SyncData to push a block's changed values to the target address.
      /// </summary>
      private int SetFields(List<SNMPCommandField> fieldstoset, System.Net.IPAddress actip)
      {
         int filedcounter = 0;
         if (fieldstoset != null)
            foreach (var item in fieldstoset)
            {
               if (item.SetField(actip))
                  filedcounter++;
            }

         return filedcounter;
      }
      #endregion

      #region Documentation and tooltip parts
      /// <summary>
      /// The screenshot file name carries device type and serial number as its measurement text; if
      /// GenProps is null, that text stays empty.
      /// </summary>
      public void Capture_Click(Window act)
      {
         string measString = "";
         if (GenProps != null)
            measString = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
         string file;
         HelperClass.CreateScreenShot(act, out file, measString);
      }

      /// <summary>
      /// Runs on the worker thread. All window work is marshalled through Dispatcher.Invoke, which
      /// blocks until the UI thread has finished it. Numeric serials are normalised, so "00123"
      /// becomes "123" in the name. A wait window covers the main window while each screen is
      /// selected, given one second to render and captured. The captures are then bound into a
      /// document in the current directory and the image files deleted. The display index stays at
      /// 2 and the last captured tab stays selected afterwards.
      /// </summary>
      private void CreateDocument()
      {

         string devname = GenProps.DeviceType.FieldObject.MomText;
         int outans = 0;
         string serialnum = GenProps.SerialNumber.FieldObject.MomText;
         if (int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out outans))
            serialnum = outans.ToString();

         string dt = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
         string docName = string.Format("{0}_SN{1}_screenshots_{2}_{3}", devname, serialnum, _factorymode ? "factory" : "user", dt);
         Window wait = null;
         Application.Current.Dispatcher.Invoke(new Action(() =>
         {
            try
            {
               wait = new Window();
               StackPanel stpane = new StackPanel();
               stpane.HorizontalAlignment = HorizontalAlignment.Center;
               stpane.VerticalAlignment = VerticalAlignment.Center;

               Label lb = new Label();
               lb.HorizontalAlignment = HorizontalAlignment.Center;
               lb.VerticalAlignment = VerticalAlignment.Center;
               lb.Content = "Please Wait!";
               lb.FontSize = 50;
               stpane.Children.Add(lb);
               Label lb2 = new Label();
               lb2.HorizontalAlignment = HorizontalAlignment.Center;
               lb2.VerticalAlignment = VerticalAlignment.Center;
               lb2.Content = string.Format("Document {0} being created.", docName);
               stpane.Children.Add(lb2);

               wait.Content = stpane;
               wait.Height = Application.Current.MainWindow.Height;
               wait.Width = Application.Current.MainWindow.Width;
               wait.HorizontalAlignment = HorizontalAlignment.Center;
               wait.VerticalAlignment = VerticalAlignment.Center;
               wait.Left = Application.Current.MainWindow.Left;
               wait.Top = Application.Current.MainWindow.Top;

               wait.Show();
            }
            catch (Exception ex)
            {
               // If the wait window cannot be built, the error is shown and capturing goes on
               // without it.
               wait = null;
               MessageBox.Show(ex.Message);
            }
         }));

         bool isSnmpUserManager = false;
         if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
         {
            int version = -1;
            if (int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version))
               if (version == 5)
                  isSnmpUserManager = true;
         }

         List<string> fileNames = new List<string>();
         // Each tab change fires _tabselect_PropertyChanged on this thread, which also clears
         // unsent overlapped jobs.
         TabSelect.MomText = DEVICESCREEN.ToString();
         ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
         System.Threading.Thread.Sleep(1000);
         CaptureMainWindow(fileNames);

         ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
         System.Threading.Thread.Sleep(1000);
         CaptureMainWindow(fileNames);

         ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
         System.Threading.Thread.Sleep(1000);
         CaptureMainWindow(fileNames);

         if (DevCapabilities.IsFunctionAvailable(FUNC_POWERMANAGER))
         {
            TabSelect.MomText = POWERMANAGERSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);
         }
         TabSelect.MomText = ALARMSCREEN.ToString();
         System.Threading.Thread.Sleep(1000);
         CaptureMainWindow(fileNames);

         TabSelect.MomText = NETWORKSCREEN.ToString();
         System.Threading.Thread.Sleep(1000);
         CaptureMainWindow(fileNames);

         TabSelect.MomText = SNMPSCREEN.ToString();
         System.Threading.Thread.Sleep(1000);
         CaptureMainWindow(fileNames);

         if (isSnmpUserManager)
         {
            TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);
         }

         if (DevCapabilities.IsFunctionAvailable(FUNC_EXTALARM))
         {
            TabSelect.MomText = EXTALARMSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);
         }

         if (DevCapabilities.IsFunctionAvailable(FUNC_MODEM))
         {
            TabSelect.MomText = MODEMSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);
         }

         if (DevCapabilities.IsFunctionAvailable(FUNC_MODEM))
         {
            TabSelect.MomText = GPRSMODEMSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);
         }

         // In factory mode the factory screen is captured once for each of its four sub-tabs, "0"
         // to "3".
         if (_factorymode)
         {
            TabSelect.MomText = FACTORYSCREEN.ToString();
            FactoryTabIndex.MomText = "0";
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);

            FactoryTabIndex.MomText = "1";
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);

            FactoryTabIndex.MomText = "2";
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);

            FactoryTabIndex.MomText = "3";
            System.Threading.Thread.Sleep(1000);
            CaptureMainWindow(fileNames);
         }


         Application.Current.Dispatcher.Invoke(new Action(() =>
         {
            try
            {
               if (wait != null)
                  wait.Hide();
               wait = null;
            }
            catch { }
         }));

         // Screenshots are deleted only after the document has been created from them.
         HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, fileNames);

         foreach (var item in fileNames)
            System.IO.File.Delete(item);
      }

      /// <summary>
      /// Exceptions during a capture are swallowed; a failed capture just adds no file name, and
      /// the document has one page fewer.
      /// </summary>
      private static void CaptureMainWindow(List<string> fileNames)
      {
         Application.Current.Dispatcher.Invoke(new Action(() =>
         {
            try
            {
               AddScreenShot(fileNames);
            }
            catch { }
         }));
      }

      /// <summary>
      /// Reads Application.Current.MainWindow, so it must run on the UI thread, as
      /// CaptureMainWindow ensures.
      /// </summary>
      internal static void AddScreenShot(List<string> screens)
      {
         string fileName;
         HelperClass.CreateScreenShot(Application.Current.MainWindow, out fileName, "");
         screens.Add(fileName);
      }

      /// <summary>
      /// Runs the manual lookup on the thread pool using the device type text. Any exception
      /// becomes a (false, message) result instead of propagating to the caller.
      /// </summary>
      public async Task<Tuple<bool, string>> ViewManualAsync()
      {
         Tuple<bool, string> returnvalue = Tuple.Create(false, string.Empty); ;
         try
         {
            returnvalue = await Task.Run(() => HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
         }
         catch (Exception ex)
         {
            returnvalue = Tuple.Create(false, ex.Message);
            return returnvalue;
         }
         return returnvalue;
      }
      #endregion

      /// <summary>
      /// Attached to each overlapped read as the callback's optional parameter. It tells
      /// BRPL25_SNMPGetOverlappedResponseCallback which flags to pass to RefreshValues; defaults
      /// are automatic refresh on and forced refresh off.
      /// </summary>
      public class RefreshSettings
      {
         public bool Refreshnow { get; set; }
         public bool Refreshmodeauto { get; set; } = true;
         public RefreshSettings()
         {

         }
      }
   }
}
