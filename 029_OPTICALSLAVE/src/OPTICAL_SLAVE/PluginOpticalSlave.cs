using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_OPTICAL_SLAVE;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE;
using OPTICAL_SLAVE.UserControls;


namespace OPTICAL_SLAVE
{
    /// <summary>
    /// Plugin for the optical slave module.
    /// </summary>
    public class PluginOpticalSlave : IPlugin, ISubModule, IDisposable, IModuleCore, IFeatureChecker
    {
        /// <summary>
        /// Fixed at construction; these give the module's address in GetModuleIndex and HasAddress.
        /// </summary>
        private readonly int _rfIndex;
        private readonly int _slaveIndex;
        // Function pointer for getting info about the master module. This is set by the host when this module is created.
        public IsFeatureSupported IsMasterFeatureSupported;
        #region Variables

        private CoreOpticalSlave _device;
        /// <summary>
        /// Set by the constructor or by GetCompatibility on detection. It is only read when the
        /// device is created, so a later change does not reach an existing device.
        /// </summary>
        protected IParam _deviceParameters = new SlaveBaseParameters();
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for default rf index.
        /// </summary>
        public PluginOpticalSlave()
        {
            // The default instance uses RF 1, slave 1 and keeps the base parameters.
            _rfIndex = 1;
            _slaveIndex = 1;
        }

        /// <summary>
        /// Constructor for the optical slave module's plugin.
        /// </summary>
        /// <param name="rfIndex">RF index of the slave module.</param>
        /// <param name="slaveIndex">Slave index of the slave module.</param>
        /// <param name="isMasterFuncSupported">Function pointer for getting info about the master module. System should give this</param>
        /// <param name="param">Extra parameters the slave module requires.</param>
        public PluginOpticalSlave(int rfIndex, int slaveIndex, IsFeatureSupported isMasterFuncSupported, IParam param = null)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            IsMasterFeatureSupported = isMasterFuncSupported;
            // Without a parameter set this falls back to BRTF45, unlike the parameterless
            // constructor, which keeps the base set.
            _deviceParameters = param ?? new BRTF45Parameters();
        }

        #endregion


        #region Properties

        /// <summary>
        /// CoreDevice
        /// </summary>
        public CoreOpticalSlave Device { get { return _device; } }

        /// <summary>
        /// Null while no device exists.
        /// </summary>
        public Dictionary<ParameterState, bool> ModuleState => Device?.ValidateParameters();
        #endregion

        #region Functions

        /// <summary>
        /// Gets the state of the communcation with the module.
        /// </summary>
        /// <returns></returns>
        public PluginState GetPluginState()
        {
            return _device?.GetCoreState() ?? PluginState.INITIAL;
        }

