using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;

namespace DEVICE_DDAS
{
    /// <summary>
    /// Plug-in of the DDAS unit (modelled on PluginSwitch). No detection string for the DDAS is
    /// known, so it sends no detect message and the host starts it by name.
    /// </summary>
    public class PluginDDAS : IPlugin
    {
        private CoreDDAS _device;

        public CoreDDAS Device { get { return _device; } }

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
            return 0;
        }

        /// <summary>
        /// The core starts its own worker.
        /// </summary>
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreDDAS(connection.GetConnectionParameters(), connection);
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
            return new UC_MainScreen();
        }

        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            messages = null;
            return false;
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
