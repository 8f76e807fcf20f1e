/*
 * Names nine icon kinds with default numbering from zero, Cancel being 0 and Tick 8.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRMF47.InputDialog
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
