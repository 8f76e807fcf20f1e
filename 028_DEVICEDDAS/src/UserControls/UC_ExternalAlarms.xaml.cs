/*
 * Writes alarm checkbox states and typed text back to the CommandField bound as each control's
 * DataContext. Checkbox handlers turn a checked state into "1" and an unchecked one into "0" and
 * pass it to SetCommandValue. Text goes through CommandField.OnKeyHitEvent on Enter or when focus
 * leaves, but only if it passes an alphanumeric check. Otherwise a message box is shown and
 * nothing is sent.
 */
using CommonHelpers;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SmallUCLibrary;

namespace DEVICE_DDAS.UserControls
{
   /// <summary>
   /// Interaction logic for UC_ExternalAlarms.xaml
   /// </summary>
   public partial class UC_ExternalAlarms : UserControl
   {
      public UC_ExternalAlarms()
      {
         InitializeComponent();
      }

      #region MISC
      private void Check_Changed(object sender, EventArgs e)
      {
         var isChecked = ((sender as LabelLampTwoCheckBox).IsCBOneChecked) ? "1" : "0";
         ((sender as LabelLampTwoCheckBox).DataContext as CommonHelpers.CommandField).SetCommandValue(isChecked);
      }

      private void PolarityOpen_Click(object sender, EventArgs e)
      {
         // Open polarity follows the first checkbox, and closed polarity below follows the second.
         var isChecked = ((sender as LabelLampTwoCheckBox).IsCBOneChecked) ? "1" : "0";
         ((sender as LabelLampTwoCheckBox).DataContext as CommonHelpers.CommandField).SetCommandValue(isChecked);
      }

      private void PolarityClosed_Click(object sender, EventArgs e)
      {
         var isChecked = ((sender as LabelLampTwoCheckBox).IsCBTwoChecked) ? "1" : "0";
         ((sender as LabelLampTwoCheckBox).DataContext as CommonHelpers.CommandField).SetCommandValue(isChecked);
      }
      #endregion
      #region TEXTBOX

      private void KeyPress_Event(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Return)
         {
            // The pattern allows only ASCII letters and digits and also matches an empty box, so
            // "AB12" and "" pass while "A-1" fails.
            Regex r = new Regex("^[a-zA-Z0-9]*$");
            var tb_text = (e.OriginalSource as TextBox).Text;
            if (r.IsMatch(tb_text))
            {
               CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
            else
            {
               MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
         }
      }
      private void Input_LostFocus(object sender, RoutedEventArgs e)
      {
         // Any exception thrown in this block is caught and discarded, so losing focus never
         // surfaces an error.
         try
         {
            Regex r = new Regex("^[a-zA-Z0-9]*$");
            var tb_text = (e.OriginalSource as TextBox).Text;
            if (r.IsMatch(tb_text))
            {
               CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
            else
            {
               MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
         }
         catch
         {

         }
      }
      #endregion
   }
}
