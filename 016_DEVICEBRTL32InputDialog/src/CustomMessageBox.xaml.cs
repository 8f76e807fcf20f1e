/*
 * Declares nine icon kinds as an enum whose implicit values run from Cancel as 0 to Tick as 8.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTL32.InputDialog
{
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
