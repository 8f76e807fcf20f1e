using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using DEVICE_BRNL13.ParameterBlocks;

namespace DEVICE_BRNL13
{
    /// <summary>
    /// Owns the parameter blocks of one BRNL13 connection and runs a background cycle that writes
    /// pending commands, reads the device and syncs the blocks (modelled on CoreBRPL38).
    /// </summary>
    public class CoreBRNL13
    {
        private bool _factorymode;
        private int _faillimit = 3;
        private int _failedcycles;

        private BRNL13Parameters _deviceparameters;
        private List<Tuple<int, DevParamBlock>> _deviceblocks;
        private DeviceCommands _devcommands;
        private SnmpCommunities _communitySettings;
        private DeviceNetworkSettings _networksettings;
        private DeviceSNMPSettings _snmpsettings;
        private GeneralProperties _genprops;
        private LSawModuleData _lmodule;
        private HSawModuleData _hmodule;
        private FactoryData _factorysettings;
        private PowerManager _powerman;
        private OtherSettings _othersettings;
        private DebugParameters _debugdata;
        private IConnection _actconnection;
        private IPAddress _acttargetip;
        private BackgroundWorker _deviceworker;
        private AutoResetEvent _waitfor;

        public CoreBRNL13(Dictionary<string, string> connectionparameters, IConnection actchannel)
        {
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _actconnection = actchannel;
            _waitfor = new AutoResetEvent(true);
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            _deviceparameters = new BRNL13Parameters();
            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _lmodule = new LSawModuleData(connectionparameters, _deviceparameters);
            _hmodule = new HSawModuleData(connectionparameters, _deviceparameters);
            _powerman = new PowerManager(connectionparameters, _deviceparameters);
            _networksettings = new DeviceNetworkSettings(connectionparameters, _deviceparameters);
            _snmpsettings = new DeviceSNMPSettings(connectionparameters, _deviceparameters);
            _devcommands = new DeviceCommands(connectionparameters, _deviceparameters);
            _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);
            _othersettings = new OtherSettings(connectionparameters, _deviceparameters);
            _debugdata = new DebugParameters(connectionparameters, _deviceparameters);
            // Group 2 is read only in factory mode (see GetReadIDs).
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, DebugData));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, LModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, HModule));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, PowerMan));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, NetworkSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, SNMPSettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, CommunitySettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, OtherSet));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, DevCommands));

            if (CheckFactoryMode(connectionparameters))
            {
                _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.UplinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownlinkForwardTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.UplinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownlinkALCTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.UplinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownlinkOverdTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.UplinkGainCompTable));
                _deviceblocks.Add(new Tuple<int, DevParamBlock>(2, FactorySettings.DownlinkGainCompTable));
            }
            Start(connectionparameters);
        }

        public List<Tuple<int, DevParamBlock>> DeviceBlocks => _deviceblocks;
        public DeviceCommands DevCommands => _devcommands;
        public SnmpCommunities CommunitySettings => _communitySettings;
        public DeviceNetworkSettings NetworkSettings => _networksettings;
        public DeviceSNMPSettings SNMPSettings => _snmpsettings;
        public GeneralProperties GenProps => _genprops;
        public LSawModuleData LModule => _lmodule;
        public HSawModuleData HModule => _hmodule;
        public FactoryData FactorySettings => _factorysettings;
        public PowerManager PowerMan => _powerman;
        public OtherSettings OtherSet => _othersettings;
        public DebugParameters DebugData => _debugdata;
        public IConnection ActConnection => _actconnection;
        private IPAddress ActTargetIP => _acttargetip;

        /// <summary>
        /// The factory user is "ixvefen", the factory keyword BRNL13Parameters takes.
        /// </summary>
        private bool CheckFactoryMode(Dictionary<string, string> connectionparameters)
        {
            _factorymode = connectionparameters != null && connectionparameters.ContainsKey("SNMPUSER") &&
                connectionparameters["SNMPUSER"] == "ixvefen";
            return _factorymode;
        }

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

        /// <summary>
        /// Worker method: every 800 ms one pass of DeviceWork on the worker thread.
        /// </summary>
        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            while (!(sender as BackgroundWorker).CancellationPending)
            {
                _waitfor.WaitOne(800);
                DeviceWork();
                _deviceparameters.SetValue("factory", "", "", _factorymode ? "ixvefen" : "");
            }
        }

        private List<object> GetFieldList(List<Tuple<int, DevParamBlock>> devfields, List<int> actids)
        {
            var returnvalue = new List<object>();
            if (devfields != null && actids != null)
            {
                foreach (var sa in actids)
                {
                    foreach (var x in devfields)
                    {
                        if (x.Item1 == sa)
                            returnvalue.AddRange(x.Item2.GetSNMPFields());
                    }
                }
            }
            return returnvalue;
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
        /// One pass: write the pending commands, read every block of the read groups, then sync
        /// each block and write what the user changed.
        /// </summary>
        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_actconnection != null)
            {
                SetFields(DevCommands.FieldList, ActTargetIP);
                List<object> fieldstoread;
                if (_actconnection.Read(GetFieldList(_deviceblocks, GetReadIDs()), out fieldstoread, ActTargetIP))
                {
                    foreach (var block in _deviceblocks)
                    {
                        if (block.Item2 == DevCommands)
                            continue;
                        if ((block.Item2 == LModule && LModule.ISModuleDisabled()) || (block.Item2 == HModule && HModule.ISModuleDisabled()))
                            continue;
                        block.Item2.SyncData(refreshmodeauto, refreshnow);
                        SetFields(block.Item2.FieldList, ActTargetIP);
                    }
                    DevCommands.SyncData(refreshmodeauto, refreshnow);
                    if (_factorymode)
                        FactorySettings.RefreshFEAT();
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

        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            var paramindex = 0;
            if (fieldstoset != null)
            {
                foreach (var field in fieldstoset)
                {
                    if (field.SetField(actip))
                        paramindex += 1;
                }
            }
            return paramindex;
        }
    }
}
