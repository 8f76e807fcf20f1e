using System;
using System.Collections.Generic;
using System.Globalization;
using EllaNix;
using CommonHelpers;

namespace DEVICE_BRVF12
{
    /// <summary>
    /// Base parameter set of the BRVF12 family: the limits of its fields, the hardware version
    /// given through SetValue("HWVERSION"), the feature rules the models override, and the
    /// converters its blocks display with.
    /// </summary>
    public class BRVFBaseParameters : IParam
    {
        public const int FEAT_SECONDARY_DRYCONTACT = 1017;

        public const string HW_VERSION_ID = "HWVERSION";
        public const string RangeMin = "MIN";
        public const string RangeMax = "MAX";
        public const string RangeStep = "STEP";

        private const double DEF_MIN = 0;
        private const double DEF_MAX = 0;
        private const double DEF_STEP = 0;
        private const string DEF_FORMAT = "0.00";

        protected class ParameterSummary
        {
            public ParameterSummary(double minValue, double maxValue, double stepValue, string format)
            {
                MinValue = minValue;
                MaxValue = maxValue;
                StepValue = stepValue;
                Format = format;
            }

            public double MinValue { get; set; }
            public double MaxValue { get; set; }
            public double StepValue { get; set; }
            public string Format { get; set; }
        }

        protected Dictionary<string, ParameterSummary> _parameterDescriptors;
        protected Version _hardwareVersion = new Version();

        public BRVFBaseParameters()
        {
            FillParameterDescriptors();
        }

        /// <summary>
        /// Number of amplifiers a model carries; the models override it.
        /// </summary>
        public virtual int MaxAmpNumber => 0;

        /// <summary>
        /// The base supports no feature; the models override it.
        /// </summary>
        public virtual bool IsFeatureSupported(int featureID)
        {
            return false;
        }

        /// <summary>
        /// Runs from the base constructor. A model that calls it again gets a fresh dictionary.
        /// </summary>
        protected virtual void FillParameterDescriptors()
        {
            _parameterDescriptors = new Dictionary<string, ParameterSummary>();
        }

        public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return _parameterDescriptors.TryGetValue(fieldID, out var ps) ? ps.Format : DEF_FORMAT;
        }

        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return _parameterDescriptors.TryGetValue(fieldID, out var ps) ? ps.MaxValue : DEF_MAX;
        }

        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return _parameterDescriptors.TryGetValue(fieldID, out var ps) ? ps.MinValue : DEF_MIN;
        }

        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return _parameterDescriptors.TryGetValue(fieldID, out var ps) ? ps.StepValue : DEF_STEP;
        }

        public double GetParam(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (rangeID)
            {
                case RangeMax:
                    return GetMax(fieldID, linkID, rangeID);
                case RangeMin:
                    return GetMin(fieldID, linkID, rangeID);
                case RangeStep:
                    return GetStep(fieldID, linkID, rangeID);
                default:
                    return 0;
            }
        }

        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        public bool SetValue(int fieldID, int linkID, int rangeID, string paramvalue, params object[] options)
        {
            return true;
        }

        /// <summary>
        /// Only the hardware version is kept; other IDs are ignored.
        /// </summary>
        public bool SetValue(string fieldID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            if (fieldID == HW_VERSION_ID)
                _hardwareVersion = HelperClass.ConvertToversion(paramvalue);
            return true;
        }

        public bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            throw new NotSupportedException();
        }

        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = paramvalue;
            return true;
        }

        #region Converters

        /// <summary>
        /// Rounds to one decimal, halves to even, with a dot as separator. "2.25" gives "2.2";
        /// unparsable text gives "0.0".
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            string valueStr = o.ToString().Trim('\0');
            double realValue = 0.0;
            double.TryParse(valueStr, NumberStyles.Number, CultureInfo.InvariantCulture, out realValue);
            return Math.Round(realValue, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
        }

        /// <summary>
        /// Strips NULs from both ends, then trailing whitespace.
        /// </summary>
        public static string TrimEndConverter(object o, params object[] parameters)
        {
            return o.ToString().Trim('\0').TrimEnd();
        }

        /// <summary>
        /// States 1 to 4 give "Slave n"; every other value gives "Slave ".
        /// </summary>
        public static string InDeviceFunctionConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    return string.Format("Slave {0}", rd);
                default:
                    return "Slave ";
            }
        }

        #endregion
    }
}
