/*
 * Code-behind for a parameter state panel that only loads its XAML and adds no handlers, state or
 * properties of its own.
 */
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using SmallUCLibrary;
using System.Windows;
using System.Windows.Controls;

namespace RF_SWITCH.UserControls
{
    /// <summary>
    /// Interaction logic for uc_parameterstatepanel.xaml
    /// </summary>
    public partial class UC_ParameterStatePanel : UserControl
    {
        public UC_ParameterStatePanel()
        {
            InitializeComponent();
        }
    }
}
