using System;
using DEVICE_BRPL38;

namespace DEVICE_BRTL38.BRTL38.ParameterBlocks
{
    /// <summary>
    /// The BRTL33's field limits, steps, formats and converters (017), which the BRTL38 shares.
    /// BRTL38 has no translation: where 017's converters follow CoreBRTL33's language, the ones
    /// here give the English texts (those 012's BRPL38Parameters gives, or 017's English ones).
    /// </summary>
    public class BRTL38Parameters : DEVICE_BRTL33.BRTL33Parameters
    {
        public static new string InActiveConverter(object o, params object[] parameters)
        {
            return BRPL38Parameters.InActiveConverter(o, parameters);
        }
        public static new string InConnectedConverter(object o, params object[] parameters)
        {
            return BRPL38Parameters.InConnectedConverter(o, parameters);
        }
        public static new string InLockUnlockConverter(object o, params object[] parameters)
        {
            return BRPL38Parameters.InLockUnlockConverter(o, parameters);
        }
        public static new string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            return BRPL38Parameters.InEnabledDisabledConverter(o, parameters);
        }
        public static new string InPamConverter(object o, params object[] parameters)
        {
            return BRPL38Parameters.InPamConverter(o, parameters);
        }
        public static new string InOverdriveConverter(object o, params object[] parameters)
        {
            // 017's English texts (012's name the ALC and trying states otherwise).
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
            {
                case 0:
                    return "NO OVERDRIVE";
                case 1:
                    return "ALC";
                case 2:
                case 4:
                    return "OVERDRIVE >30 min";
                case 3:
                    return "TRYING";
                default:
                    return "N/A";
            }
        }
        /// <summary>
        /// One decimal place, ties to even, dot as separator (012's converter, as its supply
        /// voltages show it).
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            return BRPL38Parameters.LimitDecPlacesConverter(o, parameters);
        }
    }
}
