/*
 * Icon choices, from a cancel mark to a tick, for input dialogs.
 */
namespace DEVICE_BRNL13.InputDialog
{
    public enum IconTypes { Cancel, Cross, Delete, Error, Error_Add, Error_Delete, Exclamation_Red, Exclamation_Blue, Tick}
}
