using System.Windows;
using System.Windows.Controls;
using CommonDeviceModules;

namespace RF_SWITCH {
    public delegate bool ActionDelegate(params object[] parameters);
}
