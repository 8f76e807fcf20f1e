/*
 * Shows or hides a field's control, hiding it as Collapsed unless another hideValue is given.
 */
using CommonHelpers;
using System.Windows;

namespace CommonDeviceModules.Views
{
	public static class ViewModelHelperExtension
	{
		/// <summary>
		/// An SNMPCommandField changes the visibility of its FieldObject, not its own.
		/// </summary>
		public static void ChangeVisibility(this SNMPCommandField field, bool isVisible, Visibility hideValue = Visibility.Collapsed)
		{
			field.FieldObject.ControlVisible = (isVisible ? Visibility.Visible : hideValue);
		}

		public static void ChangeVisibility(this CommandField field, bool isVisible, Visibility hideValue = Visibility.Collapsed)
		{
			field.ControlVisible = (isVisible ? Visibility.Visible : hideValue);
		}
	}
}
