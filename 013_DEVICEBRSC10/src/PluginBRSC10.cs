/*
 * Adapts one device core object, held in _device, to the host's plugin and submodule interfaces,
 * and maps a status string to a colour for WPF bindings. The core is created by either StartPlugin
 * overload, or on demand by ReadAndSyncData, using the stored rf and slave indexes. StartPlugin
 * stops any existing core before it replaces it. Most queries fall back to a default value while
 * no core exists.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using DEVICE_BRSC10.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRSC10
{
    public class PluginBRSC10 : IPlugin, ISubModule
    {
        /// <summary>
        /// The address indexes default to 1 and are fixed at construction; they feed the core
        /// constructor, GetModuleIndex and HasAddress.
        /// </summary>
        private int _rfIndex = 1;
        private int _slaveIndex = 1;

        /// <summary>
        /// Stays null until StartPlugin or ReadAndSyncData assigns it.
        /// </summary>
        private CoreBRSC10 _device = null;

        public PluginBRSC10() { }

        public PluginBRSC10(int rfIndex, int slaveIndex)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
        }

        public CoreBRSC10 Device => _device;
        #region Plugin Interface
        public PluginState GetPluginState()
        {
            // With no core yet, the state reported is INITIAL.
            return _device?.GetCoreState() ?? PluginState.INITIAL;
        }
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // The old core is stopped first. If the constructor then throws, _device still refers
            // to that stopped core and false is returned.
            StopPlugin();
            try
            {
                _device = new CoreBRSC10(connection.GetConnectionParameters(), connection, _rfIndex, _slaveIndex, false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool StopPlugin(params object[] parameters)
        {
            // With no core, stopping counts as successful.
            return _device?.Stop() ?? true;
        }
        public UserControl GetMainControl()
        {
            return new MainScreen();
        }
        public bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages)
        {
            // Only TCPIP and UDP produce a detect message, built from the channel parameters; any
            // other channel yields a null list and false.
            if (actchannel == CommunicationChannels.TCPIP || actchannel == CommunicationChannels.UDP)
            {
                messages = new List<IDetectMessage>();
                messages.Add(new DetectMessage(actchannel, channelparameters));
                return true;
            }
            else
            {
                messages = null;
                return false;
            }
        }
        public int GetCompatibility(List<IDetectMessage> parameters)
        {
            foreach (IDetectMessage actmessage in parameters)
            {
                // The exact type is compared, so a subclass of DetectMessage does not match. The
                // first found device scores 10, and an empty list scores 0.
                if (actmessage.GetType().Equals(typeof(DetectMessage)) && (actmessage as DetectMessage).DevFound)
                {
                    return 10;
                }
            }
            return 0;
        }
        public void Dispose()
        {
            _device?.Stop();
        }
        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;
            int latchedalarm = 0;
            // Without a core the sum stays 0, so the state is valid.
            if(Device != null)
            {
                // The latched-alarm counters of four state blocks are summed, and the state is
                // valid only at zero; for example 0+1+0+0 gives 1, which returns false. The out
                // dictionary is always null.
                latchedalarm = Device.DeviceMainState.IsLatchAlarm +
                Device.PowerManagerState.IsLatchAlarm +
                Device.NetworkSettingsState.IsLatchAlarm +
                Device.SNMPSettingsState.IsLatchAlarm;
            }
            return (latchedalarm == 0);
        }
        public List<SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice>() { new SupportedDevice("BRSC10", new List<CommunicationChannels>() { CommunicationChannels.TCPIP }) };
        }
        #endregion
        #region Submodule

        public Dictionary<ParameterState, bool> ModuleState => null;

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            uniqueIDs = null;
            return false;
        }
        public bool ReadAndSyncData(List<int> readIDList, IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            return this.ReadAndSyncData(actchannel, refreshmodeauto, refreshnow);
        }
        public bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            // A core created here passes true as its last constructor argument, whereas
            // StartPlugin passes false.
            if(_device == null)
                _device = new CoreBRSC10(actchannel.GetConnectionParameters(), actchannel, _rfIndex, _slaveIndex, true);
            return _device?.DeviceWork(refreshmodeauto, refreshnow, actchannel) ?? false;
        }
        public int GetModuleIndex()
        {
            // The code is rfIndex*10+slaveIndex, so rf 2 and slave 3 give 23; codes stay distinct
            // only while slaveIndex is 0–9.
            return _rfIndex * 10 + _slaveIndex;
        }
        public string GetModuleType()
        {
            // These identity getters return an empty string until a core exists.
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
            // Without a core, every command reports failure.
            return _device?.ParseCommand(command, commandvalue1, commandvalue2) ?? false;
        }
        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = _rfIndex;
            SlaveIndex = _slaveIndex;
            // There is no amplifier level, so ampIndex is 0 and an address is always reported.
            ampIndex = 0;
            return true;
        }
        public bool HasAnyError()
        {
            // Reports an error when any entry of the alarm state list is true; with no core it
            // reports false.
            return _device?.CenterAlarm.GetAlarmStateList().Any(x => x) ?? false;
        }

        public List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            var devicelist = _device.DeviceBlocks;
            List <object> result = new List<object>();
            if (devicelist != null)
            {
                // Field configs are gathered from Item2 of each non-null block in order.
                foreach (var pair in devicelist)
                {
                    if (pair != null)
                    {
                        try { result.AddRange((pair.Item2.GetFieldConfig(bheuser, onlyconfig)));}
                        catch (Exception)
                        {
                            // On any exception the whole result is dropped and null is returned;
                            // the message box appears only while a debugger is attached.
                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Windows.MessageBox.Show(String.Format("GetConfig Error! {0}", pair.Item2?.ToString()));
                            return null;
                        }
                    }
                }
            }
            // Every collected object must be an ISNMP, otherwise the cast throws here.
            return result.Cast<ISNMP>().ToList();
        }

        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch, params object[] parameters)
        {
            StopPlugin();
            try
            {
                // Same replacement sequence as the other StartPlugin overload, including stopping
                // any existing core first.
                _device = new CoreBRSC10(connection.GetConnectionParameters(), connection, _rfIndex, _slaveIndex, false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int GetCompatibility(Dictionary<string, string> parameters)
        {
            return 0;
        }

        public ISubModule CreateSubModule(Dictionary<string, string> pluginParameters)
        {
            return null;
        }

        public List<string> GetScreenShots()
        {
            return null;
        }
        #endregion
    }
    /// <summary>
    /// Binding converter that turns a status into a colour string. Only the exact, case-sensitive
    /// text "ENABLED" selects the first colour; null and any other value select the second.
    /// </summary>
    internal class TrapConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value?.ToString() == "ENABLED")
            {
                return "#48ad69"; // green
            }
            return "#da192f"; // red
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one-way; returning UnsetValue tells the binding that no source value
            // is produced.
            return DependencyProperty.UnsetValue;
        }
    }
}
