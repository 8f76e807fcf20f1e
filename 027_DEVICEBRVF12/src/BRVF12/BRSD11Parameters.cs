/*
 * Parameter set for a variant with two amplifiers that supports feature IDs 1001 and 1002 and no
 * others.
 */
using EllaNix;
using CommonDeviceModules.SubModules;
using CommonHelpers;

namespace DEVICE_BRVF12.BRVF12
{
    class BRSD11Parameters : BRVFBaseParameters
    {
        /// <summary>
        /// Unlike the other variants with constructors, this one does not call
        /// FillParameterDescriptors.
        /// </summary>
        public BRSD11Parameters()
        { }

        public override int MaxAmpNumber => 2;

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1001:
                    return true;
                case 1002:
                    return true;
                default:
                    return false;
            }
        }
    }
}
