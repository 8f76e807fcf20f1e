/*
 * Handles the buttons for loading, applying and saving the BRSC10 device configuration. Each sends
 * a CommandCode through Device.ParseCommand on the PluginBRSC10 DataContext, and a tree button
 * binds TestTree to ConfigManager.UserParameters. A failing command shows a message box whose
 * prefix names the action.
 */
using System;
using EllaNix;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRSC10.UserControls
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
        private void LoadConfig_Click(object sender, RoutedEventArgs e)
        {
            try { (this.DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.LOADCONFIG, "", ""); }
            catch (Exception ex) { MessageBox.Show("Load Error:" + ex.Message); }
        }

        /// <summary>
        /// Rebinds the tree on every click. Any error, such as a DataContext that is not
        /// PluginBRSC10, is ignored and leaves the tree unchanged.
        /// </summary>
        private void Tree_Click(object sender, RoutedEventArgs e)
        {
            try { TestTree.ItemsSource = (this.DataContext as PluginBRSC10).Device.ConfigManager.UserParameters; }
            catch (Exception) { }
        }

        private void UploadConfig_Click(object sender, RoutedEventArgs e)
        {
            try { (this.DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.APPLYCONFIG, "", ""); }
            catch (Exception ex) { MessageBox.Show("Upload Error:" + ex.Message); }
        }

        /// <summary>
        /// Passes bool.ToString values, here "False" and "False". The write-only variant sends
        /// "False" and "True", so only the second argument differs.
        /// </summary>
        private void WriteConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            try { (this.DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(), false.ToString()); }
            catch (Exception ex) { MessageBox.Show("Save Error:" + ex.Message); }
        }

        private void WriteOnlyConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            try { (this.DataContext as PluginBRSC10).Device.ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(), true.ToString()); }
            catch (Exception ex) { MessageBox.Show("Save Error:" + ex.Message); }
        }
    }
}
