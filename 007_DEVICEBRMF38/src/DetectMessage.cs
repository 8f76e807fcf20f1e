using MelveTro;
using System;
using System.Collections.Generic;

namespace DEVICE_BRMF38
{
    /// <summary>
    /// CommonDeviceModules.DetectMessage for the BRMF38, BRMF65 and BRMF36 masters: found when the
    /// type names RMF38, RMF65 or RMF36.
    /// </summary>
    public class DetectMessage : CommonDeviceModules.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<String, String> parameters)
            : base(actchennel, parameters, "RMF38", "RMF65", "RMF36")
        {
        }
    }
}
