/*
 * Turns user input on the factory view into values for CommandField's static methods. Text boxes
 * send their text on Return, the mouse wheel and spinners send a direction, and check boxes and
 * buttons send fixed or tagged strings, each passed along with the sender. The factory-first-time
 * and ACS preset buttons work on the CoreBRTL44 in DataContext instead, so they expect DataContext
 * to be that type.
 */
using CommonHelpers;
using EllaNix;
using SmallUCLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRTL44.UserControls
{
    public partial class FactoryMain : UserControl
    {
        public FactoryMain()
        {
            InitializeComponent();
        }

        #region EVENT METHODS

        /// <summary>
        /// Only the Return key sends anything. The text is read from the TextBox that raised the
        /// event (OriginalSource), while the control the handler is attached to is what gets passed
        /// as sender.
        /// </summary>
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string send_value = (e.OriginalSource as TextBox).Text;

                CommandField.OnKeyHitEvent(sender, send_value);
            }
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // For example, a wheel notch up with Delta +120 gives true, and one down with -120
            // gives false.
            bool isUpDir = e.Delta > 0; //Mouse Wheel up positon is + value
            CommandField.OnSpinEvent(sender, isUpDir);
        }

        private void Spin_Event(object sender, SpinEventArgs e) //Spinner is up position then isUpDir is true
        {
            bool isUpDir = e.Direction == SpinDirection.Increase;
            CommandField.OnSpinEvent(sender, isUpDir);
        }

        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            // The save button always sends the fixed value "1".
            CommandField.OnClickEvenet(sender, "1");
        }

        private void FactoryFirstTime_Click(object sender, RoutedEventArgs e)
        {
            // If nothing is selected, or the selection's text is empty, a message is shown and no
            // command is sent.
            if (string.IsNullOrEmpty(FrstTmStpCombo.SelectedValue?.ToString()))
            {
                System.Windows.MessageBox.Show("Not supported function!", "Factory First Time", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                if (System.Windows.MessageBox.Show("Are you sure?", "Factory First Time", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                {
                    // The command goes through the bound CoreBRTL44 with the selected value and an
                    // empty third argument, and only after the user confirms with OK.
                    var bmu = DataContext as CoreBRTL44;
                    bmu.ParseCommand(CommandCode.FACTORYFIRST, FrstTmStpCombo.SelectedValue?.ToString() ?? "", "");
                }
                
            }
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {
            //false -> true
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is ParameterCheckerWTabControl)
            {
                string send_value;
                // A checked box sends "1". Unchecked or indeterminate sends "0", since a null
                // IsChecked becomes false. Senders that are not ParameterCheckerWTabControl send
                // nothing.
                send_value = (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0";
                CommandField.OnClickEvenet(sender, send_value);
            }

        }

        private void CNVM_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag text is sent, and "2" is sent when there is no Tag.
            CommandField.OnClickEvenet(sender, (sender as Button).Tag?.ToString() ?? "2");
        }



        /// <summary>
        /// ACS전류 센서 사용시 신속하게 기본 셋팅 값을 자동입력하는 버튼 핸들러입니다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ACS713_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as CoreBRTL44).FactorySettings.SetDefaultACS("ACS713");
        }

        /// <summary>
        /// Applies the same kind of preset as the ACS713 button, under the name "ACS723".
        /// </summary>
        private void ACS723_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as CoreBRTL44).FactorySettings.SetDefaultACS("ACS723");
        }
        #endregion
    }
}
