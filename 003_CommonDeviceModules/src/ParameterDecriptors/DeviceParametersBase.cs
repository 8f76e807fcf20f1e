/*
 * Stores the minimum, maximum, step and display format of device parameters, keyed by parameter ID
 * strings, and answers range and validation queries through the IParam members. The constructor
 * copies the protected default fields into a dictionary of mutable ParameterSummary entries. After
 * that, edit-mode writes through SetValue, a country frequency code, and derived classes using the
 * protected setters change those entries in place, while later changes to the fields no longer
 * reach the dictionary. GetMin, GetMax, GetStep and GetFormat read the dictionary and fall back to
 * the DEF_ fields for unknown IDs. ValidateValue parses a fixed set of parameters and hands them
 * to ValidateDecimal, which clamps them to the current limits and snaps them down onto the step
 * grid. Version-dependent behaviour is left to overridable hooks that SetValue calls after it
 * stores a parsed hardware or firmware version.
 */
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CommonDeviceModules.ParameterDecriptors
{
    /// <summary>
    /// Each instance owns its own descriptor dictionary, so limits edited on one instance don't
    /// affect another. Only the static brushes and the constants are shared.
    /// </summary>
    public class DeviceParametersBase : EllaNix.IParam
    {
        /// <summary>
        /// Filled by the constructor. Entries are reference objects, so a TryGetValue followed by a
        /// setter call changes the stored entry without reinserting it. Looking up a null ID throws
        /// ArgumentNullException, as Dictionary does.
        /// </summary>
        protected Dictionary<string, ParameterSummary> _parameterDescriptors;

        /// <summary>
        /// These are public, static and not readonly, so reassigning one changes it for every user
        /// of the class. Some names differ from the brush they hold: YELLOW is Khaki, GRAY is
        /// LightGray, DARKGRAY is Silver, INACTIVE is WhiteSmoke and BROWN is SandyBrown.
        /// </summary>
        public static SolidColorBrush RED = Brushes.Red;
        public static SolidColorBrush GREEN = Brushes.Green;
        public static SolidColorBrush BLACK = Brushes.Black;
        public static SolidColorBrush ORANGE = Brushes.Orange;
        public static SolidColorBrush GRAY = Brushes.LightGray;
        public static SolidColorBrush WHITE = Brushes.White;
        public static SolidColorBrush YELLOW = Brushes.Khaki;
        public static SolidColorBrush DARKGRAY = Brushes.Silver;
        public static SolidColorBrush INACTIVE = Brushes.WhiteSmoke;
        public static SolidColorBrush BROWN = Brushes.SandyBrown;

        #region Constants
        /// <summary>
        /// WPF pack URIs for images inside the CommonDeviceModules assembly; they resolve only when
        /// that assembly is loaded and the images are compiled into it as resources.
        /// </summary>
        public const string OffIMG = "pack://application:,,,/CommonDeviceModules;component/Images/cross.png";
        public const string OnIMG = "pack://application:,,,/CommonDeviceModules;component/Images/tick.png";
        public const string ArrowLeftIMG = "pack://application:,,,/CommonDeviceModules;component/Images/arrow_left.png";
        public const string ArrowRightIMG = "pack://application:,,,/CommonDeviceModules;component/Images/arrow_right.png";
        /// <summary>
        /// User levels are strings and privilege levels are integers; nothing in this class
        /// converts between the two sets.
        /// </summary>
        public const string RO_USER = "0";
        public const string RW_USER = "1";
        public const string SA_USER = "2";
        public const string FA_USER = "3";

        public const int PRIV_NA = 0;
        public const int PRIV_RO = 1;
        public const int PRIV_WO = 2;
        public const int PRIV_RW = 3;
        public const int PRIV_AD = 4;

        public const string PAGE_FAC = "FAC";

        public const string FIRSTTIMESETUP_STR = "This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ";
        public const string CREATESCREENSHOT_STR = "Do you want the control software to make screenshots of ALL device settings?\n   • If yes, this will include changing the operational mode of the software defined radio modules while the screenshots are being created.\n         This might include enabling channels that are currently disabled, or putting the device into band operational mode.\n         At the end of the procedure, the initial settings will be recalled.\n   • If not, then no settings will be changed while the screenshots are being taken. ";

        public const string ENABLED_STR = "ENABLED";
        public const string DISABLED_STR = "DISABLED";

        public const string CONNECTED_STR = "CONNECTED";
        public const string NOTCONNECTED_STR = "NOT CONNECTED";

        public const string ACTIVE_STR = "ACTIVE";
        public const string INACTIVE_STR = "INACTIVE";

        public const string OPEN_STR = "OPEN";
        public const string CLOSED_STR = "CLOSED";

        public const string ON_STR = "ON";
        public const string OFF_STR = "OFF";

        public const string DEFAULT_STRING = "---";

        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;
        #endregion

        #region Parameters Formatting If not provided in config file
        /// <summary>
        /// These fields have no initializer, so they are 0 when the constructor copies them into
        /// the dictionary. A derived constructor body runs after that copy, so assigning them there
        /// leaves the stored limits unchanged; use SetMinValue and the other protected setters
        /// instead.
        /// </summary>
        protected double FAC_SENSORSENS_MIN;
        protected double FAC_ALCVOLT_MIN;
        protected double FAC_MUTEVOLT_MIN;
        /// <summary>
        /// Fallbacks that GetMin, GetMax and GetStep return for IDs missing from the dictionary.
        /// Without an initializer they are 0, giving an unknown ID the range 0..0 and a step of 0.
        /// </summary>
        protected double DEF_MIN;
        protected double DEF_MAX;
        protected double DEF_STEP;
        protected double DUMMYVOLT_MIN;
        protected double LPOW_MIN;
        protected double MUTETIME_MIN;
        protected double FAC_REFLECTEDVOLT_MIN;
        /// <summary>
        /// With these at 0, the FREQUP and FREQDOWN entries start as 0..0 until a FREQCODE write
        /// sets them from the country code.
        /// </summary>
        protected double UPFREQ_MAX;
        protected double UPFREQ_MIN;
        protected double DOWNFREQ_MAX;
        protected double DOWNFREQ_MIN;
        /// <summary>
        /// SetValue writes this for SETBANDWIDTH, as the parsed input multiplied by 1000.
        /// </summary>
        protected double FREQ_BW;
        /// <summary>
        /// GetParam and WriteEditMode match range selectors against these. They hold the same text
        /// as ParameterIDs.MIN_ID, MAX_ID and STEP_ID, so either set of constants matches.
        /// </summary>
        public const string RangeMin = "MIN";
        public const string RangeMax = "MAX";
        public const string RangeStep = "STEP";
        #endregion

        #region Parameters Formatting
        /// <summary>
        /// Field initializers run before the constructor body, so the values given here are the
        /// ones FillParameterDescriptors copies.
        /// </summary>
        protected string ERROR_INT_FORMAT = "0";
        protected double ERROR_INT_MIN = 1;
        protected double ERROR_INT_MAX = 1440;
        protected double ERROR_INT_STEP = 1;
        protected string ERROR_INT_HB_FORMAT = "0";
        protected double ERROR_INT_HB_MIN = 1;
        protected double ERROR_INT_HB_MAX = 10080;
        protected double ERROR_INT_HB_STEP = 1;

        /// <summary>
        /// The minimum comes from FAC_SENSORSENS_MIN above, which is 0 at construction, so the
        /// stored range is 0..2.0.
        /// </summary>
        protected string FAC_SENSORSENS_FORMAT = "0.000";
        protected double FAC_SENSORSENS_MAX = 2.0;
        protected double FAC_SENSORSENS_STEP = 0.001;

        protected string FAC_SENSOROFFSET_FORMAT = "0.000";
        protected double FAC_SENSOROFFSET_MIN = -3;
        protected double FAC_SENSOROFFSET_MAX = 3.0;
        protected double FAC_SENSOROFFSET_STEP = 0.001;

        protected string FAC_ALCVOLT_FORMAT = "0.00";
        protected double FAC_ALCVOLT_MAX = 5.0;
        protected double FAC_ALCVOLT_STEP = 0.01;

        protected string FAC_MUTEVOLT_FORMAT = "0.00";
        protected double FAC_MUTEVOLT_MAX = 5.0;
        protected double FAC_MUTEVOLT_STEP = 0.01;

        /// <summary>
        /// GetFormat returns this for unknown IDs. It is also the format of the PMMTB, PMBTM, PMBGU
        /// and PMBTO entries, which have no format field of their own.
        /// </summary>
        protected string DEF_FORMAT = "0.00";

        protected string DUMMYVOLT_FORMAT = "0.00";
        protected double DUMMYVOLT_MAX = 10.0;
        protected double DUMMYVOLT_STEP = 0.01;

        protected string DUMMYDB_FORMAT = "0";
        protected double DUMMYDB_MIN = -100.0;
        protected double DUMMYDB_MAX = 100.0;
        protected double DUMMYDB_STEP = 1;

        /// <summary>
        /// The format shows one decimal but the step is 1, so validated values always end in .0.
        /// For example, 7.8 gives (7.8 + 10) / 1 = 17.8, truncated to 17, then -10 + 17 = 7,
        /// formatted as "7.0".
        /// </summary>
        protected string ADAPGAINLEVEL_FORMAT = "0.0";
        protected double ADAPGAINLEVEL_MIN = -10.0;
        protected double ADAPGAINLEVEL_MAX = 20.0;
        protected double ADAPGAINLEVEL_STEP = 1;

        protected double PMBATTERYSWITCHOFFTIME_MIN = 1;
        protected double PMBATTERYSWITCHOFFTIME_MAX = 3600;
        protected double PMBATTERYSWITCHOFFTIME_STEP = 1;
        protected string PMBATTERYSWITCHOFFTIME_FORMAT = "0";

        protected double PMBATTERYTURNON_MIN = 18;
        protected double PMBATTERYTURNON_MAX = 30;
        protected double PMBATTERYTURNON_STEP = 0.1;

        protected double PMBATTERYGUARD_MIN = 18;
        protected double PMBATTERYGUARD_MAX = 30;
        protected double PMBATTERYGUARD_STEP = 0.1;

        protected double PMBATTERYTOMAIN_MIN = 18;
        protected double PMBATTERYTOMAIN_MAX = 30;
        protected double PMBATTERYTOMAIN_STEP = 0.1;

        protected double PMMAINTOBATTERY_MIN = 18;
        protected double PMMAINTOBATTERY_MAX = 30;
        protected double PMMAINTOBATTERY_STEP = 0.1;

        /// <summary>
        /// The up and down entries share ALC_STEP. They are stored with the literal format "0"
        /// rather than a format field.
        /// </summary>
        protected double ALC_UP_MIN = -40;
        protected double ALC_UP_MAX = 5;
        protected double ALC_DOWN_MIN = -10;
        protected double ALC_DOWN_MAX = 20;
        protected double ALC_STEP = 1;

        protected double GAIN_MIN = 25;
        protected double GAIN_MAX = 50;
        protected double GAIN_STEP = 1;
        protected string GAIN_FORMAT = "0";

        protected double LPOW_MAX = 20;
        protected double LPOW_STEP = 1;
        protected string LPOW_FORMAT = "0";

        protected double MUTE_MIN = -120;
        protected double MUTE_MAX = -40;
        protected double MUTE_STEP = 1;
        protected string MUTE_FORMAT = "0";

        protected double MUTETIME_MAX = 20;
        protected double MUTETIME_STEP = 1;
        protected string MUTETIME_FORMAT = "0";

        protected string FAC_REFLECTEDVOLT_FORMAT = "0.00";
        protected double FAC_REFLECTEDVOLT_MAX = 10.0;
        protected double FAC_REFLECTEDVOLT_STEP = 0.01;

        /// <summary>
        /// Step of 25 in the same unit as the stored frequency limits, which SetValue sets to
        /// country-code values multiplied by 1000.
        /// </summary>
        protected double UPFREQ_STEP = 25;
        protected string UPFREQ_FORMAT = "0";

        protected double DOWNFREQ_STEP = 25;
        protected string DOWNFREQ_FORMAT = "0";
        #endregion


        protected double _sdrOffsetValue = 0;

        /// <summary>
        /// Fluent builder whose Build checks what ParameterSummary itself does not: min not above
        /// max, a non-empty format and a positive step. Its fields start at 0 and null, so calling
        /// Build without SetFormat throws ArgumentNullException, and calling it without SetStep
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        protected class ParameterSummaryBuilder
        {
            protected double _minValue;
            protected double _maxValue;
            protected double _stepValue;
            protected string _format;

            public ParameterSummary Build()
            {
                // Equal min and max pass; only a min strictly above max is rejected.
                if (_minValue > _maxValue)
                {
                    throw new ArgumentOutOfRangeException("Min Value is greater than Max Value");
                }

                if (string.IsNullOrEmpty(_format))
                {
                    throw new ArgumentNullException("Format Value");
                }

                // Rejects zero and negative steps. ValidateDecimal divides by an entry's step, and
                // a decimal division by 0 throws DivideByZeroException.
                if (_stepValue <= 0)
                {
                    throw new ArgumentOutOfRangeException("Step Value");
                }

                // Built through the parameterless constructor and property setters; the result is
                // a new object, not shared with the builder.
                return new ParameterSummary { MinValue = _minValue, MaxValue = _maxValue, StepValue = _stepValue, Format = _format };
            }

            public ParameterSummaryBuilder SetMinValue(double minValue)
            {
                _minValue = minValue;
                return this;
            }

            public ParameterSummaryBuilder SetMaxValue(double maxValue)
            {
                _maxValue = maxValue;
                return this;
            }

            public ParameterSummaryBuilder SetStep(double stepValue)
            {
                _stepValue = stepValue;
                return this;
            }

            public ParameterSummaryBuilder SetFormat(string format)
            {
                _format = format;
                return this;
            }
        }

        /// <summary>
        /// Mutable holder of one parameter's limits and format. Neither the constructors nor the
        /// setters validate, so a min above max or a zero step can be stored through this type. The
        /// setters return this so calls can be chained.
        /// </summary>
        protected class ParameterSummary
        {
            public ParameterSummary(double minValue, double maxValue, double stepValue, string format)
            {
                MinValue = minValue;
                MaxValue = maxValue;
                StepValue = stepValue;
                Format = format;
            }

            public ParameterSummary() { }

            public double MinValue { get; set; }

            public double MaxValue { get; set; }

            public double StepValue { get; set; }

            public string Format { get; set; }

            public ParameterSummary SetMinValue(double minValue)
            {
                MinValue = minValue;
                return this;
            }

            public ParameterSummary SetMaxValue(double maxValue)
            {
                MaxValue = maxValue;
                return this;
            }

            public ParameterSummary SetStepValue(double stepValue)
            {
                StepValue = stepValue;
                return this;
            }

            public ParameterSummary SetFormat(string format)
            {
                Format = format;
                return this;
            }
        }

        /// <summary>
        /// String keys shared by the dictionary, SetValue and ValidateValue. A constant's name and
        /// its value often differ (DEFDHCP_ID is "DHCPEN", OPMODE_ID is "DKFOPMODE"), so callers
        /// passing raw strings must use the value.
        /// </summary>
        public class ParameterIDs
        {
            public const string MIN_ID = "MIN";
            public const string MAX_ID = "MAX";
            public const string STEP_ID = "STEP";
            /// <summary>
            /// When SetValue receives this as linkID, it edits a limit of paramID instead of
            /// handling the value.
            /// </summary>
            public const string EDIT_PARAMETER_ID = "EDITPARAMETER";
            public const string HW_VERSION_ID = "HW_VERSION";
            public const string FW_VERSION_ID = "FW_VERSION";
            public const string TRAPMASK_ID = "TRAPMASK";
            public const string DRYMASK_ID = "DRYMASK";
            public const string ADAPGAINEN_ID = "ADAPGAINEN";
            public const string ADAPGAINLEVEL_ID = "ADAPGAINLEVEL";
            public const string DEFIP_ID = "DEFIP";
            public const string DEFIPMASK_ID = "DEFIPMASK";
            public const string DEFDHCP_ID = "DHCPEN";
            public const string DEFGATEWAY_ID = "DEFGATE";
            public const string DISCOVERY_EN = "DISCOVERYEN";
            public const string MINSNMPVER_ID = "MINSNMP";
            public const string GLOBALTRAPEN_ID = "GLOBALTRAPEN";
            public const string HBTRAPEN_ID = "HBEN";
            public const string TRAPFAILINT_ID = "TFI";
            public const string TRAPHBINT_ID = "THBI";
            public const string ERROR_INT_ID = "ERRINT";
            public const string ERROR_INT_HB_ID = "ERRINTHB";
            public const string TRAPEN_ID = "TEN";
            public const string TRAPCOMMUNITY_ID = "TCO";
            public const string TRAPTARGET_ID = "TTA";
            public const string REMARK_ID = "REMARK";
            public const string UPLINK_ID = "UP";
            public const string DOWNLINK_ID = "DOWN";
            public const string ABSOLUTELINK_ID = "ABS";
            public const string MODULE_CONNECTED = "MCONN";
            public const string ALC_UP_ID = "ALCUP";
            public const string ALC_DOWN_ID = "ALCDOWN";
            public const string OVERDPROT_ID = "OVERP";
            public const string LOWPOW_ID = "LPOW";
            public const string LOWPOWLEVEL_ID = "LPOWL";
            public const string MUTE_ID = "MUTE";
            public const string MUTELEVEL_ID = "MUTEL";
            public const string MUTETIME_ID = "MUTES";
            public const string FREQUP_ID = "FREQUP";
            public const string FREQDOWN_ID = "FREQDOWN";
            public const string OPMODE_ID = "DKFOPMODE";
            public const string CHANNELNUM_ID = "DKFCHANNELNUMBER";
            public const string SDRFILTEREN_ID = "SDRFILTEREN";
            public const string SDRINDEPENDENTMODE_ID = "SDRINDEPMODE";
            public const string SDRCHANNELMUTEEN_ID = "SDRCHANNELMUTEEN";
            public const string SDRFREQOFFSET_ID = "SDRFREQOFFSET";
            public const string SDRUPLIMITEDCHANNELS_ID = "SDRUPLIMITEDCHANNELS";
            public const string SDRDOWNLIMITEDCHANNELS_ID = "SDRDOWNLIMITEDCHANNELS";
            public const string SDRUPLIMITEDBANDS_ID = "SDRUPLIMITEDBANDS";
            public const string SDRDOWNLIMITEDBANDS_ID = "SDRDOWNLIMITEDBANDS";
            public const string PMMAINTOBATTERY_ID = "PMMTB";
            public const string PMBATTERYTOMAIN_ID = "PMBTM";
            public const string PMBATTERYGUARD_ID = "PMBGU";
            public const string PMBATTERYTURNON_ID = "PMBTO";
            public const string PMBATTERYSWITCHOFFTIME_ID = "PMBSOT";

            /// <summary>
            /// FREQCODE and SETBANDWIDTH have no dictionary entries; SetValue handles them by
            /// changing other state.
            /// </summary>
            public const string FREQCODE_ID = "FREQCODE";
            public const string BANDWIDTH_ID = "SETBANDWIDTH";
            public const string DUMMYVOLT_ID = "DUMMYVOLT";
            public const string DUMMYDB_ID = "DUMMYDB";
            public const string SENSORSENS_ID = "SENSORSENS";
            public const string SENSOROFFSET_ID = "SENSOROFFSET";
            public const string FAC_ALCVOLT_ID = "FACALC";
            public const string FAC_MUTEVOLT_ID = "FACMUTE";
            public const string FAC_REFLECTEDVOLT = "FACREFLECTED";
        }


        /// <summary>
        /// new Version() is 0.0, which stays the value until SetValue receives HW_VERSION or
        /// FW_VERSION.
        /// </summary>
        protected Version _hardwareVersion = new Version();
        protected Version _firmwareVersion = new Version();

        #region Constructor
        /// <summary>
        /// Runs before any derived constructor body, so the dictionary is filled from the base
        /// field values alone. A derived class that needs other limits must change the entries
        /// through the protected setters afterwards.
        /// </summary>
        public DeviceParametersBase()
        {
            FillParameterDescriptors();
        }

        private void FillParameterDescriptors()
        {
            // Each Add throws ArgumentException on a repeated key, so every ID added here must be
            // distinct.
            _parameterDescriptors = new Dictionary<string, ParameterSummary>();
            // Each entry copies the current double values, so later assignments to these fields
            // don't change the entry.
            _parameterDescriptors.Add(ParameterIDs.FAC_ALCVOLT_ID, new ParameterSummary(FAC_ALCVOLT_MIN, FAC_ALCVOLT_MAX, FAC_ALCVOLT_STEP, FAC_ALCVOLT_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.FAC_MUTEVOLT_ID, new ParameterSummary(FAC_MUTEVOLT_MIN, FAC_MUTEVOLT_MAX, FAC_MUTEVOLT_STEP, FAC_MUTEVOLT_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.DUMMYVOLT_ID, new ParameterSummary(DUMMYVOLT_MIN, DUMMYVOLT_MAX, DUMMYVOLT_STEP, DUMMYVOLT_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.DUMMYDB_ID, new ParameterSummary(DUMMYDB_MIN, DUMMYDB_MAX, DUMMYDB_STEP, DUMMYDB_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.ADAPGAINLEVEL_ID, new ParameterSummary(ADAPGAINLEVEL_MIN, ADAPGAINLEVEL_MAX, ADAPGAINLEVEL_STEP, ADAPGAINLEVEL_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.PMBATTERYSWITCHOFFTIME_ID, new ParameterSummary(PMBATTERYSWITCHOFFTIME_MIN, PMBATTERYSWITCHOFFTIME_MAX, PMBATTERYSWITCHOFFTIME_STEP, PMBATTERYSWITCHOFFTIME_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.PMBATTERYTURNON_ID, new ParameterSummary(PMBATTERYTURNON_MIN, PMBATTERYTURNON_MAX, PMBATTERYTURNON_STEP, DEF_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.PMBATTERYGUARD_ID, new ParameterSummary(PMBATTERYGUARD_MIN, PMBATTERYGUARD_MAX, PMBATTERYGUARD_STEP, DEF_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.PMBATTERYTOMAIN_ID, new ParameterSummary(PMBATTERYTOMAIN_MIN, PMBATTERYTOMAIN_MAX, PMBATTERYTOMAIN_STEP, DEF_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.PMMAINTOBATTERY_ID, new ParameterSummary(PMMAINTOBATTERY_MIN, PMMAINTOBATTERY_MAX, PMMAINTOBATTERY_STEP, DEF_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.ALC_UP_ID, new ParameterSummary(ALC_UP_MIN, ALC_UP_MAX, ALC_STEP, "0"));
            _parameterDescriptors.Add(ParameterIDs.ALC_DOWN_ID, new ParameterSummary(ALC_DOWN_MIN, ALC_DOWN_MAX, ALC_STEP, "0"));
            _parameterDescriptors.Add(ParameterIDs.LOWPOWLEVEL_ID, new ParameterSummary(LPOW_MIN, LPOW_MAX, LPOW_STEP, LPOW_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.MUTELEVEL_ID, new ParameterSummary(MUTE_MIN, MUTE_MAX, MUTE_STEP, MUTE_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.MUTETIME_ID, new ParameterSummary(MUTETIME_MIN, MUTETIME_MAX, MUTETIME_STEP, MUTETIME_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.FAC_REFLECTEDVOLT, new ParameterSummary(FAC_REFLECTEDVOLT_MIN, FAC_REFLECTEDVOLT_MAX, FAC_REFLECTEDVOLT_STEP, FAC_REFLECTEDVOLT_FORMAT));
            // The two trap interval entries use literal limits rather than fields, so they can
            // change only through the dictionary setters or an edit-mode SetValue.
            _parameterDescriptors.Add(ParameterIDs.TRAPHBINT_ID, new ParameterSummary(0, 1209600, 1, "0"));
            _parameterDescriptors.Add(ParameterIDs.TRAPFAILINT_ID, new ParameterSummary(0, 1209600, 1, "0"));
            // UPFREQ_ and DOWNFREQ_ min and max are 0 at this point, so both frequency entries
            // start as 0..0 with step 25.
            _parameterDescriptors.Add(ParameterIDs.FREQUP_ID, new ParameterSummary(UPFREQ_MIN, UPFREQ_MAX, UPFREQ_STEP, UPFREQ_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.FREQDOWN_ID, new ParameterSummary(DOWNFREQ_MIN, DOWNFREQ_MAX, DOWNFREQ_STEP, DOWNFREQ_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.SENSOROFFSET_ID, new ParameterSummary(FAC_SENSOROFFSET_MIN, FAC_SENSOROFFSET_MAX, FAC_SENSOROFFSET_STEP, FAC_SENSOROFFSET_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.SENSORSENS_ID, new ParameterSummary(FAC_SENSORSENS_MIN, FAC_SENSORSENS_MAX, FAC_SENSORSENS_STEP, FAC_SENSORSENS_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.ERROR_INT_ID, new ParameterSummary(ERROR_INT_MIN, ERROR_INT_MAX, ERROR_INT_STEP, ERROR_INT_FORMAT));
            _parameterDescriptors.Add(ParameterIDs.ERROR_INT_HB_ID, new ParameterSummary(ERROR_INT_HB_MIN, ERROR_INT_HB_MAX, ERROR_INT_HB_STEP, ERROR_INT_HB_FORMAT));
            var summaryBuilder = new ParameterSummaryBuilder();
        }
        #endregion


        /// <summary>
        /// The base returns false for any input; derived classes can override it.
        /// </summary>
        protected virtual bool IsHardwareVersionGreaterThan(string hwVersion, string limit)
        {
            List<int> splittedLimit = new List<int>();
            return false;
        }


        /// <summary>
        /// Clamps the value to [min, max], snaps it down onto the grid min + k*step, and formats it
        /// with the entry's format and the invariant culture. With PMBTO (18..30, step 0.1,
        /// "0.00"), 25.37 stays in range, (25.37 - 18) / 0.1 = 73.7 truncates to 73, and 18 + 7.3 =
        /// 25.3 gives "25.30". Input 40 clamps to 30 and gives "30.00". Input 5 clamps to 18. The
        /// options argument is ignored.
        /// </summary>
        protected virtual string ValidateDecimal(string paramID, decimal actvalue, params object[] options)
        {
            decimal validdec = 0;
            // Limits are read from the live dictionary on each use, so edits made through SetValue
            // or a country code apply here. The comparison converts the decimal to double.
            validdec = (double)actvalue < GetMin(paramID, string.Empty, string.Empty) ? (decimal)GetMin(paramID, string.Empty, string.Empty) : actvalue;
            validdec = (double)validdec > GetMax(paramID, string.Empty, string.Empty) ? (decimal)GetMax(paramID, string.Empty, string.Empty) : validdec;
            // After clamping, the offset from min is never negative, so the int cast truncates
            // like a floor. A value clamped to max stays at max only when max - min is a multiple
            // of the step; otherwise it drops to the grid point below. An ID missing from the
            // dictionary gets DEF_STEP, which is 0 unless assigned, and the decimal division then
            // throws DivideByZeroException.
            validdec = (decimal)GetMin(paramID, string.Empty, string.Empty) + (int)((validdec - (decimal)GetMin(paramID, string.Empty, string.Empty)) / (decimal)GetStep(paramID, string.Empty, string.Empty)) * (decimal)GetStep(paramID, string.Empty, string.Empty);
            return validdec.ToString(GetFormat(paramID, string.Empty, string.Empty), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Changes the stored entry in place. It returns true even when paramID has no entry; in
        /// that case nothing changes and no entry is added.
        /// </summary>
        protected bool SetMinValue(string paramID, double minValue)
        {
            if (_parameterDescriptors.TryGetValue(paramID, out ParameterSummary parameter))
            {
                parameter.SetMinValue(minValue);
            }

            return true;
        }

        /// <summary>
        /// Same pattern as SetMinValue: the entry changes in place, and the result is true even for
        /// an unknown ID.
        /// </summary>
        protected bool SetMaxValue(string paramID, double maxValue)
        {
            if (_parameterDescriptors.TryGetValue(paramID, out ParameterSummary parameter))
            {
                parameter.SetMaxValue(maxValue);
            }

            return true;
        }

        /// <summary>
        /// The step is not checked. A step of 0 stored here makes ValidateDecimal throw
        /// DivideByZeroException for this ID.
        /// </summary>
        protected bool SetStepValue(string paramID, double stepValue)
        {
            if (_parameterDescriptors.TryGetValue(paramID, out ParameterSummary parameter))
            {
                parameter.SetStepValue(stepValue);
            }

            return true;
        }

        /// <summary>
        /// Accepts any string, including null or empty. GetFormat then returns it and
        /// ValidateDecimal formats with it.
        /// </summary>
        protected bool SetFormatValue(string paramID, string format)
        {
            if (_parameterDescriptors.TryGetValue(paramID, out ParameterSummary parameter))
            {
                parameter.SetFormat(format);
            }

            return true;
        }

        /// <summary>
        /// The base returns false for every feature ID.
        /// </summary>
        public virtual bool IsFeatureSupported(int featureID)
        {
            return false;
        }


        #region IParam Contracts

        /// <summary>
        /// Virtual, unlike GetMin, GetMax and GetStep. The base lookups use only fieldID; linkID,
        /// rangeID and options are ignored.
        /// </summary>
        public virtual string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
            {
                return _parameterDescriptors[fieldID].Format;
            }

            return DEF_FORMAT;
        }

        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
            {
                return _parameterDescriptors[fieldID].MaxValue;
            }

            return DEF_MAX;
        }

        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
            {
                return _parameterDescriptors[fieldID].MinValue;
            }

            return DEF_MIN;
        }

        /// <summary>
        /// Dispatches on rangeID: "MAX", "MIN" or "STEP" selects the matching lookup. Any other
        /// value, including null, returns 0 without looking at fieldID.
        /// </summary>
        public double GetParam(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (rangeID)
            {
                case RangeMax:
                    return GetMax(fieldID, linkID, rangeID, options);

                case RangeMin:
                    return GetMin(fieldID, linkID, rangeID, options);

                case RangeStep:
                    return GetStep(fieldID, linkID, rangeID, options);

                default:
                    return 0d;
            }
        }

        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
            {
                return _parameterDescriptors[fieldID].StepValue;
            }

            return DEF_STEP;
        }

        /// <summary>
        /// Both IsValidSpin overloads throw in the base, so callers need a derived override.
        /// </summary>
        public virtual bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        public virtual bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Parses with NumberStyles.Number and the invariant culture, so "1,200.5" reads as 1200.5
        /// because the comma counts as a thousands separator. Unparsable text throws
        /// FormatException and null throws ArgumentNullException. A rangeID other than MIN, MAX or
        /// STEP changes nothing.
        /// </summary>
        void WriteEditMode(string paramID, string rangeID, string paramvalue)
        {
            if (rangeID == RangeMin)
            {
                SetMinValue(paramID, double.Parse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture));
            }
            else if (rangeID == RangeMax)
            {
                SetMaxValue(paramID, double.Parse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture));
            }
            else if (rangeID == RangeStep)
            {
                SetStepValue(paramID, double.Parse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Has two modes. With linkID EDITPARAMETER it edits a limit of paramID, returning false
        /// only when WriteEditMode throws, such as on unparsable text. Otherwise it acts on four
        /// special IDs and returns true both for those and for every other ID, which it ignores.
        /// </summary>
        public virtual bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            if (linkID == ParameterIDs.EDIT_PARAMETER_ID)
            {
                try
                {
                    WriteEditMode(paramID, rangeID, paramvalue);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            switch (paramID)
            {
                case ParameterIDs.FREQCODE_ID:
                    {
                        // The country-code values are multiplied by 1000. With FREQUP1MIN 450 and
                        // BANDWIDTH 10, the uplink entry becomes 450000..460000. A key missing
                        // from the returned dictionary throws KeyNotFoundException, which this
                        // method does not catch.
                        Dictionary<string, double> frequencyRanges = CommonHelpers.HelperClass.ProcessCountryCode(paramvalue);

                        if (_parameterDescriptors.TryGetValue(ParameterIDs.FREQUP_ID, out ParameterSummary minMaxStepFormatUpFreq))
                        {
                            // Max is set before min here, and min before max below. The setters
                            // don't compare min with max, so either order gives the same result.
                            minMaxStepFormatUpFreq.SetMaxValue(frequencyRanges["FREQUP1MIN"] * 1000 + frequencyRanges["BANDWIDTH"] * 1000);
                            minMaxStepFormatUpFreq.SetMinValue(frequencyRanges["FREQUP1MIN"] * 1000);
                        }

                        if (_parameterDescriptors.TryGetValue(ParameterIDs.FREQDOWN_ID, out ParameterSummary minMaxStepFormatDownFreq))
                        {
                            minMaxStepFormatDownFreq.SetMinValue(frequencyRanges["FREQDOWN1MIN"] * 1000);
                            minMaxStepFormatDownFreq.SetMaxValue(frequencyRanges["FREQDOWN1MIN"] * 1000 + frequencyRanges["BANDWIDTH"] * 1000);
                        }
                        break;
                    }

                case ParameterIDs.BANDWIDTH_ID:
                    {
                        double newbw = 0;
                        // If parsing fails, newbw stays 0, so bad text stores a bandwidth of 0
                        // instead of failing; "12.5" stores 12500.
                        double.TryParse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out newbw);
                        FREQ_BW = (double)newbw * 1000;
                        break;
                    }

                case ParameterIDs.HW_VERSION_ID:
                    // The version is stored before the hook runs, so an override can read either
                    // its argument or the field. The hook's bool result is ignored.
                    _hardwareVersion = CommonHelpers.HelperClass.ConvertToversion(paramvalue);
                    SetHardwareVersionControlledlValues(_hardwareVersion);
                    break;

                case ParameterIDs.FW_VERSION_ID:
                    _firmwareVersion = CommonHelpers.HelperClass.ConvertToversion(paramvalue);
                    SetFirmwareVersionControlledValues(_firmwareVersion);
                    break;
            }

            return true;
        }

        /// <summary>
        /// The integer-ID overload ignores its input and returns true.
        /// </summary>
        public virtual bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params object[] options)
        {
            return true;
        }

        /// <summary>
        /// Only the listed IDs are clamped and snapped. Every other ID is returned unchanged with
        /// true.
        /// </summary>
        public virtual bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            decimal dec = 0;
            validvalue = string.Empty;
            switch (fieldID)
            {
                case ParameterIDs.PMMAINTOBATTERY_ID:
                case ParameterIDs.PMBATTERYTOMAIN_ID:
                case ParameterIDs.PMBATTERYGUARD_ID:
                case ParameterIDs.PMBATTERYTURNON_ID:
                case ParameterIDs.PMBATTERYSWITCHOFFTIME_ID:
                case ParameterIDs.ADAPGAINLEVEL_ID:
                case ParameterIDs.TRAPFAILINT_ID:
                case ParameterIDs.TRAPHBINT_ID:

                    // A leading sign and a decimal point are accepted, so a negative adaptive gain
                    // level parses. Spaces and thousands separators return false with validvalue
                    // left empty.
                    if (decimal.TryParse(paramvalue, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dec))
                    {
                        // Out-of-range input still returns true with a corrected validvalue. For
                        // TFI (0..1209600, step 1), the input 2000000 clamps to max and comes back
                        // as "1209600".
                        validvalue = ValidateDecimal(fieldID, dec);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                // FREQUP passes through unchanged, like the default case; it is not checked
                // against the country-code limits here.
                case ParameterIDs.FREQUP_ID:
                    validvalue = paramvalue;
                    return true;
                default:
                    validvalue = paramvalue;
                    return true;
            }
        }

        /// <summary>
        /// Throws in the base; only the string-ID overload is implemented.
        /// </summary>
        public virtual bool ValidateValue(int paramID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            throw new NotSupportedException();
        }
        #endregion


        /// <summary>
        /// SetValue calls this after storing a hardware version. The base does nothing and returns
        /// false.
        /// </summary>
        protected virtual bool SetHardwareVersionControlledlValues(Version hwVersion)
        {
            return false;
        }


        /// <summary>
        /// SetValue calls this after storing a firmware version. The base does nothing and returns
        /// false.
        /// </summary>
        protected virtual bool SetFirmwareVersionControlledValues(Version fwVersion)
        {
            return false;
        }
    }
}
