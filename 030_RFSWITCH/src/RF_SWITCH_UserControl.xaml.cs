using System.Windows;
using System.Windows.Controls;
using CommonDeviceModules;
using EllaNix;
using RF_SWITCH.UserControls.Factory;

namespace RF_SWITCH {
    public delegate bool ActionDelegate(params object[] parameters);

    /// <summary>
    /// Main control of the switch plug-in: the part's screens, with the plug-in as DataContext.
    /// </summary>
    public partial class RF_SWITCH_UserControl : UserControl
    {
        public RF_SWITCH_UserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sends the command in the button's Tag with the two value boxes of the user tab (the new
        /// user name, the old and new key, or the privilege code); the other commands ignore them.
        /// </summary>
        private void Command_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginSwitch).Device.ParseCommand((CommandCode)((Button)sender).Tag, Value1.Text, Value2.Text);
        }

        private void Window_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginSwitch).Device.Windowreq((WindowCodes)((Button)sender).Tag);
        }

        private void FirstTimeSetup_CreateUserClick(object sender, CreateUserEventArgs e)
        {
            (this.DataContext as PluginSwitch).Device.ParseCommand(CommandCode.FACTORYFIRST, e.UserName);
        }
    }
}
