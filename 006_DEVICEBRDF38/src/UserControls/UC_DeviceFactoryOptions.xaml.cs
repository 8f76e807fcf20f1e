/*
 * Code-behind for the factory options view. Its Refresh and Apply buttons call RefreshFEAT or
 * SetFeat on the FactoryData in the DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonDeviceModules;

namespace DEVICE_BRDF38.UserControls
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

        private void Check_Changed(object sender, EventArgs e)
        {

        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // If the DataContext is not a FactoryData, the null-conditional call makes the click
            // do nothing.
            var factory = DataContext as FactoryData;
            factory?.RefreshFEAT();
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            var factory = DataContext as FactoryData;
            factory?.SetFeat();
        }
    }
}
