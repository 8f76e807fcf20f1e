/*
 * Buttons that drive configuration actions on the CoreDDAS in the control's DataContext. Each one
 * calls ParseCommand with a CommandCode and two string arguments to load, apply or save the
 * configuration. A failure is shown in a message box prefixed with the action's name. The tree
 * button instead binds TestTree to ConfigManager.UserParameters and ignores any error.
 */
using System.Windows;
using System.Windows.Controls;
using EllaNix;

namespace DEVICE_DDAS.UserControls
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
        /// LOADCONFIG takes two empty strings; if the DataContext is not a CoreDDAS, the null
        /// dereference is caught and reported as "Load Error:".
        /// </summary>
        private void LoadConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as CoreDDAS).ParseCommand(CommandCode.LOADCONFIG, string.Empty,string.Empty);
            }
            catch (System.Exception er)  
            {
                MessageBox.Show("Load Error:" + er.Message);
            }
        }

        /// <summary>
        /// ItemsSource is reassigned on every click; on error the tree keeps whatever source it
        /// had.
        /// </summary>
        private void Tree_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TestTree.ItemsSource = (this.DataContext as CoreDDAS).ConfigManager.UserParameters;
              
            }
            catch (System.Exception)
            {
            }
        }



        /// <summary>
        /// Sends APPLYCONFIG with empty arguments, reported as "Upload Error:" on failure.
        /// </summary>
        private void UploadConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as CoreDDAS).ParseCommand(CommandCode.APPLYCONFIG, string.Empty, string.Empty);
            }
            catch (System.Exception er)
            {
                MessageBox.Show("Upload Error:" + er.Message);
            }
        }


        /// <summary>
        /// bool.ToString yields "False", so both arguments are "False"; WriteOnlyConfigToFile_Click
        /// differs only in sending "True" as the second one.
        /// </summary>
        private void WriteConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as CoreDDAS).ParseCommand(CommandCode.SAVEACTCONFIG,false.ToString(),false.ToString());
            }
            catch (System.Exception er)
            {
                MessageBox.Show("Save Error:" + er.Message);
            }
        }
        /// <summary>
        /// Same SAVEACTCONFIG command as above, but the second argument is "True".
        /// </summary>
        private void WriteOnlyConfigToFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (this.DataContext as CoreDDAS).ParseCommand(CommandCode.SAVEACTCONFIG,false.ToString(),true.ToString());
            }
            catch (System.Exception er)
            {
                MessageBox.Show("Save Error:" + er.Message);
            }
        }
    }
}
