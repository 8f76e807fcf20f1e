/*
 * User control whose code only loads its XAML layout; no logic is defined here.
 */
using MelveTro;
using CommonDeviceModules;
using System.Windows.Controls;

namespace DEVICE_BRSC10.UserControls
{
    public partial class PowerManagerMain : UserControl
    {
        public PowerManagerMain()
        {
            InitializeComponent();
        }
    }
}
