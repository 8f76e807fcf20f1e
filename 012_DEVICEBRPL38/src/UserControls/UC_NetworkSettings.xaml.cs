/*
 * Passes the network-settings control edits to CommandField: the set button and the Enter key send
 * the TextBox text, and ParameterChecker clicks send "1" or "0". The lost-focus and check handlers
 * are empty.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CommonHelpers;
using CommonDeviceModules;
using SmallUCLibrary;

namespace DEVICE_BRPL38.UserControls
{
	public partial class UC_NetworkSettings : UserControl
	{
		public UC_NetworkSettings()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Takes the text from the routed event's source TextBox; a source of any other type sends
		/// nothing.
		/// </summary>
		private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
		{
			TextBox senderAuthor = e.Source as TextBox;
			if (senderAuthor != null)
			{
				CommandField.OnClickEvenet(sender, senderAuthor.Text);
			}
		}

		private void ParamTextSet_TextBoxLostFocusEvent(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Only Return sends the value; other keys do nothing.
		/// </summary>
		private void KeyPress_Event(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
			}
		}

		private void Check_Event(object sender, RoutedEventArgs e)
		{
		}
		
		/// <summary>
		/// Only a ParameterChecker sender is handled; a null checkbox state sends "0".
		/// </summary>
		private void Click_Event(object sender, RoutedEventArgs e)
		{
			if (sender is SmallUCLibrary.ParameterChecker)
			{
				CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
				// The click set the box's own value; clearing it lets the box follow the field again.
				(sender as ParameterChecker).ClearValue(ParameterChecker.CboxCheckedProperty);
			}
		}

	}
}
