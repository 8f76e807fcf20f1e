using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;

using EllaNix;

using CommonDeviceModules;
using CommonDeviceModules.SubModules;
using CommonHelpers;

using MelveTro;

using DEVICE_BRVF12.BRVF12.ParameterBlocks;
using DEVICE_BRVF12.ViewModels;

namespace DEVICE_BRVF12
{
	/// <summary>
	/// Core of one BRVF12-family device at one RF and slave address: it creates the parameter
	/// blocks, polls them (its own worker for a main device, the owner's DeviceWork calls for a sub
	/// device) and carries out the commands the screens and the host send.
	/// </summary>
	public class CoreBRVF12
	{
		#region private fields
		private const int ALARMSCREEN = 2;
		private const int EXTALARMSCREEN = 5;

		private int _rfIndex;
		private int _slaveIndex;
		private bool _subDevice;

		private bool _refreshmodeauto;
		private bool _refreshnow;

		private IParam _deviceparameters;

		private List<Tuple<int, DevParamBlock>> _deviceblocks;
		private GeneralProperties _genprops;
		private CenterProperties _centerprop;
		private CenterAlarms _centeralarm;
		private ExternalAlarms _extAlarms;
		private AmplifiersTable _amplifiers;
		private CommunicationStatistics _commStats;
		private AmplifiersViewModel _amplifiersvm;
		private Dictionary<int, ISubModule> _ampModules = new Dictionary<int, ISubModule>();
		private Func<Dictionary<string, string>, ISubModule> _getSubModule;

		private CommandField _displayvalueindex;
		private CommandField _tabselect;

		private System.ComponentModel.BackgroundWorker _deviceworker;
		private System.Threading.AutoResetEvent _waitfor;
		private int _failedcycles;
		private int _faillimit = 10;
		private IConnection _actconnection;
		private IPAddress _acttargetip;

		private CommandField _ttime;

		private CommandField _devicemainstate;
		private CommandField _powermanagerstate;
		private CommandField _networksettingsstate;
		private CommandField _snmpsettingsstate;
		#endregion

		#region public properties
		public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }
		public GeneralProperties GenProps { get { return _genprops; } }
		public CenterProperties CenterProp { get { return _centerprop; } }
		public CenterAlarms CenterAlarm { get { return _centeralarm; } }
		public ExternalAlarms ExtAlarms { get { return _extAlarms; } }
		public AmplifiersTable Amplifiers { get { return _amplifiers; } }
		public CommunicationStatistics CommStats { get { return _commStats; } }
		public AmplifiersViewModel AmplifiersVM { get { return _amplifiersvm; } }
		public CommandField DisplayValueIndex { get { return _displayvalueindex; } }
		public CommandField TabSelect { get { return _tabselect; } }
		public IConnection ActConnection { get { return _actconnection; } }
		private IPAddress ActTargetIP { get { return _acttargetip; } }
		public CommandField TTime { get { return _ttime; } }
		public CommandField DeviceMainState { get { return _devicemainstate; } }
		public CommandField PowerManagerState { get { return _powermanagerstate; } }
		public CommandField NetworkSettingsState { get { return _networksettingsstate; } }
		public CommandField SNMPSettingsState { get { return _snmpsettingsstate; } }
		#endregion

