using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;

namespace DEVICE_BRTS28
{
    /// <summary>
    /// Plugin entry for the BRTS28. It answers the SNMP detection probe, builds the CoreBRTS28 on
    /// start and reports the core's state and latched alarms to the host. The screens take it as
    /// their DataContext and reach the core through Device.
    /// </summary>
    public class PluginBRTS28 : IPlugin, IDisposable
    {
        private CoreBRTS28 _device;

        public PluginBRTS28()
        {
        }

        public CoreBRTS28 Device
        {
            get { return _device; }
        }

        public PluginState GetPluginState()
        {
            if (_device != null) return _device.GetCoreState();
            return PluginState.STOPPED;
        }

        /// <summary>
        /// The core creates its own BRTS28Parameters and starts polling in its constructor.
        /// </summary>
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreBRTS28(connection.GetConnectionParameters(), connection, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The BRTS28 has no sub-modules, so the factory and the dispatcher are not used.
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
                new SupportedDevice("BRTS28", new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 }),
            };
        }

        /// <summary>
        /// The type, serial and identity the core last read; false before a start.
        /// </summary>
        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            if (_device == null)
            {
                uniqueIDs = null;
                return false;
            }
            uniqueIDs = new Dictionary<string, string>();
            uniqueIDs.Add("DeviceType", _device.GenProps.DeviceType.FieldObject.MomText);
            uniqueIDs.Add("DeviceSerial", _device.GenProps.SerialNumber.FieldObject.MomText);
            uniqueIDs.Add("Remark", _device.GenProps.Iden.FieldObject.MomText);
            return true;
        }
    }
}
