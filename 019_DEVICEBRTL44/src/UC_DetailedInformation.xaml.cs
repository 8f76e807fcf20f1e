/*
 * Code-behind for the detailed-information view; its only logic is a mouse-down handler that shows
 * the clicked DockPanel's bound data as text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Interaction logic for UC_DetailedInformation.xaml
    /// </summary>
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
