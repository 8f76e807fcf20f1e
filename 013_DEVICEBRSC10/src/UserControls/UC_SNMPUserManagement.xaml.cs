/*
 * Re-raises its button clicks and the grid's column-generation event as public events, so a host
 * can handle SNMP user actions while this control holds no device logic. Each private handler
 * checks its event for subscribers and forwards the sender and event args it received, unchanged.
 * The click events are plain System.EventHandler, so subscribers get the RoutedEventArgs typed as
 * EventArgs. ColumnGeneration keeps DataGridAutoGeneratingColumnEventArgs so a subscriber can
 * rename headers or cancel columns.
 */
using EllaNix;
using System.Windows.Controls;
namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for UC_SNMPUserManagement.xaml
    /// </summary>
    public partial class UC_SNMPUserManagement : UserControl
    {
        public UC_SNMPUserManagement()
        {
            InitializeComponent();
        }

        #region CloneEvent

        /// <summary>
        /// The sender passed on is the one this handler received, not this control.
        /// </summary>
        public event System.EventHandler CloneEvent;

        private void Clone_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The null check avoids a NullReferenceException when no subscriber is attached, in
            // which case the click has no effect.
            if (CloneEvent != null)
                CloneEvent(sender, e);
        }
        #endregion


        #region EnableEvent

        public event System.EventHandler EnableEvent;

        private void Enable_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (EnableEvent != null)
                EnableEvent(sender, e);
        }
        #endregion

        #region ChangeAUthEvent

        public event System.EventHandler ChangeAuthEvent;

        private void ChangeAuth_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ChangeAuthEvent != null)
                ChangeAuthEvent(sender, e);
        }
        #endregion

        #region ChangePrivEvent

        public event System.EventHandler ChangePrivEvent;

        private void ChangePriv_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ChangePrivEvent != null)
                ChangePrivEvent(sender, e);
        }
        #endregion

        #region DisableEvent

        public event System.EventHandler DisableEvent;

        private void Disable_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DisableEvent != null)
                DisableEvent(sender, e);
        }
        #endregion

        #region DeleteEvent

        public event System.EventHandler DeleteEvent;

        private void Delete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DeleteEvent != null)
                DeleteEvent(sender, e);
        }
        #endregion

        #region RefreshEvent

        public event System.EventHandler RefreshEvent;

        private void Refresh_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (RefreshEvent != null)
                RefreshEvent(sender, e);
        }
        #endregion

        #region ColumnGeneration

        /// <summary>
        /// The same args object is forwarded, so a subscriber's changes to Column.Header or Cancel
        /// take effect in the grid.
        /// </summary>
        public event System.EventHandler<System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs> ColumnGeneration;

        /// <summary>
        /// This handler only forwards the event, so whether a column is kept or renamed depends
        /// entirely on the subscriber.
        /// </summary>
        private void ColumnGeneration_Event(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if(ColumnGeneration!=null)
                ColumnGeneration(sender,e);
        }
        #endregion

        #region BHEPrivEvent
        public event System.EventHandler BHEPrivEvent;

        private void BHEPriv_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (BHEPrivEvent != null)
                BHEPrivEvent(sender, e);
        }
        #endregion
    }
}
