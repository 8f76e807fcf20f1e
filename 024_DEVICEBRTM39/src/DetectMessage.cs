using MelveTro;
using EllaNix;
using System.Collections.Generic;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTM39
{
    /// <summary>
    /// 019's DetectMessage, matching the models of PluginBRTM39 (GetSupportedDevices) and the BRTM39
    /// the part is named after.
    /// </summary>
    public class DetectMessage : DEVICE_BRTL44.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters)
            : base(actchennel, parameters, "RTM39", "RTM48", "RTM47", "MAR-24", "RTM37", "RTM32")
        {
        }

        /// <summary>
        /// 019's parameter sets by model; a model 019 has none for (BRTM48, MAR-24) keeps the set
        /// PluginBRTM39 starts with.
        /// </summary>
        internal new IParam GetDeviceParameters()
        {
            IParam param = new TetraDigitOffAirParameterBase();
            if (_deviceType.Contains("RTM39"))
            {
                param = new DEVICE_BRTL44.BRTM39Parameters();
            }
            if (_deviceType.Contains("RTM32"))
            {
                param = new DEVICE_BRTL44.BRTM32Parameters();
            }
            if (_deviceType.Contains("RTM47"))
            {
                param = new DEVICE_BRTL44.BRTM47Parameters();
            }
            if (_deviceType.Contains("RTM37"))
            {
                param = new DEVICE_BRTL44.BRTM37Parameters();
            }
            return param;
        }
    }
}
