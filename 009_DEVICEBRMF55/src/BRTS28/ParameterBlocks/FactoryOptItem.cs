using CommonHelpers;

namespace DEVICE_BRMF55.BRTS28.ParameterBlocks
{

    /// <summary>
    /// One factory option. The index is fixed when the item is built, while changes to the name and
    /// installed state raise notifications.
    /// </summary>
    public class FactoryOptItem : NormalNotify
    {

        private int _optionindex;
        private string _optionname;
        private bool _isinstalled;
        /// <summary>
        /// IsInstalled starts out false.
        /// </summary>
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
            set
            {
                _optionname = value;
                OnPropertyChanged("OptionName");
            }
        }

        public bool IsInstalled
        {
            get { return _isinstalled; }
            set
            {
                _isinstalled = value;
                OnPropertyChanged("IsInstalled");
            }
        }
    }
}
