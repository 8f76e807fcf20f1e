/*
 * Handles one row of the trap table. It applies the row's edits and forwards key, checkbox and
 * combo-box input to the static CommandField handlers.
 */
using CommonHelpers;
using CommonDeviceModules;
using System.Windows;
using System.Windows.Controls;
namespace DEVICE_BRSC10.UserControls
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
        /// The row data comes from the button's DataContext. If that is not a TrapTableRowData,
        /// nothing is applied.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            TrapTableRowData ttrd = (sender as Button).DataContext as TrapTableRowData;
            if (ttrd != null)
                ttrd.ApplyChanges();
        }

        private void KeyDown_Event(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the Return key triggers the call, which passes null as the value. Exceptions
            // from the call are ignored.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                try
                {
                    CommandField.OnKeyHitEvent(sender, null);
                }
                catch
                {
                }            
            }
        }

        private void CBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sends "1" when the checkbox is checked and "0" when it is unchecked or
            // indeterminate.
            CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked==true ? "1" : "0");
        }

        private void TrapCommunity_Changed(object sender, SelectionChangedEventArgs e)
        {
            // Sends each newly selected item as a string, with ASD as the sender. The fallback
            // reads the combo box's SelectedItem only when AddedItems is null.
            if (e.AddedItems != null)
            {
                foreach (object o in e.AddedItems)
                {
                    CommandField.OnKeyHitEvent(ASD, o.ToString());
                }
            }
            else
            {
                try
                {
                    CommandField.OnKeyHitEvent(ASD, (e.OriginalSource as ComboBox).SelectedItem.ToString());
                }
                catch{ }
            }
        }
    }
}
