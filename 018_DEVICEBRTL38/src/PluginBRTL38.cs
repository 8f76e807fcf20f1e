using MelveTro;
using EllaNix;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DEVICE_BRTL38
{
    /// <summary>
    /// Plugin entry point of the BRTL38 (as PluginBRTL33, without translation): it answers the
    /// detection probe, builds CoreBRTL38 on start and reports the core's state to the host.
    /// </summary>
    public class PluginBRTL38 : IPlugin, IDisposable
    {
        private CoreBRTL38 _device;
        public CoreBRTL38 Device { get { return _device; } }

        public PluginBRTL38()
        {
        }

        public PluginState GetPluginState()
        {
            // With no core started, the state is reported as error.
            return _device?.GetCoreState() ?? PluginState.ERROR;
        }

        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Any running core is stopped before a new one replaces it.
            StopPlugin();
            try
            {
                _device = new CoreBRTL38(connection.GetConnectionParameters(), connection);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The BRTL38 has no sub-modules, so the factory and the dispatcher are not used.
        /// </summary>
        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            return StartPlugin(connection, parameters);
        }

        public bool StopPlugin(params object[] parameters)
        {
            // Nothing to stop counts as success.
            return _device?.Stop() ?? true;
        }

        /// <summary>
        /// The host sets this plug-in as the screen's DataContext.
        /// </summary>
        public UserControl GetMainControl()
        {
            return new UserControls.MainScreen();
        }

        /// <summary>
        /// For channels other than UDP, COM and TCP, messages stays null and false is returned.
        /// </summary>
        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            messages = null;
            switch (actchannel)
            {
                case CommunicationChannels.UDP:
                case CommunicationChannels.SERIAL:
                case CommunicationChannels.TCPIP:
                    messages = new List<IDetectMessage>();
                    messages.Add(new DetectMessage(actchannel, channelparameters));
                    break;
                default: break;
            }
            return messages != null;
        }

        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            foreach (var m in parameters)
            {
                if (m.GetType().Equals(typeof(DetectMessage)) && (m as DetectMessage).DevFound)
                {
                    return 100;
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
        /// False while any of the core's state groups shows a latched alarm.
        /// </summary>
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;
            int IsLatchAlarmCount = 0;

            if (Device != null)
            {
                IsLatchAlarmCount += Device.DeviceMainState.IsLatchAlarm + Device.ExternalState.IsLatchAlarm
                    + Device.NetworkSettingsState.IsLatchAlarm + Device.SNMPSettingsState.IsLatchAlarm;
            }

            return IsLatchAlarmCount == 0;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>()
            {
                new SupportedDevice("BRTL38", new List<CommunicationChannels>() {CommunicationChannels.UDP, CommunicationChannels.TCPIP,  CommunicationChannels.SERIAL}),
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }
    }
}
