/*
 * Buttons that drive the device configuration through the PluginSwitch held in DataContext. Load,
 * apply and the two save variants each send one CommandCode through Device.ParseCommand. The tree
 * handler fills TestTree with the config manager's UserParameters. DataContext is read on every
 * click, so it must be set before any button is used. Command handlers catch any exception and
 * show its message with a prefix naming the action.
 */
using EllaNix;
using CommonHelpers;
using CommonDeviceModules;
using SmallUCLibrary;

using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using RF_SWITCH;

namespace RF_SWITCH.UserControls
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

        /// <summary>
        /// Sends LOADCONFIG with empty arguments. If DataContext is not a PluginSwitch, the
        /// call throws, and the catch shows that error as a "Load Error" message.
        /// </summary>
        private void LoadConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginSwitch).Device.ParseCommand(CommandCode.LOADCONFIG, "", "", null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Load Error:" + ex.Message);
            }
        }

        private void Tree_Click(object sender,RoutedEventArgs e)
        {
           try
            {
                // The value is cast to IEnumerable for ItemsSource. If DataContext is not a
                // PluginSwitch, or the cast fails, the exception is swallowed and the tree keeps
                // its previous items.
                TestTree.ItemsSource = (System.Collections.IEnumerable)(this.DataContext as PluginSwitch).Device.ConfigManager.UserParameters;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Uploads by sending APPLYCONFIG.
        /// </summary>
        private void UploadConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as PluginSwitch).Device.ParseCommand(CommandCode.APPLYCONFIG, "", "", null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Upload Error:" + ex.Message);
            }
        }

        /// <summary>
        /// Sends SAVEACTCONFIG with both arguments set to "False", which is the text bool.ToString
        /// returns for false.
        /// </summary>
        private void WriteConfigToFile_Click(object sender, RoutedEventArgs e)
        {
             try
            {    
                
                (this.DataContext as PluginSwitch).Device.ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(), false.ToString(), null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save Error:" + ex.Message);
            }
        }

        /// <summary>
        /// Differs from WriteConfigToFile_Click only in its second argument, which is "True"
        /// instead of "False".
        /// </summary>
        private void WriteOnlyConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                (this.DataContext as PluginSwitch).Device.ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(), true.ToString(), null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save Error:" + ex.Message);
            }
        }
    }
}
