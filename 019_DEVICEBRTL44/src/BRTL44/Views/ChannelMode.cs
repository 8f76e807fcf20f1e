using CommonHelpers;
using static SmallUCLibrary.ParamComboBoxWTabControlWCollection;

namespace DEVICE_BRTL44.BRTL44.Views
{
    /// <summary>
    /// One entry of the selectable mode list. ToString returns the display name so a list control
    /// can show it, and the setters raise change notices for binding.
    /// </summary>
    public class ChannelMode : NormalNotify, ICustomItem
    {
        protected int _modeCode;
        protected string _displayName;

        public ChannelMode(int modeCode, string displayName)
        {
            _modeCode = modeCode;
            _displayName = displayName;
        }

        public int ModeCode
        {
            get => _modeCode;
            set
            {
                _modeCode = value;
                OnPropertyChanged("ModeCode");
            }
        }

        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public string DisplayValue
        {
            get => DisplayName;
            set => DisplayName = value;
        }

        public int SelectValue
        {
            get => ModeCode;
            set => ModeCode = value;
        }

        public override string ToString()
        {
            return _displayName;
        }
}
}
