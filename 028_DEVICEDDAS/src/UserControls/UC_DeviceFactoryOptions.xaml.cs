/*
 * Refresh and apply buttons call RefreshFEAT and SetFeat on the FactoryData held in this control's
 * own DataContext, not the button's. Both do nothing when that context is null or of another type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonHelpers;
using SmallUCLibrary;
namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for UC_DeviceFactoryOptions.xaml
    /// </summary>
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
            FactoryData fc = (this.DataContext as FactoryData);

                if (fc != null)
                    fc.RefreshFEAT();
        }

        /// <summary>
        /// SetFeat is called only through the same type check as Refresh_Click; unlike the alarm
        /// handlers, no exception is caught here.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            FactoryData fc = (this.DataContext as FactoryData);
            if (fc != null)
                fc.SetFeat();
        }


    }
}
