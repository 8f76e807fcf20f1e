using System.Windows;
using System.Net;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using MelveTro;
using EllaNix;
using CommonHelpers;
using System.ComponentModel;
using System.Threading;
using DEVICE_DDAS.DDAS.ParameterBlocks.DemoData;
using DEVICE_DDAS.DDAS.Views;
using System.Threading.Tasks;
using DEVICE_DDAS.DDAS.ParameterBlocks;

namespace DEVICE_DDAS
{
    public class CoreDDAS
    {
        private const int DEVICESCREEN = 0;
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int NETWORKSCREEN = 3;
        private const int SNMPSCREEN = 4;
        private const int USERMANAGEMENTSCREEN = 5;
        private const int CONFIGMANAGEMENTSCREEN = 6;
        private const int FACTORYSCREEN = 7;
        private const int FIRSTTIMESCREEN = 8;
        private const int ISOLSCREEN = 9;
        private const int SPECSCREEN = 10;

        private bool _firstcycle = true;
        private bool _refreshmodeauto;
        private bool _refreshnow;
        private bool _masksloaded;	// have the alarm masks been loaded once?
        private bool _factorymode;
        private DDASParameters _deviceparameters;
        private List<Tuple<int, DevParamBlock>> _deviceblocks;
        private DevConfigDisplay _configinfo;
        private DeviceConfigData _configmanager;
        private FilterData _filtermanager;
        private DemoData _demoDasData;
        private DemoData _demoDasDataRemote;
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
        private DKFModeView _modeview;
        private ISOLManager _isolhandler;
        private SpecAnalManager _specanalhandler;

        private CommandField _secondaryIP;
        private CommandField _displayvalueindex;
        private CommandField _tabselect;
        private CommandField _accesslevel;
        private CommandField _snmpv3options;

        private IConnection _actconnection;
        private IPAddress _acttargetip;
        private BackgroundWorker _deviceworker;
        private AutoResetEvent _waitfor;

        private int _failedcycles;
        private int _faillimit = 3;

        private CommandField _ctime;
        private CommandField _ttime;

        private CommandField _devicemainstate;
        private CommandField _powermanagerstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;
        private CommandField _extalarmsettingsstate;

        private ChannelView _bandview;
        private ChannelView _channel1view;
        private ChannelView _channel2view;
        private ChannelView _channel3view;
        private ChannelView _channel4view;
        private ChannelView _channel5view;
        private ChannelView _channel6view;
        private ChannelView _channel7view;
        private ChannelView _channel8view;

        public CoreDDAS(Dictionary<string, string> connectionparameters, IConnection actchannel)
        {
            _refreshmodeauto = true;
            _refreshnow = false;

            _deviceblocks = new List<Tuple<int, DevParamBlock>>();

            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);

