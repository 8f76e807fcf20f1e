using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Threading;
using MelveTro;
using EllaNix;

namespace DEVICE_BRTF22
{
    /// <summary>
    /// Owns the parameter blocks of one BRTF22 connection and runs a background cycle that reads
    /// the device, syncs the blocks and writes what the user changed (modelled on CoreBRPL38).
    /// </summary>
    public class CoreBRTF22
    {
        private bool _factorymode;
        private int _faillimit = 3;
        private int _failedcycles;

        private List<Tuple<int, DevParamBlock>> _deviceblocks;
        private BRTF22Parameters _deviceparameters;
        private DevConfigDisplay _configinfo;
        private DeviceConfigData _configmanager;
        private GeneralProperties _genprops;
        private CenterProperties _centerprops;
        private CenterAlarms _centeralarms;
        private ExternalAlarms _extalarms;
        private LSawModuleData _lmodule;
        private HSawModuleData _hmodule;
        private PowerManager _powerman;
        private FactoryData _factorysettings;
        private IConnection _actconnection;
        private IPAddress _acttargetip;
        private BackgroundWorker _deviceworker;
        private AutoResetEvent _waitfor;

        public CoreBRTF22(Dictionary<string, string> connectionparameters, IConnection actchannel)
        {
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            _deviceparameters = new BRTF22Parameters();
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _centerprops = new CenterProperties(connectionparameters, _deviceparameters);
            _centeralarms = new CenterAlarms(connectionparameters, _deviceparameters);
            _extalarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _lmodule = new LSawModuleData(connectionparameters, _deviceparameters);
            _hmodule = new HSawModuleData(connectionparameters, _deviceparameters);
            _powerman = new PowerManager(connectionparameters, _deviceparameters);
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CenterProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CenterAlarmsData));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, ExtAlarms));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, LModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, HModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, PowerMan));

            // Group 2 is read only in factory mode (see GetReadIDs).
            if (CheckFactoryMode(connectionparameters))
            {
                _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings));
            }
            _configinfo = new DevConfigDisplay();
            _configmanager = new DeviceConfigData(_configinfo.InfoChanged, GetConfigList);

            StartWorker();
        }

        public List<Tuple<int, DevParamBlock>> DeviceBlocks => _deviceblocks;
        public DevConfigDisplay ConfigInfo => _configinfo;
        public DeviceConfigData ConfigManager => _configmanager;
        public GeneralProperties GenProps => _genprops;
        public CenterProperties CenterProps => _centerprops;
        public CenterAlarms CenterAlarmsData => _centeralarms;
        public ExternalAlarms ExtAlarms => _extalarms;
        public LSawModuleData LModule => _lmodule;
        public HSawModuleData HModule => _hmodule;
        public PowerManager PowerMan => _powerman;
        public FactoryData FactorySettings => _factorysettings;
        public IConnection ActConnection => _actconnection;

        /// <summary>
        /// The factory user is "bhe" (as CoreBRPL38).
        /// </summary>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            _factorymode = connectionparameters != null && connectionparameters.ContainsKey("SNMPUSER") &&
                connectionparameters["SNMPUSER"] == "bhe";
            return _factorymode;
        }

        /// <summary>
        /// The commands UC_DevConfigManager sends: the config actions are queued and run by the
        /// worker after its next read.
        /// </summary>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "")
        {
            switch (command)
            {
                case CommandCode.SAVEACTCONFIG:
                    return _configmanager.SaveFile(string.Format("{0}_{1}", GenProps.DeviceType.FieldObject.MomText,
                        GenProps.SerialNumber.FieldObject.MomText), "", commandvalue1, commandvalue2);
                case CommandCode.LOADCONFIG:
                    _configmanager.Addaction(DeviceConfigData.ActionID.LOADCONFIGFROMFILE);
                    return false;
                case CommandCode.APPLYCONFIG:
                    _configmanager.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, _configmanager.UserParameters, ActConnection);
                    return false;
            }
            return false;
        }

        public PluginState GetCoreState()
        {
            if (_failedcycles <= _faillimit)
                return PluginState.RUNNING;
            else
                return PluginState.ERROR;
        }

        public bool Stop()
        {
            if (_deviceworker != null)
                _deviceworker.CancelAsync();
            _deviceworker = null;
            _failedcycles = 0;
            return true;
        }

        private void StartWorker()
        {
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += (sender, e) => { if (e.Error != null) _failedcycles = _faillimit * 2; };
            _deviceworker.RunWorkerAsync();
        }

        /// <summary>
        /// Worker method: every 800 ms one pass of DeviceWork on the worker thread.
        /// </summary>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            while (!(sender as BackgroundWorker).CancellationPending)
            {
                _waitfor.WaitOne(800);
                DeviceWork();
            }
        }

        private List<object> GetFieldList(List<int> actids)
        {
            var returnvalue = new List<object>();
            foreach (var sa in actids)
            {
                foreach (var x in _deviceblocks)
                {
                    if (x.Item1 == sa)
                        returnvalue.AddRange(x.Item2.GetSNMPFields());
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Used by DeviceConfigData as its config source; null when a block fails.
        /// </summary>
        private List<object> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            var cl = new List<object>();
            foreach (var block in _deviceblocks)
            {
                try
                {
                    cl.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
                }
                catch (Exception)
                {
                    Debug.WriteLine(string.Format("GetConfig Error! {0}", block.Item2?.ToString()));
                    return null;
                }
            }
            return cl;
        }

        private List<int> GetReadIDs()
        {
            var readids = new List<int>();
            readids.Add(1);
            if (_factorymode)
                readids.Add(2);
            return readids;
        }

        /// <summary>
        /// One pass: read every block of the read groups, sync each block and write what the user
        /// changed, hand the alarm bits to the blocks that show them; queued config actions run last.
        /// </summary>
        private bool DeviceWork()
        {
            List<object> fieldstoread;
            if (_actconnection != null && _actconnection.Read(GetFieldList(GetReadIDs()), out fieldstoread, _acttargetip))
            {
                foreach (var block in _deviceblocks)
                {
                    if ((block.Item2 == LModule && LModule.ISModuleDisabled()) || (block.Item2 == HModule && HModule.ISModuleDisabled()))
                        continue;
                    block.Item2.SyncData();
                    foreach (var field in block.Item2.FieldList)
                        field.SetField(_acttargetip);
                }
                var alarms = CenterAlarmsData.GetAlarmStateList();
                CenterProps.RefreshAlarms(alarms);
                ExtAlarms.RefreshAlarms(alarms);
                LModule.RefreshAlarms(alarms);
                HModule.RefreshAlarms(alarms);
                if (_factorymode)
                    FactorySettings.RefreshFEAT();

                ConfigManager.ExecuteAction();
                _failedcycles = 0;
                return true;
            }
            _failedcycles += 1;
            return false;
        }
    }
}
