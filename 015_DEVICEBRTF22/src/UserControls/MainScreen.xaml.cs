using System.Windows.Controls;

namespace DEVICE_BRTF22.UserControls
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
