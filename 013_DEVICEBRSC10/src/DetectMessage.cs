using System.Net;
using MelveTro;
using System.Collections.Generic;

namespace DEVICE_BRSC10
{
    /// <summary>
    /// 027's DetectMessage for the BRSC10: it handles the device when the type names SC10.
    /// </summary>
    public class DetectMessage : DEVICE_BRVF12.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters)
            : base(actchennel, parameters)
        {
        }

        protected override bool IsSupported(IPAddress ip, object devType)
        {
            return devType.ToString().Contains("SC10");
        }
    }
}
