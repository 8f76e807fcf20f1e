using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EllaNix;
using CommonDeviceModules.InputDialog;
using DEVICE_BRMF47.ViewModels;
using WindowUCLibrary;

namespace DEVICE_BRMF47.UserControls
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
        /// The host sets the plug-in as DataContext.
        /// </summary>
        private CoreBRMF47 Device
        {
            get { return (DataContext as PluginBRMF47).Device; }
        }

        /// <summary>
        /// The sender's Tag is the CommandCode, its CommandParameter the first value (display index,
        /// refresh mode) or none.
        /// </summary>
        private void Command_Click(object sender, RoutedEventArgs e)
        {
            ButtonBase button = sender as ButtonBase;
            Device.ParseCommand((CommandCode)button.Tag, button.CommandParameter as string ?? "", "");
        }

        /// <summary>
        /// A module node sends its RF and slave index; the root (0, 0) selects the device.
        /// </summary>
        private void SystemTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DeviceContainer node = e.NewValue as DeviceContainer;
            if (node != null)
            {
                Device.ParseCommand(CommandCode.CHANGEDEVICE, node.RFIndex.ToString(), node.Slaveindex.ToString());
            }
        }

        /// <summary>
        /// The button's Tag names the network or SNMP settings window.
        /// </summary>
        private void Window_Click(object sender, RoutedEventArgs e)
        {
            Device.Windowreq((WindowCodes)(sender as Button).Tag);
        }

        private void ScreenShot_Click(object sender, RoutedEventArgs e)
        {
            Device.Capture_Click(Window.GetWindow(this));
        }

        private async void GetManual_Click(object sender, RoutedEventArgs e)
        {
            Tuple<bool, string> answer = await Device.ViewManualAsync();
            if (!answer.Item1)
                MessageBox.Show(answer.Item2, "Information");
        }

        /// <summary>
        /// The button's CommandParameter is "True" for the config file, "False" for the report.
        /// </summary>
        private void SaveConfig_Click(object sender, RoutedEventArgs e)
        {
            Device.ParseCommand(CommandCode.SAVEACTCONFIG, "", (sender as Button).CommandParameter as string);
        }

        /// <summary>
        /// Writes the button's Tag to the command field that is its DataContext (the system
        /// configuration's update and save).
        /// </summary>
        private void FieldCommand_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            (button.DataContext as SNMPCommandField).FieldObject.SetCommandValue(button.Tag.ToString());
        }

        /// <summary>
        /// A system configuration row's box installs (ticked) or removes its module.
        /// </summary>
        private void ConfigState_Click(object sender, RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;
            (box.DataContext as ManualConfigItem).ChangeConfigState(box.IsChecked == true);
        }

        private void Clone_Click(object sender, RoutedEventArgs e)
        {
            InputDialogSample inp = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new username:", "", 0);
            inp.Owner = Window.GetWindow(this);
            if (inp.ShowDialog() == true)
                Device.ParseCommand(CommandCode.V3USER_CLONE, inp.Answer);
        }

        /// <summary>
        /// Changes the selected user's authentication or privacy key (the button's Tag), old key
        /// first.
        /// </summary>
        private void ChangeKey_Click(object sender, RoutedEventArgs e)
        {
            InputDialogTriple inp = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter passwords:", "Old key", "New key", "Confirm new key", BRMF47Parameters.PasswordValidator);
            inp.Owner = Window.GetWindow(this);
            if (inp.ShowDialog() == true)
                Device.ParseCommand((CommandCode)(sender as Button).Tag, inp.Answer, inp.Answer2);
        }

        /// <summary>
        /// readonly is sent as 1, readwrite as 3, admin as 4, as the wizard does.
        /// </summary>
        private void Privilege_Click(object sender, RoutedEventArgs e)
        {
            List<string> privs = new List<string> { "readonly", "readwrite", "admin" };
            InputDialogCombo inp = new InputDialogCombo(IconTypes.Cancel, "Select Privilege", privs);
            if (inp.ShowDialog() == true && privs.Contains(inp.Answer))
                Device.ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, new[] { "1", "3", "4" }[privs.IndexOf(inp.Answer)]);
        }

        /// <summary>
        /// The wizard's user is queued on the user manager; the Core's polling creates it.
        /// </summary>
        private void Wizard_OnApplyButtonClick(object sender, SetupWizzardArgs e)
        {
            Device.UserManager.WizardView.ApplyNewUser(e);
        }
    }
}
