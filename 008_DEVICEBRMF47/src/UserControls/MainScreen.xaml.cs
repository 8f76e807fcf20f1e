using System.Windows.Controls;

namespace DEVICE_BRMF47.UserControls
{
    /// <summary>
    /// Interaction logic for MainScreen.xaml
    /// </summary>
    public partial class MainScreen : UserControl
    {
        public MainScreen()
        {
            InitializeComponent();
        }
    }
}
