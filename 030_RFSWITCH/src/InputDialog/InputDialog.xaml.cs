/*
 * Icon choices; Cancel is fixed at 0, and each later member takes the next integer.
 */
using System.Windows;
using System.Windows.Controls;

namespace RF_SWITCH.InputDialog {
    public enum IconTypes {
        Cancel = 0,
        Cross,
        Delete,
        Error,
        Error_Add,
        Error_Delete,
        Exclamation_Red,
        Exclamation_Blue,
        Tick
    }
}
