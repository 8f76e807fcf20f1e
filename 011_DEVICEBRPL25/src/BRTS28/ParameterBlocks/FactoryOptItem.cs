using EllaNix;
using CommonHelpers;

namespace DEVICE_BRPL25.BRTS28.ParameterBlocks
{
    /// <summary>
    /// One factory option. OptionIndex is fixed at construction, while the name and the installed
    /// flag notify bindings when they change.
    /// </summary>
    public class FactoryOptItem : CommonHelpers.NormalNotify
    {
        private int _optionindex;
        private string _optionname = string.Empty;
        private bool _isinstalled = false;

        public FactoryOptItem(string name, int index)
        {
            _optionname = name;
            _optionindex = index;
        }

        public int OptionIndex { get => _optionindex; }
        public string OptionName
        {
            get => _optionname;
            set { _optionname = value; OnPropertyChanged("OptionName"); }
        }
        public bool IsInstalled
        {
            get => _isinstalled;
            set { _isinstalled = value; OnPropertyChanged("IsInstalled"); }
        }
    }
}
