using MelveTro;
using System;
using System.Collections.Generic;

namespace DEVICE_BRMF47
{
    /// <summary>
    /// CommonDeviceModules.DetectMessage for the BRMF47: found when the type names RMF47.
    /// </summary>
    public class DetectMessage : CommonDeviceModules.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<String, String> parameters)
            : base(actchennel, parameters, "RMF47")
        {
        }
    }
}
