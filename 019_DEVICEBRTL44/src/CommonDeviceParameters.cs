/*
 * Defines per-model parameter descriptors on TetraDigitOffAirParameterBase. Each constructor
 * narrows the limits of named parameters, addressed by string key, through SetMinValue and
 * SetMaxValue. Any key it does not touch keeps whatever the base class holds. Each override of
 * IsFeatureSupported answers a numeric feature ID with a switch. Some answers depend on
 * _hardwareVersion being at least 3.0, and every ID not listed returns false.
 */
using MelveTro;
using CommonDeviceModules.ParameterDecriptors;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using System;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Gives GAINUP and GAINDOWN the same 70 to 100 range and caps ALCUP at 30.
    /// </summary>
    public class BRTL34Parameters : TetraDigitOffAirParameterBase
    {
        public BRTL34Parameters()
        {
            //ALCUP
            SetMaxValue("ALCUP", 30);

            //GAINUP
            SetMinValue("GAINUP", 70);
            SetMaxValue("GAINUP", 100);

            //GAINDOWN
            SetMinValue("GAINDOWN", 70);
            SetMaxValue("GAINDOWN", 100);
        }

        /// <summary>
        /// Only 1012 is true here. IDs that other models answer, such as 1010 or 2000, return false
        /// for this model.
        /// </summary>
        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BRTL35Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// Sets no maximum for GAINUP, so its upper limit stays at the base value while its minimum
        /// drops to 60.
        /// </summary>
        public BRTL35Parameters()
        {
            //ALCUP
            SetMaxValue("ALCUP", 30);

            //GAINUP

            SetMinValue("GAINUP", 60);

            // Unlike GAINUP, GAINDOWN gets both bounds, for a range of 60 to 90.
            SetMinValue("GAINDOWN", 60);
            SetMaxValue("GAINDOWN", 90);
        }

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BRTL37Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// Raises the ALCUP cap to 33, against 30 or lower in most other models here, and caps
        /// LPOWL at 30.
        /// </summary>
        public BRTL37Parameters()
        {
            //ALCUP
            SetMaxValue("ALCUP", 33);
            //LPOWL
            SetMaxValue("LPOWL", 30);

            //INPUT MUTE
            SetMaxValue("DKFOFFSETINPUT", 100);

        }

        /// <summary>
        /// Answers three IDs. Two are unconditional and one depends on the hardware version.
        /// </summary>
        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1010://dserE03
                    return true;

                case 1013://dserB04
                    // Compares with System.Version ordering. For example, hardware 2.9 gives
                    // false, while 3.0 and 3.0.1 give true.
                    return _hardwareVersion >= new Version(3, 0);

                case 1012://dserB03
                    return true;

                default:
                    return false;
            }
        }
    }

    public class BRTL42Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// The only constructor here that sets an explicit ALCUP minimum, for a range of 0 to 30.
        /// </summary>
        public BRTL42Parameters()
        {
            //ALCUP
            SetMinValue("ALCUP", 0);
            SetMaxValue("ALCUP", 30);
        }

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BRTM36Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// Caps ALCUP and ALCDOWN at 25 but allows COMPLPOWL and LPOWL up to 30, the reverse of
        /// BRTM37.
        /// </summary>
        public BRTM36Parameters()
        {
            //ADAPGAINLEVEL
            SetMaxValue("ADAPGAINLEVEL", 30);

            //ALCUP
            SetMaxValue("ALCUP", 25);

            //ALCDOWN
            SetMaxValue("ALCDOWN", 25);

            //LPOWL
            SetMaxValue("LPOWL", 30);

            //COMPLPOWL
            SetMaxValue("COMPLPOWL", 25);
        }

        /// <summary>
        /// Both 2001 and 2000 share the 3.0 threshold, so a unit below 3.0 reports neither.
        /// </summary>
        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                case 2001://Temperature direct
                    return _hardwareVersion >= new Version(3, 0);
                case 2000://Profiles
                    return _hardwareVersion >= new Version(3, 0);
                default:
                    return false;
            }
        }
    }

    public class BRTM37Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// Caps ALCUP, ALCDOWN, ADAPGAINLEVEL and LPOWL at 25 and COMPLPOWL at 30.
        /// </summary>
        public BRTM37Parameters()
        {
            //ADAPGAINLEVEL
            SetMaxValue("ADAPGAINLEVEL", 25);

            //ALCUP
            SetMaxValue("ALCUP", 25);

            //ALCDOWN
            SetMaxValue("ALCDOWN", 25);

            //LPOWL
            SetMaxValue("LPOWL", 25);

            //COMPLPOWL
            SetMaxValue("COMPLPOWL", 30);
        }

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BRTM38Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// Combines the BRTM37-style caps of 25 with the 70 to 100 gain ranges used by BRTL34.
        /// </summary>
        public BRTM38Parameters()
        {
            //ADAPGAINLEVEL
            SetMaxValue("ADAPGAINLEVEL", 25);

            //ALCUP
            SetMaxValue("ALCUP", 25);

            //ALCDOWN
            SetMaxValue("ALCDOWN", 25);

            //GAINUP
            SetMinValue("GAINUP", 70);
            SetMaxValue("GAINUP", 100);

            //GAINDOWN
            SetMinValue("GAINDOWN", 70);
            SetMaxValue("GAINDOWN", 100);

            //LPOW
            SetMaxValue("LPOW", 25);

            //COMPLPOWL
            SetMaxValue("COMPLPOWL", 30);
        }

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BRTS34Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// The lowest caps in this file: ADAPGAINLEVEL, ALCDOWN, ALCUP and LPOWL all stop at 20.
        /// </summary>
        public BRTS34Parameters()
        {
            //ADAPGAINLEVEL
            SetMaxValue("ADAPGAINLEVEL", 20);

            //ALCDOWN
            SetMaxValue("ALCDOWN", 20);

            //ALCUP
            SetMaxValue("ALCUP", 20);

            //GAINUP
            SetMinValue("GAINUP", 70);
            SetMaxValue("GAINUP", 100);

            //GAINDOWN
            SetMinValue("GAINDOWN", 70);
            SetMaxValue("GAINDOWN", 100);

            //LPOWL
            SetMaxValue("LPOWL", 20);
        }

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BRTL39Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// Same limits as BRTL37 except that LPOWL keeps its base value.
        /// </summary>
        public BRTL39Parameters()
        {
            //ALCUP
            SetMaxValue("ALCUP", 33);

            //INPUT MUTE
            SetMaxValue("DKFOFFSETINPUT", 100);
        }

        /// <summary>
        /// Gives the same answers as BRTL37, including the 3.0 threshold for 1013.
        /// </summary>
        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1010://dserE03
                    return true;

                case 1013://dserB04
                    return _hardwareVersion >= new Version(3, 0);

                case 1012://dserB03
                    return true;

                default:
                    return false;
            }
        }
    }

    public class BRTL47Parameters : TetraDigitOffAirParameterBase
    {
        /// <summary>
        /// BRTL47 and BRTL48 set identical limits and answer features identically.
        /// </summary>
        public BRTL47Parameters()
        {
            //GAINUP
            SetMinValue("GAINUP", 70);
            SetMaxValue("GAINUP", 100);

            //GAINDOWN
            SetMinValue("GAINDOWN", 70);
            SetMaxValue("GAINDOWN", 100);
        }

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BRTL48Parameters : TetraDigitOffAirParameterBase
    {
        public BRTL48Parameters()
        {
            //GAINUP
            SetMinValue("GAINUP", 70);
            SetMaxValue("GAINUP", 100);

            //GAINDOWN
            SetMinValue("GAINDOWN", 70);
            SetMaxValue("GAINDOWN", 100);
        }

        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case 1012://dserB03
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// The models below narrow no limit here: they keep the base values.
    /// </summary>
    public class BRTL44Parameters : TetraDigitOffAirParameterBase
    {
    }

    /// <summary>
    /// With no override, feature queries on this class get the base class's IsFeatureSupported
    /// answer.
    /// </summary>
    public class BRTS35Parameters : TetraDigitOffAirParameterBase
    {
    }

    public class BRTM32Parameters : TetraDigitOffAirParameterBase
    {
    }

    public class BRTM39Parameters : TetraDigitOffAirParameterBase
    {
    }

    public class BRTM47Parameters : TetraDigitOffAirParameterBase
    {
    }
}