            // The "IP" key must be present, or the indexer throws. An unparseable value leaves the
            // target address null.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            _deviceparameters = new DDASParameters();
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);
            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters);
            _lmodule = new LSawModuleData(connectionparameters, _deviceparameters);
            _hmodule = new HSawModuleData(connectionparameters, _deviceparameters);
            _digitKF = new DKFData(connectionparameters, _deviceparameters);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
            _powerman = new PowerManager(connectionparameters, _deviceparameters);
            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters);
            _extalarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _demoDasData = new DemoData(connectionparameters, _deviceparameters);
            // The remote demo data is built from the same connection parameters but is not added
            // to the block list. DeviceWork reads and writes it against SecondaryIP instead.
            _demoDasDataRemote = new DemoData(connectionparameters, _deviceparameters);
            _isolhandler = new ISOLManager(connectionparameters, _deviceparameters);
            _specanalhandler = new SpecAnalManager(connectionparameters, _deviceparameters);

            // The blocks with ID 1 are the ones DeviceWork reads every cycle: those it syncs and
            // writes every cycle (the alarms, general and centre properties, the capabilities that
            // HandleDeviceCapabilities reads, the demo data). The ISOL and spectrum blocks carry
            // their screen's number and are read, as in 019, while that tab is open (GetReadIDs).
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _genprops));            
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _demoDasData));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _centeralarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _devcapabilities));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _centerprop));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(ISOLSCREEN, _isolhandler));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(SPECSCREEN, _specanalhandler));


            _usermanager = new UserManagementData();

            _ctime = new CommandField("Cycle Time", "", "", "", null, "---");
            _ttime = new CommandField("Cycle Time", "", "", "", null, "---");

            _tabselect = new CommandField("", "", "", "", null, "---");
            _accesslevel = new CommandField("", "", "", "", null, "---");
            _displayvalueindex = new CommandField("", "", "", "", null, "---");
            _snmpv3options = new CommandField("", "", "", "", null, "---");
            _secondaryIP = new CommandField("", "", "", "", null, "---");

            _configinfo = new DevConfigDisplay();
            // GetConfigList is handed over as a delegate, so it reads _deviceblocks at call time
            // rather than when the config manager is built.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

            // This must run before Start, because the first worker pass checks _factorymode.
            CheckFactoryMode(connectionparameters); 
            
            _devicemainstate = new CommandField("", "", "", "", null, "---");
            _powermanagerstate = new CommandField("", "", "", "", null, "---");
            _networksettingsstate = new CommandField("", "", "", "", null, "---");
            _snmpsettingsstate = new CommandField("", "", "", "", null, "---");
            _extalarmsettingsstate = new CommandField("", "", "", "", null, "---");

            // Key 0 is the band filter and keys 1 to 8 are channels 1 to 8.
            var filterdevicefields = new Dictionary<int, SNMPCommandField>();
            filterdevicefields.Add(0, _digitKF.BandFilter);
            filterdevicefields.Add(1, _digitKF.CH1Filter);
            filterdevicefields.Add(2, _digitKF.CH2Filter);
            filterdevicefields.Add(3, _digitKF.CH3Filter);
            filterdevicefields.Add(4, _digitKF.CH4Filter);
            filterdevicefields.Add(5, _digitKF.CH5Filter);
            filterdevicefields.Add(6, _digitKF.CH6Filter);
            filterdevicefields.Add(7, _digitKF.CH7Filter);
            filterdevicefields.Add(8, _digitKF.CH8Filter);
            _filtermanager = new FilterData(filterdevicefields);
            _filtermanager.StartFilterProcess(string.Empty);

            InitView();
            // Started last so every field the worker thread touches has already been assigned.
            Start(connectionparameters);
        }

        #region Properties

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

        public FilterData FilterManager
        {
            get { return _filtermanager; }
        }

        public DemoData DemoDasData
        {
            get { return _demoDasData; }
        }

        public DemoData DemoDasDataRemote
        {
            get { return _demoDasDataRemote; }
        }

        public ExternalAlarms ExtAlarms
        {
            get { return _extalarms; }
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

        public DKFData DigitKF
        {
            get { return _digitKF; }
        }

        public DKFModeView ModeView
        {
            get { return _modeview; }
        }

        public ISOLManager ISOLHandler
        {
            get { return _isolhandler; }
        }

        public SpecAnalManager SpecAnalHandler
        {
            get { return _specanalhandler; }
        }

        public CommandField SecondaryIP
        {
            get { return _secondaryIP; }
        }

        public CommandField DisplayValueIndex
        {
            get { return _displayvalueindex; }
        }

        public CommandField TabSelect
        {
            get { return _tabselect; }
        }

        public CommandField AccessLevel
        {
            get { return _accesslevel; }
        }

        public CommandField SNMPV3Options
        {
            get { return _snmpv3options; }
        }

        public IConnection ActConnection
        {
            get { return _actconnection; }
        }

        IPAddress ActTargetIP
        {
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

        #region DeviceStatus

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

        public CommandField ExtAlarmSettingsState
        {
            get { return _extalarmsettingsstate; }
        }

        #endregion

        #region Pictures

        public ChannelView BandView
        {
            get { return _bandview; }
        }

        public ChannelView Channel1View
        {
            get { return _channel1view; }
        }

        public ChannelView Channel2View
        {
            get { return _channel2view; }
        }

        public ChannelView Channel3View
        {
            get { return _channel3view; }
        }

        public ChannelView Channel4View
        {
            get { return _channel4view; }
        }

        public ChannelView Channel5View
        {
            get { return _channel5view; }
        }

        public ChannelView Channel6View
        {
            get { return _channel6view; }
        }

        public ChannelView Channel7View
        {
            get { return _channel7view; }
        }

        public ChannelView Channel8View
        {
            get { return _channel8view; }
        }


        #endregion

        #endregion

        #region Handle Capabilities

        void HandleDeviceCapabilities()
        {
            // Function 10 (the value of SPECSCREEN) controls mute. Mute speed (function 23) is
            // shown only when mute is also available.
            bool muteen = DevCapabilities.IsFunctionAvailable(SPECSCREEN);
            bool mutespeed = DevCapabilities.IsFunctionAvailable(23);

            if (!muteen)
            {
                mutespeed = false;
            }
            LModule.MuteEn.FieldObject.ControlVisible = muteen ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = muteen ? Visibility.Visible : Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = mutespeed ? Visibility.Visible : Visibility.Collapsed;

            bool adapen = DevCapabilities.IsFunctionAvailable(9);
            CenterProp.AdapEn.FieldObject.ControlVisible = adapen ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.AdapLevel.FieldObject.ControlVisible = adapen ? Visibility.Visible : Visibility.Collapsed;

            // Adaptive speed follows its own function, independent of adaptive enable.
            bool adapspeed = DevCapabilities.IsFunctionAvailable(19);
            CenterProp.AdapSpeed.FieldObject.ControlVisible = adapspeed ? Visibility.Visible : Visibility.Collapsed;

            bool tamper = DevCapabilities.IsFunctionAvailable(6);
            CenterProp.Tamper.FieldObject.ControlVisible = tamper ? Visibility.Visible : Visibility.Collapsed;

            bool powerman = DevCapabilities.IsFunctionAvailable(20);
            // The status field and the center property are shown or hidden together.
            PowerManagerState.ControlVisible = powerman ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.PowerManagerState.FieldObject.ControlVisible = powerman ? Visibility.Visible : Visibility.Collapsed;

        }

        #endregion

        #region initialization

        void InitView()
        {
            _bandview = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.Band, LModule, DigitKF.DownLink, DigitKF.DownLink.Band, HModule);
            _channel1view = new ChannelView(DigitKF.UpLink,DigitKF.UpLink.CH1, LModule, DigitKF.DownLink, DigitKF.DownLink.CH1, HModule);
            _channel2view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH2, LModule, DigitKF.DownLink, DigitKF.DownLink.CH2, HModule);
            _channel3view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH3, LModule, DigitKF.DownLink, DigitKF.DownLink.CH3, HModule);
            _channel4view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH4, LModule, DigitKF.DownLink, DigitKF.DownLink.CH4, HModule);
            _channel5view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH5, LModule, DigitKF.DownLink, DigitKF.DownLink.CH5, HModule);
            _channel6view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH6, LModule, DigitKF.DownLink, DigitKF.DownLink.CH6, HModule);
            _channel7view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH7, LModule, DigitKF.DownLink, DigitKF.DownLink.CH7, HModule);
            _channel8view = new ChannelView(DigitKF.UpLink, DigitKF.UpLink.CH8, LModule, DigitKF.DownLink, DigitKF.DownLink.CH8, HModule);

            _modeview = new DKFModeView();
        }

        /// <summary>
        /// Factory mode is set only when SNMPUSER is present and matches exactly. A null dictionary
        /// or a missing key clears it.
        /// </summary>
        bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            if (connectionparameters != null)
            {
                if (connectionparameters.ContainsKey("SNMPUSER"))
                {
                    if (connectionparameters["SNMPUSER"] == "ixvefen")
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
            if (GenProps!=null)
            {
                if (GenProps.ActUserPrivilege!=null)
                {
                    string val = GenProps.ActUserPrivilege.FieldObject.MomText;
                    int intval = 0;
                    if (int.TryParse(val,out intval))
                    {
                        switch (intval)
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

        #endregion

        #region Windowreq
        public void Windowreq(WindowCodes window)
        {

        }
        #endregion


        /// <summary>
        /// Main and remote always receive identical values. For modes 1 to 3 the rate written is
        /// the mode plus one, while mode 0 writes rate 0. Each step halves both sample numbers: AEM
        /// goes 48, 24, 12, 6 and band-to-main goes 24, 12, 6, 3, always half of AEM. An unknown
        /// mode changes nothing.
        /// </summary>
        void SetDemoMode(int mode)
        {
            switch (mode)
            {
                case 0: //off
                    //main
                    DemoDasData.Band1AdcRate.FieldObject.SetCommandValue((0).ToString()); 
                    DemoDasData.Band1DacRate.FieldObject.SetCommandValue((0).ToString());
                    DemoDasData.AEMMapSampleNumber.FieldObject.SetCommandValue((48).ToString());
                    DemoDasData.BandToMainMapSampleNumber.FieldObject.SetCommandValue((24).ToString());

                    //remote
                    DemoDasDataRemote.Band1AdcRate.FieldObject.SetCommandValue((0).ToString());
                    DemoDasDataRemote.Band1DacRate.FieldObject.SetCommandValue((0).ToString());
                    DemoDasDataRemote.AEMMapSampleNumber.FieldObject.SetCommandValue((48).ToString());
                    DemoDasDataRemote.BandToMainMapSampleNumber.FieldObject.SetCommandValue((24).ToString());
                    break;
                case 1: //2
                    //main
                    DemoDasData.Band1AdcRate.FieldObject.SetCommandValue((2).ToString());
                    DemoDasData.Band1DacRate.FieldObject.SetCommandValue((2).ToString());
                    DemoDasData.AEMMapSampleNumber.FieldObject.SetCommandValue((24).ToString());
                    DemoDasData.BandToMainMapSampleNumber.FieldObject.SetCommandValue((12).ToString());

                    //remote
                    DemoDasDataRemote.Band1AdcRate.FieldObject.SetCommandValue((2).ToString());
                    DemoDasDataRemote.Band1DacRate.FieldObject.SetCommandValue((2).ToString());
                    DemoDasDataRemote.AEMMapSampleNumber.FieldObject.SetCommandValue((24).ToString());
                    DemoDasDataRemote.BandToMainMapSampleNumber.FieldObject.SetCommandValue((12).ToString());
                    break;

                case 2: //3
                    //main
                    DemoDasData.Band1AdcRate.FieldObject.SetCommandValue((3).ToString());
                    DemoDasData.Band1DacRate.FieldObject.SetCommandValue((3).ToString());
                    DemoDasData.AEMMapSampleNumber.FieldObject.SetCommandValue((12).ToString());
                    DemoDasData.BandToMainMapSampleNumber.FieldObject.SetCommandValue((6).ToString());

                    //remote
                    DemoDasDataRemote.Band1AdcRate.FieldObject.SetCommandValue((3).ToString());
                    DemoDasDataRemote.Band1DacRate.FieldObject.SetCommandValue((3).ToString());
                    DemoDasDataRemote.AEMMapSampleNumber.FieldObject.SetCommandValue((12).ToString());
                    DemoDasDataRemote.BandToMainMapSampleNumber.FieldObject.SetCommandValue((6).ToString());
                    break;

                case 3: //4
                    //main
                    DemoDasData.Band1AdcRate.FieldObject.SetCommandValue((4).ToString());
                    DemoDasData.Band1DacRate.FieldObject.SetCommandValue((4).ToString());
                    DemoDasData.AEMMapSampleNumber.FieldObject.SetCommandValue((6).ToString());
                    DemoDasData.BandToMainMapSampleNumber.FieldObject.SetCommandValue((3).ToString());

                    //remote
                    DemoDasDataRemote.Band1AdcRate.FieldObject.SetCommandValue((4).ToString());
                    DemoDasDataRemote.Band1DacRate.FieldObject.SetCommandValue((4).ToString());
                    DemoDasDataRemote.AEMMapSampleNumber.FieldObject.SetCommandValue((6).ToString());
                    DemoDasDataRemote.BandToMainMapSampleNumber.FieldObject.SetCommandValue((3).ToString());       
                    break;

                default: break;
            }
        }
        #region CommandParser

        /// <summary>
        /// Demo, offset, display, device mode and user commands return true. Config load or apply,
        /// display index and refresh commands return false. SAVEACTCONFIG returns the result of
        /// SaveFile.
        /// </summary>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
            switch (command)
            {
                case CommandCode.SET_FREQOFFSET:
                    // Either key triggers the same value being written to both ADC and DAC
                    // frequency on both units.
                    if (commandvalue1.Contains("ADCFREQ") | commandvalue1.Contains("DACFREQ"))
                    {
                        DemoDasData.Band1AdcFreq.FieldObject.SetCommandValue(commandvalue2);
                        DemoDasData.Band1DacFreq.FieldObject.SetCommandValue(commandvalue2); 
                        DemoDasDataRemote.Band1AdcFreq.FieldObject.SetCommandValue(commandvalue2);
                        DemoDasDataRemote.Band1DacFreq.FieldObject.SetCommandValue(commandvalue2);
                    }
                    return true;
                case CommandCode.SET_DEMOMODE:
                    int val;
                    if (int.TryParse(commandvalue1, out val))
                    {
                        SetDemoMode(val);
                    }
                    return true;
                case CommandCode.CHANGE_OFFSET:
                    int mode = 1;
                    // A failed TryParse writes 0, so an unparseable value selects OffsetMode 0
                    // rather than the initial 1. Only channel 1 is changed, in both directions.
                    int.TryParse(commandvalue1, out mode);

                    DigitKF.UpLink.CH1.SetOffsetMode((OffsetMode)mode);
                    DigitKF.DownLink.CH1.SetOffsetMode((OffsetMode)mode);
                    return true;
                case CommandCode.CHANGE_TETRADISPLAY:
                    int displaymode = 0;
                    int.TryParse(commandvalue1, out displaymode);

                    _bandview.ChangeTetraDisplay(displaymode);
                    _channel1view.ChangeTetraDisplay(displaymode);
                    _channel2view.ChangeTetraDisplay(displaymode);
                    _channel3view.ChangeTetraDisplay(displaymode);
                    _channel4view.ChangeTetraDisplay(displaymode);
                    _channel5view.ChangeTetraDisplay(displaymode);
                    _channel6view.ChangeTetraDisplay(displaymode);
                    _channel7view.ChangeTetraDisplay(displaymode);
                    _channel8view.ChangeTetraDisplay(displaymode);
                    return true;
                case CommandCode.CHANGE_DEVICEMODE:
                    int devm = 0;
                    int chm = 0;
                    // The device mode is changed only when both values parse.
                    if (int.TryParse(commandvalue1, out devm) && int.TryParse(commandvalue2, out chm))
                    {                        
                        DigitKF.ChangeDeviceMode((DeviceMode)(devm), chm);
                    }
                    return true;
               case CommandCode.CHANGE_DKFMODE:
                    int m = 0;                   
                    // The value is the index in ModeView.DKFModes (BAND, Ch1, Ch2, Ch4, Ch8), while
                    // DKFChannelMode's values are channel counts: index n above 0 is 2^(n-1).
                    if (int.TryParse(commandvalue1, out m ))
                    {
                        DigitKF.ChangeDKFMode((DKFChannelMode)(m < 1 ? m : 1 << (m - 1)));
                        ModeView.ActDKFMode.UpdateCount = 4;
                    }
                    return true;
                case CommandCode.V3USER_REFRESH:
                    // The user commands read ActConnection, so they need a connection to exist.
                    // They are queued on the user manager rather than run here.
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
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY, new object[] { ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2});                    
                    return true;
                case CommandCode.V3USER_CHANGEPRIVPW:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY, new object[] { ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2});                    
                    return true;
                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                    _usermanager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, new object[] { ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2});                    
                    return true;
                case CommandCode.SAVEACTCONFIG:
                    return _configmanager.SaveFile(new object[] { commandvalue1, commandvalue2, string.Empty });
                case CommandCode.LOADCONFIG:
                    _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    return false;
                case CommandCode.APPLYCONFIG:

                    // The current user parameters and connection are captured when the action is
                    // queued.
                    _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, new object[] { _configmanager.UserParameters, _actconnection });
                    return false;

                case CommandCode.CHANGEDIPSLAY:
                    int displayindex = 0;
                    if (int.TryParse(commandvalue1, out displayindex))
                    {
                        // Every block, the mode view and the display index field are given the
                        // same index, so all displays switch together.
                        foreach (var block in _deviceblocks)
                        {
                            block.Item2.ChangeDisplayIndex(displayindex);
                        }
                        ModeView.ActDKFMode.DisplayIndex = displayindex;
                        DisplayValueIndex.SetMomValue(displayindex.ToString(), false, false, true);
                    }
                    return false;
                case CommandCode.CHANGEREFRESHMODE:
                    bool newval = true;
                    // A failed TryParse writes false, so an unparseable value turns auto refresh
                    // off.
                    bool.TryParse(commandvalue1, out newval);
                    _refreshmodeauto = newval;
                    return false;
                case CommandCode.REFRESHNOW:
                    _refreshnow = true;
                    return false;
                default:
                    return false;
            }
            
        }


        #endregion
      
        #region control and Parsing

        public PluginState GetCoreState()
        {
            // The state becomes Suspended only after more than _faillimit failed cycles in a row.
            // StopWorker resets the count.
            if (_failedcycles > _faillimit)
            {
                return PluginState.ERROR;
            }
            else
            {
                return PluginState.RUNNING;
            }
        }

        public bool Start(Dictionary<string, string> startparameters)
        {
            return StartWorker();
        }

        public bool Stop()
        {
            return StopWorker();
        }

        bool StartWorker()
        {
            // Any running worker is stopped first so only one loop polls the device. The method
            // always returns false.
            StopWorker();

            _firstcycle = true;
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerAsync();

            return false;
        }

        bool StopWorker()
        {
            if (_deviceworker != null)
            {
                // CancelAsync only requests a stop. The old loop checks its own sender, so it ends
                // at its next check even though the field is cleared here, and it may briefly
                // overlap a newly started worker.
                _deviceworker.CancelAsync();
            }
            _deviceworker = null;

            _failedcycles = 0;

            return true;
        }

        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            while (!(sender as BackgroundWorker).CancellationPending)
            {
                // The event is created signalled, so the first pass runs at once. Later passes
                // wait out the 800 ms timeout unless the event is set.
                _waitfor.WaitOne(800);

                bool refreshnow = false;
                // Both flags are copied once per pass, so DeviceWork sees one consistent request.
                // Clearing _refreshnow here means one REFRESHNOW request triggers exactly one
                // forced refresh.
                bool refreshmodeauto = _refreshmodeauto;

                if (_refreshnow)
                {
                    refreshnow = true;
                    _refreshnow = false;
                }

                Stopwatch stopWatch = new Stopwatch();
                TTime.SetAlarmLevel(1);
                stopWatch.Start();

                if (DeviceWork(refreshmodeauto, refreshnow))
                {
                    TTime.SetAlarmLevel(0);
                }
                else
                {
                    TTime.SetAlarmLevel(2);
                }

                stopWatch.Stop();
  

                // The time shown covers only DeviceWork, not the wait before it. The alarm level
                // stays at 1 while the work is running.
                TTime.SetMomValue((stopWatch.ElapsedMilliseconds).ToString(), false, false, true);


                HandleBlockState();
                HandleDeviceCapabilities();

                //read first time value
                if (_firstcycle == true)
                {
                    _firstcycle = false;
                    // Auto refresh is switched off after the first pass. From then on, values are
                    // only refreshed automatically again if CHANGEREFRESHMODE turns it back on.
                    _refreshmodeauto = false;

                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int snmpver = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpver);
                        if (snmpver == 5) //snmpv3
                        {
                            // The first-time-setup notice appears only on SNMPv3, only when the
                            // device reports 0, and never in factory mode. It also switches the
                            // tab to user management.
                            if (GenProps.FirstTimeSetup.FieldObject.MomText == "0")
                            {
                                if (!_factorymode)
                                {
                                    TabSelect.MomText = ((int)(USERMANAGEMENTSCREEN)).ToString();
                                    MessageBox.Show("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ", "First Time Setup");
                                }
                            }
                        }
                    }
                    // The V3 user list is queued for refresh after the first pass whatever the
                    // SNMP version. DeviceWork later copies the names into the SNMP rows.
                    ParseCommand(CommandCode.V3USER_REFRESH);
                }

                // This is reapplied every pass, so the access level control stays visible only
                // while factory mode is set.
                if (_factorymode)
                {
                    AccessLevel.ControlVisible = Visibility.Visible;
                }
                else
                {
                    AccessLevel.ControlVisible = Visibility.Collapsed;
                }

            }
        }

        void HandleBlockState()
        {
            bool alarm = false;
            bool mismatch = false;

            // Main state combines the L, H, center, general and DKF blocks. An error sets IsAlarm
            // and a parameter mismatch sets IsLatchAlarm.
            alarm = LModule.IsBlockError() ||
                    HModule.IsBlockError()||
                    CenterProp.IsBlockError()||
                    GenProps.IsBlockError();
           
            alarm = alarm || DigitKF.IsBlockError();

            mismatch = LModule.IsParameterMismatch() ||
                       HModule.IsParameterMismatch() ||                  
                       CenterProp.IsParameterMismatch() ||
                       GenProps.IsParameterMismatch();

            mismatch |= DigitKF.IsParameterMismatch();

            DeviceMainState.IsAlarm = alarm ? 1 : 0;
            DeviceMainState.IsLatchAlarm = mismatch ? 1 : 0;

            alarm = PowerMan.IsBlockError();
            mismatch = PowerMan.IsParameterMismatch();

            PowerManagerState.IsAlarm = alarm ? 1 : 0;
            PowerManagerState.IsLatchAlarm = mismatch ? 1 : 0;

            // Network, SNMP and external alarm settings only report mismatches. Their IsAlarm is
            // never set here.
            mismatch = NetworkSettings.IsParameterMismatch();

            NetworkSettingsState.IsLatchAlarm = mismatch ? 1 : 0;

            mismatch = SNMPSettings.IsParameterMismatch();
            SNMPSettingsState.IsLatchAlarm = mismatch ? 1 : 0;

            mismatch = ExtAlarms.IsParameterMismatch();
            ExtAlarmSettingsState.IsLatchAlarm = mismatch ? 1 : 0;
        }

        #endregion

        #region  Handle Fields

        /// <summary>
        /// Fields are collected in the order of the IDs and then of the blocks. An ID listed twice
        /// adds its blocks twice, and a null argument gives an empty list.
        /// </summary>
        List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            List<object> ret = new List<object>();

            if (devfields != null && actids!=null)
            {
                foreach (var actid in actids)
                {
                    foreach (var block in devfields)
                    {
                        if (block.Item1 == actid)
                        {
                            ret.AddRange(block.Item2.GetSNMPFields());
                        }
                    }
                }
            }
            return ret;
        }

        List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            List<Tuple<int, DevParamBlock>> fields = _deviceblocks;

            List<object> ret = new List<object>();
            if (fields != null)
            {
                foreach (var block in fields)
                {
                    if (block != null)
                    {
                        // One failing block makes the whole result null rather than partial, so
                        // callers must handle null. The message is shown only under a debugger.
                        try
                        {
                            ret.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            if (Debugger.IsAttached)
                            {
                                MessageBox.Show(string.Format("GetConfig Error! {0}",block.Item2));
                            }
                            return null;
                        }
                    }
                }
            }
            return ret;
        }

        private void HandleOptionalCapabilities()
        {
            int spec1 = -1;
            int spec2 = -1;
            string val1 = DigitKF.UpLink.SpectAnal.FieldObject.MomText;
            string val2 = DigitKF.DownLink.SpectAnal.FieldObject.MomText;
            int.TryParse(val1, out spec1);

            int.TryParse(val2, out spec2);
            // Each optional feature is enabled only when both uplink and downlink report exactly
            // 1. Unparseable text becomes 0 and hides it.
            bool enabled = ((spec1 == 1) && (spec2 == 1));

            SpecAnalHandler.FunctionEnabled.ControlVisible = enabled ? Visibility.Visible : Visibility.Collapsed;

            int isol1 = -1;
            int isol2 = -1;
            string val3 = DigitKF.UpLink.ISOL.FieldObject.MomText;
            string val4 = DigitKF.DownLink.ISOL.FieldObject.MomText;
            int.TryParse(val3, out isol1);
            int.TryParse(val4, out isol2);
            bool isolen = ((isol1 == 1) && (isol2 == 1));
           
            ISOLHandler.FunctionEnabled.ControlVisible = isolen ? Visibility.Visible :  Visibility.Collapsed;

            int uniband1 = -1;
            int uniband2 = -1;
            string val5 = DigitKF.UpLink.UniBand.FieldObject.MomText;
            string val6 = DigitKF.DownLink.UniBand.FieldObject.MomText;
            int.TryParse(val5, out uniband1);
            int.TryParse(val6, out uniband2);

            FilterManager.SetUniBandMode(((uniband1 == 1) && (uniband2 == 1)));

            int timedmute1 = -1;
            int timedmute2 = -1;
            string val7 = DigitKF.UpLink.TimedMute.FieldObject.MomText;
            string val8 = DigitKF.DownLink.TimedMute.FieldObject.MomText;
            int.TryParse(val7, out timedmute1);
            int.TryParse(val8, out timedmute2);
            bool timeden = ((timedmute1 == 1) && (timedmute2 == 1));

            // Timed mute visibility applies to the band and all eight channels in both directions.
            DigitKF.UpLink.Band.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH1.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH2.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH3.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH4.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH5.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH6.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH7.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.UpLink.CH8.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;

            DigitKF.DownLink.Band.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH1.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH2.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH3.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH4.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH5.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH6.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH7.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;
            DigitKF.DownLink.CH8.ChannelMuteTime.FieldObject.ControlVisible = timeden ? Visibility.Visible : Visibility.Collapsed;

        }

        List<int> GetReadIDs()
        {
            List<int> ret = new List<int>()
            {
                1
            };
            foreach (int screen in new[] { ISOLSCREEN, SPECSCREEN })
            {
                if (TabSelect.MomText == screen.ToString())
                {
                    ret.Add(screen);
                }
            }
            return ret;
        }

        bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {        
            bool ok = true;            
            int err = 0;

            List<object> readvalues;

            if (_actconnection != null)
            {
                IPAddress remoteip = null;

                // Pending device commands are written before any read, so values read in this
                // cycle already reflect them.
                SetFields(DevCommands.FieldList, ActTargetIP);

                // Only blocks registered with an ID from GetReadIDs are read here, which are the
                // general properties, alarms, capabilities, centre properties and the main demo
                // data, plus the ISOL or spectrum block while its tab is open.
                var fieldstoread = GetFieldList(_deviceblocks, GetReadIDs());

                bool success = false;
                bool succesremote = false;
                var alarmfields = CenterAlarm.GetSNMPFields();
                int alarmreads = 0;

                foreach (var fieldtoread in fieldstoread )
                {
                    // Each field is read in its own request, so one failing field does not stop
                    // the rest from being read.
                    if (_actconnection.Read(new List<object>() { fieldtoread}, out readvalues, ActTargetIP))
                    {
                        success |= ok;                       
                        alarmreads += alarmfields.Contains(fieldtoread) ? 1 : 0;
                    }
                }

                // The remote unit is polled only while SecondaryIP holds a parseable address.
                // Otherwise its demo data is neither read nor written this cycle.
                succesremote = IPAddress.TryParse(SecondaryIP.MomText, out remoteip);

                if (succesremote)
                {
                    foreach (var fieldtoread in DemoDasDataRemote.GetSNMPFields()) 
                    {
                        if (_actconnection.Read(new List<object>() { fieldtoread }, out readvalues, SecondaryIP.MomText))
                        {
                            success |= ok;                           
                        }
                    }
                }

                if (success)
                {

                    CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                    // The edited flags take the device's masks after the first cycle that read
                    // every alarm field and on a forced refresh, as 023 does, so Apply writes what
                    // the device held plus the change.
                    bool masksread = alarmreads == alarmfields.Count;
                    if (refreshnow || masksread && !_masksloaded)
                    {
                        CenterAlarm.RefreshAlarmMask();
                    }
                    _masksloaded |= masksread;
                    SetFields(CenterAlarm.FieldList, ActTargetIP);

                    GenProps.SyncData(refreshmodeauto, refreshnow);
                    SetFields(GenProps.FieldList, ActTargetIP);

                    // Capabilities are always synced with forced refresh, whatever the refresh
                    // mode, because HandleDeviceCapabilities reads them every pass.
                    DevCapabilities.SyncData(true, true);

                    // CenterAlarm has already been synced above. This lets the alarm bits passed
                    // to RefreshAlarms come from the current cycle.
                    CenterProp.SyncData(refreshmodeauto, refreshnow);

                    //center needs alarm bits from center
                    CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));

                    SetFields(CenterProp.FieldList, ActTargetIP);

                    //Demo Data
                    DemoDasData.SyncData(refreshmodeauto, refreshnow);
                    SetFields(DemoDasData.FieldList, ActTargetIP);


                    if (succesremote)
                    {
                        DemoDasDataRemote.SyncData(refreshmodeauto, refreshnow);
                        SetFields(DemoDasDataRemote.FieldList, remoteip);
                    }

                    ISOLHandler.SyncData(refreshmodeauto, refreshnow);
                    SetFields(ISOLHandler.FieldList, ActTargetIP);
                    SetFields(ISOLHandler.UplinkISOL.FieldList, ActTargetIP);
                    SetFields(ISOLHandler.DownlinkISOL.FieldList, ActTargetIP);

                    // As in 019: the spectrum takes one point per 25 kHz over each link's range,
                    // the ISOL one per 100 kHz over the downlink range.
                    double lfup = _deviceparameters.GetMin("FREQUP", string.Empty, string.Empty);
                    double lfdown = _deviceparameters.GetMin("FREQDOWN", string.Empty, string.Empty);
                    double hfup = _deviceparameters.GetMax("FREQUP", string.Empty, string.Empty);
                    double hfdown = _deviceparameters.GetMax("FREQDOWN", string.Empty, string.Empty);
                    SpecAnalHandler.UplinkSpec.ModifySpectrumLimits(lfup, (int)((hfup - lfup) / 25e3) + 1);
                    SpecAnalHandler.DownlinkSpec.ModifySpectrumLimits(lfdown, (int)((hfdown - lfdown) / 25e3) + 1);
                    ISOLHandler.ModifySpectrumLimits(lfup, lfdown, (int)((hfdown - lfdown) / 100e3) + 1);
                    SpecAnalHandler.SyncData(refreshmodeauto, refreshnow);
                    SetFields(SpecAnalHandler.GetFields(), ActTargetIP);

                    UserManager.ExecuteAction();
                    ConfigManager.ExecuteAction();

                    // Without an SNMPVERSION entry, the visibility of the V3 options is left as it
                    // was.
                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int snmpver = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpver);
                        if (snmpver == 5) //snmpv3
                        {
                            if (_usermanager.V3UserNames != null)
                            {
                                SNMPSettings.Row1.RefreshUserNames(_usermanager.V3UserNames);
                                SNMPSettings.Row2.RefreshUserNames(_usermanager.V3UserNames);
                                SNMPSettings.Row3.RefreshUserNames(_usermanager.V3UserNames);
                                SNMPSettings.Row4.RefreshUserNames(_usermanager.V3UserNames);
                                SNMPSettings.Row5.RefreshUserNames(_usermanager.V3UserNames);
                            }
                            _snmpv3options.ControlVisible = Visibility.Visible;
                        }
                        else
                        {
                            _snmpv3options.ControlVisible = Visibility.Collapsed;
                        }
                    }
                    err = 0;
                }
                else
                {
                    // Every field is counted as an error only when no read at all succeeded. A
                    // single good read on the main or the remote unit marks the whole cycle good.
                    err = fieldstoread.Count;
                }

                // An empty field list gives a count of 0, so err ends at 0 and the cycle never
                // counts as failed, even though nothing was read.
                err = fieldstoread.Count <= err ? err : 0;
            }
            else
            {
                // Having no connection counts as a failed cycle.
                err = 1;
            }


            // A failed cycle adds one to the count and any good cycle resets it to 0. With
            // _faillimit at 3, GetCoreState reports Suspended from the fourth failure in a row.
            _failedcycles = (err > 0) ? (_failedcycles + 1) : 0;

            // The result is true when this cycle did not fail.
            return _failedcycles == 0;
        }

        private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
        {
            int successes = 0;
            if (fieldstoread != null)
            {       
                foreach (SNMPCommandField actfield in fieldstoread)
                {
                    if (actfield.ReadField(actip))
                    {
                        successes++;
                    }
                }
            }
            return successes;
        }


        /// <summary>
        /// Returns how many fields were written successfully. A null list gives 0.
        /// </summary>
        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            int successes = 0;
            if (fieldstoset != null)
            {
                foreach (var actfield in fieldstoset)
                {
                    if (actfield.SetField(actip))
                    {
                        successes++;
                    }
                }
            }
            return successes;
        }

        #endregion

        #region capture, manual

        public void Capture_Click(Window act)
        {
            string filename = string.Empty;
            if (GenProps != null)
            {
                // The device type and serial number are joined without a separator. The name stays
                // empty when GenProps is null.
                filename =  GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;              
            }

            HelperClass.CreateScreenShot(act, filename);
        }

        public async Task<Tuple<bool,string>> ViewManualAsync()
        {
            Tuple<bool, string> ret = Tuple.Create<bool, string>(false, string.Empty);
            try
            {
                // Runs on the thread pool. Any exception is returned as false with its message
                // instead of being thrown.
                ret = await Task.Run(() => HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
            }
            catch (Exception ex)
            {
                ret = Tuple.Create<bool, string>(false, ex.Message);
                return ret;
            }

            return ret;
        }

        #endregion
    }

   
}
