/*
 * Code-behind for one trap row that forwards its edits to CommandField. Return and focus loss
 * submit a null value, checkbox clicks send "1" or "0", and community selections are sent with ASD
 * as the source.
 */
using SmallUCLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTF22.UserControls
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
                    // No text is passed here, unlike the other settings controls, and any
                    // exception from the call is swallowed.
                    CommonHelpers.CommandField.OnKeyHitEvent(sender, null);
                }
                catch { }
            }
        }

        private void CBox_Click(object sender,RoutedEventArgs e)
        {
            CommonHelpers.CommandField.OnClickEvenet(sender, (((CheckBox)e.OriginalSource).IsChecked == true ? "1" : "0"));
        }

        private void TrapCommunity_Changed(object sender, SelectionChangedEventArgs e)
        {
            if(e.AddedItems != null)
            {
                // The string form of each newly selected item is sent with ASD as sender rather
                // than the combo box.
                foreach (var item in e.AddedItems)
                {
                    CommonHelpers.CommandField.OnKeyHitEvent(ASD, item.ToString());
                }
            }
            else
            {
                // Falls back to the combo box's SelectedItem, and a null item or a non-ComboBox
                // source throws and is ignored.
                try
                {
                    CommonHelpers.CommandField.OnKeyHitEvent(ASD, ((ComboBox)e.OriginalSource).SelectedItem.ToString());
                }
                catch { }
            }
        }

        private void LostFocus_Event(object sender, RoutedEventArgs e)
        {
            try
            {
                CommonHelpers.CommandField.OnKeyHitEvent(sender, null);
            }
            catch { }
        }
    }
}
