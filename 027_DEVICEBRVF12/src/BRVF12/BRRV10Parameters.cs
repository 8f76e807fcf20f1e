/*
 * Parameter set for a variant with a single amplifier; its parameter descriptors are filled when
 * an instance is constructed.
 */
using EllaNix;
using CommonDeviceModules.SubModules;
using CommonHelpers;

namespace DEVICE_BRVF12.BRVF12
{
    public class BRRV10Parameters : BRVFBaseParameters
    {
        public BRRV10Parameters()
        {
            FillParameterDescriptors();
        }

        public override int MaxAmpNumber => 1;

        public override bool IsFeatureSupported(int featureID)
        {
            // With only a default branch, every feature ID is reported unsupported.
            switch (featureID)
            {
                default:
                    return false;
            }
        }
    }
}
