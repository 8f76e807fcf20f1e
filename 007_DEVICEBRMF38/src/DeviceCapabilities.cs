using System.Collections.Generic;

namespace DEVICE_BRMF38
{
    /// <summary>
    /// Capability block: the BRMF47 master's block (008), with the capability indices this part's
    /// Core asks IsFunctionAvailable for.
    /// </summary>
    public class DeviceCapabilities : DEVICE_BRMF47.DeviceCapabilities
    {
        /// <summary>
        /// Capability indices as IsFunctionAvailable takes them. EVENTLOG is 28, the index the
        /// BRDF38 slaves test for the same purpose (hiding the error log settings).
        /// </summary>
        public static class Features
        {
            public const int FAN = 2;
            public const int EXTALARM = 3;
            public const int MODEM = 4;
            public const int TAMPER = 6;
            public const int ERRORLOG = 14;
            public const int POWERMANAGEMENT = 20;
            public const int REDUNDANTSUPPLY = 22;
            public const int EVENTLOG = 28;
        }

        public DeviceCapabilities(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
        }
    }
}
