/*
 * Sets up the base parameter descriptors for another amplifier model and overrides which numeric
 * feature IDs it reports as supported, deferring unlisted IDs to the base class.
 */
using System;


namespace DEVICE_Amplifiers.Amplifier
{
    public class BRRV25Parameters : AmplifierBaseParameters
    {
        public BRRV25Parameters() : base()
        {
            base.FillParameterDescriptors();
        }

        public override bool IsFeatureSupported(Int32 featureID)
        {
            switch (featureID)
            {
                case 1000: return true;
                // Support for feature 1004 depends on the stored firmware version: 1.7.4 gives
                // false, while 1.7.5 or later gives true.
                case 1004: return _firmwareVersion >= new Version(1,7,5);
                case 1009: return true;
                case 1010: return true;
                case 1001: return true;
                case 1014: return true;
                case 1015: return true;
                default: return base.IsFeatureSupported(featureID);
            }
        }

    }
}
