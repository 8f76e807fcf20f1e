/*
 * A WPF user control whose code-behind loads its XAML layout and declares handlers for Xceed
 * toolkit spin events and for mouse-wheel input.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// UC_ISOLFreqControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_ISOLFreqControl : UserControl
    {
        public UC_ISOLFreqControl()
        {
            // This must run first so that elements named in the XAML exist before anything uses
            // them.
            InitializeComponent();
        }
        #region 업/다운 스핀 컨트롤
        private void Spin_Event(object sender, SpinEventArgs e)
        {

        }
        #endregion
        #region 마우스 휠 컨트롤
        private void Mouse_Spin(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {

        }
        #endregion
    }
}
