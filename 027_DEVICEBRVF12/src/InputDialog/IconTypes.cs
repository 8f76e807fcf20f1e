/*
 * Enumerates the dialog icon kinds with fixed integer values from 0 to 8.
 */
namespace DEVICE_BRVF12.InputDialog
{
    public enum IconTypes
    {
        Cancel = 0,
        Cross = 1,
        Delete = 2,
        Error = 3,
        Error_Add = 4,
        Error_Delete = 5,
        Exclamation_Red = 6,
        Exclamation_Blue = 7,
        Tick = 8
    }
}
