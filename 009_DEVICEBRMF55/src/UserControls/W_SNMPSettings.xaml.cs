/*
 * Settings window for SNMP whose code-behind only builds its XAML-defined layout; all content
 * comes from the markup.
 */
using CommonHelpers;
using System.Windows.Controls;
using System.Windows;


namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for W_SNMPSettings.xaml
    /// </summary>
    public partial class W_SNMPSettings : Window
    {
        public W_SNMPSettings()
        {
            InitializeComponent();
        }
    }
}
