/*
 * Maps wheel and spinner input on this control to one up/down flag and passes it, with the sender,
 * to CommandField.OnSpinEvent.
 */
using CommonHelpers;
using System.Windows.Input;

namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_ChannelGain
    {
        public UC_ChannelGain()
        {
            InitializeComponent();
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A zero or negative delta counts as down.
            bool _SpinUp = e.Delta > 0;

            CommandField.OnSpinEvent(sender, _SpinUp);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            bool _SpinUp = e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase;

            CommandField.OnSpinEvent(sender, _SpinUp);
        }
    }
}
