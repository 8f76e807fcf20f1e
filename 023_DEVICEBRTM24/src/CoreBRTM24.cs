using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using MelveTro;
using EllaNix;
using CommonHelpers;

namespace DEVICE_BRTM24
{
    /// <summary>
    /// Device core of the BRTM24/RTM14, written from the calls of PluginBRTM24 after CoreBRTM19
    /// (020): the identity and center alarm blocks, the state fields and the polling worker.
    /// Blocks are grouped by read ID as in CoreBRDF38 (006).
    /// </summary>
    public class CoreBRTM24
    {
        // read groups
        private const int GENERALPROPERTIES = 1;
        private const int CENTERALARMS = 3;

        private bool _refreshmodeauto;	// is it on automode?
        private bool _refreshnow;	// do a complete refesh
        private bool _masksloaded;	// has the alarm mask been loaded once?

        private BRTM24Parameters _deviceparameters;
        private List<Tuple<int, DevParamBlock>> _deviceblocks;

        private GeneralProperties _genprops;
        private CenterAlarms _centeralarm;

        private CommandField _displayvalueindex;
        private CommandField _ttime;
        private CommandField _devicemainstate;

        private IConnection _actconnection;
        private IPAddress _acttargetip;

        private BackgroundWorker _deviceworker;
        private AutoResetEvent _waitfor;
        private int _failedcycles = 0;
        private int _faillimit = 3;

        public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }
        public GeneralProperties GenProps { get { return _genprops; } }
        public CenterAlarms CenterAlarm { get { return _centeralarm; } }
        public CommandField DisplayValueIndex { get { return _displayvalueindex; } }
        public CommandField TTime { get { return _ttime; } }
        public CommandField DeviceMainState { get { return _devicemainstate; } }
        public IConnection ActConnection { get { return _actconnection; } }

        public CoreBRTM24(Dictionary<string, string> connectionparameters, IConnection actchannel)
        {
            _refreshmodeauto = true;
            _refreshnow = false;
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            // A missing "IP" key throws here; an unparsable one leaves the target null.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            _deviceparameters = new BRTM24Parameters();
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(GENERALPROPERTIES, _genprops));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(CENTERALARMS, _centeralarm));

            _displayvalueindex = new CommandField("", "", "", "", null, "---");
            _ttime = new CommandField("Cycle Time", "", "", "", null, "---");
            _devicemainstate = new CommandField("", "", "", "", null, "---");

            StartWorker();
        }

        /// <summary>
        /// The two results are ORed over every block, so one mismatching block clears either.
        /// </summary>
        public Dictionary<ParameterState, bool> ValidateParameters()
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

        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            switch (command)
            {
                case CommandCode.CHANGEDIPSLAY:
                    {
                        int dogindex = 0;
                        if (int.TryParse(commandvalue1, out dogindex))
                        {
                            foreach (var dev in _deviceblocks)
                            {
                                dev.Item2.ChangeDisplayIndex(dogindex);
                            }
                            DisplayValueIndex.SetMomValue(dogindex.ToString(), false, false, true);
                        }
                        return false;
                    }
                case CommandCode.CHANGEREFRESHMODE:
                    bool refreshauto = true;
                    bool.TryParse(commandvalue1, out refreshauto);
                    _refreshmodeauto = refreshauto;
                    return false;
                case CommandCode.REFRESHNOW:
                    _refreshnow = true;
                    return false;
                default:
                    return false;
            }
        }

        public PluginState GetCoreState()
        {
            if (_failedcycles > _faillimit)
                return PluginState.ERROR;
            else
                return PluginState.RUNNING;
        }

        public bool Stop()
        {
            if (_deviceworker != null)
                _deviceworker.CancelAsync();
            _deviceworker = null;
            _failedcycles = 0;
            return true;
        }

        private bool StartWorker()
        {
            Stop();
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();
            return false;
        }

        void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker that died on an exception reports ERROR from then on.
            if (e.Error != null)
                _failedcycles = _faillimit * 2;
        }

        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            while (!((sender as BackgroundWorker).CancellationPending))
            {
                _waitfor.WaitOne(800);

                bool dononautorefresh = false;
                if (_refreshnow)
                {
                    dononautorefresh = true;
                    _refreshnow = false;
                }

                Stopwatch sw = new Stopwatch();
                TTime.SetAlarmLevel(1);
                sw.Start();
                TTime.SetAlarmLevel(DeviceWork(_refreshmodeauto, dononautorefresh) ? 0 : 2);
                sw.Stop();
                TTime.SetMomValue(sw.ElapsedMilliseconds.ToString(), false, false, true);

                HandleBlockState();
            }
        }

        private void HandleBlockState()
        {
            DeviceMainState.IsAlarm = GenProps.IsBlockError() || CenterAlarm.IsBlockError() ? 1 : 0;
            DeviceMainState.IsLatchAlarm = GenProps.IsParameterMismatch() || CenterAlarm.IsParameterMismatch() ? 1 : 0;
        }

        private List<object> GetFieldList(List<int> actids)
        {
            List<object> returnValue = new List<object>();
            foreach (var a in actids)
            {
                foreach (var b in _deviceblocks.Where(x => x.Item1 == a))
                {
                    returnValue.AddRange(b.Item2.GetSNMPFields());
                }
            }
            return returnValue;
        }

        public bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            return DeviceWork(refreshmodeauto, refreshnow, null);
        }

        /// <summary>
        /// Reads the groups in readIDList (every group when null), syncs those blocks and writes
        /// back what was changed. Only consecutive failed reads count toward ERROR.
        /// </summary>
        public bool DeviceWork(bool refreshmodeauto, bool refreshnow, List<int> readIDList)
        {
            if (_actconnection != null)
            {
                List<int> ids = readIDList ?? _deviceblocks.Select(x => x.Item1).Distinct().ToList();
                List<object> devlist;
                if (_actconnection.Read(GetFieldList(ids), out devlist, new object[] { _acttargetip }))
                {
                    foreach (var block in _deviceblocks.Where(x => ids.Contains(x.Item1)))
                    {
                        block.Item2.SyncData(refreshmodeauto, refreshnow);
                        SetFields(block.Item2.FieldList, _acttargetip);
                    }
                    // The alarm screen is always shown, so the edited flags take the device's
                    // masks after the first good read of them and on a forced refresh, as on 020's
                    // alarm tab.
                    bool masksread = ids.Contains(CENTERALARMS);
                    CenterAlarm.RefreshAlarmMask(refreshnow || masksread && !_masksloaded);
                    _masksloaded |= masksread;
                    _failedcycles = 0;
                    return true;
                }
                _failedcycles++;
            }
            return false;
        }

        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            int ret = 0;
            if (fieldstoset != null)
            {
                foreach (var command in fieldstoset)
                {
                    if (command.SetField(actip))
                        ret++;
                }
            }
            return ret;
        }
    }
}