        /// <summary>
        /// Starts the plugin. Connects to the optical slave device.
        /// </summary>
        /// <param name="connection">Connection object. Holds connection parameters and can be used for communication.</param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Any existing device is stopped before the new one is built. If construction throws,
            // _device still refers to the stopped previous device and false is returned.
            StopPlugin();
            try
            {
                // Passes false for the flag that ReadAndSyncData passes as true.
                _device = new CoreOpticalSlave(connection.GetConnectionParameters(), connection, IsMasterFeatureSupported, _rfIndex, _slaveIndex, false, _deviceParameters);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Stops communication with the optical slave module and cleans up.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public bool StopPlugin(params object[] parameters)
        {
            // True when there is nothing to stop. The device object is kept after stopping, so
            // state and type getters still reach it.
            return _device == null || _device.Stop();
        }
        /// <summary>
        /// Unlocked control of the optical slave module.
        /// </summary>
        /// <returns>WPF user control.</returns>
        public UserControl GetMainControl()
        {
            return new MainScreen();
        }
        /// <summary>
        /// Gives the detection messages used by the system to detect this plugin.
        /// </summary>
        /// <param name="actchannel"></param>
        /// <param name="channelparameters"></param>
        /// <param name="messages">Message list.</param>
        /// <returns>False if the channel parameter is not SNMP.</returns>
        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters,
            out List<IDetectMessage> messages)
        {
            // Only SNMP v2 and v3 get a detection message; any other channel yields a null list
            // and false.
            switch (actchannel)
            {
                case CommunicationChannels.SNMPV2:
                case CommunicationChannels.SNMPV3:
                    {
                        messages = new List<IDetectMessage>();
                        messages.Add(new DetectMessage(actchannel, channelparameters));
                        return true;
                    }
                default:
                    messages = null;
                    return false;
            }
        }
        /// <summary>
        /// Gives the ability to check if the module is compatible with the found slave module.
        /// </summary>
        /// <param name="parameters">Parameters that are the result of the detection process.</param>
        /// <returns>Compatibility percentage.</returns>
        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            // Only exact DetectMessage instances count, because this compares types rather than
            // testing "is". The first found unit also sets _deviceParameters, so this call picks
            // the model used when the device is created. A null list throws.
            foreach (var par in parameters)
            {
                if (par.GetType().Equals(typeof(DetectMessage)))
                    if ((par as DetectMessage).DevFound)
                    {
                        _deviceParameters = (par as DetectMessage).GetDeviceParameters();
                        return 100;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Disposes the optical slave module and cleans up.
        /// </summary>
        public void Dispose()
        {
            _device?.Stop();
        }
        

        /// <summary>
        /// Gives the wanted parameters for a certain device type.
        /// </summary>
        /// <param name="deviceType">Optical slave's type as a string.</param>
        /// <returns>The parameters that the optical slave needs.</returns>
        protected IParam InitParametersByType(string deviceType)
        {
            IParam par = DetectMessage.GetDeviceParameters(deviceType);

            return par ?? new SlaveBaseParameters();
        }

        /// <summary>
        /// Checks if the root parameter configuration of the plugin's device state is valid.
        /// </summary>
        /// <param name="parameterStates">Root parameter configuration.</param>
        /// <returns>True if the states are valid.</returns>
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            // parameterStates is always null on return. Without a device the state counts as
            // valid.
            parameterStates = null;

            var latchAlarmCount = 0;
            
            // The result is true only when the four latch alarm counts add up to zero.
            if (Device != null)
                latchAlarmCount = Device.DeviceMainState.IsLatchAlarm + Device.PowerManagerState.IsLatchAlarm +  Device.NetworkSettingsState.IsLatchAlarm + Device.SNMPSettingsState.IsLatchAlarm;
            
            return latchAlarmCount == 0;
        }

        /// <summary>
        /// Gives the list of supported devices and their communication interfaces.
        /// </summary>
        /// <returns></returns>
        public List<SupportedDevice> GetSupportedDevices()
        {
            // Matching elsewhere uses Contains on names without the B prefix, so "BRTF42" here
            // matches "RTF42" there. Keep all the lists in step.
            return new List<SupportedDevice>() {
                new SupportedDevice("BRTF42",new List<CommunicationChannels>() {CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF54",new List<CommunicationChannels>() {CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF52",new List<CommunicationChannels>() {CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF51",new List<CommunicationChannels>() {CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF49",new List<CommunicationChannels>() {CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF48",new List<CommunicationChannels>() {CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF47",new List<CommunicationChannels>() {CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF46",new List<CommunicationChannels>() {CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF45",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF44",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF43",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF36",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF35",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("MRU-24-WM",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF34",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF32",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF28",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),
                new SupportedDevice("BRTF26",new List<CommunicationChannels>() { CommunicationChannels.SNMPV2,CommunicationChannels.SNMPV3 }),

            };



        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            // No unique IDs are offered: the output is null and the result is false.
            uniqueIDs = null;
            return false;
        }

        /// <summary>
        /// Creates the device on first sync, passing true for the flag, where StartPlugin passes
        /// false. The overload below passes a null ID list.
        /// </summary>
        public bool ReadAndSyncData(List<int> readIDList,IConnection actchannel, bool refreshmodeauto = true,
            bool refreshnow = false)
        {
            if (_device == null)
                _device = new CoreOpticalSlave(actchannel.GetConnectionParameters(), actchannel, IsMasterFeatureSupported, _rfIndex, _slaveIndex, true, _deviceParameters);

            return _device?.DeviceWork(refreshmodeauto, refreshnow, actchannel, readIDList) ?? false;
        }

        public bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_device == null)
                _device = new CoreOpticalSlave(actchannel.GetConnectionParameters(), actchannel, IsMasterFeatureSupported, _rfIndex, _slaveIndex, true, _deviceParameters);

            return _device?.DeviceWork(refreshmodeauto, refreshnow, actchannel, null) ?? false;
        }

        public int GetModuleIndex()
        {
            // Packs both indexes into one number: RF 2, slave 3 gives 23. It stays unique only
            // while the slave index is 0 to 9; RF 1, slave 10 gives 20, the same as RF 2, slave 0.
            return _rfIndex * 10 + _slaveIndex;
        }


        public string GetModuleType()
        {
            // Empty until a device exists, as are the serial and Iden getters below.
            return _device == null ? string.Empty : _device.GenProps.DeviceType.FieldObject.MomText;
        }

        public string GetModuleSerial()
        {
            return _device == null ? string.Empty : _device.GenProps.SerialNumber.FieldObject.MomText;
        }

        public string GetModuleIden()
        {
            return _device == null ? string.Empty : _device.GenProps.Iden.FieldObject.MomText;
        }

        public UserControl GetSubControl()
        {
            return new SubMainScreen();
        }

        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            return _device?.ParseCommand(command, commandvalue1, commandvalue2, commandParameters) ?? false;
        }

        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            // Always reports an address; the amp index is always 0.
            rfIndex = _rfIndex;
            SlaveIndex = _slaveIndex;
            ampIndex = 0;
            return true;
        }

        public bool HasAnyError()
        {
            // True if any center alarm state is set; false without a device.
            return _device?.CenterAlarm.GetAlarmStateList().Any(x => x) ?? false;
        }

        public List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            // Needs a device: _device is used here without a null check. A failure in any block
            // returns null for the whole list, not a partial one.
            List<Tuple<int, DevParamBlock>> actblocks = _device.DeviceBlocks;
            List<object> blockconfiglist = new List<object>();
            if (actblocks != null)
                foreach (var block in actblocks)
                {
                    if (block != null)
                        try
                        {
                            blockconfiglist.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            // The message box appears only with a debugger attached.
                            if (System.Diagnostics.Debugger.IsAttached)
                                MessageBox.Show($"GetConfig Error! {block.Item2?.ToString()}");
                            return null;
                        }

                }
            // Cast throws InvalidCastException if any field config entry is not ISNMP.
            return blockconfiglist.Cast<ISNMP>().ToList();
        }
        /// <summary>
        /// Starts the plugin. Connects to the optical slave device.
        /// </summary>
        /// <param name="connection">Connection object. Holds connection parameters and can be used for communication.</param>
        /// <param name="getSubModule"></param>
        /// <param name="dispatch"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            StopPlugin();
            try
            {
                _device = new CoreOpticalSlave(connection.GetConnectionParameters(), connection, IsMasterFeatureSupported, _rfIndex, _slaveIndex, false, _deviceParameters);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Only "DeviceType" entries count, each adding 100 or 0. A null or empty dictionary gives
        /// 0.
        /// </summary>
        public int GetCompatibility(Dictionary<string, string> parameters)
        {
            var compatibilityPercent = 0;


            if (parameters != null && parameters.Count > 0)
            {
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    switch (parameter.Key)
                    {
                        case "DeviceType":
                            compatibilityPercent += ((parameter.Value.Contains("RTF42") ||
                                parameter.Value.Contains("RTF54") ||
                                parameter.Value.Contains("RTF52") ||
                                parameter.Value.Contains("RTF51") ||
                                parameter.Value.Contains("RTF49") ||
                                parameter.Value.Contains("RTF48") ||
                                parameter.Value.Contains("RTF47") ||
                                parameter.Value.Contains("RTF46") ||
                                parameter.Value.Contains("RTF45") ||
                                parameter.Value.Contains("RTF44") ||
                                parameter.Value.Contains("RTF35") ||
                                parameter.Value.Contains("MRU-24-WM") ||
                                parameter.Value.Contains("RTF43") ||
                                parameter.Value.Contains("RTF36") ||
                                parameter.Value.Contains("RTF34") ||
                                parameter.Value.Contains("RTF28") ||
                                parameter.Value.Contains("RTF32") ||
                                parameter.Value.Contains("RTF26"))
                                ? 100 : 0);
                            break;
                    }

                }
            }
            return compatibilityPercent;
        }

        /// <summary>
        /// Defaults are RF 1, slave 1 and BRTF45. A failed TryParse sets that index to 0, not back
        /// to 1. An unknown DeviceType gives the base parameters rather than BRTF45.
        /// </summary>
        public ISubModule CreateSubModule(Dictionary<string, string> pluginParameters)
        {
            int rfIndex = 1;
            int slaveIndex = 1;

            IParam slaveParameters = new BRTF45Parameters();

            if (pluginParameters != null && pluginParameters.Count > 0)
            {
                foreach (KeyValuePair<string, string> parameter in pluginParameters)
                {
                    switch (parameter.Key)
                    {
                        case "RFIndex":
                            Int32.TryParse(parameter.Value, out rfIndex);
                            break;

                        case "SlaveIndex":
                            Int32.TryParse(parameter.Value, out slaveIndex);
                            break;
                        case "DeviceType":
                            slaveParameters = InitParametersByType(parameter.Value);
                            break;

                    }

                }
            }

            return new PluginOpticalSlave(rfIndex, slaveIndex, IsMasterFeatureSupported, slaveParameters);
        }

        /// <summary>
        /// Gives the saved screen shots of the module.
        /// </summary>
        /// <returns>List of paths of screen shot files.</returns>
        public List<string> GetScreenShots()
        {
            // Null when no device exists.
            return _device?.GetScreenShots();

        }

        #endregion

        /// <summary>
        /// Adds function pointer used in checking the features and limits of the master module.
        /// </summary>
        /// <param name="isMasterFuncSupported">Function pointer. Points to a function that encapsulates the master module's feature checking method.</param>
        public void AddFeatureChecker(IsFeatureSupported isMasterFuncSupported)
        {
            // Null is ignored, so an earlier checker stays in place.
            if (isMasterFuncSupported == null)
                return;

            // Save the function pointer to a global variable so that it can be used when needed.
            IsMasterFeatureSupported = isMasterFuncSupported;
        }
        /// <summary>
        /// Re-evaluates feature parameters. Does nothing.
        /// </summary>
        public void ReEvaluateFeatures()
        {
        }
    }
}
