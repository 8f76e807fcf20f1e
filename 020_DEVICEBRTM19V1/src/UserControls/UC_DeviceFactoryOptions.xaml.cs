/*
 * Code-behind for the factory options panel. The Refresh and Apply buttons look up a FactoryData
 * in the control's own DataContext and call RefreshFEAT or SetFeat on it. When the context is not
 * a FactoryData, both clicks do nothing.
 */
using SmallUCLibrary;
using System;


using System.Windows;
using System.Windows.Controls;


namespace DEVICE_BRTM19V1.UserControls
{
    /// <summary>
    /// Interaction logic for UC_DeviceFactoryOptions.xaml
    /// </summary>
    public partial class UC_DeviceFactoryOptions : UserControl
    {
        #region Constructors
        public UC_DeviceFactoryOptions()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region
        private void Check_Changed(object sender, EventArgs e)
        {
        }
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the alarm panel, this reads the control's DataContext, so the clicked
            // button's own binding is irrelevant.
            FactoryData factory = this.DataContext as FactoryData;
            if (factory != null)
            {
                factory.RefreshFEAT();
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            FactoryData factory = this.DataContext as FactoryData;
            if (factory != null)
            {
                factory.SetFeat();
            }
        }
        #endregion

    }
}
