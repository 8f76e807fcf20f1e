/*
 * Configures the base parameter descriptors for one amplifier model and answers feature-support
 * queries by numeric ID, deferring any ID not listed here to the base class.
 */
using System;

namespace DEVICE_Amplifiers.Amplifier
{
    public class BBGN10Parameters : AmplifierBaseParameters
    {
        public BBGN10Parameters() : base()
        {
            base.FillParameterDescriptors();
            // Limits the target forward power to the range 0 to 36, applied after the descriptors
            // have been filled.
            SetMinValue(TARGETFORWARDPOW_ID, 0);
            SetMaxValue(TARGETFORWARDPOW_ID, 36);
        }

        public override bool IsFeatureSupported(Int32 featureID)
        {
            switch (featureID)
            {
                // IDs 1000 to 1002 are explicitly reported as unsupported instead of being left to
                // the base answer.
                case 1000: return false;
                case 1001: return false;
                case 1002: return false;
                case 1003: return true;
                case 1004: return true;
                case 1009: return true;
                case 1010: return true;
                case 1011: return true;
                case 1012: return true;
                case 1014: return true;
                case 1015: return true;

                default: return base.IsFeatureSupported(featureID);
            }
        }


    }
}
