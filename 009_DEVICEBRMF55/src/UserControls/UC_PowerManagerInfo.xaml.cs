/*
 * Code-behind for the power manager info control; it only loads its XAML layout and defines no
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;
using CommonHelpers;
using SmallUCLibrary;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_PowerManagerInfo.xaml
    /// </summary>
    public partial class UC_PowerManagerInfo
    {
        public UC_PowerManagerInfo()
        {
            InitializeComponent();
        }
    }
}
