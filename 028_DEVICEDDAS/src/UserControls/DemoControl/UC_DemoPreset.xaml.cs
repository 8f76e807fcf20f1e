/*
 * Reports the selected index of a combo box to listeners through SettingsChanged, wrapped in a
 * DemoEventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_DDAS.UserControls.DemoControl
{
   /// <summary>
   /// Interaction logic for UC_DemoPreset.xaml
   /// </summary>
   public partial class UC_DemoPreset : UserControl
   {
      public UC_DemoPreset()
      {
         InitializeComponent();
      }

      #region MISC EVENTS

      public event EventHandler<DemoEventArgs> SettingsChanged;

      private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         if (sender != null)
            if (sender is ComboBox)
            {
               var cb = sender as ComboBox;
               var selIdx = cb.SelectedIndex;
               // SelectedIndex is -1 when nothing is selected, so that and any other negative
               // value become 0, while an index such as 2 stays 2.
               selIdx = selIdx > 0 ? selIdx : 0;

               SettingsChanged?.Invoke(sender, new DemoEventArgs(selIdx));
            }
      }


      #endregion
   }
}
