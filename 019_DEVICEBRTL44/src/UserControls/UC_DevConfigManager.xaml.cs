/*
 * Code-behind for the configuration manager view, in which each button passes a command code to
 * ParseCommand on the CoreBRTL44 object set as the control's DataContext, so that DataContext must
 * be assigned before any click. Failures to load, upload or save are reported in a message box,
 * but a failure to bind the tree is silent.
 */
using DEVICE_BRTL44.BRTL44.ParameterBlocks;

using System;
using EllaNix;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_DevConfigManager : UserControl
    {

        public UC_DevConfigManager()
        {
            InitializeComponent();
        }

        private void LoadConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as CoreBRTL44).ParseCommand(CommandCode.LOADCONFIG, "", "");
            }
            catch (Exception ex)
            {
                // The operation name comes before the exception message so the user can tell which
                // step failed.
                MessageBox.Show("Load Error:" + ex.Message);
                return;
            }
        }

        private void Tree_Click(object sender, RoutedEventArgs e)
        {
            // The tree is bound only when this button is clicked; if the DataContext is not a
            // CoreBRTL44, the error is swallowed and the tree keeps its earlier source.
            try
            {
                // Привязка данных
                TestTree.ItemsSource = (this.DataContext as CoreBRTL44).ConfigManager.UserParameters;
            }
            catch (Exception ex)
            {
                return;
            }

        }

        private void UploadConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as CoreBRTL44).ParseCommand(CommandCode.APPLYCONFIG, "", "");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Upload Error:" + ex.Message);
                return;
            }
        }

        private void WriteConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            // Both save handlers send SAVEACTCONFIG with "False" as the second argument, since
            // bool.ToString yields "False" or "True" and ParseCommand takes its arguments as text.
            try
            {
                (this.DataContext as CoreBRTL44).ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(),
                    false.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save Error:" + ex.Message);
                return;
            }
        }

        private void WriteOnlyConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            // This handler differs from WriteConfigToFile_Click only in passing "True" as the
            // third argument.
            try
            {
                (this.DataContext as CoreBRTL44).ParseCommand(CommandCode.SAVEACTCONFIG, false.ToString(),
                    true.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save Error:" + ex.Message);
                return;
            }
        }
    }
}
