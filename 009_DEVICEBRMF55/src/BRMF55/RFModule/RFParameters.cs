using System;
using System.Collections.Concurrent;
using System.Globalization;
using EllaNix;

namespace DEVICE_BRMF55.BRMF55.RFModule
{
    /// <summary>
    /// Range, step and format provider for the RF module's gain and AGC level fields. The limits
    /// hold state, and a gain SetValue call changes them.
    /// </summary>
    public class RFParameters:IParam
    {
        public const string TRAPMASK_ID = "TRAPMASK";
        public const string MODULE_CONNECTED = "MCONN";

        public const string GAIN_UP_ID = "GAINUP";

        private ConcurrentDictionary<string, double> GAIN_UP_MINS;
        private ConcurrentDictionary<string, double> GAIN_UP_MAXS;

        private ConcurrentDictionary<string, double> GAIN_DOWN_MINS;
        private ConcurrentDictionary<string, double> GAIN_DOWN_MAXS;

        private string GAIN_UP_FORMAT = "0";
        private double GAIN_UP_MIN = -33;
        private double GAIN_UP_MAX = -3;
        private double GAIN_UP_STEP = 1;

        public const string GAIN_DOWN_ID = "GAINDOWN";
        private string GAIN_DOWN_FORMAT = "0";
        private double GAIN_DOWN_MIN = -33;
        private double GAIN_DOWN_MAX = -3;
        private double GAIN_DOWN_STEP = 1;

        public const string AGCEN_ID = "ALC";

        public const string AGCLEVEL_ID = "AGCLEVEL";
        private string AGCLEVEL_FORMAT = "0.0";
        private double AGCLEVEL_MIN = -40.0d;
        private double AGCLEVEL_MAX = 5.0d;
        private double AGCLEVEL_STEP = 1.0d;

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
       

        public RFParameters()
        {
            // Per-channel keys are the ID followed by the channel number, for example "GAINUP" + 1
            // gives "GAINUP1". Channels 1 to 4 span -36 to -6, channel 5 spans -33 to -3, and
            // channels 6 to 8 span -43 to -13. The version 3 branch of HandleGainByversion sets
            // the same values.
            GAIN_UP_MINS = new ConcurrentDictionary<string, double>();
            GAIN_UP_MINS.TryAdd(GAIN_UP_ID + 1, -36);
            GAIN_UP_MINS.TryAdd(GAIN_UP_ID + 2, -36);
            GAIN_UP_MINS.TryAdd(GAIN_UP_ID + 3, -36);
            GAIN_UP_MINS.TryAdd(GAIN_UP_ID + 4, -36);

            GAIN_UP_MINS.TryAdd(GAIN_UP_ID + 5, -33);
            GAIN_UP_MINS.TryAdd(GAIN_UP_ID + 6, -43);
            GAIN_UP_MINS.TryAdd(GAIN_UP_ID + 7, -43);
            GAIN_UP_MINS.TryAdd(GAIN_UP_ID + 8, -43);

            GAIN_UP_MAXS = new ConcurrentDictionary<string, double>();
            GAIN_UP_MAXS.TryAdd(GAIN_UP_ID + 1, -6);
            GAIN_UP_MAXS.TryAdd(GAIN_UP_ID + 2, -6);
            GAIN_UP_MAXS.TryAdd(GAIN_UP_ID + 3, -6);
            GAIN_UP_MAXS.TryAdd(GAIN_UP_ID + 4, -6);

            GAIN_UP_MAXS.TryAdd(GAIN_UP_ID + 5, -3);
            GAIN_UP_MAXS.TryAdd(GAIN_UP_ID + 6, -13);
            GAIN_UP_MAXS.TryAdd(GAIN_UP_ID + 7, -13);
            GAIN_UP_MAXS.TryAdd(GAIN_UP_ID + 8, -13);

            GAIN_DOWN_MINS = new ConcurrentDictionary<string, double>();
            GAIN_DOWN_MINS.TryAdd(GAIN_DOWN_ID + 1, -36);
            GAIN_DOWN_MINS.TryAdd(GAIN_DOWN_ID + 2, -36);
            GAIN_DOWN_MINS.TryAdd(GAIN_DOWN_ID + 3, -36);
            GAIN_DOWN_MINS.TryAdd(GAIN_DOWN_ID + 4, -36);

            GAIN_DOWN_MINS.TryAdd(GAIN_DOWN_ID + 5, -33);
            GAIN_DOWN_MINS.TryAdd(GAIN_DOWN_ID + 6, -43);
            GAIN_DOWN_MINS.TryAdd(GAIN_DOWN_ID + 7, -43);
            GAIN_DOWN_MINS.TryAdd(GAIN_DOWN_ID + 8, -43);

            GAIN_DOWN_MAXS = new ConcurrentDictionary<string, double>();
            GAIN_DOWN_MAXS.TryAdd(GAIN_DOWN_ID + 1, -6);
            GAIN_DOWN_MAXS.TryAdd(GAIN_DOWN_ID + 2, -6);
            GAIN_DOWN_MAXS.TryAdd(GAIN_DOWN_ID + 3, -6);
            GAIN_DOWN_MAXS.TryAdd(GAIN_DOWN_ID + 4, -6);

            GAIN_DOWN_MAXS.TryAdd(GAIN_DOWN_ID + 5, -3);
            GAIN_DOWN_MAXS.TryAdd(GAIN_DOWN_ID + 6, -13);
            GAIN_DOWN_MAXS.TryAdd(GAIN_DOWN_ID + 7, -13);
            GAIN_DOWN_MAXS.TryAdd(GAIN_DOWN_ID + 8, -13);
           
        }
        public bool IsFeatureSupported(int featureID)
        {
            return false;
        }


