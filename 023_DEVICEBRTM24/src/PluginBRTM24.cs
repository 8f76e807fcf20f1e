/*
 * Adapts one BRTM24 device to the host's plugin, sub-module and detection interfaces. Detection
 * comes first: GetDetectMessage hands out a DetectMessage for SNMPv2 channels, the host executes
 * it, and GetCompatibility scores the result. StartPlugin, or the first ReadAndSyncData, then
 * creates a CoreBRTM24 from the connection. Most other members forward to that single _device
 * instance and return empty, null or false values while it is absent. The sub-module address is
 * fixed at RF index 1 and slave index 1.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using SmallUCLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace DEVICE_BRTM24
{
    public class PluginBRTM24 : IPlugin, IDisposable, ISubModule, IModuleCore
    {
        /// <summary>
        /// Fixed address parts, set to 1 in the constructor and never changed here; GetModuleIndex
        /// and HasAddress report them.
        /// </summary>
        int _rfIndex;
        int _slaveIndex;
        CoreBRTM24 _device;
        public CoreBRTM24 Device { get { return _device; } }
        public PluginBRTM24()
        {
            _rfIndex = 1;
            _slaveIndex = 1;
        }

        public Dictionary<ParameterState, bool> ModuleState
        {
            get
            {
                // Null while no device has been created.
                return Device?.ValidateParameters();
            }
        }
        public EllaNix.PluginState GetPluginState()
        {
            return Device != null ? Device.GetCoreState() : PluginState.INITIAL;
        }
        public bool StartPlugin(IConnection connection, params object[] parameters)
        {
            // Stops any previous device first and ignores that result. If the constructor below
            // throws, false is returned and _device still refers to the previous, stopped
            // instance.
            StopPlugin();
            try
            {
                _device = new CoreBRTM24(connection.GetConnectionParameters(), connection);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool StopPlugin(params object[] parameters)
        {
            // True when there is nothing to stop; otherwise the device's own Stop result.
            return _device == null || _device.Stop();
        }

        public UserControl GetMainControl()
        {
            return new UserControls.MainScreen();
        }

        #region Detect Interface
        public bool GetDetectMessage(MelveTro.CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<MelveTro.IDetectMessage> messages)
        {
            // Only SNMPV2 channels get a probe; for any other channel, messages is null and false
            // is returned.
            if (actchannel == CommunicationChannels.SNMPV2)
            {

                messages = new List<MelveTro.IDetectMessage>();
                messages.Add(new DetectMessage(actchannel, channelparameters));
                return true;

            }
            messages = null;
            return false;
        }
        public int GetCompatibility(List<MelveTro.IDetectMessage> parameters)
        {
            // Matches the exact DetectMessage type, not subclasses, and returns ScorePara for the
            // first probe that found a device. Probes that were never executed report DevFound
            // false and add nothing.
            foreach (IDetectMessage par in parameters)
            {
                if (par.GetType().Equals(typeof(DetectMessage)))
                {
                    if ((par as DetectMessage).DevFound)
                        return (int)EllaNix.PluginScore.ScorePara;
                }
            }
            return (int)EllaNix.PluginScore.ScoreNoMatch;
        }

        #endregion
        public void Dispose()
        {
            // Stops the device but keeps the reference, so later calls still reach the stopped
            // instance.
            if (_device != null)
                _device.Stop();
        }

        public bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates)
        {
            parameterStates = null;
            int erroralarm = 0;
            // The latch alarm count of the device's main state. Any non-zero count means
            // invalid, and with no device the result is valid. parameterStates is always null.
            if (Device != null)
                erroralarm = Device.DeviceMainState.IsLatchAlarm;
            return erroralarm == 0;
        }

        public List<EllaNix.SupportedDevice> GetSupportedDevices()
        {
            return new List<SupportedDevice> { new SupportedDevice("BRTM24", new List<CommunicationChannels> { CommunicationChannels.SNMPV2 }) };
        }

        public bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs)
        {
            // With no device, the first Add throws NullReferenceException; the catch turns that
            // into a null dictionary and a false result.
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
            }
            return false;
        }

        public bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            // Creates the device lazily on first use; unlike StartPlugin, an exception from the
            // constructor is not caught here.
            if (_device == null)
                _device = new CoreBRTM24(actchannel.GetConnectionParameters(), actchannel);
            return _device?.DeviceWork(refreshmodeauto, refreshnow) ?? false;
        }
        public bool ReadAndSyncData(List<int> readIDList, IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            // Same as the overload above, but passes readIDList on to DeviceWork.
            if (_device == null)
                _device = new CoreBRTM24(actchannel.GetConnectionParameters(), actchannel);
            return _device?.DeviceWork(refreshmodeauto, refreshnow, readIDList) ?? false;
        }

        #region ISubModule Interface
        public int GetModuleIndex()
        {
            // Packs the two indices as rf*10+slave; with both at 1 this gives 11.
            return _rfIndex * 10 + _slaveIndex;
        }

        public string GetModuleType()
        {
            // The type, serial and identification getters return an empty string until a device
            // exists.
            if (_device == null)
                return string.Empty;
            return _device.GenProps.DeviceType.FieldObject.MomText;
        }

        public string GetModuleSerial()
        {
            if (_device == null)
                return string.Empty;
            return _device.GenProps.SerialNumber.FieldObject.MomText;
        }
        public string GetModuleIden()
        {
            if (_device == null)
                return string.Empty;
            return _device.GenProps.Iden.FieldObject.MomText;
        }
        public UserControl GetSubControl()
        {
            return new UserControls.SubMainScreen();
        }

        public bool HasAnyError()
        {
            // True when any entry in the central alarm state list is set; false when there is no
            // device.
            return _device?.CenterAlarm.GetAlarmStateList().Any(x => x) ?? false;
        }

        public List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            // Requires a created device, because _device is dereferenced without a null check.
            List<Tuple<int, DevParamBlock>> fb = _device.DeviceBlocks;
            List<object> retfieldlist = new List<object>();
            if (fb != null)
            {
                foreach (Tuple<int, DevParamBlock> tup in fb)
                {
                    // Null tuples are skipped. A block that throws aborts the whole list and
                    // returns null, showing a message box only when a debugger is attached.
                    if (tup != null)
                    {
                        try
                        {
                            retfieldlist.AddRange(tup.Item2.GetFieldConfig(bheuser, onlyconfig));
                        }
                        catch (Exception)
                        {
                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Windows.MessageBox.Show(String.Format("GetConfig Error! {0}", tup.Item2?.ToString()));
                            return null;
                        }
                    }
                }
            }
            // Cast throws InvalidCastException if a block returned an object that does not
            // implement ISNMP.
            return retfieldlist.Cast<ISNMP>().ToList();

        }

        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            // Reports the fixed indices with amplifier index 0, and always returns true.
            rfIndex = _rfIndex;
            SlaveIndex = _slaveIndex;
            ampIndex = 0;
            return true;
        }
        #endregion ISubModule Interface
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "", Dictionary<CommandParameterID, object> commandParameters = null)
        {
            // False when there is no device; otherwise the device's own parsing result.
            return _device?.ParseCommand(command, commandvalue1, commandvalue2, commandParameters) ?? false;
        }

        public int GetCompatibility(Dictionary<string, string> parameters)
        {
            //Devicetype                                Geräteauswahl und modulauswahl
            int ret = 0;
            // Only the DeviceType key scores: a value containing RTM24 adds ScorePara, every other
            // key adds 0, and a null or empty dictionary yields 0. For example, DeviceType
            // "BRTM24" plus any DeviceSerial gives ScorePara.
            if (parameters != null)
            {
                if (parameters.Count > 0)
                {
                    foreach (var actpar in parameters)
                    {

                        switch (actpar.Key)
                        {
                            case "DeviceType":
                                ret += actpar.Value.Contains("RTM24") ? (int)EllaNix.PluginScore.ScorePara : 0;
                                break;
                            case "DeviceSerial":
                                break;
                            case "Remark":
                                break;
                            case "HwVersion":
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return ret;
        }

        public bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<System.Action> dispatch, params object[] parameters)
        {
            // Behaves like the two-argument StartPlugin; getSubModule, dispatch and parameters are
            // not used.
            StopPlugin();
            try
            {
                _device = new CoreBRTM24(connection.GetConnectionParameters(), connection);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public ISubModule CreateSubModule(Dictionary<string, string> pluginParameters)
        {
            // No child sub-modules are created; callers get null.
            return null;
        }

        public List<string> GetScreenShots()
        {
            // Returns null rather than an empty list.
            return null;
        }
    }
}
