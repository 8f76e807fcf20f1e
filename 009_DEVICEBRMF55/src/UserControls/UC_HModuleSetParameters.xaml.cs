/*
 * Turns parameter edits in this module view into CommandField calls, passing the sender along
 * unchanged with each value. Mouse-wheel and spinner moves become an up or down flag for
 * OnSpinEvent. Checkbox clicks inside a ParameterCheckerWTabControl become "1" or "0" for
 * OnClickEvenet.
 */
using DEVICE_BRMF55;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_HModuleSetParameters.xaml
    /// </summary>
    public partial class UC_HModuleSetParameters : UserControl
    {
        public UC_HModuleSetParameters()
        {
            InitializeComponent();
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel Delta such as 120 means a step up; zero or below means a step down.
            Boolean increase = (e.Delta > 0);
            CommonHelpers.CommandField.OnSpinEvent(sender, increase);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Spinner Mouse Events
            bool isUp;
            isUp = e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase ? true : false;
            CommonHelpers.CommandField.OnSpinEvent(sender, isUp);
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Senders of any other type make the cast return null, and the click is ignored.
            SmallUCLibrary.ParameterCheckerWTabControl s = sender as SmallUCLibrary.ParameterCheckerWTabControl;

            if (s != null)
            {
                // A null (indeterminate) IsChecked does not equal true, so it sends "0".
                bool on = (e.OriginalSource as System.Windows.Controls.CheckBox).IsChecked == true;
                CommonHelpers.CommandField.OnClickEvenet(sender, on == true ? "1" : "0");
            }
        }
    }
}
