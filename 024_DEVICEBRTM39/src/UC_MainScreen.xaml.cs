using System.Windows.Controls;

namespace DEVICE_BRTM39
{
    /// <summary>
    /// Interaction logic for UC_MainScreen.xaml
    /// </summary>
    public partial class UC_MainScreen : UserControl
    {
        public UC_MainScreen()
        {
            InitializeComponent();
        }
    }
}
