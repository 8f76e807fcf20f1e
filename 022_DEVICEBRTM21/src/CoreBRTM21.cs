using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using Lextm.SharpSnmpLib;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;

namespace DEVICE_BRTM21
{
    /// <summary>
    /// Core of the BRTM21: builds the external-alarm block and polls it every 800 ms on a worker:
    /// one read of the block's fields and the central alarm word (020's CenterAlarms OID), then
    /// SyncData, the alarm levels from alarm bits 0-3 and the write of what the user changed.
    /// </summary>
    public class CoreBRTM21
    {
        private int _faillimit = 3;
        private int _failedcycles;

        private BRTM21Parameters _deviceparameters;
        private ExternalAlarms _extalarms;
        private SNMPField _centeralarmmom;
        private IConnection _actconnection;
        private IPAddress _acttargetip;
        private BackgroundWorker _deviceworker;
        private AutoResetEvent _waitfor;

        public CoreBRTM21(Dictionary<string, string> connectionparameters, IConnection actchannel)
        {
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            _deviceparameters = new BRTM21Parameters();
            _extalarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _centeralarmmom = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.1.0", (byte)SnmpType.Integer32, SNMPConfig.GetConfig(connectionparameters), "CenterAlarms", -1, 2, 1500);

            Start(connectionparameters);
        }

        public ExternalAlarms ExtAlarms => _extalarms;
        public IConnection ActConnection => _actconnection;
        private IPAddress ActTargetIP => _acttargetip;

        public PluginState GetCoreState()
        {
            if (_failedcycles <= _faillimit)
                return PluginState.RUNNING;
            else
                return PluginState.ERROR;
        }

        public bool Start(Dictionary<string, string> startparameters)
        {
            return StartWorker();
        }

        public bool Stop()
        {
            return StopWorker();
        }

        private bool StartWorker()
        {
            StopWorker();
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();
            return false;
        }

        private void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                _failedcycles = _faillimit * 2;
        }

        private bool StopWorker()
        {
            if (_deviceworker != null)
                _deviceworker.CancelAsync();
            _deviceworker = null;
            _failedcycles = 0;
            return true;
        }

        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            while (!(sender as BackgroundWorker).CancellationPending)
            {
                _waitfor.WaitOne(800);
                DeviceWork();
            }
        }

        /// <summary>
        /// Entry i is bit i of the central alarm word; an unparsable word gives 32 false entries.
        /// </summary>
        private List<bool> GetAlarmStateList()
        {
            int almmaskint = 0;
            int.TryParse(_centeralarmmom.FieldValue?.ToString(), out almmaskint);
            List<bool> retb = new List<bool>();
            for (int i = 0; i < 32; i++)
            {
                retb.Add(HelperClass.BitFromInt32(almmaskint, i));
            }
            return retb;
        }

        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_actconnection != null)
            {
                List<object> fieldstoread = ExtAlarms.GetSNMPFields();
                fieldstoread.Add(_centeralarmmom);
                List<object> devlist;
                if (_actconnection.Read(fieldstoread, out devlist, ActTargetIP))
                {
                    ExtAlarms.SyncData(refreshmodeauto, refreshnow);
                    ExtAlarms.RefreshAlarms(GetAlarmStateList());
                    foreach (var field in ExtAlarms.FieldList)
                    {
                        field.SetField(ActTargetIP);
                    }
                    _failedcycles = 0;
                    return true;
                }
                else
                {
                    _failedcycles += 1;
                }
            }
            return false;
        }
    }
}
