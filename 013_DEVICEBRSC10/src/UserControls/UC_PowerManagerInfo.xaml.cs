using CommonDeviceModules;
using CommonHelpers;
using SmallUCLibrary;
using System.Windows.Controls;

namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for UC_PowerManagerInfo.xaml
    /// </summary>
    public partial class UC_PowerManagerInfo : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UC_PowerManagerInfo()
        {
            // Only loads the XAML; the info view has no code-behind behavior.
            InitializeComponent();
        }
    }
}
