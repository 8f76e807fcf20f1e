/*
 * Code-behind for a device factory options view whose buttons act on a FactoryData data context:
 * Refresh calls RefreshFEAT and Apply calls SetFeat. Each handler checks the DataContext type
 * first. Check_Changed has an empty body.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EllaNix;

namespace OPTICAL_SLAVE.UserControls
{
    /// <summary>
    /// Interaction logic for UC_DeviceFactoryOptions.xaml
    /// </summary>
    public partial class UC_DeviceFactoryOptions : UserControl
    {
        #region Constructor

        /// <summary>
        /// Device factory options UC constructor.
        /// </summary>
        public UC_DeviceFactoryOptions()
        {
            InitializeComponent();            
        }
        #endregion

        private void Check_Changed(object sender, EventArgs e)
        {
            
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            FactoryData data_ctx = this.DataContext as FactoryData;
            // If DataContext is unset or is some other type, the cast gives null and the click is
            // ignored instead of throwing.
            if (data_ctx != null)
                data_ctx.RefreshFEAT();
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            FactoryData data_ctx = this.DataContext as FactoryData;
            if (data_ctx != null)
            {
                data_ctx.SetFeat();
            }
        }
    }
}