        public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // "GAINUP" and "GAINDOWN" do not contain each other, so these two mappings never
            // conflict and their order does not matter.
            fieldID = fieldID.Contains(GAIN_UP_ID) ? GAIN_UP_ID : fieldID;
            fieldID = fieldID.Contains(GAIN_DOWN_ID) ? GAIN_DOWN_ID : fieldID;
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

        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Exact per-channel keys ("GAINDOWN1" to "GAINDOWN8", "GAINUP1" to "GAINUP8") are
            // checked before any normalisation. Any other field containing a gain ID falls back to
            // the overall limit. fieldID must not be null, because both ContainsKey and Contains
            // throw on null.
            if (GAIN_DOWN_MAXS.ContainsKey(fieldID))
            {
                return GAIN_DOWN_MAXS[fieldID];
            }
            if (GAIN_UP_MAXS.ContainsKey(fieldID))
            {
                return GAIN_UP_MAXS[fieldID];
            }
            if (fieldID.Contains(GAIN_DOWN_ID))
            {
                fieldID = GAIN_DOWN_ID;
            }
            if (fieldID.Contains(GAIN_UP_ID))
            {
                fieldID = GAIN_UP_ID;
            }

            switch (fieldID)
            {
               

                case GAIN_DOWN_ID:
                    return GAIN_DOWN_MAX;
                

                case GAIN_UP_ID:
                    return GAIN_UP_MAX;
               
                case AGCLEVEL_ID:
                    return AGCLEVEL_MAX;

              

                default:
                    // An unknown field gets 0 as both minimum and maximum, and also 0 from
                    // GetStep.
                    return 0;
            }
        }

        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Same lookup order as GetMax: the per-channel table first, then the overall minimum
            // for any other field containing a gain ID.
            if (GAIN_DOWN_MINS.ContainsKey(fieldID))
            {
                return GAIN_DOWN_MINS[fieldID];
            }

