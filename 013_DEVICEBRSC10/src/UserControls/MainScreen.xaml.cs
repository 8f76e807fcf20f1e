/*
 * Code-behind for the device's main screen: each handler turns a click or other UI event into a
 * call on the device behind the control. Device calls read DataContext as PluginBRSC10 when the
 * event fires and pass work to its Device, through Windowreq, ParseCommand, Capture_Click,
 * CreateUser or ViewManualAsync. SNMPCommandField handlers instead write a value into the bound
 * field's FieldObject. SNMPv3 user actions that change an account are followed by a V3USER_REFRESH
 * command, issued after the change command. Most handlers wrap their calls in a catch that
 * discards any exception, so a DataContext that is not a PluginBRSC10 does nothing visible.
 */
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.InputDialog;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for MainScreen.xaml
    /// </summary>
    public partial class MainScreen : UserControl
    {
        /// <summary>
        /// constructor
        /// </summary>
        public MainScreen()
        {
            InitializeComponent();
        }

        #region Network Setup Window Click Event

        /// <summary>
        /// Asks the device to open its network settings window; if DataContext is not a
        /// PluginBRSC10, the null reference is caught and the click does nothing.
        /// </summary>
        private void Network_Click(object sender, RoutedEventArgs e)
        {
            PluginBRSC10 thisDevicesPlugin = null;
            try
            {
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.Windowreq(WindowCodes.NETWORKSETTINGS);
            }
            catch { }
        }
        #endregion

        #region SNMP Setup Window Click Event

        /// <summary>
        /// Same pattern as Network_Click, but requests the SNMP settings window.
        /// </summary>
        private void SNMP_Click(object sender, RoutedEventArgs e)
        {
            PluginBRSC10 thisDevicesPlugin = null;
            try
            {
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.Windowreq(WindowCodes.SNMPSETTINGS);
            }
            catch { }
        }
        #endregion

        #region SNMP Profile Menu Click Event

        /// <summary>
        /// Writes "1" into the SNMPCommandField bound to the clicked menu item; a sender that is
        /// not a MenuItem, or a DataContext of another type, leaves everything unchanged.
        /// </summary>
        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem thismenuitem = sender as MenuItem;
                if (thismenuitem != null)
                {
                    SNMPCommandField thiscommand = thismenuitem.DataContext as SNMPCommandField;
                    if (thiscommand != null)
                    {
                        thiscommand.FieldObject.SetCommandValue("1");
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Clone click event
        /// </summary>
        private void Clone_Click(object sender, EventArgs e)
        {
            // Modal prompt for the name of the cloned user; setting Owner ties the dialog to the
            // window hosting this control.
            InputDialogSample inputDialog = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new username:", "", 0);
            inputDialog.Owner = Window.GetWindow(this);
            // ShowDialog returns true only when the dialog is accepted; cancelling or closing it
            // sends nothing.
            if (inputDialog.ShowDialog() == true)
            {
                try
                {
                    PluginBRSC10 thisDevicesPlugin = null;
                    thisDevicesPlugin = DataContext as PluginBRSC10;
                    // The typed name is the first argument of the clone command; the refresh is
                    // sent second so it comes after the clone.
                    thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_CLONE, inputDialog.Answer, "");
                    thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
                catch { }
            }
        }
        /// <summary>
        /// Enable click event
        /// </summary>
        private void Enable_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                // Enable, Disable and Delete pass no arguments, so the device side decides which
                // user they act on.
                thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_ENABLE, "", "");
                thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch { }
        }

        /// <summary>
        /// Change Auth Click event
        /// </summary>
        private void ChangeAuth_Click(object sender, EventArgs e)
        {
            // The three fields are old key, new key and confirmation; PasswordValidator is handed
            // to the dialog, and the length checks below run only after it is accepted.
            InputDialogTriple inputDialog = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter authentication passwords:", "Old key", "New key", "Confirm new key", BRSC10Parameters.PasswordValidator);
            inputDialog.Owner = Window.GetWindow(this);
            if (inputDialog.ShowDialog() == true)
            {
                // Both keys must be at least 8 characters: a 7-character old key shows "Old key is
                // too Short" and returns before any command is sent. The confirmation field (third
                // answer) is not checked here.
                if (inputDialog.Answer.Length < 8)
                {
                    MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else if (inputDialog.Answer2.Length < 8)
                {
                    MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                try
                {
                    PluginBRSC10 thisDevicesPlugin = null;
                    thisDevicesPlugin = DataContext as PluginBRSC10;
                    // Old key goes as the first argument and new key as the second.
                    thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_CHANGEAUTHPW, inputDialog.Answer, inputDialog.Answer2);
                    thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
                catch { }
            }
        }
        /// <summary>
        /// Change Priv Click event
        /// </summary>
        private void ChangePriv_Click(object sender, EventArgs e)
        {
            // Same flow as ChangeAuth_Click, with the same 8-character rule, but sends
            // V3USER_CHANGEPRIVPW for the privacy key.
            InputDialogTriple inputDialog = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter privacy passwords:", "Old key", "New key", "Confirm new key", BRSC10Parameters.PasswordValidator);
            inputDialog.Owner = Window.GetWindow(this);
            if (inputDialog.ShowDialog() == true)
            {
                if (inputDialog.Answer.Length < 8)
                {
                    MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else if (inputDialog.Answer2.Length < 8)
                {
                    MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                try
                {
                    PluginBRSC10 thisDevicesPlugin = null;
                    thisDevicesPlugin = DataContext as PluginBRSC10;
                    thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_CHANGEPRIVPW, inputDialog.Answer, inputDialog.Answer2);
                    thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
                catch { }
            }
        }
        /// <summary>
        /// Disable click event
        /// </summary>
        private void Disable_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_DISABLE, "", "");
                thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch { }
        }
        /// <summary>
        /// Delete click event.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_DELETE, "", "");
                thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch { }
        }
        /// <summary>
        /// Refresh click event.
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                // Sends only the refresh, with no change before it.
                thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch { }
        }

        /// <summary>
        /// Privilege change click event.
        /// </summary>
        private void BHEPrivChange_Click(object sender, EventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                List<string> BHEPrivSelections = new List<string>();
                BHEPrivSelections.Add("readonly");
                BHEPrivSelections.Add("readwrite");
                BHEPrivSelections.Add("admin");
                // The combo offers exactly the three strings added above, which the switch below
                // matches.
                InputDialogCombo selectPrivilegeCombo = new InputDialogCombo(IconTypes.Cancel, "Select Privilege", BHEPrivSelections);
                if (selectPrivilegeCombo.ShowDialog() == true)
                {
                    int selectedValue = 0;
                    // Turns the chosen label into the number sent to the device: "readonly" sends
                    // "1", "readwrite" "3", "admin" "4". Any other answer hits default and returns
                    // before a command goes out.
                    switch (selectPrivilegeCombo.Answer)
                    {
                        case "readonly":
                            selectedValue = 1;
                            break;
                        case "readwrite":
                            selectedValue = 3;
                            break;
                        case "admin":
                            selectedValue = 4;
                            break;
                        default:
                            return;
                    }
                    thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, selectedValue.ToString(), "");
                    thisDevicesPlugin.Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
            }
            catch { }
        }

        /// <summary>
        /// Grid Auto Gen Column Events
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
                case "Status":
                    break;
                case "Storage":
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }

        #region Metric Event 

        /// <summary>
        /// Sends the clicked button's Tag, as a string, to the SNMPCommandField bound to the
        /// button; a null Tag throws and the catch drops the click.
        /// </summary>
        private void Menubutton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button thisbutton = sender as Button;
                if (thisbutton != null)
                {
                    SNMPCommandField thiscommand = thisbutton.DataContext as SNMPCommandField;
                    if (thiscommand != null)
                    {
                        thiscommand.FieldObject.SetCommandValue(thisbutton.Tag.ToString());
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Indep Event 

        /// <summary>
        /// Writes "1" for a checked box and "0" otherwise to the bound field. There is no try
        /// block, so a sender that is not a CheckBox, or a DataContext that is not an
        /// SNMPCommandField, throws to the caller.
        /// </summary>
        private void Indep_Click(object sender, RoutedEventArgs e)
        {
            (((CheckBox)sender).DataContext as SNMPCommandField).FieldObject.SetCommandValue(((CheckBox)sender).IsChecked == true ? "1" : "0");
            // The click set the box's own value; clearing it lets the box follow the field again.
            ((CheckBox)sender).ClearValue(CheckBox.IsCheckedProperty);
        }
        #endregion

        #region Screen Shot Event 

        /// <summary>
        /// Passes the window hosting this control to the device's capture routine.
        /// </summary>
        private void ScreenShot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.Capture_Click(Window.GetWindow(this));
            }
            catch { }
        }
        #endregion

        #region Mom Click Event 

        /// <summary>
        /// Mom, Ini and Fac radios all send CHANGEDIPSLAY, differing only in the argument: "0", "1"
        /// and "2".
        /// </summary>
        private void MomRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "0", "");
            }
            catch { }
        }
        #endregion

        #region Ini Click Event 

        private void IniRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "1", "");
            }
            catch { }
        }
        #endregion

        #region Fac Click Event 

        private void FacRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "2", "");
            }
            catch { }
        }
        #endregion

        #region AutoRef Event 

        /// <summary>
        /// The refresh mode travels as the text of a bool: true.ToString() gives "True" here and
        /// ManualRef sends "False".
        /// </summary>
        private void AutoRef_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, true.ToString(), "");
            }
            catch { }
        }
        #endregion

        #region ManualRef Event 

        private void ManualRef_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                thisDevicesPlugin.Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, false.ToString(), "");
            }
            catch { }
        }
        #endregion

        #region RefreshNow_Click Event 

        private void RefreshNow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                // Unchecking afterwards keeps this radio from staying shown as selected.
                thisDevicesPlugin.Device.ParseCommand(CommandCode.REFRESHNOW, false.ToString(), "");
                ((System.Windows.Controls.RadioButton)sender).IsChecked = false;
            }
            catch { }
        }
        #endregion

        #region Recovery_Click Event 

        /// <summary>
        /// There is no try block here, so an exception from this call is not caught and passes to
        /// the caller.
        /// </summary>
        private void Recovery_Click(object sender, RoutedEventArgs e)
        {
            PluginBRSC10 thisDevicesPlugin = null;
            thisDevicesPlugin = DataContext as PluginBRSC10;
            thisDevicesPlugin.Device.ParseCommand(CommandCode.RECOVERPW, false.ToString(), "");
        }
        #endregion

        #region DocumentScreenShot_Click Event 

        private void DocumentScreenShot_Click(object sender, RoutedEventArgs e)
        {
            PluginBRSC10 thisDevicesPlugin = null;
            thisDevicesPlugin = DataContext as PluginBRSC10;
            // Same shape as Recovery_Click, with MAKEDOCUMENT and no local catch.
            thisDevicesPlugin.Device.ParseCommand(CommandCode.MAKEDOCUMENT, false.ToString(), "");
        }
        #endregion

        #region CreateUser_Click Event 

        /// <summary>
        /// Hands the user typed in the factory first-time setup to the core, whose worker creates it.
        /// </summary>
        private void CreateUser_Click(object sender, CreateUserEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                // The CreateUserEventArgs from the event is passed on to the device unchanged.
                thisDevicesPlugin.Device.CreateUser(e);
            }
            catch { }
        }
        #endregion

        #region GetManual_Click Event 

        /// <summary>
        /// async void event handler: the awaited call resumes on the UI thread, so MessageBox can
        /// be shown directly.
        /// </summary>
        private async void GetManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PluginBRSC10 thisDevicesPlugin = null;
                thisDevicesPlugin = DataContext as PluginBRSC10;
                // Item1 reports success and Item2 carries the message to show when it fails.
                Tuple<bool, string> success = await thisDevicesPlugin.Device.ViewManualAsync();
                // check if failed
                if (!success.Item1)
                {
                    MessageBox.Show(success.Item2, "Information");
                }
            }
            catch (Exception E)
            {
                // Exceptions, including a null plugin, show their message instead of being
                // dropped.
                MessageBox.Show(E.Message, "Information");
            }
        }
        #endregion
    }
}
