using MelveTro;
using System;
using System.Collections.Generic;

namespace DEVICE_BRPL25
{
    /// <summary>
    /// CommonDeviceModules.DetectMessage for the BRPL25: found when the type names RPL25.
    /// </summary>
    public class DetectMessage : CommonDeviceModules.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<String, String> parameters)
            : base(actchennel, parameters, "RPL25")
        {
        }
    }
}
