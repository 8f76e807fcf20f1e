/*
 * Forwards edits on one frequency/amplitude item to CommandField. Pressing Return sends the text
 * of the TextBox that raised the key event, and spinner clicks send an up/down flag.
 */
using CommonHelpers;
using System.Windows.Input;
using System.Windows.Controls;

namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_FreqAmpItem
    {
        public UC_FreqAmpItem()
        {
            InitializeComponent();
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            // Other keys pass through untouched, so typed text is not sent until Return is
            // pressed.
            if (e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            bool _SpinUp;
            if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase)
            {
                _SpinUp = true;
            }
            else
            {
                _SpinUp = false;
            }

            CommandField.OnSpinEvent(sender, _SpinUp);
        }
    }
}
