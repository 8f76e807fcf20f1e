/*
 * Code-behind for the main device screen: each handler casts DataContext to PluginBRPL38 and
 * forwards the user's action to its Device, so DataContext must be set before any click.
 * Calibration buttons go to Device.FactorySettings, window buttons to Windowreq, and most others
 * to ParseCommand with a CommandCode and string arguments. SNMP buttons, menu items and checkboxes
 * instead write a value into the SNMPCommandField bound as their own DataContext. Every V3 user
 * change is followed by a V3USER_REFRESH command. Many handlers catch exceptions and return
 * without showing a message.
 */
using CommonDeviceModules.InputDialog;
using IconTypes = CommonDeviceModules.InputDialog.IconTypes;
using WindowUCLibrary.VoltageCalibration;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using CommonHelpers;
using CommonDeviceModules;
using SmallUCLibrary;
using MelveTro;
using CommonDeviceModules.Calibration;

namespace DEVICE_BRPL38.UserControls
{
	/// <summary>
	/// Interaction logic for MainScreen.xaml
	/// </summary>
	public partial class MainScreen : UserControl
	{
		public MainScreen()
		{
			this.InitializeComponent();
		}

		#region Califration Event Metod

		/// <summary>
		/// Reads the measured value from the TextBox that raised the routed event (e.Source), not
		/// from sender, and passes it as text to the manual compensation for the primary input; the
		/// event source must be a TextBox, or the as-cast yields null.
		/// </summary>
		private void UC_VoltageCalibration_A_MonitorSetButton_Click(object sender, RoutedEventArgs e)
		{
			var senderAuthor = e.Source as TextBox;
			var readingValue = senderAuthor.Text;
			(this.DataContext as PluginBRPL38).Device.FactorySettings.SetManualCompensate(VoltageCalibration.TargetSupplyInput.PrimaryInput, readingValue.ToString());
		}

		/// <summary>
		/// The right button runs automatic compensation at the High nominal voltage; the left
		/// button below uses Low, both for the primary input.
		/// </summary>
		private void UC_VoltageCalibration_A_ButtonRight_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.FactorySettings.SetAutoCompensateVoltage(VoltageCalibration.NominalVoltage.High, VoltageCalibration.TargetSupplyInput.PrimaryInput);
		}

