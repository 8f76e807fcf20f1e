using System.Windows;
using System.Windows.Controls;
using CommonDeviceModules;

namespace RF_SWITCH {
    public delegate bool ActionDelegate(params object[] parameters);

    public enum WindowCodes {
        /// <summary>
        /// Codes start at 1, so 0 (default(WindowCodes)) names no window.
        /// </summary>
        NETWORKSETTINGS = 1,
        SNMPSETTINGS
    }
}
