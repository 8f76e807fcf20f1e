/*
 * Holds one factory option as a bindable item. The index is fixed at construction, while the name
 * and the installed flag can change and raise notifications through the NormalNotify base.
 */
using MelveTro;
using CommonHelpers;
using DEVICE_DDAS;
using DEVICE_DDAS.DDAS;
using System;

namespace DEVICE_DDAS.DDAS.ParameterBlocks
{
    #region "FACTORY OPTISITEM"
    public class FactoryOptItem : CommonHelpers.NormalNotify
    {
        private Int32 _optionindex;
        private String _optionname;
        private Boolean _isinstalled;

        public FactoryOptItem(String name, Int32 index)
        {
            _optionname = name;
            _optionindex = index;
        }
        #region "ACCESS"
        public Int32 OptionIndex
        {
            get
            {
                return _optionindex;
            }
        }
        public String OptionName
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
        public Boolean IsInstalled
        {
            get
            {
                return _isinstalled;
            }
            // The notification is raised on every assignment, even when the value does not change.
            // The flag stays false until it is first set.
            set
            {
                _isinstalled = value;
                OnPropertyChanged("IsInstalled");
            }
        }

        #endregion
    }
    #endregion
}
