namespace DEVICE_Amplifiers.Amplifier
{
    /// <summary>
    /// Enum collecting all available dialog codes
    /// </summary>
    public enum WindowCodes
    {
        /// <summary>
        /// For network configuration settings
        /// </summary>
        NETWORKSETTINGS = 1,

        /// <summary>
        /// For SNMP configuration settings
        /// </summary>
        SNMPSETTINGS = 2,

    }
}
