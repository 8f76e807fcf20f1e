/*
 * Code-behind for a power manager information control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTF22.UserControls
{
    /// <summary>
    /// Interaction logic for UC_PowerManagerInfo.xaml
    /// </summary>
    public partial class UC_PowerManagerInfo : UserControl
    {
        public UC_PowerManagerInfo()
        {
            InitializeComponent();
        }
    }
}
