using System;
using System.Globalization;
using EllaNix;

namespace DEVICE_BRMF55
{
    /// <summary>
    /// Range, step and format tables of the BRMF55 master unit, plus the converters that turn raw
    /// device values into display texts. Modelled on the BRMF47 master's parameter set; only the
    /// field IDs that this unit's blocks use have entries.
    /// </summary>
    public class BRMF55Parameters : IParam
    {
        #region COMMON

        public const string ENABLED_STR = "ENABLED";
        public const string DISABLED_STR = "DISABLED";

        public const string CONNECTED_STR = "CONNECTED";
        public const string NOTCONNECTED_STR = "NOT CONNECTED";
        #endregion

        #region COMMON PARAMETERS
        public const string TRAPFAILINT_ID = "TFI";
        public const string TRAPHBINT_ID = "THBI";
        public const string ERROR_INT = "ERRINT";
        public const string ERROR_INT_HB = "ERRINTHB";
        /// <summary>
        /// Ranges for the NTP, SMS, current sensor and voltage correction fields. SMS intervals
        /// are those of the sibling sets (010, 012: 30 s or 0 s up to one year), and the NTP sync
        /// interval, also in seconds, takes the same; the sensor ranges are 003's
        /// DeviceParametersBase. The NTP time offset (-12 to 14 h) and the voltage correction
        /// (-5 to 5 V in 0.01 steps) are in no file of the repository: chosen from their units.
        /// </summary>
        public const string NTPSYNCINTERVAL_ID = "NTPSYNCINTERVAL";
        public const string NTPTIMEOFFSET_ID = "NTPTIMEOFFSET";
        public const string SMSMININTERVAL_ID = "SMSMININTERVAL";
        public const string SMSALARMINTERVAL_ID = "SMSALARMINTERVAL";
        public const string SENSORSENS_ID = "SENSORSENS";
        public const string SENSOROFFSET_ID = "SENSOROFFSET";
        public const string VOLTAGECORRECTION_ID = "VOLTAGECORRECTION";
        #endregion COMMON PARAMETERS

        /// <summary>
        /// Fallback for any field ID with no case of its own. Min, max and step are all 0, so
        /// IsValidSpin accepts only 0 for such an ID.
        /// </summary>
        private string DEF_FORMAT = "0.00";
        private double DEF_MIN = 0.0;
        private double DEF_MAX = 0.0;
        private double DEF_STEP = 0.0;

        public BRMF55Parameters()
        {
        }

        /// <summary>
        /// Checks run in order: old key, new key, then confirmation. The first failure sets msg and
        /// returns false, and msg is empty only on success.
        /// </summary>
        public static bool PasswordValidator(string oldPw, string newPw, string newPw2, out bool ok1, out bool ok2, out bool ok3, out string msg)
        {
            ok1 = false;
            ok2 = false;
            ok3 = false;

            // "> 7" means at least 8 characters, matching the messages.
            if (oldPw.Length > 7)
            {
                ok1 = true;
                if (newPw.Length > 7)
                {
                    ok2 = true;
                    if (newPw.Equals(newPw2))
                    {
                        msg = "";
                        return true;
                    }
                    else
                    {
                        msg = "Error: the 'New key' and 'Confirm new key' fields do not match. The password was not changed!";
                        return false;
                    }
                }
                else
                {
                    msg = "New key must be at least 8 characters!";
                    return false;
                }
            }
            else
            {
                ok2 = true;
                ok3 = true;
                msg = "Old key must be at least 8 characters!";
                return false;
            }
        }

        #region IParam

        public bool IsFeatureSupported(int featureID)
        {
            return false;
        }

