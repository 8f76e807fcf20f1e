/*
 * Two buttons act on the FactoryData bound as DataContext: Refresh calls RefreshFEAT and Apply
 * calls SetFeat. When DataContext is null or of another type, the as-cast yields null and both
 * clicks do nothing.
 */
using System;
using System.Windows.Controls;
using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Windows;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_DeviceFactoryOptions.xaml
    /// </summary>
    public partial class UC_DeviceFactoryOptions : UserControl
    {
        public UC_DeviceFactoryOptions()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Empty handler, so the event it is wired to does no work here.
        /// </summary>
        private void Check_Changed(object sender, EventArgs e)
        {
        }
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            FactoryData fd = this.DataContext as FactoryData;
            if (fd != null)
            {
                fd.RefreshFEAT();
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            FactoryData fd = this.DataContext as FactoryData;
            if (fd != null)
            {
                fd.SetFeat();
            }
        }

    }
}
