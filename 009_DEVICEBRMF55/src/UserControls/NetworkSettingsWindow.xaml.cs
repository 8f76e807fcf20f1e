/*
 * Code-behind for the network settings window; it only loads the layout defined in XAML and adds
 * no handlers of its own.
 */
using System.Windows;
using System.Windows.Controls;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using SmallUCLibrary;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Window for the network settings
    /// </summary>
    public partial class NetworkSettingsWindow
    {
        public NetworkSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
