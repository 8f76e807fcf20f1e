/*
 * Re-raises every button click and the DataGrid's column auto-generation as public events, so the
 * owning code supplies the actual SNMP user actions. Each private handler is wired from the markup
 * and passes its original sender and arguments through unchanged. Subscribers can therefore tell
 * which button fired, or alter the column being generated. When no one has subscribed, the null
 * checks turn a click into a no-op rather than an exception.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using CommonHelpers;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_SNMPuserManagement.xaml
    /// </summary>
    public partial class UC_SNMPuserManagement : UserControl
    {
        public UC_SNMPuserManagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each EventHandler event below carries the button's RoutedEventArgs as plain EventArgs,
        /// so subscribers must cast to reach routing details.
        /// </summary>
        public event EventHandler CloneEvent;
        private void Clone_Click(object sender, RoutedEventArgs e)
        {
            if (CloneEvent != null)
                CloneEvent(sender, e);
        }
        public event EventHandler EnableEvent;
        private void Enable_Click(object sender, RoutedEventArgs e)
        {
            if (EnableEvent != null)
                EnableEvent(sender, e);
        }
        public event EventHandler ChangeAuthEvent;
        private void ChangeAuth_Click(object sender, RoutedEventArgs e)
        {
            if (ChangeAuthEvent != null)
                ChangeAuthEvent(sender, e);
        }
        public event EventHandler ChangePrivEvent;
        private void ChangePriv_Click(object sender, RoutedEventArgs e)
        {
            if (ChangePrivEvent != null)
                ChangePrivEvent(sender, e);
        }
        public event EventHandler DisableEvent;
        private void Disable_Click(object sender, RoutedEventArgs e)
        {
            if (DisableEvent != null)
                DisableEvent(sender, e);
        }
        public event EventHandler DeleteEvent;
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (DeleteEvent != null)
                DeleteEvent(sender, e);
        }
        public event EventHandler RefreshEvent;
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (RefreshEvent != null)
                RefreshEvent(sender, e);
        }
        /// <summary>
        /// The subscriber receives the grid's own DataGridAutoGeneratingColumnEventArgs, so setting
        /// Cancel or replacing Column affects the grid directly.
        /// </summary>
        public event EventHandler<DataGridAutoGeneratingColumnEventArgs> ColumnGeneration;
        private void ColumnGeneration_Event(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (ColumnGeneration != null)
            {
                ColumnGeneration(sender, e);
            }
        }
        public event EventHandler BHEPrivEvent;
        private void BHEPriv_Click(object sender, RoutedEventArgs e)
        {
            if (BHEPrivEvent != null)
                BHEPrivEvent(sender, e);
        }
    }
}
