/*
 * Window whose code only loads its XAML layout; no logic is defined here.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRSC10.UserControls
{
    public partial class NetworkSettingsWindow : Window
    {
        public NetworkSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
