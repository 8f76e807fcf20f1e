/*
 * Drives one RF switch device over an IConnection. A background loop reads the registered
 * parameter blocks, writes pending user changes, syncs each block and updates the UI state fields
 * that the views bind to. The constructor builds every block and lists it in _deviceblocks under a
 * block ID, then either starts the worker or, for a sub-device, leaves refreshing to callers of
 * DeviceWork. ParseCommand is the entry point for UI commands; most of them only set a flag or
 * queue an action, and the next DeviceCycle or DeviceWork pass applies it. GetReadIDs,
 * GetFieldList and GetConfigList pick blocks by ID, and HandleDeviceCapabilities sets the
 * visibility flags those ID lists read back. CreateDocument and GetScreenShots walk the tabs by
 * setting TabSelect and capture the main window through the WPF dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommonDeviceModules;
using CommonHelpers;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Threading;
using System.Windows.Controls;
using System.Diagnostics;
using RF_SWITCH.UserControls;
using CommonDeviceModules.UserControls;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks;
using CommunicationStatistics = OPTICAL_SLAVE.CommunicationStatistics;
using EllaNix;
using RF_SWITCH.ViewModels;
using CommonDeviceModules.Views;
using MelveTro;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.UserManagement;
namespace RF_SWITCH
{
    /// <summary>
    /// Codes accepted by Windowreq; NONE, like any value that has no case there, opens no window.
    /// </summary>
    public enum WindowCodes : int { NONE=0, NETWORKSETTINGS = 1, SNMPSETTINGS = 2 };
    /// <summary>
    /// Most fields here are written by the worker thread in DeviceCycle and read by view bindings
    /// on the UI thread, and this class takes no lock around them.
    /// </summary>
    public class CoreSwitchDevice
    {
        /// <summary>
        /// Matched with string.Contains against each connection-parameter key in ProcessSwitches,
        /// so any key that includes this text makes the DocumentMode control visible.
        /// </summary>
        const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";
        /// <summary>
        /// Also matched as a substring of connection-parameter keys; a hit sets
        /// _cliSecurityTabState, which lets the SNMPv2 options show even on an SNMPv3 connection.
        /// </summary>
        const string _securityTab = "SECURITYTAB";
        /// <summary>
        /// Tab indices as the views use them. The code compares them as strings against
        /// TabSelect.MomText, so for example the network tab counts as selected when MomText is
        /// "2".
        /// </summary>
        internal class TabId
        {
            internal const int DEVICESCREEN = 0;
            internal const int ALARMSCREEN = 1;
            internal const int NETWORKSCREEN = 2;
            internal const int SNMPSCREEN = 3;
            internal const int USERMANAGEMENTSCREEN = 4;
            internal const int CONFIGMANAGEMENTSCREEN = 5;
            internal const int FACTORYSCREEN = 6;
            internal const int EXTALARMSCREEN = 7;
            internal const int COMMUNITYSCREEN = 8;
        }
        #region PARAMETERS
        /// <summary>
        /// Indices kept for OidValidator; _slaveIndex holds the constructor argument after its +3
        /// shift.
        /// </summary>
        int _rfIndex = 1;
        int _slaveIndex = 1;
        bool _subDevice = false;
        /// <summary>
        /// Starts true so the first DeviceCycle pass reads with refreshmodeauto set. DeviceCycle
        /// clears it after that pass, and only CHANGEREFRESHMODE sets it again.
        /// </summary>
        bool _refreshmodeauto = true;
        /// <summary>
        /// One-shot request set by REFRESHNOW and cleared by whichever of DeviceCycle or DeviceWork
        /// sees it first.
        /// </summary>
        bool _refreshnow = false;
        bool _factorymode = false;
        /// <summary>
        /// These flags are set by ParseCommand on the calling thread and consumed on the worker
        /// thread in DeviceCycle or DeviceWork.
        /// </summary>
        bool _dorecovery = false;
        bool _makeDocument = false;
        bool _doFactoryFirstTime = false;
        /// <summary>
        /// Holds the FACTORYFIRST argument until DeviceCycle runs the first-time setup, where
        /// ToString is called on it.
        /// </summary>
        object _firstTimePayload = null;
        /// <summary>
        /// Fallback predicate that reports every feature as supported; the constructor replaces it
        /// when a master predicate is passed in.
        /// </summary>
        IsFeatureSupported _isMasterFeatureSupported = new IsFeatureSupported((i) =>
        {
            return true;
        });

        #endregion
        #region MEMBERS
        /// <summary>
        /// Feature source for all blocks; a SwitchBaseParameters instance is used when the caller
        /// passes none.
        /// </summary>
        IParam _deviceparameters;
        bool _firstcycle = true;
        /// <summary>
        /// Counts consecutive failed reads in DeviceWork. A full successful pass resets it to 0,
        /// and so does StopWorker. GetCoreState compares it with _faillimit.
        /// </summary>
        int _failedcycles = 0;
        int _faillimit = 6;
        /// <summary>
        /// Builds every block and UI state field, registers the blocks by ID, applies factory mode
        /// and the connection-parameter switches, then starts the worker unless this is a
        /// sub-device. connectionparameters must contain an "IP" key or the indexer throws; an
        /// unparsable value leaves _acttargetip null.
        /// </summary>
        public CoreSwitchDevice(Dictionary<string, string> connectionparameters,
            MelveTro.IConnection actchannel, IsFeatureSupported isMasterFeatureSupported,
            int rfIndex = 1, int slaveIndex = 1, bool isSubDevice = false, IParam deviceParameters = null)
        {
            // The shifted value is what every block and _slaveIndex receive: with the default of
            // 1, the blocks get 4. rfIndex is passed on unchanged.
            slaveIndex += 3;
            _refreshmodeauto = true;
            _refreshnow = false;
            _subDevice = isSubDevice;
            // A null master predicate is replaced by one that returns true, so IsFeatureAvailable
            // on a sub-device then depends only on the device's own feature check.
            _isMasterFeatureSupported = isMasterFeatureSupported ?? new IsFeatureSupported((i) =>
            {
                return true;
            });
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _actconnection = actchannel;
            // Created signaled, so the first WaitOne in DeviceCycle returns at once. Nothing in
            // this class calls Set, so every later wait runs the full 800 ms timeout, which paces
            // the loop.
            _waitfor = new AutoResetEvent(true);
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            _deviceparameters = deviceParameters ?? new SwitchBaseParameters();
            var isTabIndexSettings = _deviceparameters.IsFeatureSupported(1009);
            var isExtAlarm = _deviceparameters.IsFeatureSupported(1005);

            // Feature 1009 chooses between two label and value pairs for the auto tab. With the
            // feature, the field reads "Auto RF State Settings" with value "1"; without it, "Auto
            // Shutdown Settings" with "0".
            _autoSHDNTabIndex = isTabIndexSettings ? new CommandField("Auto RF State Settings", "", "", "", null, "1") :
                new CommandField("Auto Shutdown Settings", "", "", "", null, "0");
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
            _commStats = new CommunicationStatistics(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
            _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);
            var isAutoMasterShutdown = _deviceparameters.IsFeatureSupported(1017);
            // The two SwitchParameters instances share one feature flag and differ only in the
            // last argument, 1 or 2. Both are later registered under the same SwitchParam ID.
            _switchParameters = new SwitchParameters(isAutoMasterShutdown, connectionparameters, _deviceparameters, 1);
            _switchParameters2 = new SwitchParameters(isAutoMasterShutdown, connectionparameters, _deviceparameters, 2);
            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);
            // Registration order is the order in which GetFieldList and GetConfigList emit fields
            // for blocks that share an ID. Several IDs are shared: SNMPandNetwork holds the
            // network and SNMP settings, and SwitchParam holds both switch blocks. One ID in a
            // read list therefore pulls in every block registered under it.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.GeneralProperties, _genprops));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.CenterProperties, _centerprop));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.Alarms, _centeralarm));
            // Communication statistics are registered under the literal ID 100, which is the ID
            // that GetReadIDs and GetAllReadIDs add for a sub-device.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(100, _commStats));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.SNMPandNetwork, _networksettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.SNMPandNetwork, _snmpsettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.DeviceCommands, _devcommands));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.DeviceCapabilities, _devcapabilities));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.ExternalAlarms, _extAlarms));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.SwitchParam, _switchParameters));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.SwitchParam, _switchParameters2));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.V2Security, _communitySettings));

            _usermanager = new UserManagementData();
            _ctime = new CommandField("Cycle Time");
            _ttime = new CommandField("Cycle Time");
            _tabselect = new CommandField("", "", "", "", null, "0");
            _factoryTabIndex = new CommandField("", "", "", "", null, "0");
            _accesslevel = new CommandField();
            _displayvalueindex = new CommandField("", "", "", "", null, "0");
            _documentMode = new CommandField();
            _networkwin = new SubWindow<NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<W_SNMPSettings>();
            _configinfo = new DevConfigDisplay();
            // The config manager receives callbacks into this object. GetConfigList supplies the
            // fields, OidConverter returns each OID unchanged, OidValidator checks it, and
            // GetIsSubDevice reports the mode at call time.
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList, OidConverter,
                OidValidator, GetIsSubDevice);
            // FactoryView reads the FactorySettings, CenterProp and SwitchParameters properties at
            // this point, so those blocks must already be built above.
            _factoryParameters = new FactoryView(FactorySettings, CenterProp, SwitchParameters);
            _devicemainstate = new CommandField();
            _powermanagerstate = new CommandField();
            _networksettingsstate = new CommandField();
            _extAlarmState = new CommandField();
            _autoShutdownState = new CommandField();
            _isSubDevice = new CommandField();
            // Visible on a stand-alone device and collapsed on a sub-device, so views can hide
            // controls that only a stand-alone device shows.
            _isSubDevice.ControlVisible = isSubDevice ? Visibility.Collapsed : Visibility.Visible;
            _snmpsettingsstate = new CommandField();
            _snmpUserManagerState = new CommandField();
            _redundantLinkState = new CommandField();
            _snmpv2OptionsState = new CommandField();
            // The combo box view model takes the SNMP version bounds from _snmpsettings, which
            // therefore has to be built before this line.
            this._paramComboBoxVM = new CommonDeviceModules.Views.ParamComboBoxViewModel(_snmpsettings.MinSNMPVersion.FieldObject, this._snmpsettings.MaxSNMPVersion.FieldObject);
            this._linkContainerVM = new RF_SWITCH.ViewModels.LinkContainerView();
            this._moduleCount = new CommandField();


            // Factory blocks are appended only when CheckFactoryMode accepts the SNMP user. In
            // normal mode no FactoryData ID is registered, so the factory fields are neither read
            // nor exported.
            if (CheckFactoryMode(connectionparameters))
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.FactoryData, _factorysettings));
                // The factory tab's debug settings, which DeviceWork syncs and writes every cycle,
                // are read with the factory block (as 006 registers its DebugData).
                _deviceblocks.Add(new Tuple<int, DevParamBlock>((int)BlockID.FactoryData, _debugdata));
            }


            // Reset before ProcessSwitches so that only a security-tab switch in the current
            // connection parameters can turn it on.
            _cliSecurityTabState = false;

            ProcessSwitches(connectionparameters);
            // A sub-device starts no worker here. Its blocks refresh only when DeviceWork is
            // called on it, and that method's connection and readIDList parameters let the caller
            // pass in a channel and block IDs.
            if (!_subDevice)
            {
                Start(connectionparameters);
            }
        }

        /// <summary>
        /// Builds a DeviceInfo from the device type and serial number text; either may be null
        /// before the first read and is then replaced by an empty string.
        /// </summary>
        protected CommonDeviceModules.Views.ViewModelHelper.DeviceInfo GetDeviceInfo()
        {
            var devType = this._genprops.DeviceType.FieldObject.MomText;
            var serialNumber = this._genprops.SerialNumber.FieldObject.MomText;
            devType = devType ?? "";
            return new CommonDeviceModules.Views.ViewModelHelper.DeviceInfo(devType, serialNumber ?? "");
        }

        /// <summary>
        /// Queues the action on the WPF dispatcher with BeginInvoke and returns without waiting,
        /// unlike the Dispatcher.Invoke calls used in CreateDocument.
        /// </summary>
        protected void ExecuteOnUI(Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Writes the value straight to the field's SNMP object at the current target IP and
        /// returns that call's success flag; nothing is queued for the worker.
        /// </summary>
        protected bool SetSNMPField(SNMPCommandField field, object valueToSet)
        {
            return field.SNMPObject.TrySetValue(this.ActTargetIP, valueToSet);
        }

        /// <summary>
        /// Reads each field's SNMP object, plus its ini and factory variants when present, and
        /// finally the device type object, with one Read call per entry. fieldReaded gets a 1-based
        /// index over that expanded list: two fields that each have only an ini object give indices
        /// 1 to 4, and the device type makes 5. A null or empty input returns false without reading
        /// anything.
        /// </summary>
        protected bool ReadSNMPList(List<SNMPCommandField> fieldsToRead, Action<int, bool> fieldReaded = null)
        {
            if (fieldsToRead != null && fieldsToRead.Count > 0)
            {
                var readList = new List<object>();
                foreach (var item in fieldsToRead)
                {
                    readList.Add(item.SNMPObject);
                    if (item.SNMPObjectIni != null)
                    {
                        readList.Add(item.SNMPObjectIni);
                    }
                    if (item.SNMPObjectFac != null)
                    {
                        readList.Add(item.SNMPObjectFac);
                    }

                }


                readList.Add(this.GenProps.DeviceType.SNMPObject);
                var result = true;
                var index = 0;
                foreach (var item in readList)
                {
                    index++;
                    List<object> actualresult;
                    // With no connection the null-conditional skips the read, but the callback
                    // below still runs for this entry.
                    var ret = this._actconnection?.Read(new List<object> { item }, out actualresult);
                    if (fieldReaded != null)
                    {
                        fieldReaded(index, true);
                    }
                };
                return result;
            }
            return false;
        }

        #endregion

        #region VIEWMODEL CMDS
        CommandField _displayvalueindex;
        /// <summary>
        /// Mirrors the last numeric value passed with CHANGEDIPSLAY.
        /// </summary>
        public CommandField DisplayValueIndex
        {
            get
            {
                return this._displayvalueindex;
            }
        }
        CommandField _tabselect;
        /// <summary>
        /// MomText holds the selected tab index as text; GetReadIDs, DeviceWork and the screenshot
        /// methods compare it with the TabId values.
        /// </summary>
        public CommandField TabSelect
        {
            get
            {
                return this._tabselect;
            }
        }
        CommandField _factoryTabIndex;
        /// <summary>
        /// Selects the sub-page within the factory tab; the screenshot methods step it from "0" up
        /// to "4".
        /// </summary>
        public CommandField FactoryTabIndex
        {
            get
            {
                return this._factoryTabIndex;
            }
        }
        CommandField _accesslevel;
        /// <summary>
        /// Visible only in factory mode; CheckFactoryMode sets it, and DeviceCycle reapplies it on
        /// every pass.
        /// </summary>
        public CommandField AccessLevel
        {
            get
            {
                return this._accesslevel;
            }
        }
        CommandField _documentMode;
        /// <summary>
        /// Hidden unless a connection-parameter key contains DOCUMENTMODE_SWITCH (see
        /// ProcessSwitches).
        /// </summary>
        public CommandField DocumentMode
        {
            get
            {
                return this._documentMode;
            }
        }
        CommonDeviceModules.Views.ParamComboBoxViewModel _paramComboBoxVM;
        public CommonDeviceModules.Views.ParamComboBoxViewModel ParamComboBoxVM
        {
            get
            {
                return this._paramComboBoxVM;
            }
        }
        LinkContainerView _linkContainerVM;
        public LinkContainerView LinkContainerVM
        {
            get
            {
                return this._linkContainerVM;
            }
        }

        CommandField _moduleCount;
        public CommandField ModuleCount
        {
            get
            {
                return _moduleCount;
            }
        }

        CommandField _redundantLinkState;
        public CommandField RedundantLinkState
        {
            get
            {
                return this._redundantLinkState;
            }
        }

        CommandField _snmpUserManagerState;
        /// <summary>
        /// Made visible by HandleDeviceCapabilities only for an SNMPv3 connection on a stand-alone
        /// device; CreateDocument also checks it before capturing tab 4.
        /// </summary>
        public CommandField SnmpUserManagerState
        {
            get
            {
                return this._snmpUserManagerState;
            }
        }

        #endregion



        #region DIALOGS
        CommandField _devicemainstate;
        public CommandField DeviceMainState
        {
            get
            {
                return _devicemainstate;
            }
        }
        CommandField _powermanagerstate;
        public CommandField PowerManagerState
        {
            get
            {
                return _powermanagerstate;
            }
        }
        CommandField _networksettingsstate;
        public CommandField NetworkSettingsState
        {
            get
            {
                return _networksettingsstate;
            }
        }
        CommandField _snmpsettingsstate;
        public CommandField SNMPSettingsState
        {
            get
            {
                return _snmpsettingsstate;
            }
        }
        CommandField _isSubDevice;
        public CommandField IsSubDevice
        {
            get
            {
                return _isSubDevice;
            }
        }
        CommandField _extAlarmState;
        /// <summary>
        /// Follows the external alarm flag in HandleDeviceCapabilities.
        /// </summary>
        public CommandField ExtAlarmState
        {
            get
            {
                return _extAlarmState;
            }
        }
        CommandField _autoShutdownState;
        public CommandField AutoShutdownState
        {
            get
            {
                return _autoShutdownState;
            }
        }
        CommandField _snmpv2OptionsState;
        /// <summary>
        /// Its visibility gates the community settings: GetReadIDs, GetAllReadIDs and DeviceWork
        /// read or sync V2Security only while it is Visible.
        /// </summary>
        public CommandField SNMPV2OptionsState
        {
            get
            {
                return _snmpv2OptionsState;
            }
        }
        /// <summary>
        /// Set by ProcessSwitches when the security-tab switch is present; HandleDeviceCapabilities
        /// lets it override the SNMPv3 check for the v2 options.
        /// </summary>
        bool _cliSecurityTabState;
        SubWindow<CommonDeviceModules.UserControls.NetworkSettingsWindow> _networkwin;
        SubWindow<CommonDeviceModules.UserControls.W_SNMPSettings> _snmpsettingswin;
        #endregion

        #region PROPERTIES

        public SubWindow<CommonDeviceModules.UserControls.NetworkSettingsWindow> NetworkWin { get { return _networkwin; } }
        public SubWindow<CommonDeviceModules.UserControls.W_SNMPSettings> SNMPSettingsWin { get { return _snmpsettingswin; } }

        MelveTro.IConnection _actconnection;
        public MelveTro.IConnection ActConnection { get { return _actconnection; } }
        /// <summary>
        /// Target address for every SetFields, ReadFields and user management call; null when the
        /// IP parameter did not parse.
        /// </summary>
        IPAddress _acttargetip;

        private IPAddress ActTargetIP { get { return _acttargetip; } }
        CommandField _ctime;
        public CommandField CTime { get { return _ctime; } }

        CommandField _ttime;
        public CommandField TTime { get { return _ttime; } }


        /// <summary>
        /// The current loop worker. StopWorker clears this reference, but a cancelled loop keeps
        /// running until it next checks its own sender's CancellationPending.
        /// </summary>
        BackgroundWorker _deviceworker;
        AutoResetEvent _waitfor;
        #region  DEVICE DATA
        FactoryView _factoryParameters;
        DevConfigDisplay _configinfo;
        DeviceConfigData _configmanager;
        UserManagementData _usermanager;
        DeviceCommands _devcommands;
        CommunicationStatistics _commStats;
        CommandField _autoSHDNTabIndex;
        ExternalAlarms _extAlarms;
        SnmpCommunities _communitySettings;
        public FactoryView FactoryParameters { get { return _factoryParameters; } }
        public DevConfigDisplay ConfigInfo { get { return _configinfo; } }
        public DeviceConfigData ConfigManager { get { return _configmanager; } }
        public UserManagementData UserManager { get { return _usermanager; } }
        public DeviceCommands DevCommands { get { return _devcommands; } }
        public CommunicationStatistics CommStats { get { return _commStats; } }
        public CommandField AutoSHDNTabIndex { get { return _autoSHDNTabIndex; } }
        public ExternalAlarms ExtAlarms { get { return _extAlarms; } }
        public SnmpCommunities CommunitySettings { get { return _communitySettings; } }
        DeviceNetworkSettings _networksettings;
        DeviceSNMPSettings _snmpsettings;
        GeneralProperties _genprops;
        DeviceCapabilities _devcapabilities;
        CenterProperties _centerprop;
        CenterAlarms _centeralarm;
        FactoryData _factorysettings;
        SwitchParameters _switchParameters2;
        SwitchParameters _switchParameters;
        DebugParameters _debugdata;
        public DeviceNetworkSettings NetworkSettings { get { return _networksettings; } }
        public DeviceSNMPSettings SNMPSettings { get { return _snmpsettings; } }
        public GeneralProperties GenProps { get { return _genprops; } }
        public DeviceCapabilities DevCapabilities { get { return _devcapabilities; } }
        public CenterProperties CenterProp { get { return _centerprop; } }
        public CenterAlarms CenterAlarm { get { return _centeralarm; } }
        public FactoryData FactorySettings { get { return _factorysettings; } }
        public SwitchParameters SwitchParameters2 { get { return _switchParameters2; } }
        public SwitchParameters SwitchParameters { get { return _switchParameters; } }
        public DebugParameters DebugData { get { return _debugdata; } }
        /// <summary>
        /// Pairs of block ID and block, where IDs are not unique. GetFieldList, GetConfigList,
        /// ValidateParameters and CHANGEDIPSLAY all iterate this list.
        /// </summary>
        List<Tuple<int, DevParamBlock>> _deviceblocks;
        public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }
        #endregion


        #endregion
        /// <summary>
        /// Passed to DeviceConfigData as a callback so it reads the mode when it needs it.
        /// </summary>
        private bool GetIsSubDevice()
        {
            return _subDevice;
        }
        /// <summary>
        /// For a sub-device, an OID counts as valid when HelperClass.GenerateOid can build one from
        /// it, the fixed reference OID and the rf and slave indices without throwing; the generated
        /// value is not used further here. A stand-alone device accepts every OID.
        /// </summary>
        private bool OidValidator(string oid)
        {
            var oidToCompare = "1.3.6.1.4.1.38142.5.1.1.1.10.4";
            if (_subDevice == true)
            {
                try
                {
                    var generatedOid = HelperClass.GenerateOid(oid, oidToCompare, _rfIndex, _slaveIndex);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Callback for DeviceConfigData; returns the OID exactly as given.
        /// </summary>
        private string OidConverter(string oid)
        {
            return oid;
        }
        /// <summary>
        /// Compares the values of all non-factory blocks with their ini values and with their set
        /// values; a single mismatch in any block makes the matching entry false. When no block is
        /// checked, both entries are true.
        /// </summary>
        internal Dictionary<ParameterState, bool> ValidateParameters()
        {
            var ret = new Dictionary<ParameterState, bool>();
            var configmismatch = false;
            var devmismatch = false;
            // Blocks registered under FactoryData are excluded, which in factory mode includes the
            // debug block. ToList takes a snapshot of the filtered list before the loop starts.
            foreach (var item in this._deviceblocks.Where((x) => { return x.Item1 != (int)BlockID.FactoryData; }).ToList())
            {
                configmismatch |= item.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
                devmismatch |= item.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);

            }
            ret.Add(ParameterState.ReadIniEqual, !configmismatch);
            ret.Add(ParameterState.ReadSetEqual, !devmismatch);
            return ret;
        }
        #region ProcessSwitches
        /// <summary>
        /// Scans connection-parameter keys, not values, by substring. DocumentMode starts hidden on
        /// each call and stays hidden when the dictionary is null or no key matches.
        /// </summary>
        void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
            this.DocumentMode.ControlVisible = Visibility.Hidden;
            if (connectionParameters != null)
            {
                foreach (var parameter in connectionParameters.Keys)
                {
                    if (parameter.Contains(DOCUMENTMODE_SWITCH))
                    {
                        this.DocumentMode.ControlVisible = Visibility.Visible;
                    }

                    if (parameter.Contains(_securityTab))
                    {
                        _cliSecurityTabState = true;
                    }
                }
            }
        }
        /// <summary>
        /// Runs after every pass to refresh support and visibility flags: alarm mask entries and
        /// tamper support are updated, and the SNMP controls follow the connection's SNMP version
        /// and the sub-device mode.
        /// </summary>
        void HandleDeviceCapabilities()
        {
            // The support flags are set to true here, so alarms 4 to 7 are marked supported and
            // the external alarm control is made visible on every call.
            bool isExtAlarm = true;
            (this.CenterAlarm.AlarmMask.Where((x) =>
            {
                return x.AlarmIndex == 4 || x.AlarmIndex == 5 || x.AlarmIndex == 6 || x.AlarmIndex == 7;
            })).ToList().ForEach((x) => { x.IsSupported = isExtAlarm; });
            this._extAlarmState.ControlVisible = isExtAlarm ? Visibility.Visible : Visibility.Collapsed;
            bool isDry = true;
            this.CenterAlarm.AlarmMask.ForEach((x) => { x.DrySupported = isDry; });
            this.CenterAlarm.CenterAlarmDryPolarity.FieldObject.ControlVisible = isDry ? Visibility.Visible : Visibility.Collapsed;

            bool isTamper = true;
            this.CenterProp.Tamper.FieldObject.ControlVisible = isTamper ? Visibility.Visible : Visibility.Collapsed;
            (this.CenterAlarm.AlarmMask.Where((x) =>
            {
                return x.AlarmIndex == 2;
            })).ToList().ForEach((x) => { x.IsSupported = isTamper; });
            var isMIBv3 = false;
            // The version comes from the live connection's parameters; a missing SNMPVERSION key
            // leaves isMIBv3 false.
            var connParams = this._actconnection.GetConnectionParameters();
            if (connParams.ContainsKey("SNMPVERSION"))
            {
                int snmpversion = -1;
                // TryParse writes 0 on failure, so a non-numeric value replaces the -1 and is
                // compared as 0.
                int.TryParse(connParams["SNMPVERSION"], out snmpversion);
                if (snmpversion == (int)CommunicationChannels.SNMPV3)
                {
                    isMIBv3 = true;
                }
            }

            var selectableSNMPv2Options = _deviceparameters.IsFeatureSupported(1013);
            // SNMPv2 options need feature 1013 and a stand-alone device, plus either a non-v3
            // connection or the security-tab switch. For example, a v3 connection without the
            // switch gives Collapsed, which also drops V2Security from the read lists.
            this.SNMPV2OptionsState.ControlVisible = (_cliSecurityTabState || !isMIBv3) && selectableSNMPv2Options && !_subDevice ? Visibility.Visible : Visibility.Collapsed;

            // The v3 user manager is shown only for an SNMPv3 connection on a stand-alone device.
            this.SnmpUserManagerState.ControlVisible = (isMIBv3) && !_subDevice ? Visibility.Visible : Visibility.Collapsed;
            this.FactorySettings.FactoryManDate.FieldObject.ControlVisible = _subDevice ? Visibility.Collapsed : Visibility.Visible;
            this.FactorySettings.FactorySerial.FieldObject.ControlVisible = _subDevice ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// For a sub-device, a feature must be reported by both its own check and the master's
        /// predicate: own true and master false gives false. A stand-alone device uses its own
        /// check alone.
        /// </summary>
        bool IsFeatureAvailable(Func<int, bool> IsAvailable, int featureID)
        {
            if (_subDevice)
            {
                return IsAvailable(featureID) && _isMasterFeatureSupported(featureID);
            }
            return IsAvailable(featureID);
        }

        /// <summary>
        /// Factory mode is on only when SNMPUSER is present and exactly equals the fixed literal;
        /// any other or missing value turns it off. The result also sets AccessLevel visibility,
        /// and the constructor uses it to decide whether the factory blocks are registered.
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
                        this.AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
                        return true;
                    }
                }
            }
            _factorymode = false;
            this.AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
            return false;
        }
        #endregion
        /// <summary>
        /// Parses the current user privilege as an integer; text that is not a number skips the
        /// switch entirely.
        /// </summary>
        void HandleUserPriv()
        {
            if (this.GenProps != null)
            {
                if (this.GenProps.ActUserPrivilege != null)
                {
                    string valuestring = this.GenProps.ActUserPrivilege.FieldObject.MomText;
                    int value = 0;
                    if (int.TryParse(valuestring, out value))
                    {
                        switch (value)
                        {
                            case 0://"_INVALID", 1 = "READONLY", 2 = "VIEWER", 3 = "OPERATOR", 4 = "SUPEROPERATOR"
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
        }
        #region WINDOW FUNC
        /// <summary>
        /// Opens the requested sub-window at (10,10), then binds it through ActWindow to the
        /// matching settings block.
        /// </summary>
        public void Windowreq(WindowCodes window)
        {

            switch (window)
            {
                case WindowCodes.NETWORKSETTINGS:
                    _networkwin.StartNormal(new Point(10, 10), null, true);
                    this._networkwin.ActWindow.DataContext = this.NetworkSettings;
                    break;
                case WindowCodes.SNMPSETTINGS:
                    _snmpsettingswin.StartNormal(new Point(10, 10), null, true);
                    this._snmpsettingswin.ActWindow.DataContext = this.SNMPSettings;
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region API COMMAND


        /// <summary>
        /// Handles UI commands. Most of them only set a value, a flag or a queued action that the
        /// worker applies on its next pass. RECALLINI, SAVEINI and RECALLFACTORY break out of the
        /// switch and return false, just like the unhandled codes.
        /// </summary>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID,object> commandParameters = null)
        {
            switch (command)
            {
                case CommandCode.CHANGETAB:
                    // The worker sees the change too: GetReadIDs and DeviceWork read this text on
                    // their next call.
                    _tabselect.MomText = commandvalue1;
                    return true;
                case CommandCode.RECALLINI:
                    // The command values are sent by SetFields on DevCommands at the start of the
                    // next DeviceWork.
                    this.DevCommands.RecallINI.FieldObject.SetCommandValue("1");
                    break;
                case CommandCode.SAVEINI:
                    this.DevCommands.SaveINI.FieldObject.SetCommandValue("1");
                    break;
                case CommandCode.RECALLFACTORY:
                    this.DevCommands.RecallFactory.FieldObject.SetCommandValue("1");
                    break;
                case CommandCode.FACTORYFIRST:
                    // The payload is stored before the flag is set, the same order in which
                    // DeviceCycle reads them.
                    _firstTimePayload = commandvalue1;
                    _doFactoryFirstTime = true;
                    return true;
                case CommandCode.MAKEDOCUMENT:
                    _makeDocument = true;
                    return true;
                case CommandCode.RECOVERPW:
                    _dorecovery = true;
                    return true;
                case CommandCode.V3USER_REFRESH:
                    // User management actions are only queued here, together with the target IP
                    // and connection parameters. UserManager.ExecuteAction runs them in
                    // DeviceWork, which it does only on SNMPv3 connections.
                    this._usermanager.Addaction(UserManagementData.ActionID.REFRESH, new object[] { this.ActTargetIP, this.ActConnection.GetConnectionParameters() });
                    return true;
                case CommandCode.V3USER_CLONE:
                    this._usermanager.Addaction(UserManagementData.ActionID.CLONEUSER, new object[] { this.ActTargetIP, this.ActConnection.GetConnectionParameters(), commandvalue1 });
                    return true;
                case CommandCode.V3USER_DELETE:
                    this._usermanager.Addaction(UserManagementData.ActionID.DELETEUSER, new object[] { this.ActTargetIP, this.ActConnection.GetConnectionParameters() });
                    return true;
                case CommandCode.V3USER_ENABLE:
                    this._usermanager.Addaction(UserManagementData.ActionID.ENABLEUSER, new object[] { this.ActTargetIP, this.ActConnection.GetConnectionParameters() });
                    return true;
                case CommandCode.V3USER_DISABLE:
                    this._usermanager.Addaction(UserManagementData.ActionID.DISABLEUSER, new object[] { this.ActTargetIP, this.ActConnection.GetConnectionParameters() });
                    return true;
                case CommandCode.V3USER_CHANGEAUTHPW:
                    this._usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY, new object[] { this.ActTargetIP, this.ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2 });
                    return true;
                case CommandCode.V3USER_CHANGEPRIVPW:
                    this._usermanager.Addaction(UserManagementData.ActionID.CHANGEPRIVKEY, new object[] { this.ActTargetIP, this.ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2 });
                    return true;
                case CommandCode.V3USER_CHANGEBHEPRIVILEGE:
                    this._usermanager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, new object[] { this.ActTargetIP, this.ActConnection.GetConnectionParameters(), commandvalue1, commandvalue2 });
                    return true;
                case CommandCode.SAVEACTCONFIG:
                    // commandvalue2, parsed as a bool, picks "config" or "report" for the file
                    // name; an unparsable value counts as false. It is also passed on unparsed to
                    // SaveFile.
                    bool bheuser = false;
                    bool.TryParse(commandvalue2, out bheuser);
                    var filename = HelperClass.GenerateStandardFileName(this.GenProps.DeviceType.FieldObject.MomText,
                        this.GenProps.SerialNumber.FieldObject.MomText, bheuser ? "config" : "report", "xml", this._factorymode ? "factory" : "user");
                    var indent = string.Empty;
                    // Only a sub-device uses commandvalue1 as the indent; a stand-alone device
                    // saves with an empty indent.
                    if (_subDevice)
                    {
                        indent = commandvalue1;
                    }
                    object indent2;
                    object filename2;
                    // When both INDENT and FileLabel are supplied, they take over. The indent
                    // comes from the parameter (null if it is not a string), and a non-empty label
                    // prefixes the name: label "A" and name N give "A_N".
                    if (commandParameters != null && commandParameters.TryGetValue(CommandParameterID.INDENT, out indent2) && commandParameters.TryGetValue(CommandParameterID.FileLabel, out filename2))
                    {
                        var fileNameToSave = string.IsNullOrEmpty(filename2?.ToString()) ? filename : $"{filename2}_{filename}";
                        return _configmanager.SaveFile(fileNameToSave, indent as string, new object[] { _factorymode.ToString(), commandvalue2 });
                    }

                    return _configmanager.SaveFile(filename, indent, new object[] { _factorymode.ToString(), commandvalue2 });
                case CommandCode.LOADCONFIG:
                    // Load and apply are queued and run by ConfigManager.ExecuteAction during the
                    // next full DeviceWork pass; the command itself returns false.
                    this._configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    return false;
                case CommandCode.APPLYCONFIG:
                    this._configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, new object[] { this.ConfigManager.UserParameters, this._actconnection });
                    return false;
                case CommandCode.CHANGEDIPSLAY:
                    // A numeric value is pushed to every registered block and stored in
                    // DisplayValueIndex; a non-numeric value changes nothing. CreateDocument and
                    // GetScreenShots call this with 0, 1 and 2.
                    int displayvalueind = 0;
                    if (int.TryParse(commandvalue1, out displayvalueind))
                    {
                        foreach (Tuple<int, DevParamBlock> block in this._deviceblocks)
                        {
                            block.Item2.ChangeDisplayIndex(displayvalueind);
                        }
                        this.DisplayValueIndex.SetMomValue(displayvalueind.ToString());
                    }
                    return false;
                case CommandCode.CHANGEREFRESHMODE:
                    bool refreshmodeauto = true;
                    // bool.TryParse sets its output to false on failure, so an unparsable value
                    // such as "abc" turns auto refresh off.
                    bool.TryParse(commandvalue1, out refreshmodeauto);
                    _refreshmodeauto = refreshmodeauto;
                    return false;
                case CommandCode.REFRESHNOW:
                    _refreshnow = true;
                    return false;
                default: return false;
            }
            return false;
        }
        /// <summary>
        /// Reports RUNNING while consecutive failures stay at or below _faillimit; with the limit
        /// of 6, the seventh failed read in a row reports ERROR. A worker that ended with an
        /// exception sets the count to 12, which keeps reporting ERROR until StopWorker resets it.
        /// </summary>
        public PluginState GetCoreState()
        {
            if (this._failedcycles <= this._faillimit)
            {
                return PluginState.RUNNING;
            }
            return PluginState.ERROR;
        }
        #endregion
        #region Start - Stop
        public bool Start(Dictionary<string, string> startparameters)
        {
            return StartWorker();
        }
        public bool Stop()
        {
            return StopWorker();
        }
        /// <summary>
        /// Cancels any running worker, re-arms the first-cycle handling and starts a new
        /// DeviceCycle loop on a BackgroundWorker thread.
        /// </summary>
        bool StartWorker()
        {
            // Stopping first also resets _failedcycles; the old loop, if there is one, finishes
            // its current pass on its own.
            StopWorker();
            this._firstcycle = true;
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();
            return false;
        }

        /// <summary>
        /// An exception escaping DeviceCycle ends the loop; setting the count to twice the limit
        /// makes GetCoreState report ERROR.
        /// </summary>
        private void _deviceworker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                this._failedcycles = this._faillimit * 2;
            }
        }
        /// <summary>
        /// CancelAsync only sets the worker's CancellationPending. DeviceCycle checks it at the top
        /// of each pass, so a pass already in progress, which may include document creation,
        /// completes first.
        /// </summary>
        bool StopWorker()
        {
            if (this._deviceworker != null)
            {
                this._deviceworker.CancelAsync();
            }
            this._deviceworker = null;
            this._failedcycles = 0;
            return true;
        }
        /// <summary>
        /// True for serial and CSD channels, for which DeviceWork and GetReadIDs use smaller,
        /// tab-dependent reads.
        /// </summary>
        public bool ConnectionUsesSerialPort
        {
            get
            {
                if (this._actconnection == null)
                    return false;

                return this._actconnection is ChannelSerial || this._actconnection is ChannelCSD;
            }
        }
        /// <summary>
        /// The worker loop. Each pass waits, runs one DeviceWork, records its duration and result
        /// in TTime, updates state and visibility, and then handles the one-shot flags set by
        /// ParseCommand. The loop exits only at the CancellationPending check or through an
        /// exception.
        /// </summary>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            while (!worker.CancellationPending)
            {
                this._waitfor.WaitOne(800);
                var readdevcap = false;
                // The auto flag is read once per pass. _refreshnow is consumed here, before
                // DeviceWork, so DeviceWork's own check finds it false unless ParseCommand sets it
                // again in between.
                var readall = this._refreshmodeauto;
                if (_refreshnow)
                {
                    readdevcap = true;
                    _refreshnow = false;
                }
                var watch = new Stopwatch();
                // TTime shows grey while the pass runs, then OK or ERROR. Its value is the pass
                // duration in milliseconds, which includes the write delays from SetFields.
                this.TTime.SetAlarmLevel((int)COLOR.GREY);
                watch.Start();
                if (this.DeviceWork(readall, readdevcap))
                {
                    this.TTime.SetAlarmLevel((int)COLOR.OK);
                }
                else
                {
                    this.TTime.SetAlarmLevel((int)COLOR.ERROR);
                }
                watch.Stop();
                this.TTime.SetMomValue(watch.ElapsedMilliseconds.ToString());
                this.HandleBlockState();
                HandleDeviceCapabilities();
                // After the first pass, auto refresh is switched off, so later passes call
                // DeviceWork with refreshmodeauto false until CHANGEREFRESHMODE turns it back on.
                // On SNMPv3 the first pass also queues a user list refresh for the next
                // DeviceWork.
                if (this._firstcycle)
                {
                    this._firstcycle = false;
                    this._refreshmodeauto = false;
                    var isMIBv3 = false;
                    var connParams = this._actconnection.GetConnectionParameters();
                    if (connParams.ContainsKey("SNMPVERSION"))
                    {
                        int snmpversion = -1;
                        int.TryParse(connParams["SNMPVERSION"], out snmpversion);
                        if (snmpversion == (int)CommunicationChannels.SNMPV3)
                        {
                            isMIBv3 = true;
                        }
                    }
                    if (isMIBv3)
                    {
                        this.ParseCommand(CommandCode.V3USER_REFRESH);
                    }
                }
                if (_makeDocument)
                {
                    this.CreateDocument();
                    _makeDocument = false;
                }
                // First-time factory setup. Optional SNMP and network values are written first. A
                // full read with both refresh flags follows, then the document, the report and
                // config files, three ConfigManager actions and the v3 user setup.
                if (_doFactoryFirstTime)
                {
                    var data = this._firstTimePayload.ToString();
                    var pwd = string.Empty;
                    var user = string.Empty;
                    var ip = string.Empty;
                    var snmp3authtrap = string.Empty;
                    var snmp3bheauths = string.Empty;
                    var com1 = string.Empty;
                    var com1Trap = string.Empty;
                    var com1target = string.Empty;
                    var globaltrap = string.Empty;
                    var hbenable = string.Empty;
                    var failinterval = string.Empty;
                    var comtrapptype = string.Empty;
                    var mask = string.Empty;
                    var gw = string.Empty;
                    var dhcp = string.Empty;
                    if (!string.IsNullOrEmpty(globaltrap))
                    {
                        this.SNMPSettings.GlobalTrapEn.FieldObject.SetCommandValue(globaltrap);
                    }
                    if (!string.IsNullOrEmpty(hbenable))
                    {
                        this.SNMPSettings.HBEnable.FieldObject.SetCommandValue(hbenable);
                    }
                    if (!string.IsNullOrEmpty(failinterval))
                    {
                        this.SNMPSettings.TrapintervalFailed.FieldObject.SetCommandValue(failinterval);
                        this.SNMPSettings.TrapintervalHB.FieldObject.SetCommandValue(failinterval);
                    }
                    // Row 1 fields are gated in dependency order: the trap type needs both
                    // community and target, and the community needs the target.
                    if(!string.IsNullOrEmpty(comtrapptype) && !string.IsNullOrEmpty(com1) && !string.IsNullOrEmpty(com1target))
                    {
                        this.SNMPSettings.Row1.TrapEnable.FieldObject.SetCommandValue(comtrapptype);
                    }
                    if(!string.IsNullOrEmpty(com1) && !string.IsNullOrEmpty(com1target))
                    {
                        this.SNMPSettings.Row1.TrapCommunity.FieldObject.SetCommandValue(com1);
                    }
                    if(!string.IsNullOrEmpty(com1target))
                    {
                        this.SNMPSettings.Row1.TrapTarget.FieldObject.SetCommandValue(com1target);
                    }
                    // The SNMP block is written to the device at this point, before the network
                    // block, so SNMP values go out even when no network value is given.
                    SetFields(this.SNMPSettings.FieldList, this.ActTargetIP);
                    // Network fields are set and written only when at least one of the three
                    // values is non-empty.
                    if((!string.IsNullOrEmpty(mask) || !string.IsNullOrEmpty(ip) || !string.IsNullOrEmpty(dhcp)))
                    {
                        if (!string.IsNullOrEmpty(mask))
                        {
                            this.NetworkSettings.Gateway.FieldObject.SetCommandValue(mask);
                        }
                        if (!string.IsNullOrEmpty(ip))
                        {
                            this.NetworkSettings.IPMask.FieldObject.SetCommandValue(ip);
                        }
                        if (!string.IsNullOrEmpty(dhcp))
                        {
                            this.NetworkSettings.DHCP.FieldObject.SetCommandValue(dhcp);
                        }
                        SetFields(this.NetworkSettings.FieldList, this.ActTargetIP);
                    }
                    // A full read with both refresh flags set refreshes every block before the
                    // document and files capture their values.
                    this.DeviceWork(true, true);
                    
                    this.CreateDocument();
                    var fileName = string.Empty;
                    // A failed report save is ignored, while a failed config save is shown in a
                    // message box. Both names follow {type}_SN{serial}_{kind}.xml, so type X with
                    // serial 12 gives X_SN12_report.xml.
                    try
                    {

                        fileName = string.Format("{0}_SN{1}_report.xml", this.GenProps.DeviceType.FieldObject.MomText,
                                                                    this.GenProps.SerialNumber.FieldObject.MomText);
                        this.ConfigManager.SaveReportFile(fileName);
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        fileName = string.Format("{0}_SN{1}_config.xml", this.GenProps.DeviceType.FieldObject.MomText,
                                                                    this.GenProps.SerialNumber.FieldObject.MomText);
                        this.ConfigManager.SaveConfigFile(fileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Save Error:" + ex.Message);
                    }
                    // ExecuteAction is called three times in a row here on the worker thread,
                    // rather than over later passes.
                    ConfigManager.ExecuteAction();
                    ConfigManager.ExecuteAction();
                    ConfigManager.ExecuteAction();

                    // User setup needs both a name and a password, and the password is passed
                    // twice. Otherwise a message box reports a wrong setup; the flag is cleared in
                    // both cases.
                    if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pwd))
                    {
                        this.UserManager.DoFactoryFirstTimeSetup(user, pwd, pwd, this._actconnection.GetConnectionParameters(),this.ActTargetIP);
                    }
                    else
                    {
                        MessageBox.Show("Wrong User Setup!!!");
                    }
                    _doFactoryFirstTime = false;
                }
                // Reapplied on every pass so the AccessLevel control keeps matching _factorymode.
                // The factory entry in _deviceparameters is set to the literal in factory mode and
                // to an empty string otherwise.
                this.AccessLevel.ControlVisible = this._factorymode ? Visibility.Visible : Visibility.Collapsed;
                _deviceparameters.SetValue("factory", "", "", this._factorymode ? "ixvefen" : "");

                // A recovery request is cleared on the next pass without further action in this
                // loop.
                if (_dorecovery)
                {
                    _dorecovery = false;
                }
            }
        }

        /// <summary>
        /// Derives the badge states. The main state alarms on a block error in CenterProp or
        /// GenProps and latches on a read/set mismatch in either. The network and SNMP states carry
        /// only the latch flag from their own block's mismatch.
        /// </summary>
        private void HandleBlockState()
        {
            var isalarm = false;
            var islatchalarm = false;
            isalarm = this.CenterProp.IsBlockError() || this.GenProps.IsBlockError();
            islatchalarm = this.CenterProp.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet) || this.GenProps.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
            this.DeviceMainState.IsAlarm = isalarm ? 1 : 0;
            this.DeviceMainState.IsLatchAlarm = islatchalarm ? 1 : 0;
            islatchalarm = this.NetworkSettings.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
            this.NetworkSettingsState.IsLatchAlarm = islatchalarm ? 1 : 0;
            islatchalarm = this.SNMPSettings.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
            this.SNMPSettingsState.IsLatchAlarm = islatchalarm ? 1 : 0;
        }

        /// <summary>
        /// Collects SNMP fields for the requested IDs in the order of actids, and within one ID in
        /// registration order. An ID shared by several blocks pulls in all of them, and an ID
        /// listed twice contributes its fields twice; null lists give an empty result.
        /// </summary>
        List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            var ret = new List<object>();
            if (devfields != null)
            {
                if (actids != null)
                {
                    foreach (int id in actids)
                    {
                        foreach (Tuple<int, DevParamBlock> block in devfields)
                        {
                            if (block.Item1 == id)
                            {
                                ret.AddRange(block.Item2.GetSNMPFields());
                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Collects export fields from every block, skipping ID 99 for a sub-device. Any block that
        /// throws makes the whole result null, with a message box only when a debugger is attached,
        /// so DeviceConfigData receives either all fields or none.
        /// </summary>
        List<object> GetConfigList(bool bheuser=false, bool onlyconfig = false)
        {
            var blocks = this._deviceblocks;
            var ret = new List<object>();
            if (blocks != null)
            {
                foreach (var block in blocks)
                {
                    if (block != null)
                    {
                        try
                        {
                            if (this._subDevice)
                            {
                                if (block.Item1 != 99)
                                {
                                    ret.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
                                }
                            }
                            else
                            {
                                ret.AddRange(block.Item2.GetFieldConfig(bheuser,onlyconfig));
                            }
                        }
                        catch (System.Exception)
                        {
                            if (System.Diagnostics.Debugger.IsAttached)
                            {
                                MessageBox.Show(string.Format("GetConfig Error! {0}", block.Item2?.ToString()));
                            }
                            return null;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Picks the block IDs to read this pass. On serial and CSD links, only the base IDs plus
        /// those of the shown tab are read; on the device tab ("0"), that adds statistics, general
        /// and center properties. Other links read all blocks, with V2Security only while its
        /// options are visible. SNMPandNetwork is added for a stand-alone device, 100 for a
        /// sub-device, and FactoryData in factory mode.
        /// </summary>
        List<int> GetReadIDs()
        {
            var ret = new List<int>();
            ret.Add((int)BlockID.Alarms);
            ret.Add((int)BlockID.DeviceCapabilities);
            ret.Add((int)BlockID.DeviceCommands);
            ret.Add((int)BlockID.SwitchParam);
            if(ConnectionUsesSerialPort)
            {
                if(this._tabselect.MomText == ((int)TabId.COMMUNITYSCREEN).ToString())
                {
                    ret.Add((int)BlockID.V2Security);
                }
                if (this._tabselect.MomText == ((int)TabId.DEVICESCREEN).ToString())
                {
                    ret.Add((int)BlockID.CommunicationStatistics);
                    ret.Add((int)BlockID.GeneralProperties);
                    ret.Add((int)BlockID.CenterProperties);
                }
                if (this._tabselect.MomText == ((int)TabId.EXTALARMSCREEN).ToString())
                {
                    ret.Add((int)BlockID.ExternalAlarms);
                }
            }
            else
            {
                ret.Add((int)BlockID.CommunicationStatistics);
                ret.Add((int)BlockID.GeneralProperties);
                ret.Add((int)BlockID.CenterProperties);
                ret.Add((int)BlockID.ExternalAlarms);
                ret.Add(14);
                ret.Add((int)BlockID.SwitchParam);
                // Visibility values are compared as bytes here, which gives the same result as
                // comparing the enum values.
                if((byte)SNMPV2OptionsState.ControlVisible == (byte)Visibility.Visible)
                {
                    ret.Add((int)BlockID.V2Security);
                }
            }

            if (!_subDevice)
            {
                ret.Add((int)BlockID.SNMPandNetwork);
            }

            if (_subDevice)
            {
                ret.Add(100);
            }

            if (_factorymode == true)
            {
                ret.Add((int)BlockID.FactoryData);
            }
            return ret;
        }

        /// <summary>
        /// Tab-independent ID list for a complete read; it has no SwitchParam entry, and its
        /// sub-device, V2Security and factory rules match those of GetReadIDs.
        /// </summary>
        List<int> GetAllReadIDs()
        {
            var ret = new List<int>();
            ret.Add((int)BlockID.GeneralProperties);
            ret.Add((int)BlockID.CenterProperties);
            ret.Add((int)BlockID.Alarms);
            ret.Add((int)BlockID.ExternalAlarms);
            ret.Add((int)BlockID.DeviceCapabilities);
            ret.Add((int)BlockID.CommunicationStatistics);
            ret.Add((int)BlockID.DeviceCommands);
            if (!_subDevice)
            {
                ret.Add((int)BlockID.SNMPandNetwork);
            }

            if (_subDevice)
            {
                ret.Add(100);
            }

            if ((byte)SNMPV2OptionsState.ControlVisible == (byte)Visibility.Visible)
            {
                ret.Add((int)BlockID.V2Security);
            }

            if (_factorymode == true)
            {
                ret.Add((int)BlockID.FactoryData);
            }
            return ret;
        }
        #endregion
        #region SYNC
        /// <summary>
        /// Copies the four external alarm names to both switch parameter blocks as indices 0 to 3;
        /// a missing block or field gives an empty name instead of throwing.
        /// </summary>
        internal void UpdateSwitchSettingsExternalAlarmNames()
        {
            string ext1state = this.ExtAlarms?.Ext1Name?.FieldObject?.MomText ?? string.Empty;
            string ext2state = this.ExtAlarms?.Ext2Name?.FieldObject?.MomText ?? string.Empty;
            string ext3state = this.ExtAlarms?.Ext3Name?.FieldObject?.MomText ?? string.Empty;
            string ext4state = this.ExtAlarms?.Ext4Name?.FieldObject?.MomText ?? string.Empty;

            var extalarmnames = new List<Tuple<int, string>>() { new Tuple<int, string>(0, ext1state), new Tuple<int, string>(1, ext2state), new Tuple<int, string>(2, ext3state), new Tuple<int, string>(3, ext4state) };
            foreach (var tuple in extalarmnames)
            {

                this.SwitchParameters.UpdateExtAlarmName(tuple.Item1, tuple.Item2);
                this.SwitchParameters2.UpdateExtAlarmName(tuple.Item1, tuple.Item2);
            }
        }


        /// <summary>
        /// One read and sync pass. It writes pending commands, reads the chosen blocks in a single
        /// Read call, and on success syncs blocks. With readIDList, it syncs only those blocks and
        /// returns; otherwise it writes and syncs every block in a fixed order. A null connection
        /// returns false without counting a failure, while a failed read counts one.
        /// </summary>
        internal bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false,
            MelveTro.IConnection connection = null, List<int> readIDList = null)
        {
            if (_refreshnow)
            {
                refreshnow = true;
                _refreshnow = false;
            }
            // A connection passed in replaces the stored one and stays in use for later passes and
            // commands.
            this._actconnection = (connection != null) ? connection : this._actconnection;
            if (this._actconnection != null)
            {
                SetFields(this.DevCommands.FieldList, this.ActTargetIP);//devcommands go first with cmds
                List<object> actualresult;
                // Callers may supply their own IDs; otherwise the tab- and link-dependent set from
                // GetReadIDs is used.
                var readids = readIDList ?? GetReadIDs();
                var readlist = GetFieldList(this._deviceblocks, readids);
                // Without the FactoryData function, only these entries stay in the read list:
                // entries that are not SNMP fields, SNMP fields without a description, and those
                // whose description contains "Power Manager". A null description compares as null,
                // not false, so it is kept.
                if (this.DevCapabilities.IsFunctionAvailable((int)REF.FeatureID.FactoryData) == false)
                {
                    readlist = readlist.Where(x => { return !(x is MelveTro.SNMPChannel.SNMPField && (x as MelveTro.SNMPChannel.SNMPField).FieldDescription?.Contains("Power Manager") == false); }).ToList();
                }
                object[] orderparam = new object[] { this.ActTargetIP };
                // Serial and CSD links get synchronous gets in chunks of 18 without single-field
                // retries; other links pass only the target IP.
                if (ConnectionUsesSerialPort)
                {
                    orderparam = new object[] { new MelveTro.ChannelSNMPBase.SNMP_Params
                    {
                        SyncGet = true,
                        FallbackToSingleReRequest = false,
                        PreferredChunkSize = 18
                    } };
                }
                if (this._actconnection.Read(readlist, out actualresult, orderparam))
                {
                    // Statistics are synced after every successful read, on both paths.
                    this.CommStats.SyncData(refreshmodeauto, refreshnow);
                    // This path syncs only the blocks with the given IDs and returns without
                    // writes, state updates or resetting _failedcycles.
                    if (readIDList != null)
                    {
                        foreach (var id in readIDList)
                        {
                            this._deviceblocks.Where(x => { return x.Item1 == id; }).ToList().ForEach(y =>
                            {
                                y.Item2.SyncData(refreshmodeauto, refreshnow);
                            });
                        }
                        return true;
                    }
                    else
                    {
                        
                        // Most blocks are written with SetFields before their sync; ExtAlarms,
                        // both switch blocks and the community settings are synced first and
                        // written afterwards.
                        SetFields(this.DebugData.FieldList, ActTargetIP);
                        this.DebugData.SyncData(refreshmodeauto, refreshnow);
                        this.DevCapabilities.SyncData(refreshmodeauto, refreshnow);
                        SetFields(this.CenterAlarm.FieldList, this.ActTargetIP);
                        this.CenterAlarm.SyncData(refreshmodeauto, refreshnow);

                        SetFields(this.GenProps.FieldList, this.ActTargetIP);
                        this.GenProps.SyncData(refreshmodeauto, refreshnow);
                        SetFields(this.CenterProp.FieldList, this.ActTargetIP);
                        this.CenterProp.SyncData(refreshmodeauto, refreshnow);
                        // Center properties, ext alarms and both switch blocks take the alarm
                        // states just synced from CenterAlarm, so CenterAlarm has to sync before
                        // them.
                        this.CenterProp.RefreshAlarms(this.CenterAlarm.GetAlarmStateList());
                        SetFields(this.NetworkSettings.FieldList, this.ActTargetIP);
                        // While the network, SNMP, ext alarm or factory tab is shown, that tab's
                        // block is synced with refreshmodeauto false.
                        var isNetworkTab = this._tabselect.MomText == ((int)TabId.NETWORKSCREEN).ToString();
                        this.NetworkSettings.SyncData(refreshmodeauto && !isNetworkTab, refreshnow);
                        SetFields(this.SNMPSettings.FieldList, this.ActTargetIP);
                        var isSnmpTab = this._tabselect.MomText == ((int)TabId.SNMPSCREEN).ToString();
                        this.SNMPSettings.SyncData(refreshmodeauto && !isSnmpTab, refreshnow);
                        var isExtAlarmTab = this._tabselect.MomText == ((int)TabId.EXTALARMSCREEN).ToString();
                        this.ExtAlarms.SyncData(refreshmodeauto && !isExtAlarmTab, refreshnow);
                        this.ExtAlarms.RefreshAlarms(this.CenterAlarm.GetAlarmStateList());
                        SetFields(this.ExtAlarms.FieldList, this.ActTargetIP);
                        this.SwitchParameters.SyncData(refreshmodeauto, refreshnow);
                        this.SwitchParameters.RefreshAlarms(this.CenterAlarm.GetAlarmStateList());
                        SetFields(this.SwitchParameters.FieldList, this.ActTargetIP);
                        this.SwitchParameters2.SyncData(refreshmodeauto, refreshnow);
                        SwitchParameters2.RefreshAlarms(this.CenterAlarm.GetAlarmStateList());
                        SetFields(SwitchParameters2.FieldList, this.ActTargetIP);
                        // The names are copied only after ExtAlarms has synced in this pass.
                        this.UpdateSwitchSettingsExternalAlarmNames();

                        if ((byte)SNMPV2OptionsState.ControlVisible == (byte)Visibility.Visible)
                        {
                            this.CommunitySettings.SyncData(refreshmodeauto, refreshnow);
                            SetFields(this.CommunitySettings.FieldList, this.ActTargetIP);
                        }
                        SetFields(this.FactorySettings.FieldList, this.ActTargetIP);
                        var isFactoryTab = this._tabselect.MomText == ((int)TabId.FACTORYSCREEN).ToString();
                        this.FactorySettings.SyncData(refreshmodeauto && !isFactoryTab, refreshnow);
                        var isAlarmScreen = this._tabselect.MomText == ((int)TabId.ALARMSCREEN).ToString();
                        // On the alarm screen, the mask refresh flag is false unless a refresh was
                        // requested; the switch masks follow the same rule for the device screen.
                        this.CenterAlarm.RefreshAlarmMask(!isAlarmScreen || refreshnow);
                        var isDeviceScreen = this._tabselect.MomText == ((int)TabId.DEVICESCREEN).ToString();
                        this.SwitchParameters.RefreshSwitchMask(!isDeviceScreen || refreshnow);
                        this.SwitchParameters2.RefreshSwitchMask(!isDeviceScreen || refreshnow);
                        this.DevCommands.SyncData(refreshmodeauto, refreshnow);
                        // Config actions queued by LOADCONFIG and APPLYCONFIG run here on the
                        // worker thread.
                        this.ConfigManager.ExecuteAction();
                        // A document request is served either here or in DeviceCycle, whichever
                        // runs first; both clear the flag.
                        if (_makeDocument)
                        {
                            CreateDocument();
                            _makeDocument = false;
                        }
                        var isMIBv3 = false;
                        var connParams = this._actconnection.GetConnectionParameters();
                        if (connParams.ContainsKey("SNMPVERSION"))
                        {
                            int snmpversion = -1;
                            int.TryParse(connParams["SNMPVERSION"], out snmpversion);
                            if (snmpversion == (int)CommunicationChannels.SNMPV3)
                            {
                                isMIBv3 = true;
                            }
                        }
                        // User actions and user name lists are processed only on SNMPv3
                        // connections; the names feed all five SNMP target rows.
                        if (isMIBv3)
                        {
                            this.UserManager.ExecuteAction();
                            if (_usermanager.V3UserNames != null)
                            {
                                this.SNMPSettings.Row1.RefreshUserNames(this._usermanager.V3UserNames);
                                this.SNMPSettings.Row2.RefreshUserNames(this._usermanager.V3UserNames);
                                this.SNMPSettings.Row3.RefreshUserNames(this._usermanager.V3UserNames);
                                this.SNMPSettings.Row4.RefreshUserNames(this._usermanager.V3UserNames);
                                this.SNMPSettings.Row5.RefreshUserNames(this._usermanager.V3UserNames);
                            }
                        }
                        // Only a full pass resets the failure count and refreshes the block states
                        // and capabilities.
                        this._failedcycles = 0;
                        this.HandleBlockState();
                        this.HandleDeviceCapabilities();
                        return true;
                    }
                }
                else
                {
                    this._failedcycles++;
                }
            }
            return false;
        }
        /// <summary>
        /// Reads each field on its own at actip and returns how many reads succeeded; a null list
        /// gives 0.
        /// </summary>
        int ReadFields(List<CommonDeviceModules.SNMPCommandField> fieldstoread, IPAddress actip)
        {
            var actfield = 0;
            if (fieldstoread != null)
            {
                foreach (var field in fieldstoread)
                {
                    if (field.ReadField(actip))
                    {
                        actfield++;
                    }
                }
            }
            return actfield;
        }

        /// <summary>
        /// Writes each field at actip and returns how many writes succeeded. After each success the
        /// thread sleeps 100 ms, so four successful writes add about 400 ms to the pass time shown
        /// in TTime.
        /// </summary>
        int SetFields(List<CommonDeviceModules.SNMPCommandField> fieldstoset, IPAddress actip)
        {
            var actfield = 0;
            if (fieldstoset != null)
            {
                foreach (var field in fieldstoset)
                {
                    if (field.SetField(actip))
                    {
                        actfield++;
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            return actfield;
        }

        #endregion
        #region Document

        /// <summary>
        /// Screenshots the given window, using the device type and serial number joined together as
        /// the file name prefix; without GenProps the prefix is empty.
        /// </summary>
        public void Capture_Click(Window act)
        {

            var pre = "";
            if (this.GenProps != null)
            {
                pre = this.GenProps.DeviceType.FieldObject.MomText + this.GenProps.SerialNumber.FieldObject.MomText;
            }
            string actfilename;
            HelperClass.CreateScreenShot(act, out actfilename, pre);
        }

        /// <summary>
        /// Builds a document from screenshots of the tabs. It blocks on Dispatcher.Invoke for each
        /// UI change and sleeps in between so the views can redraw after TabSelect or the display
        /// index changes, which is why it runs on the worker thread. A please-wait window covers
        /// the main window meanwhile. At the end the overlay is hidden, the images are combined in
        /// the current directory and then deleted.
        /// </summary>
        void CreateDocument()
        {
            var docName = HelperClass.GenerateStandardFileName(this.GenProps.DeviceType.FieldObject.MomText,
                                                this.GenProps.SerialNumber.FieldObject.MomText, _factorymode ? "factory" : "user");
            Window window = null;
            // The overlay window matches the main window's size and position; if creating it
            // fails, window stays null and the final hide step does nothing.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    window = new Window();
                    var sp = new StackPanel();
                    sp.HorizontalAlignment = HorizontalAlignment.Center;
                    sp.VerticalAlignment = VerticalAlignment.Center;
                    Label label1 = new Label();
                    label1.HorizontalAlignment = HorizontalAlignment.Center;
                    label1.VerticalAlignment = VerticalAlignment.Center;
                    label1.Content = "Please Wait!";
                    label1.FontSize = 50;
                    sp.Children.Add(label1);
                    Label label2 = new Label();
                    label2.HorizontalAlignment = HorizontalAlignment.Center;
                    label2.VerticalAlignment = VerticalAlignment.Center;
                    label2.Content = string.Format("Document {0} being created.", docName);
                    sp.Children.Add(label2);
                    window.Content = sp;
                    window.Height = Application.Current.MainWindow.Height;
                    window.Width = Application.Current.MainWindow.Width;
                    window.HorizontalAlignment = HorizontalAlignment.Center;
                    window.VerticalAlignment = VerticalAlignment.Center;
                    window.Left = Application.Current.MainWindow.Left;
                    window.Top = Application.Current.MainWindow.Top;

                    window.Show();
                }
                catch (Exception e)
                {
                    window = null;
                    MessageBox.Show(e.Message);
                }
            });
            var fileNames = new List<string>();
            // The device tab is captured three times, once for each display index 0, 1 and 2, each
            // after a one-second pause.
            this._tabselect.MomText = "0";
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CreateScreens(fileNames);
                }
                catch
                {
                }
            });
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CreateScreens(fileNames);
                }
                catch
                {
                }
            });
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    CreateScreens(fileNames);
                }
                catch
                {
                }
            });
            this._tabselect.MomText = "1";
            System.Threading.Thread.Sleep(1000);

            // Alarm tab paging: up to 20 supported alarms fit in one shot. With more, all alarms
            // are hidden and pages of up to 20 supported alarms are shown in turn; 45 supported
            // alarms give ceil(45/20) = 3 pages of 20, 20 and 5.
            var alarmcount = ((CenterAlarm.AlarmMask.Where((x) =>
            {
                return x.IsSupported;
            })).ToList()).Count();
            var actalarheight = 20;
            if (actalarheight >= alarmcount)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
            }
            else
            {
                Dictionary<int, bool> alarmSupports = new Dictionary<int, bool>();
                // Snapshot of each alarm's support flag, keyed by AlarmIndex, used to restore the
                // flags after paging; ToDictionary throws if two entries share an index.
                alarmSupports = CenterAlarm.AlarmMask.Select(x => new { AlarmIndex = x.AlarmIndex, IsSupported = x.IsSupported }).ToDictionary(x => x.AlarmIndex, x => x.IsSupported);
                var actloops = (int)Math.Ceiling((double)alarmcount / actalarheight);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        this.CenterAlarm.AlarmMask.ForEach(x => { x.IsSupported = false; });
                    }
                    catch
                    {
                    }
                });
                var actalarms = new List<int>();
                for (var ac = 0; ac < actloops; ac++)
                {
                    var count = 0;
                    foreach (var alarms in this.CenterAlarm.AlarmMask)
                    {
                        // Each alarm is taken only once across all pages. Unsupported ones are
                        // marked taken without counting toward the 20, so each page holds the next
                        // 20 supported alarms in mask order.
                        if (!actalarms.Contains(alarms.AlarmIndex)
                            && (actalarms.Count < this.CenterAlarm.AlarmMask.Count)
                            && (count < actalarheight))
                        {
                            actalarms.Add(alarms.AlarmIndex);
                            var supportAlarm = false;
                            alarmSupports.TryGetValue(alarms.AlarmIndex, out supportAlarm);
                            if (supportAlarm == true)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    try
                                    {
                                        this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == alarms.AlarmIndex).ToList().ForEach(x => { x.IsSupported = supportAlarm; });
                                    }
                                    catch
                                    {
                                    }

                                });
                                count++;
                            }
                        }
                    }
                    // A short pause lets the view show the page before it is captured; afterwards
                    // all alarms are hidden again for the next page.
                    System.Threading.Thread.Sleep(200);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            CreateScreens(fileNames);
                        }
                        catch
                        {
                        }
                    });
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            this.CenterAlarm.AlarmMask.ForEach(x => { x.IsSupported = false; });
                        }
                        catch
                        {
                        }
                    });
                }
                // Restores the supported flags from the snapshot; entries that were unsupported
                // stay false.
                foreach (var alarms in this.CenterAlarm.AlarmMask)
                {
                    var supportAlarm = false;
                    alarmSupports.TryGetValue(alarms.AlarmIndex, out supportAlarm);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (supportAlarm == true)
                        {
                            this.CenterAlarm.AlarmMask.Where(y => y.AlarmIndex == alarms.AlarmIndex).ToList().ForEach(b => { b.IsSupported = supportAlarm; });
                        }
                    });
                }
            }
            // The remaining tabs depend on state: ext alarms when the function is available,
            // network and SNMP for a stand-alone device, user management and community only while
            // their controls are visible, and the factory tab in factory mode.
            if (DevCapabilities.IsFunctionAvailable((int)REF.FeatureID.EXTALARM))
            {
                this._tabselect.MomText = ((int)TabId.EXTALARMSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
            }
            if (!_subDevice)
            {
                this._tabselect.MomText = "2";
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
                this._tabselect.MomText = "3";
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
                if ((byte)SnmpUserManagerState.ControlVisible == (byte)Visibility.Visible)
                {
                    this._tabselect.MomText = "4";
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            CreateScreens(fileNames);
                        }
                        catch
                        {
                        }
                    });
                }
                if ((byte)SNMPV2OptionsState.ControlVisible == (byte)Visibility.Visible)
                {
                    this._tabselect.MomText = ((int)TabId.COMMUNITYSCREEN).ToString();
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            CreateScreens(fileNames);
                        }
                        catch
                        {
                        }
                    });
                }
                if (_factorymode == true)
                {
                    this._tabselect.MomText = "6";
                    this._factoryTabIndex.MomText = "0";
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            CreateScreens(fileNames);
                        }
                        catch
                        {
                        }
                    });
                }
            }
            // The overlay is hidden on the UI thread before the screenshots are combined.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (window != null)
                    {
                        window.Hide();
                    }
                    window = null;
                }
                catch
                {
                }
            });
            // The screenshot files are deleted only after the document has been built from them.
            CommonHelpers.HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, fileNames);
            foreach (var name in fileNames)
            {
                File.Delete(name);
            }
        }
        /// <summary>
        /// Captures the main window and appends the file name to the list. Callers go through the
        /// dispatcher because it reads Application.Current.MainWindow.
        /// </summary>
        internal static void CreateScreens(List<string> screens)
        {
            string actfilename;
            HelperClass.CreateScreenShot(Application.Current.MainWindow, out actfilename);
            screens.Add(actfilename);
        }
        /// <summary>
        /// Returns screenshot files of the tabs without building a document or deleting them, so
        /// the caller owns the files. Unlike CreateDocument, it always captures the user management
        /// tab on a stand-alone device, pages no alarms, and steps factory sub-tabs 0 to 3, plus 4
        /// when function 1005 is available. Run on the UI thread, its sleeps would block the
        /// redraws it waits for.
        /// </summary>
        public List<string> GetScreenShots()
        {
            var fileNames = new List<string>();
            this._tabselect.MomText = ((int)TabId.DEVICESCREEN).ToString();
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            // The first pause is two seconds; the later ones are one second each.
            System.Threading.Thread.Sleep(2000);
            Application.Current.Dispatcher.Invoke(() =>
            {

                try
                {
                    CreateScreens(fileNames);
                }
                catch
                {
                }
            });
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {

                try
                {
                    CreateScreens(fileNames);
                }
                catch
                {
                }
            });

            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {

                try
                {
                    CreateScreens(fileNames);
                }
                catch
                {
                }
            });

            this._tabselect.MomText = ((int)TabId.ALARMSCREEN).ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {

                try
                {
                    CreateScreens(fileNames);
                }
                catch
                {
                }
            });
            if (DevCapabilities.IsFunctionAvailable((int)REF.FeatureID.EXTALARM))
            {
                this._tabselect.MomText = ((int)TabId.EXTALARMSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {

                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
            }
            if (!_subDevice)
            {
                this._tabselect.MomText = ((int)TabId.NETWORKSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {

                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
                this._tabselect.MomText = ((int)TabId.SNMPSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {

                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
                this._tabselect.MomText = ((int)TabId.USERMANAGEMENTSCREEN).ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {

                    try
                    {
                        CreateScreens(fileNames);
                    }
                    catch
                    {
                    }
                });
                if (_factorymode == true)
                {
                    this._tabselect.MomText = ((int)TabId.FACTORYSCREEN).ToString();
                    this._factoryTabIndex.MomText = "0";
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        try
                        {
                            CreateScreens(fileNames);
                        }
                        catch
                        {
                        }
                    });
                    this._factoryTabIndex.MomText = "1";
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        try
                        {
                            CreateScreens(fileNames);
                        }
                        catch
                        {
                        }
                    });
                    this._factoryTabIndex.MomText = "2";
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        try
                        {
                            CreateScreens(fileNames);
                        }
                        catch
                        {
                        }
                    });

                    this._factoryTabIndex.MomText = "3";
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        try
                        {
                            CreateScreens(fileNames);
                        }
                        catch
                        {
                        }
                    });
                    if (DevCapabilities.IsFunctionAvailable(1005))
                    {
                        this._factoryTabIndex.MomText = "4";
                        System.Threading.Thread.Sleep(1000);
                        Application.Current.Dispatcher.Invoke(() =>
                        {

                            try
                            {
                                CreateScreens(fileNames);
                            }
                            catch
                            {
                            }
                        });
                    }
                }
            }
            return fileNames;
        }
        #endregion 
        #region VIEW MANUAL
        /// <summary>
        /// Runs HelperClass.ViewManual for the current device type on a thread-pool thread; any
        /// exception becomes (false, message) instead of propagating to the caller.
        /// </summary>
        public async Task<Tuple<bool, string>> ViewManualAsync()
        {
            Tuple<bool, string> result = Tuple.Create<bool, string>(false, string.Empty);
            try
            {
                result = await Task.Run<Tuple<bool, string>>(() =>
                {
                    return HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText);
                });
            }
            catch (Exception e)
            {
                result = Tuple.Create<bool, string>(false, e.Message);
                return result;
            }
            return result;
        }
        #endregion
    }
}
