/*
 * Code-behind for the factory options view. Refresh calls RefreshFEAT and Apply calls SetFeat on
 * the FactoryData held in the control's own DataContext. If the DataContext is not a FactoryData,
 * either click does nothing. The checkbox handler has an empty body.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmallUCLibrary;
using CommonHelpers;


namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for UC_DeviceFactoryOptions.xaml
    /// </summary>
    public partial class UC_DeviceFactoryOptions : UserControl
    {
        public UC_DeviceFactoryOptions()
        {
            this.InitializeComponent();
        }

        #region Events
        private void Check_Changed(object sender, EventArgs e)
        {

        }
        #endregion

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            FactoryData myData = this.DataContext as FactoryData;
            if (myData != null)
            {
                myData.RefreshFEAT();
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            FactoryData myData = this.DataContext as FactoryData;
            if (myData != null)
            {
                myData.SetFeat();
            }
        }




    }
}