            if (GAIN_UP_MINS.ContainsKey(fieldID))
            {
                return GAIN_UP_MINS[fieldID];
            }
            if (fieldID.Contains(GAIN_DOWN_ID))
            {
                fieldID = GAIN_DOWN_ID;
            }
            if (fieldID.Contains(GAIN_UP_ID))
            {
                fieldID = GAIN_UP_ID;
            }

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
        /// rangeID must be exactly "MIN", "MAX" or "STEP" (case-sensitive). Anything else returns
        /// 0, and options are not passed on.
        /// </summary>
        public double GetParam(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (rangeID)
            {
                case "MIN":
                    return GetMin(fieldID, linkID, rangeID);

                case "MAX":
                    return GetMax(fieldID, linkID, rangeID);

                case "STEP":
                    return GetStep(fieldID, linkID, rangeID);

                default:
                    return 0;
            }
        }

        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Any channel-suffixed gain ID shares the overall step of 1.
            fieldID = fieldID.Contains(GAIN_UP_ID) ? GAIN_UP_ID : fieldID;
            fieldID = fieldID.Contains(GAIN_DOWN_ID) ? GAIN_DOWN_ID : fieldID;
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
            return true;
        }

        /// <summary>
        /// fieldID is compared as is, with no Contains normalisation. Only the bare "GAINUP" or
        /// "GAINDOWN" re-reads the limits; a channel-suffixed ID falls to default and changes
        /// nothing. Every path returns true.
        /// </summary>
        public bool SetValue(string fieldID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            switch (fieldID)
            {

          

                case GAIN_DOWN_ID:
                    // For gain fields, paramvalue is read as the hardware version string, not as a
                    // gain value.
                    HandleGainByversion(paramvalue);
                    return true;
              

                case GAIN_UP_ID:
                    HandleGainByversion(paramvalue);
                    return true;
                  

                case AGCLEVEL_ID:
                    return true;

              

                default:
                    return true;
            }
        }

        public bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = String.Empty;

            return true;
        }

        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = String.Empty;

            return true;
        }
        /// <summary>
        /// Parses with the invariant culture. Text that does not parse, including an empty string,
        /// becomes "0.0". For example, "1,234.56" gives "1234.6", and 2.25 rounds to even as "2.2".
        /// ToString uses the current culture, so the Replace forces '.' as the separator. o must
        /// not be null.
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            // Trailing or leading NUL characters would make the parse fail, so they are trimmed
            // first.
            string s = o.ToString().Trim('\0');
            double d = 0.0;
            double.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
            return Math.Round(d, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
        }

        /// <summary>
        /// Gain limits are chosen from the reported hardware version, taken from the value passed
        /// to SetValue. Thresholds are tested from highest to lowest and the first match wins, so a
        /// new threshold must go above every lower one. For example, "V6.5" passes 6.2 but not 7,
        /// so it gets the 6.2 table.
        /// </summary>
        protected void HandleGainByversion(string hardwareVersion)
        {
            // Keys returns a snapshot, so overwriting values while looping leaves the loop
            // unaffected. Only existing keys are touched, so no channels are added or removed.
            void SetAll(ConcurrentDictionary<string, double> dic, double value)
            {
                foreach (var key in dic.Keys)
                {
                    dic[key] = value;
                }
            }

            if (IsHardwareVersionGraterOrEqual(hardwareVersion, 10))
            {
                GAIN_UP_MAX = -17;
                GAIN_UP_MIN = -47;
                GAIN_DOWN_MAX = -17;
                GAIN_DOWN_MIN = -47;

                SetAll(GAIN_DOWN_MINS, GAIN_DOWN_MIN);
                SetAll(GAIN_UP_MINS, GAIN_UP_MIN);
                SetAll(GAIN_DOWN_MAXS, GAIN_DOWN_MAX);
                SetAll(GAIN_UP_MAXS, GAIN_UP_MAX);
            }
            else if (IsHardwareVersionGraterOrEqual(hardwareVersion, 8))
            {
                GAIN_UP_MAX = -10;
                GAIN_UP_MIN = -40;
                GAIN_DOWN_MAX = -10;
                GAIN_DOWN_MIN = -40;

                SetAll(GAIN_DOWN_MINS, -40);
                SetAll(GAIN_UP_MINS, -40);
                SetAll(GAIN_DOWN_MAXS, -10);
                SetAll(GAIN_UP_MAXS, -10);
            }else if (IsHardwareVersionGraterOrEqual(hardwareVersion, 7))
            {
                // Unlike every other version, this range reaches positive values, from -11 up to
                // 17.
                GAIN_UP_MAX = 17;
                GAIN_UP_MIN = -11;
                GAIN_DOWN_MAX = 17;
                GAIN_DOWN_MIN = -11;

                SetAll(GAIN_DOWN_MINS, -11);
                SetAll(GAIN_UP_MINS, -11);
                SetAll(GAIN_DOWN_MAXS, 17);
                SetAll(GAIN_UP_MAXS, 17);
            }
            else if (IsHardwareVersionGraterOrEqual(hardwareVersion, 6.2))
            {
                GAIN_UP_MINS[GAIN_UP_ID + 1] = -40;
                GAIN_UP_MINS[GAIN_UP_ID + 2] = -40;
                GAIN_UP_MINS[GAIN_UP_ID + 3] = -40;
                GAIN_UP_MINS[GAIN_UP_ID + 4] = -40;

                GAIN_UP_MINS[GAIN_UP_ID + 5] = -40;
                GAIN_UP_MINS[GAIN_UP_ID + 6] = -31;
                GAIN_UP_MINS[GAIN_UP_ID + 7] = -34;
                GAIN_UP_MINS[GAIN_UP_ID + 8] = -34;

                GAIN_UP_MAXS[GAIN_UP_ID + 1] = -10;
                GAIN_UP_MAXS[GAIN_UP_ID + 2] = -10;
                GAIN_UP_MAXS[GAIN_UP_ID + 3] = -10;
                GAIN_UP_MAXS[GAIN_UP_ID + 4] = -10;

                GAIN_UP_MAXS[GAIN_UP_ID + 5] = -10;
                GAIN_UP_MAXS[GAIN_UP_ID + 6] = -1;
                GAIN_UP_MAXS[GAIN_UP_ID + 7] = -4;
                GAIN_UP_MAXS[GAIN_UP_ID + 8] = -4;

                GAIN_DOWN_MINS[GAIN_DOWN_ID + 1] = -40;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 2] = -40;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 3] = -40;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 4] = -40;

                GAIN_DOWN_MINS[GAIN_DOWN_ID + 5] = -40;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 6] = -31;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 7] = -34;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 8] = -34;

                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 1] = -10;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 2] = -10;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 3] = -10;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 4] = -10;

                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 5] = -10;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 6] = -1;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 7] = -4;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 8] = -4;
            }
            else if (IsHardwareVersionGraterOrEqual(hardwareVersion, 6.1))
            {
                GAIN_UP_MAX = -11;
                GAIN_UP_MIN = -41;
                GAIN_DOWN_MAX = -11;
                GAIN_DOWN_MIN = -41;

                SetAll(GAIN_DOWN_MINS, GAIN_DOWN_MIN);
                SetAll(GAIN_UP_MINS, GAIN_UP_MIN);
                SetAll(GAIN_DOWN_MAXS, GAIN_DOWN_MAX);
                SetAll(GAIN_UP_MAXS, GAIN_UP_MAX);
            }
            else if (IsHardwareVersionGraterOrEqual(hardwareVersion, 6))
            {
                GAIN_UP_MAX = -18;
                GAIN_UP_MIN = -48;
                GAIN_DOWN_MAX = -18;
                GAIN_DOWN_MIN = -48;

                SetAll(GAIN_DOWN_MINS, -48);
                SetAll(GAIN_UP_MINS, -48);
                SetAll(GAIN_DOWN_MAXS, -18);
                SetAll(GAIN_UP_MAXS, -18);
            }
            else if (IsHardwareVersionGraterOrEqual(hardwareVersion, 5))
            {
                GAIN_UP_MAX = -16;
                GAIN_UP_MIN = -46;
                GAIN_DOWN_MAX = -16;
                GAIN_DOWN_MIN = -46;

                SetAll(GAIN_DOWN_MINS, -46);
                SetAll(GAIN_UP_MINS, -46);
                SetAll(GAIN_DOWN_MAXS, -16);
                SetAll(GAIN_UP_MAXS, -16);
            }
            else if (IsHardwareVersionGraterOrEqual(hardwareVersion, 4))
            {
                GAIN_UP_MAX = -3;
                GAIN_UP_MIN = -33;
                GAIN_DOWN_MAX = -3;
                GAIN_DOWN_MIN = -33;

                SetAll(GAIN_DOWN_MINS, -33);
                SetAll(GAIN_UP_MINS, -33);
                SetAll(GAIN_DOWN_MAXS, -3);
                SetAll(GAIN_UP_MAXS, -3);
            }
            else if (IsHardwareVersionGraterOrEqual(hardwareVersion, 3))
            {
                GAIN_UP_MINS[GAIN_UP_ID + 1] = -36;
                GAIN_UP_MINS[GAIN_UP_ID + 2] = -36;
                GAIN_UP_MINS[GAIN_UP_ID + 3] = -36;
                GAIN_UP_MINS[GAIN_UP_ID + 4] = -36;

                GAIN_UP_MINS[GAIN_UP_ID + 5] = -33;
                GAIN_UP_MINS[GAIN_UP_ID + 6] = -43;
                GAIN_UP_MINS[GAIN_UP_ID + 7] = -43;
                GAIN_UP_MINS[GAIN_UP_ID + 8] = -43;

                GAIN_UP_MAXS[GAIN_UP_ID + 1] = -6;
                GAIN_UP_MAXS[GAIN_UP_ID + 2] = -6;
                GAIN_UP_MAXS[GAIN_UP_ID + 3] = -6;
                GAIN_UP_MAXS[GAIN_UP_ID + 4] = -6;

                GAIN_UP_MAXS[GAIN_UP_ID + 5] = -3;
                GAIN_UP_MAXS[GAIN_UP_ID + 6] = -13;
                GAIN_UP_MAXS[GAIN_UP_ID + 7] = -13;
                GAIN_UP_MAXS[GAIN_UP_ID + 8] = -13;

                GAIN_DOWN_MINS[GAIN_DOWN_ID + 1] = -36;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 2] = -36;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 3] = -36;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 4] = -36;

                GAIN_DOWN_MINS[GAIN_DOWN_ID + 5] = -33;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 6] = -43;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 7] = -43;
                GAIN_DOWN_MINS[GAIN_DOWN_ID + 8] = -43;

                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 1] = -6;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 2] = -6;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 3] = -6;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 4] = -6;

                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 5] = -3;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 6] = -13;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 7] = -13;
                GAIN_DOWN_MAXS[GAIN_DOWN_ID + 8] = -13;
            }
            else
            {
                GAIN_UP_MAX = -15;
                GAIN_UP_MIN = -45;
                GAIN_DOWN_MAX = -15;
                GAIN_DOWN_MIN = -45;

                SetAll(GAIN_DOWN_MINS, -45);
                SetAll(GAIN_UP_MINS, -45);
                SetAll(GAIN_DOWN_MAXS, -15);
                SetAll(GAIN_UP_MAXS, -15);
            }
        }

        private bool IsHardwareVersionGraterOrEqual(string hwversion, double minVersion)
        {
           
            // Removes "V" or "v", then maps both ',' and '.' to the current culture's decimal
            // separator before parsing with that culture. This lets "V6,2" and "6.2" both read as
            // 6.2. Note that "6.10" reads as 6.1, and text with two separators such as "6.2.1"
            // fails to parse and leaves 0.
            double GetVersion(string version)
            {
                double versionNumber = 0;
                if (!string.IsNullOrEmpty(version))
                {
                    double.TryParse(version.ToUpper().Replace("V", "").Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator).Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out versionNumber);
                }

                return versionNumber;
            }
            return GetVersion(hwversion) >= minVersion;
        }
    }
}
