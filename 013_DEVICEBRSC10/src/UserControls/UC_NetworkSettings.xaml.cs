using CommonHelpers;
using SmallUCLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for UC_NetworkSettings.xaml
    /// </summary>
    public partial class UC_NetworkSettings : UserControl
    {
        /// <summary>
        /// constructor
        /// </summary>
        public UC_NetworkSettings()
        {
            InitializeComponent();
        }

        #region Key Down/Enter on Select Events

        /// <summary>
        /// Set Parameter on Key Press [Enter] [Tab] or Cbox Check 
        /// </summary>
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (((TextBox)e.OriginalSource).Text));
            }
        }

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
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as ParameterChecker).ClearValue(ParameterChecker.CboxCheckedProperty);
            }
        }

        /// <summary>
        /// Set Parameter on Param Text Set Click
        /// </summary>
        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            if ((e.Source as TextBox) != null)
            {
                CommandField.OnClickEvenet(sender, (e.Source as TextBox).Text);
            }
        }
        /// <summary>
        /// Set Parameter on Param Text Set Lost Focus
        /// </summary>
        private void ParamTextSet_TextBoxLostFocusEvent(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }

}
