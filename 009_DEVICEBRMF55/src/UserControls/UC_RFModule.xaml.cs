using System.Windows.Controls;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Screen of one RF module, returned by CoreRF.GetSubControl; the master sets the CoreRF as its
    /// DataContext.
    /// </summary>
    public partial class UC_RFModule : UserControl
    {
        public UC_RFModule()
        {
            InitializeComponent();
        }
    }
}
