/*
 * Describes numeric ranges and display formats for RF module parameters and answers range queries
 * through IParam. The constructor calls FillParameterDescriptors, which maps each parameter ID to
 * a ParameterSummary holding its min, max, step and format. Subclasses can override that method to
 * add entries, and the protected SetMinValue and SetMaxValue change entries afterwards. GetParam
 * picks GetMin, GetMax or GetStep by range ID, and each falls back to class defaults for IDs with
 * no entry. The validate and set members return success without storing anything, and a static
 * converter rounds values to one decimal for display.
 */
using EllaNix;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DEVICE_BRMF38.BRMF38.RFModule
{
    public class RFBaseParameters : IParam
    {
        /// <summary>
        /// Uses the default case-sensitive string comparer, so "gainup" does not match GAIN_UP_ID
        /// and gets the default values.
        /// </summary>
        protected Dictionary<string, ParameterSummary> _parameterDescriptors;

        #region Parameter metada

        public const String TRAPMASK_ID = "TRAPMASK";
        public const String MODULE_CONNECTED = "MCONN";
        public const String GAIN_UP_ID = "GAINUP";
        /// <summary>
        /// The format "0" shows whole numbers only, which fits the 1.0 step over -55 to -25.
        /// </summary>
        private String GAIN_UP_FORMAT = "0";
        private Double GAIN_UP_MIN = -55.0;
        private Double GAIN_UP_MAX = -25.0;
        private Double GAIN_UP_STEP = 1.0;
        public const String GAIN_DOWN_ID = "GAINDOWN";
        private String GAIN_DOWN_FORMAT = "0";
        private Double GAIN_DOWN_MIN = -55.0;
        private Double GAIN_DOWN_MAX = -25.0;
        private Double GAIN_DOWN_STEP = 1.0;
        public const String AGCEN_ID = "ALC";
        public const String AGCLEVEL_ID = "AGCLEVEL";
        private String AGCLEVEL_FORMAT = "0";
        private Double AGCLEVEL_MIN = -40.0;
        /// <summary>
        /// Has no initializer, so it is 0.0 and the AGC level range is -40 to 0 unless SetMaxValue
        /// changes it.
        /// </summary>
        private Double AGCLEVEL_MAX;
        private Double AGCLEVEL_STEP = 1.0;
        public const String FREQCODE_ID = "FREQCODE";
        public const String FREQC1UP_ID = "FREQC1UP";
        public const String FREQC2UP_ID = "FREQC2UP";
        public const String FREQC1DOWN_ID = "FREQC1DOWN";
        public const String FREQC2DOWN_ID = "FREQC2DOWN";
        public const String BANDWIDTH_ID = "SETBANDWIDTH";
        public const String DUMMYVOLT_ID = "DUMMYVOLT";
        public const String DUMMYDB_ID = "DUMMYDB";
        public const String DUPLEXD_ID = "DUPLEXDISTANCE";
        public const String FAC_ALCVOLT_ID = "FACALC";
        public const String FAC_MUTEVOLT_ID = "FACMUTE";

        private String DEF_FORMAT = "0.00";
        /// <summary>
        /// These three have no initializers, so any ID without an entry reports min, max and step
        /// as 0 and uses the two-decimal format.
        /// </summary>
        private Double DEF_MIN;
        private Double DEF_MAX;
        private Double DEF_STEP;


        /// <summary>
        /// GetParam matches these exactly and case-sensitively, so "max" falls through and returns
        /// 0.
        /// </summary>
        public const String RangeMin = "MIN";
        public const String RangeMax = "MAX";
        public const String RangeStep = "STEP";

        #endregion

        public RFBaseParameters()
        {
            // A subclass override runs here, before the subclass constructor body, so it sees that
            // subclass's field initializers but not values assigned in its constructor.
            FillParameterDescriptors();
        }

        protected virtual void FillParameterDescriptors()
        {
            // Builds a new dictionary and drops any earlier one. Add throws ArgumentException on a
            // repeated ID, so an override that calls this and then adds GAINUP again fails.
            _parameterDescriptors = new Dictionary<string, ParameterSummary>();
            _parameterDescriptors.Add(GAIN_UP_ID, new ParameterSummary(GAIN_UP_MIN, GAIN_UP_MAX, GAIN_UP_STEP, GAIN_UP_FORMAT));
            _parameterDescriptors.Add(GAIN_DOWN_ID, new ParameterSummary(GAIN_DOWN_MIN, GAIN_DOWN_MAX, GAIN_DOWN_STEP, GAIN_DOWN_FORMAT));
            // Only three IDs get entries here. Every other ID constant uses the defaults unless a
            // subclass adds it.
            _parameterDescriptors.Add(AGCLEVEL_ID, new ParameterSummary(AGCLEVEL_MIN, AGCLEVEL_MAX, AGCLEVEL_STEP, AGCLEVEL_FORMAT));
        }

        public bool IsConfigField(string fieldid)
        {
            // The null check covers an override that never assigns the dictionary.
            return _parameterDescriptors != null && _parameterDescriptors.ContainsKey(fieldid);
        }

        /// <summary>
        /// The setters return the same instance, so calls can be chained, and they change the entry
        /// stored in the dictionary in place.
        /// </summary>
        protected class ParameterSummary
        {
            public ParameterSummary(Double minValue, Double maxValue, Double stepValue, String format)
            {
                this.MinValue = minValue;
                this.MaxValue = maxValue;
                this.StepValue = stepValue;
                this.Format = format;
            }

            public Double MinValue { get; set; }
            public Double MaxValue { get; set; }
            public Double StepValue { get; set; }
            public String Format { get; set; }

            public ParameterSummary SetMinValue(Double minValue)
            {
                this.MinValue = minValue;
                return this;
            }

            public ParameterSummary SetMaxValue(Double maxValue)
            {
                this.MaxValue = maxValue;
                return this;
            }

            public ParameterSummary SetStep(Double stepValue)
            {
                this.StepValue = stepValue;
                return this;
            }

            public ParameterSummary SetFormat(String format)
            {
                this.Format = format;
                return this;
            }
        }

        protected bool SetMinValue(string paramID, Double minValue)
        {
            ParameterSummary p;
            // Unknown IDs are skipped silently, and the method returns true either way.
            if (_parameterDescriptors.TryGetValue(paramID, out p))
            {
                p.SetMinValue(minValue);
            }
            return true;
        }

        protected bool SetMaxValue(string paramID, Double maxValue)
        {
            ParameterSummary p;
            if (_parameterDescriptors.TryGetValue(paramID, out p))
            {
                p.SetMaxValue(maxValue);
            }
            return true;
        }


        #region IParam Members


        public bool IsFeatureSupported(int featureID)
        {
            // Reports no feature as supported, whatever the ID.
            return false;
        }

        public virtual string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Looks up fieldID only and ignores linkID, rangeID and options. A null fieldID makes
            // ContainsKey throw ArgumentNullException.
            if (_parameterDescriptors.ContainsKey(fieldID))
                return _parameterDescriptors[fieldID].Format;
            else
                return DEF_FORMAT;
        }

        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
                return _parameterDescriptors[fieldID].MaxValue;
            else
                return DEF_MAX;
        }

        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
                return _parameterDescriptors[fieldID].MinValue;
            else
                return DEF_MIN;
        }

        public double GetParam(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Example: ("GAINUP", any, "MAX") returns -25 and ("AGCLEVEL", any, "MIN") returns
            // -40. A null or unknown rangeID matches no case and reaches the 0 below. Options are
            // not passed on.
            switch (rangeID)
            {
                case RangeMax:
                    return GetMax(fieldID, linkID, rangeID);
                case RangeMin:
                    return GetMin(fieldID, linkID, rangeID);
                case RangeStep:
                    return GetStep(fieldID, linkID, rangeID);
            }
            return 0;
        }

        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
                return _parameterDescriptors[fieldID].StepValue;
            else
                return DEF_STEP;
        }

        /// <summary>
        /// Accepts every value without checking it against the stored range.
        /// </summary>
        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            return true;
        }

        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            return true;
        }

        public bool SetValue(int fieldID, int linkID, int rangeID, string paramvalue, params object[] options)
        {
            // Returns success but stores nothing.
            return true;
        }

        public bool SetValue(string fieldID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            return true;
        }

        public bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            // Gives back an empty string, not the input value.
            validvalue = String.Empty;
            return true;
        }

        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = String.Empty;
            return true;
        }

        #endregion


        #region Converters

        public static String LimitDecPlacesConverter(object o, params object[] parameters)
        {
            // Trims NUL characters from both ends. A null argument throws NullReferenceException,
            // and parameters is not used.
            String s = o.ToString().Trim(new char[] { '\0' });
            double d = 0;
            // Parses with invariant culture, so '.' is the decimal point and thousands separators
            // are allowed. If parsing fails, d stays 0 and the result is "0.0".
            double.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
            // ToString uses the current culture and may write a comma, which Replace turns into a
            // period. Example: "12.34" gives 12.3, shown as "12.3".
            return Math.Round(d, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
        }
        #endregion
    }
}
