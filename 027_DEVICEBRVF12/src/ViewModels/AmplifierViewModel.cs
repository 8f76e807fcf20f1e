/*
 * Backs one amplifier slot. A SubModuleView shows a sub-module's control, and a CommandField's
 * ControlVisible hides or shows the slot. The slot starts collapsed, and ChangeModule both swaps
 * in the module's sub-control and makes the slot visible.
 */
using EllaNix;
using CommonHelpers;
using CommonHelpers.ViewHelpers;
using System.Windows;

namespace DEVICE_BRVF12.ViewModels
{
    public class AmplifierViewModel : NormalNotify
    {
        private CommandField _ampVisible;
        private SubModuleView _ampView;

        public AmplifierViewModel()
        {
            _ampView = new SubModuleView();
            // The field is built Visible and collapsed right after, so the slot stays hidden until
            // a module arrives.
            _ampVisible = new CommandField("AmpVisible", string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
            _ampVisible.ControlVisible = Visibility.Collapsed;
        }

        public CommandField AmpVisible
        {
            get => _ampVisible;
            set
            {
                _ampVisible = value;
                OnPropertyChanged("AmpVisible");
            }
        }

        public SubModuleView AmpView => _ampView;

        public void ChangeAmpVisibility(bool isAmpVisible)
        {
            // Acts on whichever field AmpVisible currently holds, including one assigned through
            // the setter.
            _ampVisible.ControlVisible = isAmpVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ChangeModule(ISubModule subModule)
        {
            // A null module keeps the current sub-control. The control keeps the DataContext its
            // module gave it, and the slot is shown.
            if (subModule == null) return;
            AmpView.SubControl = subModule.GetSubControl();
            ChangeAmpVisibility(true);
        }
    }
}
