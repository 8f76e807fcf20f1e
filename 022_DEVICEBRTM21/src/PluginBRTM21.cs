using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;

namespace DEVICE_BRTM21
{
    /// <summary>
    /// Plugin entry for the BRTM21: answers the detection probe (score 10, as 020), builds CoreBRTM21 on start and
    /// reports the core's state to the host.
    /// </summary>
    public class PluginBRTM21 : IPlugin, IDisposable
    {
        private CoreBRTM21 _device;

        public CoreBRTM21 Device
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
                _device = new CoreBRTM21(connection.GetConnectionParameters(), connection);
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
        /// The part has no main screen: the plainest UserControl.
        /// </summary>
        public UserControl GetMainControl()
        {
            return new UserControl();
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
                    return 10;
            }
            return 0;
        }

        public void Dispose()
        {
            if (_device != null)
                _device.Stop();
        }

        /// <summary>
        /// Valid while the external-alarm block shows no value the user changed and has not yet
        /// seen on the device (as 020 sums its blocks' mismatches); true without a device.
        /// </summary>
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;
            return !(_device?.ExtAlarms.IsParameterMismatch() ?? false);
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>
            {
                new SupportedDevice("BRTM21", new List<CommunicationChannels> { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 })
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }
    }
}
