using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using SmallUCLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for UC_PowerManagerSettings.xaml
    /// </summary>
    public partial class UC_PowerManagerSettings : UserControl
    {
        /// <summary>
        /// constructor
        /// </summary>
        public UC_PowerManagerSettings()
        {
            InitializeComponent();
        }

        #region Spin/Mouse Scroll Events

        /// <summary>
        /// Set Parameter on Param Numeric Spinner Spin
        /// </summary>
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            bool isUp = (e.Delta > 0) ? true : false;
            CommandField.OnSpinEvent(sender, isUp);
        }

        /// <summary>
        /// Set Parameter on Param Numeric Spinner Spin
        /// </summary>
        private void Spin_Event(object sender, SpinEventArgs e)
        {
            bool isUp = (e.Direction == SpinDirection.Increase) ? true : false;
            CommandField.OnSpinEvent(sender, isUp);
        }
        #endregion
        #region Key Down/Enter on Select/Lost Focus Events

        /// <summary>
        /// Set Parameter on Key Press [Enter] [Tab] or Cbox Check 
        /// </summary>
        private void Check_Event(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region Click Events
        /// <summary>
        /// Set Parameter on CheckBox Click
        /// </summary>
        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is ParameterChecker)
            {
                CommandField.OnClickEvenet(sender, (((CheckBox)e.OriginalSource).IsChecked == true) ? "1" : "0");
            }
        }
        #endregion

        /// <summary>
        /// Set Parameter on Key Press [Enter] [Tab] or Cbox Check 
        /// </summary>
        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            // eat the return and get the value of the textbox and send it on
            if (e.Key == Key.Return)
            {
                string Value = (((TextBox)e.OriginalSource).Text);
                CommandField.OnKeyHitEvent(sender, Value);
            }
        }

        /// <summary>
        /// The new time arrives as an integer and is sent as text through the same path as the
        /// Enter key. A value of 90 is sent as "90".
        /// </summary>
        private void Time_Changed(object sender, TimeValueChangedEventArgs e)
        {
            string Value = e.NewIntValue.ToString();
            CommandField.OnKeyHitEvent(sender, Value);
        }
    }
}
