/*
 * Represents one feature option of the FEAT word: a fixed bit index, a display name and an
 * installed flag. Setting the name or the flag raises a change notification through the
 * NormalNotify base.
 */
using CommonHelpers;

namespace DEVICE_BRMF47
{
    public class FactoryOptItem : NormalNotify
    {
        #region Fields
        private int _optionindex;
        private string _optionname;
        private bool _isinstalled;
        #endregion

        #region Constructors
        public FactoryOptItem(string name, int index)
        {
            this._optionname = name;
            this._optionindex = index;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Read-only after construction, because it is the bit position that RefreshFEAT and
        /// SetFeat use.
        /// </summary>
        public int OptionIndex { get { return _optionindex; } }
        public string OptionName
        {
            get { return _optionname; }
            set
            {
                _optionname = value;
                base.OnPropertyChanged("OptionName");
            }
        }
        public bool IsInstalled
        {
            get { return _isinstalled; }
            set
            {
                _isinstalled = value;
                base.OnPropertyChanged("IsInstalled");
            }
        }
        #endregion
    }
}
