/*
 * Holds the user control shown for a sub-module and raises a "SubControl" change notification
 * whenever it is replaced, so bound views refresh.
 */
using System.Windows.Controls;
using CommonHelpers;

namespace DEVICE_BRMF38.ViewModels
{
    public class SubModuleView : NormalNotify
    {
        private UserControl _subControl;
        public UserControl SubControl
        {
            get
            {
                return _subControl;
            }
            set
            {
                _subControl = value;
                OnPropertyChanged("SubControl");
            }
        }
    }
}
