using EllaNix;
using CommonDeviceModules;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using InputDialog = CommonDeviceModules.InputDialog;
using CalibrationModules = CommonDeviceModules.Calibration;
using CalibrationUserControl = WindowUCLibrary.VoltageCalibration;

namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for SubMainScreen.xaml
    /// </summary>
    public partial class SubMainScreen : UserControl
    {
        public SubMainScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks for a new username and sends it as the first argument of V3USER_CLONE. The handler
        /// has the (object, EventArgs) shape of System.EventHandler.
        /// </summary>
        void Clone_Click(object sender, System.EventArgs e)
        {
            InputDialog.InputDialogSample ids = new InputDialog.InputDialogSample(InputDialog.IconTypes.Exclamation_Blue, "Enter new username:", "",0);
            // Making the enclosing window the owner ties the modal dialog to it. Window.GetWindow
            // returns null when the control is not hosted in a window.
            ids.Owner = Window.GetWindow(this);
            // ShowDialog returns a nullable bool, so a dialog closed as false or null sends no
            // command.
            if (ids.ShowDialog() == true)
            {
                // Any exception, including one from a DataContext that is not PluginBRSC10, is
                // caught and ignored. If the clone command throws, the refresh is never sent.
                try
                {
                    (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_CLONE, ids.Answer, "");
                    (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Enable, Disable and Delete send their command with empty arguments and no user name, so
        /// this handler does not choose which user is affected.
        /// </summary>
        void Enable_Click(object sender, System.EventArgs e)
        {
            try
            {
                (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_ENABLE, "", "");
                (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Collects the old, new and confirmation keys for the authentication password.
        /// BRSC10Parameters.PasswordValidator is handed to the dialog to check the three strings.
        /// </summary>
        void ChangeAuth_Click(object sender, System.EventArgs e)
        {
            InputDialog.InputDialogTriple ids = new InputDialog.InputDialogTriple(InputDialog.IconTypes.Exclamation_Blue, "Enter authentication passwords:", "Old key", "New key", "Confirm new key", new InputDialog.InputDialogTriple.ValidateInputStrings(BRSC10Parameters.PasswordValidator));
            ids.Owner = Window.GetWindow(this);
            if (ids.ShowDialog() == true)
            {
                // Length checks run after the dialog closes. With a 7-character old key the
                // message box is shown and the method returns before any command is sent.
                if (ids.Answer.Length < 8)
                {
                    System.Windows.MessageBox.Show("Old key is too Short", "Invalid Password", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return;
                }
                if (ids.Answer2.Length < 8)
                {
                    System.Windows.MessageBox.Show("New key is too Short", "Invalid Password", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return;
                }
                // The old key goes as the first argument and the new key as the second. The
                // confirmation value is not read or sent by this handler.
                try
                {
                    (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_CHANGEAUTHPW, ids.Answer, ids.Answer2);
                    (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Follows the same flow as ChangeAuth_Click, but for the privacy password and with
        /// V3USER_CHANGEPRIVPW.
        /// </summary>
        void ChangePriv_Click(object sender, System.EventArgs e)
        {
            InputDialog.InputDialogTriple ids = new InputDialog.InputDialogTriple(InputDialog.IconTypes.Exclamation_Blue, "Enter privacy passwords:", "Old key", "New key", "Confirm new key", new InputDialog.InputDialogTriple.ValidateInputStrings(BRSC10Parameters.PasswordValidator));
            ids.Owner = Window.GetWindow(this);
            if (ids.ShowDialog() == true)
            {
                // An 8-character key passes both checks. A shorter old or new key stops here with
                // a message, and the device is never contacted.
                if (ids.Answer.Length < 8)
                {
                    System.Windows.MessageBox.Show("Old key is too Short", "Invalid Password", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return;
                }
                if (ids.Answer2.Length < 8)
                {
                    System.Windows.MessageBox.Show("New key is too Short", "Invalid Password", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return;
                }
                try
                {
                    (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_CHANGEPRIVPW, ids.Answer, ids.Answer2);
                    (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
                catch (Exception) { }
            }
        }

        void Disable_Click(object sender, System.EventArgs e)
        {
            try
            {
                (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_DISABLE, "", "");
                (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends V3USER_DELETE without asking for confirmation and then refreshes the list.
        /// </summary>
        void Delete_Click(object sender, System.EventArgs e)
        {
            try
            {
                (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_DELETE, "", "");
                (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Sends only V3USER_REFRESH, the same call every other user handler issues after its
        /// change.
        /// </summary>
        void Refresh_Click(object sender, System.EventArgs e)
        {
            try
            {
                (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Lets the user choose a privilege name and sends it to the device as a numeric code.
        /// </summary>
        void BHEPrivChange_Click(object sender, System.EventArgs e)
        {
            try
            {
                // These option strings must match the case labels below exactly, because the
                // switch compares them by string equality.
                List<string> options = new System.Collections.Generic.List<string>();
                options.Add("readonly");
                options.Add("readwrite");
                options.Add("admin");
                InputDialog.InputDialogCombo idc = new InputDialog.InputDialogCombo(InputDialog.IconTypes.Cancel,"Select Privilege",options);

                if (idc.ShowDialog() == true)
                {
                    // Mapping: readonly gives 1, readwrite gives 3 and admin gives 4. For example,
                    // choosing readwrite sends the string "3" as the first argument.
                    int x = 0;
                    switch (idc.Answer)
                    {
                        case "readonly":
                            x = 1;
                            break;
                        case "readwrite":
                            x = 3;
                            break;
                        case "admin":
                            x = 4;
                            break;
                        // An answer outside the three options returns before either command, so no
                        // refresh happens either.
                        default:
                            return;
                    }
                    (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, x.ToString(), "");
                    (DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
                }
            }
            catch (Exception) { }

        }

        void ColumnGenerate_Event(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            // At this point Header still holds the bound property name, so the cases compare
            // against property names. For example, UserName is shown as "User Name".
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
                // Status and Storage keep their property names as headers.
                case "Status":
                case "Storage":
                    break;
                // Setting Cancel drops the column, so any row property without a case here never
                // appears in the grid.
                default:
                    e.Cancel = true;
                    break;
            }
        }

        private void UC_VoltageCalibration_A_MonitorSetButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void UC_VoltageCalibration_A_ButtonRight_Click(object sender, RoutedEventArgs e)
        {

        }

        private void UC_VoltageCalibration_A_ButtonLeft_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The B monitor-set and left buttons both select the 48 V nominal, while the right button
        /// selects 60 V.
        /// </summary>
        private void UC_VoltageCalibration_B_MonitorSetButton_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRSC10).Device.FactorySettings.SetAutoCompensateVoltage(CalibrationModules.VoltageCalibration.NominalVoltage.Nominal48Volt);
        }

        private void UC_VoltageCalibration_B_ButtonLeft_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRSC10).Device.FactorySettings.SetAutoCompensateVoltage(CalibrationModules.VoltageCalibration.NominalVoltage.Nominal48Volt);
        }

        /// <summary>
        /// Selects the 60 V nominal for auto-compensation.
        /// </summary>
        private void UC_VoltageCalibration_B_ButtonRight_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRSC10).Device.FactorySettings.SetAutoCompensateVoltage(CalibrationModules.VoltageCalibration.NominalVoltage.Nominal60Volt);
        }
    }
}
