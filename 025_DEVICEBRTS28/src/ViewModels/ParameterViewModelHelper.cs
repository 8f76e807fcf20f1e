using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommonHelpers;

namespace DEVICE_BRTS28.ViewModels
{
    /// <summary>
    /// Layout helper of one side of the device screen: the number of parameter rows the given
    /// blocks show, recounted after the capabilities have set the fields' visibility.
    /// </summary>
    public class ParameterViewModelHelper : NormalNotify
    {
        private int _visiblerowcount;

        public ParameterViewModelHelper()
        {
        }

        public int VisibleRowCount
        {
            get { return _visiblerowcount; }
        }

        /// <summary>
        /// Counts the fields of all blocks whose control is visible. Null blocks count as empty.
        /// </summary>
        public void UpdateVisibleRowCount(List<DevParamBlock> blocks)
        {
            int count = 0;
            foreach (var block in blocks.Where(x => x != null && x.FieldList != null))
            {
                count += block.FieldList.Count(x => x.FieldObject.ControlVisible == Visibility.Visible);
            }
            if (count != _visiblerowcount)
            {
                _visiblerowcount = count;
                OnPropertyChanged("VisibleRowCount");
            }
        }
    }
}
