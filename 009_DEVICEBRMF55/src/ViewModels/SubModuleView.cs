using CommonHelpers;
using System.Windows.Controls;


namespace DEVICE_BRMF55.ViewModels
{
    /// <summary>
    /// This class is responsible for the contents of information to be displayed
    /// according with the state of each module
    /// </summary>
    public class SubModuleView : NormalNotify
    {
        private UserControl _subControl;

        public SubModuleView()
        {
        }

        /// <summary>
        /// Setting a new control raises the change so the bound host swaps the content it shows.
        /// </summary>
        public UserControl SubControl
        {
            get { return _subControl; }
            set
            {
                _subControl = value;
                OnPropertyChanged("SubControl");
            }
        }

        
    }
}
