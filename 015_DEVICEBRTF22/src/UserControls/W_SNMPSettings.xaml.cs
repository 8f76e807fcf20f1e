using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTF22.UserControls
{
    /// <summary>
    /// Interaction logic for W_SNMPSettings.xaml
    /// </summary>
    public partial class W_SNMPSettings : Window
    {
        /// <summary>
        /// No code-behind logic beyond loading its XAML.
        /// </summary>
        public W_SNMPSettings()
        {
            InitializeComponent();
        }
    }
}
