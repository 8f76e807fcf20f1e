/*
 * Code-behind for the parameter state panel; it only builds its XAML-defined content and has no
 * handlers.
 */
using System.Windows.Controls;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ParameterStatePanel.xaml
    /// </summary>
    public partial class UC_ParameterStatePanel : UserControl
    {
        public UC_ParameterStatePanel()
        {
            InitializeComponent();
        }
    }
}
