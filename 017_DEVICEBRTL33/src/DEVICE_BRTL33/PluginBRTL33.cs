/*
 * Entry point for the BRTL33-P device, which needs its calls in order. GetDetectMessage hands out
 * one DetectMessage probe, then GetCompatibility checks executed probes and stores the detected
 * channel count. StartPlugin then builds a CoreBRTL33 with that count and the current language.
 * The single _device backs state queries, latch-alarm checks, translation and stopping, and both
 * StartPlugin overloads stop any previous device before making a new one.
 */
using MelveTro;
using EllaNix;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DEVICE_BRTL33
{
    public class PluginBRTL33 : IPlugin, IDisposable, ITranslatable
    {
        /// <summary>
        /// Set only by GetCompatibility, so it stays 0 if StartPlugin runs first.
        /// </summary>
        protected int _detectedChNumber;
        private CoreBRTL33 _device;
        private Language _currentlanguage;
        private TranslateText _translate;
        public CoreBRTL33 Device { get { return _device; } }
        public Language CurrentLanguage
        {
            get { return _currentlanguage; }
            set { _currentlanguage = value; }
        }
        public TranslateText Translate
        {
            get
            {
                return _translate;
            }
            set
            {
                _translate = value;
            }
        }

        public PluginBRTL33()
        {
        }

        public PluginState GetPluginState()
        {
            // Reports ERROR until a device has been created.
            return _device?.GetCoreState() ?? PluginState.ERROR;
        }

        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // The old device is stopped first; if the constructor then throws, false is returned
            // and _device still refers to that stopped instance.
            StopPlugin();
            try
            {
                _device = new CoreBRTL33(connection.GetConnectionParameters(), connection, _detectedChNumber, CurrentLanguage);
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        public bool StopPlugin(params object[] parameters)
        {
            // Counts as success when there is no device to stop.
            return _device?.Stop() ?? true;
        }

        public UserControl GetMainControl()
        {
            return new UC_MainScreen();
        }

        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            // UDP, SERIAL and TCPIP each get one probe; any other channel leaves the list null and
            // returns false.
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
                // The type must match exactly, so instances of a DetectMessage subclass are not
                // counted. The first found probe scores 100 and fixes the channel count used by
                // the next StartPlugin.
                if (m.GetType().Equals(typeof(DetectMessage)) && (m as DetectMessage).DevFound)
                {
                    _detectedChNumber = (m as DetectMessage).MaxSupportedChannel();
                    return 100;
                }
            }
            return 0;
        }
        public void Dispose()
        {
            if (_device != null)
            {
                // Stops the device but keeps the reference, so GetPluginState still queries the
                // stopped core.
                _device.Stop();
            }
        }

        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            // No per-parameter states are produced; only the summed latch-alarm count decides the
            // result.
            parameterStates = null;

            int IsLatchAlarmCount = 0;

            if (Device != null)
            {
                // Sums four latch-alarm counters: 0+1+0+0 gives 1 and returns false. Without a
                // device the count stays 0 and the result is true.
                IsLatchAlarmCount += Device.DeviceMainState.IsLatchAlarm + Device.PowerManagerState.IsLatchAlarm
                    + Device.NetworkSettingsState.IsLatchAlarm + Device.SNMPSettingsState.IsLatchAlarm;
            }

            return IsLatchAlarmCount == 0;

        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>()
            {
                new SupportedDevice("BRTL33-P", new List<CommunicationChannels>() {CommunicationChannels.UDP, CommunicationChannels.TCPIP,  CommunicationChannels.SERIAL}),
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }

        public void ApplyTransation()
        {
            // Needs a started device, because Device is null before StartPlugin.
            this.Device.Translate(this.Translate, this.CurrentLanguage);
        }

        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            // Follows the same steps as the simpler overload.
            StopPlugin();
            try
            {
                _device = new CoreBRTL33(connection.GetConnectionParameters(), connection, _detectedChNumber, CurrentLanguage);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