		#region constructor
		public CoreBRVF12(Dictionary<string, string> connectionparameters, IConnection actchannel, int rfIndex = 1, int slaveIndex = 1, bool isSubDevice = false, IParam deviceParameters = null, Func<Dictionary<string, string>, ISubModule> getSubModule = null)
		{
			// The slave index is shifted by 3, as the OID templates carry slave 4 for the first
			// slave position.
			slaveIndex += 3;
			_refreshmodeauto = true;
			_refreshnow = false;
			_subDevice = isSubDevice;
			_rfIndex = rfIndex;
			_slaveIndex = slaveIndex;
			_deviceblocks = new List<Tuple<int, DevParamBlock>>();
			_actconnection = actchannel;
			_getSubModule = getSubModule;
			_waitfor = new System.Threading.AutoResetEvent(true);
			IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
			_deviceparameters = deviceParameters ?? new BRVFBaseParameters();
			// The hardware version the plug-in detected decides the model's features.
			if (connectionparameters.ContainsKey("HWVERSION"))
			{
				_deviceparameters.SetValue("HWVERSION", "", "", connectionparameters["HWVERSION"]);
			}

			// 006's identity and statistics blocks, read in BRVF12's subtree (as its other blocks are).
			_genprops = new GeneralProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex, "1.3.6.1.4.1.38142.5.1.1.2.15.4");
			_centerprop = new CenterProperties(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			if ((_deviceparameters as BRVFBaseParameters)?.IsFeatureSupported(BRVFBaseParameters.FEAT_SECONDARY_DRYCONTACT) == true)
			{
				_centeralarm = new CenterAlarmsSecondDryContact(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			}
			else
			{
				_centeralarm = new CenterAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			}
			_extAlarms = new ExternalAlarms(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_amplifiers = new AmplifiersTable(connectionparameters, _deviceparameters, rfIndex, slaveIndex);
			_commStats = new CommunicationStatistics(connectionparameters, _deviceparameters, rfIndex, slaveIndex, "1.3.6.1.4.1.38142.5.1.1.2.15.4");

			// Item1 is the read group: GetReadIDs picks the groups, GetFieldList reads their blocks.
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(2, CenterProp));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(3, CenterAlarm));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(2, ExtAlarms));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(10, Amplifiers));
			_deviceblocks.Add(new Tuple<int, DevParamBlock>(100, CommStats));

			_ttime = new CommandField("Cycle Time", "", "", "", null, "---", Visibility.Visible);
			_tabselect = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_displayvalueindex = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_devicemainstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_powermanagerstate = new CommandField("", "", "", "", null, "---", Visibility.Collapsed);
			_networksettingsstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);
			_snmpsettingsstate = new CommandField("", "", "", "", null, "---", Visibility.Visible);

			// The amplifier slots get their modules from the host's getSubModule; the amplifier
			// table's install-state changes enable and disable them, and give a slot that has no
			// module yet another try.
			SNMPConfig ampconfig = SNMPConfig.GetConfig(connectionparameters);
			_amplifiersvm = new AmplifiersViewModel(ampIndex => GetAmp(ampconfig, ampIndex));
			_amplifiers.OnStatusChanged += (sender, e) =>
			{
				if (!_ampModules.ContainsKey(e.AmpIndex))
				{
					_amplifiersvm.RefreshModule(e.AmpIndex, GetAmp(ampconfig, e.AmpIndex));
				}
				_amplifiersvm.RefreshStatus(e.AmpIndex, e.ActualState);
			};

			// A sub device never starts its own worker: its owner calls DeviceWork.
			if (!_subDevice)
			{
				StartWorker();
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// One mismatching block clears INI_OK or SET_OK.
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
		/// An amplifier the model carries (1 to MaxAmpNumber) that is not installed and connected
		/// counts as an error.
		/// </summary>
		public bool HasAnyAmpError()
		{
			int maxAmp = (_deviceparameters as BRVFBaseParameters)?.MaxAmpNumber ?? 0;
			for (int ampIndex = 1; ampIndex <= maxAmp; ampIndex++)
			{
				if (Amplifiers.CheckModuleState(ampIndex) != ModuleInstallState.Ok)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Tab and display commands act at once; a refresh is taken by the next worker cycle.
		/// </summary>
		public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
		{
			switch (command)
			{
				case CommandCode.CHANGETAB:
					{
						_tabselect.MomText = commandvalue1;
						return true;
					}
				case CommandCode.CHANGEDIPSLAY:
					{
						int newindex = 0;
						if (int.TryParse(commandvalue1, out newindex))
						{
							foreach (var item in _deviceblocks)
							{
								item.Item2.ChangeDisplayIndex(newindex);
							}
							DisplayValueIndex.SetMomValue(newindex.ToString(), false, false, true);
						}
						return false;
					}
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
		/// More than ten consecutive failed cycles, or a worker that ended with an exception, give
		/// ERROR.
		/// </summary>
		public PluginState GetCoreState()
		{
			if (_failedcycles > _faillimit)
			{
				return PluginState.ERROR;
			}
			return PluginState.RUNNING;
		}

		public bool Stop()
		{
			return StopWorker();
		}

		internal bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, IConnection connection = null, List<int> readIDList = null)
		{
			_actconnection = connection == null ? _actconnection : connection;
			if (_actconnection != null)
			{
				List<object> valueslist;
				List<int> ids = readIDList ?? GetReadIDs();
				List<object> devicefieldlist = GetFieldList(_deviceblocks, ids);

				if (_actconnection.Read(devicefieldlist, out valueslist, ActTargetIP))
				{
					// With explicit IDs only those groups are synced.
					if (readIDList != null)
					{
						foreach (var reqId in readIDList)
						{
							_deviceblocks.Where(x => x.Item1 == reqId).ToList().ForEach(y => { y.Item2.SyncData(refreshmodeauto, refreshnow); });
						}
						return true;
					}

					// CenterAlarm is synced first: the other blocks consume GetAlarmStateList.
					SetFields(CenterAlarm.FieldList, ActTargetIP);
					CenterAlarm.SyncData(refreshmodeauto, refreshnow);
					SetFields(GenProps.FieldList, ActTargetIP);
					GenProps.SyncData(refreshmodeauto, refreshnow);
					SetFields(CenterProp.FieldList, ActTargetIP);
					CenterProp.SyncData(refreshmodeauto, refreshnow);
					CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());

					var extAlarmsTabstate = _tabselect.MomText == EXTALARMSCREEN.ToString();
					SetFields(ExtAlarms.FieldList, ActTargetIP);
					ExtAlarms.SyncData(refreshmodeauto && !extAlarmsTabstate, refreshnow);
					ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList());

					Amplifiers.SyncData(refreshmodeauto, refreshnow);
					foreach (ISubModule amp in _ampModules.Values)
					{
						amp.ReadAndSyncData(_actconnection, refreshmodeauto, refreshnow);
					}
					if (_subDevice)
					{
						CommStats.SyncData(refreshmodeauto, refreshnow);
					}
					// The alarm mask refreshes on every cycle except while the alarm tab is
					// selected; an explicit refresh overrides that.
					CenterAlarm.RefreshAlarmMask(_tabselect.MomText != ALARMSCREEN.ToString() || refreshnow);

					_failedcycles = 0;
					return true;
				}
				_failedcycles++;
			}
			return false;
		}
		#endregion

		#region worker
		private bool StartWorker()
		{
			StopWorker();
			_deviceworker = new System.ComponentModel.BackgroundWorker();
			_deviceworker.WorkerSupportsCancellation = true;
			_deviceworker.DoWork += DeviceCycle;
			_deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
			_deviceworker.RunWorkerAsync();
			return false;
		}

		private void _deviceworker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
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
			_failedcycles = 0;
			return true;
		}

		private void DeviceCycle(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			while (!(sender as System.ComponentModel.BackgroundWorker).CancellationPending)
			{
				_waitfor.WaitOne(800);
				var actrefreshnow = false;
				var refreshmodeauto = _refreshmodeauto;
				if (_refreshnow)
				{
					actrefreshnow = true;
					_refreshnow = false;
				}

				var ttime = new System.Diagnostics.Stopwatch();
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
			}
		}

		/// <summary>
		/// IsAlarm follows block errors, IsLatchAlarm mismatches between read and set values.
		/// </summary>
		private void HandleBlockState()
		{
			bool bstate = CenterProp.IsBlockError() || GenProps.IsBlockError();
			bool mstate = CenterProp.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet) || GenProps.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
			DeviceMainState.IsAlarm = bstate ? 1 : 0;
			DeviceMainState.IsLatchAlarm = mstate ? 1 : 0;
		}
		#endregion

		#region help process
		/// <summary>
		/// Groups 1, 2, 3 and 10 always; the communication statistics (100) only for a sub device.
		/// </summary>
		private List<int> GetReadIDs()
		{
			List<int> idlist = new List<int>();
			idlist.Add(1);//general properties
			idlist.Add(2);//center, external alarms
			idlist.Add(3);//centeralarms
			idlist.Add(10);//amplifiers
			if (_subDevice)
			{
				idlist.Add(100);
			}
			return idlist;
		}

		/// <summary>
		/// The amplifier at ampIndex, as the masters build their slots: its type is read from the
		/// amplifier's own branch (amp N at N + 5, beside the connection state AmplifiersTable reads),
		/// the host's getSubModule picks the module for that type and CreateSubModule builds it at
		/// this RF, slave and amp index, with this device's own second dry contact
		/// (FEAT_SECONDARY_DRYCONTACT) as the amplifier's SECOND_DRYMASK_SUPPORT. The module is kept
		/// for the work cycle, and its first read builds its Core (and loads its alarm masks) before
		/// the slot asks for its control; the slot shows the alarm screen only, so the module is then
		/// told that this is its tab. No type, or no module for it, gives null.
		/// </summary>
		private ISubModule GetAmp(SNMPConfig config, int ampIndex)
		{
			object reply;
			SNMPChannel.SNMPField typefield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.11.0", "1.3.6.1.4.1.38142.5.1.1.2.15.4", _rfIndex, _slaveIndex, ampIndex + 5), (byte)4, config, "Amp Type");
			if (!typefield.TryGetValue(ActTargetIP, out reply) || reply.ToString() == string.Empty)
			{
				return null;
			}
			Dictionary<string, string> settings = new Dictionary<string, string>();
			settings.Add("DeviceType", reply.ToString());
			ISubModule submodule = _getSubModule?.Invoke(settings);
			settings.Add("RFIndex", _rfIndex.ToString());
			settings.Add("SlaveIndex", _slaveIndex.ToString());
			settings.Add("AmpIndex", ampIndex.ToString());
			settings.Add("SECOND_DRYMASK_SUPPORT", _deviceparameters.IsFeatureSupported(BRVFBaseParameters.FEAT_SECONDARY_DRYCONTACT).ToString());
			ISubModule amp = submodule?.CreateSubModule(settings);
			if (amp != null)
			{
				amp.ReadAndSyncData(_actconnection);
				// "1" is CoreAmplifier's ALARMSCREEN: its masks then refresh on Refresh only.
				(amp as IModuleCore)?.ParseCommand(CommandCode.CHANGETAB, "1");
				_ampModules[ampIndex] = amp;
			}
			return amp;
		}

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
	}
}
