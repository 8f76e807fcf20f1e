/*
 * Buttons that drive the configuration manager of the device held by the control's DataContext,
 * which must be a PluginBRMF55. Load, upload and save each call Device.ParseCommand with a
 * CommandCode and two string arguments. Any exception, including the one from a DataContext of
 * another type, is shown in a message box prefixed with the action's name. Tree_Click binds
 * TestTree to the current UserParameters, so the tree shows parameters only after a click, and it
 * silently ignores failures.
 */
using System;
using System.Windows.Controls;
using EllaNix;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_DevConfigManager.xaml
    /// </summary>
    public partial class UC_DevConfigManager : UserControl
    {
        public UC_DevConfigManager()
        {
            InitializeComponent();
        }

        private void LoadConfig_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // If DataContext is not a PluginBRMF55 the cast yields null, and the resulting
            // NullReferenceException is reported as a Load Error.
            try
            {
                (DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.LOADCONFIG, "", "", null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Load Error:" + ex.Message);
            }
        }

        private void Tree_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Any exception here is discarded, which leaves the tree's previous ItemsSource in
                // place.
                TestTree.ItemsSource = (DataContext as PluginBRMF55).Device.ConfigManager.UserParameters;
            }
            catch (Exception) { }
        }

        private void UploadConfig_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.APPLYCONFIG, "", "", null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Upload Error:" + ex.Message);
            }
        }

        private void WriteConfigToFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The flags travel as Boolean.ToString text, here "False" and "False".
            Boolean filter = false;
            Boolean writeNonConfig = false;
            try
            {
                (DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.SAVEACTCONFIG, filter.ToString(), writeNonConfig.ToString(), null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Save Error:" + ex.Message);
            }
        }

        private void WriteOnlyConfigToFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // This handler differs from WriteConfigToFile_Click only in sending "True" as the
            // third ParseCommand argument.
            Boolean filter = false;
            Boolean writeNonConfig = true;
            try
            {
                (DataContext as PluginBRMF55).Device.ParseCommand(CommandCode.SAVEACTCONFIG, filter.ToString(), writeNonConfig.ToString(), null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Save Error:" + ex.Message);
            }
        }
    }
}
