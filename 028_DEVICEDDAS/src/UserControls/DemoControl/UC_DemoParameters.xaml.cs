/*
 * Turns wheel, spinner, checkbox and Enter-key input from the demo parameter controls into calls
 * on CommonHelpers.CommandField, passing the sender along with a direction or a text value. Only
 * the mouse-wheel path also raises OnCommand. It passes on the ID and Value of the CommandField
 * bound as the sender's DataContext, so a host can forward them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using CommonHelpers;
using SmallUCLibrary;

namespace DEVICE_DDAS.UserControls.DemoControl
{
   /// <summary>
   /// Interaction logic for UC_DemoParameters.xaml
   /// </summary>
   public partial class UC_DemoParameters : UserControl
   {
      public UC_DemoParameters()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Raised only from Mouse_Spin, after the spin has been handed to CommandField.
      /// </summary>
      public event EventHandler<CommandEventArgs> OnCommand;
      public class CommandEventArgs : EventArgs
      {
         public CommandEventArgs(string commandID, string commandValue)
         {
            this.CommandID = commandID;
            this.CommandValue = commandValue;
         }

         public string CommandID { get; set; }
         public string CommandValue { get; set; }
      }

      #region MISC EVENTS

      private void Mouse_Spin(object sender, MouseWheelEventArgs e)
      {
         // A positive wheel delta such as +120 gives true, and any other delta, including 0, gives
         // false.
         var dir = (e.Delta > 0);
         CommonHelpers.CommandField.OnSpinEvent(sender, dir);

         if (sender is UserControl)
         {
            // A sender whose DataContext is not a CommandField is still spun but raises no event.
            var cField = (sender as UserControl).DataContext as CommandField;
            if(cField != null)
            OnCommand?.Invoke(sender, new CommandEventArgs(cField.ID, cField.Value));
         }
      }

      private void Spin_Event(object sender, SpinEventArgs e)
      {
         bool dir;
         if (e.Direction == SpinDirection.Increase)
            dir = true;
         else
            dir = false;
         CommonHelpers.CommandField.OnSpinEvent(sender, dir);
      }

      private void Check_Event(object sender, RoutedEventArgs e)
      {
      }

      private void Click_Event(object sender, RoutedEventArgs e)
      {
         if (sender is ParameterCheckerWTabControl)
            CommonHelpers.CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
      }

      private void ParamSpinnerWTabControl_BSBoxKeyDown(object sender, KeyEventArgs e)
      {
         // Only Return submits the typed text, and all other keys are ignored here.
         if (e.Key == Key.Return)
         {
            var tb_text = (e.OriginalSource as TextBox).Text;
            CommonHelpers.CommandField.OnKeyHitEvent(sender, tb_text);
         }
      }

      #endregion

   }
}
