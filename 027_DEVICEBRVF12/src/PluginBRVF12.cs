/*
 * Wraps one device core behind the plugin, sub-module, statistics and option interfaces. Detection
 * answers SNMP channels only. Compatibility either copies the parameter set and hardware number
 * from a found DetectMessage, or scores a parameter dictionary by its device-type text.
 * StartPlugin, or the first ReadAndSyncData call, creates the CoreBRVF12 from the stored RF index,
 * slave index and parameter set, and most queries return empty or false while no core exists.
 * CreateSubModule builds a new instance from a parameter dictionary, and stopping or disposing
 * stops the core but keeps the reference.
 */
#region Using Directives

using EllaNix;

using DEVICE_BRVF12.UserControls;
using CommonHelpers.ViewHelpers;
using MelveTro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

#endregion

namespace DEVICE_BRVF12
{
    public class PluginBRVF12 : IPlugin, ISubModule, IDisposable, IModuleCore, IStatistics, IOption
    {
        /// <summary>
        /// The RF and slave addresses default to 1. They go to every core this instance creates and
        /// are combined in GetModuleIndex.
        /// </summary>
        private int _rfIndex;
        private int _slaveIndex;
        private CoreBRVF12 _device;
        /// <summary>
        /// Set by the list overload of GetCompatibility from a found DetectMessage. The V2
        /// StartPlugin writes it into the connection parameters under HWVERSION, and it stays an
        /// empty Version if no device was found.
        /// </summary>
        private Version _detectedHwNumber = new Version();
        /// <summary>
        /// The parameter set given to every new core. It comes from the constructor, or is replaced
        /// when GetCompatibility finds a device.
        /// </summary>
        protected IParam _deviceParameters = new BRVFBaseParameters();

        public PluginBRVF12()
        {
            _rfIndex = 1;
            _slaveIndex = 1;
        }

        public PluginBRVF12(int rfIndex, int slaveIndex, IParam param = null)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // A null argument falls back to the base parameter set, so the core is never built
            // with a null set.
            _deviceParameters = param ?? new BRVFBaseParameters();
        }

        public CoreBRVF12 Device => _device;

        /// <summary>
        /// Null when there is no core yet, not an empty dictionary.
        /// </summary>
        public Dictionary<ParameterState, bool> ModuleState => Device?.ValidateParameters();

        public PluginState GetPluginState()
        {
            if (_device != null)
                return _device.GetCoreState();
            // Without a core, the enum's zero value is returned.
            return (PluginState)0;
        }

        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Any running core is stopped before it is replaced. The stop result is ignored, so a
            // failed stop does not block the restart.
            StopPlugin();

