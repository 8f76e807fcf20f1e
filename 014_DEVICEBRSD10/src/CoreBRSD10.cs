using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.Views;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DEVICE_BRSD10
{
    /// <summary>
    /// The shortest core of a BRSD10 sub-device (trimmed from 013's CoreBRSC10): the eight blocks at
    /// one rf/slave index, one bulk read a cycle, then each block syncs from it. ErrorLogInfo asks
    /// for the error history, which the next cycle fetches. A master's sub-module is cycled by the
    /// master's ReadAndSyncData; started on its own, it cycles itself (StartWorker).
    /// </summary>
    public class CoreBRSD10
    {
        private IConnection _actconnection;
        private IPAddress _acttargetip;
        private PluginState _state = PluginState.INITIAL;
        private BackgroundWorker _deviceworker;
        private readonly AutoResetEvent _waitfor = new AutoResetEvent(true);

        public CoreBRSD10(Dictionary<string, string> connectionparameters, IConnection connection, int rfIndex = 1, int slaveIndex = 1)
        {
            // Slave 1 sits at table position 4 (as in 013's Core): every block gets the shifted index.
            slaveIndex += 3;
            _actconnection = connection;
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            IParam deviceparameters = new BRSD10Parameters();
            GenProps = new GeneralProperties(connectionparameters, deviceparameters, rfIndex, slaveIndex);
            CenterProp = new CenterProperties(connectionparameters, deviceparameters, rfIndex, slaveIndex);
            CenterAlarm = new CenterAlarms(connectionparameters, deviceparameters, rfIndex, slaveIndex);
            DevCapabilities = new DeviceCapabilities(connectionparameters, deviceparameters, rfIndex, slaveIndex);
            LModule = new LSawModuleData(connectionparameters, deviceparameters, rfIndex, slaveIndex);
            HModule = new HSawModuleData(connectionparameters, deviceparameters, rfIndex, slaveIndex);
            AmpParams = new AmplifierParameters(connectionparameters, deviceparameters, rfIndex, slaveIndex);
            ErrorHistory = new ErrorLog(ReadTables, connectionparameters, deviceparameters);
            ErrorLogInfo = new ErrorLogView(ErrorHistory, GenProps);
        }

        public GeneralProperties GenProps { get; }
        public CenterProperties CenterProp { get; }
        public CenterAlarms CenterAlarm { get; }
        public DeviceCapabilities DevCapabilities { get; }
        public LSawModuleData LModule { get; }
        public HSawModuleData HModule { get; }
        public AmplifierParameters AmpParams { get; }
        public ErrorLog ErrorHistory { get; }
        public ErrorLogView ErrorLogInfo { get; }

        public List<DevParamBlock> DeviceBlocks => new List<DevParamBlock>() { GenProps, CenterProp, CenterAlarm, DevCapabilities, LModule, HModule, AmpParams, ErrorHistory };

        public PluginState GetCoreState()
        {
            return _state;
        }

        public bool Stop()
        {
            StopWorker();
            _state = PluginState.STOPPED;
            return true;
        }

        /// <summary>
        /// Started on its own (PluginBRSD10.StartPlugin), the Core reads the device as 010's
        /// CoreBRNL13 does: a worker runs DeviceWork every 800 ms (the first at once) until Stop.
        /// </summary>
        public void StartWorker()
        {
            StopWorker();
            _state = PluginState.RUNNING;
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += (s, e) => { if (e.Error != null) _state = PluginState.ERROR; };
            _deviceworker.RunWorkerAsync();
        }

        private void StopWorker()
        {
            _deviceworker?.CancelAsync();
            _deviceworker = null;
        }

        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            while (true)
            {
                _waitfor.WaitOne(800);
                // A pass that was running when Stop came sets RUNNING again: the worker ends STOPPED.
                if (worker.CancellationPending)
                {
                    _state = PluginState.STOPPED;
                    return;
                }
                DeviceWork();
            }
        }

        private bool ReadTables(List<SNMPCommandField> fields)
        {
            return _actconnection.Read(fields.Select(x => x.SNMPObject).Cast<object>().ToList(), out List<object> readed, _acttargetip);
        }

        /// <summary>
        /// One bulk read of every block, then the blocks sync in 013's order: capabilities, alarms,
        /// identity, center values, the modules that are not disabled, the amplifier; the error
        /// history is fetched when asked for. One pass at a time, where the worker and a
        /// ReadAndSyncData both call it.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, IConnection connection = null)
        {
            _actconnection = connection == null ? _actconnection : connection;
            if (_actconnection == null)
                return false;
            var readfields = DeviceBlocks.SelectMany(x => x.GetSNMPFields()).ToList();
            if (!_actconnection.Read(readfields, out List<object> respfield, _acttargetip))
            {
                _state = PluginState.ERROR;
                return false;
            }
            DevCapabilities.SyncData(refreshmodeauto, refreshnow);
            CenterAlarm.SyncData(refreshmodeauto, refreshnow);
            GenProps.SyncData(refreshmodeauto, refreshnow);
            CenterProp.SyncData(refreshmodeauto, refreshnow);
            CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList());
            if (!LModule.ISModuleDisabled())
            {
                LModule.SyncData(refreshmodeauto, refreshnow);
                LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                LModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
            }
            if (!HModule.ISModuleDisabled())
            {
                HModule.SyncData(refreshmodeauto, refreshnow);
                HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList());
                HModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
            }
            AmpParams.SyncData(refreshmodeauto, refreshnow);
            AmpParams.RefreshAlarms(CenterAlarm.GetAlarmStateList(true));
            ErrorHistory.SyncData(refreshmodeauto, refreshnow);
            ErrorHistory.FetchTables();
            _state = PluginState.RUNNING;
            return true;
        }
    }
}
