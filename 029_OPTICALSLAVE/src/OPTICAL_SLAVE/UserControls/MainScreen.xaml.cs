using System.Windows.Controls;

namespace OPTICAL_SLAVE.UserControls
{
    /// <summary>
    /// Screen of the optical slave (GetMainControl / GetSubControl); the plug-in is its DataContext.
    /// </summary>
    public partial class MainScreen : UserControl
    {
        public MainScreen()
        {
            InitializeComponent();
        }
    }
}
