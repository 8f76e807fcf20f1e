namespace DEVICE_BRTM39.BRTM39.ParameterBlocks
{
    /// <summary>
    /// Option entry for binding. OptionIndex is fixed at construction, and IsInstalled starts false
    /// until something assigns it.
    /// </summary>
    public class FactoryOptItem : CommonHelpers.NormalNotify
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
            get
            {
                return _optionindex;
            }
        }

        public string OptionName
        {
            get
            {
                return _optionname;
            }
            set
            {
                _optionname = value;
                OnPropertyChanged("OptionName");
            }
        }
        public bool IsInstalled
        {
            get
            {
                return _isinstalled;
            }
            set
            {
                // The change notification is raised on every assignment, even when the new value
                // equals the old one.
                _isinstalled = value;
                OnPropertyChanged("IsInstalled");
            }
        }
    }
}
