using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EllaNix;
using DEVICE_BRMF38.ViewModels;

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
    }
}
