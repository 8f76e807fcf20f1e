using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EllaNix;
using CommonDeviceModules.InputDialog;

namespace DEVICE_BRTM19V1.UserControls
{
    /// <summary>
    /// Interaction logic for MainScreen.xaml
    /// </summary>
    public partial class MainScreen : UserControl
    {
        public MainScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The host sets the plug-in as DataContext; every handler talks to its Core.
        /// </summary>
        private CoreBRTM19 Device
        {
            get { return (DataContext as PluginBRTM19V1).Device; }
        }

        /// <summary>
        /// The sender's Tag is the CommandCode, its CommandParameter the first value (display
        /// index, refresh mode), or empty.
        /// </summary>
        private void Command_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ButtonBase button = sender as ButtonBase;
                Device.ParseCommand((CommandCode)button.Tag, button.CommandParameter as string ?? "", "");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the network or SNMP settings window named by the button's Tag.
        /// </summary>
        private void Window_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.Windowreq((WindowCodes)(sender as Button).Tag);
            }
            catch (Exception ex)
            {
            }
        }

        private void ScreenShot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.Capture_Click(Window.GetWindow(this));
            }
            catch (Exception ex)
            {
            }
        }

        private async void GetManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Tuple<bool, string> answer = await Device.ViewManualAsync();
                if (answer.Item1 == false)
                    MessageBox.Show(answer.Item2, "Information");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Information");
            }
        }

        /// <summary>
        /// The button's CommandParameter is "True" for the config file, "False" for the report.
        /// </summary>
        private void SaveConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Device.ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(), (sender as Button).CommandParameter as string);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends a user command, then refreshes the user list.
        /// </summary>
        private void UserCommand(CommandCode code, string value1 = "", string value2 = "")
        {
            try
            {
                Device.ParseCommand(code, value1, value2);
                Device.ParseCommand(CommandCode.V3USER_REFRESH, "", "");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Enable, disable or delete the selected user, as the button's Tag says.
        /// </summary>
        private void User_Click(object sender, RoutedEventArgs e)
        {
            UserCommand((CommandCode)(sender as Button).Tag);
        }

        private void Clone_Click(object sender, RoutedEventArgs e)
        {
            InputDialogSample inp = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new username:", "", 0);
            inp.Owner = Window.GetWindow(this);
            if (inp.ShowDialog() == true)
                UserCommand(CommandCode.V3USER_CLONE, inp.Answer);
        }

        /// <summary>
        /// Changes the authentication or privacy key (the button's Tag), old key first. The
        /// dialog's validator asks for 8 characters and a matching confirmation.
        /// </summary>
        private void ChangeKey_Click(object sender, RoutedEventArgs e)
        {
            InputDialogTriple inp = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter passwords:", "Old key", "New key", "Confirm new key", BRTM19Parameters.PasswordValidator);
            inp.Owner = Window.GetWindow(this);
            if (inp.ShowDialog() == true)
                UserCommand((CommandCode)(sender as Button).Tag, inp.Answer, inp.Answer2);
        }

        /// <summary>
        /// readonly is sent as 1, readwrite as 3, admin as 4.
        /// </summary>
        private void Privilege_Click(object sender, RoutedEventArgs e)
        {
            List<string> privs = new List<string> { "readonly", "readwrite", "admin" };
            InputDialogCombo inp = new InputDialogCombo(IconTypes.Cancel, "Select Privilege", privs);
            if (inp.ShowDialog() == true && privs.Contains(inp.Answer))
                UserCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, new[] { "1", "3", "4" }[privs.IndexOf(inp.Answer)]);
        }
    }
}
