using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using DEVICE_Amplifiers.Amplifier;
using DEVICE_Amplifiers.Amplifier.ParameterBlocks;
using DEVICE_Amplifiers.UserControls;
using EllaNix;
using MelveTro;

namespace DEVICE_Amplifiers
{
    /// <summary>
    /// The amplifier sub-module of a master unit: the master's getSubModule factory creates it from
    /// the sub-module settings (DeviceType, RFIndex, SlaveIndex, AmpIndex, SECOND_DRYMASK_SUPPORT),
    /// and it runs one CoreAmplifier with the parameter set of the model.
    /// </summary>
    public class AmplifierModule : ISubModule, IModuleCore
    {
        private int _rfIndex;
        private int _slaveIndex;
        private int _ampIndex;
        private IParam _deviceParameters;
        private CoreAmplifier _device;

        public AmplifierModule() : this(1, 1, 1)
        {
        }

        public AmplifierModule(int rfIndex, int slaveIndex, int ampIndex, IParam param = null)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _ampIndex = ampIndex;
            _deviceParameters = param ?? new AmplifierBaseParameters();
        }

        public Dictionary<ParameterState, bool> ModuleState => _device?.ModuleState;

        /// <summary>
        /// Scores 110 for a DeviceType naming one of the amplifier models; other keys add nothing.
        /// </summary>
        public int GetCompatibility(Dictionary<string, string> parameters)
        {
            int similarity = 0;
            if (parameters == null || parameters.Count <= 0) return similarity;

            foreach (KeyValuePair<string, string> keyValuePair in parameters)
            {
                switch (keyValuePair.Key)
                {
                    case "DeviceType":
                        similarity += keyValuePair.Value.Contains("BBGN10")
                            || keyValuePair.Value.Contains("BRRV25")
                            || keyValuePair.Value.Contains("BRRV30") ? 110 : 0;
                        break;
                }
            }

            return similarity;
        }

        public ISubModule CreateSubModule(Dictionary<string, string> pluginParameters)
        {
            int rfIndex = 1;
            int slaveIndex = 1;
            int ampIndex = 1;
            string deviceType = string.Empty;
            string secondDryMaskSupport = string.Empty;

            if (pluginParameters != null)
                foreach (KeyValuePair<string, string> keyValuePair in pluginParameters)
                {
                    switch (keyValuePair.Key)
                    {
                        case "RFIndex":
                            int.TryParse(keyValuePair.Value, out rfIndex);
                            break;
                        case "SlaveIndex":
                            int.TryParse(keyValuePair.Value, out slaveIndex);
                            break;
                        case "AmpIndex":
                            int.TryParse(keyValuePair.Value, out ampIndex);
                            break;
                        case "DeviceType":
                            deviceType = keyValuePair.Value;
                            break;
                        case AmplifierBaseParameters.SECOND_DRYMASK_SUPPORT_ID:
                            secondDryMaskSupport = keyValuePair.Value;
                            break;
                    }
                }

            // The master hands its own second dry contact feature; the core builds its alarm block
            // (and GetSubControl its screen) with the second dry mask when it is "True".
            IParam param = InitParametersByType(deviceType);
            param.SetValue(AmplifierBaseParameters.SECOND_DRYMASK_SUPPORT_ID, "", "", secondDryMaskSupport);
            return new AmplifierModule(rfIndex, slaveIndex, ampIndex, param);
        }

        private static IParam InitParametersByType(string deviceType)
        {
            if (deviceType.Contains("BBGN10")) return new BBGN10Parameters();
            if (deviceType.Contains("BRRV25")) return new BRRV25Parameters();
            if (deviceType.Contains("BRRV30")) return new BRRV30Parameters();
            return new AmplifierBaseParameters();
        }

        public bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_device == null)
            {
                _device = new CoreAmplifier(actchannel.GetConnectionParameters(), _rfIndex, _slaveIndex, _ampIndex, false, _deviceParameters);
            }
            return _device.DeviceWork(refreshmodeauto, refreshnow, actchannel);
        }

        /// <summary>
        /// The core reads all its blocks each cycle, so readIDList is not used.
        /// </summary>
        public bool ReadAndSyncData(List<int> readIDList, IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            return ReadAndSyncData(actchannel, refreshmodeauto, refreshnow);
        }

        public int GetModuleIndex()
        {
            return _ampIndex;
        }

        public string GetModuleType()
        {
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

        /// <summary>
        /// The alarm mask screen of the core's alarm block; the extended one where the block has a
        /// second dry contact.
        /// </summary>
        public UserControl GetSubControl()
        {
            UserControl control = _device?.CenterAlarm is CenterAlarmsSecondDryContact ? new UC_AlarmManagementExtended() : new UC_AlarmManagement();
            control.DataContext = _device?.CenterAlarm;
            return control;
        }

        public bool HasAnyError()
        {
            return _device?.HasAnyError() ?? false;
        }

        public List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            List<object> configList = new List<object>();
            foreach (Tuple<int, CommonDeviceModules.ParameterBlock.DevParamBlock> block in _device.DeviceBlocks)
            {
                configList.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
            }
            return configList.Cast<ISNMP>().ToList();
        }

        public List<string> GetScreenShots()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The core answers the RF index (and slave index 0) once it exists; the amplifier index is
        /// the module's own.
        /// </summary>
        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = _rfIndex;
            SlaveIndex = _slaveIndex;
            ampIndex = _ampIndex;
            return _device?.HasAddress(out rfIndex, out SlaveIndex) ?? true;
        }

        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            return _device?.ParseCommand(command, commandvalue1, commandvalue2, commandParameters) ?? false;
        }
    }
}
