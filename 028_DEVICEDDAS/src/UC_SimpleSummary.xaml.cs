using System.Windows;
using System.Windows.Controls;

namespace DEVICE_DDAS
{
    /// <summary>
    /// Interaction logic for UC_SimpleSummary.xaml
    /// </summary>
    public partial class UC_SimpleSummary : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; no handlers are defined here.
        /// </summary>
        public UC_SimpleSummary()
        {
            InitializeComponent();
        }
    }
}
