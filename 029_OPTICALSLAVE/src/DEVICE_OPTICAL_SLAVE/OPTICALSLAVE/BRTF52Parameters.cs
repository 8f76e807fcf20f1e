/*
 * Gives the BRTF52 variant its own feature table on top of BRTF26Parameters. It adds
 * ALC_EXTINCTION_UP_SELECT, has no ALC_DOWN entry and keeps the base parameter limits.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE
{
    class BRTF52Parameters : BRTF26Parameters
    {

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case Features.LASER_ON_OFF:
                    return true;

                case Features.WAVELENGTH_SET:
                    return true;

                case Features.HIGH_REFLECTANCE_MODE:
                    return true;

                case Features.ALC_REF_CP:
                    return true;

                case Features.ALC_MODE:
                    return true;

                case Features.FUNC_REF_CP:
                    return true;

                case Features.OUTPUT_POWER_DISTANCE:
                    return true;

                case Features.ALC_EXTINCTION_DOWN_SELECT:
                    return true;

                case Features.ALC_EXTINCTION_UP_SELECT:
                    return true;

                case Features.WAVELENGTH_STATE_FEEDBACK:
                    return _firmwareVersion >= new Version(1, 0, 0, 0);
                // Anything unlisted is false, and the base table is not consulted.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unlike BRTF42Parameters, no limits are changed, so "ALCDOWN" keeps whatever the base
        /// constructor sets.
        /// </summary>
        public BRTF52Parameters() : base()
        {
        }
    }
}
