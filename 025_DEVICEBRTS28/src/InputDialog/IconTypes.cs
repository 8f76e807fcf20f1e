/*
 * Lists nine icon kinds, numbered from zero with Cancel first.
 */
namespace DEVICE_BRTS28.InputDialog
{
	public enum IconTypes
	{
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
