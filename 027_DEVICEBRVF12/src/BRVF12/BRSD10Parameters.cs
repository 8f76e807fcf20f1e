/*
 * Parameter set for a single-amplifier variant whose only optional feature is the secondary dry
 * contact, gated on hardware version.
 */
using EllaNix;
using CommonDeviceModules.SubModules;
using CommonHelpers;
using System;

namespace DEVICE_BRVF12.BRVF12
{
    class BRSD10Parameters : BRVFBaseParameters
    {
        public override int MaxAmpNumber => 1;

        public override bool IsFeatureSupported(int featureID)
        {
            // Hardware 1.x yields false; 2.0 or later yields true.
            if (featureID == FEAT_SECONDARY_DRYCONTACT)
                return _hardwareVersion >= new Version("2.0");
            return false;
        }
    }
}
