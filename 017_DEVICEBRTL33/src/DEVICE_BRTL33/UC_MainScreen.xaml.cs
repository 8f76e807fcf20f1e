/*
 * Code-behind for a WPF user control that builds its own tab content in code and turns the user's
 * clicks into device commands. The constructor puts the child screens, the command buttons and a
 * user grid in a scrolling stack whose DataContext is bound to the Device of this control's
 * DataContext, which is expected to be a PluginBRTL33. Most handlers cast that same DataContext
 * and call Device.ParseCommand with a CommandCode and up to two string arguments. Others write a
 * value into an SNMP command field reached through the clicked button's own DataContext. Dialog
 * and message texts are Hungarian when CoreBRTL33.CurrentLanguage is Hungarian and English
 * otherwise, and many handlers end in an empty catch.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using EllaNix;
using CommonHelpers;
using CommonDeviceModules.InputDialog;

namespace DEVICE_BRTL33
{
	/// <summary>
	/// Interaction logic for UC_MainScreen.xaml
	/// </summary>
	public partial class UC_MainScreen : UserControl
	{
		#region Public Properties
		/// <summary>
		/// A dependency property, so it can take part in WPF binding and styling; when nothing sets
		/// it, it reads 1.
		/// </summary>
		public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register("SelectedTabIndex", typeof(int), typeof(UC_MainScreen), new PropertyMetadata(1));
		public int SelectedTabIndex
		{
			get { return (int)GetValue(SelectedTabIndexProperty); }
			set { SetValue(SelectedTabIndexProperty, value); }
		}
		#endregion

		public UC_MainScreen()
		{
			// Must run first: it creates OwnTabHeader, a named element of the XAML that gets its
			// Content at the end of this constructor.
			InitializeComponent();
			// UC_MainScreen.xaml (first commit) has one empty tab: the part's screens are placed
			// there on the Core, and the spectrum buttons of UC_DetailedInformation raise this
			// screen's handlers. Wheel steps over the parameters stay with their spinners.
			var details = new UC_DetailedInformation();
			// The handlers attached here read this control's DataContext, not the DataContext of
			// the child's buttons, so they work wherever the child sits in the tree.
			details.UplinkSpecStart.Click += UplinkSpecStart_Click;
			details.UplinkSpecStop.Click += UplinkSpecStop_Click;
			details.UplinkSpecClear.Click += UplinkSpecClear_Click;
			details.DownlinkSpecStart.Click += DownlinkSpecStart_Click;
			details.DownlinkSpecStop.Click += DownlinkSpecStop_Click;
			details.DownlinkSpecClear.Click += DownlinkSpecClear_Click;
			var centerparams = new UC_CenterParams();
			// Mouse_Scroll marks the bubbling wheel event handled, so it stops before reaching the
			// ScrollViewer built below, and the page does not scroll under the pointer.
			centerparams.MouseWheel += Mouse_Scroll;
			// Under them, 019's Save/Recall initial and independent-frequency commands of the Core's
			// DevCommands (Menubutton_Click writes the Tag to the button's field; test_mousedown is the
			// right-click debug box 019 has on its fields) and 012's SNMPv3 user panel, whose handlers
			// read this screen's DataContext and act on the user the grid selects.
			ButtonBase Raise(ButtonBase control, RoutedEventHandler click, string field = null, string tag = null)
			{
				// Raise attaches the handler and stores tag in Tag, which is null when tag is
				// omitted. With a field path it binds the control's DataContext relative to the
				// inherited one, the Device. For example, "DevCommands.SaveINI" makes that
				// button's DataContext the Device's DevCommands.SaveINI, which Menubutton_Click
				// casts to SNMPCommandField.
				control.Click += click;
				control.Tag = tag;
				// Without a field path the control keeps the inherited DataContext, the Device.
				if (field != null) control.SetBinding(DataContextProperty, field);
				return control;
			}
			var indep = Raise(new CheckBox { Content = "Indep. frequencies" }, Indep_Click, "DevCommands.IndepFreq");
			indep.MouseRightButtonDown += test_mousedown;
			var users = new DataGrid();
			// The path resolves against the Device, because the stack below binds its DataContext
			// to Device and the grid inherits it.
			users.SetBinding(ItemsControl.ItemsSourceProperty, "UserManager.Users");
			// OneWayToSource pushes the grid's selection into UserManager.SelectedUser and never
			// copies that property back into the grid.
			users.SetBinding(Selector.SelectedItemProperty, new Binding("UserManager.SelectedUser") { Mode = BindingMode.OneWayToSource });
			// Every column generated from the row type passes through ColumnGenerate_Event, which
			// renames it or drops it.
			users.AutoGeneratingColumn += ColumnGenerate_Event;
			var screens = new StackPanel { Children = { new UC_CenterModuleControl(), centerparams, details,
				new StackPanel { Orientation = Orientation.Horizontal, Children = {
					Raise(new Button { Content = "Save initial" }, Menubutton_Click, "DevCommands.SaveINI", "1"),
					Raise(new Button { Content = "Recall initial" }, Menubutton_Click, "DevCommands.RecallINI", "1"), indep } },
				new StackPanel { Orientation = Orientation.Horizontal, Children = {
					Raise(new Button { Content = "Refresh" }, Refresh_Click), Raise(new Button { Content = "Clone" }, Clone_Click),
					Raise(new Button { Content = "Enable" }, Enable_Click), Raise(new Button { Content = "Disable" }, Disable_Click),
					Raise(new Button { Content = "Delete" }, Delete_Click), Raise(new Button { Content = "Change auth key" }, ChangeAuth_Click),
					Raise(new Button { Content = "Change priv key" }, ChangePriv_Click), Raise(new Button { Content = "Privilege" }, IXVEFENPrivChange_Click) } },
				users } };
			// nameof yields the path "Device". It resolves against this control's inherited
			// DataContext, the same object the handlers cast to PluginBRTL33.
			screens.SetBinding(DataContextProperty, nameof(PluginBRTL33.Device));
			var scroll = new ScrollViewer { Content = screens };
			// ScrollChanged bubbles. Scroll_Event marks it handled so ancestors of this
			// ScrollViewer do not receive it.
			scroll.ScrollChanged += Scroll_Event;
			scroll.PreviewMouseWheel += PrevMouse_Event;
			// All the panels scroll together as the single content of OwnTabHeader.
			OwnTabHeader.Content = scroll;
		}

		/// <summary>
		/// Sends the text "True" (true.ToString()) with CHANGEREFRESHMODE. ManualRef_Click sends
		/// "False" with the same code.
		/// </summary>
		private void AutoRef_Click(object sender, RoutedEventArgs e)
		{
			// When DataContext is not a PluginBRTL33, the as cast yields null, the call throws and
			// the empty catch ends the click with no effect. The handlers below that cast
			// DataContext the same way behave alike.
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.CHANGEREFRESHMODE, true.ToString(), "");
			}
			catch (Exception) { }
		}

		private void ManualRef_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.CHANGEREFRESHMODE, false.ToString(), "");
			}
			catch (Exception) { }
		}

		private void Indep_Click(object sender, RoutedEventArgs e)
		{
			return;
		}

		/// <summary>
		/// Writes the clicked button's Tag into the command field bound to its DataContext. A
		/// sender that is not a Button, or a DataContext that is not an SNMPCommandField, writes
		/// nothing.
		/// </summary>
		private void Menubutton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Button menu = sender as Button;
				if (menu != null)
				{
					SNMPCommandField ffield = menu.DataContext as SNMPCommandField;
					if (ffield != null)
					{
						CommandField multifield = ffield.FieldObject;
						// Tag has no fallback here. Raise sets it to "1" on both the Save initial
						// and Recall initial buttons, so each click writes "1".
						multifield.SetCommandValue(menu.Tag.ToString());
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Unlike Menubutton_Click, the field is taken from the Core's DevCommands.RecallFactory
		/// rather than from the button's bound field, so the sender's DataContext must be the
		/// CoreBRTL33 itself.
		/// </summary>
		private void RecallFactory_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Button menu = sender as Button;
				if (menu != null)
				{
					CoreBRTL33 _core = menu.DataContext as CoreBRTL33;
					SNMPCommandField ffield = _core.DevCommands.RecallFactory;
					if (ffield != null)
					{
						CommandField multifield = ffield.FieldObject;
						// A button without a Tag writes "1". A Tag of, for example, 2 would write
						// "2".
						multifield.SetCommandValue((menu.Tag ?? "1").ToString());
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// The three display radios send "0" (MomRadio), "1" (IniRadio) and "2" (FacRadio) with the
		/// same CHANGEDIPSLAY code.
		/// </summary>
		private void MomRadio_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.CHANGEDIPSLAY, "0", "");
			}
			catch (Exception) { }
		}

		private void IniRadio_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.CHANGEDIPSLAY, "1", "");
			}
			catch (Exception) { }
		}

		private void FacRadio_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.CHANGEDIPSLAY, "2", "");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// The radio is unchecked after the command, so it does not stay shown as selected after
		/// this one-shot refresh. An exception from the command skips the uncheck.
		/// </summary>
		private void RefreshNow_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.REFRESHNOW, "1", "");
				(sender as RadioButton).IsChecked = false;

			}
			catch (Exception) { }
		}

		/// <summary>
		/// Hands the window that hosts this control to the Device's capture call.
		/// </summary>
		private void ScreenShot_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).Capture_Click(Window.GetWindow(this));
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Shows the ToString of the sender's DataContext. For the Indep checkbox that is the bound
		/// DevCommands.IndepFreq field.
		/// </summary>
		private void test_mousedown(object sender, MouseButtonEventArgs e)
		{
			MessageBox.Show(((sender as FrameworkElement).DataContext).ToString());

		}

		private void Mouse_Scroll(object sender, MouseWheelEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Handled only limits the event's route. The ScrollViewer has already scrolled when this
		/// runs.
		/// </summary>
		private void Scroll_Event(object sender, ScrollChangedEventArgs e)
		{
			e.Handled = true;
		}

		private void PrevMouse_Event(object sender, MouseWheelEventArgs e)
		{
			return;
		}

		/// <summary>
		/// Asks for a new user name and sends it as the argument of V3USER_CLONE. Each
		/// user-changing handler in this control follows its command with V3USER_REFRESH.
		/// </summary>
		private void Clone_Click(object sender, EventArgs e)
		{
			string prompt;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				prompt = "Új felhasználó neve:";
			else
				prompt = "Enter new username:";

			string title;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				title = "Adatok";
			else
				title = "Input";

			string cancel;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				cancel = "Mégse";
			else
				cancel = "Cancel";

			InputDialogSample inputDialog =
				new InputDialogSample(IconTypes.Exclamation_Blue, prompt, title, cancel, "", 0);
			// Setting Owner ties the modal dialog to the window hosting this control.
			inputDialog.Owner = Window.GetWindow(this);

			// ShowDialog returns a nullable bool. Only true goes on, so cancelling or closing the
			// dialog sends nothing.
			if (inputDialog.ShowDialog() == true)
			{
				// Both commands share one try, so if the clone command throws, the refresh is
				// skipped.
				try
				{
					((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_CLONE, inputDialog.Answer, "");
					((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_REFRESH, "", "");
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Passes no user name or value. Disable_Click and Delete_Click below follow the same
		/// two-command pattern with their own codes.
		/// </summary>
		private void Enable_Click(object sender, EventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_ENABLE, "", "");
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_REFRESH, "", "");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Collects the old and new authentication keys in a three-field dialog, which receives
		/// BRTL33Parameters.PasswordValidator as its validation delegate. It then sends
		/// V3USER_CHANGEAUTHPW with old key first and new key second.
		/// </summary>
		private void ChangeAuth_Click(object sender, EventArgs e)
		{
			#region Strings region
			string prompt;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				prompt = "Új autentikációs jelszavak:";
			else
				prompt = "Enter authentication passwords:";

			string title;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				title = "Adatok";
			else
				title = "Input";

			string cancel;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				cancel = "Mégse";
			else
				cancel = "Cancel";

			string lbl1;
			if(CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				lbl1 = "Régi kulcs";
			else
				lbl1 = "Old key";

			string lbl2;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				lbl2 = "Új kulcs";
			else
				lbl2 = "New key";

			string lbl3;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				lbl3 = "Új kulcs még egyszer";
			else
				lbl3 = "Confirm new key";

			string showpw;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				showpw = "Jelszavak mutatása";
			else
				showpw = "Show Password";

			string wt1;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				wt1 = "Régi kulcs túl rövid";
			else
				wt1 = "Old key is too Short";

			string wt2;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				wt2 = "Új kulcs túl rövid";
			else
				wt2 = "New key is too Short";

			string wt3;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				wt3 = "Helytelen jelszó";
			else
				wt3 = "Invalid Password";
			#endregion

			InputDialogTriple inputDialog =
				new InputDialogTriple(IconTypes.Exclamation_Blue, prompt, title, cancel, showpw, lbl1, lbl2, lbl3, new InputDialogTriple.ValidateInputStrings(BRTL33Parameters.PasswordValidator));
			inputDialog.Owner = Window.GetWindow(this);
			inputDialog.Title = title;

			if (inputDialog.ShowDialog() == true)
			{
				// Both keys must be at least 8 characters. For example, a 7-character old key
				// shows wt1 under the title wt3 and returns before any command is sent.
				if (inputDialog.Answer.Length < 8)
				{
					MessageBox.Show(wt1, wt3, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				if (inputDialog.Answer2.Length < 8)
				{
					MessageBox.Show(wt2, wt3, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				// Only Answer and Answer2 are length-checked here and sent as the command's two
				// arguments.
				try
				{
					((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_CHANGEAUTHPW, inputDialog.Answer, inputDialog.Answer2);
					((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_REFRESH, "", "");
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Same flow and length limits as ChangeAuth_Click, with the privacy texts and
		/// V3USER_CHANGEPRIVPW.
		/// </summary>
		private void ChangePriv_Click(object sender, EventArgs e)
		{
			#region Strings region
			string prompt;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				prompt = "Új titkosítási jelszavak:";
			else
				prompt = "Enter privacy passwords:";

			string title;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				title = "Adatok";
			else
				title = "Input";

			string cancel;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				cancel = "Mégse";
			else
				cancel = "Cancel";

			string lbl1;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				lbl1 = "Régi kulcs";
			else
				lbl1 = "Old key";

			string lbl2;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				lbl2 = "Új kulcs";
			else
				lbl2 = "New key";

			string lbl3;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				lbl3 = "Új kulcs még egyszer";
			else
				lbl3 = "Confirm new key";

			string showpw;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				showpw = "Jelszavak mutatása";
			else
				showpw = "Show Password";

			string wt1;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				wt1 = "Régi kulcs túl rövid";
			else
				wt1 = "Old key is too Short";

			string wt2;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				wt2 = "Új kulcs túl rövid";
			else
				wt2 = "New key is too Short";

			string wt3;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				wt3 = "Helytelen jelszó";
			else
				wt3 = "Invalid Password";
			#endregion

			InputDialogTriple inputDialog =
				new InputDialogTriple(IconTypes.Exclamation_Blue, prompt, title, cancel, showpw, lbl1, lbl2, lbl3, new InputDialogTriple.ValidateInputStrings(BRTL33Parameters.PasswordValidator));
			inputDialog.Owner = Window.GetWindow(this);
			inputDialog.Title = title;

			if (inputDialog.ShowDialog() == true)
			{
				if (inputDialog.Answer.Length < 8)
				{
					MessageBox.Show(wt1, wt3, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				if (inputDialog.Answer2.Length < 8)
				{
					MessageBox.Show(wt2, wt3, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				try
				{
					((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_CHANGEPRIVPW, inputDialog.Answer, inputDialog.Answer2);
					((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_REFRESH, "", "");
				}
				catch (Exception) { }
			}
		}

		private void Disable_Click(object sender, EventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_DISABLE, "", "");
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_REFRESH, "", "");
			}
			catch (Exception) { }
		}

		private void Delete_Click(object sender, EventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_DELETE, "", "");
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_REFRESH, "", "");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Sends only V3USER_REFRESH, with empty arguments.
		/// </summary>
		private void Refresh_Click(object sender, EventArgs e)
		{
			try
			{
				((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_REFRESH, "", "");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Lets the user pick a privilege level from a combo dialog and sends it as a number.
		/// </summary>
		private void IXVEFENPrivChange_Click(object sender, EventArgs e)
		{
			try
			{
				// These strings are both the choices shown and the case labels of the switch
				// below, so a change to one must be made in the other.
				List<string> items = new List<string>();
				items.Add("readonly");
				items.Add("readwrite");
				items.Add("admin");

				#region Strings region
				string prompt;
				if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
					prompt = "Új privilégium szint";
				else
					prompt = "Select Privilege";

				string title;
				if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
					title = "Adatok";
				else
					title = "Input";

				string cancel;
				if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
					cancel = "Mégse";
				else
					cancel = "Cancel";
				#endregion

				InputDialogCombo inputDialog =
					new InputDialogCombo(IconTypes.Cancel, prompt, items, title, cancel);

				if (inputDialog.ShowDialog() == true)
				{
					// Maps the chosen text to the value sent: "readonly" to 1, "readwrite" to 3
					// and "admin" to 4. Picking "readwrite" therefore sends "3" with
					// V3USER_CHANGEBHEPRIVILEGE.
					int answer = 0;
					switch (inputDialog.Answer)
					{
						case "readonly":
							answer = 1;
							break;
						case "readwrite":
							answer = 3;
							break;
						case "admin":
							answer = 4;
							break;
						// An answer matching none of the three strings returns without sending
						// either command.
						default:
							return;
					}

					((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, answer.ToString(), "");
					((DataContext as PluginBRTL33).Device).ParseCommand(CommandCode.V3USER_REFRESH, "", "");
				}
			}
			catch (Exception) { }
		}

		private void ColumnGenerate_Event(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
		{
			// At generation time the header is the row property's name, which is what the cases
			// compare against.
			switch (e.Column.Header.ToString())
			{
				case "AuthProtocol":
					e.Column.Header = (DataContext as PluginBRTL33).Device.MainDisplayView.AuthProtocol.DisplayName;
					break;

				case "PrivProtocol":
					e.Column.Header = (DataContext as PluginBRTL33).Device.MainDisplayView.PrivProtocol.DisplayName;
					break;

				case "Status":
					e.Column.Header = (DataContext as PluginBRTL33).Device.MainDisplayView.Status.DisplayName;
					break;

				case "Storage":
					e.Column.Header = (DataContext as PluginBRTL33).Device.MainDisplayView.Storage.DisplayName;
					break;

				case "UserName":
					e.Column.Header = (DataContext as PluginBRTL33).Device.MainDisplayView.UserName.DisplayName;
					break;

				// The row property is named UserIXVEFENPriv, but its header comes from the
				// Privilege display field.
				case "UserIXVEFENPriv":
					e.Column.Header = (DataContext as PluginBRTL33).Device.MainDisplayView.Privilege.DisplayName;
					break;

				default:
					// Cancel removes the column from the grid. A row property named, for example,
					// "Foo" would not appear.
					e.Cancel = true;
					break;
			}
		}

		/// <summary>
		/// The null check on uc skips the call when DataContext is not the plugin. The catch also
		/// drops any error raised by the spectrum handler. A start selects the Core's spectrum
		/// screen (10, SPECSCREEN), whose block the Core reads after the first cycle only while
		/// TabSelect names it; this screen's one tab sets no TabSelect.
		/// </summary>
		private void UplinkSpecStart_Click(object sender, EventArgs e)
		{
			try
			{
				var uc = DataContext as PluginBRTL33;
				if (uc != null) { uc.Device.SpecAnalHandler.StartSpecAnal(LinkID.UPLINK); uc.Device.TabSelect.MomText = "10"; }
			}
			catch { }
		}

		/// <summary>
		/// Same as UplinkSpecStart_Click for the downlink, including the switch of
		/// TabSelect.MomText to "10".
		/// </summary>
		private void DownlinkSpecStart_Click(object sender, EventArgs e)
		{
			try
			{
				var uc = DataContext as PluginBRTL33;
				if (uc != null) { uc.Device.SpecAnalHandler.StartSpecAnal(LinkID.DOWNLINK); uc.Device.TabSelect.MomText = "10"; }
			}
			catch { }
		}

		/// <summary>
		/// Stopping leaves TabSelect.MomText as the start handler set it.
		/// </summary>
		private void UplinkSpecStop_Click(object sender, EventArgs e)
		{
			try
			{
				var uc = DataContext as PluginBRTL33;
				if (uc != null) uc.Device.SpecAnalHandler.StopSpecAnal(LinkID.UPLINK);
			}
			catch { }
		}

		private void DownlinkSpecStop_Click(object sender, EventArgs e)
		{
			try
			{
				var uc = DataContext as PluginBRTL33;
				if (uc != null) uc.Device.SpecAnalHandler.StopSpecAnal(LinkID.DOWNLINK);
			}
			catch { }
		}

		private void UplinkSpecClear_Click(object sender, EventArgs e)
		{
		}

		private void DownlinkSpecClear_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Sends MAKEDOCUMENT with the text "False". Unlike the handlers above, it checks the cast
		/// for null before calling.
		/// </summary>
		private void FactoryDoc_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var uc = DataContext as PluginBRTL33;
				if (uc != null) uc.Device.ParseCommand(CommandCode.MAKEDOCUMENT, false.ToString(), "");
			}
			catch { }
		}

		/// <summary>
		/// Asks for confirmation with a warning, then writes to the Core's DevCommands.Reboot field
		/// the way RecallFactory_Click writes RecallFactory.
		/// </summary>
		private void MenubuttonRestart_Click(object sender, RoutedEventArgs e)
		{

			string info;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				info = "Az RF jelátvitel meg fog szakadni pár másodpercre, amíg az egység újraindul." + System.Environment.NewLine
					+ "Biztos, hogy újra akarja indítani az egységet?";
			else
				info = " RF transmission will be interrupted for a few seconds while the unit restarts." + System.Environment.NewLine
					+ "Are you sure you want to proceed ?";
			string title;
			if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
				title = "Információ";
			else
				title = "Information";
			// Only a Yes answer goes on. No or closing the box leaves the device untouched.
			if (MessageBox.Show(info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
			{

				try
				{
					Button menu = sender as Button;
					if (menu != null)
					{
						// The Restart and Recall Factory buttons bind their DataContext to Device,
						// so the sender's DataContext is the CoreBRTL33. The value written is the
						// button's Tag as text; neither button of UC_MainScreen.xaml has one, so
						// they write "1", as the Core's RECALLFACTORY does.
						CoreBRTL33 _core = menu.DataContext as CoreBRTL33;
						// A sender whose DataContext is not a CoreBRTL33 makes _core null. The
						// access then throws and the catch ends the click.
						SNMPCommandField ffield = _core.DevCommands.Reboot;
						if (ffield != null)
						{
							CommandField multifield = ffield.FieldObject;
							multifield.SetCommandValue((menu.Tag ?? "1").ToString());
						}
					}
				}
				catch (Exception) { }
			}
		}
		/// <summary>
		/// async void, because a WPF click handler must return void. Exceptions thrown after the
		/// await surface inside this try, and here, unlike most handlers, the user sees them.
		/// </summary>
		private async void GetManual_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// When DataContext is not a PluginBRTL33 this throws before the await, and the
				// catch shows the exception message.
				Tuple<bool, string> tpl = await (DataContext as PluginBRTL33).Device.ViewManualAsync();
				// A false first item marks a failed request, and its second item is shown as the
				// message. On success nothing is shown here.
				if (tpl.Item1 == false)
					MessageBox.Show(tpl.Item2, "Information");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Information");
			}
		}
	}
}
