/*
 * Wraps a BRTL44 device core as a plugin that handles detection, compatibility scoring, start and
 * stop, and a parameter-state check. GetCompatibility takes several values from the first found
 * detect message: channel count, device parameters, hardware number, frequency code and uplink
 * band index. It stores them in fields that both StartPlugin overloads later pass to the
 * CoreBRTL44 constructor, so these values are only meaningful after GetCompatibility has run.
 * GetPluginState, StopPlugin and Dispose delegate to the current core when one exists.
 */
using MelveTro;
using EllaNix;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DEVICE_BRTL44
{
    public class PluginBRTL44 : IPlugin, IDisposable, IRefreshOnRequest
    {

        #region Variables   
        protected double _detectedHwNumber;
        protected int _detectedChNumber;
        protected int _uplinkBandIndex;
        protected string _freqCode;

        /// <summary>
        /// Default parameter set, used only until GetCompatibility replaces it with the set
        /// reported by the detect message.
        /// </summary>
        protected IParam _deviceParameters = new BRTL44Parameters(); //the device parameter assignment
                                                                         //be careful, further refinements will be done at GetCompatibility !

        private CoreBRTL44 _device;
        /// <summary>
        /// The core receives a copy of this bool when it is built in StartPlugin, so setting it
        /// afterwards reaches only the next core.
        /// </summary>
        private bool _refreshOnRequest;
        #endregion

        #region Constructors
        public PluginBRTL44()
        {


        }
        #endregion

        #region Properties
        public CoreBRTL44 Device { get { return this._device; } }
        public bool RefreshOnReqest
        {
            get { return this._refreshOnRequest; }
            set { this._refreshOnRequest = value; }
        }
        #endregion

        #region IPlugin Methods

        public PluginState GetPluginState()
        {
            // Before any StartPlugin call there is no core, so the plugin reports STOPPED.
            if (_device != null)
                return _device.GetCoreState();
            else
                return PluginState.STOPPED;
        }

        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Any existing core is stopped before it is replaced. The result of that stop is
            // ignored, and a new core is built even if the stop failed.
            StopPlugin();
            // Any exception from reading the connection parameters or from constructing the core
            // is turned into a false return, leaving _device as it was.
            try
            {
                Dictionary<String, String> tmpdict = connection.GetConnectionParameters();   //collect the channel parameters
                //include the Frequency Code to the Dictionary
                tmpdict["FREQCODE"] = _freqCode;

                // This overload passes the detected uplink band index like the other overload.
                _device = new CoreBRTL44(tmpdict, connection, _detectedChNumber, _deviceParameters, _refreshOnRequest, _uplinkBandIndex); //Create a new Device Core, based on the parameters

                return true;
            }
            catch (Exception) { return false; }

        }

        public bool StopPlugin(params object[] parameters)
        {
            // With no core there is nothing to stop, so this counts as success; otherwise the
            // core's own Stop result is returned.
            return (_device == null) ? true : _device.Stop();
        }

        public UserControl GetMainControl()
        {
            // Each call builds a new screen instance; nothing is cached.
            return new UC_MainScreen();
        }

        /// <summary>
        /// Every other channel yields false and a null message list.
        /// </summary>
        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            // The six listed channels each produce one DetectMessage that wraps the channel and
            // its parameters. The shared return is the reason the case labels fall through.
            switch (actchannel)
            {
                case CommunicationChannels.Telnet: //Telnet/Serial message is based on the HWType
                case CommunicationChannels.SERIAL:
                case CommunicationChannels.HTTP: //HTTP/Serial message is based on the HWType
                case CommunicationChannels.TCPIP: //TCP/Serial message is based on the HWType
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
            //Get the actual HW type. We can suppose that BRTL44 is allways the same, so don't have to look further in the list
            foreach (IDetectMessage actparameter in parameters)
            {
                // GetType().Equals requires the exact DetectMessage type, so instances of
                // subclasses are skipped here.
                if (actparameter.GetType().Equals(typeof(DetectMessage)) && ((actparameter as DetectMessage).DevFound == true))
                {
                    _detectedChNumber = (actparameter as DetectMessage).MaxSupportedChannel();
                    _deviceParameters = (actparameter as DetectMessage).GetDeviceParameters();
                    _detectedHwNumber = (actparameter as DetectMessage).GetHardwareNumber();
                    // A hardware number of 0 is mapped to 1 so that a found device never scores 0.
                    _detectedHwNumber = (_detectedHwNumber == 0) ? 1 : _detectedHwNumber;  //if not HWNumber defined use 1
                    _freqCode = (actparameter as DetectMessage).GetFrequencyCode();
                    _uplinkBandIndex = (actparameter as DetectMessage).GetUplinkBandIndex();
                    // The score is ten times the hardware number, and the cast truncates it: 2.57
                    // gives 25, and an unset number gives 10.
                    return (int)(10 * _detectedHwNumber);
                }
            }

            // No found DetectMessage means incompatible. Fields set by an earlier call keep their
            // values.
            return 0;
        }

        public void Dispose()
        {
            // The core reference is kept after stopping, so GetPluginState still asks the core for
            // its state.
            if (this._device != null)
                this._device.Stop();
        }


        #endregion


        #region IRefreshOnRequest Methods
        #endregion




        #region IPlugin Methods

        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;
            // Entries are added only in the unsaved-config case below, so a valid result comes
            // back with an empty dictionary.
            parameterStates = new Dictionary<ParameterState, bool>();
            bool hasvalidStates = true;

            //Check alarm state
            int cntalarms = 0;
            // With no core, no alarms are counted and the method returns true.
            if (this.Device != null)
            {
                // IsLatchAlarm is summed as an int across four view states, and any non-zero total
                // makes the result invalid. For example, one latched network alarm gives 1, which
                // yields false.
                cntalarms += (this.Device.ViewStates.DeviceMainState.IsLatchAlarm);
                cntalarms += (this.Device.ViewStates.PowerManagerState.IsLatchAlarm);
                cntalarms += (this.Device.ViewStates.NetworkSettingsState.IsLatchAlarm);
                cntalarms += (this.Device.ViewStates.SNMPSettingsState.IsLatchAlarm);
                hasvalidStates &= (cntalarms == 0);
            }

            if (this.Device != null && !Device.IsConfigSaved())
            {
                hasvalidStates = false;
                // The stored value comes from a second IsConfigSaved call rather than from the
                // result tested above.
                parameterStates.Add(ParameterState.SystemConfigStateValid, Device.IsConfigSaved());
            }


            return hasvalidStates;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            // A new list is built on every call.
            return new List<SupportedDevice>() {
                new SupportedDevice("BRTS34",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL, CommunicationChannels.Telnet, CommunicationChannels.TCPIP }),
                new SupportedDevice("BRTS35",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL}),
                new SupportedDevice("BRTL39",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL, CommunicationChannels.Telnet, CommunicationChannels.TCPIP}),
                new SupportedDevice("BRTL35",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL, CommunicationChannels.TCPIP}),
                new SupportedDevice("BRTL44",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.HTTP, CommunicationChannels.SERIAL, CommunicationChannels.Telnet, CommunicationChannels.TCPIP }),
                new SupportedDevice("BRTL47",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.HTTP, CommunicationChannels.SERIAL, CommunicationChannels.Telnet, CommunicationChannels.TCPIP }),
                new SupportedDevice("BRTL48",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL, CommunicationChannels.Telnet, CommunicationChannels.TCPIP }),
                new SupportedDevice("BRTL42",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.HTTP, CommunicationChannels.SERIAL, CommunicationChannels.Telnet, CommunicationChannels.TCPIP }),

                new SupportedDevice("BRTM39",new List<CommunicationChannels>() { CommunicationChannels.Telnet, CommunicationChannels.HTTP, CommunicationChannels.SERIAL, CommunicationChannels.SNMPV2}),
                new SupportedDevice("BRTM32",new List<CommunicationChannels>() { CommunicationChannels.Telnet, CommunicationChannels.HTTP, CommunicationChannels.SERIAL}),
               new SupportedDevice("BRTM38",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL}),
                new SupportedDevice("BRTM47",new List<CommunicationChannels>() { CommunicationChannels.Telnet, CommunicationChannels.HTTP, CommunicationChannels.SERIAL}),

                new SupportedDevice("BRTL34",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL}),
                new SupportedDevice("BRTL31",new List<CommunicationChannels>() { CommunicationChannels.TCPIP, CommunicationChannels.Telnet, CommunicationChannels.HTTP, CommunicationChannels.SERIAL }),
                new SupportedDevice("BRTL37",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL}),
                new SupportedDevice("BRTM36",new List<CommunicationChannels>() { CommunicationChannels.HTTP, CommunicationChannels.SERIAL}),

            };
        }


        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            // Unique device IDs are not provided, so callers receive null and false.
            uniqueIDs = null;
            return false;
        }
        #endregion
        /// <summary>
        /// This overload does not use getSubModule, dispatch or parameters; otherwise it follows
        /// the same stop-then-create steps as the first overload.
        /// </summary>
        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            StopPlugin();
            try
            {
                // Dictionary.Add throws if FREQCODE is already present, and the catch then returns
                // false. The first overload uses the indexer, which overwrites the existing value
                // instead.
                Dictionary<String, String> tmpdict = connection.GetConnectionParameters();   //collect the channel parameters

                //include the Frequency Code to the Dictionary
                tmpdict.Add("FREQCODE", _freqCode);

                // Receives the same detected values as the first overload, so a prior
                // GetCompatibility call determines the channel count, parameters and uplink band
                // index.
                _device = new CoreBRTL44(tmpdict, connection, _detectedChNumber, _deviceParameters, _refreshOnRequest, _uplinkBandIndex); //Create a new Device Core, based on the parameters

                return true;
            }
            catch (Exception) { return false; }

        }
    }
}
