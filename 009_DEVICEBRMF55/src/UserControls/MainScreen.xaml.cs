using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using EllaNix;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using CommonDeviceModules.InputDialog;
using DEVICE_BRMF55.ViewModels;
using CommonDeviceModules.Views;
using WindowUCLibrary;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Main Screen User Control
    /// </summary>
    public partial class MainScreen
    {
        public MainScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Button Event to Call the Network Settings Window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Network_Click(object sender, RoutedEventArgs e)
        {
            // If DataContext is not a PluginBRMF55 or the request throws, the exception is
            // discarded and the click has no effect.
            try
            {
                (this.DataContext as PluginBRMF55).Device.Windowreq(WindowCodes.NETWORKSETTINGS);
            }
            catch { }
        }

        /// <summary>
        /// Button Event to call the SNMP Settings Window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SNMP_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.Windowreq(WindowCodes.SNMPSETTINGS);
            }
            catch { }
        }

        /// <summary>
        /// Menu click event setting the bound parameter to 1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Always writes "1", whatever the current value; the menu item's DataContext must
                // be the SNMPCommandFieldLocal to set.
                MenuItem menu = sender as MenuItem;
                // ReSharper disable once InvertIf
                if (menu != null)
                {
                    SNMPCommandFieldLocal local = menu.DataContext as SNMPCommandFieldLocal;
                    // ReSharper disable once InvertIf
                    if (local != null)
                    {
                        local.FieldObject.SetCommandValue("1");
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Show the Input Dialog so the user can choose an entry to clone
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clone_Click(object sender, EventArgs e)
        {
            // The dialog starts with an empty answer; the name typed is sent as is.
            var dlg = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new username:", "", 0);
            dlg.Owner = Window.GetWindow(this);

            // ShowDialog returns false or null on cancel, and then nothing is sent.
            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                // The user table is re-read after the clone command so the grid shows the new
                // entry; a failure in either call is discarded.
                try
                {
                    (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_CLONE, dlg.Answer, "", null);
                    (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "", null);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Elevate a user to a higher privilege
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Enable_Click(object sender, EventArgs e)
        {
            // The command carries no user name arguments; the user table is re-read afterwards so
            // the grid shows the change.
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_ENABLE, "", "", null);
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "", null);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Change Auth Key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeAuth_Click(object sender, EventArgs e)
        {
            var dlg = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter authentication passwords:", "Old key", "New key", "Confirm new key", BRMF55Parameters.PasswordValidator);
            dlg.Owner = Window.GetWindow(this);
            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                // Old and new keys need at least 8 characters; a shorter one shows a message and
                // nothing is sent to the device.
                if (dlg.Answer.Length < 8)
                {
                    MessageBox.Show("Old key is too Short","Invalid Password", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (dlg.Answer2.Length < 8)
                {
                    MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                try
                {
                    (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_CHANGEAUTHPW, dlg.Answer, dlg.Answer2, null);
                    (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "", null);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Change Priv Key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangePriv_Click(object sender, EventArgs e)
        {
            var dlg = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter privacy passwords:", "Old key", "New key", "Confirm new key", BRMF55Parameters.PasswordValidator);
            dlg.Owner = Window.GetWindow(this);
            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                // Same 8-character rule as for the auth key, checked before anything is sent.
                if (dlg.Answer.Length < 8)
                {
                    MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (dlg.Answer2.Length < 8)
                {
                    MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                try
                {
                    (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_CHANGEPRIVPW, dlg.Answer, dlg.Answer2, null);
                    (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "", null);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Revert an elevated user to a lower privilege
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Disable_Click(object sender, EventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_DISABLE, "", "", null);
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "", null);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Delete SNMPv3 User
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Delete_Click(object sender, EventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_DELETE, "", "", null);
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "", null);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Event to refresh the Snmp User Data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Refresh_Click(object sender, EventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "", null);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Lets the operator pick a privilege level and sends its device code for the change.
        /// </summary>
        private void IXVEFENPrivChange_Click(object sender, EventArgs e)
        {
            try
            {
                var items = new List<string>();
                items.Add("readonly");
                items.Add("readwrite");
                items.Add("admin");
                var dlg = new InputDialogCombo(IconTypes.Cancel, "Select Privilege", items);

                bool? result = dlg.ShowDialog();

                if (result == true)
                {
                    // Device codes are readonly 1, readwrite 3 and admin 4; no entry maps to 2.
                    int item = 0;
                    switch (dlg.Answer)
                    {
                        case "readonly":
                            item = 1;
                            break;
                        case "readwrite":
                            item = 3;
                            break;
                        case "admin":
                            item = 4;
                            break;
                        // Any other answer, such as an empty one, returns without sending a
                        // command.
                        default:
                            return;
                    }
                    (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, item.ToString(), "", null);
                    (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "", null);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Only the listed properties get a grid column; any other property is cancelled, so a new
        /// row property stays hidden until it is added here.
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
                    
                // Status and Storage keep their property names as headers.
                case "Status":
                    break;

                case "Storage":
                    break;

                case "UserName":
                    e.Column.Header = "User Name";
                    break;

                case "UserIXVEFENPriv":
                    e.Column.Header = "Privilege";
                    break;

                default:
                    e.Cancel = true;
                    return;

            }
        }

        /// <summary>
        /// Writes the value held in the button's Tag to the parameter bound as its DataContext.
        /// </summary>
        private void Menubutton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button menu = sender as Button;
                // ReSharper disable once InvertIf
                if (menu != null)
                {
                    SNMPCommandFieldLocal local = menu.DataContext as SNMPCommandFieldLocal;
                    // ReSharper disable once InvertIf
                    if (local != null)
                    {
                        // A null Tag throws here and the exception is discarded, so nothing is
                        // written.
                        local.FieldObject.SetCommandValue(menu.Tag.ToString());
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Checkbox event writing the checked state to the bound parameter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Indep_Click(object sender, RoutedEventArgs e)
        {
            // Checked writes "1"; unchecked and indeterminate both write "0".
            SNMPCommandFieldLocal local = (sender as CheckBox).DataContext as SNMPCommandFieldLocal;
            local.FieldObject.SetCommandValue((sender as CheckBox).IsChecked == true ? "1" : "0");
            // The click set the box's own value; clearing it lets the box follow the field again.
            (sender as CheckBox).ClearValue(CheckBox.IsCheckedProperty);
        }

        /// <summary>
        /// Installs (checked) or removes the row's module in the stored system configuration.
        /// </summary>
        private void ConfigState_Click(object sender, RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;
            (box?.DataContext as ManualConfigItem)?.ChangeConfigState(box.IsChecked == true);
        }

        /// <summary>
        /// Event to capture a screenshot of the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScreenShot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.Capture_Click(Window.GetWindow(this));
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Show the momentary parameter values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MomRadio_Click(object sender, RoutedEventArgs e)
        {
            // CHANGE_PARAMTYPE codes: "0" momentary, "1" initial, "2" factory.
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "0", "", null);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Show the initial parameter values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IniRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "1", "", null);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Show the factory parameter values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FacRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.CHANGEDIPSLAY, "2", "", null);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Event to enable autoupdating the information
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoRef_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, true.ToString(), "", null);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Event to disable autorefresh
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManualRef_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.CHANGEREFRESHMODE, false.ToString(), "", null);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Manual Screen Refresh
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshNow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.REFRESHNOW, false.ToString(), "", null);
                (sender as RadioButton).IsChecked = false;
            }
            catch (Exception)
            {

            }
        }

        private void Recovery_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.RECOVERPW, false.ToString(), "", null);
        }

        /// <summary>
        /// Request a documented screenshot
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentScreenShot_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.MAKEDOCUMENT, false.ToString(), "", null);
        }

        /// <summary>
        /// Event to switch to the group of the selected device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemTree_OnSelectedDeviveChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selecting a node that is not a DeviceContainer, or clearing the selection, sends
            // nothing.
            DEVICE_BRMF55.ViewModels.DeviceContainer tempcontainer = e.NewValue as DEVICE_BRMF55.ViewModels.DeviceContainer;

            if (tempcontainer != null)
            {
                (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.CHANGEDEVICE, tempcontainer.RFIndex.ToString(), tempcontainer.Slaveindex.ToString(), null);
            }
        }

        /// <summary>
        /// Event to Save the .Ini File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveIniClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.SAVEINI, "", "", null);
        }

        /// <summary>
        /// Event to Recall Settings from the Saved .Ini File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecallIniClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.RECALLINI, "", "", null);
        }

        /// <summary>
        /// Recall the factory settings on the device.
        /// </summary>
        private void RecallFactoryClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.RECALLFACTORY, "", "", null);
        }

        /// <summary>
        /// The user manager's wizard queues the user set up in the wizard for the polling cycle.
        /// </summary>
        private void UC_FirstTimeSetupWizzard_OnApplyButtonClick(object sender, SetupWizzardArgs e)
        {
            (this.DataContext as PluginBRMF55).Device.UserManager.WizardView.ApplyNewUser(e);
        }

        /// <summary>
        /// Restart the device.
        /// </summary>
        private void RestartDevice_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.RESTARTDEVICE, "", "", null);
        }

        /// <summary>
        /// async void is needed for the event handler signature; the try/catch keeps a failed
        /// manual lookup from escaping as an unhandled exception.
        /// </summary>
        private async void GetManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var res = await (this.DataContext as PluginBRMF55).Device.ViewManualAsync();
                // Item1 false means the manual could not be shown; Item2 then holds the message
                // for the operator.
                if (res.Item1 == false)
                {
                    MessageBox.Show(res.Item2, "Information");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Information");
            }
        }
    }
}
