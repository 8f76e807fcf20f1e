using System.Windows;
using System.Windows.Controls;
using CommonDeviceModules;

namespace RF_SWITCH {
    public delegate bool ActionDelegate(params object[] parameters);

    /// <summary>
    /// Main control of the switch plug-in: the part's screens, with the plug-in as DataContext.
    /// </summary>
    public partial class RF_SWITCH_UserControl : UserControl
    {
        public RF_SWITCH_UserControl()
        {
            InitializeComponent();
        }
    }
}
