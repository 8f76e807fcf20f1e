/*
 * Names the dialog icons with fixed values 0 to 8; default(IconTypes) is Cancel.
 */
namespace DEVICE_BRMF55.InputDialog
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
        Tick = 8,
    }
}
