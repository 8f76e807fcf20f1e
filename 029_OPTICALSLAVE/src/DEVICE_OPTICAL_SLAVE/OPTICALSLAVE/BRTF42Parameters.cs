/*
 * Defines a parameter set that inherits from BRTF26Parameters, narrows the "ALCDOWN" range to 0
 * through 40 and answers feature queries from its own table. Each feature ID has a fixed answer
 * except wavelength-state feedback, which depends on the stored firmware version.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE
{
    class BRTF42Parameters : BRTF26Parameters
    {
        public BRTF42Parameters() :base()
        {
            // These bounds are set after base() returns, so they are applied once the inherited
            // setup has finished.
            this.SetMinValue("ALCDOWN", 0);
            this.SetMaxValue("ALCDOWN", 40);
        }

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case Features.HIGH_REFLECTANCE_MODE:
                    return true;

                case Features.AGC_ON_OFF:
                    return false;

                case Features.WAVELENGTH_STATE_FEEDBACK:
                    return _firmwareVersion >= new Version(3, 0, 0, 0);

                case Features.ALC_MODE:
                    return true;

                case Features.ALC_EXTINCTION_DOWN_SELECT:
                    return true;

                case Features.ALC_REF_CP:
                    return true;

                case Features.FUNC_REF_CP:
                    return true;

                case Features.LASER_ON_OFF:
                    return true;

                case Features.OUTPUT_POWER_DISTANCE:
                    return true;

                case Features.ALC_DOWN:
                    return true;

                case Features.WAVELENGTH_SET:
                    return true;

                // The base class's IsFeatureSupported is never consulted, so any ID not listed
                // here reports false even if the base would support it.
                default:
                    return false;
            }
        }

    }
}
