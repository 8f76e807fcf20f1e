using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;

namespace DEVICE_BRTF22
{
    /// <summary>
    /// Plugin entry for the BRTF22: answers the detection probe, builds CoreBRTF22 on start and
    /// reports the core's state to the host.
    /// </summary>
    public class PluginBRTF22 : IPlugin, IDisposable
    {
        private CoreBRTF22 _device;

        public CoreBRTF22 Device
        {
            get { return _device; }
        }

        public PluginState GetPluginState()
        {
            if (_device != null) return _device.GetCoreState();
            return default(PluginState);
        }

        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreBRTF22(connection.GetConnectionParameters(), connection);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch = null, params object[] parameters)
        {
            return StartPlugin(connection, parameters);
        }

        public bool StopPlugin(params object[] parameters)
        {
            if (_device != null)
                return _device.Stop();
            return true;
        }

        /// <summary>
        /// The host makes this plug-in the screen's DataContext.
        /// </summary>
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

        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            foreach (var item in parameters)
            {
                if (item.GetType().Equals(typeof(DetectMessage)) && (item as DetectMessage).DevFound)
                    return 100;
            }
            return 0;
        }

        public void Dispose()
        {
            if (_device != null)
                _device.Stop();
        }

        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;
            return true;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>
            {
                new SupportedDevice("BRTF22", new List<CommunicationChannels> { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 })
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }
    }
}
