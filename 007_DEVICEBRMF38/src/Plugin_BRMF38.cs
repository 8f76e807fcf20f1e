using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro;
using EllaNix;
using System.Windows.Data;
using System.Globalization;
using DEVICE_BRMF38.UserControls;


namespace DEVICE_BRMF38
{
    public class PluginBRMF38 : IPlugin, IDisposable
    {
        private CoreBRMF38 _device;

        public PluginBRMF38()
        {
        }

        public CoreBRMF38 Device
        {
            get { return _device; }
        }

        #region Interface implementation

        /// <summary>
        /// Gets the state of the plugin (parameter states and communication viability)
        /// </summary>
        /// <returns>Plugin state</returns>
        public PluginState GetPluginState()
        {
            if (_device != null)
                return _device.GetCoreState();

            return PluginState.ERROR;
        }

        /// <summary>
        /// Starts the plugin.
        /// </summary>
        /// <param name="connection">Communication layer for the </param>
        /// <param name="parameters">Optional list of parameters (unused)</param>
        /// <returns></returns>
        /// <remarks>
        /// The plugin could start without communication (there could be a DEVICE_BRMFXX_DEMO library, where plugin never connects).
        /// </remarks>
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Any device from an earlier start is stopped before a new one is built, so two cores
            // never run at once.
            StopPlugin();

            // Any exception while building the core is swallowed and reported only as false.
            try
            {
                _device = new CoreBRMF38(connection.GetConnectionParameters(), connection);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stops the plugin.
        /// </summary>
        /// <param name="parameters">Optional list of parameters (unused)</param>
        /// <returns></returns>
        public bool StopPlugin(params object[] parameters)
        {
            return (_device == null) || _device.Stop();
        }

        /// <summary>
        /// Provides the children dockable elements, like menu or central panel.
        /// </summary>
        /// <returns></returns>
        public UserControl GetMainControl()
        {
            // A new screen instance is created on every call; nothing is cached here.
            return new MainScreen();
        }

        #endregion

        #region Identification

        #region IPlugin interface implementation

        /// <summary>
        /// Gets the collection of devices supported by this Plugin.
        /// </summary>
        /// <returns>
        /// The collection of devices supported by this Plugin.
        /// </returns>
        public List<SupportedDevice> GetSupportedDevices()
        {
            // Each model also lists NONE, so the plugin can be chosen and started without a live
            // connection.
            return new List<SupportedDevice>
            {
                new SupportedDevice("BRMF38", new List<CommunicationChannels>
                {
                    CommunicationChannels.USB, CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3, CommunicationChannels.NONE
                }),
                new SupportedDevice("BRMF65", new List<CommunicationChannels>
                {
                    CommunicationChannels.USB, CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3, CommunicationChannels.NONE
                }),
                new SupportedDevice("BRMF36", new List<CommunicationChannels>
                {
                    CommunicationChannels.USB, CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3, CommunicationChannels.NONE
                })
            };
        }

        /// <summary>
        /// Calculates compatibility level between a device and plugin.
        /// </summary>
        /// <param name="actchannel">The communication channel type.</param>
        /// <param name="channelparameters">dictionary of pairs: parameter name - value</param>
        /// <param name="messages">List of identification messages
        /// Depending on the communication channel type (actchannel),
        /// this list of messages is forwarded to Device Detection. (e.g. COMMUNICATION_CHANNEL_USB;...</param>
        /// <returns>The detect message.</returns>
        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters,
            out List<IDetectMessage> messages)
        {
            // Only NONE, USB and ETH (SNMPV2, SNMPV3) produce a detect message; any other channel
            // gives false and a null list.
            switch (actchannel)
            {
                case CommunicationChannels.NONE:
                case CommunicationChannels.USB:
                case CommunicationChannels.SNMPV2:
                case CommunicationChannels.SNMPV3:
                    messages = new List<IDetectMessage> {new DetectMessage(actchannel, channelparameters)};
                    return true;
                default:
                    messages = null;
                    return false;
            }
        }

