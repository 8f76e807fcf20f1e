using System.Windows.Controls;

namespace DEVICE_BRTM24.UserControls
{
    /// <summary>
    /// Interaction logic for SubMainScreen.xaml
    /// </summary>
    public partial class SubMainScreen : UserControl
    {
        public SubMainScreen()
        {
            InitializeComponent();
        }
    }
}
