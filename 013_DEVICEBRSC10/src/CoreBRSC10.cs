/*
 * Polls one device over an IConnection on a BackgroundWorker and mirrors its values into parameter
 * blocks and CommandField state objects that the UI binds to. The constructor builds each
 * DevParamBlock on one shared BRSC10Parameters store, tags it with a read id (1 or 99 for blocks
 * polled every cycle, 2 for factory data in factory mode), applies the startup switches and starts
 * the worker. Each DeviceCycle pass calls DeviceWork, which reads the fields of the ids from
 * GetReadIDs in one Read call and, on success, syncs each block and writes it back in a fixed
 * order, then runs queued config and SNMPv3 user actions. Most UI commands coming through
 * ParseCommand and CreateUser only set command values, flags or queued actions, which the worker
 * thread carries out on its next pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.IO;
using CommonHelpers;
using CommonDeviceModules;
using DEVICE_BRSC10.UserControls;
using CommonDeviceModules.UserControls;
using static CommonDeviceModules.AlarmMask;
using EllaNix;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonDeviceModules.Calibration;

namespace DEVICE_BRSC10
{
    /// <summary>
    /// Owns every parameter block of one device and the worker that polls it; each instance is
    /// bound to one rf index and slave index pair, which it hands to the blocks and to OID
    /// conversion.
    /// </summary>
    public class CoreBRSC10
    {
        #region defines

        /// <summary>
        /// Substrings searched for in the connection parameter keys by ProcessSwitches; only the
        /// key is tested, with Contains, so the value of such an entry is never read.
        /// </summary>
        private const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";
        private const string CALIBRATEVOLT_SWITCH = "CALIBRATION";
        /// <summary>
        /// Tab indices compared as text against TabSelect.MomText, e.g. NETWORKSCREEN matches when
        /// MomText is "3". DeviceWork uses them to pause auto refresh for the open tab, and
        /// CreateDocument writes them to switch tabs before each screenshot.
        /// </summary>
        private const int DEVICESCREEN = 0;
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int NETWORKSCREEN = 3;
        private const int SNMPSCREEN = 4;
        private const int EXTALARMSCREEN = 5;
        private const int USERMANAGEMENTSCREEN = 6;
        private const int CONFIGMANAGEMENTSCREEN = 7;
        private const int FACTORYSCREEN = 8;
        #endregion defines
        #region imports

        /// <summary>
        /// Raw rf index as passed to the constructor, used by OidConverter and OidValidator.
        /// </summary>
        private int _rfIndex;
        /// <summary>
        /// Holds the slave index after the constructor has added 3, so the default argument of 1 is
        /// stored here as 4.
        /// </summary>
        private int _slaveIndex;
        /// <summary>
        /// When true, the SNMP user manager is hidden, config saves take a caller prefix, and
        /// CreateDocument skips the network, SNMP, user management and factory screenshots.
        /// </summary>
        private bool _subDevice;

        #endregion imports
        #region privates

        /// <summary>
        /// Reset by StartWorker; the first DeviceCycle pass uses it to run one-time setup and then
        /// clears it.
        /// </summary>
        private bool _firstcycle = true;
        /// <summary>
        /// GetCoreState reports ERROR only when _failedcycles exceeds this value, so with 3 the
        /// fourth failed read in a row is the first one reported.
        /// </summary>
        private int _faillimit = 3;

        /// <summary>
        /// Passed to the SyncData calls in DeviceWork; true from the constructor, cleared at the
        /// end of the first cycle and set again only through CHANGEREFRESHMODE.
        /// </summary>
        private bool _refreshmodeauto;
        /// <summary>
        /// One-shot request set by REFRESHNOW; DeviceCycle copies and clears it so it applies to
        /// exactly one DeviceWork call.
        /// </summary>
        private bool _refreshnow;
        /// <summary>
        /// Set only by CheckFactoryMode. It decides whether read id 2 is polled, whether
        /// AccessLevel is shown, what the factory entry in the parameter store holds, and it
        /// suppresses the first-time setup prompt.
        /// </summary>
        private bool _factorymode;
        /// <summary>
        /// Request flags set by ParseCommand on the caller's thread and consumed and cleared by
        /// DeviceCycle on the worker thread.
        /// </summary>
        private bool _dorecovery;
        private bool _makeDocument;
        private bool _doFactoryFirstTime;
        /// <summary>
        /// Pending user from CreateUser; the worker creates it after its next DeviceWork call and
        /// then sets this back to null.
        /// </summary>
        private CreateUserEventArgs _newuser;

        /// <summary>
        /// Single parameter store shared by every block; DeviceCycle also writes the factory entry
        /// into it on every pass.
        /// </summary>
        private BRSC10Parameters _deviceparameters;

        /// <summary>
        /// Pairs of read id and block. GetFieldList selects blocks by id, while GetConfigList and
        /// display-index changes walk every entry whatever its id.
        /// </summary>
        private List<Tuple<int, DevParamBlock>> _deviceblocks;
        /// <summary>
        /// Stays null unless some connection parameter key contains the calibration switch; the
        /// first cycle checks for null before compensating.
        /// </summary>
        private VoltageCalibration _calibration;
        private DevConfigDisplay _configinfo;
        private DeviceConfigData _configmanager;
        private UserManagementData _usermanager;
        private ExternalAlarms _extAlarms;
        private DeviceCommands _devcommands;
        private DeviceNetworkSettings _networksettings;
        private DeviceSNMPSettings _snmpsettings;
        private GeneralProperties _genprops;
        private DeviceCapabilities _devcapabilities;
        private CenterProperties _centerprop;
        private CenterAlarms _centeralarm;
        private LSawModuleData _lmodule;
        private HSawModuleData _hmodule;
        private FactoryData _factorysettings;
        private CommandField _displayvalueindex;
        private CommandField _tabselect;
        private CommandField _factoryTabIndex;
        private CommandField _accesslevel;
        private CommandField _documentMode;
        private CommandField _calibrationMode;
        /// <summary>
        /// Replaced by DeviceWork whenever a connection is passed to it, so later cycles keep using
        /// the new one.
        /// </summary>
        private IConnection _actconnection;
        /// <summary>
        /// Parsed from the IP parameter; when parsing fails it is null and is still passed as the
        /// target of every read and write.
        /// </summary>
        private IPAddress _acttargetip;
        private BackgroundWorker _deviceworker;
        /// <summary>
        /// Created signalled, so the first WaitOne in DeviceCycle returns at once; later waits
        /// return after at most 800 ms and so pace the loop.
        /// </summary>
        private AutoResetEvent _waitfor;
        /// <summary>
        /// Counts failed reads since the last success; DeviceWork clears it on a successful read
        /// and StopWorker clears it on stop.
        /// </summary>
        private int _failedcycles;
        private CommandField _ctime;
        /// <summary>
        /// Carries the duration of the last DeviceWork call in milliseconds and its alarm level: 1
        /// while running, 0 after a successful read, 2 after a failed one.
        /// </summary>
        private CommandField _ttime;
        private CommandField _snmpUserManagerState;
        /// <summary>
        /// Set by HandleBlockState: IsAlarm on a block error, IsLatchAlarm on a parameter mismatch
        /// in the four main blocks.
        /// </summary>
        private CommandField _devicemainstate;
        private CommandField _powermanagerstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;
        private CommandField _extAlarmState;
        /// <summary>
        /// Its visibility is the inverse of the sub device flag: collapsed for sub devices, visible
        /// otherwise.
        /// </summary>
        private CommonHelpers.CommandField _isSubDevice;
        /// <summary>
        /// Wrappers that create and show the settings windows on request from Windowreq.
        /// </summary>
        private SubWindow<NetworkSettingsWindow> _networkwin;
        private SubWindow<W_SNMPSettings> _snmpsettingswin;
        #endregion privates
        #region public

        /// <summary>
        /// Constructor maintaining the device
        /// </summary>
        /// <param name="connectionparameters">connection parameters used</param>
        /// <param name="actchannel">communication channel used</param>
        /// <param name="rfIndex">rf index of the device</param>
        /// <param name="slaveIndex">slave index of the device</param>
        /// <param name="isSubDevice">marks a sub device</param>
        public CoreBRSC10(Dictionary<string, string> connectionparameters, IConnection actchannel, int rfIndex=1, int slaveIndex=1, bool isSubDevice = false)
        {
            // The slave index is shifted by 3 before anything uses it, so a caller's 1 becomes 4
            // for every block and for OID conversion; callers therefore pass the unshifted number.
            slaveIndex += 3;
            _refreshmodeauto = true;
            _refreshnow = false;
            _subDevice = isSubDevice;
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _deviceblocks = new List<Tuple<int,DevParamBlock>>();
            _actconnection = actchannel;
            // Initially signalled so that the first cycle runs without waiting the 800 ms timeout.
            _waitfor = new AutoResetEvent(true);
            // The IP key must be present or the indexer throws; a value that does not parse leaves
            // the target address null.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            // Every block below is built on this one store, so it must exist before any block is
            // created.
            _deviceparameters = new BRSC10Parameters();
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _lmodule = new LSawModuleData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _hmodule = new HSawModuleData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            // Factory data and the network and SNMP settings blocks receive no rf or slave index,
            // unlike the other blocks.
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            // The first number of each pair is its read id. GetReadIDs always requests 1 and 99,
            // so all of these blocks are polled every cycle; the order of this list is also the
            // order used by GetConfigList and display-index changes.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _genprops));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _centerprop));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _centeralarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _lmodule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _hmodule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(99, _networksettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(99, _snmpsettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _devcommands));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _extAlarms));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, _devcapabilities));
            // CheckFactoryMode also sets _factorymode, so the factory block registered under id 2
            // here is exactly the one GetReadIDs asks for in factory mode.
            if (CheckFactoryMode(connectionparameters))
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, _factorysettings));
            }
            _usermanager = new UserManagementData();
            _ctime = new CommandField("Cycle Time", "", "", "");
            _ttime = new CommandField("Cycle Time", "", "", "");
            _tabselect = new CommandField("", "", "", "");
            _factoryTabIndex = new CommandField("", "", "", "");
            _accesslevel = new CommandField("", "", "", "");
            _displayvalueindex = new CommandField("", "", "", "");
            _documentMode = new CommandField("", "", "", "");
            _calibrationMode = new CommandField("", "", "", "");
            _networkwin = new SubWindow<NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<W_SNMPSettings>();
            _configinfo = new DevConfigDisplay();
            // DeviceConfigData receives GetConfigList to collect config fields and OidConverter to
            // map OIDs onto this device's indices, so it is built after the blocks and the index
            // fields are set.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList, OidConverter);
            _devicemainstate = new CommandField("", "", "", "");
            _powermanagerstate = new CommandField("", "", "", "");
            _networksettingsstate = new CommandField("", "", "", "");
            _isSubDevice = new CommonHelpers.CommandField("", "", "", "");
            // Sub devices hide whatever binds to this marker; standalone devices show it.
            _isSubDevice.ControlVisible = isSubDevice ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            _snmpsettingsstate = new CommandField("", "", "", "");
            _snmpUserManagerState = new CommandField("", "", "", "");
            _extAlarmState = new CommandField("", "", "", "");
            // Runs after the command fields exist, because it sets DocumentMode and
            // CalibrationMode visibility, and before Start so the calibration object is in place
            // before the first cycle looks for it.
            ProcessSwitches(connectionparameters);
            //start
            Start(connectionparameters);
        }
        #region Properties
        /// <summary>
        /// Exposure of device blocks 
        /// </summary>
        public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }

        /// <summary>
        /// Exposure of calibration block
        /// </summary>
        public VoltageCalibration Calibration { get { return _calibration; } }
        /// <summary>
        /// Exposure of config info block
        /// </summary>
        public DevConfigDisplay ConfigInfo { get { return _configinfo; } }
        /// <summary>
        /// Exposure of config manager block
        /// </summary>
        public DeviceConfigData ConfigManager { get { return _configmanager; } }
        /// <summary>
        /// Exposure of user manager block
        /// </summary>
        public UserManagementData UserManager { get { return _usermanager; } }
        /// <summary>
        /// Exposure of ExtAlarms block
        /// </summary>
        public ExternalAlarms ExtAlarms { get { return _extAlarms; } }
        /// <summary>
        /// Exposure of commands block
        /// </summary>
        public DeviceCommands DevCommands { get { return _devcommands; } }
        /// <summary>
        /// Exposure of network settings block
        /// </summary>
        public DeviceNetworkSettings NetworkSettings { get { return _networksettings; } }
        /// <summary>
        /// Exposure of snmp settings block
        /// </summary>
        public DeviceSNMPSettings SNMPSettings { get { return _snmpsettings; } }       
        /// <summary>
        /// Exposure of general properties block
        /// </summary>
        public GeneralProperties GenProps { get { return _genprops; } }
        /// <summary>
        /// Exposure of device capabilities block
        /// </summary>
        public DeviceCapabilities DevCapabilities { get { return _devcapabilities; } }
        /// <summary>
        /// Exposure of center properties block
        /// </summary>
        public CenterProperties CenterProp { get { return _centerprop; } }
        /// <summary>
        /// Exposure of center alarm block
        /// </summary>
        public CenterAlarms CenterAlarm { get { return _centeralarm; } }
        /// <summary>
        /// Exposure of low frequency module properties block
        /// </summary>
        public LSawModuleData LModule { get { return _lmodule; } }
        /// <summary>
        /// Exposure of high properties block
        /// </summary>
        public HSawModuleData HModule { get { return _hmodule; } }
        /// <summary>
        /// Exposure of factory settings block
        /// </summary>
        public FactoryData FactorySettings { get { return _factorysettings; } }
        /// <summary>
        /// Exposure of Displayindex command
        /// </summary>
        public CommandField DisplayValueIndex { get { return _displayvalueindex; } }
        /// <summary>
        /// Expose tabselect
        /// </summary>
        public CommandField TabSelect { get { return _tabselect; } }
        /// <summary>
        /// Expose tabselect
        /// </summary>
        public CommandField FactoryTabIndex { get { return _factoryTabIndex; } }
        /// <summary>
        /// Exposure of last used IPAdress
        /// </summary>
        private IPAddress ActTargetIP { get { return _acttargetip; } }
        /// <summary>
        /// Expose user privilege
        /// </summary>
        public CommandField AccessLevel { get { return _accesslevel; } }
        /// <summary>
        /// Expose document mode
        /// </summary>
        public CommandField DocumentMode { get { return _documentMode; } }
        /// <summary>
        /// Expose calibration mode
        /// </summary>
        public CommandField CalibrationMode { get { return _calibrationMode; } }
        /// <summary>
        /// Expose actual connection
        /// </summary>
        public IConnection ActConnection { get { return _actconnection; } }
        /// <summary>
        /// Expose cycle time
        /// </summary>
        public CommandField CTime { get { return _ctime; } }
        /// <summary>
        /// Expose cycle time
        /// </summary>
        public CommandField TTime { get { return _ttime; } }
        /// <summary>
        /// Expose snmp user manager visibility
        /// </summary>
        public CommandField SnmpUserManagerState { get { return _snmpUserManagerState; } }
        /// <summary>
        /// Expose device state
        /// </summary>
        public CommandField DeviceMainState { get { return _devicemainstate; } }
        /// <summary>
        /// Expose power manager state
        /// </summary>
        public CommandField PowerManagerState { get { return _powermanagerstate; } }
        /// <summary>
        /// Expose network stettings state
        /// </summary>
        public CommandField NetworkSettingsState { get { return _networksettingsstate; } }
        /// <summary>
        /// Expose snmp stettings state
        /// </summary>
        public CommandField SNMPSettingsState { get { return _snmpsettingsstate; } }
        /// <summary>
        /// Expose external alarms settings state
        /// </summary>
        public CommandField ExtAlarmState { get { return _extAlarmState; } }
        /// <summary>
        /// Expose subdevice marker
        /// </summary>
        public CommonHelpers.CommandField IsSubDevice { get { return _isSubDevice; } }
        /// <summary>
        /// Expose subwindows(s)
        /// </summary>
        public SubWindow<NetworkSettingsWindow> NetworkWin { get { return _networkwin; } }
        /// <summary>
        /// Expose subwindows(s)
        /// </summary>
        public SubWindow<W_SNMPSettings> SNMPSettingsWin { get { return _snmpsettingswin; } }
        #endregion Properties
        #endregion public
        #region privates

        /// <summary>
        /// Maps an OID onto this device's rf index and slave index through HelperClass.GenerateOid
        /// against a fixed base OID; any exception returns the input unchanged, so OIDs that cannot
        /// be converted pass through as they are.
        /// </summary>
        private string OidConverter(string oid)
        {
            string stdoid = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
            try
            {
                return HelperClass.GenerateOid(oid, stdoid, _rfIndex, _slaveIndex);
            }
            catch
            {
                return oid;
            }
        }



        /// <summary>
        /// Standalone devices accept every OID. Sub devices accept an OID only when GenerateOid
        /// converts it without throwing; the converted value is discarded.
        /// </summary>
        private bool OidValidator(string oid, bool subDevice)
        {
            string stdoid = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
            if (!subDevice)
            {
                return true;
            }
            try
            {
                HelperClass.GenerateOid(oid, stdoid, _rfIndex, _slaveIndex);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Document mode is hidden first and made visible when any key contains the document
        /// switch. Calibration mode is only ever made visible here, never hidden.
        /// </summary>
        private void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
            DocumentMode.ControlVisible = System.Windows.Visibility.Collapsed;
            // A null dictionary leaves document mode hidden and creates no calibration object.
            if (connectionParameters != null)
            {
                foreach (var param in connectionParameters.Keys)
                {
                    if (param.Contains(DOCUMENTMODE_SWITCH))
                    {
                        DocumentMode.ControlVisible = System.Windows.Visibility.Visible;
                    }
                    if (param.Contains(CALIBRATEVOLT_SWITCH))
                    {
                        CalibrationMode.ControlVisible = System.Windows.Visibility.Visible;
                        // For each key containing the calibration switch a new VoltageCalibration
                        // is built with these five OIDs, offline mode and the 350 V nominal
                        // setting; if several keys match, the last one replaces the earlier
                        // objects.
                        var oids = new Dictionary<VoltageCalibration.CalibrationFieldId, string>();
                        oids.Add(VoltageCalibration.CalibrationFieldId.VoltCalRead, ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.100.109.0");
                        oids.Add(VoltageCalibration.CalibrationFieldId.VoltCalRef, ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.100.110.0");
                        oids.Add(VoltageCalibration.CalibrationFieldId.VoltCalStatus, ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.100.111.0");
                        oids.Add(VoltageCalibration.CalibrationFieldId.VH, ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.5.0");
                        oids.Add(VoltageCalibration.CalibrationFieldId.VL, ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.6.0");
                        _calibration = new VoltageCalibration(oids, VoltageCalibration.CalibrationMode.Offline, VoltageCalibration.NominalVoltage._350V, connectionParameters);
                    }
                }
            }
        }

        /// <summary>
        /// Called after every cycle, whether the read succeeded or not, and copies the capability
        /// flags into alarm mask support markers and field visibility, so the UI follows capability
        /// changes while running.
        /// </summary>
        private void HandleDeviceCapabilities()
        {
            // Dry support is granted for either the dry or the relay alarm capability; it is
            // applied to every alarm mask entry and also shows or hides the dry polarity field.
            bool isDry =  DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.DryAlarm) ||
                DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.RelayAlarm);
            CenterAlarm.AlarmMask.ForEach(x=>x.DrySupported = isDry);
            CenterAlarm.CenterAlarmDryPolarity.FieldObject.ControlVisible = 
                isDry ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;


            bool isExtAlarm = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.ExtAlarms);
            // Alarm mask entries with indices 12 to 15 are marked supported only with the external
            // alarm capability, which also shows or hides the external alarm tab state.
            CenterAlarm.AlarmMask.Where(x=>x.AlarmIndex == 12 || x.AlarmIndex == 13 || x.AlarmIndex == 14 || x.AlarmIndex == 15).ToList().ForEach(x=>x.IsSupported = isExtAlarm);
            _extAlarmState.ControlVisible = isExtAlarm ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            
            bool isMute = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.HWMute);
            bool isFastMute = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.FastMute);
            // Fast mute depends on mute: without the mute capability the mute speed field stays
            // hidden even when FastMute is reported.
            if (!isMute) isFastMute = false;
            LModule.MuteEn.FieldObject.ControlVisible = isMute ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = isMute ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            LModule.MuteState.FieldObject.ControlVisible = isMute ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = isFastMute ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            bool isAdapGain = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.Agc);
            
            bool isTamper = DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.Tamper);
            CenterProp.Tamper.FieldObject.ControlVisible = isTamper ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // The alarm mask entry with index 11 follows the tamper capability, as does the tamper
            // field.
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == 11).ToList().ForEach(y=>y.IsSupported = isTamper);


            // The power manager tab state is collapsed on every call.
            bool isPowerManager = false;
           PowerManagerState.ControlVisible = isPowerManager ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            bool isUserManagerVisible = false;

            // The user manager is offered only when SNMPVERSION parses to the SNMPv3 value; a
            // missing or unparsable value leaves -1 or 0 and keeps it hidden, and sub devices hide
            // it in any case.
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int version = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version);
                if (version == (int)CommunicationChannels.SNMPV3)
                {
                    isUserManagerVisible = true;
                }
            }
            SnmpUserManagerState.ControlVisible = (isUserManagerVisible && !_subDevice) == true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Factory mode needs a non-null dictionary whose SNMPUSER entry equals one fixed name,
        /// compared case-sensitively; the result is both stored in _factorymode and returned.
        /// </summary>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            if (connectionparameters != null && connectionparameters.ContainsKey("SNMPUSER") && connectionparameters["SNMPUSER"] == "bhe")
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
            }
            #region device commands
        /// <summary>
        /// Records a user for the worker to create in its next pass, as it does the first-time setup.
        /// </summary>
        public void CreateUser(CreateUserEventArgs newuser)
        {
            // Only stored here; the SNMP calls run later on the worker thread, and a second call
            // before that pass replaces the first user.
            _newuser = newuser;
        }

        /// <summary>
        /// This function handles the windows separately from the device structure.
        /// </summary>
        /// <param name="window"></param>
        public void Windowreq(WindowCodes window)
        {
                // Each window is started at point (10,10) before its DataContext is set, so
                // StartNormal must have created ActWindow by then; other window codes are ignored.
                switch (window)
                {
                    case WindowCodes.NETWORKSETTINGS:
                        _networkwin.StartNormal(new Point(10, 10));
                        _networkwin.ActWindow.DataContext  = NetworkSettings;
                        break;
                    case WindowCodes.SNMPSETTINGS:
                        _snmpsettingswin.StartNormal(new Point(10, 10));
                        _snmpsettingswin.ActWindow.DataContext =  SNMPSettings;
                        break;
                    default:
                        break;
                }
            }

        /// <summary>
        /// Device specific command parser. 
        /// </summary>
        /// <param name="command"></param>
        /// <param name="commandvalue"></param>
        /// <returns></returns>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {

                // Returns true for the commands that end in break or return true, the SaveFile
                // result for SAVEACTCONFIG, and false for config load and apply, display and
                // refresh changes and unknown codes.
                switch (command)
                {
                    case CommandCode.RECALLINI:
                        // Only sets the command value to 1; DeviceWork writes the DevCommands
                        // fields to the device at the start of its next cycle.
                        DevCommands.RecallINI.FieldObject.SetCommandValue("1");
                        break;
                    case CommandCode.SAVEINI:
                        DevCommands.SaveINI.FieldObject.SetCommandValue("1");
                        break;
                    case CommandCode.RECALLFACTORY:
                        DevCommands.RecallFactory.FieldObject.SetCommandValue("1");
                        break;
                    // These three only raise flags that DeviceCycle handles and clears on its next
                    // pass.
                    case CommandCode.FACTORYFIRST:
                        _doFactoryFirstTime = true;
                        return true;
                    case CommandCode.MAKEDOCUMENT:
                        _makeDocument = true;
                        return true;
                    case CommandCode.RECOVERPW:
                        _dorecovery = true;
                        return true;
                    case CommandCode.V3USER_REFRESH:
                        // User actions are queued with the current target address and connection
                        // parameters; DeviceWork executes them only after a successful read on an
                        // SNMPv3 connection.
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
                        // The file name joins the device type and serial number texts, e.g. type
                        // BRSC10 and serial 123 give BRSC10_123; only sub devices take
                        // commandvalue1 as prefix, others use an empty one.
                        var filename = string.Format("{0}_{1}", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText);
                        var prefix = string.Empty;
                        if (_subDevice)
                        {
                            prefix = commandvalue1;
                        }
                        // The factory flag is passed in its text form, "True" or "False", and
                        // commandvalue2 is passed through unchanged.
                        return _configmanager.SaveFile(filename, prefix, _factorymode.ToString(), commandvalue2);
                    case CommandCode.LOADCONFIG:
                        // Load and apply are only queued; ConfigManager.ExecuteAction runs them
                        // during the next successful DeviceWork.
                        ConfigManager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                        return false;
                    case CommandCode.APPLYCONFIG:
                        ConfigManager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, ConfigManager.UserParameters, _actconnection);
                        return false;
                    case CommandCode.CHANGEDIPSLAY:
                        // A value that does not parse as an int changes nothing. Otherwise every
                        // registered block, whatever its read id, switches to the new display
                        // index and DisplayValueIndex records the number.
                        int valueindex = 0;
                        if (int.TryParse(commandvalue1, out valueindex))
                        {
                            foreach (var block in _deviceblocks)
                            {
                                block.Item2.ChangeDisplayIndex(valueindex);
                            }
                            DisplayValueIndex.SetMomValue(valueindex.ToString(), false);
                        }
                        return false;
                    case CommandCode.CHANGEREFRESHMODE:
                        // bool.TryParse sets the local to false on failure, so any value other
                        // than a case-insensitive "true" turns auto refresh off.
                        bool refreshmodeauto = true;
                        bool.TryParse(commandvalue1, out refreshmodeauto);
                        _refreshmodeauto = refreshmodeauto;
                        return false;
                    case CommandCode.REFRESHNOW:
                        // DeviceCycle reads and clears this at the start of its next pass.
                        _refreshnow = true;
                        return false;
                    default:
                        return false;
                }
                return true;

            }

        /// <summary>
        /// Gets state of the device, used by controller.
        /// </summary>
        /// <returns></returns>
        public PluginState GetCoreState()
        {
                // With the limit of 3, counts 0 to 3 report RUNNING and 4 or more report ERROR;
                // the next successful read or a stop brings the count back to 0.
                if (_failedcycles <= _faillimit)
                {
                    return EllaNix.PluginState.RUNNING;
                }
                else
                {
                    return EllaNix.PluginState.ERROR;
                }
        }

        #endregion device commands

        /// <summary>
        /// Start device
        /// </summary>
        /// <param name="startparameters">starting parameters</param>
        /// <returns></returns>
        public bool Start(Dictionary<string, string> startparameters)
        {

                // Each call goes through StartWorker, which cancels any running worker before
                // creating a new one.
                return StartWorker();
        }

        /// <summary>
        /// Stop device
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
                return StopWorker();
        }

        /// <summary>
        /// Starts thread
        /// </summary>
        /// <returns></returns>
        private bool StartWorker()
        {
            // StopWorker only requests cancellation; the old loop ends once its current pass
            // finishes and it checks CancellationPending again.
            StopWorker();
            // Resetting this makes the new worker repeat the first-cycle setup, including the
            // calibration compensation and user list refresh.
            _firstcycle = true;
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            // DeviceCycle runs on a thread-pool thread, so everything it calls, including
            // DeviceWork and CreateDocument, runs off the UI thread.
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerAsync();
            return false;
        }



        /// <summary>
        /// Stops thread
        /// </summary>
        /// <returns></returns>
        private bool StopWorker()
        {
            // Cancellation is cooperative: DeviceCycle tests CancellationPending once at the top
            // of each loop.
            if (_deviceworker != null)
            {
                _deviceworker.CancelAsync();
            }
            _deviceworker = null;
            // Clearing the count makes GetCoreState report RUNNING again after a stop.
            _failedcycles = 0;
            return true;
        }

        /// <summary>
        /// Device recovery cycle.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            // Each pass waits, takes a snapshot of the refresh flags, times DeviceWork, updates
            // block state and capabilities, runs first-cycle setup once, and then handles queued
            // document and user requests.
            while (!(sender as BackgroundWorker).CancellationPending)
            {
                // The return value is ignored; the wait only spaces the passes.
                _waitfor.WaitOne(800);
                bool refreshDataNow = false;
                // The auto refresh flag is copied before DeviceWork so a change made during the
                // pass takes effect on the next one, and the one-shot refresh request is consumed
                // here.
                bool refreshModeAuto = _refreshmodeauto;
                if (_refreshnow)
                {
                    refreshDataNow = true;
                    _refreshnow = false;
                }
                var sw = new Stopwatch();
                // Alarm level 1 marks a pass in progress, then 0 or 2 follows the read result; the
                // elapsed milliseconds become TTime's value, e.g. "250" for a quarter-second pass.
                TTime.SetAlarmLevel(1);
                sw.Start();
                if(DeviceWork(refreshModeAuto, refreshDataNow))
                {
                    TTime.SetAlarmLevel(0);
                }
                else
                {
                    TTime.SetAlarmLevel(2);
                }
                
                sw.Stop();
                TTime.SetMomValue(sw.ElapsedMilliseconds.ToString(), false);
                // State and capability handling run on every pass, also after a failed read, using
                // whatever values the blocks hold.
                HandleBlockState();
                HandleDeviceCapabilities();

                // First pass only: compensate calibration on input 3 if enabled, turn auto refresh
                // off for the following passes, and on SNMPv3 queue a refresh of the user list.
                if (_firstcycle)
                {
                    if (_calibration != null)
                    {
                        _calibration.DoCompensate(_actconnection.GetConnectionParameters(), VoltageCalibration.TargetSupplyInput.Input3);
                    }
                    _firstcycle = false;
                    _refreshmodeauto = false;
                    bool isUserManagerVisible = false;
                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int version = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version);
                        if (version == (int)CommunicationChannels.SNMPV3)
                        {
                            isUserManagerVisible = true;
                        }
                    }
                    if (isUserManagerVisible)
                    {
                        ParseCommand(EllaNix.CommandCode.V3USER_REFRESH);
                    }
                    // When first-time setup reads "0" outside factory mode on SNMPv3, another user
                    // refresh is queued, the user management tab is selected and a modal
                    // MessageBox is shown from the worker thread, which holds this loop until it
                    // is closed.
                    if (GenProps.FirstTimeSetup.FieldObject.MomText == "0" && !_factorymode && _actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int version = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version);
                        if (version == (int)CommunicationChannels.SNMPV3)
                        {
                            ParseCommand(EllaNix.CommandCode.V3USER_REFRESH);
                            TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
                            MessageBox.Show("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ", "First Time Setup");
                        }
                    }

                }
                // Document creation runs synchronously on the worker, so polling pauses for its
                // length, at least one second per screenshot.
                if (_makeDocument)
                {
                    CreateDocument();
                    _makeDocument = false;
                }
                // Factory first-time setup uses fixed user name and keys with the current
                // connection parameters and target address, then clears the request.
                if (_doFactoryFirstTime)
                {
                    UserManager.DoFactoryFirstTimeSetup("tms-user", "<FACTORY_KEY>", "<FACTORY_KEY>", _actconnection.GetConnectionParameters(), ActTargetIP);
                    _doFactoryFirstTime = false;
                }
                // The pending user is created with its own name and keys over the current
                // connection, and cleared so it is created once.
                if (_newuser != null)
                {
                    UserManager.CreateNewUser(_newuser.UserName, _newuser.AuthKey, _newuser.PrivKey, _actconnection.GetConnectionParameters(), ActTargetIP);
                    _newuser = null;
                }
                // Reapplied on every pass, so AccessLevel visibility and the factory entry in the
                // shared parameter store always follow _factorymode.
                AccessLevel.ControlVisible = _factorymode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                _deviceparameters.SetValue("factory", "", "", _factorymode ? "bhe" : "");
                // The recovery request is cleared here.
                if (_dorecovery)
                {
                    _dorecovery = false;
                }

            }
        }

        /// <summary>
        /// The main state alarm reflects block errors in LModule, HModule, CenterProp and GenProps,
        /// and its latch alarm reflects parameter mismatch in the same four; network and SNMP
        /// settings each get their own latch flag.
        /// </summary>
        private void HandleBlockState()
        {
            bool isErr = false;
            bool isLock = false;
            isErr = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError() || GenProps.IsBlockError();
            isLock = LModule.IsParameterMismatch() || HModule.IsParameterMismatch() || CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch();
            DeviceMainState.IsAlarm = isErr == true ? 1 : 0;
            DeviceMainState.IsLatchAlarm = isLock == true ? 1 : 0;
            isLock = NetworkSettings.IsParameterMismatch();
            NetworkSettingsState.IsLatchAlarm = isLock == true ? 1 : 0;
            isLock = SNMPSettings.IsParameterMismatch();
            SNMPSettingsState.IsLatchAlarm = isLock == true ? 1 : 0;
        }

        /// <summary>
        /// Gets field list of all blocks. If no block ids are given all block fields are gived. Otherwise only the requested ones are given.
        /// </summary>
        /// <param name="devfields"></param>
        /// <param name="actids"></param>
        /// <returns></returns>
        private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            // Fields are gathered id by id in the order of actids and, within an id, in block
            // order, e.g. ids [1, 99] put every id 1 block first. A null or empty id list returns
            // an empty list.
            List<object> actlist = new List<object>();
            if (devfields != null && actids != null)
            {
                foreach (var id in actids)
                {
                    foreach (Tuple<int, DevParamBlock> block in devfields)
                    {
                        if (block.Item1 == id)
                        {
                            actlist.AddRange(block.Item2.GetSNMPFields());
                        }
                    }
                }
            }

            return actlist;
        }

        /// <summary>
        /// Gets config field list of all blocks. 
        /// </summary>
        /// <param name="bheuser"></param>
        /// <param name="onlyconfig"></param>
        /// <returns></returns>
        private List<object> GetConfigList(bool bheuser=false, bool onlyconfig = false)
        {
            // Walks every registered block regardless of read id, so factory data appears only
            // when it was registered in factory mode.
            List<Tuple<int, DevParamBlock>> devconfig = _deviceblocks;
            var actlist = new List<object>();
            if (devconfig != null)
            {
                foreach (var block in devconfig)
                {
                    if (block != null)
                    {
                        // Any block that throws aborts the whole collection and returns null
                        // instead of a partial list; the message box appears only when a debugger
                        // is attached.
                        try
                        {
                            actlist.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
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
            return actlist;
        }


        /// <summary>
        /// Ids 1 and 99 are always read, 2 is added in factory mode and 3 when the Curve capability
        /// is reported, e.g. a non-factory device with Curve gives [1, 99, 3].
        /// </summary>
        private List<int> GetReadIDs()
        {
            List<int> actids = new List<int>();
            actids.Add(1);
            actids.Add(99);
            if (_factorymode)
            {
                actids.Add(2);
            }
            if (DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.Curve))
            {
                actids.Add(3);
            }  
            return actids;
        }


       /// <summary>
        /// The device cycle recovery operation. 
        /// </summary>
        /// <param name="refreshmodeauto"></param>
        /// <param name="refreshnow"></param>
        /// <param name="connection"></param>
       internal bool DeviceWork(bool refreshmodeauto=true,bool refreshnow=false, IConnection connection=null)
       {
            // An explicit connection replaces the stored one for good, not just for this call.
            _actconnection = connection == null ? _actconnection : connection;
            
            bool ret = false;
                if (_actconnection != null)
                {

                    List<object> respfield;
                    // Pending command values are written before the read, so commands set through
                    // ParseCommand reach the device at the start of the cycle that follows them.
                    SetFields(DevCommands.FieldList, ActTargetIP);
                    //read all fields
                    var readids = GetReadIDs();
                    var readfields = GetFieldList(_deviceblocks, readids);
                    // Without the Curve capability, entries that are not SNMPField, have no
                    // description, or mention Power Manager in their description are all dropped
                    // from the read.
                    if (!DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.Curve))
                    {
                        readfields = readfields.Where(x =>
                        {
                            SNMPField field = x as SNMPField;
                            if (field == null)
                            {
                                return false;
                            }
                            return field.FieldDescription?.Contains("Power Manager") == false;
                        }).ToList();
                    }

                    // All selected fields go to the device in one Read call at the parsed target;
                    // a failed read counts a failed cycle and skips every sync and queued action
                    // below.
                    if (_actconnection.Read(readfields, out respfield, ActTargetIP, 1))
                    {
                        
                        //sync device info
                        DevCapabilities.SyncData(refreshmodeauto, refreshnow);
                        //first the device description block
                        CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                        // Order matters: capabilities and center alarms sync first because the
                        // later blocks take CenterAlarm.GetAlarmStateList, and each block's
                        // SetFields follows its own SyncData.
                        SetFields(CenterAlarm.FieldList, ActTargetIP);
                        GenProps.SyncData(refreshmodeauto, refreshnow);
                        //after creating new fields we need to move values to the others
                        SetFields(GenProps.FieldList, ActTargetIP);
                        CenterProp.SyncData(refreshmodeauto, refreshnow);
                        // Center properties take the alarm states collected above before their
                        // fields are written back.
                        CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        //after priv, block changes we need to move values to the others
                        SetFields(CenterProp.FieldList, ActTargetIP);


                        // Auto refresh of external alarms, network and SNMP settings is held back
                        // while their tab is selected; refreshnow is passed unchanged.
                        bool istimertab = TabSelect.MomText == EXTALARMSCREEN.ToString();
                        ExtAlarms.SyncData(refreshmodeauto && !istimertab, refreshnow);
                        ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        //after mask changes we need to move values to the fields
                        SetFields(ExtAlarms.FieldList, ActTargetIP);
                        //after creating new fields we need to move values to the others
                        //determine if the module parameters will be read

                        //left module update
                        if (!LModule.ISModuleDisabled())
                        {
                            // A disabled module is neither synced nor written back; adaptive gain
                            // comes from CenterProp, which has already synced in this pass.
                            LModule.SyncData(refreshmodeauto, refreshnow);                  
                            LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                            //after priv, block changes we need to move values to the others
                            SetFields(LModule.FieldList, ActTargetIP);
                            LModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
                        }
                        

                        //right module update
                        if (!HModule.ISModuleDisabled())
                        {
                            // Same steps for the second module, also skipped when it reports
                            // itself disabled.
                            HModule.SyncData(refreshmodeauto, refreshnow);                          
                            HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                            SetFields(HModule.FieldList, ActTargetIP);
                            HModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
                        }

                        bool isnetworktab = TabSelect.MomText == NETWORKSCREEN.ToString();
                        NetworkSettings.SyncData(refreshmodeauto && !isnetworktab, refreshnow);
                        SetFields(NetworkSettings.FieldList, ActTargetIP);

                        bool issnmptab = TabSelect.MomText == SNMPSCREEN.ToString();
                        SNMPSettings.SyncData(refreshmodeauto && !issnmptab, refreshnow);
                        SetFields(SNMPSettings.FieldList, ActTargetIP);

                        // Factory data syncs and writes back every cycle even when its block is
                        // not in the read ids.
                        FactorySettings.SyncData(refreshmodeauto, refreshnow);
                        SetFields(FactorySettings.FieldList, ActTargetIP);


                        // DevCommands sync here but are written to the device only at the start of
                        // the next cycle.
                        DevCommands.SyncData(refreshmodeauto, refreshnow);

                        // The mask refresh flag is true unless the alarm tab is open, or whenever
                        // refreshnow is set; the bitwise or on bools evaluates both sides.
                        CenterAlarm.RefreshAlarmMask((TabSelect.MomText != ALARMSCREEN.ToString()) | refreshnow);
                        // FEAT refresh is skipped while the factory tab is open.
                        if (TabSelect.MomText != FACTORYSCREEN.ToString())
                        {
                            FactorySettings.RefreshFEAT();
                        }
                        FactorySettings.DoAutoCompensate(_actconnection.GetConnectionParameters());
                        // Queued config actions and, on SNMPv3, queued user actions execute here
                        // on the worker thread, and only after a successful read.
                        ConfigManager.ExecuteAction();
                        if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                        {
                            int version = -1;
                            int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out version);
                            if (version == (int)CommunicationChannels.SNMPV3)
                            {
                                _usermanager.ExecuteAction();
                            // When a user name list exists, all five SNMP settings rows get it.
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
                        // Success clears the failure count; ret stays false when the read fails or
                        // there is no connection.
                        _failedcycles = 0;
                        return true;
                    }
                else
                {
                    // Only failed reads count; a null connection returns false without counting.
                    _failedcycles += 1;
                }
                }
                return ret;
        }

        #region general

        /// <summary>
        /// Reads all fields from the given list using the given channel
        /// </summary>
        /// <param name="fieldstoread"></param>
        /// <param name="actip"></param>
        /// <returns></returns>
        private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
        {
            // Counts the fields whose ReadField returned true; a null list gives 0.
            int actvalue = 0;
                if (fieldstoread != null)
                {
                    foreach (var fieldtoread in fieldstoread)
                    {
                        if (fieldtoread.ReadField(actip))
                        {
                            actvalue += 1;
                        }
                    }
                }
                return actvalue;
        }

        /// <summary>
        /// Writes mommentary values from all fields in the list using the given channel
        /// </summary>
        /// <param name="fieldstoset"></param>
        /// <param name="actip"></param>
        /// <returns></returns>
        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            // Returns how many fields reported a successful write; a null list gives 0, and
            // DeviceWork ignores the count.
            int actvalue = 0;
            if (fieldstoset != null)
            {
                foreach (var fieldtoset in fieldstoset)
                {
                    if (fieldtoset.SetField(actip))
                    {
                        actvalue += 1;
                    }
                }
            }
            return actvalue;
        }

        /// <summary>
        /// Screenshot of the given window named with device type and serial text joined without
        /// separator, e.g. BRSC10 and 123 give BRSC10123; the resulting file name is not used
        /// further.
        /// </summary>
        public void Capture_Click(Window act) 
        {
            var docnamebeginning = "";
            if (GenProps != null)
            {
                docnamebeginning = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
            }
            string filename;
            HelperClass.CreateScreenShot(act, out filename, docnamebeginning);

        }

        /// <summary>
        /// Runs on the worker thread: shows a wait window through the dispatcher, switches display
        /// index and tabs with a one-second sleep before each capture, builds one document from the
        /// shots and deletes the image files.
        /// </summary>
        private void CreateDocument()
        {
                string devname = GenProps.DeviceType.FieldObject.MomText;
                string snfinal = GenProps.SerialNumber.FieldObject.MomText;
                int sn;
                // A numeric serial is passed through int, e.g. "00123" becomes "123"; anything
                // else keeps its raw text.
                if ( int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out sn) == true)
                {
                    snfinal = sn.ToString();
                }
                string datetimeform = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                // The name combines device type, serial, factory or user mode and the local time
                // formatted as yyyy-MM-dd_HH-mm-ss.
                string docName = string.Format("{0}_SN{1}_screenshots_{2}_{3}", devname, snfinal, _factorymode ? "factory" : "user", datetimeform);

            //start figure loading window
                Window figurewin = null;

                // Window creation has to happen on the UI thread; on failure figurewin stays null
                // and the closing step skips it.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    try
                    {
                        figurewin = new Window();
                        StackPanel mybody = new StackPanel();
                        mybody.HorizontalAlignment = HorizontalAlignment.Center;
                        mybody.VerticalAlignment = VerticalAlignment.Center;

                        Label label = new Label();
                        label.HorizontalAlignment = HorizontalAlignment.Center;
                        label.VerticalAlignment = VerticalAlignment.Center;
                        label.Content = "Please Wait!";
                        label.FontSize = 50;
                        mybody.Children.Add(label);
                        Label label2 = new Label();
                        label2.HorizontalAlignment = HorizontalAlignment.Center;
                        label2.VerticalAlignment = VerticalAlignment.Center;
                        label2.Content = string.Format("Document {0} being created.", docName);
                        mybody.Children.Add(label2);
                        figurewin.Content = mybody;
                        // The wait window copies the main window's size and position so it covers
                        // it.
                        figurewin.Height = Application.Current.MainWindow.Height;
                        figurewin.Width = Application.Current.MainWindow.Width;
                        figurewin.HorizontalAlignment = HorizontalAlignment.Center; ;
                        figurewin.VerticalAlignment = VerticalAlignment.Center; ;
                        figurewin.Left = Application.Current.MainWindow.Left;
                        figurewin.Top = Application.Current.MainWindow.Top;
                        figurewin.Show();
                    }
                    catch (Exception e)
                    {
                        figurewin = null;
                        MessageBox.Show(e.Message);
                    }
                }));

            //end start figure loading

            List<string> fileNames = new List<string>();

                // The device tab is captured once for each display index 0, 1 and 2; each change
                // is followed by a one-second sleep so the bound view can update before the
                // capture.
                _tabselect.MomText = DEVICESCREEN.ToString();
                ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // Capture errors are swallowed, so a failed shot only leaves that page out
                        // of the document.
                        CaptureScreen(fileNames);
                    }
                    catch { }


                }));
                ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }

                }));
                // After this step the display index stays at 2; it is not set back.
                ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }

                }));
                // The power manager tab is captured only with the Curve capability.
                if (DevCapabilities.IsFunctionAvailable(DeviceCapabilities.FunctionID.Curve))
                {
                    _tabselect.MomText = POWERMANAGERSCREEN.ToString();
                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        try
                    {
                        CaptureScreen(fileNames);
                        }
                        catch { }

                    }));
                }
                _tabselect.MomText = ALARMSCREEN.ToString();
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }

                }));
            // Sub devices skip the network, SNMP, user management and factory tabs, so TabSelect
            // is left on the alarm tab for them.
            if (!_subDevice)
            {

                _tabselect.MomText = NETWORKSCREEN.ToString();
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }

                }));
                _tabselect.MomText = SNMPSCREEN.ToString();
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }

                }));
                _tabselect.MomText = USERMANAGEMENTSCREEN.ToString();
                Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    try
                    {
                        CaptureScreen(fileNames);
                    }
                    catch { }

                }));
                // In factory mode both factory sub tabs, 0 and 1, are captured; TabSelect stays on
                // the factory tab and FactoryTabIndex at 1 afterwards.
                if (_factorymode)
                {
                    _tabselect.MomText = FACTORYSCREEN.ToString();
                    FactoryTabIndex.MomText = "0";
                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }

                    }));
                    FactoryTabIndex.MomText = "1";
                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        try
                        {
                            CaptureScreen(fileNames);
                        }
                        catch { }

                    }));
                }
            }
            //close loding window
            Application.Current.Dispatcher.Invoke(new Action(() => {
                try
                {
                    // Hide is called only for a window that was created, and any error while
                    // hiding is ignored.
                    if (figurewin != null)
                    {
                        figurewin.Hide();
                    }
                    figurewin = null;
                }
                catch { }
            }));


            // The document is written to the process's current working directory, then every
            // screenshot file collected in fileNames is deleted.
            var codebase = Directory.GetCurrentDirectory();
                HelperClass.CreateDocument(codebase, docName, fileNames);

                foreach (string str in fileNames)
                {
                    File.Delete(str);
                }
        }

        /// <summary>
        /// Runs HelperClass.ViewManual with the device type text on a thread-pool task; an
        /// exception becomes (false, message) instead of propagating to the caller.
        /// </summary>
        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            Tuple<bool, string> ret = Tuple.Create(false, string.Empty);
            try
            {
                ret = await Task.Run(() =>
                {
                    return HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText);
                });
            }
            catch (Exception ex)
            {
                ret = Tuple.Create(false, ex.Message);
                return ret;
            }
            return ret;
        }



        /// <summary>
        /// Must run on the UI thread because it captures Application.Current.MainWindow; the file
        /// path from CreateScreenShot is appended to the list the caller collects.
        /// </summary>
        internal static void CaptureScreen(List<string> screens)
        {
            string actscr;
            HelperClass.CreateScreenShot(Application.Current.MainWindow,out actscr,"");
            screens.Add(actscr);
        }

        #endregion general
        #endregion privates
    }

}
