using MelveTro;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTS28
{
    /// <summary>
    /// CommonDeviceModules.DetectMessage for the BRTS28: found when the type names RTS28.
    /// </summary>
    public class DetectMessage : CommonDeviceModules.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<String, String> parameters)
            : base(actchennel, parameters, "RTS28")
        {
        }
    }
}
