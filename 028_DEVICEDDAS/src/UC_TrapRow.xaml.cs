/*
 * Code-behind for a row control that sends user input to static CommandField handlers. The Return
 * key, checkbox clicks (sent as "1" or "0") and combo box selections each become an OnKeyHitEvent
 * or OnClickEvenet call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_DDAS
{
    /// <summary>
    /// Interaction logic for UC_TrapRow.xaml
    /// </summary>
    public partial class UC_TrapRow : UserControl
    {
        public UC_TrapRow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only Return triggers a send, and any exception thrown by the handler is swallowed so it
        /// cannot escape the key event.
        /// </summary>
        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                try
                {
                    CommonHelpers.CommandField.OnKeyHitEvent(sender);
                }
                catch { }
            }
        }
        private void CBox_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked becomes false through GetValueOrDefault and is sent as "0"; only
            // true sends "1".
            CommonHelpers.CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault()?"1":"0");
            // The click set the box's own value; clearing it lets the box follow the field again.
            (sender as CheckBox).ClearValue(CheckBox.IsCheckedProperty);
        }

        private void TrapCommunity_Changed(object sender, SelectionChangedEventArgs e)
        {

            // When AddedItems is present, each newly selected item's string is sent with ASD as
            // the sender and the method returns, so the SelectedItem fallback below runs only when
            // AddedItems is null.
            if (e.AddedItems != null)
            {
                foreach (object item in e.AddedItems)
                {
                    CommonHelpers.CommandField.OnKeyHitEvent(ASD, (item.ToString()));
                }
                return;
            }
            try
            {
                CommonHelpers.CommandField.OnKeyHitEvent(ASD, (e.OriginalSource as ComboBox).SelectedItem.ToString());
            }
            catch { }
        }
    }
}
