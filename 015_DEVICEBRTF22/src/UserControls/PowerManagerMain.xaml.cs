/*
 * Code-behind for a power manager control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTF22.UserControls
{
    /// <summary>
    /// Interaction logic for PowerManagerMain.xaml
    /// </summary>
    public partial class PowerManagerMain : UserControl
    {
        public PowerManagerMain()
        {
            InitializeComponent();
        }
    }
}
