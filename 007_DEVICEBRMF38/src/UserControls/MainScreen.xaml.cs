using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EllaNix;
using CommonDeviceModules.InputDialog;
using DEVICE_BRMF38.ViewModels;
using WindowUCLibrary;

namespace DEVICE_BRMF38.UserControls
{
    /// <summary>
    /// Interaction logic for MainScreen.xaml. The host makes the plug-in the DataContext.
    /// </summary>
    public partial class MainScreen : UserControl
    {
        public MainScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting a module in the tree selects it in the Core; a node that is not a
        /// DeviceContainer, or a cleared selection, sends nothing.
        /// </summary>
        private void SystemTree_OnSelectedDeviveChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DeviceContainer tempcontainer = e.NewValue as DeviceContainer;

            if (tempcontainer != null)
            {
                (this.DataContext as PluginBRMF38).Device.ParseCommand(CommandCode.CHANGEDEVICE, tempcontainer.RFIndex.ToString(), tempcontainer.Slaveindex.ToString(), null);
            }
        }

        private void Network_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF38).Device.Windowreq(WindowCodes.NETWORKSETTINGS);
        }

        private void SNMP_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF38).Device.Windowreq(WindowCodes.SNMPSETTINGS);
        }

        private void ScreenShot_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF38).Device.Capture_Click(Window.GetWindow(this));
        }

        private async void GetManual_Click(object sender, RoutedEventArgs e)
        {
            Tuple<bool, string> answer = await (this.DataContext as PluginBRMF38).Device.ViewManualAsync();
            if (!answer.Item1)
                MessageBox.Show(answer.Item2, "Information");
        }

        /// <summary>
        /// The button's Tag names the command; its CommandParameter, where set, is the first value.
        /// </summary>
        private void Command_Click(object sender, RoutedEventArgs e)
        {
            ButtonBase button = sender as ButtonBase;
            (this.DataContext as PluginBRMF38).Device.ParseCommand((CommandCode)Enum.Parse(typeof(CommandCode), button.Tag.ToString()), button.CommandParameter as string ?? "");
        }

        /// <summary>
        /// The Tag tells the configuration ("True") from the full report ("False").
        /// </summary>
        private void SaveConfig_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginBRMF38).Device.ParseCommand(CommandCode.SAVEACTCONFIG, "", (sender as Button).Tag.ToString());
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

        /// <summary>
        /// Changes the selected user's authentication or privacy key (the button's Tag), old key
        /// first.
        /// </summary>
        private void ChangeKey_Click(object sender, RoutedEventArgs e)
        {
            InputDialogTriple inp = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter passwords:", "Old key", "New key", "Confirm new key", BRMF38Parameters.PasswordValidator);
            inp.Owner = Window.GetWindow(this);
            if (inp.ShowDialog() == true)
                (this.DataContext as PluginBRMF38).Device.ParseCommand((CommandCode)Enum.Parse(typeof(CommandCode), (sender as Button).Tag.ToString()), inp.Answer, inp.Answer2);
        }

        /// <summary>
        /// readonly is sent as 1, readwrite as 3, admin as 4, as the wizard does.
        /// </summary>
        private void Privilege_Click(object sender, RoutedEventArgs e)
        {
            List<string> privs = new List<string> { "readonly", "readwrite", "admin" };
            InputDialogCombo inp = new InputDialogCombo(IconTypes.Cancel, "Select Privilege", privs);
            if (inp.ShowDialog() == true && privs.Contains(inp.Answer))
                (this.DataContext as PluginBRMF38).Device.ParseCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, new[] { "1", "3", "4" }[privs.IndexOf(inp.Answer)]);
        }

        /// <summary>
        /// The wizard's user is queued on the user manager; the Core's polling creates it.
        /// </summary>
        private void Wizard_OnApplyButtonClick(object sender, SetupWizzardArgs e)
        {
            (this.DataContext as PluginBRMF38).Device.UserManager.WizardView.ApplyNewUser(e);
        }
    }
}
