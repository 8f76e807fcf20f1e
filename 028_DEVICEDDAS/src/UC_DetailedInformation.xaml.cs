/*
 * Code-behind for a detail view: the mouse handler pops up the clicked DockPanel's DataContext as
 * text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_DDAS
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

        private void MDOWN(object sender,MouseButtonEventArgs e)
        {
            MessageBox.Show((sender as DockPanel).DataContext.ToString());
            
        }
    }
}
