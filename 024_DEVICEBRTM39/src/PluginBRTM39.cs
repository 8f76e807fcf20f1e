/*
 * Detects a device over a serial or TCP/IP channel, keeps the values read from the detection
 * message, and builds a CoreBRTM39 from them when the plugin starts. GetCompatibility has to run
 * before StartPlugin for the detected channel count, parameters and uplink band index to reach the
 * core; otherwise the defaults are used. The overload that takes a dispatch action also subscribes
 * to the core's ChannelNumberChanged event, and ReInit then rebuilds the core on the same
 * connection. Parameter validity is judged by summing latch alarms from four of the core's state
 * objects.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using CommonHelpers;
using System.Collections.Generic;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRTM39
{
    public class PluginBRTM39 : NormalNotify, IPlugin
    {
        /// <summary>
        /// Default parameter set, used until GetCompatibility replaces it with the one from the
        /// detection message.
        /// </summary>
        protected IParam _deviceParameters = new TetraDigitOffAirParameterBase();

        protected double _detectedHwNumber = 0;
        protected int _detectedChNumber = 0;
        protected int _uplinkBandIndex = 0;
        protected string _freqCode;
        /// <summary>
        /// Static, so all plugin instances share it, and each GetMainControl call overwrites it.
        /// </summary>
        private static UC_MainScreen _mainscr;
        private CoreBRTM39 _device;
        protected System.Action<System.Action> _dispatch;

        public PluginBRTM39()
        {
        }

        public CoreBRTM39 Device
        {
            get { return _device; }
            set
            {
                _device = value;
                OnPropertyChanged("Device");
            }
        }

        public PluginState GetPluginState()
        {
            if (_device != null)
                return _device.GetCoreState();
            return PluginState.STOPPED;
        }

        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Stops any current core first; this overload passes no dispatch action and does not
            // subscribe to ChannelNumberChanged.
            StopPlugin();
            try
            {
                _device = new CoreBRTM39(connection.GetConnectionParameters(), connection, _detectedChNumber, _deviceParameters, false, _uplinkBandIndex);
                return true;
            }
            catch (System.Exception)
            {
                // On a constructor failure _device still refers to the previous, already stopped
                // core.
                return false;
            }
        }

        public bool StopPlugin(params object[] parameters)
        {
            // Having no core counts as a successful stop.
            return _device == null ? true : _device.Stop();
        }

        public System.Windows.Controls.UserControl GetMainControl()
        {
            _mainscr = new UC_MainScreen();
            return _mainscr;
        }

        public bool GetDetectMessage(
            CommunicationChannels actchannel,
            Dictionary<string, string> channelparameters,
            out List<IDetectMessage> messages)
        {
            // Only serial and TCP/IP produce a detection message; any other channel yields null
            // messages and false.
            switch (actchannel)
            {
                case CommunicationChannels.SERIAL:
                case CommunicationChannels.TCPIP:
                    messages = new List<IDetectMessage>();
                    messages.Add(new DetectMessage(actchannel, channelparameters));
                    return true;
            }
            messages = null;
            return false;
        }

        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            foreach (IDetectMessage msg in parameters)
            {
                // The match is on the exact type, so a type derived from DetectMessage is skipped.
                if (msg.GetType().Equals(typeof(DetectMessage)))
                {
                    // The first message that found a device wins, and the method returns 10; if
                    // none did, or the list is empty, it returns 0 and the stored fields stay
                    // unchanged.
                    if ((msg as DetectMessage).DevFound)
                    {
                        _detectedChNumber = (msg as DetectMessage).MaxSupportedChannel();
                        _deviceParameters = (msg as DetectMessage).GetDeviceParameters();
                        _detectedHwNumber = (msg as DetectMessage).GetHardwareNumber();
                        // A reported hardware number of 0 is stored as 1, while any other value,
                        // such as 3, is kept.
                        _detectedHwNumber = (_detectedHwNumber == 0) ? 1 : _detectedHwNumber;
                        _freqCode = (msg as DetectMessage).GetFrequencyCode();
                        _uplinkBandIndex = (msg as DetectMessage).GetUplinkBandIndex();
                        return 10;
                    }
                }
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
            int states = 0;
            if (Device != null)
            {
                // Each IsLatchAlarm value is added as a number, so the result is valid only when
                // all four are zero; with no core the result is true, and parameterStates is null
                // in every case.
                states = Device.DeviceMainState.IsLatchAlarm +
                         Device.PowerManagerState.IsLatchAlarm +
                         Device.NetworkSettingsState.IsLatchAlarm +
                         Device.SNMPSettingsState.IsLatchAlarm;
            }

            return states == 0;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>()
            {
                new SupportedDevice("BRTM48", new List<CommunicationChannels> { CommunicationChannels.TCPIP, CommunicationChannels.SERIAL  }),
                new SupportedDevice("BRTM47", new List<CommunicationChannels> { CommunicationChannels.TCPIP, CommunicationChannels.SERIAL  }),
                new SupportedDevice("MAR-24", new List<CommunicationChannels> { CommunicationChannels.TCPIP, CommunicationChannels.SERIAL  }),
                new SupportedDevice("BRTM37", new List<CommunicationChannels> { CommunicationChannels.TCPIP, CommunicationChannels.SERIAL  }),
                new SupportedDevice("BRTM32", new List<CommunicationChannels> { CommunicationChannels.TCPIP, CommunicationChannels.SERIAL  })
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }

        protected void ReInit(int chNumber)
        {
            _detectedChNumber = chNumber;
            // Requires an existing core, because the connection is read from it before the null
            // check.
            IConnection connect = _device.ActConnection;
            // The new core is built before the old one is stopped, and it gets the same dispatch
            // action.
            CoreBRTM39 tempCore = new CoreBRTM39(connect.GetConnectionParameters(), connect, _detectedChNumber, _deviceParameters, false, _uplinkBandIndex, _dispatch);
            if (_device != null)
            {
                // Detaching first keeps the stopped core from calling this handler again.
                _device.ChannelNumberChanged -= _device_ChannelNumberChanged;
                _device.Stop();
            }
            // Goes through the property so a Device change notification is raised.
            Device = tempCore;
            _device.ChannelNumberChanged += _device_ChannelNumberChanged;
        }

        public bool StartPlugin(IConnection connection, System.Func<Dictionary<string, string>,
            ISubModule> getSubModule, System.Action<System.Action> dispatch, params object[] parameters)
        {
            StopPlugin();
            _dispatch = dispatch;
            try
            {
                // Detaching from the old core prevents the handler from being subscribed twice.
                if (_device != null)
                    _device.ChannelNumberChanged -= _device_ChannelNumberChanged;
                _device = new CoreBRTM39(connection.GetConnectionParameters(), connection, _detectedChNumber, _deviceParameters,false, _uplinkBandIndex, _dispatch);
                _device.ChannelNumberChanged += _device_ChannelNumberChanged;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        private void _device_ChannelNumberChanged(object sender, ChannelChangedEventArgs e)
        {
            // Rebuilds only when the count really changes; for example, with 2 stored and 4
            // reported, 4 is stored and the core is rebuilt for 4 channels.
            if (e.ChannelNumber != _detectedChNumber)
            {
                _detectedChNumber = e.ChannelNumber;
                ReInit(_detectedChNumber);
            }
        }
    }
}
