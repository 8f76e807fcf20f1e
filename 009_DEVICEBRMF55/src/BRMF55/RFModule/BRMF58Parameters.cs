/*
 * Supplies fixed limits, display formats and step sizes for three adjustable fields (uplink gain,
 * downlink gain and AGC level) through the IParam interface, while the validation and setter
 * members accept any input. GetParam routes a range identifier to GetMin, GetMax or GetStep, and
 * each of these selects by field identifier alone. Link identifiers and options are ignored
 * throughout. Unknown fields get a "0" format and zero for every limit. A static helper turns raw
 * values into strings with one decimal place.
 */
using System;

using EllaNix;
using CommonHelpers;

using DEVICE_BRMF55.BRMF55.RFModule;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;

namespace DEVICE_BRMF55.BRMF55.RFModule
{
    public class BRMF58Parameters : IParam
    {
        #region Constant
        /// <summary>
        /// Range identifiers that GetParam matches to choose between minimum, maximum and step.
        /// </summary>
        public const string MIN_ID = "MIN";
        public const string MAX_ID = "MAX";
        public const string STEP_ID = "STEP";

        public const string UPLINK_ID = "UP";
        public const string DOWNLINK_ID = "DOWN";

        /// <summary>
        /// Field identifiers; only GAINUP, GAINDOWN and AGCLEVEL resolve to real limits in this
        /// class.
        /// </summary>
        public const string TRAPMASK_ID = "TRAPMASK";
        public const string MODULE_CONNECTED = "MCONN";
        public const string GAIN_UP_ID = "GAINUP";
        public const string GAIN_DOWN_ID = "GAINDOWN";
        public const string AGCEN_ID = "ALC";
        public const string AGCLEVEL_ID = "AGCLEVEL";
        public const string FREQCODE_ID = "FREQCODE";
        public const string FREQC1UP_ID = "FREQC1UP";
        public const string FREQC2UP_ID = "FREQC2UP";
        public const string FREQC1DOWN_ID = "FREQC1DOWN";
        public const string FREQC2DOWN_ID = "FREQC2DOWN";
        public const string BANDWIDTH_ID = "SETBANDWIDTH";
        public const string DUMMYVOLT_ID = "DUMMYVOLT";
        public const string DUMMYDB_ID = "DUMMYDB";
        public const string DUPLEXD_ID = "DUPLEXDISTANCE";
        public const string FAC_ALCVOLT_ID = "FACALC";
        public const string FAC_MUTEVOLT_ID = "FACMUTE";

        /// <summary>
        /// Per-field limits. Both gains run from 0 to 30 in steps of 1, which gives 31 settings
        /// each. The AGC level runs from -40 to 5 in steps of 1, which gives 46 settings.
        /// </summary>
        private string GAIN_UP_FORMAT = "0";
        private double GAIN_UP_MIN = 0;
        private double GAIN_UP_MAX = 30;
        private double GAIN_UP_STEP = 1;
        private string GAIN_DOWN_FORMAT = "0";
        private double GAIN_DOWN_MIN = 0;
        private double GAIN_DOWN_MAX = 30;
        private double GAIN_DOWN_STEP = 1;
        private string AGCLEVEL_FORMAT = "0";
        private double AGCLEVEL_MIN = -40;
        private double AGCLEVEL_MAX = 5;
        private double AGCLEVEL_STEP = 1;
        #endregion

        #region Constructor
        public BRMF58Parameters()
        {            
        }
        #endregion

        #region IParam Members
        /// <summary>
        /// Reports every feature ID as unsupported.
        /// </summary>
        public bool IsFeatureSupported(int featureID)
        {
            return false;
        }

        /// <summary>
        /// The "0" custom format shows whole numbers with no decimals, which suits the step of 1
        /// used by all three fields.
        /// </summary>
        public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case GAIN_DOWN_ID:
                    return GAIN_DOWN_FORMAT;
                case GAIN_UP_ID:
                    return GAIN_UP_FORMAT;
                case AGCLEVEL_ID:
                    return AGCLEVEL_FORMAT;
                default:
                    return "0";
            }
        }

        /// <summary>
        /// Returns zero for an unknown field, so such a field gets a range of 0 to 0.
        /// </summary>
        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case GAIN_DOWN_ID:
                    return GAIN_DOWN_MAX;
                case GAIN_UP_ID:
                    return GAIN_UP_MAX;
                case AGCLEVEL_ID:
                    return AGCLEVEL_MAX;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Lookup by field only; linkID and rangeID do not change the result.
        /// </summary>
        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case GAIN_DOWN_ID:
                    return GAIN_DOWN_MIN;                    
                case GAIN_UP_ID:
                    return GAIN_UP_MIN;                    
                case AGCLEVEL_ID:
                    return AGCLEVEL_MIN;                    
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Dispatches on rangeID, not fieldID. For example, ("GAINUP", any link, "MAX") goes to
        /// GetMax and returns 30, and ("AGCLEVEL", any link, "MIN") returns -40. The options are
        /// not passed on, and an unrecognised rangeID gives 0.
        /// </summary>
        public double GetParam(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (rangeID)
            {
                case MIN_ID:
                    return GetMin(fieldID, linkID, rangeID);                    
                case MAX_ID:
                    return GetMax(fieldID, linkID, rangeID);                    
                case STEP_ID:
                    return GetStep(fieldID, linkID, rangeID);                    
                default: return 0;
            }
        }

        /// <summary>
        /// Step sizes match the formats above: each known field moves by 1.
        /// </summary>
        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case GAIN_DOWN_ID:
                    return GAIN_DOWN_STEP;                    
                case GAIN_UP_ID:
                    return GAIN_UP_STEP;                    
                case AGCLEVEL_ID:
                    return AGCLEVEL_STEP;                    
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns true whatever newvalue is, so it does not check values against GetMin or GetMax.
        /// </summary>
        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            return true;
        }

        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            return true;
        }

        /// <summary>
        /// Stores nothing and reports success for any input.
        /// </summary>
        public bool SetValue(int fieldID, int linkID, int rangeID, string paramvalue, params object[] options)
        {            
            return true;
        }
        
        public bool SetValue(string fieldID, string linkID, string rangeID, string paramvalue, params object[] options)
        {            
            return true;
        }

        /// <summary>
        /// Always succeeds and leaves validvalue empty, so callers get no corrected value back.
        /// </summary>
        public bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = string.Empty;
            return true;
        }

        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = string.Empty;
            return true;
        }
        #endregion

        /// <summary>
        /// Throws if o is null, because ToString is called directly on it.
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            double dOut = 0;
            // Trimming removes NUL characters at either end so they cannot break the parse. If
            // parsing fails, dOut stays 0 and the result is "0.0". NumberStyles.Number with the
            // invariant culture accepts "1,234.56" as 1234.56.
            double.TryParse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dOut);
            // round to even
            string res = Math.Round(dOut, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
            // Rounding is banker's rounding: 2.25 becomes "2.2" and 2.75 becomes "2.8". The
            // ToString call uses the current culture, so a comma decimal separator is replaced to
            // always give a point.
            return res;
        }
    }
}
