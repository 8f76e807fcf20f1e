using MelveTro;
using System;
using System.Collections.Generic;

namespace DEVICE_BRPL38
{
    /// <summary>
    /// CommonDeviceModules.DetectMessage for the BRPL38: found when the type names RPL38.
    /// </summary>
    public class DetectMessage : CommonDeviceModules.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<String, String> parameters)
            : base(actchennel, parameters, "RPL38")
        {
        }
    }
}
