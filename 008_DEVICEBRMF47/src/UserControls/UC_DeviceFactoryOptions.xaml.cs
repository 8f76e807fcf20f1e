/*
 * Code-behind for the factory options panel: its Refresh and Apply buttons call RefreshFEAT and
 * SetFeat on the FactoryData data context.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRMF47.UserControls
{
    /// <summary>
    /// UC_DeviceFactoryOptions.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_DeviceFactoryOptions : UserControl
    {
        public UC_DeviceFactoryOptions()
        {
            InitializeComponent();
        }

        private void Check_Changed(object sender, System.EventArgs e)
        {
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // When the DataContext is null or not a FactoryData, the click does nothing.
            if( (this.DataContext as FactoryData) != null )
            {
                (this.DataContext as FactoryData).RefreshFEAT();
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            if ((this.DataContext as FactoryData) != null)
            {
                (this.DataContext as FactoryData).SetFeat();
            }
        }
    }
}
