/*
 * Parameter set for a single-amplifier variant; everything else is inherited from the base class.
 */
using EllaNix;
using CommonDeviceModules.SubModules;
using CommonHelpers;

namespace DEVICE_BRVF12.BRVF12
{
    class BRSF10Parameters : BRVFBaseParameters
    {
        public override int MaxAmpNumber => 1;
    }
}
