using DEVICE_BRTS31.InputDialog;
using DEVICE_BRTS31.ViewModels;
using CommonHelpers;
using EllaNix;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTS31.UserControls
{
    /// <summary>
    /// The BRTS31's main screen. The host sets the PluginBRTS31 as DataContext; the buttons hand
    /// their requests to the plugin's CoreBRTS31, the field rows to their CommandField.
    /// </summary>
    public partial class MainScreen : UserControl
    {
        public MainScreen()
        {
            InitializeComponent();
        }

        private CoreBRTS31 Device
        {
            get { return (DataContext as PluginBRTS31).Device; }
        }

        /// <summary>
        /// The sender's Tag holds the CommandCode name and up to two values, comma-separated, e.g.
        /// "CHANGEDIPSLAY,1" or "SAVEACTCONFIG,False,True".
        /// </summary>
        private void Command_Click(object sender, RoutedEventArgs e)
        {
            var args = ((sender as FrameworkElement).Tag + ",,").Split(',');
            Device.ParseCommand((CommandCode)Enum.Parse(typeof(CommandCode), args[0]), args[1], args[2]);
        }

        /// <summary>
        /// A v3 user action, followed by a refresh so the grid shows its result.
        /// </summary>
        private void UserCommand(CommandCode command, string value1 = "", string value2 = "")
        {
            Device.ParseCommand(command, value1, value2);
            Device.ParseCommand(CommandCode.V3USER_REFRESH);
        }

        private void User_Click(object sender, RoutedEventArgs e)
        {
            UserCommand((CommandCode)Enum.Parse(typeof(CommandCode), (string)(sender as Button).Tag));
        }

        private void Clone_Click(object sender, RoutedEventArgs e)
        {
            var qs = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new username:") { Owner = Window.GetWindow(this) };
            if (qs.ShowDialog().GetValueOrDefault())
                UserCommand(CommandCode.V3USER_CLONE, qs.Answer);
        }

        /// <summary>
        /// The Tag names the key to change; the old and the new key go to the Core.
        /// </summary>
        private void Password_Click(object sender, RoutedEventArgs e)
        {
            var qs = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter passwords:", "Old key", "New key", "Confirm new key", BRTS31Parameters.PasswordValidator) { Owner = Window.GetWindow(this) };
            if (qs.ShowDialog().GetValueOrDefault())
                UserCommand((CommandCode)Enum.Parse(typeof(CommandCode), (string)(sender as Button).Tag), qs.Answer, qs.Answer2);
        }

        /// <summary>
        /// The privilege names map to the device codes readonly 1, readwrite 3 and admin 4.
        /// </summary>
        private void Privilege_Click(object sender, RoutedEventArgs e)
        {
            var codes = new Dictionary<string, string> { { "readonly", "1" }, { "readwrite", "3" }, { "admin", "4" } };
            var qs = new InputDialogCombo(IconTypes.Exclamation_Blue, "Select Privilege", new List<string>(codes.Keys)) { Owner = Window.GetWindow(this) };
            if (qs.ShowDialog().GetValueOrDefault() && codes.ContainsKey(qs.Answer))
                UserCommand(CommandCode.V3USER_CHANGEBHEPRIVILEGE, codes[qs.Answer]);
        }

        /// <summary>
        /// Opens the Core's network settings window over its DeviceNetworkSettings, as the
        /// siblings' Windowreq do.
        /// </summary>
        private void NetworkWindow_Click(object sender, RoutedEventArgs e)
        {
            Device.NetworkWin.StartNormal(new Point(10, 10), null, true);
            Device.NetworkWin.ActWindow.DataContext = Device.NetworkSettings;
        }

        private void SNMPWindow_Click(object sender, RoutedEventArgs e)
        {
            Device.SNMPSettingsWin.StartNormal(new Point(10, 10), null, true);
            Device.SNMPSettingsWin.ActWindow.DataContext = Device.SNMPSettings;
        }

        private void ScreenShot_Click(object sender, RoutedEventArgs e)
        {
            Device.Capture_Click(Window.GetWindow(this));
        }

        private async void GetManual_Click(object sender, RoutedEventArgs e)
        {
            var result = await Device.ViewManualAsync();
            if (!result.Item1)
                MessageBox.Show(result.Item2, "Information");
        }

        /// <summary>
        /// The option boxes take the FEAT bits again.
        /// </summary>
        private void FeatRefresh_Click(object sender, RoutedEventArgs e)
        {
            Device.FactorySettings.RefreshFEAT();
        }

        /// <summary>
        /// The checked options go to FEAT, which the Core writes on its next pass.
        /// </summary>
        private void FeatApply_Click(object sender, RoutedEventArgs e)
        {
            Device.FactorySettings.SetFeat();
        }

        /// <summary>
        /// The Tag says whether the SIM is unlocked with its PIN or, with the PUK, given a new PIN.
        /// The codes and then the unlock command go to the SIM unlocking block's fields, which the
        /// Core writes on its next pass.
        /// </summary>
        private void SimUnlock_Click(object sender, RoutedEventArgs e)
        {
            var sim = ((sender as Button).DataContext as SIMCardUnlockViewModel).SimUnlockingParameters;
            var withPUK = (string)(sender as Button).Tag == "PUK";
            var codes = new InputDialogPINCodePUKCodeViewModel(withPUK);
            var qs = new InputDialogPINCode(codes) { Owner = Window.GetWindow(this) };
            if (!qs.ShowDialog().GetValueOrDefault())
                return;
            if (withPUK)
                sim.PUKCode.FieldObject.SetCommandValue(codes.PUKCode);
            sim.PINCode.FieldObject.SetCommandValue(codes.PINCode);
            // "1" starts the unlock: chosen, the repository names no value for these commands.
            (withPUK ? sim.SIMUnlockWithPUK : sim.SIMUnlockWithPIN).FieldObject.SetCommandValue("1");
        }

        /// <summary>
        /// A field row's ParamTextSet: Return or its Set button sends the typed text to the row's
        /// CommandField, which the Core writes on its next pass.
        /// </summary>
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
        }

        private void Set_Click(object sender, RoutedEventArgs e)
        {
            CommandField.OnKeyHitEvent(sender, (e.Source as TextBox).Text);
        }

        /// <summary>
        /// A FREQUP row's spinner: its buttons and the mouse wheel step the field within its
        /// parameters' range; the Core writes the value in its next cycle.
        /// </summary>
        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            CommandField.OnSpinEvent(sender, e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase);
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            CommandField.OnSpinEvent(sender, e.Delta > 0);
        }
    }
}
