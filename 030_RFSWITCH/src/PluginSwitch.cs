using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;

namespace RF_SWITCH
{
    /// <summary>
    /// Plug-in of the RF switch (modelled on PluginOpticalSlave): detected by its DetectMessage on the
    /// SNMP channels, or started by name.
    /// </summary>
    public class PluginSwitch : IPlugin
    {
        private CoreSwitchDevice _device;

        public CoreSwitchDevice Device { get { return _device; } }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>();
        }

        /// <summary>
        /// Type and serial as the core last read them; false while no device exists.
        /// </summary>
        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            if (_device == null)
                return false;
            uniqueIDs = new Dictionary<string, string>();
            uniqueIDs.Add(DeviceIDs.DeviceType, _device.GenProps.DeviceType.FieldObject.MomText);
            uniqueIDs.Add(DeviceIDs.DeviceSerial, _device.GenProps.SerialNumber.FieldObject.MomText);
            return true;
        }

        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            foreach (IDetectMessage message in parameters)
            {
                if (message.GetType().Equals(typeof(DetectMessage)) && (message as DetectMessage).DevFound)
                    return 100;
            }
            return 0;
        }

        /// <summary>
        /// The core starts its own worker (it is not a sub-device here).
        /// </summary>
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreSwitchDevice(connection.GetConnectionParameters(), connection, null);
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
            return _device == null || _device.Stop();
        }

        public PluginState GetPluginState()
        {
            return _device?.GetCoreState() ?? PluginState.INITIAL;
        }

        public UserControl GetMainControl()
        {
            return new RF_SWITCH_UserControl();
        }

        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            switch (actchannel)
            {
                case CommunicationChannels.SNMPV2:
                case CommunicationChannels.SNMPV3:
                    messages = new List<IDetectMessage>() { new DetectMessage(actchannel, channelparameters) };
                    return true;
                default:
                    messages = null;
                    return false;
            }
        }

        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;
            var latchAlarmCount = 0;
            if (Device != null)
                latchAlarmCount = Device.DeviceMainState.IsLatchAlarm + Device.PowerManagerState.IsLatchAlarm + Device.NetworkSettingsState.IsLatchAlarm + Device.SNMPSettingsState.IsLatchAlarm;
            return latchAlarmCount == 0;
        }
    }
}
