using MelveTro;
using System.Collections.Generic;

namespace DEVICE_BRTL38
{
    /// <summary>
    /// 017's DetectMessage for the BRTL38: found when the type string contains "RTL38".
    /// </summary>
    public class DetectMessage : DEVICE_BRTL33.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters)
            : base(actchennel, parameters, "RTL38")
        {
        }
    }
}