            try
            {
                _device = new CoreBRVF12(connection.GetConnectionParameters(), connection, _rfIndex, _slaveIndex, false, _deviceParameters);
                return true;
            }
            catch (Exception)
            {
                // If creating the core throws, the assignment never happens, and _device still
                // holds the previous, already stopped core.
                return false;
            }
        }
        public bool StopPlugin(params object[] parameters)
        {
            // True when there is no core, otherwise whatever the core's Stop reports.
            return _device == null || _device.Stop();
        }

        public UserControl GetMainControl()
        {
            return new MainScreen();
        }

        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            switch (actchannel)
            {
                // Only SNMP v2 and v3 produce a single DetectMessage built from the channel
                // parameters. Every other channel gives a null list and false.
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
            foreach (IDetectMessage message in parameters)
            {
                // The exact type is compared, so subclasses of DetectMessage are skipped. The
                // first message that reports a found device wins: its parameters and hardware
                // number replace the stored ones and the score is 100. With no such message the
                // score is 0.
                if (message.GetType().Equals(typeof(DetectMessage)) && ((message as DetectMessage).DevFound))
                {

                    _deviceParameters = (message as DetectMessage).GetDeviceParameters();
                    _detectedHwNumber = (message as DetectMessage).GetHardwareNumber();
                    return 100;
                }
            }
            return 0;
        }
        public void Dispose()
        {
            _device?.Stop();
        }


        /// <summary>
        /// Each check overwrites the previous one, so the last matching name in this order wins. A
        /// type text containing both "BRSD10" and "BRVF12" gets BRVF12Parameters, and text matching
        /// none keeps the base set. Matching is case-sensitive.
        /// </summary>
        protected IParam InitParametersByType(string deviceType)
        {
            IParam parameters = new BRVFBaseParameters();
            if (deviceType.Contains("BRSD10")) parameters = new BRVF12.BRSD10Parameters();
            if (deviceType.Contains("BRSD11")) parameters = new BRVF12.BRSD11Parameters();
            if (deviceType.Contains("BRSF10")) parameters = new BRVF12.BRSF10Parameters();
            if (deviceType.Contains("BRVF12")) parameters = new BRVF12.BRVF12Parameters();
            if (deviceType.Contains("BRSC14")) parameters = new BRVF12.BRSC14Parameters();
            if (deviceType.Contains("BRRV10")) parameters = new BRVF12.BRRV10Parameters();
            return parameters;
        }

        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            // The out dictionary is never filled. Callers only get the boolean.
            parameterStates = null;
            int inValid = 0;

            if (Device != null)
            {
                // Sums the latch-alarm counts of the four state groups. For example, 0 + 1 + 0 + 0
                // = 1 makes the result false. Without a core the sum stays 0, so the result is
                // true.
                inValid = Device.DeviceMainState.IsLatchAlarm + Device.PowerManagerState.IsLatchAlarm + Device.NetworkSettingsState.IsLatchAlarm + Device.SNMPSettingsState.IsLatchAlarm;
            }

            return inValid == 0;
        }

        public List<SupportedDevice> GetSupportedDevices()
        {
            // Three device types are listed, each reachable over SNMPV2 only.
            return new List<SupportedDevice>
            {
                new SupportedDevice("BRVF12", new List<CommunicationChannels> { CommunicationChannels.SNMPV2 }),
                new SupportedDevice("BRSC14", new List<CommunicationChannels> { CommunicationChannels.SNMPV2 }),
                new SupportedDevice("BRRV10", new List<CommunicationChannels> { CommunicationChannels.SNMPV2 })
            };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            // No unique IDs are reported, and false is always returned.
            uniqueIDs = null;
            return false;
        }

        public bool ReadAndSyncData(List<int> readIDList, IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_device == null)
            {
                // The core is created lazily, with true as its fifth argument where StartPlugin
                // passes false. Later calls reuse this core even with a different channel, but
                // each call hands its channel to DeviceWork.
                _device = new CoreBRVF12(actchannel.GetConnectionParameters(), actchannel, _rfIndex, _slaveIndex, true, _deviceParameters);
            }
            return _device?.DeviceWork(refreshmodeauto, refreshnow, actchannel, readIDList) ?? false;
        }

        public bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_device == null)
            {
                _device = new CoreBRVF12(actchannel.GetConnectionParameters(), actchannel, _rfIndex, _slaveIndex, true, _deviceParameters);
            }
            return _device?.DeviceWork(refreshmodeauto, refreshnow, actchannel) ?? false;
        }

        #region ISubModule

        public int GetModuleIndex()
        {
            // Encodes the address as RF × 10 + slave, so RF 2 and slave 3 give 23. The code is
            // unique only while the slave index stays within 0–9.
            return _rfIndex * 10 + _slaveIndex;
        }

        public string GetModuleType()
        {
            // Without a core the type, serial and identifier getters all return an empty string
            // instead of reading the core's general properties.
            if (_device == null) return string.Empty;
            return _device.GenProps.DeviceType.FieldObject.MomText;
        }

        public string GetModuleSerial()
        {
            if (_device == null) return string.Empty;
            return _device.GenProps.SerialNumber.FieldObject.MomText;
        }

        public string GetModuleIden()
        {
            if (_device == null) return string.Empty;
            return _device.GenProps.Iden.FieldObject.MomText;
        }

        public UserControl GetSubControl()
        {
            return new SubMainScreen();
        }

        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            // Only the command code and the two string values are passed to the core. Without a
            // core the result is false.
            return _device?.ParseCommand(command, commandvalue1, commandvalue2) ?? false;
        }

        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = _rfIndex;
            SlaveIndex = _slaveIndex;
            // The amplifier index is fixed at 1, and the address is always reported as present.
            ampIndex = 1;
            return true;
        }
        #endregion

        #region BHE

        public bool HasAnyError()
        {
            // The non-short-circuit | evaluates both sides. The result is true if any amplifier
            // reports an error or any centre alarm flag is set, and false when there is no core.
            return (Device?.HasAnyAmpError() ?? false) | (_device?.CenterAlarm.GetAlarmStateList().Any(x => x) ?? false);
        }

        public List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            // Field configs are collected block by block in list order, and null blocks are
            // skipped.
            List<Tuple<int, DevParamBlock>> deviceBlocks = _device.DeviceBlocks;
            List<object> configList = new List<object>();
            if (deviceBlocks != null)
                foreach (Tuple<int, DevParamBlock> block in deviceBlocks)
                {
                    if (block != null)
                        try
                        {
                            configList.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            // When a debugger is attached, the failing block is also shown in a
                            // message box before returning.
                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Windows.MessageBox.Show($"GetConfig Error! {block.Item2}");

                            // One failing block discards everything collected so far, and the
                            // caller gets null rather than a partial list.
                            return null;
                        }
                }

            // Cast throws InvalidCastException if any collected entry is not an ISNMP.
            return configList.Cast<ISNMP>().ToList();
        }
        #endregion

        #region V2

        #region Interfaces

        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            StopPlugin();

            try
            {
                // The detected hardware number is added to the connection parameters under
                // HWVERSION before they are read again for the core. An exception here is caught
                // below and makes the start return false.
                connection.GetConnectionParameters().Add("HWVERSION", _detectedHwNumber.ToString());
                // The sub-module lookup is passed to the core. The dispatch action and the extra
                // parameters are not passed on.
                _device = new CoreBRVF12(connection.GetConnectionParameters(), connection, _rfIndex, _slaveIndex, false, _deviceParameters, getSubModule);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int GetCompatibility(Dictionary<string, string> parameters)
        {
            int similarity = 0;
            // A null or empty dictionary scores 0.
            if (parameters == null || parameters.Count <= 0) return similarity;

            foreach (KeyValuePair<string, string> keyValuePair in parameters)
            {
                switch (keyValuePair.Key)
                {
                    case "DeviceType":
                        // A DeviceType value containing any of the six names adds 110, and
                        // anything else adds 0. Dictionary keys are unique, so the highest score
                        // is 110. Serial, remark and hardware-version keys do not affect the
                        // score.
                        similarity += keyValuePair.Value.Contains("BRSC14")
                            || keyValuePair.Value.Contains("BRRV10")
                            || keyValuePair.Value.Contains("BRSD10")
                            || keyValuePair.Value.Contains("BRSD11")
                            || keyValuePair.Value.Contains("BRSF10")
                            || keyValuePair.Value.Contains("BRVF12") ? 110 : 0;
                        break;

                    case "DeviceSerial":
                    case "Remark":
                    case "HwVersion":
                        break;
                }
            }

            return similarity;
        }

        public ISubModule CreateSubModule(Dictionary<string, string> pluginParameters)
        {
            int rfIndex = 1;
            int slaveIndex = 1;
            string deviceHw = string.Empty;

            // With no parameters, a default instance is returned, with RF 1, slave 1, the base set
            // and no HWVERSION value.
            if (pluginParameters == null || pluginParameters.Count <= 0) return new PluginBRVF12();
            IParam param = new BRVFBaseParameters();

            foreach (KeyValuePair<string, string> keyValuePair in pluginParameters)
            {
                switch (keyValuePair.Key)
                {
                    case "RFIndex":
                        // A failed TryParse sets the out value to 0, so a non-numeric "RFIndex"
                        // gives index 0, not the default 1. The same holds for SlaveIndex.
                        int.TryParse(keyValuePair.Value, out rfIndex);
                        break;

                    case "SlaveIndex":
                        int.TryParse(keyValuePair.Value, out slaveIndex);
                        break;

                    case "DeviceType":
                        param = InitParametersByType(keyValuePair.Value);
                        break;

                    case "HwVersion":
                        deviceHw = keyValuePair.Value;
                        break;
                }
            }

            // HWVERSION is always set, to an empty string when no "HwVersion" entry was given.
            param.SetValue("HWVERSION", "", "", deviceHw);
            return new PluginBRVF12(rfIndex, slaveIndex, param);
        }

        public List<string> GetScreenShots()
        {
            // Screenshots are not supported, and every call throws.
            throw new NotSupportedException();
        }

        #endregion

        #region IStatistics

        public bool IsSupported
        {
            get
            {
                // Statistics count as supported only once a core exists.
                if (Device != null)
                {
                    return true;
                }
                return false;
            }
        }

        public bool TryGetPacketsLost(out object packetLoss)
        {
            // None of the four statistics is available. Each getter returns false with a null or
            // false out value.
            packetLoss = null;
            return false;
        }

        public bool TryGetPacketsSent(out object packetsSent)
        {
            packetsSent = null;
            return false;
        }

        public bool TryGetOpticalLoss(out object opticalLoss)
        {
            opticalLoss = null;
            return false;
        }

        public bool TryGetOpticalAlarm(out bool isAlarm)
        {
            isAlarm = false;
            return false;
        }


        #endregion IStatistics

        #region IOption

        public bool IsOptionSupported(int optionId)
        {
            // Every option ID is reported as supported.
            return true;
        }

        #endregion IOption

        #endregion V2
    }
}
