using System.Windows.Controls;

namespace DEVICE_DDAS
{
    /// <summary>
    /// UC_RFStageDigitalFilter.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_RFStageDigitalFilter : UserControl
    {
        /// <summary>
        /// Only loads the markup layout; no other setup happens here.
        /// </summary>
        public UC_RFStageDigitalFilter()
        {
            InitializeComponent();
        }
    }
}