		private void UC_VoltageCalibration_A_ButtonLeft_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.FactorySettings.SetAutoCompensateVoltage(VoltageCalibration.NominalVoltage.Low, VoltageCalibration.TargetSupplyInput.PrimaryInput);
		}

		/// <summary>
		/// Same as the primary-input set handler, but the reading is applied to the redundant
		/// input.
		/// </summary>
		private void UC_VoltageCalibration_B_MonitorSetButton_Click(object sender, RoutedEventArgs e)
		{
			var senderAuthor = e.Source as TextBox;
			var readingValue = senderAuthor.Text;
			(this.DataContext as PluginBRPL38).Device.FactorySettings.SetManualCompensate(VoltageCalibration.TargetSupplyInput.RedundantInput, readingValue.ToString());
		}

		/// <summary>
		/// The redundant input's buttons mirror the primary ones: left is Low, right is High.
		/// </summary>
		private void UC_VoltageCalibration_B_ButtonLeft_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.FactorySettings.SetAutoCompensateVoltage(VoltageCalibration.NominalVoltage.Low, VoltageCalibration.TargetSupplyInput.RedundantInput);
		}

		private void UC_VoltageCalibration_B_ButtonRight_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.FactorySettings.SetAutoCompensateVoltage(VoltageCalibration.NominalVoltage.High, VoltageCalibration.TargetSupplyInput.RedundantInput);
		}


		#endregion

		/// <summary>
		/// Only a ParameterCheckerWTabControl sender is handled; the inner CheckBox's state becomes
		/// "1" or "0", with an indeterminate null state counting as "0".
		/// </summary>
		private void Click_Event(object sender, RoutedEventArgs e)
		{
			if (sender is SmallUCLibrary.ParameterCheckerWTabControl)
			{
				CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
				// The click set the box's own value; clearing it lets the box follow the field again.
				(sender as ParameterCheckerWTabControl).ClearValue(ParameterCheckerWTabControl.CboxCheckedProperty);
			}
		}

		#region Network settings btn
		/// <summary>
		/// Asks the device to open its network settings window; an exception ends the handler
		/// without a message.
		/// </summary>
		private void Network_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.Windowreq(WindowCodes.NETWORKSETTINGS);
			}
			catch
			{
				return;
			}
		}
		#endregion
		#region SNMP settings
		/// <summary>
		/// Asks the device to open its SNMP settings window, with the same silent catch.
		/// </summary>
		private void SNMP_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.Windowreq(WindowCodes.SNMPSETTINGS);
			}
			catch
			{
				return;
			}
		}
		#endregion

		#region Menu button
		/// <summary>
		/// Writes a fixed "1" to the SNMP field bound to the menu item; any other sender or
		/// DataContext does nothing.
		/// </summary>
		private void Menu_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var menu = sender as MenuItem;
				if (menu != null)
				{
					var snmpnn = menu.DataContext as SNMPCommandField;
					if (snmpnn != null)
					{
						snmpnn.FieldObject.SetCommandValue("1");

					}
				}
			}
			catch (Exception ex)
			{
				return;
			}
		}
		#endregion

		#region V3 users
		/// <summary>
		/// The clone command is sent only when the dialog returns true; a null or false result, as
		/// from closing the dialog, does nothing. If the clone throws, the refresh is skipped.
		/// </summary>
		private void Clone_Click(object sender, EventArgs e)
		{	
			var qs = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new username:", "", 0)
			{
				Owner = Window.GetWindow(this)
			};
			if (qs.ShowDialog().GetValueOrDefault())
			{
				try
				{
					
					(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_CLONE, qs.Answer);
					(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_REFRESH);
				}
				catch (Exception ex)
				{
					return;
				}
			}
		}
		/// <summary>
		/// V3USER_ENABLE takes no argument here; the refresh follows only if the enable call does
		/// not throw.
		/// </summary>
		private void Enable_Click(object sender, EventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_ENABLE);
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_REFRESH);
			}
			catch (Exception ex)
			{
				return;
			}
		}
		/// <summary>
		/// After OK, the old key (Answer) and new key (Answer2) must each have at least 8
		/// characters; for example, a 7-character new key shows "New key is too Short" and nothing
		/// is sent. The confirm field is not checked in this handler.
		/// </summary>
		private void ChangeAuth_Click(object sender, EventArgs e)
		{
			var qs = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter authentication passwords:", "Old key", "New key", "Confirm new key", BRPL38Parameters.PasswordValidator)
			{
				Owner = Window.GetWindow(this)
			};
			if (qs.ShowDialog().GetValueOrDefault())
			{
				if(qs.Answer.Length < 8)
				{
					MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				if(qs.Answer2.Length < 8)
				{
					MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				try
				{
					
					(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_CHANGEAUTHPW, qs.Answer, qs.Answer2);
					(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_REFRESH);
				}
				catch (Exception ex)
				{
					return;
				}
			}
		}
		/// <summary>
		/// Same flow as the authentication change, but it sends V3USER_CHANGEPRIVPW for the privacy
		/// keys.
		/// </summary>
		private void ChangePriv_Click(object sender, EventArgs e)
		{
			var qs = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter privacy passwords:", "Old key", "New key", "Confirm new key", BRPL38Parameters.PasswordValidator)
			{
				Owner = Window.GetWindow(this)
			};
			if (qs.ShowDialog().GetValueOrDefault())
			{
				if (qs.Answer.Length < 8)
				{
					MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				if (qs.Answer2.Length < 8)
				{
					MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				try
				{

					(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_CHANGEPRIVPW, qs.Answer, qs.Answer2);
					(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_REFRESH);
				}
				catch (Exception ex)
				{
					return;
				}
			}
		}
		/// <summary>
		/// Sends V3USER_DISABLE, then refreshes if that succeeded.
		/// </summary>
		private void Disable_Click(object sender, EventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_DISABLE);
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_REFRESH);
			}
			catch (Exception ex)
			{
				return;
			}
		}
		/// <summary>
		/// Sends V3USER_DELETE, then refreshes if that succeeded.
		/// </summary>
		private void Delete_Click(object sender, EventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_DELETE);
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_REFRESH);
			}
			catch (Exception ex)
			{
				return;
			}
		}
		/// <summary>
		/// Sends only the refresh command.
		/// </summary>
		private void Refresh_Click(object sender, EventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_REFRESH);
			}
			catch (Exception ex)
			{
				return;
			}

		}
		/// <summary>
		/// Maps the chosen privilege name to a number before sending: readonly to 1, readwrite to
		/// 3, admin to 4. For example, "readwrite" is sent as "3". Any other answer returns without
		/// sending.
		/// </summary>
		private void IXVEFENPrivChange_Click(object sender, EventArgs e)
		{
			try
			{
				List<string> strArray = new List<string>();
				strArray.Add("readonly");
				strArray.Add("readwrite");
				strArray.Add("admin");
				var qs = new InputDialogCombo(IconTypes.Cancel, "Select Privilege", strArray);
				
				if (qs.ShowDialog().GetValueOrDefault())
				{
					int proto = 0;
					switch (qs.Answer)
					{
						case "readonly":
							proto = 1;
							break;
						case "readwrite":
							proto = 3;
							break;
						case "admin":
							proto = 4;
							break;
						default:
							return;
					}

					(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, proto.ToString());
					(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.V3USER_REFRESH);
				}
			}
			catch (Exception ex)
			{
				return;
			}

		}
		/// <summary>
		/// Handles column auto-generation for the V3 user grid: four property names get spaced
		/// headers, Storage and Status keep theirs, and every other property's column is cancelled,
		/// leaving at most six columns.
		/// </summary>
		private void ColumnGenerate_Event(object sender, DataGridAutoGeneratingColumnEventArgs e)
		{
			switch (e.Column.Header.ToString())
			{
				case "AuthProtocol":
					e.Column.Header = "Auth Protocol";
					break;
				case "PrivProtocol":
					e.Column.Header = "Priv Protocol";
					break;
				case "UserName":
					e.Column.Header = "User Name";
					break;
					case "UserIXVEFENPriv":
					e.Column.Header = "Privilege";
					break;
					case "Storage":
					break;
					case "Status":
					break;
				default:
					e.Cancel = true;
					break;
			}
		}
		#endregion
		#region Menubutton
		/// <summary>
		/// Like Menu_Click, but sends the button's Tag as the value; a null Tag throws inside the
		/// try and nothing is sent.
		/// </summary>
		private void Menubutton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var button = sender as Button;
				if (button != null)
				{
					var snmpnn = button.DataContext as SNMPCommandField;
					if (snmpnn != null)
					{
						snmpnn.FieldObject.SetCommandValue(button.Tag.ToString());

					}
				}
			}
			catch (Exception ex)
			{
				return;
			}
		}
		#endregion
		/// <summary>
		/// Uses direct casts without a try, so the sender must be a CheckBox whose DataContext is
		/// an SNMPCommandField; checked sends "1", unchecked or null sends "0".
		/// </summary>
		private void Indep_Click(object sender, RoutedEventArgs e)
		{
			(((CheckBox)sender).DataContext as SNMPCommandField).FieldObject.SetCommandValue(((CheckBox)sender).IsChecked.GetValueOrDefault()? "1" : "0");
			// The click set the box's own value; clearing it lets the box follow the field again.
			((CheckBox)sender).ClearValue(CheckBox.IsCheckedProperty);
		}
		#region Screenshot
		/// <summary>
		/// Passes the window that hosts this control to the device's capture routine.
		/// </summary>
		private void ScreenShot_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.Capture_Click(Window.GetWindow(this));
			}
			catch
			{
				return;
			}
		}
		#endregion
		#region radio Btns
		/// <summary>
		/// The three display radios send CHANGEDIPSLAY with "0", "1" and "2" in turn; errors are
		/// ignored.
		/// </summary>
		private void MomRadio_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
			}
			catch
			{

			}
		}
		private void IniRadio_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
			}
			catch
			{

			}
		}
		private void FacRadio_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
			}
			catch
			{

			}
		}
		/// <summary>
		/// bool.ToString gives "True" here and "False" for manual refresh mode.
		/// </summary>
		private void AutoRef_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, true.ToString());
			}
			catch
			{

			}
		}
		private void ManualRef_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, false.ToString());
			}
			catch
			{

			}
		}

		/// <summary>
		/// Unchecks the radio after sending so it acts like a push button and can be clicked again;
		/// if the command throws, it stays checked.
		/// </summary>
		private void RefreshNow_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.REFRESHNOW, false.ToString());
				(sender as RadioButton).IsChecked = false;
			}
			catch
			{

			}
		}
		#endregion
		/// <summary>
		/// No try here, so an exception from the command reaches the caller.
		/// </summary>
		private void Recovery_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.RECOVERPW, false.ToString());
		}

		#region Config manager
		/// <summary>
		/// The button's Tag is the only-config flag: "True" saves the config, "False" the report.
		/// </summary>
		private void SaveConfig_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(), (sender as Button).Tag.ToString());
		}
		/// <summary>
		/// Load and apply send their commands with no arguments.
		/// </summary>
		private void LoadConfig_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.LOADCONFIG);
		}
		private void ApplyConfig_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.APPLYCONFIG);
		}
		#endregion
		/// <summary>
		/// Sends FACTORYFIRST with no arguments and no try.
		/// </summary>
		private void FactoryFirstTime_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.FACTORYFIRST);
		}

		#region Document Screenshot
		/// <summary>
		/// Sends MAKEDOCUMENT with "False" as its only argument.
		/// </summary>
		private void DocumentScreenShot_Click(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PluginBRPL38).Device.ParseCommand(CommandCode.MAKEDOCUMENT, false.ToString());
		}
		#endregion

		#region Menubutton Restart
		/// <summary>
		/// The value is sent only after the user answers Yes to the warning; then, like
		/// Menubutton_Click, the button's Tag goes to its bound SNMP field.
		/// </summary>
		private void MenubuttonRestart_Click(object sender, RoutedEventArgs e)
		{
			if (System.Windows.MessageBox.Show(" RF transmission will be interrupted for a few seconds while the unit restarts." +
				Environment.NewLine + "Are you sure you want to proceed ?", "Information", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
			{
				try
				{
					var button = sender as Button;
					if (button != null)
					{
						var snmpnn = button.DataContext as SNMPCommandField;
						if (snmpnn != null)
						{
							snmpnn.FieldObject.SetCommandValue(button.Tag.ToString());

						}
					}
				}
				catch (Exception ex)
				{
					return;
				}
			}
		}
		#endregion
		/// <summary>
		/// async void handler, so every exception, including a null DataContext, must be caught
		/// here. ViewManualAsync returns a pair: when Item1 is false, Item2 is shown as the
		/// message.
		/// </summary>
		private async void GetManual_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var result = await (this.DataContext as PluginBRPL38).Device.ViewManualAsync();
				if (!result.Item1)
				{
					MessageBox.Show(result.Item2, "Information");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Information");  
			}
		}
	}
}
