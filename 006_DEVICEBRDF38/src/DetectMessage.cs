using MelveTro;
using EllaNix;
using System;
using System.Collections.Generic;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// CommonDeviceModules.DetectMessage for the BRDF38: found when the type names RDF38.
    /// </summary>
    public class DetectMessage : CommonDeviceModules.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<String, String> parameters)
            : base(actchennel, parameters, "RDF38")
        {
        }

        /// <summary>
        /// Every BRDF38 uses the base parameter set.
        /// </summary>
        internal IParam GetDeviceParameters()
        {
            return new BRDFBaseParameters();
        }
    }
}
