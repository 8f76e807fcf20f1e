using System.Windows;
using System.Windows.Controls;

namespace CommonDeviceModules.InputDialog
{
    /// <summary>
    /// Values follow declaration order from 0, so reordering changes them.
    /// </summary>
    public enum IconTypes
    {
        Cancel,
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
