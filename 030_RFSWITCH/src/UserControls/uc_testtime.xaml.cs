using System.Windows;
using System.Windows.Controls;

namespace RF_SWITCH.UserControls
{
    /// <summary>
    /// Interaction logic for uc_testtime.xaml
    /// </summary>
    public partial class UC_TestTime : UserControl
    {
        /// <summary>
        /// Display-only panel; nothing beyond component setup.
        /// </summary>
        public UC_TestTime()
        {
            InitializeComponent();
        }
    }
}
