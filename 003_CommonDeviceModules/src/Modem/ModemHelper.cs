namespace CommonDeviceModules.Modem
{
    /// <summary>
    /// Field value converters for the modem blocks (modem state, SIM unlocking and PIN status).
    /// The devices' state-to-text tables are not in this source, so each converter shows the
    /// value read from the device as it came.
    /// </summary>
    public static class ModemHelper
    {
        public static string InModemStateConverter(object o, params object[] parameters)
        {
            return ValueText(o);
        }

        public static string InSIMUnlockingModeStatusConverter(object o, params object[] parameters)
        {
            return ValueText(o);
        }

        public static string InSIMinsertionStatusConverter(object o, params object[] parameters)
        {
            return ValueText(o);
        }

        public static string InPINStatusConverter(object o, params object[] parameters)
        {
            return ValueText(o);
        }

        public static string InPINLockStatusConverter(object o, params object[] parameters)
        {
            return ValueText(o);
        }

        public static string InPINoperationStatusConverter(object o, params object[] parameters)
        {
            return ValueText(o);
        }

        private static string ValueText(object o)
        {
            return o == null ? string.Empty : o.ToString();
        }
    }
}
