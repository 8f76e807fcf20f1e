/*
 * Code-behind whose buttons drive device configuration through the PluginBRTF22 object expected in
 * DataContext. Each handler casts DataContext, reaches its Device and issues one CommandCode
 * through ParseCommand with two string arguments, so the control works only once that DataContext
 * is set. If DataContext is missing or of another type, the as-cast yields null and the call
 * throws. The load, upload and save handlers catch any exception and show its message with an
 * operation prefix.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EllaNix;

namespace DEVICE_BRTF22.UserControls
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

        private void LoadConfig_Click(object sender,RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTF22).Device.ParseCommand(CommandCode.LOADCONFIG, "", "");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Load Error:" + ex.Message);
            }
        }

        private void Tree_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Rebinds the tree to the configuration's UserParameters; any failure is swallowed
                // and leaves the tree showing its previous items.
                TestTree.ItemsSource = (DataContext as PluginBRTF22).Device.ConfigManager.UserParameters;
            }
            catch (Exception)
            {

            }
        }

        private void UploadConfig_Click(object sender,RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTF22).Device.ParseCommand(CommandCode.APPLYCONFIG, "", "");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Upload Error:" + ex.Message);
            }
        }

        private void WriteConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTF22).Device.ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(), false.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save Error:" + ex.Message);
            }
        }

        private void WriteOnlyConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as PluginBRTF22).Device.ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(), true.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save Error:" + ex.Message);
            }
        }
    }
}
