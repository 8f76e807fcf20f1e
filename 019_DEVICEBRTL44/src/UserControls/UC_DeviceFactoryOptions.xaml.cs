/*
 * Wires the refresh and apply buttons to the FactoryData bound as DataContext: refresh calls
 * RefreshFEAT and apply calls SetFeat.
 */
using System;
using System.Windows;

namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_DeviceFactoryOptions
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
            // If the DataContext is any other type or null, the click does nothing.
            if (this.DataContext is FactoryData data)
            {
                data.RefreshFEAT();
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is FactoryData data)
            {
                data.SetFeat();
            }
        }
    }
}
