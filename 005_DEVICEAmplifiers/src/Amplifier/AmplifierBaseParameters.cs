/*
 * Holds an amplifier's parameter table and display helpers: a min/max/step/format descriptor for
 * each field ID, feature and privilege constants, alarm levels, and static converters that turn
 * raw device values into display text or alarm levels. The constructor builds the descriptor
 * dictionary through FillParameterDescriptors, mostly via a fluent builder that checks each range.
 * The IParam getters look field IDs up there and fall back to zero ranges and a "0.00" format.
 * SetValue lets values read from the device change that state later: a frequency code rewrites the
 * up and down frequency ranges in place, and a second-dry-contact flag changes what
 * IsFeatureSupported reports.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Globalization;
using System.Windows.Media;
using System.Windows;
using CommonHelpers;
using EllaNix;
namespace DEVICE_Amplifiers.Amplifier
{
    /// <summary>
    /// Implements IParam over a per-instance dictionary of ParameterSummary objects keyed by field
    /// ID strings, and adds static value converters and constants shared by the UI.
    /// </summary>
    public class AmplifierBaseParameters : IParam
    {
        /// <summary>
        /// Public static fields, so every instance and every caller share the same brush objects;
        /// reassigning one changes it for all users at once.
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

        /// <summary>
        /// Static and shared across all instances; the constructor creates it only while it is
        /// still null, so later instances keep whatever earlier code stored in it.
        /// </summary>
        public static Dictionary<string, bool> ConfigParametersDic;

        //Base device features
        public const int FEAT_DRYCONTACT = 0;
        public const int FEAT_FANINSTALLED = 2;
        public const int FEAT_EXTALARM = 3;
        public const int FEAT_GSMMODEM = 4;
        public const int FEAT_DIGITKF = 5;
        public const int FEAT_TAMPER = 6;
        public const int FEAT_DRYCONTACTEXTENDED = 7;
        public const int FEAT_TURBOATTENUATOR = 8;
        public const int FEAT_ADAPGAIN = 9;
        public const int FEAT_MUTE = 10;
        public const int FEAT_ETHERNET = 11;
        public const int FEAT_SERIAL = 12;
        public const int FEAT_FACTORYMODE = 13;
        public const int FEAT_ERRORLOG = 14;
        public const int FEAT_RTC = 15;
        public const int FEAT_ALCINDBM = 16;
        public const int FEAT_MULTIGAIN = 17;
        public const int FEAT_AUTOTURBO = 18;
        public const int FEAT_ADAPSPEED = 19;
        public const int FEAT_POWERMANAGER = 20;
        public const int FEAT_NOISEATTENUATOR = 21;
        public const int FEAT_REDUNDANTSUPPLY = 22;
        public const int FEAT_DELAYEDMUTE = 23;

        /// <summary>
        /// A second block of feature IDs starting at 1000. The base IsFeatureSupported answers true
        /// for only one ID of either block, FEAT_SECOND_DRY_CONTACT, and only when the slave has
        /// reported support for it.
        /// </summary>
        public const int FEAT_SHOW_VOLTAGE4 = 1000;
        public const int FEAT_SHOW_INPUTCURRENT = 1001;
        public const int FEAT_SHOW_MAXGAIN = 1002;
        public const int FEAT_SHOW_LOWERALARMTHRESHOLD = 1003;
        public const int FEAT_SHOW_CPUTEMP = 1004;
        public const int FEAT_CHANNELFREQ = 1005;
        public const int FEAT_ALC = 1006;
        public const int FEAT_IFATTENUATOR = 1007;
        public const int FEAT_MUTETHRESHOLD = 1008;
        public const int FEAT_INPUTATTENUATOR = 1009;
        public const int FEAT_TARGETFORWARDPOWER = 1010;
        public const int FEAT_ADAPTIVEGAINENABLE = 1011;
        public const int FEAT_SHOW_PAMCURRENT = 1012;
        public const int FEAT_SUPPORT_UPLINK = 1013;
        public const int FEAT_SUPPORT_DOWNLINK = 1014;
        public const int FEAT_SHOW_REFLECTED_POWER = 1015;
        public const int FEAT_SHOW_INPUT_POWER = 1016;
        public const int FEAT_SECOND_DRY_CONTACT = 1017;

        /// <summary>
        /// WPF pack URIs naming the cross and tick images inside the DEVICE_Amplifiers assembly;
        /// the path must match the resource's location in that assembly or the image will not load.
        /// </summary>
        public const string OffIMG = "pack://application:,,,/DEVICE_Amplifiers;component/UserControls/Images/cross.png";
        public const string OnIMG = "pack://application:,,,/DEVICE_Amplifiers;component/UserControls/Images/tick.png";

        public const string RO_USER = "0"; //READ ONLY - DEFAULT
        public const string RW_USER = "1"; //READ AND WRITE
        public const string SA_USER = "2"; //ENGINEER
        public const string FA_USER = "3"; //FACTORY
        /// <summary>
        /// The privilege values combine as bits: PRIV_RW is 0x03, which is PRIV_RO (0x01) OR
        /// PRIV_WO (0x02). PRIV_AD uses its own bit, 0x04.
        /// </summary>
        public const int PRIV_NA = 0x00;
        public const int PRIV_RO = 0x01;
        public const int PRIV_WO = 0x02;
        public const int PRIV_RW = 0x03;
        public const int PRIV_AD = 0x04;
        public const string PAGE_FAC = "FAC";

        public const string FIRSTTIMESETUP_STR = "This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ";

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


        #region Ver. 1.0 ALARM STATES
        /// <summary>
        /// Alarm levels in rising order. The alarm converters at the end of the class return these
        /// values.
        /// </summary>
        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;
        #endregion

        //BASE FIELD IDs
        public const string HW_VERSION_ID = "HW_VERSION";
        /// <summary>
        /// These string IDs are the keys of _parameterDescriptors and the case labels in SetValue.
        /// Only some have a descriptor; the others get DEF_MIN, DEF_MAX, DEF_STEP and DEF_FORMAT
        /// from the getters.
        /// </summary>
        public const string FW_VERSION_ID = "FW_VERSION";
        public const string TRAPMASK_ID = "TRAPMASK";
        public const string DRYMASK_ID = "DRYMASK";
        public const string SECOND_DRYMASK_SUPPORT_ID = "SECOND_DRYMASK_SUPPORT";
        public const string INPUTATTEN_ID = "INPUTATTEN";
        public const string TARGETFORWARDPOW_ID = "TARGETFORWARDPOW";
        public const string LOWERALARMTHRESHOLD_ID = "LOWERALARMTHRESHOLD";
        public const string ALCTARGETLEVEL_ID = "ALCTARGETLEVEL";
        public const string IFATTENUATOR1_ID = "IFATTENUATOR1";
        public const string IFATTENUATOR2_ID = "IFATTENUATOR2";
        public const string MUTETHRESHOLD_ID = "MUTETHRESHOLD";
        public const string FREQUP_ID = "FREQUP";
        public const string FREQDOWN_ID = "FREQDOWN";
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
        public const string TRAPEN_ID = "TEN";
        public const string TRAPCOMMUNITY_ID = "TCO";
        public const string TRAPTARGET_ID = "TTA";
        public const string REMARK_ID = "REMARK";
        public const string MODULE_CONNECTED = "MCONN";
        public const string FREQCODE_ID = "FREQCODE";
        public const string BANDWIDTH_ID = "SETBANDWIDTH";
        public const string DUMMYVOLT_ID = "DUMMYVOLT";
        public const string DUMMYDB_ID = "DUMMYDB";
        public const string DUPLEXD_ID = "DUPLEXDISTANCE";

        public const string SERVICE_ATTEN_ID = "SERATT";

        public const string FAC_ALCVOLT_ID = "FACALC";
        public const string FAC_MUTEVOLT_ID = "FACMUTE";
        public const string FAC_MAX_GAIN_ID = "FACTORY_MAX_GAIN";
        public const string FAC_FWPM_OFFSET_ID = "FACTORY_FWPM_OFFSET";
        public const string FAC_REFLECTED_POWER_OFFSET_ID = "FACTORY_REFLECTED_POWER_OFFSET";

        //default fields
        protected double FAC_MAX_GAIN_MIN = 0;
        /// <summary>
        /// These minimums are copied into new ParameterSummary objects when
        /// FillParameterDescriptors runs during construction. Changing a field afterwards does not
        /// change a range already stored in the dictionary.
        /// </summary>
        private double SERVICE_ATTEN_MIN = 0;
        private double FAC_ALCVOLT_MIN = 0;
        private double FAC_MUTEVOLT_MIN = 0;
        private double LOWERALARMTHRESHOLD_MIN = 0;
        /// <summary>
        /// DEF_MIN, DEF_MAX and DEF_STEP are all 0, so any field ID without a descriptor reports
        /// the range 0..0 with step 0.
        /// </summary>
        private double DEF_MIN = 0;
        private double DEF_MAX = 0;
        private double DEF_STEP = 0;
        private double INPUTATTEN_MIN = 0;
        private double IFATTENUATOR1_MIN = 0;
        private double IFATTENUATOR2_MIN = 0;
        private double DUMMYVOLT_MIN = 0;
        private double UPFREQ_MIN = 0;
        private double DOWNFREQ_MIN = 0;
        private double FREQ_BW = 0;

        // these are the Range Constants
        public const string RangeMin = "MIN";
        /// <summary>
        /// RangeMin, RangeMax and RangeStep are the rangeID strings that GetParam switches on; any
        /// other rangeID makes GetParam return 0.
        /// </summary>
        public const string RangeMax = "MAX";
        public const string RangeStep = "STEP";

        /// <summary>
        /// Replaced by SetValue when HW_VERSION_ID or FW_VERSION_ID arrives. Until then each holds
        /// a default Version, which is 0.0.
        /// </summary>
        protected Version _hardwareVersion = new Version();
        protected Version _firmwareVersion = new Version();

        /// <summary>
        /// Protected so derived classes can read or change them. They take effect only when
        /// FillParameterDescriptors passes them through the builder.
        /// </summary>
        protected string FAC_MAX_GAIN_FORMAT = "0";
        protected double FAC_MAX_GAIN_MAX = 100;
        protected double FAC_MAX_GAIN_STEP = 1;
        protected string FAC_FWPM_OFFSET_FORMAT = "0";
        protected double FAC_FWPM_OFFSET_MIN = -50;
        protected double FAC_FWPM_OFFSET_MAX = 50;
        protected double FAC_FWPM_OFFSET_STEP = 1;
        protected string FAC_REFLECTED_POWER_OFFSET_FORMAT = "0";
        protected double FAC_REFLECTED_POWER_OFFSET_MIN = -50;
        protected double FAC_REFLECTED_POWER_OFFSET_MAX = 50;
        protected double FAC_REFLECTED_POWER_OFFSET_STEP = 1;

        private string SERVICE_ATTEN_FORMAT = "0.00";
        private double SERVICE_ATTEN_MAX = 6.5;
        private double SERVICE_ATTEN_STEP = 0.5;

        private string FAC_ALCVOLT_FORMAT = "0.00";
        private double FAC_ALCVOLT_MAX = 5;
        private double FAC_ALCVOLT_STEP = 0.01;

        private string FAC_MUTEVOLT_FORMAT = "0.00";
        private double FAC_MUTEVOLT_MAX = 5;
        private double FAC_MUTEVOLT_STEP = 0.01;

        private string LOWERALARMTHRESHOLD_FORMAT = "0";
        private double LOWERALARMTHRESHOLD_MAX = 36;
        private double LOWERALARMTHRESHOLD_STEP = 1;

        private string DEF_FORMAT = "0.00";

        private string INPUTATTEN_FORMAT = "0";
        private double INPUTATTEN_MAX = 31;
        private double INPUTATTEN_STEP = 1;

        private string TARGETFORWARDPOW_FORMAT = "0";
        private double TARGETFORWARDPOW_MIN = -20;
        private double TARGETFORWARDPOW_MAX = 35;
        private double TARGETFORWARDPOW_STEP = 1;

        private string ALCTARGETLEVEL_FORMAT = "0";
        private double ALCTARGETLEVEL_MIN = -15;
        private double ALCTARGETLEVEL_MAX = 5;
        private double ALCTARGETLEVEL_STEP = 1;

        private string IFATTENUATOR1_FORMAT = "0";
        private double IFATTENUATOR1_MAX = 31;
        private double IFATTENUATOR1_STEP = 1;

        private string IFATTENUATOR2_FORMAT = "0";
        private double IFATTENUATOR2_MAX = 31;
        private double IFATTENUATOR2_STEP = 1;

        private string MUTETHRESHOLD_FORMAT = "0";
        private double MUTETHRESHOLD_MIN = -100;
        private double MUTETHRESHOLD_MAX = -30;
        private double MUTETHRESHOLD_STEP = 1;

        private string DUMMYVOLT_FORMAT = "0.00";
        private double DUMMYVOLT_MAX = 10;
        private double DUMMYVOLT_STEP = 0.01;

        private string DUMMYDB_FORMAT = "0";
        private double DUMMYDB_MIN = -100;
        private double DUMMYDB_MAX = 100;
        private double DUMMYDB_STEP = 1;

        /// <summary>
        /// Default frequency ranges of 0..25 with step 0.025. A FREQCODE_ID value given to SetValue
        /// replaces the minimum and maximum of both descriptors, but the step and format set here
        /// stay.
        /// </summary>
        private string UPFREQ_FORMAT = "0.000";
        private double UPFREQ_MAX = 25;
        private double UPFREQ_STEP = 0.025;

        private string DOWNFREQ_FORMAT = "0.000";
        private double DOWNFREQ_MAX = 25;
        private double DOWNFREQ_STEP = 0.025;

        /// <summary>
        /// A reusable fluent builder. Its fields persist between Build calls, so each use must set
        /// all four values, as FillParameterDescriptors does. Build returns a new ParameterSummary
        /// each time, so the built descriptors never share one object.
        /// </summary>
        protected class ParameterSummaryBulder
        {
            protected double _minValue;
            protected double _maxValue;
            protected double _stepValue;
            protected string _format;

            public ParameterSummary Build()
            {
                // Rejects ranges that are reversed, have a negative step, or are narrower than one
                // step. Example: min 0, max 0.5, step 1 gives 0.5 < 1 and throws. A step of 0
                // passes, and so does min equal to max when the step is 0.
                if (_minValue > _maxValue || _stepValue < 0 || (_maxValue - _minValue) < _stepValue)
                {
                    throw new ArgumentOutOfRangeException("");
                }
                // A null or empty format is rejected separately with ArgumentNullException, after
                // the range check has passed.
                if (string.IsNullOrEmpty(_format))
                {
                    throw new ArgumentNullException("_format");
                }
                return new ParameterSummary { MinValue = _minValue, MaxValue = _maxValue, StepValue = _stepValue, Format = _format };
            }
            public ParameterSummaryBulder SetMinValue(double minValue)
            {
                _minValue = minValue;
                return this;
            }

            public ParameterSummaryBulder SetMaxValue(double maxValue)
            {
                _maxValue = maxValue;
                return this;
            }

            public ParameterSummaryBulder SetStep(double stepValue)
            {
                _stepValue = stepValue;
                return this;
            }

            public ParameterSummaryBulder SetFormat(string format)
            {
                _format = format;
                return this;
            }
        }

        /// <summary>
        /// A mutable descriptor with no checks of its own. Its fluent setters return the same
        /// object, which lets SetValue, SetMinValue and SetMaxValue reshape a stored range in place
        /// without going through the builder.
        /// </summary>
        protected class ParameterSummary
        {
            public double MinValue { get; set; }
            public double MaxValue { get; set; }
            public double StepValue { get; set; }
            public string Format { get; set; }

            public ParameterSummary()
            { }

            /// <summary>
            /// Values given to this constructor skip the builder's range checks;
            /// FillParameterDescriptors uses it for several entries.
            /// </summary>
            public ParameterSummary(double minValue, double maxValue, double stepValue, string format)
            {
                this.MinValue = minValue;
                this.MaxValue = maxValue;
                this.StepValue = stepValue;
                this.Format = format;
            }

            public ParameterSummary SetMinValue(double minValue)
            {
                this.MinValue = minValue;
                return this;
            }

            public ParameterSummary SetMaxValue(double maxValue)
            {
                this.MaxValue = maxValue;
                return this;
            }

            public ParameterSummary SetStep(double stepValue)
            {
                this.StepValue = stepValue;
                return this;
            }
            public ParameterSummary SetFormat(string format)
            {
                this.Format = format;
                return this;
            }
        }

        /// <summary>
        /// Built once by the constructor; the getters, ValidateValue and IsConfigField all read it,
        /// and SetValue changes entries in it.
        /// </summary>
        protected Dictionary<string, ParameterSummary> _parameterDescriptors;
        /// <summary>
        /// False until SetValue receives SECOND_DRYMASK_SUPPORT_ID; IsFeatureSupported reads it.
        /// </summary>
        protected bool IsSlaveSupportSecondDryContact;

        /// <summary>
        /// FillParameterDescriptors is virtual, so a derived override runs from here, before the
        /// derived constructor body. Derived field initializers have already run at that point, but
        /// values set in the derived constructor have not.
        /// </summary>
        public AmplifierBaseParameters()
        {
            if (ConfigParametersDic == null)
                ConfigParametersDic = new Dictionary<string, bool>();
            FillParameterDescriptors();     // load parameter descriptors
        }

        /// <summary>
        /// Replaces the whole dictionary on each call. Dictionary.Add throws ArgumentException on a
        /// duplicate key, so an override that calls this method and then adds one of the same IDs
        /// again will throw.
        /// </summary>
        protected virtual void FillParameterDescriptors()
        {
            _parameterDescriptors = new Dictionary<string, ParameterSummary>();
            ParameterSummaryBulder paramSummaryBuilder = new ParameterSummaryBulder();

            // Entries built through paramSummaryBuilder are checked by Build; a bad range here
            // throws while the object is being constructed.
            paramSummaryBuilder.SetMinValue(FAC_ALCVOLT_MIN).SetMaxValue(FAC_ALCVOLT_MAX).SetStep(FAC_ALCVOLT_STEP).SetFormat(FAC_ALCVOLT_FORMAT);
            _parameterDescriptors.Add(FAC_ALCVOLT_ID, paramSummaryBuilder.Build());

            paramSummaryBuilder.SetMinValue(ALCTARGETLEVEL_MIN).SetMaxValue(ALCTARGETLEVEL_MAX).SetStep(ALCTARGETLEVEL_STEP).SetFormat(ALCTARGETLEVEL_FORMAT);
            _parameterDescriptors.Add(ALCTARGETLEVEL_ID, paramSummaryBuilder.Build());

            paramSummaryBuilder.SetMinValue(IFATTENUATOR1_MIN).SetMaxValue(IFATTENUATOR1_MAX).SetStep(IFATTENUATOR1_STEP).SetFormat(IFATTENUATOR1_FORMAT);
            _parameterDescriptors.Add(IFATTENUATOR1_ID, paramSummaryBuilder.Build());

            paramSummaryBuilder.SetMinValue(IFATTENUATOR2_MIN).SetMaxValue(IFATTENUATOR2_MAX).SetStep(IFATTENUATOR2_STEP).SetFormat(IFATTENUATOR2_FORMAT);
            _parameterDescriptors.Add(IFATTENUATOR2_ID, paramSummaryBuilder.Build());

            paramSummaryBuilder.SetMinValue(MUTETHRESHOLD_MIN).SetMaxValue(MUTETHRESHOLD_MAX).SetStep(MUTETHRESHOLD_STEP).SetFormat(MUTETHRESHOLD_FORMAT);
            _parameterDescriptors.Add(MUTETHRESHOLD_ID, paramSummaryBuilder.Build());

            paramSummaryBuilder.SetMinValue(UPFREQ_MIN).SetMaxValue(UPFREQ_MAX).SetStep(UPFREQ_STEP).SetFormat(UPFREQ_FORMAT);
            _parameterDescriptors.Add(FREQUP_ID, paramSummaryBuilder.Build());

            paramSummaryBuilder.SetMinValue(DOWNFREQ_MIN).SetMaxValue(DOWNFREQ_MAX).SetStep(DOWNFREQ_STEP).SetFormat(DOWNFREQ_FORMAT);
            _parameterDescriptors.Add(FREQDOWN_ID, paramSummaryBuilder.Build());


            // Both trap intervals run from 0 to 14*86400 = 1,209,600 with step 1 and format "0".
            // ValidateValue clamps and snaps input for exactly these two IDs.
            _parameterDescriptors.Add(TRAPHBINT_ID, new ParameterSummary(0, 14*86400, 1, "0"));

            _parameterDescriptors.Add(TRAPFAILINT_ID, new ParameterSummary(0, 14*86400, 1, "0"));

            // These entries are created directly and are not checked by Build.
            _parameterDescriptors.Add(FAC_MUTEVOLT_ID, new ParameterSummary(FAC_MUTEVOLT_MIN, FAC_MUTEVOLT_MAX, FAC_MUTEVOLT_STEP, FAC_MUTEVOLT_FORMAT));

            _parameterDescriptors.Add(DUMMYVOLT_ID, new ParameterSummary(DUMMYVOLT_MIN, DUMMYVOLT_MAX, DUMMYVOLT_STEP, DUMMYVOLT_FORMAT));

            _parameterDescriptors.Add(DUMMYDB_ID, new ParameterSummary(DUMMYDB_MIN, DUMMYDB_MAX, DUMMYDB_STEP, DUMMYDB_FORMAT));

            _parameterDescriptors.Add(INPUTATTEN_ID, new ParameterSummary(INPUTATTEN_MIN,INPUTATTEN_MAX, INPUTATTEN_STEP, INPUTATTEN_FORMAT));

            _parameterDescriptors.Add(LOWERALARMTHRESHOLD_ID, new ParameterSummary(LOWERALARMTHRESHOLD_MIN, LOWERALARMTHRESHOLD_MAX, LOWERALARMTHRESHOLD_STEP, LOWERALARMTHRESHOLD_FORMAT));

            _parameterDescriptors.Add(TARGETFORWARDPOW_ID, new ParameterSummary(TARGETFORWARDPOW_MIN, TARGETFORWARDPOW_MAX, TARGETFORWARDPOW_STEP, TARGETFORWARDPOW_FORMAT));
            
            // The FAC_MAX_GAIN and offset entries use the protected fields, so a derived class
            // that changes them before this method runs alters these ranges.
            paramSummaryBuilder.SetMinValue(FAC_MAX_GAIN_MIN).SetMaxValue(FAC_MAX_GAIN_MAX).SetStep(FAC_MAX_GAIN_STEP).SetFormat(FAC_MAX_GAIN_FORMAT);
            _parameterDescriptors.Add(FAC_MAX_GAIN_ID, paramSummaryBuilder.Build());

            paramSummaryBuilder.SetMinValue(FAC_FWPM_OFFSET_MIN).SetMaxValue(FAC_FWPM_OFFSET_MAX).SetStep(FAC_FWPM_OFFSET_STEP).SetFormat(FAC_FWPM_OFFSET_FORMAT);
            _parameterDescriptors.Add(FAC_FWPM_OFFSET_ID, paramSummaryBuilder.Build());

            paramSummaryBuilder.SetMinValue(FAC_REFLECTED_POWER_OFFSET_MIN).SetMaxValue(FAC_REFLECTED_POWER_OFFSET_MAX).SetStep(FAC_REFLECTED_POWER_OFFSET_STEP).SetFormat(FAC_REFLECTED_POWER_OFFSET_FORMAT);
            _parameterDescriptors.Add(FAC_REFLECTED_POWER_OFFSET_ID, paramSummaryBuilder.Build());
        }

        /// <summary>
        /// Checks run in order: old key length, then new key length, then whether the two new
        /// entries match. The first failure sets msg and returns false. A length above 7 means at
        /// least 8 characters. Example: old "abcdefgh", new "12345678", confirm "12345679" passes
        /// both length checks and fails on the match. Calling .Length on a null argument throws
        /// NullReferenceException.
        /// </summary>
        public static bool PasswordValidator(string oldPw, string newPw, string newPw2, out bool ok1, out bool ok2, out bool ok3, out string msg)
        {
            ok1 = false;
            ok2 = false;
            ok3 = false;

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
                // In this branch ok1 stays false while ok2 and ok3 are set to true.
                ok2 = true;
                ok3 = true;
                msg = "Old key must be at least 8 characters!";
                return false;
            }
        }
  
        #region IParam methods

        /// <summary>
        /// Virtual so derived device classes can add their own features. The base version returns
        /// true only for FEAT_SECOND_DRY_CONTACT once SetValue has set
        /// IsSlaveSupportSecondDryContact.
        /// </summary>
        public virtual bool IsFeatureSupported(int featureID)
        {
            if (featureID == FEAT_SECOND_DRY_CONTACT && IsSlaveSupportSecondDryContact == true)
                return true;
            return false;
        }
        /// <summary>
        /// The only getter that is virtual. linkID, rangeID and options are ignored; an unknown
        /// fieldID returns DEF_FORMAT, which is "0.00".
        /// </summary>
        public virtual string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
            {
                return _parameterDescriptors[fieldID].Format;
            }
            return DEF_FORMAT;
        }
        /// <summary>
        /// Returns the current MaxValue, which may differ from the starting value if SetValue or
        /// SetMaxValue changed the descriptor. Unknown IDs return 0.
        /// </summary>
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
        /// Sends rangeID to the matching getter. Example: GetParam(INPUTATTEN_ID, any, "MAX")
        /// returns 31 and GetParam(INPUTATTEN_ID, any, "STEP") returns 1. Options are not passed
        /// on.
        /// </summary>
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
        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
            {
                return _parameterDescriptors[fieldID].StepValue;
            }
            return DEF_STEP;
        }
        /// <summary>
        /// Only the cases below have any effect; every other paramID is ignored. The method returns
        /// true for every input, including values that fail to parse.
        /// </summary>
        public bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            double d = 0;
            switch (paramID)
            {
                case FREQCODE_ID:
                    {
                        // The result must supply BANDWIDTH, FREQUP1MIN and FREQDOWN1MIN. Each
                        // range becomes [min, min + bandwidth]. Example: FREQUP1MIN 10 and
                        // BANDWIDTH 5 make the FREQUP range 10..15. The descriptor objects change
                        // in place, so later GetMin and GetMax calls see the new limits.
                        var countryCodeFreqLimits = HelperClass.ProcessCountryCode(paramvalue);
                        var countryBand = countryCodeFreqLimits["BANDWIDTH"];
                        
                        ParameterSummary ps;
                        if (_parameterDescriptors.TryGetValue(FREQUP_ID, out ps))
                        {
                            // ParameterSummary setters do no checking, so the order of SetMaxValue
                            // and SetMinValue makes no difference here.
                            ps.SetMaxValue(countryCodeFreqLimits["FREQUP1MIN"] + countryBand);
                            ps.SetMinValue(countryCodeFreqLimits["FREQUP1MIN"]);
                        }

                        ParameterSummary ps2;
                        if (_parameterDescriptors.TryGetValue(FREQDOWN_ID, out ps2))
                        {
                            ps2.SetMinValue(countryCodeFreqLimits["FREQDOWN1MIN"]);
                            ps2.SetMaxValue(countryCodeFreqLimits["FREQDOWN1MIN"] + countryBand);
                        }
                        break;
                    }
                case BANDWIDTH_ID:
                    // InvariantCulture makes '.' the decimal separator regardless of the machine's
                    // locale. On a parse failure TryParse leaves d at 0, so FREQ_BW becomes 0.
                    Double.TryParse(paramvalue,
                        NumberStyles.Number,
                        CultureInfo.InvariantCulture,
                        out d);


                    // Example: "0.2" parses to 0.2 and is stored as 200.
                    FREQ_BW = d*1000; //in kHz
                    break;
                case HW_VERSION_ID:
                    _hardwareVersion = HelperClass.ConvertToversion(paramvalue);
                    break;
                case FW_VERSION_ID:
                    _firmwareVersion = HelperClass.ConvertToversion(paramvalue);
                    break;
                case SECOND_DRYMASK_SUPPORT_ID:
                    // Boolean.TryParse accepts "True" or "false" in any letter case. Any other
                    // text sets the flag to false, which turns FEAT_SECOND_DRY_CONTACT support
                    // off.
                    Boolean.TryParse(paramvalue, out IsSlaveSupportSecondDryContact);
                    break;
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        /// The integer-ID overload does nothing and returns true.
        /// </summary>
        public bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params object[] options)
        {

            return true;
        }
        /// <summary>
        /// Both IsValidSpin overloads throw NotSupportedException, so callers must not use them on
        /// this class.
        /// </summary>
        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }
        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Only the two trap interval fields are parsed; every other field's text is copied to
        /// validvalue unchanged and accepted. NumberStyles.AllowDecimalPoint allows no sign or
        /// thousands separator, so "-5" or "1,000" returns false.
        /// </summary>
        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            decimal d;
            validvalue = string.Empty;

            if (fieldID == TRAPFAILINT_ID || fieldID == TRAPHBINT_ID)
            {
                if (decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d))
                {
                    // Example: "90.7" for TRAPHBINT_ID becomes "90"; "2000000" is above the
                    // maximum and becomes "1209600".
                    validvalue = ValidateDecimal(fieldID, d);
                    return true;
                }
                else
                    return false;
            }

            validvalue = paramvalue;
            return true;

        }
        /// <summary>
        /// The integer-ID overload throws NotSupportedException for every input.
        /// </summary>
        public bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// True only for IDs that have a descriptor. The null check matters only if an override of
        /// FillParameterDescriptors leaves the dictionary unset.
        /// </summary>
        public bool IsConfigField(string fieldid)
        {
            if (_parameterDescriptors != null)
                return _parameterDescriptors.ContainsKey(fieldid);
            return false;
        }

#region Local methods

        /// <summary>
        /// Changes the stored descriptor in place and skips unknown IDs without error. Like
        /// SetMaxValue below, it returns true in every case and does no range check, so a minimum
        /// above the maximum is accepted.
        /// </summary>
        protected bool SetMinValue(string paramID, double minValue)
        {
            ParameterSummary ps;
            if (_parameterDescriptors.TryGetValue(paramID, out ps))
            {
                ps.SetMinValue(minValue);
            }
            return true;
        }

        protected bool SetMaxValue(string paramID, double maxValue)
        {
            ParameterSummary ps;
            if (_parameterDescriptors.TryGetValue(paramID, out ps))
            {
                ps.SetMaxValue(maxValue);
            }
            return true;
        }
    
#endregion

#region Converters
        /// <summary>
        /// The Converters are static and read o.ToString() with NUL characters trimmed from both
        /// ends. A null o throws NullReferenceException. Text that does not parse becomes 0, which
        /// gives "0.0" here.
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            string valueStr = o.ToString().Trim('\0');
            double realValue = 0.0;

            Double.TryParse(valueStr,
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out realValue);
            // Rounds to one decimal place with banker's rounding: "12.25" becomes 12.2 and then
            // "12.2". ToString("0.0") uses the current culture, so the Replace turns a comma
            // decimal separator into '.'.
            return Math.Round(realValue, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
        }
        /// <summary>
        /// Values above the field's maximum are replaced by the maximum. The result is then moved
        /// down onto the grid min + n*step, because the (int) cast truncates. Finally it is
        /// formatted with the field's format in InvariantCulture. Example for TRAPFAILINT_ID: 90.7
        /// gives 0 + (int)(90.7/1)*1 = 90, shown as "90".
        /// </summary>
        private string ValidateDecimal(string paramID, decimal actvalue, params object[] options)
        {
            decimal d = new decimal();
            d = (double)actvalue < GetMin(paramID, string.Empty, string.Empty) ? (decimal)GetMin(paramID, string.Empty, string.Empty) : actvalue;
            d = (double)actvalue > GetMax(paramID, string.Empty, string.Empty) ? (decimal)GetMax(paramID, string.Empty, string.Empty) : actvalue;
            d = (decimal)GetMin(paramID, string.Empty, string.Empty) + (int)((d - (decimal)GetMin(paramID, string.Empty, string.Empty)) / (decimal)GetStep(paramID, string.Empty, string.Empty)) * (decimal)GetStep(paramID, string.Empty, string.Empty);
            return d.ToString(GetFormat(paramID, string.Empty, string.Empty), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Maps 0 to OFF, 1 to ON and 255 to ERROR; anything else gives "N/A". int.TryParse writes
        /// 0 on failure, so unparsable text gives "OFF". The same happens in every integer
        /// converter below: unparsable input falls into the 0 case.
        /// </summary>
        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return OFF_STR;
                case 1: return ON_STR;
                case 255: return "ERROR";
                default: return "N/A";
            }
        }

        public static string InActiveConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return INACTIVE_STR;
                case 1: return ACTIVE_STR;
                default: return "N/A";
            }
        }

        public static string InConnectedConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return NOTCONNECTED_STR;
                case 1: return CONNECTED_STR;
                default: return "N/A";
            }
        }

        /// <summary>
        /// A three-state mapping: 0 is "UNLOCKED", 1 is "LOCKED" and 2 is DISABLED_STR.
        /// </summary>
        public static string InLockUnlockConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return "UNLOCKED";
                case 1: return "LOCKED";
                case 2: return DISABLED_STR;
                default: return "N/A";
            }
        }

        /// <summary>
        /// Codes 2 and 4 produce the same text.
        /// </summary>
        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return "NO OVERDRIVE";
                case 1: return "WARNING";
                case 2: return "OVERDRIVE OVER 30 min";
                case 3: return "OVERDRIVE (trying)";
                case 4: return "OVERDRIVE OVER 30 min";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Maps overdrive codes to alarm levels: 1 gives WARNING, 2 and 3 give ERROR, and every
        /// other value gives NOALARM.
        /// </summary>
        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return NOALARM;
                case 1: return WARNING;
                case 2: return ERROR;
                case 3: return ERROR;
                default: return NOALARM;
            }
        }

        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return DISABLED_STR;
                case 1: return ENABLED_STR;
                default: return "N/A";
            }
        }

        /// <summary>
        /// Rounds to the nearest whole number with banker's rounding: "2.5" becomes "2", "3.5"
        /// becomes "4" and "2.6" becomes "3".
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {
            string valueStr = o.ToString().Trim('\0');
            double realValue = 0.0;

            Double.TryParse(valueStr,
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out realValue);

            return ((int)Math.Round(realValue, MidpointRounding.ToEven)).ToString();
        }

        /// <summary>
        /// Example: "12345" becomes 12.345 and then "12.345". InvariantCulture applies to both the
        /// parse and the output.
        /// </summary>
        public static string DivisionByThousandsWithThreeDecimalFormatConverter(object o, params object[] parameters)
        {
            double d;
            Double.TryParse(o.ToString().Trim('\0'),
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out d);

            d /= 1000.0;

            return d.ToString("0.000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Example: "0.5" becomes "500". The output uses ToString() without a culture, so any
        /// fractional result uses the current culture's decimal separator.
        /// </summary>
        public static string MultiplyingByThousandsConverter(object o, params object[] parameters)
        {
            double d;
            Double.TryParse(o.ToString().Trim('\0'),
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out d);

            d *= 1000.0;

            return d.ToString();
        }

        public static string InLowOkConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return "LOW";
                case 1: return "OK";
                default: return "N/A";
            }
        }

        public static string InRelayConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return "MAIN";
                case 1: return "UPS";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Maps 0 to "OK", 1 to "VSWR", 2 to "OVERPOWER" and 3 to "OFF"; PamAlarmConverter treats
        /// codes 1 to 3 as ERROR.
        /// </summary>
        public static string InPamConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return "OK";
                case 1: return "VSWR";
                case 2: return "OVERPOWER";
                case 3: return "OFF";
                default: return "N/A";
            }
        }
        public static int PamAlarmConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 0;
            int.TryParse(value, out ivalue);
            switch (ivalue)
            {
                case 0: return NOALARM;
                case 1: return ERROR;
                case 2: return ERROR;
                case 3: return ERROR;
                default: return NOALARM;
            }
        }

        /// <summary>
        /// Only 0 raises ERROR. Unparsable text also reaches that case, because int.TryParse
        /// overwrites the starting value of 1 with 0 on failure.
        /// </summary>
        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 1;
            int.TryParse(value, out ivalue);
            if (ivalue == 0)
                return ERROR;
            return NOALARM;
        }

        /// <summary>
        /// Only 1 raises ERROR. Unparsable text becomes 0 through int.TryParse and so gives
        /// NOALARM.
        /// </summary>
        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            int ivalue = 1;
            int.TryParse(value, out ivalue);
            if (ivalue == 1)
                return ERROR;
            else
                return NOALARM;
        }
#endregion

    }
}