        /// <summary>
        /// Gets the compatibility of the module with a device.
        /// </summary>
        /// <param name="parameters">Messages from IdentifyDevice method.
        /// Depending on the communication channel type (parameter actchannel of GetDetectMessage methods),
        /// this list of messages is forwarded to Device Detection. </param>
        /// <returns>
        /// compatibility level
        /// </returns>
        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            // Only an exact DetectMessage type counts, not a subclass, and only when it reports
            // DevFound. An empty list gives 0.
            foreach (var parameter in parameters)
                if (parameter.GetType().Equals(typeof (DetectMessage)) && (parameter as DetectMessage).DevFound)
                    return 10;
            return 0;
        }

        #endregion

        #endregion

        public void Dispose()
        {
            if (_device != null)
                _device.Stop();
        }
        /// <summary>
        /// Check if config state is valid
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        protected bool IsConfigValid(out string message)
        {
            message = string.Empty;
            // When Device is null this is null, so it fails both checks below and the message
            // shows an empty state.
            string parameterMessage = Device?.CenterProp.ConfigState.FieldObject.MomText;

            // Only the exact texts "OK" and "ERROR" count as a settled state; anything else,
            // including null, is treated as a pending change.
            if (parameterMessage != "OK" && parameterMessage != "ERROR")
            {
                message = $"The current configuration state is {parameterMessage} !";
                message += Environment.NewLine + " Are you sure you want to quit?";
                return false;
            }

            return true;

        }




        /// <summary>
        /// Returns true with null states when no device or module state exists. Otherwise the
        /// result is the AND of every entry.
        /// </summary>
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;

            var retval = true;

            // This is the device's own dictionary, so the C entry written below stays in it after
            // this call.
            var moduleState = Device?.ModuleState;
            if (moduleState != null)
            {

                // handle module specific
                if (moduleState.ContainsKey(ParameterState.SystemConfigStateValid))
                {
                    string message;
                    moduleState[ParameterState.SystemConfigStateValid] = IsConfigValid(out message);
                }
                else
                {
                    string message;
                    moduleState.Add(ParameterState.SystemConfigStateValid, IsConfigValid(out message));
                }

                // determine module level state
                foreach (var state in moduleState.Values)
                {
                    retval &= state;
                }
                // The caller receives the same dictionary instance, not a copy.
                parameterStates = moduleState;
            }
            return retval;
        }
        /// <inheritdoc/>
        /// <summary>
        /// use this method after Identification -> EV_DEVICE_FOUND_WITH_RIGHT_FW raised
        /// </summary>
        /// <returns></returns>
        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            // Always reports no IDs.
            uniqueIDs = null;
            return false;
        }

        /// <inheritdoc/>
        /// <summary>
        /// Starts the plugin.
        /// </summary>
        /// <param name="connection">Communication layer for the module</param>
        /// <param name="getSubModule"> method to create submodules</param>
        /// <param name="dispatch">method to run code on UI thread</param>
        /// <param name="parameters">Optional list of parameters (unused)</param>
        /// <returns></returns>
        /// <remarks>
        /// The plugin could start without communication (there could be a DEVICE_BRMFXX_DEMO library, where plugin never connects).
        /// </remarks>
        public bool StartPlugin(IConnection connection,
            Func<Dictionary<string, string>, ISubModule> getSubModule,
            Action<Action> dispatch, params object[] parameters)
        {
            StopPlugin();
            try
            {
                // Without a dispatch delegate the two-argument constructor is used, so
                // getSubModule is not passed on either.
                if (dispatch != null)
                    _device = new CoreBRMF38(connection.GetConnectionParameters(), connection, getSubModule, dispatch);
                else
                    _device = new CoreBRMF38(connection.GetConnectionParameters(), connection);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <inheritdoc />
    class TrapConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact text "ENABLED" gets the first colour; every other value, including
            // other casings, gets the second. A null value throws here.
            if (value.ToString() == "ENABLED")
                return "#48ad69";

            return "#da192f";
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Intended for one-way bindings only.
            throw new NotImplementedException();
        }
    }
}
