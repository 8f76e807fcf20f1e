/*
 * Names of the icons an input dialog can show, in declared order.
 */
namespace DEVICE_BRMF38.InputDialog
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
        Tick,
    }
}
