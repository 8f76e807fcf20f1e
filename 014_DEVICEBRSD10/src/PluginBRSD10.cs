using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRSD10
{
    public class PluginBRSD10 : IPlugin, ISubModule
    {
        private int _rfIndex = 1;
        private int _slaveIndex = 1;

        private CoreBRSD10 _device = null;

        public PluginBRSD10() { }

        public PluginBRSD10(int rfIndex, int slaveIndex)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
        }

        public CoreBRSD10 Device => _device;
        #region Plugin Interface
        public PluginState GetPluginState()
        {
            return _device?.GetCoreState() ?? PluginState.INITIAL;
        }
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Stops any running core before a new one replaces it. If construction then throws,
            // _device still refers to the old, stopped instance.
            StopPlugin();
            try
            {
                _device = new CoreBRSD10(connection.GetConnectionParameters(), connection, _rfIndex, _slaveIndex);
                _device.StartWorker();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool StopPlugin(params object[] parameters)
        {
            return _device?.Stop() ?? true;
        }
        public UserControl GetMainControl()
        {
            return new UserControl();
        }
        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            if (actchannel == CommunicationChannels.SNMPV2 || actchannel == CommunicationChannels.SNMPV3)
            {
                messages = new List<IDetectMessage>();
                messages.Add(new DetectMessage(actchannel, channelparameters));
                return true;
            }
            else
            {
                // Only SNMP v2 and v3 (DetectMessage reads over SNMP) can detect this unit, and other channels get no messages.
                messages = null;
                return false;
            }
        }
        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            foreach (IDetectMessage actmessage in parameters)
            {
                // Matches the exact DetectMessage type only, not subclasses. An empty list gives
                // 0.
                if (actmessage.GetType().Equals(typeof(DetectMessage)) && (actmessage as DetectMessage).DevFound)
                {
                    return 10;
                }
            }
            return 0;
        }
        public void Dispose()
        {
            _device?.Stop();
        }
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            // The out dictionary is always null, so callers rely on the return value.
            parameterStates = null;
            int latchedalarm = 0;
            return (latchedalarm == 0);
        }
        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>() { new SupportedDevice("BRSD10", new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 }) };
        }
        #endregion
        #region Submodule

        public Dictionary<ParameterState, bool> ModuleState => null;

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }
        public bool ReadAndSyncData(List<int> readIDList, IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            // readIDList is ignored, so every call syncs the same data.
            return this.ReadAndSyncData(actchannel, refreshmodeauto, refreshnow);
        }
        public bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            // Creates the core on first sync if StartPlugin was never called (a master's
            // sub-module): it has no worker, each call is its cycle.
            if(_device == null)
                _device = new CoreBRSD10(actchannel.GetConnectionParameters(), actchannel, _rfIndex, _slaveIndex);
            return _device?.DeviceWork(refreshmodeauto, refreshnow, actchannel) ?? false;
        }
        public int GetModuleIndex()
        {
            // Packs both indices into one number, e.g. rfIndex 2 and slaveIndex 3 give 23, and the
            // defaults give 11. Values stay distinct only while slaveIndex is between 0 and 9.
            return _rfIndex * 10 + _slaveIndex;
        }
        public string GetModuleType()
        {
            return _device == null ? string.Empty : _device.GenProps.DeviceType.FieldObject.MomText;
        }
        public string GetModuleSerial()
        {
            return _device == null ? string.Empty : _device.GenProps.SerialNumber.FieldObject.MomText;
        }
        public string GetModuleIden()
        {
            return _device == null ? string.Empty : _device.GenProps.Iden.FieldObject.MomText;
        }
        public UserControl GetSubControl()
        {
            return new UserControl();
        }
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            return false;
        }
        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = _rfIndex;
            SlaveIndex = _slaveIndex;
            // This module has no amplifier level, so its address is always valid with ampIndex 0.
            ampIndex = 0;
            return true;
        }
        public bool HasAnyError()
        {
            // Any set alarm flag counts. Without a core this reports no error.
            return _device?.CenterAlarm.GetAlarmStateList().Any(x => x) ?? false;
        }

        public List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            // Needs a core from StartPlugin or ReadAndSyncData first, because _device is
            // dereferenced without a check.
            var devicelist = _device.DeviceBlocks;
            List <object> result = new List<object>();
            if (devicelist != null)
            {
                foreach (var pair in devicelist)
                {
                    if (pair != null)
                    {
                        // One failing block discards everything gathered so far and makes the
                        // method return null.
                        try { result.AddRange((pair.GetFieldConfig(bheuser, onlyconfig)));}
                        catch (Exception)
                        {
                            // The message box appears only under a debugger, so normal runs fail
                            // silently.
                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Windows.MessageBox.Show(String.Format("GetConfig Error! {0}", pair?.ToString()));
                            return null;
                        }
                    }
                }
            }
            // Cast throws if any field config object is not an ISNMP.
            return result.Cast<ISNMP>().ToList();
        }

        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreBRSD10(connection.GetConnectionParameters(), connection, _rfIndex, _slaveIndex);
                _device.StartWorker();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int GetCompatibility(Dictionary<string, string> parameters)
        {
            string deviceType;
            return parameters != null && parameters.TryGetValue("DeviceType", out deviceType) && deviceType.Contains("SD10") ? 100 : 0;
        }

        public ISubModule CreateSubModule(Dictionary<string, string> pluginParameters)
        {
            // The master's address of the module (unshifted, as the Core shifts the slave); a missing one is 1.
            string rf = null, slave = null;
            pluginParameters?.TryGetValue("RFIndex", out rf);
            pluginParameters?.TryGetValue("SlaveIndex", out slave);
            return new PluginBRSD10(int.TryParse(rf, out int rfIndex) ? rfIndex : 1, int.TryParse(slave, out int slaveIndex) ? slaveIndex : 1);
        }

        public List<string> GetScreenShots()
        {
            return null;
        }
        #endregion
    }
}
