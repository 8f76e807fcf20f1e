/*
 * Describes one factory option as a bindable item. Its index is fixed by the constructor and
 * read-only, while the name and installed flag can change and raise property-change notifications
 * through NormalNotify. The constructor writes the fields directly, so no notification fires
 * during construction.
 */
using CommonHelpers;

namespace DEVICE_BRMF38.BRTS28.ParameterBlocks
{
    public class FactoryOptItem : NormalNotify
    {
        
        #region Privates
        private int _optionindex;
        private string _optionname;
        private bool _isinstalled;
        
        #endregion


        #region constructors
        public FactoryOptItem(string name, int index)
        {
            this._optionname = name;
            this._optionindex = index;
        }
        #endregion

        #region Properties

        public int OptionIndex
        {
            get { return _optionindex; }
           
        }
        public string OptionName
        {
            get { return _optionname; }
            set { _optionname = value; base.OnPropertyChanged("OptionName"); }
        }
        public bool IsInstalled
        {
            get { return _isinstalled; }
            set { _isinstalled = value; base.OnPropertyChanged("IsInstalled"); }
        }
        #endregion
    }
}
