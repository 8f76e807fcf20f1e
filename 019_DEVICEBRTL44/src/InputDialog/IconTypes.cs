/*
 * Lists the icon kinds a dialog can show. Each member carries a Description holding a relative
 * Icons path. EnumToImageConverter does not use these paths and maps members to its own Images
 * pack URIs.
 */
using System.ComponentModel;

namespace DEVICE_BRTL44.InputDialog
{
	public enum IconTypes
	{
		[Description("Icons/cancel.png")]
        Cancel,
		[Description("Icons/cross.png")]
        Cross,
		[Description("Icons/delete.png")]
        Delete,
		[Description("Icons/error.png")]
        Error,
        [Description("Icons/error_add.png")]
        Error_Add,
        [Description("Icons/error_delete.png")]
        Error_Delete,
		[Description("Icons/exclamation.png")]
        Exclamation_Red,
		[Description("Icons/exclamation_blue.png")]
        Exclamation_Blue,
		[Description("Icons/tick.png")]
        Tick,
	}
}
