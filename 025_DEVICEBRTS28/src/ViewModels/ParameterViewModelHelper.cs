using System.Collections.Generic;

namespace DEVICE_BRTS28.ViewModels
{
    /// <summary>
    /// Layout helper of one side of the device screen, as CoreBRTS28 creates and calls it. The
    /// screen that sized its rows by it is not in the repository, and the main screen lists the
    /// blocks' rows by their own visibility, so it keeps nothing.
    /// </summary>
    public class ParameterViewModelHelper
    {
        public void UpdateVisibleRowCount(List<DevParamBlock> blocks)
        {
        }
    }
}
