using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// Plugin entry for the BRTS31 and BRTS33: answers the detection probe (score 10, as 020), builds
    /// CoreBRTS31 on start, with BRTS33Parameters when the detected type is a BRTS33, and reports the
    /// core's state to the host.
    /// </summary>
    public class PluginBRTS31 : IPlugin, IDisposable
    {
        private CoreBRTS31 _device;

        private bool _isBRTS33;

        public CoreBRTS31 Device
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
                _device = new CoreBRTS31(connection.GetConnectionParameters(), connection, _isBRTS33 ? new BRTS33Parameters() : null);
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
                {
                    _isBRTS33 = (item as DetectMessage).DevType.Contains("RTS33");
                    return 10;
                }
            }
            return 0;
        }

        public void Dispose()
        {
            if (_device != null)
                _device.Stop();
        }

        /// <summary>
        /// Valid when no state group of the core reports a latched alarm, as 020.
        /// </summary>
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;
            if (_device == null)
                return true;
            return _device.DeviceMainState.IsLatchAlarm + _device.ExternalState.IsLatchAlarm + _device.NetworkSettingsState.IsLatchAlarm + _device.SNMPSettingsState.IsLatchAlarm == 0;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            var channels = new List<CommunicationChannels> { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 };
            return new List<SupportedDevice>
            {
                new SupportedDevice("BRTS31", channels),
                new SupportedDevice("BRTS33", channels)
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            // The catch also covers a null _device before any start.
            try
            {
                uniqueIDs = new Dictionary<string, string>();
                uniqueIDs.Add("DeviceType", _device.GenProps.DeviceType.FieldObject.MomText);
                uniqueIDs.Add("DeviceSerial", _device.GenProps.SerialNumber.FieldObject.MomText);
                uniqueIDs.Add("Remark", _device.GenProps.Iden.FieldObject.MomText);
                return true;
            }
            catch
            {
                uniqueIDs = null;
                return false;
            }
        }
    }
}
