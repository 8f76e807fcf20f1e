/*
 * Forwards input from the control's parameter widgets to CommandField helpers: Return in spinner
 * or text boxes, spin buttons, the mouse wheel and checker clicks. Each handler reduces its event
 * to a text value or an up/down flag and passes it on with the sender. TabHelper adds two
 * attachable true/false flags, IsError and IsDiff, for marking elements. No state is shared
 * between handlers.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonHelpers;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// UC_SNMPSettings.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_SNMPSettings : UserControl
    {
        public UC_SNMPSettings()
        {
            InitializeComponent();
            ObservableCollection<string> ipLists = new ObservableCollection<string>();

            ipLists.Add("V1");
            ipLists.Add("V2c");
            ipLists.Add("V3");
        }

        #region  등록 이벤트

        private void SpinnerKeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                 // The typed text goes to the spinner helper, and the box is overwritten only when
                 // the returned string is non-null and non-empty, so a null or empty result keeps
                 // what was typed.
                 string sValue = CommonHelpers.CommandField.OnSpinnerKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                
                if (sValue != null && sValue != string.Empty)
                {
                    (e.OriginalSource as TextBox).Text = sValue;
                }
               
            }
        }
        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is SmallUCLibrary.ParameterChecker)
            {
                // Only checker senders are forwarded; IsChecked true sends "1", while false or an
                // unset (null) state both send "0".
                CommonHelpers.CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked == true ? "1" : "0");
            }
        }

        /// <summary>
        /// The version list raises this with its own key events; only a text box's Return sends
        /// (the list holds none, so Return there sends nothing).
        /// </summary>
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && e.OriginalSource is TextBox)
            {

                CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);

            }
        }

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            bool bIsUP;
            
            // Increase maps to up and every other direction maps to down.
            if (e.Direction == SpinDirection.Increase)
            {
                bIsUP = true;
            }
            else
            {
                bIsUP = false;
            }

           CommonHelpers.CommandField.OnSpinEvent(sender, bIsUP);
        }


        //마우스 스핀
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // Only a positive Delta counts as up, so a forward notch (for example Delta 120) spins
            // up, while zero or a negative Delta spins down.
            bool bIsUP = e.Delta > 0;
            CommonHelpers.CommandField.OnSpinEvent(sender, bIsUP);
        }


        private void ParameterSpinner_BSBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Unlike SpinnerKeyPress_Event, this sends the typed text through OnKeyHitEvent
                // and writes nothing back into the box.
                string sData = (e.OriginalSource as TextBox).Text;

                CommonHelpers.CommandField.OnKeyHitEvent(sender, sData);
            }
        }

        #endregion 등록 이벤트
    }

    public class TabHelper : DependencyObject
    {
        /// <summary>
        /// Both flags register with a default of false, so an element that never had them set reads
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.RegisterAttached("IsError", typeof(bool), typeof(TabHelper), new PropertyMetadata(false));
        public static readonly DependencyProperty IsDiffProperty =
            DependencyProperty.RegisterAttached("IsDiff", typeof(bool), typeof(TabHelper), new PropertyMetadata(false));

        public static void SetIsError(DependencyObject target, bool value)
        {
            target.SetValue(IsErrorProperty, value);
        }
        public static bool GetIsError(DependencyObject target)
        {
            return (bool)target.GetValue(IsErrorProperty);
        }

        public static void SetIsDiff(DependencyObject target, bool value)
        {
            target.SetValue(IsDiffProperty, value);
        }
        public static bool GetIsDiff(DependencyObject target)
        {
            return (bool)target.GetValue(IsDiffProperty);
        }
    }                
}
