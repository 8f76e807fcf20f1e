using CommonHelpers;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// One bit of the FEAT mask. OptionIndex is the bit position and is fixed at construction. Both
    /// setters raise change notifications for bindings.
    /// </summary>
    public class FactoryOptItem : NormalNotify
    {
        private int _optionindex;
        private string _optionname;
        private bool _isinstalled;

        public FactoryOptItem(string name, int index)
        {
            _optionname = name;
            _optionindex = index;
        }

        public int OptionIndex
        {
            get { return _optionindex; }
        }

        public string OptionName
        {
            get { return _optionname; }
            set { _optionname = value; OnPropertyChanged("OptionName"); }
        }

        public bool IsInstalled
        {
            get { return _isinstalled; }
            set { _isinstalled = value; OnPropertyChanged("IsInstalled"); }
        }
    }

}
