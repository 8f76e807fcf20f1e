using System.Windows;
namespace CommonDeviceModules.UserControls
{
    /// <summary>
    /// Interaction logic for W_SNMPSettings.xaml
    /// </summary>
    public partial class W_SNMPSettings : Window
    {
        /// <summary>
        /// Only loads the XAML. The window adds no behaviour of its own.
        /// </summary>
        public W_SNMPSettings()
        {
            InitializeComponent();
        }
    }
}
