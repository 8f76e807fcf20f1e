using System.Windows;
using System.Windows.Controls;

namespace CommonDeviceModules.UserControls
{
    public partial class NetworkSettingsWindow : Window
    {
        /// <summary>
        /// Only loads the XAML; this window has no code-behind logic.
        /// </summary>
        public NetworkSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
