/*
 * Polls one device over SNMP and keeps its parameter blocks, alarms and screen visibility in step
 * with what the device reports. The constructor builds the blocks, registers each under a numeric
 * group ID and, unless the device is a sub-device, starts a background worker. Each worker cycle
 * first writes pending field values, then reads the fields of the selected groups in one request,
 * and then lets every block sync its display values and alarms. After that it recomputes which
 * controls the capability bits allow. UI commands arrive through ParseCommand, which mostly sets
 * one-shot flags or queues actions that the loop handles on its next pass. The tab selection text
 * is shared by both sides: it pauses auto refresh for the screen being edited, and the screenshot
 * routines step through it to capture each screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

using EllaNix;

using CommonHelpers;

using CommonDeviceModules;
using CommonDeviceModules.UserManagement;
using CommonDeviceModules.Views;

using MelveTro;

using MelveTro.SNMPChannel;

using DEVICE_BRDF38;
using static CommonDeviceModules.AlarmMask;
using DEVICE_BRDF38.BRDF38.ParameterBlocks.ErrorHistory;
using DEVICE_BRDF38.BRTS28.ConfigManagement;
using DEVICE_BRDF38.ViewModels;
using DEVICE_BRDF38.BRDF38.ParameterBlocks;

namespace DEVICE_BRDF38
{
	#region public fields enum
	#endregion

	#region events and delegates
	#endregion

	/// <summary>
	/// One instance per device connection. Flags such as _refreshnow, _makeDocument and
	/// _doFactoryFirstTime are plain fields: ParseCommand writes them on the caller's thread, and
	/// the worker loop reads and clears them on its next pass.
	/// </summary>
	public class CoreBRDF38
	{
		#region private fields
		/// <summary>
		/// Matched as a substring of connection parameter keys in ProcessSwitches. Any key
		/// containing it makes the document mode control visible.
		/// </summary>
		private const string DOCUMENTMODE_SWITCH = "USER_SCREENSHOT";
        /// <summary>
        /// Matched the same way as DOCUMENTMODE_SWITCH. A matching key sets _cliSecurityTabState,
        /// which keeps the SNMP v2 options visible even on an SNMP version 5 connection.
        /// </summary>
        private const string _securityTab = "SECURITYTAB";
        /// <summary>
        /// Screen indices are compared as text against _tabselect.MomText; for example,
        /// NETWORKSCREEN matches when the tab text is "3". DeviceWork uses them to pause auto
        /// refresh on the screen being edited, and the screenshot routines write them to switch
        /// screens.
        /// </summary>
        private const int DEVICESCREEN = 0;
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int NETWORKSCREEN = 3;
        private const int SNMPSCREEN = 4;
        private const int EXTALARMSCREEN = 5;
        private const int USERMANAGEMENTSCREEN = 6;
        private const int CONFIGMANAGEMENTSCREEN = 7;
        private const int ERRORSCREEN = 8;
        private const int FACTORYSCREEN = 9;
        private const int FIRSTTIMESCREEN = -1;
        private const int AUTOMASKSCREEN = 10;
        /// <summary>
        /// The value 11 is also used as a read group ID in GetReadIDs and as an alarm index in
        /// HandleDeviceCapabilities. Changing this constant therefore changes those two places as
        /// well.
        /// </summary>
        private const int COMMUNITYSCREEN = 11;
        /// <summary>
        /// _rfIndex is stored as given. _slaveIndex holds the value after the constructor has added
        /// 3, and OidConverter and OidValidator use both to build per-device OIDs.
        /// </summary>
        private int _rfIndex;
		private int _slaveIndex;
		private bool _subDevice;

		/// <summary>
		/// Auto refresh flag passed to every block's SyncData. It starts true so the first cycle
		/// loads all values, is set to false at the end of that cycle, and after that only
		/// CHANGEREFRESHMODE changes it.
		/// </summary>
		private bool _refreshmodeauto;
		/// <summary>
		/// One-shot request from REFRESHNOW. DeviceCycle copies it and clears it at the start of a
		/// pass, so each request drives exactly one forced refresh.
		/// </summary>
		private bool _refreshnow;
		/// <summary>
		/// Set only by CheckFactoryMode. It decides whether group 20 is read, whether the factory
		/// screens are captured, and what DeviceCycle writes into the "factory" device parameter.
		/// </summary>
		private bool _factorymode;

		/// <summary>
		/// Set by RECOVERPW and cleared again by DeviceCycle.
		/// </summary>
		private bool _dorecovery;
		/// <summary>
		/// Set by MAKEDOCUMENT. DeviceWork or DeviceCycle, whichever checks it first after a
		/// successful read, runs CreateDocument and clears it.
		/// </summary>
		private bool _makeDocument;

		/// <summary>
		/// Set by FACTORYFIRST together with _firstTimePayload, the command text that selects which
		/// of the two model settings DeviceCycle writes.
		/// </summary>
		private bool _doFactoryFirstTime = false;
		private object _firstTimePayload;

		/// <summary>
		/// Parameter set given to every block. It also answers the IsFeatureSupported checks in
		/// HandleDeviceCapabilities, which are separate from the capability bits the device
		/// reports.
		/// </summary>
		private IParam _deviceparameters;

		/// <summary>
		/// Every registered block paired with its group ID. GetReadIDs picks the groups to read,
		/// GetFieldList flattens their SNMP fields, GetConfigList exports all of them, and
		/// CHANGEDIPSLAY reaches each one. An ID can repeat; for example, the four module blocks
		/// share 10.
		/// </summary>
		private List<Tuple<int, DevParamBlock>> _deviceblocks;
		private FactoryView _factoryParameters;
		private BandView _band1;
        private BandView _band2;
		private DevConfigDisplay _configinfo;
		private DeviceConfigData _configmanager;
		private UserManagementData _usermanager;
        private ExternalAlarms _extAlarms;
        private SnmpCommunities _communitySettings;
        private DeviceCommands _devcommands;
        private CommunicationStatistics _commStats;

        private DeviceNetworkSettings _networksettings;
        private AutoShutdownOptions _autoMask;
        private DeviceSNMPSettings _snmpsettings;
        private GeneralProperties _genprops;
        private DeviceCapabilities _devcapabilities;
        private CenterProperties _centerprop;
		private CenterAlarms _centeralarm;
		private LSawModuleData _lmodule;
        private LSawModuleData _lmodule2;
        private HSawModuleData _hmodule;
        private HSawModuleData _hmodule2;
        private FactoryData _factorysettings;
		private DebugParameters _debugdata;
		private CommonDeviceModules.Views.ParamComboBoxViewModel _paramComboBoxVM;

        /// <summary>
        /// True until the first worker pass finishes; StartWorker sets it again. That first pass
        /// switches auto refresh off and runs the first-time setup check.
        /// </summary>
        private bool _firstcycle = true;
        /// <summary>
        /// Shared with both BandView instances. CHANGEDIPSLAY stores the chosen display index here
        /// after pushing it to every block.
        /// </summary>
        private CommandField _displayvalueindex;
        /// <summary>
        /// Current screen as text (for example "8" for the error log). ParseCommand and the
        /// screenshot routines write it, and DeviceWork reads it to decide which blocks may auto
        /// refresh.
        /// </summary>
        private CommandField _tabselect;
        private CommandField _bandTabSelect;
        private CommandField _factoryTabIndex;
        private CommandField _accesslevel;
        private CommandField _documentMode;
        private CommandField _snmpv3options;
        private CommandField _snmpv2options;
        /// <summary>
        /// Set by ProcessSwitches when a key contains _securityTab. HandleDeviceCapabilities reads
        /// it to keep the v2 options visible.
        /// </summary>
        private bool _cliSecurityTabState = false;

        /// <summary>
        /// The current worker. StopWorker drops the reference right after requesting cancellation;
        /// the old loop still finishes its current pass before it sees the request.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _deviceworker;
		/// <summary>
		/// Created signaled, so the first WaitOne in DeviceCycle returns at once. Later waits time
		/// out after 800 ms unless the event is set.
		/// </summary>
		private System.Threading.AutoResetEvent _waitfor;
		/// <summary>
		/// Count of consecutive failed reads. GetCoreState reports ERROR once it exceeds
		/// _faillimit, so with 10 that happens on the 11th failure in a row.
		/// </summary>
		private int _failedcycles;
		private int _faillimit = 10;
		/// <summary>
		/// The connection used for all reads and writes. DeviceWork replaces it when a connection
		/// is passed in.
		/// </summary>
		private IConnection _actconnection;
		/// <summary>
		/// Stays null when the "IP" connection parameter does not parse, because IPAddress.TryParse
		/// sets it to null on failure.
		/// </summary>
		private IPAddress _acttargetip;

		/// <summary>
		/// TTime receives each cycle's duration in milliseconds and an alarm level from
		/// DeviceCycle.
		/// </summary>
		private CommandField _ctime;
		private CommandField _ttime;

		private CommandField _snmpUserManagerState;	

		/// <summary>
		/// Screen header indicators: HandleBlockState sets their alarm flags and
		/// HandleDeviceCapabilities sets their visibility.
		/// </summary>
		private CommandField _devicemainstate;
		private CommandField _powermanagerstate;
		private CommandField _networksettingsstate;
		private CommandField _snmpsettingsstate;
		private CommandField _isSubDevice;
		private CommandField _autoShutdownState;
		private CommandField _errorlogstate;

		#endregion

		#region private methods

		/// <summary>
		/// Passed to the error log block as its write delegate. It sets the field's main SNMP
		/// object on the current target address and returns whether the set succeeded.
		/// </summary>
		private bool SetSNMPField(SNMPCommandField field,object valueToSet)
        {
			return field.SNMPObject.TrySetValue(ActTargetIP, valueToSet);
        }
		/// <summary>
		/// Passed to the error log block as its read delegate. It flattens each field into its
		/// main, ini and factory SNMP objects, adds the device type object, and reads them one
		/// request at a time. After each read it reports a 1-based counter, so 2 plain fields give
		/// callbacks 1, 2 and 3.
		/// </summary>
		private bool ReadSNMPList(List<SNMPCommandField> fieldsToRead,Action<int,bool> fieldReaded = null)
        {
            // An empty or null list reads nothing, calls no callback and returns false.
            if (fieldsToRead == null || fieldsToRead.Count<=0)
			{//end
				return false;
			}
			var valuelist = new List<object>();
			
            bool returnValue = false;
			
            foreach (SNMPCommandField item in fieldsToRead)
            {
                valuelist.Add(item.SNMPObject);
				if(item.SNMPObjectIni != null)
				{
					valuelist.Add(item.SNMPObjectIni);
				}
				if(item.SNMPObjectFac != null)
				{
					valuelist.Add(item.SNMPObjectFac);
				}
            }
			// Appended after the requested fields, so every call also reads the device type.
			valuelist.Add(GenProps.DeviceType.SNMPObject);
			returnValue = true;
			int fieldCount =0;
            foreach (object item in valuelist)
            {
				fieldCount++;
                // Each object goes in its own request, and the result is discarded. When there is
                // no connection, nothing is read, but the callback still fires for every object.
                _actconnection?.Read(new List<object>() { item }, out _);
				if(fieldReaded!= null)
				{
					fieldReaded(fieldCount, true);
				}
			}
            // True whenever the input list was non-empty, whatever the individual reads returned.
            return returnValue;
        }
        #endregion

        #region public proeprties
        public List<Tuple<int, DevParamBlock>> DeviceBlocks
        {
            get { return _deviceblocks; }
        }
        public FactoryView FactoryParameters
		{
			get { return _factoryParameters; }
		}
		public BandView Band1
		{
			get { return _band1; }
		}
		public BandView Band2
		{
			get { return _band2; }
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
        public ExternalAlarms ExtAlarms
        {
			get { return _extAlarms; }
        }
        public SnmpCommunities CommunitySettings
        {
			get {return _communitySettings; }
        }
        public DeviceCommands DevCommands
		{
			get { return _devcommands; }
		}
		public CommunicationStatistics CommStats
        {
			get { return _commStats; }
        }
        public DeviceNetworkSettings NetworkSettings
		{
			get { return _networksettings; }
		}
		public AutoShutdownOptions AutoMask
		{
			get { return _autoMask; }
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
        public LSawModuleData LModule2
        {
            get { return _lmodule2; }
        }
        public HSawModuleData HModule
        {
			get { return _hmodule; }
        }
        public HSawModuleData HModule2
        {
			get { return _hmodule2; }
        }
        public FactoryData FactorySettings
		{
			get { return _factorysettings; }
		}
		public DebugParameters DebugData
		{
			get { return _debugdata; }
		}
		public CommonDeviceModules.Views.ParamComboBoxViewModel ParamComboBoxVM
		{
			get { return _paramComboBoxVM; }
		}
		public CommandField DisplayValueIndex
		{
			get { return _displayvalueindex; }
		}
		public CommandField TabSelect
		{
			get { return _tabselect; }
		}
		public CommandField BandTabSelect
		{
			get { return _bandTabSelect; }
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
		public CommandField SNMPV3Options
        {
			get { return _snmpv3options; }
        }
		public CommandField SNMPV2Options
        {
			get { return _snmpv2options; }
        }
		public IConnection ActConnection
		{
			get { return _actconnection; }
		}
		/// <summary>
		/// Parsed from the "IP" connection parameter in the constructor, and the target address for
		/// every read and set in this class.
		/// </summary>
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

		public CommandField SnmpUserManagerState
        {
			get { return _snmpUserManagerState; }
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
		public CommandField IsSubDevice
		{
			get { return _isSubDevice; }
		}
		public CommandField AutoShutdownState
        {
			get { return _autoShutdownState; }
        }
		public CommandField ErrorLogState
        {
			get { return _errorlogstate; }
        }

		private ErrorLogView _errorLogInfo;

        public ErrorLogView ErrorLogInfo
        {
			get { return _errorLogInfo; }
        }

        private ErrorLogBase _errorLogData;

        public ErrorLogBase ErrorLogData
        {
			get { return _errorLogData; }
        }

		/// <summary>
		/// Filter that ErrorLogView uses to hide error log entries for hardware the device lacks.
		/// Each known entry name is tied to one capability bit, and the same bits drive the
		/// matching alarm-mask entries in HandleDeviceCapabilities.
		/// </summary>
		protected bool ErrorLogParameterSupported(string parameterName)
        {
			switch (parameterName)
            {
				case "External Alarm 1":
				case "External Alarm 2":
				case "External Alarm 3":
				case "External Alarm 4":
					// When the capabilities block is null, the null-coalescing operator yields
					// true, so the entry stays visible.
					return DevCapabilities?.IsFunctionAvailable(3)??true;
				case "Tamper":
					return DevCapabilities?.IsFunctionAvailable(6) ?? true;
				case "Fan Error":
					return DevCapabilities?.IsFunctionAvailable(2) ?? true;
				case "Supply Voltage(B)":
					return DevCapabilities?.IsFunctionAvailable(22) ?? true;
				default:
					break;
			}
			// Names not listed above are always treated as supported.
			return true;
        }
		#endregion

		#region public methods

		#region constructor Dispose
		/// <summary>
		/// The dictionary must contain an "IP" key, because the indexer throws otherwise. The
		/// constructor also adds or overwrites "SNMPTIMEOUT" in the caller's dictionary. rfIndex
		/// and the shifted slaveIndex are handed to most blocks so they build device-specific OIDs.
		/// </summary>
		public CoreBRDF38(Dictionary<string, string> connectionparameters, IConnection actchannel, int rfIndex = 1, int slaveIndex = 1, bool isSubDevice = false, IParam deviceParameters = null)
		{
			// Shifts the caller's index before any block sees it; for example, the default 1
			// becomes 4 for every block and for OidConverter.
			slaveIndex += 3;
			_refreshmodeauto = true;
			_refreshnow = false;
			_subDevice = isSubDevice;
			_rfIndex = rfIndex;
			_slaveIndex = slaveIndex;
			_deviceblocks = new List<Tuple<int, DevParamBlock>>();
			_actconnection = actchannel;
			_waitfor = new System.Threading.AutoResetEvent(true);
			IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
			// When no parameter set is given, a BRDFBaseParameters instance is used.
			_deviceparameters = deviceParameters ?? new BRDFBaseParameters();

			_genprops = new GeneralProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_centerprop = new CenterProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_centeralarm = new CenterAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_devcapabilities = new DeviceCapabilities(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);
			_lmodule = new LSawModuleData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_hmodule = new HSawModuleData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			// The second-band module blocks are built from an explicit BlockConfig with their own
			// OIDs instead of the index-based constructors. The variable is reused for the H
			// module on the next lines.
			var band2Config = new DevParamBlock.BlockConfig(slaveIndex, rfIndex, null, "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4", "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.6", 2);
			_lmodule2 = new LSawModuleData(connectionparameters, _deviceparameters, band2Config);
			band2Config = new DevParamBlock.BlockConfig(slaveIndex, rfIndex, null, "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5", "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.7", 2);
			_hmodule2 = new HSawModuleData(connectionparameters, _deviceparameters, band2Config);
			_factorysettings = new FactoryData(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
			_snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
			_commStats = new CommunicationStatistics(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_devcommands = new DeviceCommands(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			// AutoMask is given the center block's AutoShEn field, so it must be created after
			// _centerprop.
			_autoMask = new AutoShutdownOptions(connectionparameters, _deviceparameters, _centerprop.AutoShEn, rfIndex, slaveIndex);
			// A sub-device gets ErrorLogBlock and a standalone device gets ErrorLogDirect. Both
			// receive ReadSNMPList and SetSNMPField as their I/O delegates.
			if (isSubDevice)
			{
				_errorLogData = new ErrorLogBlock(rfIndex, slaveIndex, ReadSNMPList, SetSNMPField, connectionparameters, _deviceparameters);
			}
			else
			{
				_errorLogData = new ErrorLogDirect(rfIndex, slaveIndex, ReadSNMPList, SetSNMPField, connectionparameters, _deviceparameters);
			}
			_errorLogInfo = new ErrorLogView(_errorLogData, _genprops, ErrorLogParameterSupported);
			_debugdata = new DebugParameters(connectionparameters, _deviceparameters);

			// Group IDs here must match those in GetReadIDs, because a block is read only when its
			// group is listed there. Field order in a read follows the ID list first and this
			// registration order second.
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(2, CenterProp));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(3, CenterAlarm));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(10, LModule));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(10, HModule));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(10, LModule2));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(10, HModule2));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(100, CommStats));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(5, NetworkSettings));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(5, SNMPSettings));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(11, DevCommands));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(2, AutoMask));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(2, ExtAlarms));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(7, DevCapabilities));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(16, CommunitySettings));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(17, ErrorLogData));

			// Its queued actions run only from DeviceWork, and only on an SNMP version 5
			// connection.
			_usermanager = new UserManagementData();
			_ctime = new CommandField("Cycle Time", "", "", "", null, "---", Visibility.Visible);
			_ttime = new CommandField("Cycle Time", "", "", "", null, "---", Visibility.Visible);
			_tabselect = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_bandTabSelect = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_factoryTabIndex = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_accesslevel = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_displayvalueindex = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_documentMode = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_configinfo = new DevConfigDisplay();
			// The config manager receives callbacks rather than the blocks themselves.
			// GetConfigList supplies the fields, OidConverter and OidValidator map OIDs for this
			// device, and GetIsSubDevice reports the mode.
			_configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList, OidConverter, OidValidator, GetIsSubDevice);
			_devicemainstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_powermanagerstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_networksettingsstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_autoShutdownState = new CommandField("", "", "", "", null, "---", Visibility.Collapsed);
			_errorlogstate = new CommandField("", "", "", "", null, "---", Visibility.Collapsed);
			_isSubDevice = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			// The indicator is hidden on sub-devices and shown on standalone devices.
			_isSubDevice.ControlVisible = isSubDevice ? Visibility.Collapsed : Visibility.Visible;
			_snmpsettingsstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_snmpUserManagerState = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_snmpv3options = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_snmpv2options = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			// The SNMP version combo box is bound to the minimum and maximum version fields of the
			// SNMP settings block, so that block must already exist.
			_paramComboBoxVM = new CommonDeviceModules.Views.ParamComboBoxViewModel(_snmpsettings.MinSNMPVersion.FieldObject, _snmpsettings.MaxSNMPVersion.FieldObject);

			// CheckFactoryMode writes AccessLevel.ControlVisible and reads _subDevice. Both must
			// be set before this call. The factory blocks, and the debug settings of the Factory
			// tab, are registered only here, so group 20 is empty outside factory mode.
			if (CheckFactoryMode(connectionparameters))
			{
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings.DownlinkALCTable));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings.UplinkALCTable));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings.DownlinkForwardTable));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings.UplinkForwardTable));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings.DownlinkOverdTable));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings.UplinkOverdTable));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, FactorySettings.UplinkMuteTable));
				_deviceblocks.Add(new Tuple<int, DevParamBlock>(20, DebugData));
			}

			// These views are built after the blocks they wrap. FactoryView is created in every
			// mode, even when the factory blocks are not registered for reading.
			_band1 = new BandView(DisplayValueIndex, LModule, HModule);
			_band2 = new BandView(DisplayValueIndex, LModule2, HModule2);
			_factoryParameters = new FactoryView(FactorySettings, CenterProp, LModule, HModule, LModule2, HModule2);
			_cliSecurityTabState = false;
			// DocumentMode must be created before this call, because ProcessSwitches writes its
			// visibility.
			ProcessSwitches(connectionparameters);

			// Forces a 1000 ms SNMP timeout into the caller's dictionary and replaces any value it
			// held.
			int snmpTimeout = 1000;
			if (connectionparameters.ContainsKey("SNMPTIMEOUT"))
			{
				connectionparameters["SNMPTIMEOUT"] = snmpTimeout.ToString();
			}
			else
			{
				connectionparameters.Add("SNMPTIMEOUT", snmpTimeout.ToString());
			}
			// A sub-device starts no polling loop of its own here.
			if (!_subDevice)
			{
				Start(connectionparameters);
			}
		}

		/// <summary>
		/// Compares every registered block in two modes. A key reports true only when no block has
		/// a mismatch in that mode; one mismatching block turns it false.
		/// </summary>
		internal Dictionary<ParameterState, bool> ValidateParameters()
		{
			var returnValue = new Dictionary<ParameterState, bool>();
			bool iniMismatch = false;
			bool setMismatch = false;
			foreach (var block in _deviceblocks)
			{
				iniMismatch |= block.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
				setMismatch |= block.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
			}
			returnValue.Add(ParameterState.ReadIniEqual, !iniMismatch);
			returnValue.Add(ParameterState.ReadSetEqual, !setMismatch);
			return returnValue;
		}

		/// <summary>
		/// Document mode is hidden unless some key contains DOCUMENTMODE_SWITCH. A null dictionary
		/// leaves it hidden and the security tab state unchanged.
		/// </summary>
		private void ProcessSwitches(Dictionary<string, string> connectionParameters)
		{
			DocumentMode.ControlVisible = Visibility.Collapsed;
			if (connectionParameters != null)
			{
				foreach (string key in connectionParameters.Keys)
				{
					// string.Contains is an ordinal, case-sensitive substring test, so a key such
					// as "X_USER_SCREENSHOT_2" also matches.
					if (key.Contains(DOCUMENTMODE_SWITCH))
					{
						DocumentMode.ControlVisible = Visibility.Visible;
					}
					if (key.Contains(_securityTab))
					{
						_cliSecurityTabState = true;
					}
				}
			}
		}

		/// <summary>
		/// Handed to DeviceConfigData so it can ask for the mode when it needs it.
		/// </summary>
		private bool GetIsSubDevice()
		{
			return _subDevice;
		}

		/// <summary>
		/// Maps an OID to this device's slot with the rf and shifted slave indices. If
		/// HelperClass.GenerateOid throws, the OID is returned unchanged.
		/// </summary>
		private string OidConverter(string oid)
		{
			string baseOid = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
			try
			{
				return HelperClass.GenerateOid(oid, baseOid, _rfIndex, _slaveIndex);
			}
			catch
			{
				return oid;
			}
		}

		/// <summary>
		/// A standalone device accepts every OID. A sub-device accepts an OID only when GenerateOid
		/// can map it without throwing.
		/// </summary>
		private bool OidValidator(string oid)
		{
			string baseOid = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
			if (!_subDevice)
			{
				return true;
			}
			try
			{
				HelperClass.GenerateOid(oid, baseOid, _rfIndex, _slaveIndex);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns true for commands fully handled here (tab change, flags, user actions) and for
		/// SAVEACTCONFIG when the save succeeds. Commands that only set a device value or queue a
		/// config action return false, as do unknown codes.
		/// </summary>
		public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary <CommandParameterID,object> commandParameters = null)
		{
			switch (command)
			{
				case CommandCode.CHANGETAB:
					{
						// Only stores the tab text; the UI and DeviceWork react to it.
						_tabselect.MomText = commandvalue1;
						return true;
					}
                // Only stages the command value. The write happens on the next DeviceWork, which
                // calls SetFields on DevCommands.FieldList before reading.
                case CommandCode.RECALLINI:
                    {

                        DevCommands.RecallINI.FieldObject.SetCommandValue("1");
                    }
                    break;
                case CommandCode.SAVEINI:
                    {
                        DevCommands.SaveINI.FieldObject.SetCommandValue("1");
                    }
                    break;
                case CommandCode.RECALLFACTORY:
                    {

                        DevCommands.RecallFactory.FieldObject.SetCommandValue("1");
                    }
                    break;
                // Stores the model selector for the setup branch in DeviceCycle, which runs on the
                // next loop pass.
                case CommandCode.FACTORYFIRST:
					{
						_firstTimePayload = commandvalue1;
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
				// User actions are queued with the current target address and connection
				// parameters, and UserManager.ExecuteAction in DeviceWork runs them.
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
						_usermanager.Addaction(UserManagementData.ActionID.CHANGEAUTHKEY, ActTargetIP, ActConnection.GetConnectionParameters(),commandvalue1,commandvalue2);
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
                // The file name base is device type and serial joined by "_"; for example, type
                // "A" with serial "12" gives "A_12". The sub-device name is passed only in
                // sub-device mode.
                case CommandCode.SAVEACTCONFIG:
					{
                        string devtype = string.Format("{0}_{1}", GenProps.DeviceType.FieldObject.MomText, GenProps.SerialNumber.FieldObject.MomText);
                        string subdevice = string.Empty;
                        if (_subDevice)
                        {
                            subdevice = commandvalue1;
                        }
						// The label is used only when both CONFIG_COMPARISON_DATA and FileLabel
						// are present. With label "L" the name becomes "L_A_12", and an empty
						// label falls back to "A_12".
						if (commandParameters != null
                            && commandParameters.TryGetValue(CommandParameterID.CONFIG_COMPARISON_DATA, out var comparisonData)
                            && commandParameters.TryGetValue(CommandParameterID.FileLabel, out var deviceName))
						{//modify filepath if config device name is provided
                            var deviceNameValue = deviceName?.ToString();
                            var filepath = string.IsNullOrEmpty(deviceNameValue) ? devtype : $"{deviceName}_{devtype}";
                            return _configmanager.SaveFile(filepath, subdevice,
								_factorymode.ToString(), commandvalue2);
						}

						return _configmanager.SaveFile( devtype, subdevice,_factorymode.ToString(),commandvalue2);
					}
				// Queued here; ConfigManager.ExecuteAction in a later DeviceWork performs the
				// load.
				case CommandCode.LOADCONFIG:
					{
						_configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
						return false;
					}
				case CommandCode.APPLYCONFIG:
					{
						// Applies the user's parameter set through the current connection when the
						// queue is next executed.
						_configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, _configmanager.UserParameters, _actconnection);
						return false;
					}
                // Non-numeric text is ignored. A valid index is pushed to every registered block
                // first and then stored in DisplayValueIndex.
                case CommandCode.CHANGEDIPSLAY:
                    {
                        int newindex = 0;
                        if(int.TryParse(commandvalue1,out newindex))
                        {
                            foreach(var item in _deviceblocks)
                            {
                                item.Item2.ChangeDisplayIndex(newindex);
                            }
                            DisplayValueIndex.SetMomValue(newindex.ToString(), false, false, true);
                        }
                        return false;
                    }
                // bool.TryParse sets the result to false on failure, so any text other than "true"
                // or "false" (case-insensitive) turns auto refresh off.
                case CommandCode.CHANGEREFRESHMODE:
					{
						bool autorefresh = true;
						bool.TryParse(commandvalue1, out autorefresh);
						_refreshmodeauto = autorefresh;
						return false;
					}
				case CommandCode.REFRESHNOW:
					{
						_refreshnow = true;
						return false;
					}
			}
			return false;
		}

		/// <summary>
		/// Reports ERROR after more than _faillimit consecutive failed reads, or after the worker
		/// ended with an exception, which sets the counter to twice the limit.
		/// </summary>
		public PluginState GetCoreState()
		{
			if (_failedcycles > _faillimit)
			{
				return PluginState.ERROR;
			}
			return PluginState.RUNNING;
		}
		public void Windowreq(WindowCodes window)
		{
			switch (window)
			{
				case WindowCodes.NETWORKSETTINGS:
					{

					}
					break;
				default:
					{ }
					break;
			}
		}
		/// <summary>
		/// The start parameters are ignored; this always restarts the worker.
		/// </summary>
		public bool Start(Dictionary<string,string> startparameters)
		{
			return StartWorker();
		}
		public bool Stop()
		{
			return StopWorker();
		}
		/// <summary>
		/// Stops any existing worker first and sets _firstcycle again, so a restart repeats the
		/// first-pass handling in DeviceCycle.
		/// </summary>
		private bool StartWorker()
		{
			StopWorker();
			_firstcycle = true;
			_deviceworker = new System.ComponentModel.BackgroundWorker();
			_deviceworker.WorkerSupportsCancellation = true;
			_deviceworker.DoWork += DeviceCycle;
			_deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
			_deviceworker.RunWorkerAsync();
			return false;
		}

        /// <summary>
        /// An exception that escapes DeviceCycle ends the worker. The counter is set above the
        /// limit so GetCoreState reports ERROR until StopWorker resets it.
        /// </summary>
        private void _deviceworker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
				_failedcycles = _faillimit * 2;
            }
        }

        /// <summary>
        /// Only requests cancellation; DeviceCycle checks it at the top of each pass. The failure
        /// counter resets here, so a stopped device reports RUNNING.
        /// </summary>
        private bool StopWorker()
		{
			if(_deviceworker != null)
			{
				_deviceworker.CancelAsync();
			}
			_deviceworker = null;
			_failedcycles = 0;
			return true;
		}

		#endregion
		#region help process

        /// <summary>
        /// Reads the fields in requests of at most 7 objects, updating the error log progress after
        /// each one. Requests that fail are retried once at the end.
        /// </summary>
        protected bool ReadCustomList(List<SNMPCommandField> fieldList)
        {
            int customSize = 7;
            if (fieldList == null || fieldList.Count <= 0)
            {
                return false;
            }
            // The progress maximum counts fields plus one for the device type, while progress
            // advances by object count, which includes ini and factory objects.
            _errorLogInfo.ProgressMax = fieldList.Count;
            var valuelist = new List<object>();

            bool returnValue = false;

            foreach (SNMPCommandField item in fieldList)
            {
                valuelist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    valuelist.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    valuelist.Add(item.SNMPObjectFac);
                }
            }
            valuelist.Add(GenProps.DeviceType.SNMPObject);
            _errorLogInfo.ProgressMax++;
            returnValue = true;
            int fieldCount = 0;

            var valuelistlist = new List<List<object>>();
            var failurelist = new List<List<object>>();

            var partialvaluelist = new List<object>();

            foreach(var onevalue in valuelist)
            {
                // Fills a chunk up to 6 objects, and the 7th object closes it. For example, 15
                // objects make chunks of 7, 7 and 1.
                if(partialvaluelist.Count < customSize-1)
                {
                    partialvaluelist.Add(onevalue);
                }
                else
                {
                    partialvaluelist.Add(onevalue);
                    valuelistlist.Add(partialvaluelist);
                    partialvaluelist = new List<object>();
                }
            }
			// Keeps the last, shorter chunk.
			if (partialvaluelist.Count > 0)
			{
				valuelistlist.Add(partialvaluelist);
			}
			foreach (var sublist in valuelistlist)
            {
                fieldCount++;

                // The result is null when there is no connection. Only a true result counts as
                // success, so a missing connection puts every chunk on the retry list.
                var succeeded = _actconnection?.Read(sublist, out _);
                if(succeeded == true)
                {
                    _errorLogInfo.Progress += sublist.Count;
                }
                else
                {
                    failurelist.Add(sublist);
                }
            }
            // A retried chunk advances progress whatever the second read returns.
            foreach(var sublist in failurelist)
            {
                _actconnection?.Read(sublist, out _);
                _errorLogInfo.Progress += sublist.Count;
            }
			return returnValue;
        }

        /// <summary>
        /// Recomputes visibility and support flags from the device's capability bits and the
        /// parameter set's feature numbers. It runs after every successful read and again after
        /// every loop pass, so a control is hidden or shown as soon as the device reports a change.
        /// </summary>
        private void HandleDeviceCapabilities()
        {
            
            // Alarm-mask entries are picked by AlarmIndex. Each lookup below changes every entry
            // with that index, and a missing index changes nothing.
            var fan1 = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 23));
            var isFan = DevCapabilities.IsFunctionAvailable(2);
            fan1.ForEach(x => x.IsSupported = isFan);
            CenterProp.FanState.FieldObject.ControlVisible = isFan ? Visibility.Visible:Visibility.Collapsed;
            // The error log screen indicator and the error-overflow alarm entry follow the same
            // bit that DeviceWork checks before syncing the error log.
            var isErrorlog = DevCapabilities.IsFunctionAvailable(14);
            ErrorLogState.ControlVisible = isErrorlog ? Visibility.Visible : Visibility.Collapsed;
            var errorOverflow = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 31));
            errorOverflow.ForEach(x => x.IsSupported = isErrorlog);
            // When this bit is set, the error log settings are hidden.
            bool isCasual = DevCapabilities.IsFunctionAvailable(28);
            ErrorLogInfo.SettingsVisible = isCasual ? Visibility.Collapsed : Visibility.Visible;
            var extAlarmDryState = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => 
                        x.AlarmIndex == 25||x.AlarmIndex == 26|| x.AlarmIndex == 27 || x.AlarmIndex == 28)
                        );
            var isExtAlarm = DevCapabilities.IsFunctionAvailable(3);
            extAlarmDryState.ForEach(x => x.IsSupported = isExtAlarm);

            // Mute speed is shown only when both bits are set; clearing bit 10 hides all four mute
            // controls on both L modules.
            var isAutomask = DevCapabilities.IsFunctionAvailable(10);
            var isAutomaskSpeed = DevCapabilities.IsFunctionAvailable(23);
            if(isAutomask ==false)
            {
                isAutomaskSpeed = false;
            }
            LModule.MuteEn.FieldObject.ControlVisible = isAutomask ?Visibility.Visible:Visibility.Collapsed;
            LModule.MuteLevel.FieldObject.ControlVisible = isAutomask ?Visibility.Visible: Visibility.Collapsed;
            LModule.MuteState.FieldObject.ControlVisible = isAutomask ?Visibility.Visible: Visibility.Collapsed;
            LModule.MuteSpeed.FieldObject.ControlVisible = isAutomaskSpeed ? Visibility.Visible: Visibility.Collapsed;


			LModule2.MuteEn.FieldObject.ControlVisible = isAutomask ? Visibility.Visible : Visibility.Collapsed;
			LModule2.MuteLevel.FieldObject.ControlVisible = isAutomask ? Visibility.Visible : Visibility.Collapsed;
			LModule2.MuteState.FieldObject.ControlVisible = isAutomask ? Visibility.Visible : Visibility.Collapsed;
			LModule2.MuteSpeed.FieldObject.ControlVisible = isAutomaskSpeed ? Visibility.Visible : Visibility.Collapsed;
			
            // The adaptive gain controls on both H modules follow this one bit.
            var isAGC = DevCapabilities.IsFunctionAvailable(9);
            HModule.AdapEn.FieldObject.ControlVisible = isAGC ?Visibility.Visible : Visibility.Collapsed;
            HModule.AdapLevel.FieldObject.ControlVisible = isAGC? Visibility.Visible : Visibility.Collapsed;

            HModule2.AdapEn.FieldObject.ControlVisible = isAGC ? Visibility.Visible : Visibility.Collapsed;
			HModule2.AdapLevel.FieldObject.ControlVisible = isAGC ? Visibility.Visible : Visibility.Collapsed;


			var isTamper = DevCapabilities.IsFunctionAvailable(6);
            CenterProp.Tamper.FieldObject.ControlVisible = isTamper ? Visibility.Visible : Visibility.Collapsed;
            var tamperState = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask,x=>x.AlarmIndex == 24));
            tamperState.ForEach(y => y.IsSupported = isTamper);

            var isPowerManager = false;
            PowerManagerState.ControlVisible = isPowerManager ? Visibility.Visible : Visibility.Collapsed;


            // One bit controls both alarm entries 20 and 9 and the voltage fields. Without it, the
            // first supply voltage is relabeled as center voltage.
            var redundantPowerSupply = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 20));
            var isRedundantPowerSupply = DevCapabilities.IsFunctionAvailable(22);
            redundantPowerSupply.ForEach(y => y.IsSupported = isRedundantPowerSupply);

            var redundantDryState = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 9));
            redundantDryState.ForEach(y => y.IsSupported = isRedundantPowerSupply);

			CenterProp.SupplyVoltageB.FieldObject.ControlVisible = isRedundantPowerSupply ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.CenterVoltage.FieldObject.ControlVisible = isRedundantPowerSupply ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.SupplyVoltageA.FieldObject.DisplayName = isRedundantPowerSupply ? "Supply Voltage A" : "Center Voltage";

            // Entries 0, 11, 3 and 14 never support the dry contact. Every other entry supports it
            // only when bit 0 is set, and the dry polarity control follows the same bit.
            var dryDevice = DevCapabilities.IsFunctionAvailable(0);
            var nondryState = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask,x=>x.AlarmIndex != 0&&x.AlarmIndex != COMMUNITYSCREEN&&x.AlarmIndex != 3&&x.AlarmIndex != 14));
            
            nondryState.ForEach(x=>x.DrySupported =dryDevice);
            var drystate = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 0 || x.AlarmIndex == COMMUNITYSCREEN || x.AlarmIndex == 3 || x.AlarmIndex == 14));
            drystate.ForEach(x=>x.DrySupported = false);
            CenterAlarm.CenterAlarmDryPolarity.FieldObject.ControlVisible = dryDevice ? Visibility.Visible: Visibility.Collapsed;

            // These checks use feature numbers of the parameter set, not device capability bits,
            // so they depend on the parameter set passed to the constructor.
            var pamCurrent = _deviceparameters.IsFeatureSupported(1011);
            _hmodule.PamCurrent.FieldObject.ControlVisible = pamCurrent ?Visibility.Visible : Visibility.Collapsed;
            _hmodule2.PamCurrent.FieldObject.ControlVisible = pamCurrent ?Visibility.Visible : Visibility.Collapsed;
            
            var modCurrent = _deviceparameters.IsFeatureSupported(1012);
            _lmodule.ModuleCurrent.FieldObject.ControlVisible = modCurrent ? Visibility.Visible : Visibility.Collapsed;
            _lmodule2.ModuleCurrent.FieldObject.ControlVisible = modCurrent ? Visibility.Visible : Visibility.Collapsed;

            // Auto shutdown visibility covers the screen indicator and both center fields. The
            // same bit makes CreateDocument capture the auto-mask screen.
            var hasAutoshutdown = DevCapabilities.IsFunctionAvailable(25);
            AutoShutdownState.ControlVisible = hasAutoshutdown ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.AutoShEn.FieldObject.ControlVisible = hasAutoshutdown ? Visibility.Visible : Visibility.Collapsed;
            CenterProp.AutoShState.FieldObject.ControlVisible = hasAutoshutdown ? Visibility.Visible : Visibility.Collapsed;

            var hasReturnLoss = _deviceparameters.IsFeatureSupported(1000);
            _hmodule.ReturnLoss.FieldObject.ControlVisible = hasReturnLoss?Visibility.Visible : Visibility.Collapsed;
            _hmodule2.ReturnLoss.FieldObject.ControlVisible = hasReturnLoss?Visibility.Visible : Visibility.Collapsed;
            _hmodule.ReturnLossMonitor.FieldObject.ControlVisible = hasReturnLoss ? Visibility.Visible : Visibility.Collapsed;
            _hmodule2.ReturnLossMonitor.FieldObject.ControlVisible = hasReturnLoss ? Visibility.Visible : Visibility.Collapsed;

            var hasInstalled = _deviceparameters.IsFeatureSupported(1004);
            _extAlarms.FanInstalled.FieldObject.ControlVisible = hasInstalled ? Visibility.Visible : Visibility.Collapsed;

            // Alarm entries 7 and 18 are renamed per band depending on whether return loss is
            // supported.
            if (hasReturnLoss)
            {
                var returnlossstate = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 7));
                returnlossstate.ForEach(y => y.AlarmName = "Band 1 Return loss");
                var returnlossstate2 = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 18));
                returnlossstate2.ForEach(y => y.AlarmName = "Band 2 Return loss");
            }
            else
            {
                var returnlossstate = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 7));
                returnlossstate.ForEach(y => y.AlarmName = "Band 1 Downlink Reflected Power");
                var returnlossstate2 = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(CenterAlarm.AlarmMask, x => x.AlarmIndex == 18));
                returnlossstate2.ForEach(y => y.AlarmName = "Band 2 Downlink Reflected Power");
            }
            // Only an SNMPVERSION parameter that parses to 5 counts; a missing or non-numeric
            // value leaves it false.
            bool hasSNMPV5 = false;
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int snmpVersion = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpVersion);
                if(snmpVersion ==5)
                {
                    hasSNMPV5 = true;
                }
            }
            var hasSNMPV3Option = _deviceparameters.IsFeatureSupported(1013);
            // v2 options are shown when the version is not 5 or when the security tab switch is
            // set. The v3 user management and options are shown only for version 5 on a standalone
            // device. With version 5 and no switch, the v2 options are hidden, which also removes
            // group 16 from GetReadIDs.
            SNMPV2Options.ControlVisible = (_cliSecurityTabState||!hasSNMPV5 ) ?Visibility.Visible : Visibility.Collapsed;
            SnmpUserManagerState.ControlVisible = (hasSNMPV5&&!_subDevice) ? Visibility.Visible : Visibility.Collapsed;
            SNMPV3Options.ControlVisible = (hasSNMPV5&&!_subDevice ) ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Factory mode requires a standalone device whose SNMPUSER parameter equals the expected
        /// user name exactly. In every other case, including a null dictionary, factory mode is off
        /// and the access level control is hidden.
        /// </summary>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
		{
			if (connectionparameters != null)
			{
				if(_subDevice == false)
                {
                    if (connectionparameters.ContainsKey("SNMPUSER") && connectionparameters["SNMPUSER"] == "bhe")
                    {
                        _factorymode = true;
                        AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
                        return true;
                    }
                }
			}
			_factorymode = false;
			AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
			return false;
		}

		#endregion
		#region device processing
		private void HandleUserPriv()
        {
            if(GenProps!= null && GenProps.ActUserPrivilege!= null)
            {
                var actuserpriv = GenProps.ActUserPrivilege.FieldObject.MomText;
                int userPriv = 0;
                if(int.TryParse(actuserpriv,out userPriv))
                {
					if (userPriv == 0)
					{ }
					if (userPriv == 1)
					{ }
					if (userPriv == 2)
					{ }
					if (userPriv == 3)
					{ }
					if (userPriv == 4)
					{ }
					if (_factorymode)
                    { }

				}
            }
        }
		/// <summary>
		/// Worker loop: each pass waits up to 800 ms, runs one DeviceWork, times it into TTime,
		/// updates indicators and capabilities, and then handles any pending first-pass, document
		/// or setup requests. It runs until cancellation is requested.
		/// </summary>
		private void DeviceCycle(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			while (!(sender as System.ComponentModel.BackgroundWorker).CancellationPending)
			{
				_waitfor.WaitOne(800);
				var actrefreshnow = false;
				// Both flags are copied before DeviceWork, so a REFRESHNOW arriving during the
				// pass is kept for the next one.
				var refreshmodeauto = _refreshmodeauto;
				if (_refreshnow)
				{
					actrefreshnow = true;
					_refreshnow = false;
				}

				var ttime = new System.Diagnostics.Stopwatch();
				// Level 1 marks a pass in progress; it ends as 0 after a successful read or 2
				// after a failed one.
				TTime.SetAlarmLevel(1);
				ttime.Start();
                if (DeviceWork(refreshmodeauto, actrefreshnow))
                {
					TTime.SetAlarmLevel(0);
                }
                else
                {
					TTime.SetAlarmLevel(2);
                }				
				ttime.Stop();
				TTime.SetMomValue(ttime.ElapsedMilliseconds.ToString(), false, false, true);
				
				HandleBlockState();

				HandleDeviceCapabilities();
								
				// Runs once per worker start, after the first read, so the version and setup
				// fields already hold device values.
				if(_firstcycle)
                {
					_firstcycle = false;

					// From now on, blocks refresh only on REFRESHNOW or after CHANGEREFRESHMODE
					// enables auto refresh.
					_refreshmodeauto = false;
					bool hasSNMPV5 = false;
					if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
					{
                        int snmpVersion = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpVersion);
						if (snmpVersion ==5)
						{
							hasSNMPV5 = true;
						}
					}
					if (hasSNMPV5)
                    {
                        var disc = ParseCommand(CommandCode.V3USER_REFRESH);
                    }
					// A FirstTimeSetup value of "0" outside factory mode, on a version 5
					// standalone device, switches to the user management screen and shows a
					// notice. The notice blocks this worker until it is closed.
					if (GenProps.FirstTimeSetup.FieldObject.MomText == "0" && !_factorymode)
					{
						if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
						{
							int snmpVersion = -1;
							int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpVersion);
							if (snmpVersion == 5 && (!_subDevice))
							{
								var disc = ParseCommand(CommandCode.V3USER_REFRESH);
								TabSelect.MomText = USERMANAGEMENTSCREEN.ToString();
								MessageBox.Show("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ", "First Time Setup");
							}
						}
					}
				}
				if (_makeDocument)
                {
					CreateDocument();
					_makeDocument = false;
                }
				// One-shot factory setup: stages trap and context values chosen by the payload,
				// writes them, runs a full forced read, creates the screenshot document, saves
				// report and config files, runs three queued config actions and sets up the user.
				// Everything runs inside this one pass.
				if(_doFactoryFirstTime)
                {
					//"1" AND "2" are the center model id's currently being used

					var modelSnmpContent = _firstTimePayload.ToString();
					SNMPSettings.GlobalTrapEn.FieldObject.SetCommandValue("1");
					SNMPSettings.Row1.TrapEnable.FieldObject.SetCommandValue("1");
                    SNMPSettings.Row1.TrapCommunity.FieldObject.SetCommandValue("tms-user");
                    SNMPSettings.Row1.TrapTarget.FieldObject.SetCommandValue("10.188.111.41");
                    if (modelSnmpContent == "1")
					{
						SNMPSettings.SNMPContext.FieldObject.SetCommandValue("C_BRDF38_ PELDATRA01");
						SNMPSettings.Row1.TrapTarget.FieldObject.SetCommandValue("10.176.17.37");
					}
					else
                    {
						SNMPSettings.SNMPContext.FieldObject.SetCommandValue("C_BRDF38_ PELDATRA02");
						SNMPSettings.Row1.TrapTarget.FieldObject.SetCommandValue("10.176.41.37");
					}
                  
					// The staged SNMP values are written at once instead of waiting for the next
					// cycle, so the forced read below sees them.
					SetFields(SNMPSettings.FieldList,ActTargetIP);
					// Forces a full read so the report and config files reflect the new settings.
					DeviceWork(true, true);
					CreateDocument();
					var docname = string.Empty;
					// Report save errors are ignored; config save errors on the next step are
					// shown to the user.
					try
                    {
                        docname = $"{GenProps.DeviceType.FieldObject.MomText}_SN{GenProps.SerialNumber.FieldObject.MomText}_report.xml";
                        ConfigManager.SaveReportFile(docname);
                    }
					catch (Exception)
                    {

                    }
					try
					{
						docname = $"{GenProps.DeviceType.FieldObject.MomText}_SN{GenProps.SerialNumber.FieldObject.MomText}_config.xml";
						ConfigManager.SaveConfigFile(docname);
					}
					catch (Exception exe)
					{
						MessageBox.Show($"Save Error:{exe.Message}");
					}
					// Each call runs one pending config action, so up to three queued actions
					// finish before the user setup.
					ConfigManager.ExecuteAction();
                    ConfigManager.ExecuteAction();
                    ConfigManager.ExecuteAction();

					// A payload of "1" selects the first model's user setup, and any other text
					// selects the second.
					if (modelSnmpContent== "1")
					{						
						UserManager.DoFactoryFirstTimeSetup("tms-user", "<MODEL1_USER_KEY>", "<MODEL1_USER_KEY>"
							, _actconnection.GetConnectionParameters(), ActTargetIP);
					}
					else
					{						
						UserManager.DoFactoryFirstTimeSetup("tms-user", "<MODEL2_USER_KEY>", "<MODEL2_USER_KEY>"
							, _actconnection.GetConnectionParameters(), ActTargetIP);
					}
					_doFactoryFirstTime = false;
				}
				// Runs every pass, so the parameter set's "factory" value always mirrors
				// _factorymode.
				AccessLevel.ControlVisible = _factorymode ? Visibility.Visible : Visibility.Collapsed;
                _deviceparameters.SetValue("factory", "", "", (_factorymode ? "bhe" : ""));
				if (_dorecovery)
				{
					_dorecovery = false;
				}
			}
		}
		/// <summary>
		/// The main state alarm reflects block errors, and its latch alarm reflects set-versus-read
		/// mismatches, in the general, center and first-band module blocks. The network and SNMP
		/// indicators carry only their own mismatch latch.
		/// </summary>
		private void HandleBlockState()
		{
			var bstate = false;
			var mstate = false;
			bstate = LModule.IsBlockError() || HModule.IsBlockError() || CenterProp.IsBlockError()||GenProps.IsBlockError();
			mstate = LModule.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet) || HModule.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet) || CenterProp.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet)||GenProps.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);

			if (bstate)
			{
				DeviceMainState.IsAlarm = 1;
			}
			else
			{
				DeviceMainState.IsAlarm = 0;
			}
			if (mstate)
			{
				DeviceMainState.IsLatchAlarm = 1;
			}
			else
			{
				DeviceMainState.IsLatchAlarm = 0;
			}

			mstate = NetworkSettings.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
			if (mstate)
			{
				NetworkSettingsState.IsLatchAlarm = 1;
			}
			else
			{
				NetworkSettingsState.IsLatchAlarm = 0;
			}

			mstate =SNMPSettings.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
			if (mstate)
			{
				SNMPSettingsState.IsLatchAlarm = 1;
			}
			else
			{
				SNMPSettingsState.IsLatchAlarm = 0;
			}
		}
		/// <summary>
		/// Returns the SNMP fields of every block whose group is in actids, in actids order. A
		/// group listed twice contributes its fields twice, and a null argument gives an empty
		/// list.
		/// </summary>
		private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
		{
            List<object> returnValue = new List<object>();
			if (devfields != null && actids != null)
			{
				foreach (var a in actids)
				{
					foreach (var b in devfields)
					{
						if (b.Item1 == a)
						{
							returnValue.AddRange(b.Item2.GetSNMPFields());
						}
					}
				}
			}
            return returnValue;
		}
		/// <summary>
		/// Collects the config fields of all registered blocks, skipping group 99 on a sub-device.
		/// Any exception aborts the whole export and returns null; the error box appears only under
		/// an attached debugger.
		/// </summary>
		private List<object> GetConfigList(bool bheuser=false,bool onlyconfig = false)
		{
            List<Tuple<int, DevParamBlock>> devfields = _deviceblocks;
            List<object> returnValue = new List<object>();
            if (devfields != null)
            {
                foreach (var b in devfields)
                {
                    try
                    {
						if(b == null)
						{
							continue;
						}    
                        if (_subDevice)
                        {
                            if (b.Item1 != 99)
                            {
                                returnValue.AddRange(b.Item2.GetFieldConfig(bheuser, onlyconfig));
                            }
                        }
                        else
                        {
                            returnValue.AddRange(b.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                    }
					catch (Exception)
					{
						if (System.Diagnostics.Debugger.IsAttached)
						{
							MessageBox.Show($"GetConfig Error! {b.Item2?.ToString()}");
						}
						return null;
					}
                }
            }
            return returnValue;
		}
        /// <summary>
        /// Standalone, non-factory with v2 options visible gives 1, 2, 3, 6, 7, 10, 11, 17, 5 and
        /// 16. A sub-device gets 100 instead of 5, and factory mode adds 20.
        /// </summary>
        private List<int> GetReadIDs()
		{
            List<int> idlist = new List<int>();
			
			idlist.Add(1);//general properties
			idlist.Add(2);//center
			idlist.Add(3);//centeralarms
			idlist.Add(6);
			idlist.Add(7);//capabilities
			idlist.Add(10);//modules
			idlist.Add(COMMUNITYSCREEN);//command
			idlist.Add(17);

            if (!_subDevice)
            {
				idlist.Add(5);
            }

            
            if (_subDevice)
            {
				//status
				idlist.Add(100);
			}
            
			
            // The visibility value is compared as bytes, so this follows the state
            // HandleDeviceCapabilities set on the previous pass.
            if ((byte)SNMPV2Options.ControlVisible == (byte)Visibility.Visible)
            {
				idlist.Add(16);
			}
			
			if (_factorymode)
            {
				idlist.Add(20);
            }

			return idlist;
		}
		/// <summary>
		/// Writes pending commands, reads the selected groups in one request and, on success, syncs
		/// the blocks in a fixed order. With a readIDList, only those groups are synced and the
		/// method returns early, skipping the failure counter reset and all later steps. Without a
		/// connection it returns false and counts no failure.
		/// </summary>
		internal bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, IConnection connection= null,List<int> readIDList = null)
		{
			// A connection passed here replaces the stored one for this and every later call.
			_actconnection = connection == null? _actconnection : connection;
			if (_actconnection != null)
			{

				// Device commands are written before the read, so the read already reflects them.
				SetFields(DevCommands.FieldList, ActTargetIP);
				List<object> valueslist;
				List<int> ids = readIDList ?? GetReadIDs();
				
				List<object> devicefieldlist = GetFieldList(_deviceblocks, ids);
                
                // Without capability 20, only SNMPField entries are kept, and only those whose
                // description is known and does not contain "Power Manager". A field with a null
                // description is dropped as well.
                if(DevCapabilities.IsFunctionAvailable(20) is false)
                {
					devicefieldlist = devicefieldlist.Where(x => {
						var asSnmpField = x as SNMPField;
						if (x is SNMPField is false)
						{ return false; }
						return asSnmpField.FieldDescription?.Contains("Power Manager") == false; }).ToList();
                }
				// Reads every selected field in one request to the target address. Success syncs
				// values; failure increments _failedcycles.
				if (_actconnection.Read(devicefieldlist, out valueslist, ActTargetIP))
				{//list read succesfully
					CommStats.SyncData(refreshmodeauto, refreshnow);
					if(readIDList != null)
                    {
                        foreach(var reqId in readIDList)
                        {
                            _deviceblocks.Where(x => x.Item1 == reqId).ToList().ForEach(y => { y.Item2.SyncData(refreshmodeauto, refreshnow); });
                        }
                        return true;
                    }

					// Each block below is written with SetFields before SyncData, so staged values
					// reach the device before the display refreshes. The center and auxiliary
					// blocks need CenterAlarm synced first to get current alarm states.
					SetFields(DebugData.FieldList, ActTargetIP);
					DebugData.SyncData(refreshmodeauto, refreshnow);

					DevCapabilities.SyncData(refreshmodeauto, refreshnow);
					SetFields(CenterAlarm.FieldList, ActTargetIP);
					CenterAlarm.SyncData(refreshmodeauto, refreshnow);

                    if(DevCapabilities.IsFunctionAvailable(14))
                    {
						// Auto refresh pauses for the error log while its screen is shown, but a
						// forced refresh still syncs it. The same rule applies below to the
						// external alarm, network, SNMP and factory screens.
						var errorLogTabstate = _tabselect.MomText == ERRORSCREEN.ToString();
						ErrorLogData.SyncData(refreshmodeauto&&!errorLogTabstate, refreshnow);
						SetFields(ErrorLogData.FieldList, ActTargetIP);
						ErrorLogData.FetchTable();
					}					
					SetFields(GenProps.FieldList, ActTargetIP);
					GenProps.SyncData(refreshmodeauto, refreshnow);
                    SetFields(CenterProp.FieldList, ActTargetIP);
                    CenterProp.SyncData(refreshmodeauto, refreshnow);
					CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());

					var extAlarmsTabstate = _tabselect.MomText == EXTALARMSCREEN.ToString();
					SetFields(ExtAlarms.FieldList, ActTargetIP);
					ExtAlarms.SyncData(refreshmodeauto&&!extAlarmsTabstate, refreshnow);
					ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());


                    SetFields(AutoMask.FieldList, ActTargetIP);
                    AutoMask.SyncData(refreshmodeauto, refreshnow);
                    AutoMask.RefreshAlarms(CenterAlarm.GetAlarmStateList());

					// Disabled modules are neither written nor synced. Each L module receives the
					// adaptive gain state of the H module of the same band.
					if (!LModule.ISModuleDisabled())
                    {
                        SetFields(LModule.FieldList, ActTargetIP);
						LModule.SyncData(refreshmodeauto, refreshnow);
						LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
						LModule.SetAdaptiveGain(HModule.GetAdapGainState());
                    }
                    if(!LModule2.ISModuleDisabled())
                    {
						SetFields(LModule2.FieldList, ActTargetIP);
						LModule2.SyncData(refreshmodeauto, refreshnow);
						LModule2.RefreshAlarms(CenterAlarm.GetAlarmStateList());
						LModule2.SetAdaptiveGain(HModule2.GetAdapGainState());
					}
					if (!HModule.ISModuleDisabled())
                    {
                        SetFields(HModule.FieldList, ActTargetIP);
						HModule.SyncData(refreshmodeauto, refreshnow);
                        HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
						HModule.SetAdaptiveGain(HModule.GetAdapGainState());
                    }
                    if (!HModule2.ISModuleDisabled())
                    {
                        SetFields(HModule2.FieldList, ActTargetIP);
                        HModule2.SyncData(refreshmodeauto, refreshnow);
                        HModule2.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                        HModule2.SetAdaptiveGain(HModule2.GetAdapGainState());
                    }
                    SetFields(NetworkSettings.FieldList, ActTargetIP);
					var networkTabstate = _tabselect.MomText ==  NETWORKSCREEN.ToString();
					NetworkSettings.SyncData(refreshmodeauto&&!networkTabstate, refreshnow);
					SetFields(SNMPSettings.FieldList, ActTargetIP);
					var snmpTabstate = _tabselect.MomText == SNMPSCREEN.ToString();
					SNMPSettings.SyncData(refreshmodeauto&&!snmpTabstate, refreshnow);
                    // The community table is synced and written only while the v2 options are
                    // visible, which is the same condition under which GetReadIDs reads group 16.
                    if ((byte)SNMPV2Options.ControlVisible == (byte)Visibility.Visible)
                    {//loads community table if snmp is set to v2							
						CommunitySettings.SyncData(refreshmodeauto, refreshnow);
						SetFields(CommunitySettings.FieldList, ActTargetIP);
					}
					// The factory tables are written and synced on every full pass, even outside
					// factory mode, when group 20 is not read.
					SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
					SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);
					SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
					SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);
					SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
					SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);
					SetFields(FactorySettings.UplinkMuteTable.FieldList, ActTargetIP);
					SetFields(FactorySettings.FieldList, ActTargetIP);						
					var factoryTabstate = _tabselect.MomText == FACTORYSCREEN.ToString();
					FactorySettings.SyncData(refreshmodeauto&&!factoryTabstate, refreshnow);
					FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
					FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);
					FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
					FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);
					FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
					FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);
					FactorySettings.UplinkMuteTable.SyncData(refreshmodeauto, refreshnow);
					DevCommands.SyncData(refreshmodeauto, refreshnow);
					// The alarm mask refreshes unless its screen is open; a forced refresh
					// overrides that. The auto-mask screen follows the same rule.
					CenterAlarm.RefreshAlarmMask(_tabselect.MomText != ALARMSCREEN.ToString() || refreshnow);
					
                    
                    AutoMask.RefreshAutoMask(_tabselect.MomText!= AUTOMASKSCREEN.ToString() || refreshnow);
                    
					// Only in factory mode: the FEAT refresh is skipped while the factory screen
					// is open, and auto compensation runs every pass.
					if (_factorymode)
					{
						if(_tabselect.MomText != FACTORYSCREEN.ToString())
						{
							FactorySettings.RefreshFEAT();
						}
                        FactorySettings.DoAutoCompensate(_actconnection.GetConnectionParameters());
					}
					
                    // Runs at most one queued config action per successful pass.
                    ConfigManager.ExecuteAction();

                    // On an SNMP version 5 connection, queued user actions run, and the known v3
                    // user names are pushed into all five SNMP settings rows.
                    if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
                    {
                        int snmpVersion = -1;
                        int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpVersion);
                        if (snmpVersion ==5)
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

                    // Only a full successful pass resets the counter, so GetCoreState recovers
                    // from ERROR here.
                    _failedcycles = 0;
					HandleDeviceCapabilities();
					if (_makeDocument)
					{
						CreateDocument();
						_makeDocument = false;
					}
					return true;
				}
				{//read failed
					// Reached only after a failed read, because the success branch always returns.
					_failedcycles++;
                }

			}
			return false;
		}

		/// <summary>
		/// Counts the fields that read successfully; a null list gives 0.
		/// </summary>
		private int ReadFields(List<SNMPCommandField> fieldstoread, IPAddress actip)
		{
			int returnValue = 0;
			if (fieldstoread != null)
			{
				foreach (SNMPCommandField item in fieldstoread)
				{
					if (item.ReadField(actip))
					{
						returnValue++;
					}
				}
			}
			return returnValue;
		}
		/// <summary>
		/// Counts the fields whose set succeeded and waits 100 ms after each one, so 5 successful
		/// writes add about half a second to the pass. A null list gives 0.
		/// </summary>
		private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
		{
			int returnValue = 0;
			if (fieldstoset != null)
			{
				foreach (SNMPCommandField item in fieldstoset)
				{
					if (item.SetField(actip))
					{
						returnValue++;
						System.Threading.Thread.Sleep(100);
					}
				}
			}
			return returnValue;
		}
		#endregion
		#region process document
		/// <summary>
		/// Screenshot of the given window, with the file name hint built from device type and
		/// serial.
		/// </summary>
		public void Capture_Click(Window act)
		{
			string originalstring = "";
			if (GenProps != null)
			{
				originalstring = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
			}

			HelperClass.CreateScreenShot(act, out _, originalstring);

		}
		/// <summary>
		/// Builds one document from screenshots of every screen the device supports, then deletes
		/// the image files. It runs on the worker thread, so UI work goes through
		/// Dispatcher.Invoke, which blocks until the UI thread runs it. It leaves the tab on the
		/// last captured screen and the display index at 2.
		/// </summary>
		private void CreateDocument()
		{
			var devicename = GenProps.DeviceType.FieldObject.MomText;
			int serialIn = 0;
			string SerialNumber = GenProps.SerialNumber.FieldObject.MomText; ;
			// A numeric serial is normalized, so "00123" becomes "123"; other text is kept as is.
			if (int.TryParse(GenProps.SerialNumber.FieldObject.MomText, out serialIn))
			{
				SerialNumber = serialIn.ToString();
			}

			string date = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
			var docName = $"{devicename}_SN{SerialNumber}_screenshots_{(_factorymode ? "factory" : "user")}_{date}";
			Window waitscreen = null;
			// The wait window copies the main window's size and position. If creating it fails,
			// the error is shown and the document is still built.
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{

					waitscreen = new Window();
					var myCont = new StackPanel();
					myCont.HorizontalAlignment = HorizontalAlignment.Center;
					myCont.VerticalAlignment = VerticalAlignment.Center;
					Label l = new Label();
					l.HorizontalAlignment = HorizontalAlignment.Center;
					l.VerticalAlignment = VerticalAlignment.Center;
					l.Content = "Please Wait!";
					l.FontSize = 50;
					myCont.Children.Add(l);
					var l2 = new Label();
					l2.HorizontalAlignment = HorizontalAlignment.Center;
					l2.VerticalAlignment = VerticalAlignment.Center;
					l2.Content = $"Document {docName} being created.";
					myCont.Children.Add(l2);

					waitscreen.Content = myCont;
					waitscreen.Height = Application.Current.MainWindow.Height;
					waitscreen.Width = Application.Current.MainWindow.Width;
					waitscreen.HorizontalAlignment = HorizontalAlignment.Center;
					waitscreen.VerticalAlignment = VerticalAlignment.Center;
					waitscreen.Left = Application.Current.MainWindow.Left;
					waitscreen.Top = Application.Current.MainWindow.Top;
					waitscreen.Show();
				}
				catch (Exception exe)
				{
					waitscreen = null;
					MessageBox.Show(exe.Message);
				}
			});

			var returnValue = new List<string>();
			// Six captures cover both bands at display indices 0, 1 and 2. Each step sleeps one
			// second so the UI can redraw before the capture.
			_bandTabSelect.MomText = 0.ToString();
			_tabselect.MomText = 0.ToString();
			ParseCommand(CommandCode.CHANGEDIPSLAY, 0.ToString());
			// Each capture runs on the UI thread, and its errors are swallowed, so a failed screen
			// is simply missing from the document.
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					Capture(returnValue);
				}
				catch { }
			});
			ParseCommand(CommandCode.CHANGEDIPSLAY, 1.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					Capture(returnValue);
				}
				catch { }
			});
			ParseCommand (CommandCode.CHANGEDIPSLAY, 2.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					Capture(returnValue);
				}
				catch { }
			});

			_bandTabSelect.MomText = 1.ToString();
			_tabselect.MomText = 0.ToString();
			ParseCommand(CommandCode.CHANGEDIPSLAY, 0.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					Capture(returnValue);
				}
				catch { }
			});
			ParseCommand(CommandCode.CHANGEDIPSLAY, 1.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					Capture(returnValue);
				}
				catch { }
			});
			ParseCommand(CommandCode.CHANGEDIPSLAY, 2.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					Capture(returnValue);
				}
				catch { }
			});
			// Optional screens are captured only when the matching capability bit is set, the same
			// bits HandleDeviceCapabilities uses to show them.
			if (DevCapabilities.IsFunctionAvailable(20))
			{
				_tabselect.MomText = POWERMANAGERSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						Capture(returnValue);
					}
					catch { }
				});
			}
			_tabselect.MomText = ALARMSCREEN.ToString();
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					Capture(returnValue);
				}
				catch { }
			});

			if (DevCapabilities.IsFunctionAvailable(3))
			{
				_tabselect.MomText = EXTALARMSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						Capture(returnValue);
					}
					catch { }
				});
			}
			if (DevCapabilities.IsFunctionAvailable(25))
			{
				_tabselect.MomText = AUTOMASKSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						Capture(returnValue);
					}
					catch { }
				});
			}
			if(DevCapabilities.IsFunctionAvailable(14))
            {
				_tabselect.MomText = ERRORSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						Capture(returnValue);
					}
					catch { }
				});
			}
			// Network, SNMP, user management, community and factory screens are captured only for
			// a standalone device. The last two also depend on the visibility computed in
			// HandleDeviceCapabilities.
			if (!_subDevice)
			{
				_tabselect.MomText = NETWORKSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						Capture(returnValue);
					}
					catch { }
				});
				_tabselect.MomText = SNMPSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						Capture(returnValue);
					}
					catch { }
				});
				if ((byte)SnmpUserManagerState.ControlVisible == (byte)Visibility.Visible)
				{
					_tabselect.MomText = USERMANAGEMENTSCREEN.ToString();
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
				}
				if ((byte)SNMPV2Options.ControlVisible == (byte)Visibility.Visible)
				{
					_tabselect.MomText = COMMUNITYSCREEN.ToString();
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
				}
				// Steps the factory screen through sub-tabs 0 to 6 with one capture each.
				if (_factorymode && !_subDevice)
				{
					_tabselect.MomText = FACTORYSCREEN.ToString();
					_factoryTabIndex.MomText = "0";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "1";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "2";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "3";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "4";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "5";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "6";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							Capture(returnValue);
						}
						catch { }
					});
				}
			}

			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					waitscreen?.Hide();
					waitscreen = null;
				}
				catch { }
			});
			// The document is written to the current working directory under docName, and only
			// afterwards are the screenshot files deleted.
			HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, returnValue);

			foreach(var item in returnValue)
            {
				System.IO.File.Delete(item);
            }
		}

		/// <summary>
		/// Captures the same sequence of screens as CreateDocument except the error log, and
		/// returns the image paths. It shows no wait window and leaves the files in place. It also
		/// leaves the tab and display index changed.
		/// </summary>
		public List<string> GetScreenShots()
        {
			var fileNames = new List<string>();

			_bandTabSelect.MomText = 0.ToString();
			_tabselect.MomText = 0.ToString();
			ParseCommand(CommandCode.CHANGEDIPSLAY, 0.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					CaptureScreenShot(fileNames);
				}
				catch { }
			});
			ParseCommand(CommandCode.CHANGEDIPSLAY, 1.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					CaptureScreenShot(fileNames);
				}
				catch { }
			});
			ParseCommand(CommandCode.CHANGEDIPSLAY, 2.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					CaptureScreenShot(fileNames);
				}
				catch { }
			});

			_bandTabSelect.MomText = 1.ToString();
			_tabselect.MomText = 0.ToString();
			ParseCommand(CommandCode.CHANGEDIPSLAY, 0.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					CaptureScreenShot(fileNames);
				}
				catch { }
			});
			ParseCommand(CommandCode.CHANGEDIPSLAY, 1.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					CaptureScreenShot(fileNames);
				}
				catch { }
			});
			ParseCommand(CommandCode.CHANGEDIPSLAY, 2.ToString());
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					CaptureScreenShot(fileNames);
				}
				catch { }
			});
			if (DevCapabilities.IsFunctionAvailable(20))
			{
				_tabselect.MomText = POWERMANAGERSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						CaptureScreenShot(fileNames);
					}
					catch { }
				});
			}
			_tabselect.MomText = ALARMSCREEN.ToString();
			System.Threading.Thread.Sleep(1000);
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					CaptureScreenShot(fileNames);
				}
				catch { }
			});

			if (DevCapabilities.IsFunctionAvailable(3))
			{
				_tabselect.MomText = EXTALARMSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						CaptureScreenShot(fileNames);
					}
					catch { }
				});
			}
			if (DevCapabilities.IsFunctionAvailable(25))
			{
				_tabselect.MomText = AUTOMASKSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						CaptureScreenShot(fileNames);
					}
					catch { }
				});
			}
			if (!_subDevice)
			{
				_tabselect.MomText = NETWORKSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						CaptureScreenShot(fileNames);
					}
					catch { }
				});
				_tabselect.MomText = SNMPSCREEN.ToString();
				System.Threading.Thread.Sleep(1000);
				Application.Current.Dispatcher.Invoke(() =>
				{
					try
					{
						CaptureScreenShot(fileNames);
					}
					catch { }
				});
				if ((byte)SnmpUserManagerState.ControlVisible == (byte)Visibility.Visible)
				{
					_tabselect.MomText = USERMANAGEMENTSCREEN.ToString();
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
				}
				if ((byte)SNMPV2Options.ControlVisible == (byte)Visibility.Visible)
				{
					_tabselect.MomText = COMMUNITYSCREEN.ToString();
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
				}
				if (_factorymode && !_subDevice)
				{
					_tabselect.MomText = FACTORYSCREEN.ToString();
					_factoryTabIndex.MomText = "0";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "1";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "2";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "3";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "4";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "5";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
					_factoryTabIndex.MomText = "6";
					System.Threading.Thread.Sleep(1000);
					Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							CaptureScreenShot(fileNames);
						}
						catch { }
					});
				}
			}
			
			return fileNames;
        }

		/// <summary>
		/// Opens the manual for the current device type on a thread-pool task. Any exception is
		/// returned as false with its message instead of being thrown.
		/// </summary>
		public async System.Threading.Tasks.Task<Tuple<bool,string>> ViewManualAsync()
        {
			var returnValue = Tuple.Create<bool, string>(false, string.Empty);
			try
			{
				returnValue = await System.Threading.Tasks.Task.Run(() => CommonHelpers.HelperClass.ViewManual(GenProps.DeviceType.FieldObject.MomText));
            }
			catch (Exception exe)
            {
				returnValue = Tuple.Create<bool, string>(false, exe.Message);
				return returnValue;
            }
			return returnValue;
        }

		/// <summary>
		/// Captures the application's main window and adds the file path to the given list. It must
		/// run on the UI thread, which is why callers wrap it in Dispatcher.Invoke.
		/// </summary>
		internal static void Capture(List<string> screens)
        {
            CommonHelpers.HelperClass.CreateScreenShot(Application.Current.MainWindow, out var outpath,"");
            screens.Add(outpath);
        }

		/// <summary>
		/// Does the same as Capture; GetScreenShots uses this one.
		/// </summary>
		internal static void CaptureScreenShot(List<string> screens)
        {
            CommonHelpers.HelperClass.CreateScreenShot(Application.Current.MainWindow, out var outpath,"");
            screens.Add(outpath);
        }
		#endregion

		#endregion
	}
}
