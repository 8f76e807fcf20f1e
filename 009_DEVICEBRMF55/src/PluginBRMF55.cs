/*
 * Connects one device core to the host's plugin interface: detection, compatibility scoring,
 * starting, stopping and status queries. Detection comes first: GetDetectMessage builds one probe
 * per supported network channel, and GetCompatibility keeps the parameters of the first probe that
 * found a device in _deviceParameters. StartPlugin then stops any running core and builds a new
 * CoreBRMF55 from the connection and those parameters. Scoring must therefore come before starting
 * for the detected settings to apply. GetPluginState, IsConfigValid and ParameterStateValid all
 * read the current core, and stopping leaves that core in place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;
using DEVICE_BRMF55.ViewModels;
using OPTICAL_SLAVE;

namespace DEVICE_BRMF55
{
    public class PluginBRMF55 : IPlugin, IDisposable
    {
        /// <summary>
        /// Holds the running core and is null until a start succeeds. StopPlugin and Dispose call
        /// Stop on it but never clear it, so state queries still reach it afterwards.
        /// </summary>
        private CoreBRMF55 _device;
        /// <summary>
        /// Default parameters, used when no detection ran. GetCompatibility replaces them with the
        /// detected device's, and every later StartPlugin passes whatever value is current.
        /// </summary>
        protected IParam _deviceParameters = new BRMF55Parameters();

        public PluginBRMF55()
        {
        }

        public CoreBRMF55 Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Returns the plugin state
        /// </summary>
        /// <returns></returns>
        public PluginState GetPluginState()
        {
            // Without a core, the enum's default (zero) value is returned.
            if (_device != null) return _device.GetCoreState();
            return default(PluginState);
        }

        /// <summary>
        /// Starts the plugin with given connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Stopping first keeps an older core from running beside the new one. Any exception
            // while building the core, including one from a null connection, becomes a false
            // result. The extra parameters are ignored.
            StopPlugin();

            try
            {
                _device = new CoreBRMF55(connection.GetConnectionParameters(), connection, null, null, _deviceParameters);
                return true;
            }
            catch (Exception /*ex*/)
            {
                return false;
            }
        }

        public Boolean StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            StopPlugin();

            try
            {
                // getSubModule and dispatch travel together: without a dispatch action the core
                // gets neither, even when getSubModule was supplied.
                if (dispatch != null)
                    _device = new CoreBRMF55(connection.GetConnectionParameters(), connection, getSubModule, dispatch, _deviceParameters);
                else
                    _device = new CoreBRMF55(connection.GetConnectionParameters(), connection, null, null, _deviceParameters);
                return true;
            }
            catch (Exception /*ex*/)
            {
                return false;
            }
        }

        /// <summary>
        /// Stops the plugin
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public bool StopPlugin(params object[] parameters)
        {
            if (_device != null)
            {
                // Passes on the core's own stop result. With no core there is nothing to stop, so
                // true is returned.
                return _device.Stop();
            }
            return true;
        }

        /// <summary>
        /// Returns the main plugin GUI control
        /// </summary>
        /// <returns></returns>
        public UserControl GetMainControl()
        {
            // A new screen is created on every call, and this method links it to nothing.
            return new UserControls.MainScreen();
        }

        /// <summary>
        /// Gets the probe message for detection based on the communication channel
        /// </summary>
        /// <param name="actchannel"></param>
        /// <param name="channelparameters"></param>
        /// <param name="messages"></param>
        /// <returns></returns>
        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            // TCPIP, UDP and both optical channels each get a list holding one DetectMessage that
            // carries the channel parameters. Any other channel gets a null list and false.
            switch (actchannel)
            {
                case CommunicationChannels.TCPIP:
                case CommunicationChannels.UDP:
                case CommunicationChannels.Optic_UDP:
                case CommunicationChannels.Optic_TCP:
                    {
                        messages = new List<IDetectMessage>();
                        messages.Add(new DetectMessage(actchannel, channelparameters));
                        return true;
                    }
                default:
                    {
                        messages = null;
                        return false;
                    }
            }
        }

        /// <summary>
        /// Gets the detection compatibility.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            // Only items whose runtime type is exactly DetectMessage count, so subclasses fail the
            // type check. The first one that found a device wins: its parameters replace
            // _deviceParameters and 10 is returned. If none found a device the result is 0. A null
            // list throws.
            foreach (var item in parameters)
            {
                if (item.GetType().Equals(typeof(DetectMessage)))
                {
                    if ((item as DetectMessage).DevFound)
                    {
                        _deviceParameters = (item as DetectMessage).GetDeviceParameters();
                        return 10;
                    }
                }
            }

            return 0;
        }

        public void Dispose()
        {
            // The stop result is discarded and the core reference is kept.
            if (_device != null)
            {
                _device.Stop();
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive texts "OK" and "ERROR" pass. With no core, the
        /// null-conditional chain yields null, so the result is false and the message shows an
        /// empty state followed by the quit question.
        /// </summary>
        protected Boolean IsConfigValid(out String message)
        {
            message = String.Empty;

            String configState = Device?.CenterProp.ConfigState.FieldObject.MomText;
            if (configState != "OK" && configState != "ERROR")
            {
                message = String.Format("The current configuration state is {0} !", configState);
                message += Environment.NewLine + " Are you sure you want to quit?";
                return false;
            }
            return true;
        }

        public Boolean ParameterStateValid(out Dictionary<ParameterState, Boolean> parameterStates)
        {
            parameterStates = null;
            Boolean ret = true;

            // The config entry is recomputed on every call and written into the dictionary that
            // ModuleState returned, and that same dictionary is handed back. The result is the AND
            // of all its values, so {A: true, B: false} gives false. With no core or no
            // dictionary, the out value is null and the result is true.
            Dictionary<ParameterState, Boolean> stateList = Device?.ModuleState;

            if (stateList != null)
            {
                if (stateList.ContainsKey(ParameterState.SystemConfigStateValid))
                {
                    String message;
                    stateList[ParameterState.SystemConfigStateValid] = IsConfigValid(out message);
                }
                else
                {
                    String message;
                    stateList.Add(ParameterState.SystemConfigStateValid, IsConfigValid(out message));
                }

                foreach (Boolean b in stateList.Values)
                {
                    ret &= b;
                }

                parameterStates = stateList;
            }

            return ret;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            List<SupportedDevice> devices = new List<SupportedDevice>();
            // Seven entries, each with its own channel list. BRMF55 and BRMF63 share one set,
            // BRMF57 and BRMF56 share another, and the rest differ. New lists are built on every
            // call.
            List<CommunicationChannels> supportedFrames = new List<CommunicationChannels>
            {
                CommunicationChannels.Optic_UDP,
                CommunicationChannels.Optic_TCP,
                CommunicationChannels.TCPIP
            };
            devices.Add(new SupportedDevice("BRMF55", supportedFrames));
            devices.Add(new SupportedDevice("BRMF63", new List<CommunicationChannels> { CommunicationChannels.Optic_UDP, CommunicationChannels.Optic_TCP, CommunicationChannels.TCPIP }));
            devices.Add(new SupportedDevice("BRMF57", new List<CommunicationChannels> { CommunicationChannels.Optic_UDP, CommunicationChannels.Optic_TCP, CommunicationChannels.UDP }));
            devices.Add(new SupportedDevice("BRMF56", new List<CommunicationChannels> { CommunicationChannels.Optic_UDP, CommunicationChannels.Optic_TCP, CommunicationChannels.UDP }));
            devices.Add(new SupportedDevice("BRMF54", new List<CommunicationChannels> { CommunicationChannels.Optic_UDP, CommunicationChannels.Optic_TCP }));
            devices.Add(new SupportedDevice("BRMF52", new List<CommunicationChannels> { CommunicationChannels.Optic_UDP, CommunicationChannels.Optic_TCP, CommunicationChannels.TCPIP, CommunicationChannels.UDP })); 
            devices.Add(new SupportedDevice("BRMF50", new List<CommunicationChannels> { CommunicationChannels.Optic_UDP, CommunicationChannels.Optic_TCP })); 

            return devices;
        }

        public Boolean GetDeviceIDs(out Dictionary<String, String> uniqueIDs)
        {
            // No IDs are ever provided: the out value is always null and the result is always
            // false.
            uniqueIDs = null;
            return false;
        }
    }
}
