/*
 * Provides the base parameter model for a device. String field IDs map to ParameterSummary records
 * holding minimum, maximum, step and display format; the constructor fills them through the
 * virtual FillParameterDescriptors from the instance limit fields. GetMin, GetMax, GetStep and
 * GetFormat read these records and fall back to the DEF_ fields for unregistered IDs, and GetParam
 * picks one of them by the RangeMin, RangeMax or RangeStep string. ValidateValue parses user text
 * for a fixed set of IDs and passes it through ValidateDecimal, which clamps, snaps and formats
 * it. SetValue with FREQCODE_ID rewrites the FREQUP and FREQDOWN ranges, so it must run before
 * those ranges are read, and the static converters turn NUL-padded raw values into display strings
 * or alarm levels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using EllaNix;
using CommonHelpers;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// Implements IParam. A derived class extends it through the virtual members
    /// FillParameterDescriptors, IsFeatureSupported and GetFormat.
    /// </summary>
    public class BRDFBaseParameters : IParam
    {
        #region COMMON

        // BER type codes of the status/command fields and of the IP address fields.
        public const byte STATUS_TYPE = (byte)Lextm.SharpSnmpLib.SnmpType.Integer32;
        public const byte STATIC64_TYPE = (byte)Lextm.SharpSnmpLib.SnmpType.IPAddress;

        /// <summary>
        /// Keyed by the string field IDs declared below. Each entry holds the range and format that
        /// GetMin, GetMax, GetStep, GetFormat and ValidateDecimal read. Every call to
        /// FillParameterDescriptors builds a new dictionary, and SetValue edits the FREQUP and
        /// FREQDOWN entries in place.
        /// </summary>
        protected Dictionary<string, ParameterSummary> _parameterDescriptors;

        /// <summary>
        /// Mutable range record; each setter returns the same instance so calls can be chained,
        /// e.g. ps.SetMinValue(0).SetMaxValue(10).SetStep(1). Entries are held by reference, so a
        /// change made through SetMinValue or SetMaxValue is seen by every later GetMin or GetMax
        /// for that ID.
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

            public ParameterSummary SetStep(double stepValue)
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
        /// Static, so every instance shares one dictionary; the first constructor creates it, and
        /// later instances keep whatever it already contains.
        /// </summary>
        public static Dictionary<string, bool> ConfigParametersDic;

        #region BRDF38 features

        /// <summary>
        /// Feature IDs passed to IsFeatureSupported; the numbers 1, 24, 26 and 27 are not assigned
        /// in this group.
        /// </summary>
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
        public const int FEAT_AUTOSHDN = 25;
        public const int FEAT_TRAPSYNC = 28;

        #endregion

        #region BRDENX features

        /// <summary>
        /// This second group starts at 1000, so its IDs cannot collide with the group above.
        /// </summary>
        public const int FEAT_REFLECTED_POWER = 1000;
        public const int FEAT_UPLINK_MUTE = 1001;
        public const int FEAT_DOWNLINK_MUTE = 1002;
        public const int FEAT_SHUTDOWN_ONLYPAM = 1003;
        public const int FEAT_USER_FANINSTALLED = 1004;
        public const int FEAT_REDUNDANT_OPTICAL_LINK = 1005;
        public const int FEAT_UPLINK_PAM = 1006;
        public const int FEAT_DOWNLINK_PAM = 1007;
        public const int FEAT_DOWNLINK_LOW_POWER = 1008;
        public const int FEAT_AUTO_RF_STATE = 1009;
        public const int FEAT_VSWR = 1010;
        public const int FEAT_PAMCURRENT = 1011;
        public const int FEAT_MODULECURRENT = 1012;
        public const int FEAT_SNMP_COMMUNITIES = 1013;

        #endregion

        /// <summary>
        /// Field initializers run before this body, so the limit fields already hold their values
        /// when FillParameterDescriptors copies them. The call is virtual, so a derived override
        /// runs from here, before the derived constructor body.
        /// </summary>
        public BRDFBaseParameters()
        {
            if (ConfigParametersDic == null)
            {
                ConfigParametersDic = new Dictionary<string, bool>();
            }
            FillParameterDescriptors();
        }

        /// <summary>
        /// Each entry copies the current field values, so changing a limit field later does not
        /// change what GetMin or GetMax return unless this method runs again. Dictionary.Add throws
        /// ArgumentException on a repeated key, so an override that calls the base and then adds an
        /// ID already listed here fails; it has to replace that entry through the indexer. FREQUP
        /// and FREQDOWN start with bounds of 0, because the UPFREQ and DOWNFREQ fields stay unset
        /// until SetValue receives FREQCODE_ID.
        /// </summary>
        protected virtual void FillParameterDescriptors()
        {
            _parameterDescriptors = new Dictionary<string, BRDFBaseParameters.ParameterSummary>();

            _parameterDescriptors.Add(PDCOMP_LEVEL_ID, new ParameterSummary(PDCOMP_LEVEL_MIN, PDCOMP_LEVEL_MAX, PDCOMP_LEVEL_STEP, PDCOMP_LEVEL_FORMAT));
            _parameterDescriptors.Add(SERVICE_ATTEN_ID, new ParameterSummary(SERVICE_ATTEN_MIN, SERVICE_ATTEN_MAX, SERVICE_ATTEN_STEP, SERVICE_ATTEN_FORMAT));
            _parameterDescriptors.Add(FAC_ALCVOLT_ID, new ParameterSummary(FAC_ALCVOLT_MIN, FAC_ALCVOLT_MAX, FAC_ALCVOLT_STEP, FAC_ALCVOLT_FORMAT));
            _parameterDescriptors.Add(FAC_MUTEVOLT_ID, new ParameterSummary(FAC_MUTEVOLT_MIN, FAC_MUTEVOLT_MAX, FAC_MUTEVOLT_STEP, FAC_MUTEVOLT_FORMAT));
            _parameterDescriptors.Add(DUMMYVOLT_ID, new ParameterSummary(DUMMYVOLT_MIN, DUMMYVOLT_MAX, DUMMYVOLT_STEP, DUMMYVOLT_FORMAT));
            _parameterDescriptors.Add(DUMMYDB_ID, new ParameterSummary(DUMMYDB_MIN, DUMMYDB_MAX, DUMMYDB_STEP, DUMMYDB_FORMAT));
            _parameterDescriptors.Add(ADAPGAINLEVEL_ID, new ParameterSummary(ADAPGAINLEVEL_MIN, ADAPGAINLEVEL_MAX, ADAPGAINLEVEL_STEP, ADAPGAINLEVEL_FORMAT));
            _parameterDescriptors.Add(FREQC1UP_ID, new ParameterSummary(FREQC_MIN, FREQC_MAX, FREQC_STEP, FREQC_FORMAT));
            _parameterDescriptors.Add(FREQC2UP_ID, new ParameterSummary(FREQC_MIN, FREQC_MAX, FREQC_STEP, FREQC_FORMAT));
            _parameterDescriptors.Add(FREQC1DOWN_ID, new ParameterSummary(FREQC_MIN, FREQC_MAX, FREQC_STEP, FREQC_FORMAT));
            _parameterDescriptors.Add(FREQC2DOWN_ID, new ParameterSummary(FREQC_MIN, FREQC_MAX, FREQC_STEP, FREQC_FORMAT));
            _parameterDescriptors.Add(DUPLEXD_ID, new ParameterSummary(DUPLEXD_MIN, DUPLEXD_MAX, DUPLEXD_STEP, DUPLEXD_FORMAT));
            _parameterDescriptors.Add(PMBATTERYSWITCHOFFTIME_ID, new ParameterSummary(PMBATTERYSWITCHOFFTIME_MIN, PMBATTERYSWITCHOFFTIME_MAX, PMBATTERYSWITCHOFFTIME_STEP, PMBATTERYSWITCHOFFTIME_FORMAT));
            _parameterDescriptors.Add(PMBATTERYTURNON_ID, new ParameterSummary(PMBATTERYTURNON_MIN, PMBATTERYTURNON_MAX, PMBATTERYTURNON_STEP, DEF_FORMAT));
            _parameterDescriptors.Add(PMBATTERYGUARD_ID, new ParameterSummary(PMBATTERYGUARD_MIN, PMBATTERYGUARD_MAX, PMBATTERYGUARD_STEP, DEF_FORMAT));
            _parameterDescriptors.Add(PMBATTERYTOMAIN_ID, new ParameterSummary(PMBATTERYTOMAIN_MIN, PMBATTERYTOMAIN_MAX, PMBATTERYTOMAIN_STEP, DEF_FORMAT));
            _parameterDescriptors.Add(PMMAINTOBATTERY_ID, new ParameterSummary(PMMAINTOBATTERY_MIN, PMMAINTOBATTERY_MAX, PMMAINTOBATTERY_STEP, DEF_FORMAT));
            _parameterDescriptors.Add(ALC_UP_ID, new ParameterSummary(ALC_UP_MIN, ALC_UP_MAX, ALC_STEP, "0"));
            _parameterDescriptors.Add(ALC_DOWN_ID, new ParameterSummary(ALC_DOWN_MIN, ALC_DOWN_MAX, ALC_STEP, "0"));
            _parameterDescriptors.Add(GAIN_ID, new ParameterSummary(GAIN_MIN, GAIN_MAX, GAIN_STEP, GAIN_FORMAT));
            _parameterDescriptors.Add(LOWPOWLEVEL_ID, new ParameterSummary(LPOW_MIN, LPOW_MAX, LPOW_STEP, LPOW_FORMAT));
            // RETURNLOSS_ID reuses the LPOW limits, giving 0 to 50 in steps of 1.
            _parameterDescriptors.Add(RETURNLOSS_ID, new ParameterSummary(LPOW_MIN, LPOW_MAX, LPOW_STEP, LPOW_FORMAT));
            _parameterDescriptors.Add(MUTELEVEL_ID, new ParameterSummary(MUTE_MIN, MUTE_MAX, MUTE_STEP, MUTE_FORMAT));
            _parameterDescriptors.Add(MUTETIME_ID, new ParameterSummary(MUTETIME_MIN, MUTETIME_MAX, MUTETIME_STEP, MUTETIME_FORMAT));
            // Both trap intervals use literal bounds of 0 to 1209600 in whole steps rather than
            // fields.
            _parameterDescriptors.Add(TRAPHBINT_ID, new ParameterSummary(0, 1209600, 1, "0"));
            _parameterDescriptors.Add(TRAPFAILINT_ID, new ParameterSummary(0, 1209600, 1, "0"));
            // The frequency entries have a literal step of 25, and SetValue supplies their bounds.
            _parameterDescriptors.Add(FREQUP_ID, new ParameterSummary(UPFREQ_MIN, UPFREQ_MAX, 25, DEF_FORMAT));
            _parameterDescriptors.Add(FREQDOWN_ID, new ParameterSummary(DOWNFREQ_MIN, DOWNFREQ_MAX, 25, DEF_FORMAT));
            _parameterDescriptors.Add(SENSOROFFSET_ID, new ParameterSummary(FAC_SENSOROFFSET_MIN, FAC_SENSOROFFSET_MAX, FAC_SENSOROFFSET_STEP, FAC_SENSOROFFSET_FORMAT));
            _parameterDescriptors.Add(SENSORSENS_ID, new ParameterSummary(FAC_SENSORSENS_MIN, FAC_SENSORSENS_MAX, FAC_SENSORSENS_STEP, FAC_SENSORSENS_FORMAT));
            _parameterDescriptors.Add(ERROR_INT_ID, new ParameterSummary(ERROR_INT_MIN, ERROR_INT_MAX, ERROR_INT_STEP, ERROR_INT_FORMAT));
            _parameterDescriptors.Add(ERROR_INT_HB_ID, new ParameterSummary(ERROR_INT_HB_MIN, ERROR_INT_HB_MAX, ERROR_INT_HB_STEP, ERROR_INT_HB_FORMAT));
        }

        #endregion

        #region listablephys

        /// <summary>
        /// Static fields that point at the predefined WPF brushes. The names do not always match
        /// the colour: YELLOW is Khaki, GRAY is LightGray, DARKGRAY is Silver and BROWN is
        /// SandyBrown. The fields are not readonly, so reassigning one changes it for every user.
        /// </summary>
        public static System.Windows.Media.SolidColorBrush RED = System.Windows.Media.Brushes.Red;
        public static System.Windows.Media.SolidColorBrush GREEN = System.Windows.Media.Brushes.Green;
        public static System.Windows.Media.SolidColorBrush BLACK = System.Windows.Media.Brushes.Black;
        public static System.Windows.Media.SolidColorBrush ORANGE = System.Windows.Media.Brushes.Orange;
        public static System.Windows.Media.SolidColorBrush GRAY = System.Windows.Media.Brushes.LightGray;
        public static System.Windows.Media.SolidColorBrush WHITE = System.Windows.Media.Brushes.White;
        public static System.Windows.Media.SolidColorBrush YELLOW = System.Windows.Media.Brushes.Khaki;
        public static System.Windows.Media.SolidColorBrush DARKGRAY = System.Windows.Media.Brushes.Silver;
        public static System.Windows.Media.SolidColorBrush INACTIVE = System.Windows.Media.Brushes.WhiteSmoke;
        public static System.Windows.Media.SolidColorBrush BROWN = System.Windows.Media.Brushes.SandyBrown;

        #endregion

        #region PASSWORD MANAGEMENT

        /// <summary>
        /// WPF pack URIs that point at images inside this assembly's resources.
        /// </summary>
        public const string OffIMG = "pack://application:,,,/DEVICE_BRDF38;component/UserControls/Images/cross.png";
        public const string OnIMG = "pack://application:,,,/DEVICE_BRDF38;component/UserControls/Images/tick.png";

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
        public const string FIRSTTIMESETUP_STR = "This device has not had its user configuration changed from factory defaults.\n" +
                                          "Device parameters can be monitored, but not changed in this state.\n" +
                                          "To enable write access, please perform the first-time setup procedure. ";
        /// <summary>
        /// Checks the old key first, then the new key, then the match. It returns true only when
        /// all three pass, and then msg is empty. A key must be longer than 7 characters, so 8 is
        /// the minimum. The flags come back as follows: old key too short gives ok1 false with ok2
        /// and ok3 true; new key too short gives ok1 true with ok2 and ok3 false; a mismatch gives
        /// ok1 and ok2 true with ok3 false; success gives ok1 and ok2 true with ok3 false. A null
        /// key throws when its Length is read.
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
                    // Equals is an ordinal, case-sensitive compare, so 'Secret12' and 'secret12'
                    // do not match.
                    if (newPw.Equals(newPw2))
                    {
                        msg = "";
                        return true;
                    }
                    msg = "Error: the 'New key' and 'Confirm new key' fields do not match. The password was not changed!";
                }
                else
                {
                    msg = "New key must be at least 8 characters!";
                }
            }
            else
            {
                ok2 = true;
                ok3 = true;
                msg = "Old key must be at least 8 characters!";
            }
            return false;
        }

        #endregion

        #region CONFIG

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

        /// <summary>
        /// These values match the ints that the alarm converters below return.
        /// </summary>
        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;

        /// <summary>
        /// String field IDs used as paramID or fieldID in the methods below. Only IDs registered in
        /// FillParameterDescriptors have a range; any other ID gets the DEF_ fallbacks.
        /// </summary>
        public const string TRAPMASK_ID = "TRAPMASK";
        public const string ADAPGAINEN_ID = "ADAPGAINEN";
        public const string ADAPGAINLEVEL_ID = "ADAPGAINLEVEL";
        public const string RFPOWEREN_ID = "RFPOWEN";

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
        public const string GAIN_ID = "GAIN";
        public const string ALC_UP_ID = "ALCUP";
        public const string ALC_DOWN_ID = "ALCDOWN";
        public const string OVERDPROT_ID = "OVERP";
        public const string LOWPOW_ID = "LPOW";
        public const string LOWPOWLEVEL_ID = "LPOWL";
        public const string RETURNLOSS_ID = "RLOSS";

        public const string MUTE_ID = "MUTE";
        public const string MUTELEVEL_ID = "MUTEL";
        public const string MUTETIME_ID = "MUTES";

        public const string FREQUP_ID = "FREQUP";
        public const string FREQDOWN_ID = "FREQDOWN";

        public const string PMMAINTOBATTERY_ID = "PMMTB";
        public const string PMBATTERYTOMAIN_ID = "PMBTM";
        public const string PMBATTERYGUARD_ID = "PMBGU";
        public const string PMBATTERYTURNON_ID = "PMBTO";
        public const string PMBATTERYSWITCHOFFTIME_ID = "PMBSOT";

        //Frequency Code and AC parameters
        public const string FREQCODE_ID = "FREQCODE";
        public const string FREQC1UP_ID = "FREQC1UP";
        public const string FREQC2UP_ID = "FREQC2UP";
        public const string FREQC1DOWN_ID = "FREQC1DOWN";
        public const string FREQC2DOWN_ID = "FREQC2DOWN";
        public const string BANDWIDTH_ID = "SETBANDWIDTH";
        public const string DUMMYVOLT_ID = "DUMMYVOLT";

        public const string DUMMYDB_ID = "DUMMYDB";
        public const string DUPLEXD_ID = "DUPLEXDISTANCE";

        public const string SERVICE_ATTEN_ID = "SERATT";
        public const string FAC_ALCVOLT_ID = "FACALC";
        public const string FAC_MUTEVOLT_ID = "FACMUTE";

        public const string SENSORSENS_ID = "SENSORSENS";
        public const string SENSOROFFSET_ID = "SENSOROFFSET";

        public const string ERROR_INT_ID = "ERRINT";
        public const string ERROR_INT_HB_ID = "ERRINTHB";

        #region FACTORY
        public const string PDCOMP_LEVEL_ID = "PDCOMPLEVEL";
        #endregion

        #endregion

        #region VALIDATION

        /// <summary>
        /// The rangeID values that GetParam recognises; any other string makes it return 0.
        /// </summary>
        public const string RangeMin = "MIN";
        public const string RangeMax = "MAX";
        public const string RangeStep = "STEP";

        #region FIELD PARAMETERS

        /// <summary>
        /// Instance defaults that the constructor copies into _parameterDescriptors. A double field
        /// without an initializer is 0, so FAC_SENSORSENS_MIN, PDCOMP_LEVEL_MIN and the other bare
        /// _MIN fields give a lower bound of 0.
        /// </summary>
        double FAC_SENSORSENS_MIN;
        string FAC_SENSORSENS_FORMAT = "0.00";
        double FAC_SENSORSENS_MAX = 2;
        double FAC_SENSORSENS_STEP = 0.01;

        double FAC_SENSOROFFSET_MIN = -3;
        string FAC_SENSOROFFSET_FORMAT = "0.00";
        double FAC_SENSOROFFSET_MAX = 3;
        double FAC_SENSOROFFSET_STEP = 0.01;

        double PDCOMP_LEVEL_MIN;
        string PDCOMP_LEVEL_FORMAT = "0.000";
        double PDCOMP_LEVEL_MAX = 5.1; //dB
        double PDCOMP_LEVEL_STEP = 0.0392156862745098;

        double SERVICE_ATTEN_MIN;
        string SERVICE_ATTEN_FORMAT = "0.00";
        double SERVICE_ATTEN_MAX = 6.5; //dB max
        double SERVICE_ATTEN_STEP = 0.5;

        double FAC_ALCVOLT_MIN;
        string FAC_ALCVOLT_FORMAT = "0.00";
        double FAC_ALCVOLT_MAX = 5;
        double FAC_ALCVOLT_STEP = 0.01;

        double FAC_MUTEVOLT_MIN;
        string FAC_MUTEVOLT_FORMAT = "0.00";
        double FAC_MUTEVOLT_MAX = 5;
        double FAC_MUTEVOLT_STEP = 0.01;

        string ERROR_INT_FORMAT = "0";
        double ERROR_INT_MIN = 1;
        double ERROR_INT_MAX = 1440;
        double ERROR_INT_STEP = 1;

        string ERROR_INT_HB_FORMAT = "0";
        double ERROR_INT_HB_MIN = 1;
        double ERROR_INT_HB_MAX = 10080;
        double ERROR_INT_HB_STEP = 1;

        /// <summary>
        /// Fallbacks for unregistered IDs: the min, max and step are all 0, and the format shows
        /// two decimals.
        /// </summary>
        double DEF_MIN;
        double DEF_MAX;
        double DEF_STEP;
        string DEF_FORMAT = "0.00";

        //Frequency Code and AC parameters
        double DUMMYVOLT_MIN;
        string DUMMYVOLT_FORMAT = "0.00";
        double DUMMYVOLT_MAX = 10;
        double DUMMYVOLT_STEP = 0.01;

        string DUMMYDB_FORMAT = "0";
        double DUMMYDB_MIN = -100;
        double DUMMYDB_MAX = 100;
        double DUMMYDB_STEP = 1;

        double ADAPGAINLEVEL_MIN;
        string ADAPGAINLEVEL_FORMAT = "0";
        double ADAPGAINLEVEL_MAX = 40;
        double ADAPGAINLEVEL_STEP = 1;

        string FREQC_FORMAT = "0";
        double FREQC_MIN = -127;
        double FREQC_MAX = 127;
        double FREQC_STEP = 1;

        double DUPLEXD_MIN;
        string DUPLEXD_FORMAT = "0";
        double DUPLEXD_MAX = 50000;
        double DUPLEXD_STEP = 1;

        double PMBATTERYSWITCHOFFTIME_MIN = 1;
        double PMBATTERYSWITCHOFFTIME_MAX = 3600;
        double PMBATTERYSWITCHOFFTIME_STEP = 1;
        string PMBATTERYSWITCHOFFTIME_FORMAT = "0";

        /// <summary>
        /// These battery limits have no format of their own; FillParameterDescriptors gives
        /// PMBATTERYTURNON, PMBATTERYGUARD, PMBATTERYTOMAIN and PMMAINTOBATTERY the two-decimal
        /// DEF_FORMAT.
        /// </summary>
        double PMBATTERYTURNON_MIN = 18;
        double PMBATTERYTURNON_MAX = 30;
        double PMBATTERYTURNON_STEP = 0.1;

        double PMBATTERYGUARD_MIN = 18;
        double PMBATTERYGUARD_MAX = 30;
        double PMBATTERYGUARD_STEP = 0.1;

        double PMBATTERYTOMAIN_MIN = 18;
        double PMBATTERYTOMAIN_MAX = 30;
        double PMBATTERYTOMAIN_STEP = 0.1;

        double PMMAINTOBATTERY_MIN = 18;
        double PMMAINTOBATTERY_MAX = 30;
        double PMMAINTOBATTERY_STEP = 0.1;

        double ALC_UP_MIN = -40;
        double ALC_UP_MAX = 5;
        double ALC_DOWN_MIN;
        double ALC_DOWN_MAX = 40;
        double ALC_STEP = 1;

        double GAIN_MIN = 40;
        double GAIN_MAX = 65;
        double GAIN_STEP = 1;
        string GAIN_FORMAT = "0";

        double LPOW_MIN;
        double LPOW_MAX = 50;
        double LPOW_STEP = 1;
        string LPOW_FORMAT = "0";

        double MUTE_MIN = -120;
        double MUTE_MAX = -40;
        double MUTE_STEP = 1;
        string MUTE_FORMAT = "0";

        double MUTETIME_MIN; double MUTETIME_MAX = 20;
        double MUTETIME_STEP = 1;
        string MUTETIME_FORMAT = "0";

        /// <summary>
        /// The frequency bounds stay 0 until SetValue handles FREQCODE_ID, and FREQ_BW is set only
        /// by SetValue for BANDWIDTH_ID.
        /// </summary>
        double UPFREQ_MAX; double UPFREQ_MIN;
        double DOWNFREQ_MAX; double DOWNFREQ_MIN; double FREQ_BW;

        #endregion

        /// <summary>
        /// This checks for a null dictionary, so it returns false instead of throwing when the
        /// descriptors were never built.
        /// </summary>
        public bool IsConfigField(string fieldid)
        {
            return _parameterDescriptors != null && _parameterDescriptors.ContainsKey(fieldid);
        }

        /// <summary>
        /// An unknown ID is ignored and the result is true either way, so the return value does not
        /// show whether a range changed.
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

        /// <summary>
        /// The base class returns false for every feature ID; a derived class overrides this method
        /// to report support.
        /// </summary>
        public virtual bool IsFeatureSupported(int featureID)
        {
            return false;
        }

        /// <summary>
        /// The link, range and options arguments are not used, so the result depends on fieldID
        /// alone.
        /// </summary>
        public virtual string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
                return _parameterDescriptors[fieldID].Format;
            else return DEF_FORMAT;
        }

        /// <summary>
        /// An unregistered ID returns DEF_MAX, which is 0. Like GetMin and GetStep, this indexes
        /// _parameterDescriptors directly, so the constructor must have built the dictionary first.
        /// </summary>
        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
                return _parameterDescriptors[fieldID].MaxValue;
            return DEF_MAX;
        }

        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            if (_parameterDescriptors.ContainsKey(fieldID))
                return _parameterDescriptors[fieldID].MinValue;
            return DEF_MIN;
        }

        /// <summary>
        /// Dispatches on rangeID to the matching getter. With the defaults, GetParam(GAIN_ID, x,
        /// RangeMax) returns 65, and an unrecognised rangeID such as 'FORMAT' returns 0. options
        /// are not passed on to the getter.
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
                return _parameterDescriptors[fieldID].StepValue;
            else return DEF_STEP;
        }

        /// <summary>
        /// Only FREQCODE_ID and BANDWIDTH_ID change state; any other ID leaves everything as it is.
        /// The result is true in every case, including when the bandwidth text fails to parse.
        /// </summary>
        public bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            switch (paramID)
            {
                case FREQCODE_ID:
                    // The returned dictionary must contain FREQDOWN1MIN, FREQUP1MIN and BANDWIDTH,
                    // because a missing key makes the indexer throw KeyNotFoundException. Each
                    // value is scaled by 1000, and each max is the min plus the bandwidth: with
                    // FREQDOWN1MIN 925 and BANDWIDTH 35, DOWNFREQ_MIN is 925000 and DOWNFREQ_MAX
                    // is 960000.
                    Dictionary<string, double> paramdic = HelperClass.ProcessCountryCode(paramvalue);
                    DOWNFREQ_MIN = (paramdic["FREQDOWN1MIN"] * 1000);
                    DOWNFREQ_MAX = (paramdic["FREQDOWN1MIN"] * 1000) + (paramdic["BANDWIDTH"] * 1000);
                    UPFREQ_MAX = (paramdic["FREQUP1MIN"] * 1000) + (paramdic["BANDWIDTH"] * 1000);
                    UPFREQ_MIN = (paramdic["FREQUP1MIN"] * 1000);
                    // Writing the bounds into the descriptors is what makes them visible to
                    // GetMin, GetMax and ValidateDecimal, since those methods do not read the
                    // fields.
                    SetMinValue(FREQDOWN_ID, DOWNFREQ_MIN);
                    SetMaxValue(FREQDOWN_ID, DOWNFREQ_MAX);
                    SetMinValue(FREQUP_ID, UPFREQ_MIN);
                    SetMaxValue(FREQUP_ID, UPFREQ_MAX);
                    break;
                case BANDWIDTH_ID:
                    double bw = 0;
                    // A failed parse sets bw to 0, so FREQ_BW becomes 0. For example, '35' gives
                    // 35000.
                    double.TryParse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out bw);
                    FREQ_BW = bw * 1000;
                    break;
                case "factory":
                    break;
            }
            return true;
        }

        public bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params object[] options)
        {
            return true;
        }

        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the eight listed IDs are parsed and normalised. Any other ID returns true with the
        /// text unchanged, so its range is not enforced here.
        /// </summary>
        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            decimal b = new decimal();
            validvalue = string.Empty;
            switch (fieldID)
            {
                case PMMAINTOBATTERY_ID:
                case PMBATTERYTOMAIN_ID:
                case PMBATTERYGUARD_ID:
                case PMBATTERYTURNON_ID:
                case PMBATTERYSWITCHOFFTIME_ID:
                case ADAPGAINLEVEL_ID:
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                    // AllowDecimalPoint on its own rejects signs, spaces, exponents and group
                    // separators, so '-3', ' 20' and '1,000' return false and leave validvalue
                    // empty. Because the culture is invariant, '25,5' fails as well.
                    if (decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out b))
                    {
                        validvalue = ValidateDecimal(fieldID, b);
                        return true;
                    }
                    else
                        return false;
                default:
                    validvalue = paramvalue;
                    return true;
            }
        }

        public bool ValidateValue(int paramID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clamps the value to [min, max], snaps it down to the step grid counted from min, then
        /// formats it. For PMBATTERYTURNON_ID (18 to 30, step 0.1, format 0.00), 25.37 stays in
        /// range; (25.37-18)/0.1 = 73.7 truncates to 73, and 18 + 7.3 = 25.3, giving '25.30'. An
        /// input of 40 clamps to 30 and gives '30.00'. The ID needs a registered, non-zero step,
        /// because a DEF_STEP of 0 would make the decimal division throw.
        /// </summary>
        private string ValidateDecimal(string paramID, decimal actvalue, params object[] options)
        {
            decimal tmpDec = new decimal();
            decimal validValue = new decimal();
            tmpDec = (double)actvalue < GetMin(paramID, string.Empty, string.Empty) ? (decimal)GetMin(paramID, string.Empty, string.Empty) : actvalue; //gecerli aralıgına getir
            tmpDec = (double)tmpDec > GetMax(paramID, string.Empty, string.Empty) ? (decimal)GetMax(paramID, string.Empty, string.Empty) : tmpDec;
            // The int cast truncates. Since tmpDec is at least min here, the quotient is
            // non-negative, so this rounds down, and a clamped max that is off the grid drops to
            // the last grid point below it.
            tmpDec = (decimal)GetMin(paramID, string.Empty, string.Empty) + (((int)((tmpDec - (decimal)GetMin(paramID, string.Empty, string.Empty)) / (decimal)GetStep(paramID, string.Empty, string.Empty)))
                * (decimal)GetStep(paramID, string.Empty, string.Empty));
            validValue = tmpDec;
            // The invariant culture keeps a dot as the decimal separator whatever the machine
            // locale.
            return validValue.ToString(GetFormat(paramID, string.Empty, string.Empty), CultureInfo.InvariantCulture);
        }

        #endregion

        #region CONVERTERS

        /// <summary>
        /// Like the other converters, this calls ToString on o, so a null o throws, and Trim('\0')
        /// removes NUL padding at either end. int.TryParse sets rd to 0 on failure, so a
        /// non-numeric or fractional value such as '1.0' reads as 0 and shows OFF. 255 is the only
        /// code shown as ERROR.
        /// </summary>
        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return OFF_STR;
                case 1:
                    return ON_STR;
                case 255:
                    return "ERROR";
                default:
                    return "N/A";
            }
        }

        public static string InActiveConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return INACTIVE_STR;
                case 1:
                    return ACTIVE_STR;
                default:
                    return "N/A";
            }
        }

        public static string InConnectedConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return NOTCONNECTED_STR;
                case 1:
                    return CONNECTED_STR;
                default:
                    return "N/A";
            }
        }

        public static string InLockUnlockConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return "UNLOCKED";
                case 1:
                    return "LOCKED";
                case 2:
                    return DISABLED_STR;
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Codes 2 and 4 share one label, and any code outside 0 to 4 shows N/A.
        /// </summary>
        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return "NO OVERDRIVE";
                case 1:
                    return "WARNING";
                case 2:
                case 4:    //after upgrade default state becomes 4
                    return "OVERDRIVE OVER 30 min";
                case 3:
                    return "OVERDRIVE (trying)";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Returns an alarm level in line with NOALARM, WARNING and ERROR. Code 1 is a warning;
        /// codes 2, 3 and 4 are errors; 0 and any unknown or unparsable value mean no alarm.
        /// </summary>
        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 2;
                case 4:    //after upgrade default state becomes 4
                    return 2;
                default:
                    return 0;
            }
        }

        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return DISABLED_STR;
                case 1:
                    return ENABLED_STR;
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Rounds rather than truncates, with ties going to the even integer: '2.5' gives '2',
        /// '3.5' gives '4' and '2.7' gives '3'. Text that does not parse gives '0'.
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            double rd = 0;
            double.TryParse(stat, NumberStyles.Number, CultureInfo.InvariantCulture, out rd);
            return ((int)Math.Round(rd, MidpointRounding.ToEven)).ToString();
        }

        /// <summary>
        /// Rounds to one decimal with ties to even, as the value is stored in binary: '3.14159'
        /// gives '3.1' and '2.25' gives '2.2'. ToString uses the current culture, so the Replace
        /// turns a decimal comma into a dot. NumberStyles.Number accepts group separators, so
        /// '1,234.56' gives '1234.6'. Unparsable text gives '-'.
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            double num = 0;
            if (double.TryParse(stat, NumberStyles.Number, CultureInfo.InvariantCulture, out num))
                return Math.Round(num, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
            else return "-";
        }

        /// <summary>
        /// Works like the method above but keeps two decimals and rounds ties away from zero, so
        /// '2.125' gives '2.13'.
        /// </summary>
        public static string LimitDecPlacesConverter2(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            double num = 0;
            if (double.TryParse(stat, NumberStyles.Number, CultureInfo.InvariantCulture, out num))
                return Math.Round(num, 2, MidpointRounding.AwayFromZero).ToString("0.00").Replace(',','.');
            else return "-";
        }

        /// <summary>
        /// Decodes the device form, in which a value above 128 stands for a negative number offset
        /// from 128: 130 gives -2 and 255 gives -127. Values from 0 to 128 come back unchanged.
        /// </summary>
        public static string InFreqCorrectionConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            if (rd > 128)
                return (-(rd - 128)).ToString();
            else return rd.ToString();
        }

        /// <summary>
        /// Reverses the decoder: -5 gives 133 and 5 gives 5. Every value in the FREQC range of -127
        /// to 127 therefore round-trips through both methods.
        /// </summary>
        public static string OutFreqCorrectionConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            if (rd < 0)
                return ((rd * -1) + 128).ToString();
            else return rd.ToString();
        }

        public static string InLowOkConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return "LOW";
                case 1:
                    return "OK";
                default:
                    return "N/A";
            }
        }
        public static string InRelayConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return "MAIN";
                case 1:
                    return "UPS";
                default:
                    return "N/A";
            }
        }

        public static string InPamConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return "OK";
                case 1:
                    return "VSWR";
                case 2:
                    return "OVERPOWER";
                case 3:
                    return OFF_STR;
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Each of the codes 1, 2 and 3 maps to level 2, while 0 and unknown codes map to 0.
        /// </summary>
        public static int PamAlarmConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return 0;
                case 1:
                    return 2;
                case 2:
                    return 2;
                case 3:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The starting value of 1 does not survive a failed parse, because int.TryParse writes 0
        /// on failure. So non-numeric input returns level 2, just as a real 0 does, and any other
        /// number returns 0.
        /// </summary>
        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 1;
            int.TryParse(stat, out rd);
            if (rd == 0)
                return 2;
            else return 0;
        }

        /// <summary>
        /// Only an exact 1 returns level 2; 0, other numbers and unparsable text all return 0.
        /// </summary>
        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 1;
            int.TryParse(stat, out rd);
            if (rd == 1)
                return 2;
            else return 0;
        }

        /// <summary>
        /// Codes 1 to 4 give 'Slave n'. Anything else, including 0 and unparsable text, gives
        /// 'Slave ' with a trailing space.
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

        /// <summary>
        /// Removes NUL padding from both ends and then trailing whitespace; leading whitespace is
        /// kept.
        /// </summary>
        public static string TrimEndConverter(object o, params object[] parameters)
        {
            return o.ToString().Trim('\0').TrimEnd();
        }

        #endregion
    }
}
