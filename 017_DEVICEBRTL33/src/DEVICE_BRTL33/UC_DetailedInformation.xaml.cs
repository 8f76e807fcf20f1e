/*
 * Shows in a message box the text of the data bound to the DockPanel that raised a mouse button
 * event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTL33
{
    public partial class UC_DetailedInformation : UserControl
    {
        public UC_DetailedInformation()
        {
            InitializeComponent();
        }

        private void MDOWN(object sender, MouseButtonEventArgs e) 
        {
            MessageBox.Show((sender as DockPanel).DataContext.ToString());
        }
    }
}
