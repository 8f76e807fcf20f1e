/*
 * Code-behind for the factory options panel. Refresh and Apply use the control's own FactoryData
 * data context and call RefreshFEAT or SetFeat on it, doing nothing if none is bound. No
 * exceptions are caught here.
 */
using SmallUCLibrary;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTS28.UserControls
{
    public partial class UC_DeviceFactoryOptions : UserControl
    {
        public UC_DeviceFactoryOptions()
        {
            InitializeComponent();
        }
        private void Check_Changed(object sender, EventArgs e)
        {
        }
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            FactoryData ca = this.DataContext as FactoryData;
            if (ca != null)
            {
                ca.RefreshFEAT();
            }
        }
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            FactoryData ca = this.DataContext as FactoryData;
            if (ca != null)
            {
                ca.SetFeat();
            }
        }
    }
}
