/*
 * Names nine values, Cancel through Tick, numbered 0 to 8 in declaration order.
 */
namespace DEVICE_BRTL38.InputDialog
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
