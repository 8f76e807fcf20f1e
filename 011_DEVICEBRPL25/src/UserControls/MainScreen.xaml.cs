using CommonDeviceModules.InputDialog;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRPL25.UserControls
{
    /// <summary>
    /// The BRPL25's main screen. The host sets the PluginBRPL25 as DataContext; the buttons hand
    /// their requests to the plugin's CoreBRPL25, the command buttons and checkers to their
    /// CommandField.
    /// </summary>
    public partial class MainScreen : UserControl
    {
        public MainScreen()
        {
            InitializeComponent();
        }

        private CoreBRPL25 Device
        {
            get { return (DataContext as PluginBRPL25).Device; }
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
            var qs = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter passwords:", "Old key", "New key", "Confirm new key", BRPL25Parameters.PasswordValidator) { Owner = Window.GetWindow(this) };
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
        /// The Tag names the WindowCodes member of the settings window to open.
        /// </summary>
        private void Window_Click(object sender, RoutedEventArgs e)
        {
            Device.Windowreq((WindowCodes)Enum.Parse(typeof(WindowCodes), (string)(sender as Button).Tag));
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
        /// A button or menu item bound to a DeviceCommands field sends its Tag, which the Core
        /// writes on its next pass.
        /// </summary>
        private void Field_Click(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            (element.DataContext as SNMPCommandField).FieldObject.SetCommandValue(element.Tag.ToString());
        }

        /// <summary>
        /// An on/off row's checker sends "1" when checked, else "0", to its CommandField.
        /// </summary>
        private void Click_Event(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
            // The click set the box's own value; clearing it lets the box follow the field again.
            (sender as SmallUCLibrary.ParameterCheckerWTabControl).ClearValue(SmallUCLibrary.ParameterCheckerWTabControl.CboxCheckedProperty);
        }
    }
}
