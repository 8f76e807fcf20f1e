/*
 * Plugin entry point for the device. It hands out DetectMessage probes for SNMP v2 and v3 channels
 * and scores compatibility from their DevFound results. It also owns one CoreBRTM19 instance,
 * created by StartPlugin from the connection's parameters. State, validity and device identifiers
 * are all read from that instance, so they reflect the device only after a start has succeeded.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using MelveTro;

using System.Windows.Controls;

namespace DEVICE_BRTM19V1
{
    public class PluginBRTM19V1 : IPlugin
    {
		public CoreBRTM19 Device
		{ get { return _device; } }

        protected double _detectedHwNumber;




        private CoreBRTM19 _device;


        public PluginBRTM19V1()
        {
            ;
        }

        public PluginState GetPluginState()
        {
            if (_device != null)
            {
                return _device.GetCoreState();
            }
            else
            {
                return PluginState.STOPPED;
            }
        }

        /// <summary>
        /// Stops any existing device first, so an earlier core is stopped before a new one replaces
        /// it; an exception from the core's constructor is reported as false instead of
        /// propagating.
        /// </summary>
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreBRTM19(connection.GetConnectionParameters(),connection);
                
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public bool StopPlugin(params object[] parameters)
        {
            if (_device != null)
            {
                return _device.Stop();
            }
            return true;
        }

        public System.Windows.Controls.UserControl GetMainControl()
        {
            return new UserControls.MainScreen();
        }

        /// <summary>
        /// Only SNMPV2 and SNMPV3 channels get a probe; for any other channel, messages is null and
        /// the result is false.
        /// </summary>
        public bool GetDetectMessage(MelveTro.CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<MelveTro.IDetectMessage> messages)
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
        /// Returns 10 as soon as any message is exactly a DetectMessage (subclasses do not match)
        /// whose probe found the device, otherwise 0; an empty list gives 0.
        /// </summary>
        public int GetCompatibility(List<MelveTro.IDetectMessage> parameters)
        {
            foreach (IDetectMessage actmessage in parameters)
            {

                //check type of message
                if ((actmessage.GetType().Equals(typeof(DetectMessage))) && (((DetectMessage)actmessage).DevFound))
                {
                    return 10;
                }
            }
            return 0;
        }

        public void Dispose()
        {
            if (_device != null) _device.Stop();
        }

        /// <summary>
        /// Adds the IsLatchAlarm values of four state groups and reports valid only when the sum is
        /// 0; with no device the result is true. parameterStates is always returned as null.
        /// </summary>
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;

            int parametercheckres = 0;
            if (Device != null)
            {
                parametercheckres = Device.DeviceMainState.IsLatchAlarm + Device.ExternalState.IsLatchAlarm + Device.NetworkSettingsState.IsLatchAlarm + Device.SNMPSettingsState.IsLatchAlarm;
            }
            return parametercheckres == 0;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>();
        }

        /// <summary>
        /// Any exception while reading the three texts, such as no device having been started,
        /// yields false and a null dictionary.
        /// </summary>
        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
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

        /// <summary>
        /// Builds the core the same way as the shorter overload, stopping any earlier one first.
        /// </summary>
        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreBRTM19(connection.GetConnectionParameters(), connection);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
