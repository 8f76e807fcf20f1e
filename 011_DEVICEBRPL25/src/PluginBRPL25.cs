using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;

namespace DEVICE_BRPL25
{
    /// <summary>
    /// Plugin entry for the BRPL25. It answers the SNMP detection probe, builds the CoreBRPL25 on
    /// start and reports the core's state and latched alarms to the host.
    /// </summary>
    public class PluginBRPL25 : IPlugin, IDisposable
    {
        private CoreBRPL25 _device;

        public PluginBRPL25()
        {
        }

        public CoreBRPL25 Device
        {
            get { return _device; }
        }

        public PluginState GetPluginState()
        {
            if (_device != null) return _device.GetCoreState();
            return PluginState.STOPPED;
        }

        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreBRPL25(connection.GetConnectionParameters(), connection);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The BRPL25 has no sub-modules, so the factory and the dispatcher are not used.
        /// </summary>
        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            return StartPlugin(connection, parameters);
        }

        public bool StopPlugin(params object[] parameters)
        {
            return (_device == null) ? true : _device.Stop();
        }

        public UserControl GetMainControl()
        {
            return new UserControls.MainScreen();
        }

        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            switch (actchannel)
            {
                case CommunicationChannels.SNMPV2:
                case CommunicationChannels.SNMPV3:
                    messages = new List<IDetectMessage>();
                    messages.Add(new DetectMessage(actchannel, channelparameters));
                    return true;

                default:
                    messages = null;
                    return false;
            }
        }

        /// <summary>
        /// 10 when a DetectMessage of this plugin found the device, else 0.
        /// </summary>
        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            foreach (var item in parameters)
            {
                if (item.GetType().Equals(typeof(DetectMessage)) && (item as DetectMessage).DevFound)
                {
                    return 10;
                }
            }

            return 0;
        }

        public void Dispose()
        {
            if (_device != null)
            {
                _device.Stop();
            }
        }

        /// <summary>
        /// False while any view of the device shows a latched alarm.
        /// </summary>
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = new Dictionary<ParameterState, bool>();
            int cntalarms = 0;
            if (_device != null)
            {
                cntalarms += _device.DeviceMainState.IsLatchAlarm;
                cntalarms += _device.PowerManagerState.IsLatchAlarm;
                cntalarms += _device.NetworkSettingsState.IsLatchAlarm;
                cntalarms += _device.SNMPSettingsState.IsLatchAlarm;
            }
            return cntalarms == 0;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>()
            {
                new SupportedDevice("BRPL25", new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 }),
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }
    }
}
