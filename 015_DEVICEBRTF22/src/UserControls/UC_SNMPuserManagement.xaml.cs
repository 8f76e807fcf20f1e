/*
 * Code-behind that exposes the SNMP user management buttons and grid as public events, so an
 * owning component supplies the behaviour. Each click handler re-raises its event with the clicked
 * element as sender and the routed arguments passed on as EventArgs. A click does nothing when no
 * handler is subscribed. Column auto-generation is forwarded with its original arguments, which
 * lets a subscriber alter or cancel columns before the grid adds them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTF22.UserControls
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
        /// Raised on Clone clicks, and subscribers receive the button, not this control, as sender.
        /// </summary>
        public event EventHandler CloneEvent;

        private void Clone_Click(object sender, RoutedEventArgs e)
        {
            if (CloneEvent != null)
            {
                // RoutedEventArgs already derives from EventArgs, so the same object is passed on.
                CloneEvent(sender, e as EventArgs);
            }
        }

        public event EventHandler EnableEvent;

        private void Enable_Click(object sender, RoutedEventArgs e)
        {
            if (EnableEvent != null)
            {
                EnableEvent(sender, e as EventArgs);
            }
        }

        public event EventHandler ChangeAuthEvent;

        private void ChangeAuth_Click(object sender, RoutedEventArgs e)
        {
            if (ChangeAuthEvent != null)
            {
                ChangeAuthEvent(sender, e as EventArgs);
            }
        }

        public event EventHandler ChangePrivEvent;

        private void ChangePriv_Click(object sender, RoutedEventArgs e)
        {
            if (ChangePrivEvent != null)
            {
                ChangePrivEvent(sender, e as EventArgs);
            }
        }

        public event EventHandler DisableEvent;

        private void Disable_Click(object sender, RoutedEventArgs e)
        {
            if (DisableEvent != null)
            {
                DisableEvent(sender, e as EventArgs);
            }
        }

        public event EventHandler DeleteEvent;

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (DeleteEvent != null)
            {
                DeleteEvent(sender, e as EventArgs);
            }
        }

        public event EventHandler RefreshEvent;

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (RefreshEvent != null)
            {
                RefreshEvent(sender, e as EventArgs);
            }
        }


        public event EventHandler<DataGridAutoGeneratingColumnEventArgs> ColumnGeneration;
        private void ColumnGeneration_Event(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (ColumnGeneration != null)
            {
                // Passing e unchanged lets the subscriber set Cancel or replace Column for the
                // column being generated.
                ColumnGeneration(sender, e);
            }
        }

        /// <summary>
        /// Follows the same re-raise pattern as the other button events.
        /// </summary>
        public event EventHandler IXVEFENPrivEvent;

        private void IXVEFENPriv_Click(object sender, RoutedEventArgs e)
        {
            if (IXVEFENPrivEvent != null)
            {
                IXVEFENPrivEvent(sender, e as EventArgs);
            }
        }
    }
}
