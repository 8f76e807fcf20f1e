/*
 * Code-behind for one trap table row, forwarding its edits to CommandField. Enter in a field and
 * checkbox clicks go to OnKeyHitEvent and OnClickEvenet. Community selections are reported with
 * the element ASD as sender rather than the ComboBox. The apply button commits the row through its
 * TrapTableRowData DataContext.
 */
using System.Collections.Generic;
using CommonHelpers;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;


namespace DEVICE_BRMF55.UserControls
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

        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                try
                {
                    // The text argument is null, so the receiving handler must read the value from
                    // the sender itself. Any exception it throws is swallowed.
                    CommandField.OnKeyHitEvent(sender, null);
                }
                catch { }
            }
        }

        private void CBox_Click(object sender, RoutedEventArgs e)
        {

            // The checkbox state is sent as "1" or "0"; an indeterminate (null) IsChecked counts
            // as "0".
            CommandField.OnClickEvenet(sender, ((e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault()) ? "1" : "0");
        }

        private void TrapCommunity_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null)
                foreach (var item in e.AddedItems)
                {
                    // Each added item is sent as its ToString text, once per item.
                    CommandField.OnKeyHitEvent(ASD, item.ToString());
                }
            else
            {
                try
                {
                    // This fallback runs only when AddedItems is null. It reads the ComboBox's
                    // SelectedItem instead and ignores any failure, such as no selection.
                    CommandField.OnKeyHitEvent(ASD, (e.OriginalSource as ComboBox).SelectedItem.ToString());
                }
                catch { }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            TrapTableRowData row = (sender as Button).DataContext as TrapTableRowData;
            // The click does nothing unless the button's DataContext is a TrapTableRowData.
            if (row != null)
            {
                row.ApplyChanges();
            }
        }
    }
}