        public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                case ERROR_INT_HB:
                case ERROR_INT:
                case NTPSYNCINTERVAL_ID:
                case NTPTIMEOFFSET_ID:
                case SMSMININTERVAL_ID:
                case SMSALARMINTERVAL_ID:
                    {
                        return "0";
                    }
                case SENSORSENS_ID:
                case SENSOROFFSET_ID:
                    {
                        return "0.000";
                    }
                default:
                    {
                        return DEF_FORMAT;
                    }
            }
        }

        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                    {
                        return 1209600;
                    }
                case ERROR_INT:
                    {
                        return 1440;
                    }
                case ERROR_INT_HB:
                    {
                        return 10080;
                    }
                case NTPSYNCINTERVAL_ID:
                case SMSMININTERVAL_ID:
                case SMSALARMINTERVAL_ID:
                    {
                        return 31536000;
                    }
                case NTPTIMEOFFSET_ID:
                    {
                        return 14;
                    }
                case SENSORSENS_ID:
                    {
                        return 2.0;
                    }
                case SENSOROFFSET_ID:
                    {
                        return 3.0;
                    }
                case VOLTAGECORRECTION_ID:
                    {
                        return 5.0;
                    }
                default:
                    {
                        return DEF_MAX;
                    }
            }
        }

        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case ERROR_INT:
                case ERROR_INT_HB:
                    {
                        return 1;
                    }
                case SMSMININTERVAL_ID:
                    {
                        return 30;
                    }
                case NTPTIMEOFFSET_ID:
                    {
                        return -12;
                    }
                case SENSOROFFSET_ID:
                    {
                        return -3.0;
                    }
                case VOLTAGECORRECTION_ID:
                    {
                        return -5.0;
                    }
                default:
                    {
                        return DEF_MIN;
                    }
            }
        }

        public double GetParam(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // rangeID is matched case-sensitively against "MIN", "MAX" and "STEP", and anything
            // else returns 0.0.
            switch (rangeID)
            {
                case "MIN":
                    return GetMin(fieldID, linkID, rangeID);
                case "MAX":
                    return GetMax(fieldID, linkID, rangeID);
                case "STEP":
                    return GetStep(fieldID, linkID, rangeID);
                default:
                    return 0.0;
            }
        }

        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                case ERROR_INT:
                case ERROR_INT_HB:
                case NTPSYNCINTERVAL_ID:
                case NTPTIMEOFFSET_ID:
                case SMSMININTERVAL_ID:
                case SMSALARMINTERVAL_ID:
                    {
                        return 1;
                    }
                case SENSORSENS_ID:
                case SENSOROFFSET_ID:
                    {
                        return 0.001;
                    }
                case VOLTAGECORRECTION_ID:
                    {
                        return 0.01;
                    }
                default:
                    {
                        return DEF_STEP;
                    }
            }
        }

        /// <summary>
        /// Returns true for every ID; this unit keeps no limits that depend on a set value.
        /// </summary>
        public bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            return true;
        }

        public bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params object[] options)
        {
            return true;
        }

        /// <summary>
        /// Both bounds are inclusive and the step is not checked.
        /// </summary>
        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            return newvalue >= GetMin(fieldID, linkID, rangeID) && newvalue <= GetMax(fieldID, linkID, rangeID);
        }

        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            return false;
        }

        /// <summary>
        /// The trap intervals are clamped into their range and snapped down onto their step; any
        /// other field ID is accepted as entered.
        /// </summary>
        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            decimal spinv = 0;

            validvalue = string.Empty;

            switch (fieldID)
            {
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                    // AllowDecimalPoint alone rejects signs and surrounding spaces, so "-5" or " 5"
                    // return false with validvalue left empty.
                    if (decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out spinv))
                    {
                        validvalue = ValidateDecimal(fieldID, spinv);
                        return true;
                    }

                    return false;

                default:
                    {
                        validvalue = paramvalue;
                        return true;
                    }
            }
        }

        public bool ValidateValue(int paramID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = string.Empty;
            return false;
        }

        /// <summary>
        /// Clamps a parsed value into the field's range, snaps it down onto the grid that starts at
        /// the minimum, then formats it: for TFI, "90.7" gives "90".
        /// </summary>
        private string ValidateDecimal(string paramID, decimal actvalue)
        {
            decimal min = (decimal)GetMin(paramID, string.Empty, string.Empty);
            decimal max = (decimal)GetMax(paramID, string.Empty, string.Empty);
            decimal step = (decimal)GetStep(paramID, string.Empty, string.Empty);

            decimal newvalue = actvalue < min ? min : actvalue;
            newvalue = newvalue > max ? max : newvalue;
            newvalue = min + (int)((newvalue - min) / step) * step;

            return newvalue.ToString(GetFormat(paramID, string.Empty, string.Empty), CultureInfo.InvariantCulture);
        }

        #endregion IParam

        #region Converters
        /// <summary>
        /// Rounds to one decimal with banker's rounding, so "0.75" gives "0.8" and "2.25" gives
        /// "2.2". Unparseable input yields "0.0".
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            // Raw device text may carry NUL padding, which is stripped from both ends here and in
            // every converter below.
            string input = o.ToString().Trim('\0');
            double num = 0;
            double.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            double value = Math.Round(num, 1, MidpointRounding.ToEven);
            return value.ToString("0.0").Replace(',', '.');
        }

        public static string InConnectedConverter(object o, params object[] parameters)
        {
            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return NOTCONNECTED_STR;
                case 1: return CONNECTED_STR;
                default: return "N/A";
            }
        }

        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return DISABLED_STR;
                case 1: return ENABLED_STR;
                default: return "N/A";
            }
        }

        /// <summary>
        /// Unreadable input parses as 0 and so shows "ERROR". The texts are the ones the core tests
        /// for: "OK"/"ERROR" count as valid, "NOT" means nothing stored, "UPDAT" an update running.
        /// </summary>
        public static string InConfigStateConverter(object o, params object[] parameters)
        {
            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "ERROR";
                case 1: return "OK";
                case 254: return "NOT SAVED";
                case 255: return "UPDATING";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Rounds rather than truncates, with ties going to even: 2.5 gives "2" and 3.5 gives "4".
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {
            string input = o.ToString().Trim('\0');
            double num = 0;
            double.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            return ((int)Math.Round(num, MidpointRounding.ToEven)).ToString();
        }

        public static string InLowOkConverter(object o, params object[] parameters)
        {
            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "LOW";
                case 1: return "OK";
                default: return "N/A";
            }
        }

        public static string InRelayConverter(object o, params object[] parameters)
        {
            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "MAIN";
                case 1: return "UPS";
                default: return "N/A";
            }
        }
        #endregion
    }

    /// <summary>
    /// The BRMF50, BRMF52, BRMF56/57 and BRMF63 masters that DetectMessage tells apart share the
    /// BRMF55 tables.
    /// </summary>
    public class BRMF50Parameters : BRMF55Parameters
    {
    }

    public class BRMF52Parameters : BRMF55Parameters
    {
    }

    public class BRMF56Parameters : BRMF55Parameters
    {
    }
}

namespace DEVICE_BRMF55.BRMF55
{
    public class BRMF63Parameters : BRMF55Parameters
    {
    }
}
