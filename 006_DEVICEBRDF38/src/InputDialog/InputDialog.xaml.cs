/*
 * Icon names for the input dialog; the members take values 0 to 8.
 */
namespace DEVICE_BRDF38.InputDialog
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
  };
}
