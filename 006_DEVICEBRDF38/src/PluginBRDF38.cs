using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MelveTro;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using DEVICE_BRDF38.UserControls;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// Plugin for the BRDF38, standalone or as a slave sub-device of a BRMF38 at RF/slave index.
    /// </summary>
    public class PluginBRDF38 : IPlugin, ISubModule, IDisposable, IModuleCore
    {
        private readonly int _rfIndex;
        private readonly int _slaveIndex;
        private CoreBRDF38 _device;
        protected IParam _deviceParameters = new BRDFBaseParameters();

        public PluginBRDF38()
        {
            _rfIndex = 1;
            _slaveIndex = 1;
        }

        public PluginBRDF38(int rfIndex, int slaveIndex)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
        }

        public CoreBRDF38 Device { get { return _device; } }

        public Dictionary<ParameterState, bool> ModuleState => Device?.ValidateParameters();

        public PluginState GetPluginState()
        {
            return _device?.GetCoreState() ?? PluginState.INITIAL;
        }

        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreBRDF38(connection.GetConnectionParameters(), connection, _rfIndex, _slaveIndex, false, _deviceParameters);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            return StartPlugin(connection, parameters);
        }

        public bool StopPlugin(params object[] parameters)
        {
            return _device == null || _device.Stop();
        }

        public UserControl GetMainControl()
        {
            return new MainScreen();
        }

        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            switch (actchannel)
            {
                case CommunicationChannels.SNMPV2:
                case CommunicationChannels.SNMPV3:
                    {
                        messages = new List<IDetectMessage>();
                        messages.Add(new DetectMessage(actchannel, channelparameters));
                        return true;
                    }
                default:
                    messages = null;
                    return false;
            }
        }

        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            foreach (var par in parameters)
            {
                if (par.GetType().Equals(typeof(DetectMessage)))
                    if ((par as DetectMessage).DevFound)
                    {
                        _deviceParameters = (par as DetectMessage).GetDeviceParameters();
                        return 100;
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
            parameterStates = ModuleState;
            return parameterStates?.Values.All(x => x) ?? true;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>() {
                new SupportedDevice("BRDF38", new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 }),
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }

        /// <summary>
        /// As a sub-device the core is created on the first sync and polled by its master.
        /// </summary>
        public bool ReadAndSyncData(List<int> readIDList, IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_device == null)
                _device = new CoreBRDF38(actchannel.GetConnectionParameters(), actchannel, _rfIndex, _slaveIndex, true, _deviceParameters);

            return _device.DeviceWork(refreshmodeauto, refreshnow, actchannel, readIDList);
        }

        public bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            return ReadAndSyncData(null, actchannel, refreshmodeauto, refreshnow);
        }

        public int GetModuleIndex()
        {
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
            return new SubMainScreen();
        }

        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            return _device?.ParseCommand(command, commandvalue1, commandvalue2, commandParameters) ?? false;
        }

        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = _rfIndex;
            SlaveIndex = _slaveIndex;
            ampIndex = 0;
            return true;
        }

        public bool HasAnyError()
        {
            return _device?.CenterAlarm.GetAlarmStateList().Any(x => x) ?? false;
        }

        public List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            List<object> blockconfiglist = new List<object>();
            foreach (var block in _device.DeviceBlocks)
            {
                try
                {
                    blockconfiglist.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
                }
                catch (Exception)
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                        MessageBox.Show($"GetConfig Error! {block.Item2?.ToString()}");
                    return null;
                }
            }
            return blockconfiglist.Cast<ISNMP>().ToList();
        }

        /// <summary>
        /// A DeviceType naming a BRDF38 scores 100.
        /// </summary>
        public int GetCompatibility(Dictionary<string, string> parameters)
        {
            string deviceType;
            return parameters != null && parameters.TryGetValue("DeviceType", out deviceType) && deviceType.Contains("RDF38") ? 100 : 0;
        }

        public ISubModule CreateSubModule(Dictionary<string, string> pluginParameters)
        {
            int rfIndex = 1;
            int slaveIndex = 1;
            string value;
            if (pluginParameters != null && pluginParameters.TryGetValue("RFIndex", out value))
                Int32.TryParse(value, out rfIndex);
            if (pluginParameters != null && pluginParameters.TryGetValue("SlaveIndex", out value))
                Int32.TryParse(value, out slaveIndex);
            return new PluginBRDF38(rfIndex, slaveIndex);
        }

        public List<string> GetScreenShots()
        {
            return _device?.GetScreenShots();
        }
    }
}
