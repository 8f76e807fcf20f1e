using DEVICE_OPTICAL_SLAVE;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRMF55
{
    /// <summary>
    /// UC_FirstTimeControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_FirstTimeControl : UserControl
    {
        public UC_FirstTimeControl()
        {
            // Builds the empty Grid from the XAML; without it nothing renders.
            InitializeComponent();
        }
    }
}
