using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_TestTime.xaml
    /// </summary>
    public partial class UC_TestTime : UserControl
    {
        /// <summary>
        /// The XAML holds only an empty Grid, so this panel sends no commands.
        /// </summary>
        public UC_TestTime()
        {
            InitializeComponent();
        }
    }
}
