/*
 * Turns mouse wheel and spinner input on channel gain controls into CommandField.OnSpinEvent
 * calls, where true means one step up and false one step down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonHelpers;
using SmallUCLibrary;
using Xceed.Wpf.Toolkit;
namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ChannelGain.xaml
    /// </summary>
    public partial class UC_ChannelGain : UserControl
    {
        public UC_ChannelGain()
        {
            InitializeComponent();
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // Delta 120 gives true and -120 gives false; a zero delta also counts as down.
            var forse = e.Delta > 0;
            CommandField.OnSpinEvent(sender, forse);
        }


        private void Spin_Event(object sender, SpinEventArgs e)
        {
            var forse = e.Direction == SpinDirection.Increase;
            CommandField.OnSpinEvent(sender, forse);
        }
    }
}
