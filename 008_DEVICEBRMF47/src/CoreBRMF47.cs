using EllaNix;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DEVICE_BRVF12;
using DEVICE_BRMF47.ViewModels;
using CommonDeviceModules.Views;
using CommonDeviceModules.UserManagement;
using CommonDeviceModules.SDR;

namespace DEVICE_BRMF47
{
    public class CoreBRMF47 : IModuleCore
    {
        #region Constructor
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
        private const int FIRSTTIMESCREEN = 8;
        private const int ERRORSCREEN = 9;
        private const int SYSTEMCONFIGSCREEN = 10;

        /// <summary>
        /// This value of the SNMPVERSION connection parameter selects SNMPv3.
        /// </summary>
        private const int SNMPV3_VERSION = 5;
        private const byte OCTETSTRING = 4;

        /// <summary>
        /// Preconditions: connectionparameters must hold IP, PORT and SNMPVERSION. For SNMPv3 it
        /// must also hold SNMPSECURITY, SNMPPRIVPROT, SNMPAUTHPROT, SNMPUSER, SNMPPRIV and
        /// SNMPAUTH; otherwise it needs READCOMMUNITY and WRITECOMMUNITY. The constructor reads the
        /// device over SNMP to discover modules and then starts the polling worker.
        /// </summary>
        public CoreBRMF47(Dictionary<string, string> connectionparameters,
                        IConnection actchannel,
                        Func<Dictionary<string, string>, ISubModule> getSubModule = null,
                        Action<Action> dispatch = null)
        {
            _dispatch = dispatch;
            _connectionparameters = connectionparameters;
            _refreshmodeauto = true;
            _refreshnow = false;
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            _externalGetSubModule = getSubModule;
            // All lookups go through the wrapper, so the built-in fallback applies after the
            // external factory.
            _getSubModule = GetSubModuleWrapper;

            // The indexer throws if "IP" is missing. An unparseable address leaves _acttargetip
            // null.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            // Every block below shares this one parameter store, so it must exist before them.
            _deviceparameters = new BRMF47Parameters();
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);
            _devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
            _subModules = new Dictionary<int, ISubModule>();
            // Module discovery must run before TreeHandler and ManualConfigView are built, since
            // both take the _subModules dictionary. The table watches the module types it read.
            _modulesTable = new ModulesTable(connectionparameters, _deviceparameters, InitSubmodules());
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters);
            _extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            // ErrorLog receives ReadCustomList, which uses _errorLogInfo. That view is created on
            // the next line, before the worker starts.
            _errorLogData = new ErrorLog(ReadCustomList, connectionparameters, _deviceparameters, IsOldFwVersion);
            _errorLogInfo = new ErrorLogView(_errorLogData, _genprops);

            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);


            // DebugData shares id 2 with the factory settings, so GetReadIDs reads it only in
            // factory mode.
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, DebugData));                     //debug parameters from device = block 2
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));                      //general properties parameters from device = block 1
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CenterProp));                    //center properties parameters from device = block 1
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CenterAlarm));                   //center alarm parameters from device = block 1
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, ModulesTable));                  //modules table parameters from device = block 1
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, NetworkSettings));               //network settings parameters from device = block 1
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, SNMPSettings));                  //snmp settings parameters from device = block 1
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, DevCommands));                   //device commands = block 1
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, ExtAlarms));                     //ext alarm parameters
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, DevCapabilities));               //device capability parameters from device = block 1
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(4, ErrorLogData));                  //error log = block 4

            // FactoryData joins _deviceblocks only in factory mode, so only then is it polled by
            // block id and included in GetConfigList.
            if (CheckFactoryMode(connectionparameters))
            {
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings));            //factory settings parameters = block 2
            }

            _usermanager = new UserManagementData(connectionparameters);

            _ctime = new CommandField("Cycle Time", "", "", "", null);
            _ttime = new CommandField("Cycle Time", "", "", "", null);
            _tabselect = new CommandField("", "", "", "", null);
            _factoryTabIndex = new CommandField("", "", "", "", null);
            _deviceIndex = new CommandField("", "", "", "", null);
            _accesslevel = new CommandField("", "", "", "", null);
            _displayvalueindex = new CommandField("", "", "", "", null);
            _restartSupported = new CommandField("", "", "", "", null);
            _recallsSupported = new CommandField("", "", "", "", null);
            _documentMode = new CommandField("", "", "", "", null);


            _networkwin = new SubWindow<CommonDeviceModules.UserControls.NetworkSettingsWindow>();
            _snmpsettingswin = new SubWindow<CommonDeviceModules.UserControls.W_SNMPSettings>();
            _configinfo = new DevConfigDisplay();
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);
            _configUpdateState = new CommandField("", "", "", "", null);
            _devicemainstate = new CommandField("", "", "", "", null);
            _powermanagerstate = new CommandField("", "", "", "", null);
            _networksettingsstate = new CommandField("", "", "", "", null);
            _snmpsettingsstate = new CommandField("", "", "", "", null);
            _snmpUserManagerState = new CommandField("", "", "", "", null);
            _errorlogstate = new CommandField("", "", "", "", null);
            _externalState = new CommandField("", "", "", "", null);

            _modulesTable.OnModuleStateChanged += this._modulesTable_OnModuleStateChanged;
            _modulesTable.OnModuleParameterChanged += this._modulesTable_OnModuleParameterChanged;

            _treeData = new TreeHandler(this._modulesTable, this._subModules,this._genprops, HasAnyError);
            _manualConfig = new ManualConfigView(this._modulesTable, this._subModules,this._devcommands,this._centerprop);
            
            ProcessSwitches(connectionparameters);
            Start(connectionparameters);

            // The device itself is the initial selection.
            _selectedModule = this;
        }
        #endregion
        #region Properties

        public List<Tuple<int, DevParamBlock>> DeviceBlocks
        {
            get { return _deviceblocks; }
        }

        public ManualConfigView ManualConfig
        {
            get { return _manualConfig; }
        }

        public DevConfigDisplay ConfigInfo
        {
            get { return _configinfo; }
        }

        public DeviceConfigData ConfigManager
        {
            get { return _configmanager; }
        }

        public SubModuleView RFModuleView
        {
            get { return _rfModuleView; }
        }

        public SubModuleView SlaveModuleView
        {
            get { return _slaveModuleView; }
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

        public ErrorLogView ErrorLogInfo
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

        public DebugParameters DebugData
        {
            get { return _debugdata; }
        }

        public CommandField DisplayValueIndex
        {
            get { return _displayvalueindex; }
        }

        public CommandField RestartSupported
        {
            get { return _restartSupported; }
        }

        public CommandField RecallsSupported
        {
            get { return _recallsSupported; }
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
            get { return _ctime; }
        }

        public CommandField TTime
        {
            get { return _ttime; }
        }

        public Dictionary<ParameterState, bool> ModuleState
        {
            get { return null; }
        }

        public CommandField ExternalState
        {
            get { return _externalState; }
        }

        public CommandField ErrorLogState
        {
            get { return _errorlogstate; }
        }

        public CommandField SnmpUserManagerState
        {
            get { return _snmpUserManagerState; }
        }

        public CommandField ConfigUpdateState
        {
            get { return _configUpdateState; }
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

        public SubWindow<CommonDeviceModules.UserControls.NetworkSettingsWindow> NetworkWin
        {
            get { return _networkwin; }
        }

        public SubWindow<CommonDeviceModules.UserControls.W_SNMPSettings> SNMPSettingsWin
        {
            get { return _snmpsettingswin; }
        }

        #endregion

        #region Protected methods
        protected List<string> GetRfModuleSupportList()
        {
            return new List<string>() { "NONE" };
        }

        /// <summary>
        /// The external factory is asked first, and its non-null result wins. Only a type in
        /// GetRfModuleSupportList ("NONE") yields a built-in CoreRF; any other type returns null.
        /// </summary>
        protected ISubModule GetSubModuleWrapper(Dictionary<string,string> deviceParameters)
        {
            var externalResult = _externalGetSubModule?.Invoke(deviceParameters);
            if (externalResult == null)
            {
                var rfIndex = 1;
                var deviceType = string.Empty;
                foreach(var item in deviceParameters)
                {
                    switch(item.Key)
                    {
                        case "RFIndex":
                            // A present but unparseable RFIndex leaves rfIndex at 0, because
                            // TryParse overwrites the default of 1.
                            Int32.TryParse(item.Value, out rfIndex);
                            break;
                        case "DeviceType":
                            deviceType = item.Value;
                            break;
                    }
                }
                if(GetRfModuleSupportList().Contains(deviceType))
                {
                    // Type and hardware version come from GenProps as last polled. When this is
                    // reached from InitSubmodules, no poll has run yet.
                    var masterhwversion = CommonHelpers.HelperClass.GetVersion(GenProps?.HardwareVersion.FieldObject.MomText);
                    var rfpar = GetRFModuleParameter(GenProps.DeviceType.FieldObject.MomText, masterhwversion, deviceType);
                    return new BRMF47.RFModule.CoreRF(_connectionparameters, rfIndex, rfpar);
                }
                else
                {
                    return externalResult;
                }
            }
            return externalResult;
        }

        /// <summary>
        /// True when any center alarm state is set. An empty list gives false.
        /// </summary>
        protected bool HasAnyError()
        {
            return CenterAlarm.GetAlarmStateList().Any(x => x == true);
        }
        
        #endregion

        #region Private methods
        /// <summary>
        /// Any key containing USER_SCREENSHOT enables the document-mode control. The key's value is
        /// ignored.
        /// </summary>
        private void ProcessSwitches(Dictionary<string, string> connectionParameters)
        {
            DocumentMode.ControlVisible = Visibility.Collapsed;
            if (connectionParameters != null)
            {
                foreach (var item in connectionParameters.Keys)
                {
                    if (item.Contains(DOCUMENTMODE_SWITCH))
                    {
                        DocumentMode.ControlVisible = Visibility.Visible;
                    }
                }
            }
        }
        public bool IsOldFwVersion()
        {
            return false;
        }

        /// <summary>
        /// Reads each field's object one request at a time, plus its Ini and Fac objects when
        /// present, and the device type last. ErrorLogInfo.Progress advances after each read.
        /// Returns false only for a null or empty list.
        /// </summary>
        protected bool ReadCustomList(List<SNMPCommandField> fieldList)
        {
            bool success = false;

            if (fieldList != null && fieldList.Count > 0)
            {
                _errorLogInfo.ProgressMax = fieldList.Count;
                var sendlist = new List<Object>();

                foreach (var item in fieldList)
                {
                    sendlist.Add(item.SNMPObject);
                    if (item.SNMPObjectIni != null)
                    {
                        sendlist.Add(item.SNMPObjectIni);
                    }
                    if (item.SNMPObjectFac != null)
                    {
                        sendlist.Add(item.SNMPObjectFac);
                    }
                }

                sendlist.Add(GenProps.DeviceType.SNMPObject);

                success = true;
                var i = 0;
                foreach (var item in sendlist)
                {
                    i++;
                    List<object> response;
                    this._actconnection?.Read(new List<object>() { item }, out response);
                    this._errorLogInfo.Progress++;
                }
            }
            return success;
        }

        /// <summary>
        /// Called every pass to mirror capabilities into the UI. External-input alarms 1 to 4 are
        /// supported only with the external alarm capability. Supply B and the supply A alarm are
        /// shown only with redundant power, and the supply labels are renamed to match.
        /// </summary>
        private void HandleDeviceCapabilities()
        {
            bool newCasingAlarms = DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.MajorAlarm);
            CenterAlarm.SetSupportOptions(newCasingAlarms, true);

            var isExtAlarm = DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.ExternalAlarms);
            CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == CenterAlarms.EXT1 || x.AlarmIndex == CenterAlarms.EXT2 ||
                                             x.AlarmIndex == CenterAlarms.EXT3 || x.AlarmIndex == CenterAlarms.EXT4).ToList().ForEach(x => x.IsSupported = isExtAlarm);

            var isRedundantSupply = DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.RedundantPower);
            if (isRedundantSupply)
            {
                this.CenterProp.SupplyVoltageA.FieldObject.DisplayName = "Supply Voltage A";
                this.CenterProp.SupplyVoltageB.FieldObject.ControlVisible = System.Windows.Visibility.Visible;
            }
            else
            {
                this.CenterProp.SupplyVoltageA.FieldObject.DisplayName = "Supply Voltage";
                this.CenterProp.SupplyVoltageB.FieldObject.ControlVisible = System.Windows.Visibility.Collapsed;
            }
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == CenterAlarms.SUPPLYVOLTAGE_B)?.ToList()?.ForEach(y => y.IsSupported = isRedundantSupply);
            this.CenterAlarm.AlarmMask.Where(x => x.AlarmIndex == CenterAlarms.SUPPLYVOLTAGE_A)?.ToList().ForEach(y => y.AlarmName = isRedundantSupply ? "Supply Voltage A" : "Supply Voltage");

            bool isSNMPv3 = false;
            if (this._actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int snmpv = -1;
                Int32.TryParse(this._actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpv);
                if (snmpv == SNMPV3_VERSION)
                {
                    isSNMPv3 = true;
                }
            }
            // The user management tab and MinSNMPVersion are shown only for SNMPv3 connections.
            this.SnmpUserManagerState.ControlVisible = isSNMPv3 ? Visibility.Visible : Visibility.Collapsed;
            this.SNMPSettings.MinSNMPVersion.FieldObject.ControlVisible = isSNMPv3 ? Visibility.Visible : Visibility.Collapsed;

            var isErrorLogSupported = DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.ErrorLog);
            this.ErrorLogState.ControlVisible = isErrorLogSupported ? Visibility.Visible : Visibility.Collapsed;

            // With the Cycle4S capability, the error log settings are hidden.
            var isNewFwVersion = DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.Cycle4S);
            this.ErrorLogInfo.SettingsVisible = isNewFwVersion ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Factory mode depends only on an exact, case-sensitive match of SNMPUSER against a fixed
        /// user name. The result is also stored in _factorymode.
        /// </summary>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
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

        /// <summary>
        /// For the device (rfindex 0), only restart is shown. For an RF module (slave 0), only
        /// recall is shown. For a slave, recall is shown, and restart only when the selected module
        /// implements IOption and reports CommonOptions.IsRestartSupported.
        /// </summary>
        protected void HandleCommandsSupport(int rfindex, int slaveindex)
        {
            bool restart = false;
            bool recall = false;


            if (rfindex > 0)
            {
                if (slaveindex > 0)
                {
                    IOption opt = this._selectedModule as IOption;
                    if (opt != null)
                    {
                        restart = opt.IsOptionSupported(CommonOptions.IsRestartSupported);
                    }
                    else
                    {
                        restart = false;
                    }
                    recall = true;
                }
                else
                {
                    restart = false;
                    recall = true;
                }
            }
            else
            {
                restart = true;
                recall = false;
            }

            this._restartSupported.ControlVisible = restart ? Visibility.Visible : Visibility.Collapsed;
            this._recallsSupported.ControlVisible = recall ? Visibility.Visible : Visibility.Collapsed;
        }

        private void HandleUserPriv()
        {
            if (this.GenProps != null)
            {
                if (this.GenProps.ActUserPrivilege != null)
                {
                    string privs = this.GenProps.ActUserPrivilege.FieldObject.MomText;
                    int privnum = 0;
                    if (Int32.TryParse(privs, out privnum))
                    {
                        switch (privnum)
                        {
                            case (int)SecurityLevel.None:
                                break;
                            case (int)SecurityLevel.ReadOnly:
                                break;
                            case (int)SecurityLevel.LimitedReadWrite:
                                break;
                            case (int)SecurityLevel.ReadWrite:
                                break;
                            case (int)SecurityLevel.Administrator:
                                break;
                        }
                    }
                }
            }
        }

        public void Windowreq(WindowCodes window)
        {
            switch (window)
            {
                default: break;
                case WindowCodes.NETWORKSETTINGS:
                    {
                        this._networkwin.StartNormal(new Point(10, 10), null, true);
                        this._networkwin.ActWindow.DataContext = NetworkSettings;

                    }
                    break;
                case WindowCodes.SNMPSETTINGS:
                    {
                        this._snmpsettingswin.StartNormal(new Point(10, 10), null, true);
                        this._snmpsettingswin.ActWindow.DataContext = SNMPSettings;
                    }
                    break;
            }
        }

        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            // The first switch handles forwarding to the selected submodule, and cases that return
            // here never reach the second switch. SAVECFG through RECALLFACTORY fall through to
            // the second switch only when the device itself is selected (the config and document
            // commands also with an RF module selected). Every command not listed is first
            // broadcast to all submodules and then handled below.
            switch (command)
            {
                case CommandCode.RESTARTDEVICE:
                    {
                        if (_selectedModule == this)
                        {
                            DevCommands.RestartDevice.FieldObject.SetCommandValue("1");
                            return true;
                        }
                        else
                        {
                            _selectedModule?.ParseCommand(command, commandvalue1, commandvalue2);
                            return false;
                        }
                    }
                case CommandCode.SAVEACTCONFIG:
                case CommandCode.LOADCONFIG:
                case CommandCode.APPLYCONFIG:
                case CommandCode.MAKEDOCUMENT:
                    // An RF module's configuration and document are the master's (GetConfigList,
                    // CreateDocument), so with one selected these go on to the second switch.
                    if (_selectedModule is BRMF47.RFModule.CoreRF)
                        break;
                    goto case CommandCode.RECALLINI;
                case CommandCode.RECALLINI:
                case CommandCode.SAVEINI:
                case CommandCode.RECALLFACTORY:
                    {
                        if (_selectedModule != (IModuleCore)this)
                        {
                            _selectedModule?.ParseCommand(command, commandvalue1, commandvalue2);
                            return true;
                        }
                    }
                    break;
                default:
                    {
                        //all other commands are forwarded to every submodule as well
                        foreach (var item in _subModules.Values)
                        {
                            (item as IModuleCore)?.ParseCommand(command, commandvalue1, commandvalue2);
                        }
                    }
                    break;
            }


            switch (command)
            {
                case CommandCode.CHANGEDEVICE:
                    {
                        var act1 = commandvalue1;
                        var act2 = commandvalue2;
                        int rfindex, slaveindex;
                        Int32.TryParse(act1, out rfindex);
                        Int32.TryParse(act2, out slaveindex);
                        if (rfindex <= 0)
                        {
                            this.DeviceIndex.MomText = ((int)DeviceSelectedIndex.DEVICEINDEX).ToString();
                            this._selectedModule = this;

                        }
                        else
                        {
                            ModulesTable.ModuleInstallState mstate = this._modulesTable.GetModuleInstallState(rfindex, slaveindex);
                            bool notpresent = mstate == ModulesTable.ModuleInstallState.Lost || mstate == ModulesTable.ModuleInstallState.NotPresent;
                            if (slaveindex <= 0)
                            {
                                this.RFModuleView.SubControl = null;
                                // This throws KeyNotFoundException if _subModules has no entry at
                                // rfindex*10. MODULESELECT must only be sent for slots that have
                                // an entry.
                                System.Windows.Controls.UserControl sub = this._subModules[rfindex * 10].GetSubControl();
                                sub.DataContext = this._subModules[rfindex * 10];
                                RFModuleView.SubControl = sub;
                                this._selectedModule = this._subModules[rfindex * 10] as IModuleCore;
                                this.DeviceIndex.MomText = ((int)DeviceSelectedIndex.MODULEINDEX).ToString();
                                if (notpresent)
                                {
                                    // A Lost or NotPresent module is still selected and shown, but
                                    // it is told its index is "0" and its control is disabled
                                    // below.
                                    this._selectedModule.ParseCommand(CommandCode.DiscoveredDevice, "0");
                                }
                                this.RFModuleView.SubControl.IsEnabled = !notpresent;
                            }
                            // A slave slot with no module shows nothing.
                            else if (this._subModules.ContainsKey(rfindex * 10 + slaveindex))
                            {
                                this.SlaveModuleView.SubControl = this._subModules[rfindex * 10 + slaveindex].GetSubControl();
                                this.SlaveModuleView.SubControl.DataContext = this._subModules[rfindex * 10 + slaveindex];
                                this._selectedModule = this._subModules[rfindex * 10 + slaveindex] as IModuleCore;
                                this.DeviceIndex.MomText = ((int)DeviceSelectedIndex.SLAVEINDEX).ToString();
                                if (notpresent)
                                {
                                    this._selectedModule.ParseCommand(CommandCode.DiscoveredDevice, "0");
                                }
                                this.SlaveModuleView.SubControl.IsEnabled = !notpresent;
                            }
                        }
                        // This runs after _selectedModule is updated, because the slave branch of
                        // HandleCommandsSupport queries the newly selected module for IOption
                        // support.
                        HandleCommandsSupport(rfindex, slaveindex);
                        return true;
                    }
                case CommandCode.FACTORYFIRST:
                    {
                        this._doFactoryFirstTime = true;
                        return true;
                    }
                // The first switch already returned when a submodule is selected, so this normally
                // runs with the device selected and only sets the flag. The next worker pass then
                // builds the screenshot document.
                case CommandCode.MAKEDOCUMENT:
                    {
                        if (_selectedModule != (IModuleCore)this && !(_selectedModule is BRMF47.RFModule.CoreRF))
                        {
                            _selectedModule.ParseCommand(command, commandvalue1, commandvalue2);
                        }
                        else
                        {
                            _makeDocument = true;
                        }
                        return true;
                    }
                case CommandCode.RECOVERPW:
                    {
                        this._dorecovery = true;
                        return true;
                    }
                // User actions are only queued here. UserManager.ExecuteAction runs them in
                // DeviceWork, and only on SNMPv3 connections.
                case CommandCode.V3USER_REFRESH:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.REFRESH, ActTargetIP, ActConnection.GetConnectionParameters());
                        return true;
                    }
                case CommandCode.V3USER_CLONE:
                    {
                        _usermanager.Addaction(UserManagementData.ActionID.CLONEUSER, ActTargetIP, ActConnection.GetConnectionParameters(), commandvalue1);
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
                        // The file base name is "<DeviceType>_<SerialNumber>". SaveFile reports
                        // the folder chosen, which is handed to every submodule, which saves its
                        // own file there.
                        // The results are ANDed, so one submodule returning false, or one that is
                        // not an IModuleCore, makes the whole save report false.
                        string fname = string.Format("{0}_{1}", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText);
                        Dictionary<CommandParameterID, object> fnamewrite;
                        var success = this._configmanager.SaveFile(fname, out fnamewrite, _factorymode.ToString(), commandvalue2);
                        // A cancelled dialog saves nothing, so the submodules are not asked either.
                        if (!success)
                            return false;
                        foreach (var item in _subModules.Values)
                        {
                            success &= (item as IModuleCore)?.ParseCommand(command, fnamewrite[CommandParameterID.Directory].ToString(), commandvalue2) ?? false;
                        }
                        return success;
                    }
                case CommandCode.LOADCONFIG:
                    {
                        // This only queues the action. ConfigManager.ExecuteAction runs it from
                        // DeviceWork after the next successful read, on the worker thread.
                        _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                        return false;
                    }
                case CommandCode.APPLYCONFIG:
                    {
                        _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, _configmanager.UserParameters, _actconnection);
                        return false;
                    }
                case CommandCode.CHANGEDIPSLAY:
                    {
                        int newindex = 0;
                        if (Int32.TryParse(commandvalue1, out newindex))
                        {
                            foreach (var item in _deviceblocks)
                            {
                                item.Item2.ChangeDisplayIndex(newindex);
                            }
                            DisplayValueIndex.SetMomValue(newindex.ToString(), force: true);
                        }
                        return false;
                    }
                case CommandCode.CHANGEREFRESHMODE:
                    {
                        bool setto = true;
                        // bool.TryParse sets setto to false when the text is not "true" or
                        // "false". So an empty or unparseable value turns auto refresh off rather
                        // than keeping the default.
                        bool.TryParse(commandvalue1, out setto);
                        this._refreshmodeauto = setto;
                        return false;
                    }
                case CommandCode.REFRESHNOW:
                    {
                        _refreshnow = true;
                        return false;
                    }
                case CommandCode.RECALLINI:
                    {
                        this.DevCommands.RecallINI.FieldObject.SetCommandValue("1");
                        return true;
                    }
                case CommandCode.SAVEINI:
                    {
                        this.DevCommands.SaveINI.FieldObject.SetCommandValue("1");
                        return true;
                    }
                case CommandCode.RECALLFACTORY:
                    {
                        this.DevCommands.RecallFactory.FieldObject.SetCommandValue("1");
                        return true;
                    }
                default: { return false; }
            }
        }

        public PluginState GetCoreState()
        {
            if(_failedcycles > _faillimit)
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
            bool ok = StartWorker();

            return ok;
        }
        public bool Stop()
        {
            bool ok = StopWorker();

            return ok;
        }

        private bool StartWorker()
        {
            // The old worker is only asked to cancel, and its loop exits only after finishing its
            // current pass.
            StopWorker();
            // Resetting _firstcycle makes the next passes run the connect-time steps again.
            _firstcycle = true;
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;

            _deviceworker.DoWork += new DoWorkEventHandler(DeviceCycle);
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();

            return false;
        }

        private void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // An exception escaping DeviceCycle ends the worker. Setting the count to twice
                // the limit (6) makes GetCoreState report FAIL until the worker is stopped or
                // restarted.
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
            // Because the count is reset here, a stopped core reports RUNNING.
            _failedcycles = 0;
            return true;
        }

        /// <summary>
        /// This is the polling loop on the BackgroundWorker thread. The AutoResetEvent starts
        /// signalled, so the first pass runs at once; later passes wait for the event or the 800 ms
        /// timeout. Cancellation is checked only between passes, so Stop does not interrupt a pass
        /// in progress.
        /// </summary>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {

            while (!((sender as BackgroundWorker).CancellationPending))
            {
                _waitfor.WaitOne(800);

                bool autorefreshmode = false;
                bool refreshnow = false;
                autorefreshmode = _refreshmodeauto;
                // MODULEREFRESH is one-shot. The flag is copied and cleared here so that a single
                // pass consumes it.
                if (_refreshnow)
                {
                    refreshnow = true;
                    _refreshnow = false;
                }

                Stopwatch st = new Stopwatch();
                this.TTime.SetAlarmLevel((int)FieldAlarmLevel.Warning);
                st.Start();

                if (DeviceWork(autorefreshmode, refreshnow))
                {
                    this.TTime.SetAlarmLevel((int)FieldAlarmLevel.NoAlarm);
                }
                else
                {
                    this.TTime.SetAlarmLevel((int)FieldAlarmLevel.Alarm);
                }
                st.Stop();

                this.TTime.SetMomValue(st.ElapsedMilliseconds.ToString(), force: true);

                // These steps run every pass, even when the read failed. Visibility and alarm
                // support then follow the last values the blocks hold.
                HandleBlockState();

                HandleDeviceCapabilities();

                // Document creation runs on this worker thread and sleeps between screens, so
                // polling pauses while it runs.
                if (_makeDocument)
                {
                    CreateDocument();
                    _makeDocument = false;
                }

                if (_firstcycle)
                {
                    this.HandleCommandsSupport(0, 0);
                    // _forceRefreshOnConnect starts at 2. The first pass takes the else branch
                    // below, which does the user refresh and the first-time-setup check. The
                    // second pass ends connect mode and turns auto refresh off. From then on
                    // SyncData gets auto mode false, and blocks reload only on MODULEREFRESH or
                    // after SETREFRESHMODE turns auto mode back on.
                    _forceRefreshOnConnect--;

                    if(_forceRefreshOnConnect <= 0)
                    {
                        _firstcycle = false;
                        _refreshmodeauto = false;
                    }
                    else
                    {
                        bool isSNMPv3 = false;
                        if (this._actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                        {
                            int snmpv = -1;
                            Int32.TryParse(this._actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpv);
                            if (snmpv == SNMPV3_VERSION)
                            {
                                isSNMPv3 = true;
                            }
                        }
                        if (isSNMPv3)
                        {
                            ParseCommand(CommandCode.V3USER_REFRESH);
                        }
                        // The prompt appears only when FirstTimeSetup reads "0", factory mode is
                        // off, and the connection uses SNMPV3_VERSION. MessageBox.Show is modal,
                        // so this pass, and with it polling, waits until the user closes it.
                        if (GenProps.FirstTimeSetup.FieldObject.MomText == "0" && !this._factorymode && this._actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                        {
                            int snmpv = -1;
                            Int32.TryParse(this._actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpv);
                            if (snmpv == SNMPV3_VERSION)
                            {
                                ParseCommand(CommandCode.V3USER_REFRESH);
                                TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
                                MessageBox.Show("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ", "First Time Setup");
                            }
                        }
                    }

                    // FACTORYONFIRSTTIME is acted on only during connect-mode passes. If it
                    // arrives after those passes, the flag stays set until StartWorker begins a
                    // new first cycle.
                    if (_doFactoryFirstTime)
                    {
                        this.UserManager.DoFactoryFirstTimeSetup("tms-user", "<FACTORY_AUTH_PASSWORD>", "<FACTORY_PRIV_PASSWORD>", this._actconnection.GetConnectionParameters(), this.ActTargetIP);
                        _doFactoryFirstTime = false;
                    }

                    this.AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
                    _deviceparameters.SetValue("factory", "", "", _factorymode ? "ixvefen" : "");

                    if (_dorecovery)
                    {
                        _dorecovery = false;
                    }
                }
            }
        }
        private void HandleBlockState()
        {
            bool isalarm = false;
            bool islatchalarm = false;
            
            this.DeviceMainState.IsAlarm = isalarm ? 1 : 0;
            this.DeviceMainState.IsLatchAlarm = islatchalarm ? 1 : 0;
            this.PowerManagerState.IsAlarm = isalarm ? 1 : 0;
            this.PowerManagerState.IsLatchAlarm = islatchalarm ? 1 : 0;
            islatchalarm = NetworkSettings.IsParameterMismatch();
            this.NetworkSettingsState.IsLatchAlarm = islatchalarm ? 1 : 0;
            islatchalarm = SNMPSettings.IsParameterMismatch();
            this.SNMPSettingsState.IsLatchAlarm = islatchalarm ? 1 : 0;
        }

        /// <summary>
        /// The result follows the order of actids, then the registration order in devfields. A
        /// block's fields are added once per matching id.
        /// </summary>
        private List<Object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            var sendlist = new List<Object>();

            if (devfields != null && actids != null)
            {
                foreach (var reqid in actids)
                {
                    foreach (var item in devfields)
                    {
                        if (item.Item1 == reqid)
                        {
                            sendlist.AddRange(item.Item2.GetSNMPFields());
                        }
                    }
                }
            }

            return sendlist;
        }

        private Dictionary<int, SNMPField> InitSubmodules()
        {
            Dictionary<int, SNMPField> subfields = new Dictionary<int, SNMPField>();
            SNMPConfig config = null;
            CommandField subpresenttemplate = null;
            SNMPField sub;
            string subpresence = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

            subpresenttemplate = new CommandField(new CommandFieldConfig(), _deviceparameters);
            var command_settings = new Dictionary<string, string>();
            object answervalue;
            var subs = 4;
            var rfs = 8;

            ISubModule submodule = null;

            // Any SNMPVERSION other than SNMPV3_VERSION, including an unparseable one, builds a v1
            // configuration from the community strings.
            string SNMPVersion = _connectionparameters["SNMPVERSION"];
            int snmp_v;
            int.TryParse(SNMPVersion, out snmp_v);

            if (snmp_v == SNMPV3_VERSION)
            {
                SNMPv3Security auth_mode;
                // Unknown security, privacy or authentication names fall back to no authentication
                // and no privacy, SNMPv3PrivModes.None, and SNMPv3AuthModes.None.
                switch (_connectionparameters["SNMPSECURITY"])
                {
                    case "NANP":
                        auth_mode = SNMPv3Security.NoAuthNoPriv;
                        break;
                    case "ANP":
                        auth_mode = SNMPv3Security.AuthNoPriv;
                        break;
                    case "AP":
                        auth_mode = SNMPv3Security.AuthPriv;
                        break;
                    default:
                        auth_mode = SNMPv3Security.NoAuthNoPriv;
                        break;
                }

                SNMPv3PrivModes priv_prot;
                switch (_connectionparameters["SNMPPRIVPROT"])
                {
                    case "DES":
                        priv_prot = SNMPv3PrivModes.DES;
                        break;
                    case "AES":
                        priv_prot = SNMPv3PrivModes.AES;
                        break;
                    default:
                        priv_prot = SNMPv3PrivModes.None;
                        break;
                }

                SNMPv3AuthModes auth_prot;
                switch (_connectionparameters["SNMPAUTHPROT"])
                {
                    case "MD5":
                        auth_prot = SNMPv3AuthModes.MD5;
                        break;
                    case "SHA1":
                        auth_prot = SNMPv3AuthModes.SHA1;
                        break;
                    default:
                        auth_prot = SNMPv3AuthModes.None;
                        break;
                }

                // Convert.ToInt32 throws on a non-numeric PORT.
                config = new SNMPConfig(SNMPVersions.SNMPv3, _connectionparameters["IP"], Convert.ToInt32(_connectionparameters["PORT"]), "", "",
                    auth_mode, _connectionparameters["SNMPUSER"], _connectionparameters["SNMPPRIV"], _connectionparameters["SNMPAUTH"],
                    priv_prot, auth_prot);
            }
            else
            {
                config = new SNMPConfig(SNMPVersions.SNMPv1, _connectionparameters["IP"], Convert.ToInt32(_connectionparameters["PORT"]), _connectionparameters["READCOMMUNITY"], _connectionparameters["WRITECOMMUNITY"],
                SNMPv3Security.NoAuthNoPriv, "", "", "", SNMPv3PrivModes.AES, SNMPv3AuthModes.MD5);
            }

            string product_type = "";
            sub = new SNMPField("1.3.6.1.4.1.38142.3.2.0", OCTETSTRING, config);
            if (sub.TryGetValue(ActTargetIP, out answervalue))
            {
                if (answervalue.ToString() != String.Empty)
                {
                    product_type = answervalue.ToString();
                }
            }

            string version_str = "";
            sub = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.1.25.0", OCTETSTRING, config);
            if (sub.TryGetValue(ActTargetIP, out answervalue))
            {
                if (answervalue.ToString() != String.Empty)
                {
                    version_str = answervalue.ToString();
                }
            }

            string name = "";
            sub = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.1.2.0", OCTETSTRING, config);
            if (sub.TryGetValue(ActTargetIP, out answervalue))
            {
                if (answervalue.ToString() != String.Empty)
                {
                    name = answervalue.ToString();
                }
            }

            double version = 0;
            // Leading 'v' characters are stripped and the rest is parsed with the invariant
            // culture, so "v2.10" gives 2.1 on any locale. Unparseable text leaves 0.
            double.TryParse(version_str.TrimStart(new char[] { 'v' }), NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out version);

            // Slots scanned are RF 1..8, each with slaves 1..4. Keys encode the slot as
            // rf*10+slave, so RF module 3 is key 30 and its slave 2 is key 32. Code elsewhere
            // decodes keys with /10 and %10, so slave indices must stay below 10.
            for (int i = 1; i < (rfs + 1); i++)
            {
                sub = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.2.2.0", subpresence, i),
                                                                  OCTETSTRING, config, subpresenttemplate.DisplayName);
                if (sub.TryGetValue(ActTargetIP, out answervalue))
                {
                    if (answervalue.ToString() != String.Empty)
                    {
                        var rfpar = GetRFModuleParameter(product_type, version, answervalue.ToString());
                        _subModules.Add(i * 10, new BRMF47.RFModule.CoreRF(_connectionparameters, i, rfpar));
                    }
                }
                // An empty RF slot holds a CoreRF too: the module tree and the module-state
                // handler read i * 10 for every RF line.
                if (!_subModules.ContainsKey(i * 10))
                    _subModules.Add(i * 10, new BRMF47.RFModule.CoreRF(_connectionparameters, i, GetRFModuleParameter(product_type, version, "")));
                subfields.Add(i * 10, sub);
                for (int j = 1; j < subs + 1; j++)
                {
                    string subsn = "";
                    // Slave j is addressed at position j+3 in the generated OID, so slave 1 reads
                    // position 4 and slave 4 reads position 7. The value read here is passed on
                    // only as HwVersion.
                    sub = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.25.0", subpresence, i, j + 3),
                                                                  OCTETSTRING, config, subpresenttemplate.DisplayName);
                    if (sub.TryGetValue(ActTargetIP, out answervalue) && answervalue != null)
                    {
                        subsn = answervalue.ToString();
                    }

                    sub = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.2.0", subpresence, i, j + 3),
                                                              OCTETSTRING, config, subpresenttemplate.DisplayName);
                    if (sub.TryGetValue(ActTargetIP, out answervalue))
                    {
                        if (answervalue.ToString() != String.Empty)
                        {
                            command_settings = new Dictionary<string, string>();
                            command_settings.Add("DeviceType", answervalue.ToString());
                            // _getSubModule is the wrapper, so the external factory decides first.
                            // The wrapper itself only builds an RF module for type "NONE" and
                            // otherwise returns null.
                            submodule = this._getSubModule?.Invoke(command_settings);
                            if (submodule != null)
                            {
                                command_settings = new Dictionary<string, string>();
                                command_settings.Add("RFIndex", i.ToString());
                                command_settings.Add("SlaveIndex", j.ToString());
                                command_settings.Add("DeviceType", answervalue.ToString());
                                command_settings.Add("HwVersion", subsn.ToString());
                                _subModules.Add(i * 10 + j, submodule.CreateSubModule(command_settings));
                            }
                            else
                            {
                                // When no factory recognises the slave's type string, a
                                // PluginBRVF12 is still registered. This gives every slave slot
                                // with a non-empty type an entry in _subModules.
                                _subModules.Add(i * 10 + j, new PluginBRVF12(i, j, null));
                            }
                        }
                    }
                    subfields.Add(i * 10 + j, sub);
                }

            }

            return subfields;
        }

        private IParam GetRFModuleParameter(string mastertype, double masterhwversion, string rftype)
        {
            return new BRMF47.RFModule.RFParameters();
        }

        /// <summary>
        /// Returns null, not an empty list, if any block throws, so callers must check. Otherwise
        /// the list holds the device blocks in registration order, then the configs of RF-level
        /// modules (slave 0) that are not Lost or NotPresent. Slave modules are not added here.
        /// </summary>
        private List<Object> GetConfigList(bool bheuser = false,bool onlyconfig = false)
        {
            var devfields = _deviceblocks;
            var sendlist = new List<Object>();

            if (devfields != null)
            {
                foreach (var item in devfields)
                {
                    if (item != null)
                    {
                        try
                        {
                            sendlist.AddRange(item.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            // The message box appears only with a debugger attached. Without one,
                            // the failure shows only as the null result.
                            if (Debugger.IsAttached)
                            {
                                MessageBox.Show(string.Format("GetConfig Error! {0}", item.Item2?.ToString()));
                            }
                            return null;
                        }
                    }
                }
            }


            // A key decodes as rf = key/10 and slave = key%10, e.g. 30 gives RF 3 and slave 0.
            foreach (var item in _subModules.Values)
            {
                var moduleindex = item.GetModuleIndex();
                var rfindex = moduleindex / 10;
                var slaveindex = moduleindex % 10;
                if (slaveindex == 0)
                {
                    var mstate = this._modulesTable.GetModuleInstallState(rfindex, slaveindex);
                    if (mstate != ModulesTable.ModuleInstallState.Lost && mstate != ModulesTable.ModuleInstallState.NotPresent)
                    {
                        sendlist.AddRange(item.GetConfigList(bheuser, onlyconfig));
                    }
                }
            }
            return sendlist;
        }

        #region partial sync functions
        /// <summary>
        /// This is a case-insensitive substring match, so "UPDATE" and "updating" both count as
        /// detection mode.
        /// </summary>
        private bool IsDetectionModeOn()
        {
            return this.CenterProp.ConfigState.FieldObject.MomText.ToUpperInvariant().Contains("UPDAT");
        }

        private bool IsConfigStored()
        {
            // Any ConfigState text without "NOT", in any case, counts as stored.
            return !this.CenterProp.ConfigState.FieldObject.MomText.ToUpperInvariant().Contains("NOT");
        }
        #endregion

        /// <summary>
        /// Block ids to poll: 1 always, 2 in factory mode (debug and factory settings), 3 with the
        /// PA control line capability, and 4 (error log) with the error log capability.
        /// </summary>
        private List<int> GetReadIDs()
        {
            //block 1 always
            List<int> list = new List<int>() { 1 };
            //debug parameters from device = block 2
            if (_factorymode)
            {
                list.Add(2);
            }
            if (this.DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.PAControlLine))
            {
                list.Add(3);
            }
            if (this.DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.ErrorLog))
            {
                list.Add(4);
            }
            return list;
        }

        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_actconnection != null)
            {
                // Commands are written before the bulk read, so commands queued since the last
                // pass go out even if the read below fails.
                int sets = SetFields(DevCommands.FieldList, ActTargetIP);

                List<Object> atlas;
                List<Object> sendlist = GetFieldList(_deviceblocks, GetReadIDs());
                if (!this.DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.PAControlLine))
                {
                    // Without the PA control line capability, power manager fields are removed
                    // from the request. Only SNMPField objects with a non-null description survive
                    // this filter; anything else is dropped too.
                    sendlist = sendlist.Where(x =>
                    {
                        if ((x as SNMPField) != null)
                        {
                            if(((SNMPField)x).FieldDescription != null)
                            {
                                return !((SNMPField)x).FieldDescription.Contains("Power Manager");
                            }
                        }
                        return false;
                    }).ToList();
                }
                if (_actconnection.Read(sendlist, out atlas, ActTargetIP))
                {
                    this.ModulesTable.SyncData(refreshmodeauto, refreshnow);
                    SetFields(this.ModulesTable.FieldList, ActTargetIP);
                    this.TreeData.RefreshTree();

                    bool manualscreen = this._tabselect.MomText == SYSTEMCONFIGSCREEN.ToString();
                    // On the system config screen, the manual config view is refilled only on an
                    // explicit refresh.
                    this.ManualConfig.FillConfigInfo(refreshnow || !manualscreen);

                    DebugData.SyncData(refreshmodeauto, refreshnow);
                    SetFields(DebugData.FieldList, ActTargetIP);

                    DevCapabilities.SyncData(refreshmodeauto, refreshnow);
                    // CenterAlarm is synced before ExtAlarms and CenterProp, because both take
                    // CenterAlarm.GetAlarmStateList() later in this pass.
                    CenterAlarm.SyncData(refreshmodeauto, refreshnow);
                    SetFields(CenterAlarm.FieldList, ActTargetIP);

                    GenProps.SyncData(refreshmodeauto, refreshnow);
                    SetFields(GenProps.FieldList, ActTargetIP);

                    var alarmscr = this._tabselect.MomText == EXTALARMSCREEN.ToString();
                    // While the external alarm tab is shown, auto refresh is off for this block,
                    // so polled values do not replace what the tab shows until an explicit
                    // refresh. The network, SNMP, error log and factory blocks below follow the
                    // same rule for their own tabs.
                    ExtAlarms.SyncData(refreshmodeauto && !alarmscr, refreshnow);
                    ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());

                    SetFields(ExtAlarms.FieldList, ActTargetIP);

                    CenterProp.SyncData(refreshmodeauto, refreshnow);
                    CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                    SetFields(CenterProp.FieldList, ActTargetIP);

                    var networkscreen = this._tabselect.MomText == NETWORKSCREEN.ToString();
                    NetworkSettings.SyncData(refreshmodeauto && !networkscreen, refreshnow);
                    SetFields(NetworkSettings.FieldList, ActTargetIP);

                    var snmpscreen = this._tabselect.MomText == SNMPSCREEN.ToString();
                    SNMPSettings.SyncData(refreshmodeauto && !snmpscreen, refreshnow);
                    SetFields(SNMPSettings.FieldList, ActTargetIP);

                    var logscreen = this._tabselect.MomText == ERRORSCREEN.ToString();
                    ErrorLogData.SyncData(refreshmodeauto && !logscreen, refreshnow);
                    SetFields(ErrorLogData.FieldList, ActTargetIP);

                    var factoryscreen = this._tabselect.MomText == FACTORYSCREEN.ToString();
                    FactorySettings.SyncData(refreshmodeauto && !factoryscreen, refreshnow);
                    SetFields(FactorySettings.FieldList, ActTargetIP);

                    DevCommands.SyncData(refreshmodeauto, refreshnow);

                    // While the alarm screen is shown, the mask is refreshed only on an explicit
                    // refresh.
                    CenterAlarm.RefreshAlarmMask(this._tabselect.MomText != ALARMSCREEN.ToString() || refreshnow);

                    if (this._tabselect.MomText != FACTORYSCREEN.ToString())
                    {
                        this.FactorySettings.RefreshFEAT();
                    }
                    // While ConfigState contains "UPDAT", tab switching is disabled and the system
                    // config screen is forced.
                    this._tabselect.IsEnabled = !IsDetectionModeOn();
                    if (IsDetectionModeOn())
                    {
                        this._tabselect.MomText = SYSTEMCONFIGSCREEN.ToString();
                    }

                    this._configUpdateState.ControlVisible = IsDetectionModeOn() ? Visibility.Visible : Visibility.Collapsed;

                    // ConfigState is editable only when the configuration is stored and no
                    // detection is running. SaveConfig is enabled only while the state text
                    // contains "NOT".
                    this._centerprop.ConfigState.FieldObject.IsEnabled = IsConfigStored() && !IsDetectionModeOn();
                    this._centerprop.SaveConfig.FieldObject.IsEnabled = !IsConfigStored();

                    // Submodules that are NotPresent or Lost are not read. The selected module
                    // gets a full read; the others get the masked overload.
                    foreach (var item in _subModules.Values)
                    {
                        var rfindex = item.GetModuleIndex() / 10;
                        var slaveindex = item.GetModuleIndex() % 10;

                        var mstate = this._modulesTable.GetModuleInstallState(rfindex, slaveindex);
                        switch (mstate)
                        {
                            case ModulesTable.ModuleInstallState.NotPresent:
                            case ModulesTable.ModuleInstallState.Lost:
                                break;
                            default:
                                {
                                    // An exception from one submodule is caught, so the remaining
                                    // modules and the steps below still run in this pass.
                                    try
                                    {
                                        if (mstate == ModulesTable.ModuleInstallState.Lost)
                                        {
                                            item.ReadAndSyncData(new List<int> { 100, 3 }, ActConnection, refreshmodeauto, refreshnow);
                                        }
                                        else if (item == _selectedModule)
                                        {
                                            item.ReadAndSyncData(ActConnection, refreshmodeauto, refreshnow);
                                        }
                                        else
                                        {
                                            List<int> modulemasks = new List<int>() { 100, 1, 3 };
                                            modulemasks = null;
                                            item.ReadAndSyncData(modulemasks, ActConnection, refreshmodeauto, refreshnow);
                                        }
                                    }
                                    catch (Exception exc)
                                    {

                                    }
                                }
                                break;
                        }
                    }

                    HandleOptionalCapabilities();

                    // Queued config actions, error log tables and SNMPv3 user actions run only
                    // after a successful read, and on this worker thread.
                    this.ConfigManager.ExecuteAction();

                    this.ErrorLogData.FetchTables();

                    if (this._actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int snmpv = -1;
                        Int32.TryParse(this._actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpv);
                        if (snmpv == SNMPV3_VERSION)
                        {
                            this.UserManager.ExecuteAction();
                            if (this.UserManager.V3UserNames != null)
                            {
                                this.SNMPSettings.Row1.RefreshUserNames(this.UserManager.V3UserNames);
                                this.SNMPSettings.Row2.RefreshUserNames(this.UserManager.V3UserNames);
                                this.SNMPSettings.Row3.RefreshUserNames(this.UserManager.V3UserNames);
                                this.SNMPSettings.Row4.RefreshUserNames(this.UserManager.V3UserNames);
                                this.SNMPSettings.Row5.RefreshUserNames(this.UserManager.V3UserNames);
                            }
                        }
                    }

                    // A good read resets the failure count. GetCoreState reports FAIL once more
                    // than _faillimit (3) consecutive reads fail, that is, on the fourth.
                    _failedcycles = 0;
                    return true;
                }
                else
                {
                    _failedcycles++;
                    return false;
                }
            }
            // With no connection the pass fails without adding to _failedcycles.
            return false;
        }

        private void HandleOptionalCapabilities()
        {
            this.PowerManagerState.ControlVisible = Visibility.Collapsed;
            var ext = this.DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.ExternalAlarms);
            this.ExternalState.ControlVisible = ext ? Visibility.Visible : Visibility.Collapsed;
            var isDry = DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.DryAlarmRelay);
            // Dry relay support on every alarm, and the polarity field, follow the DryAlarmRelay
            // capability.
            this.CenterAlarm.AlarmMask.ForEach(y => y.DrySupported = isDry);
            CenterAlarm.CenterAlarmDryPolarity.FieldObject.ControlVisible = isDry ? Visibility.Visible : Visibility.Collapsed;
        }

        private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
        {
            int errors = 0;
            if (fieldstoread != null)
            {
                foreach (var item in fieldstoread)
                {
                    if (item.ReadField(actip))
                    {
                        errors++;
                    }
                }
            }
            return errors;
        }

        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            int errors = 0;
            if (fieldstoset != null)
            {
                foreach (var item in fieldstoset)
                {
                    if (item.SetField(actip))
                    {
                        errors++;
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// The screenshot name prefix is the device type and serial number joined without a
        /// separator.
        /// </summary>
        public void Capture_Click(System.Windows.Window act)
        {
            var dn = "";
            if (this.GenProps != null)
            {
                dn = this.GenProps.DeviceType.FieldObject.MomText + this.GenProps.SerialNumber.FieldObject.MomText;
            }

            string fileName;
            HelperClass.CreateScreenShot(act, out fileName, dn);
        }

        /// <summary>
        /// Runs on the worker thread. After every UI change it sleeps 1000 or 500 ms before
        /// capturing the main window through the dispatcher, so the new view can render first.
        /// </summary>
        private void CreateDocument()
        {
            var dn = GenProps.DeviceType.FieldObject.MomText;
            var snumber = 0;
            var snum = GenProps.SerialNumber.FieldObject.MomText;

            // Numeric serials are normalised, so "00042" becomes "42". Non-numeric text is used as
            // is.
            if (Int32.TryParse(GenProps.SerialNumber.FieldObject.MomText, out snumber))
            {
                snum = snumber.ToString();
            }

            var dt = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

            // The name pattern is <type>_SN<serial>_screenshots_<factory|user>_<timestamp>. For
            // example, type T, serial 42 in user mode gives "T_SN42_screenshots_user_" followed by
            // the timestamp.
            var docName = String.Format("{0}_SN{1}_screenshots_{2}_{3}", dn, snum, this._factorymode ? "factory" : "user", dt);

            Window tmpWindow = null;
            // The wait window is built on the UI thread. If building it fails, the capture
            // continues without it.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    tmpWindow = new Window();
                    StackPanel p = new StackPanel();
                    p.HorizontalAlignment = HorizontalAlignment.Center;
                    p.VerticalAlignment = VerticalAlignment.Center;
                    Label lazy = new Label();
                    lazy.HorizontalAlignment = HorizontalAlignment.Center;
                    lazy.VerticalAlignment = VerticalAlignment.Center;
                    lazy.Content = "Please Wait!";
                    lazy.FontSize = 50;
                    p.Children.Add(lazy);
                    Label lazy2 = new Label();
                    lazy2.HorizontalAlignment = HorizontalAlignment.Center;
                    lazy2.VerticalAlignment = VerticalAlignment.Center;
                    lazy2.Content = String.Format("Document {0} being created.", docName);
                    p.Children.Add(lazy2);
                    tmpWindow.Content = p;
                    tmpWindow.Height = Application.Current.MainWindow.Height;
                    tmpWindow.Width = Application.Current.MainWindow.Width;
                    tmpWindow.HorizontalAlignment = HorizontalAlignment.Center;
                    tmpWindow.VerticalAlignment = VerticalAlignment.Center;
                    tmpWindow.Left = Application.Current.MainWindow.Left;
                    tmpWindow.Top = Application.Current.MainWindow.Top;
                    tmpWindow.Show();
                }
                catch (Exception ex)
                {
                    tmpWindow = null;
                    MessageBox.Show(ex.Message);
                }
            }));

            List<string> fileNames = new List<string>();

            // The pages are taken with the device shown (an RF module's document is the
            // device's); the module selected before is shown again at the end.
            _selectedModule.HasAddress(out int selectedRf, out int selectedSlave, out _);
            Application.Current.Dispatcher.Invoke(new Action(() => this.ParseCommand(CommandCode.CHANGEDEVICE, "0", "0")));
            this._tabselect.MomText = DEVICESCREEN.ToString();
            // The device screen is captured at display index 0, 1 and 2, and the index is left at
            // 2 afterwards.
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            this.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));

            if (this.DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.PAControlLine))
            {
                this._tabselect.MomText = POWERMANAGERSCREEN.ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            }
            if (this.DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.ExternalAlarms))
            {
                this._tabselect.MomText = EXTALARMSCREEN.ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            }
            this._tabselect.MomText = ALARMSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            this._tabselect.MomText = NETWORKSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            this._tabselect.MomText = SNMPSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            this._tabselect.MomText = USERMANAGEMENTSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            if (this.DevCapabilities.IsFunctionAvailable((int)CapabilityFunction.ErrorLog))
            {
                this._tabselect.MomText = ERRORSCREEN.ToString();
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            }

            // The system config screen is captured in pairs of RF lines (1-2, 3-4, 5-6, 7-8). All
            // eight lines are made visible again afterwards.
            this.ManualConfig.RfLine1Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine2Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine3Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine4Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine5Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine6Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine7Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine8Vis.ControlVisible = Visibility.Collapsed;
            this._tabselect.MomText = SYSTEMCONFIGSCREEN.ToString();
            System.Threading.Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            System.Threading.Thread.Sleep(500);
            this.ManualConfig.RfLine1Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine2Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine3Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine4Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine5Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine6Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine7Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine8Vis.ControlVisible = Visibility.Collapsed;
            System.Threading.Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            System.Threading.Thread.Sleep(500);
            this.ManualConfig.RfLine1Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine2Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine3Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine4Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine5Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine6Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine7Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine8Vis.ControlVisible = Visibility.Collapsed;
            System.Threading.Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            System.Threading.Thread.Sleep(500);
            this.ManualConfig.RfLine1Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine2Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine3Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine4Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine5Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine6Vis.ControlVisible = Visibility.Collapsed;
            this.ManualConfig.RfLine7Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine8Vis.ControlVisible = Visibility.Visible;
            System.Threading.Thread.Sleep(500);
            Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            System.Threading.Thread.Sleep(500);
            this.ManualConfig.RfLine1Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine2Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine3Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine4Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine5Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine6Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine7Vis.ControlVisible = Visibility.Visible;
            this.ManualConfig.RfLine8Vis.ControlVisible = Visibility.Visible;

            // The two factory sub-tabs are captured only in factory mode.
            if (this._factorymode)
            {
                this._tabselect.MomText = FACTORYSCREEN.ToString();
                this._factoryTabIndex.MomText = "0";
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
                this._factoryTabIndex.MomText = "1";
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() => { try { dosc(fileNames); } catch { } }));
            }
            Application.Current.Dispatcher.Invoke(new Action(() => this.ParseCommand(CommandCode.CHANGEDEVICE, selectedRf.ToString(), selectedSlave.ToString())));

            Application.Current.Dispatcher.Invoke(new Action(() => 
            { try { tmpWindow?.Hide(); tmpWindow = null; } 
              catch { } }));

            HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, fileNames);

            System.Threading.Thread.Sleep(500);

            // Individual screenshots are deleted once the document exists. A file that cannot be
            // deleted stays behind without an error.
            foreach (var item in fileNames)
            {
                try
                {
                    System.IO.File.Delete(item);
                }
                catch { }
            }

        }

        /// <summary>
        /// The device core has no slot address. Returning false makes the module event handlers
        /// skip reselection while the device is selected.
        /// </summary>
        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = 0;
            SlaveIndex = 0;
            ampIndex = 0;

            return false;
        }

        /// <summary>
        /// e.Tag carries the module key (rf*10+slave, e.g. 21 for RF 2 slave 1). A non-numeric tag
        /// is ignored.
        /// </summary>
        private void _modulesTable_OnModuleParameterChanged(object sender, ModulesTable.ParameterValueChanged e)
        {
            int index;
            if (!Int32.TryParse(e.Tag.ToString(), out index))
            {
                return;
            }
            Action update = () =>
            {
                var par = new Dictionary<string, string>();
                par.Add("DeviceType", e.NewValue);
                par.Add("RFIndex", (index / 10).ToString());
                par.Add("SlaveIndex", (index % 10).ToString());
                var submodule = this._getSubModule?.Invoke(par);
                if (submodule != null)
                {
                    // A CoreRF returned by the factory is not installed, and the existing entry
                    // stays. Any other type replaces the entry under _lock and is then told to
                    // refresh.
                    if (!(submodule is BRMF47.RFModule.CoreRF))
                    {
                        lock (_lock)
                        {
                            _subModules[index] = submodule.CreateSubModule(par);
                        }
                        (this._subModules[index] as IModuleCore).ParseCommand(CommandCode.REFRESHNOW);
                    }
                }
                int rfIndex;
                int SlaveIndex;
                int ampIndex;
                // Reselecting the current module rebuilds the views, so a replaced module's
                // control is shown.
                if (_selectedModule.HasAddress(out rfIndex, out SlaveIndex, out ampIndex))
                {
                    this.ParseCommand(CommandCode.CHANGEDEVICE, rfIndex.ToString(), SlaveIndex.ToString());
                }
            };
            // When a dispatcher delegate is set, the update runs through it. Otherwise it runs on
            // the thread that raised the event.
            if (_dispatch != null)
            {
                _dispatch(update);
                return;
            }
            update();
        }

        private void _modulesTable_OnModuleStateChanged(object sender, ModulesTable.ModuleStateChangedArgs e)
        {
            if (sender == null)
            {
                return;
            }
            if (e == null)
            {
                return;
            }
            // A slot with no module (a slave whose type was not read at the start) is left alone.
            if (!this._subModules.ContainsKey(e.RFIndex * 10 + e.SlaveIndex))
            {
                return;
            }
            if (e.ActualState == ModulesTable.ModuleInstallState.New || e.ActualState == ModulesTable.ModuleInstallState.Ok)
            {
                // A module coming back from Lost or NotPresent is refreshed. The current selection
                // is then redone on the UI thread, so a reappearing selected module gets its
                // control enabled again.
                if (e.PreviousState == ModulesTable.ModuleInstallState.Lost || e.PreviousState == ModulesTable.ModuleInstallState.NotPresent)
                {
                    (this._subModules[e.RFIndex * 10 + e.SlaveIndex] as IModuleCore).ParseCommand(CommandCode.REFRESHNOW, "");

                    int rfIndex;
                    int SlaveIndex;
                    int ampIndex;
                    if (_selectedModule.HasAddress(out rfIndex, out SlaveIndex, out ampIndex))
                    {
                        Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            this.ParseCommand(CommandCode.CHANGEDEVICE, rfIndex.ToString(),  SlaveIndex.ToString());
                        }));
                    }
                }
            }

            // When the selected module disappears, reselecting it goes through the not-present
            // path of MODULESELECT, which disables its control.
            if (e.ActualState == ModulesTable.ModuleInstallState.Lost || e.ActualState == ModulesTable.ModuleInstallState.NotPresent)
            {
                if (e.PreviousState == ModulesTable.ModuleInstallState.New || e.PreviousState == ModulesTable.ModuleInstallState.Ok)
                {
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        if (_selectedModule == (this._subModules[e.RFIndex * 10 + e.SlaveIndex] as IModuleCore))
                        {
                            this.ParseCommand(CommandCode.CHANGEDEVICE, e.RFIndex.ToString(), e.SlaveIndex.ToString());
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// The manual lookup runs on the thread pool. Any exception comes back as (false, message)
        /// instead of being thrown.
        /// </summary>
        public async System.Threading.Tasks.Task<Tuple<bool, string>> ViewManualAsync()
        {
            var result = Tuple.Create(false, string.Empty);
            try
            {
                result = await System.Threading.Tasks.Task.Run(() =>
                {
                    return CommonHelpers.HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText);
                });
                return result;
            }
            catch (Exception exc)
            {
                result = Tuple.Create(false, exc.Message);
                return result;
            }
        }
        #endregion


        private void util_add_subm(int key, ISubModule module)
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
        /// Captures the application main window, so it must run on the UI thread; callers go
        /// through Dispatcher.Invoke.
        /// </summary>
        internal static void dosc(List<string> screens)
        {
            string fil;
            CommonHelpers.HelperClass.CreateScreenShot(Application.Current.MainWindow, out fil, "");
            screens.Add(fil);
        }

        #region Privates
        private object _lock = new object();

        private bool _refreshmodeauto;
        private bool _refreshnow;
        private bool _factorymode;
        private bool _dorecovery;
        private bool _makeDocument;
        private bool _firstcycle = true;
        private bool _doFactoryFirstTime;
        private int _forceRefreshOnConnect = 2;


        private BRMF47Parameters _deviceparameters;
        private List<Tuple<int, DevParamBlock>> _deviceblocks;
        private ManualConfigView _manualConfig;

        private Action<Action> _dispatch;
        private Func<Dictionary<string, string>, ISubModule> _getSubModule;
        private Func<Dictionary<string, string>, ISubModule> _externalGetSubModule;

        private Dictionary<string, string> _connectionparameters;

        private SubModuleView _rfModuleView = new SubModuleView();
        private SubModuleView _slaveModuleView = new SubModuleView();

        private Dictionary<int, ISubModule> _subModules;
        private IModuleCore _selectedModule;

        private DevConfigDisplay _configinfo;
        private DeviceConfigData _configmanager;
        private TreeHandler _treeData;
        private UserManagementData _usermanager;

        private DeviceCommands _devcommands;
        private DeviceNetworkSettings _networksettings;
        private ExternalAlarms _extAlarms;
        private ErrorLogView _errorLogInfo;
        private ErrorLog _errorLogData;
        private ModulesTable _modulesTable;
        private DeviceSNMPSettings _snmpsettings;
        private GeneralProperties _genprops;
        private DeviceCapabilities _devcapabilities;
        private CenterProperties _centerprop;
        private CenterAlarms _centeralarm;
        private FactoryData _factorysettings;
        private DebugParameters _debugdata;

        private CommandField _displayvalueindex;
        private CommandField _restartSupported;
        private CommandField _recallsSupported;
        private CommandField _tabselect;
        private CommandField _factoryTabIndex;
        private CommandField _deviceIndex;
        private CommandField _accesslevel;
        private CommandField _documentMode;
        private int _failedcycles;
        private int _faillimit = 3;


        private BackgroundWorker _deviceworker;
        private AutoResetEvent _waitfor;

        private IConnection _actconnection;

        private IPAddress _acttargetip;

        private CommandField _ctime;
        private CommandField _ttime;

        private CommandField _externalState;
        private CommandField _errorlogstate;
        private CommandField _snmpUserManagerState;
        private CommandField _configUpdateState;
        private CommandField _devicemainstate;
        private CommandField _powermanagerstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;

        private SubWindow<CommonDeviceModules.UserControls.NetworkSettingsWindow> _networkwin;
        private SubWindow<CommonDeviceModules.UserControls.W_SNMPSettings> _snmpsettingswin;
        #endregion
    }
}
