/*
 * Supplies the BRNL13 parameter metadata behind the IParam interface: for each string field ID it
 * gives a numeric format string, a minimum, a maximum and a step. ValidateDecimal combines these
 * four to clamp a typed value, snap it to the step grid and format it back to text. SetValue must
 * feed device state into an instance before ranges are read: the country frequency code and the
 * bandwidth fix the up and down frequency limits, and the "factory" value moves the mute-time
 * minimum. A static dictionary, shared by all instances and filled by each constructor, marks
 * which field IDs are configuration fields. Static converters parse raw device values and turn
 * them into display strings or NOALARM/WARNING/ERROR levels, and PasswordValidator checks
 * key-change input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using CommonHelpers;

namespace DEVICE_BRNL13
{
    public partial class BRNL13Parameters : EllaNix.IParam
    {
        /// <summary>
        /// Runs three checks in order: old key length, new key length, then whether the two new
        /// entries match. The first check that fails decides the message and the false result. Each
        /// length test is Length &gt; 7, so 8 characters pass and 7 fail. A null oldPw or newPw
        /// throws NullReferenceException on Length. On success msg is empty, ok1 and ok2 are true
        /// and ok3 is false.
        /// </summary>
        public static bool PasswordValidator(string oldPw, string newPw, string newPw2, out bool ok1, out bool ok2, out bool ok3, out string msg)
        {
            // Out parameters must be assigned on every path; starting all three at false means
            // each branch below sets only the flags it changes.
            ok1 = false;
            ok2 = false;
            ok3 = false;
            if (oldPw.Length > 7)
            {
                ok1 = true;
                if (newPw.Length > 7)
                {
                    ok2 = true;
                    // string.Equals is ordinal and case-sensitive, so "Abcdefgh" and "abcdefgh" do
                    // not match; a null newPw2 makes this false rather than throwing.
                    if (newPw.Equals(newPw2))
                    {
                        msg = "";
                        return true;
                    }
                    else
                    {
                        // Reached with ok1 and ok2 true and ok3 false.
                        msg = "Error: the 'New key' and 'Confirm new key' fields do not match. The password was not changed!";
                        return false;
                    }
                }
                else
                {
                    // Reached with ok1 true and ok2 and ok3 false.
                    msg = "New key must be at least 8 characters!";
                    return false;
                }
            }
            else
            {
                // When the old key is too short, the new-key checks are not run at all, so a short
                // or mismatched new key is not reported here; ok1 stays false while ok2 and ok3
                // are set true.
                ok2 = true;
                ok3 = true;
                msg = "Old key must be at least 8 characters!";
                return false;
            }
        }

        /// <summary>
        /// Static and reassignable brushes shared by all users of the class; some names differ from
        /// the brush they hold, since GRAY is LightGray.
        /// </summary>
        public static SolidColorBrush RED = Brushes.Red, GREEN = Brushes.Green, BLACK = Brushes.Black, ORANGE = Brushes.Orange, GRAY = Brushes.LightGray;
        /// <summary>
        /// Here YELLOW is Khaki, DARKGRAY is Silver and INACTIVE is WhiteSmoke, so a colour change
        /// must follow the brush, not the name.
        /// </summary>
        public static SolidColorBrush WHITE = Brushes.White, YELLOW = Brushes.Khaki, DARKGRAY = Brushes.Silver, INACTIVE = Brushes.WhiteSmoke;

        /// <summary>
        /// Static, so one key set serves every instance; it stays null until the first constructor
        /// runs, which IsConfigField allows for. Every value is true, and only key presence is ever
        /// tested.
        /// </summary>
        public static Dictionary<string, bool> ConfigParametersDic;

        /// <summary>
        /// Integer feature IDs; IsFeatureSupported returns false whatever ID it receives, so
        /// passing any of these through it gives false.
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
        public const int FEAT_TESTSYNTHESIZER = 24;
        public const int FEAT_AUTOSHUTDOWN = 25;
        public const int FEAT_INDEPENDENTCHANNELGAIN = 26;
        public const int FEAT_ADAPGAINMAXGAIN = 27;


        #region TowerSetupText
        /// <summary>
        /// Resource locations of the off and on images inside this assembly's UserControls/Images
        /// folder.
        /// </summary>
        public const string OffIMG = "pack://application:,,,/DEVICE_BRNL13;component/UserControls/Images/cross.png";
        public const string OnIMG = "pack://application:,,,/DEVICE_BRNL13;component/UserControls/Images/tick.png";

        /// <summary>
        /// User levels are digit strings, not integers, so they compare only against strings such
        /// as "2", not against the number 2.
        /// </summary>
        public const string RO_USER = "0"; // = "Read-only Operator";
        public const string RW_USER = "1"; // = "Installer";
        public const string SA_USER = "2"; // = "System Administrator";
        public const string FA_USER = "3"; // = "Factory Setup";

        #region Privileges
        /// <summary>
        /// Privilege codes as integers from 0 to 4.
        /// </summary>
        public const int PRIV_NA = 0;
        public const int PRIV_RO = 1;
        public const int PRIV_WO = 2;
        public const int PRIV_RW = 3;
        public const int PRIV_AD = 4;
        #endregion

        #region ModulePages
        public const string PAGE_FAC = "FAC";
        #endregion
        #endregion

        #region generalText
        /// <summary>
        /// The embedded \n sequences split this message into three lines.
        /// </summary>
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
        #endregion

        #region Alarm Types
        /// <summary>
        /// Levels returned by the alarm converters at the end of the class; among them only
        /// OverdriveAlarmConverter ever returns WARNING.
        /// </summary>
        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;
        #endregion

        #region dictionary parameter naming
        /// <summary>
        /// Field IDs matched by the switch statements below. The constructor registers only some of
        /// them as config fields, so TRAPMASK_ID, MODULE_CONNECTED, FREQCODE_ID, the FREQC IDs,
        /// BANDWIDTH_ID, the DUMMY IDs, DUPLEXD_ID, the FAC IDs and the MODEM IDs all make
        /// IsConfigField return false.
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
        /// <summary>
        /// FREQCODE_ID and BANDWIDTH_ID have no ranges of their own; SetValue uses them to fix the
        /// limits that GetMin and GetMax report for FREQUP_ID and FREQDOWN_ID.
        /// </summary>
        public const string FREQCODE_ID = "FREQCODE";
        public const string FREQC1UP_ID = "FREQC1UP";
        public const string FREQC2UP_ID = "FREQC2UP";
        public const string FREQC1DOWN_ID = "FREQC1DOWN";
        public const string FREQC2DOWN_ID = "FREQC2DOWN";
        public const string BANDWIDTH_ID = "SETBANDWIDTH";
        public const string DUMMYVOLT_ID = "DUMMYVOLT";
        public const string DUMMYDB_ID = "DUMMYDB";
        public const string DUMMYCELSIUS_ID = "DUMMYCELSIUS";
        public const string DUPLEXD_ID = "DUPLEXDISTANCE";
        public const string FAC_ALCVOLT_ID = "FACALC";
        public const string FAC_MUTEVOLT_ID = "FACMUTE";
        public const string MODEM_MINSMSINTERVAL = "SMSMININTERVAL";
        public const string MODEM_SMSALARMINTERVAL = "SMSALARMINTERVAL";
        public const string MODEM_SMSHEARTBEATINTERVAL = "SMSHEARTBEATINTERVAL";
        #endregion

        #region format
        /// <summary>
        /// Each field's metadata is four instance fields: a .NET custom numeric format string ("0"
        /// for whole numbers, "0.00" for two decimals), a minimum, a maximum and a step. GetFormat,
        /// GetMin, GetMax and GetStep read them. A minimum of 30 here means ValidateDecimal raises
        /// a typed 10 to 30.
        /// </summary>
        private string MODEM_MINSMSINTERVAL_FORMAT = "0";
        private double MODEM_MINSMSINTERVAL_MIN = 30;
        private double MODEM_MINSMSINTERVAL_MAX = 31536000;
        private double MODEM_MINSMSINTERVAL_STEP = 1;

        private string MODEM_SMSALARMINTERVAL_FORMAT = "0";
        private double MODEM_SMSALARMINTERVAL_MIN = 0;
        private double MODEM_SMSALARMINTERVAL_MAX = 31536000;
        private double MODEM_SMSALARMINTERVAL_STEP = 1;

        private string MODEM_SMSHEARTBEATINTERVAL_FORMAT = "0";
        private double MODEM_SMSHEARTBEATINTERVAL_MIN = 0;
        private double MODEM_SMSHEARTBEATINTERVAL_MAX = 31536000;
        private double MODEM_SMSHEARTBEATINTERVAL_STEP = 1;

        private string FAC_ALCVOLT_FORMAT = "0.00";
        private double FAC_ALCVOLT_MIN = 0;
        private double FAC_ALCVOLT_MAX = 5.00;
        private double FAC_ALCVOLT_STEP = 0.01;

        private string FAC_MUTEVOLT_FORMAT = "0.00";
        private double FAC_MUTEVOLT_MIN = 0;
        private double FAC_MUTEVOLT_MAX = 5.00;
        private double FAC_MUTEVOLT_STEP = 0.01;

        /// <summary>
        /// Fallbacks for IDs that no switch matches: format "0.00" and a zero minimum, maximum and
        /// step. ValidateDecimal divides by the step, so a field needs a nonzero step in GetStep
        /// before it joins the ValidateDecimal list in ValidateValue; otherwise the decimal
        /// division throws DivideByZeroException.
        /// </summary>
        private string DEF_FORMAT = "0.00";
        private double DEF_MIN = 0;
        private double DEF_MAX = 0;
        private double DEF_STEP = 0;

        private string DUMMYVOLT_FORMAT = "0.00";
        private double DUMMYVOLT_MIN = 0.00;
        private double DUMMYVOLT_MAX = 5.00;
        private double DUMMYVOLT_STEP = 0.01;

        /// <summary>
        /// Whole-number format with a symmetric range from -100 to 100.
        /// </summary>
        private string DUMMYDB_FORMAT = "0";
        private double DUMMYDB_MIN = -100;
        private double DUMMYDB_MAX = 100;
        private double DUMMYDB_STEP = 1;

        private string DUMMYCELSIUS_FORMAT = "0.00";
        private double DUMMYCELSIUS_MIN = -100;
        private double DUMMYCELSIUS_MAX = 100;
        private double DUMMYCELSIUS_STEP = 0.01;

        /// <summary>
        /// The step is 1 while the format shows two decimals, so ValidateDecimal turns 12.7 into
        /// "12.00".
        /// </summary>
        private string ADAPGAINLEVEL_FORMAT = "0.00";
        private double ADAPGAINLEVEL_MIN = 0.00;
        private double ADAPGAINLEVEL_MAX = 40;
        private double ADAPGAINLEVEL_STEP = 1;

        /// <summary>
        /// The range from -127 to 127 matches what InFreqCorrectionConverter can produce, where a
        /// raw 255 becomes -127.
        /// </summary>
        private string FREQC_FORMAT = "0";
        private double FREQC_MIN = -127;
        private double FREQC_MAX = 127;
        private double FREQC_STEP = 1;

        private string DUPLEXD_FORMAT = "0";
        private double DUPLEXD_MIN = 0;
        private double DUPLEXD_MAX = 50000;
        private double DUPLEXD_STEP = 1;

        /// <summary>
        /// The switch-off time has its own whole-number format, but the four PM threshold fields
        /// below have none, so GetFormat gives them DEF_FORMAT "0.00".
        /// </summary>
        private double PMBATTERYSWITCHOFFTIME_MIN = 1;
        private double PMBATTERYSWITCHOFFTIME_MAX = 3600;
        private double PMBATTERYSWITCHOFFTIME_STEP = 1;
        private string PMBATTERYSWITCHOFFTIME_FORMAT = "0";

        /// <summary>
        /// These four threshold ranges are identical: 18 to 30 in steps of 0.1. ValidateDecimal
        /// turns 24.37 into "24.30" and 35 into "30.00".
        /// </summary>
        private double PMBATTERYTURNON_MIN = 18;
        private double PMBATTERYTURNON_MAX = 30;
        private double PMBATTERYTURNON_STEP = 0.1;

        private double PMBATTERYGUARD_MIN = 18;
        private double PMBATTERYGUARD_MAX = 30;
        private double PMBATTERYGUARD_STEP = 0.1;

        private double PMBATTERYTOMAIN_MIN = 18;
        private double PMBATTERYTOMAIN_MAX = 30;
        private double PMBATTERYTOMAIN_STEP = 0.1;

        private double PMMAINTOBATTERY_MIN = 18;
        private double PMMAINTOBATTERY_MAX = 30;
        private double PMMAINTOBATTERY_STEP = 0.1;

        /// <summary>
        /// ALC up and down share ALC_STEP but have different maxima (30 and 40); their format is a
        /// literal "0" in GetFormat, not a field.
        /// </summary>
        private double ALC_UP_MIN = 0;
        private double ALC_UP_MAX = 30;
        private double ALC_DOWN_MIN = 0;
        private double ALC_DOWN_MAX = 40;
        private double ALC_STEP = 1;

        private double GAIN_MIN = 60;
        private double GAIN_MAX = 90;
        private double GAIN_STEP = 1;
        private string GAIN_FORMAT = "0";

        private double LPOW_MIN = 0;
        private double LPOW_MAX = 40;
        private double LPOW_STEP = 1;
        private string LPOW_FORMAT = "0";

        /// <summary>
        /// The mute level range is entirely negative, from -115 to -40, so a validator or spinner
        /// must accept signed input for it.
        /// </summary>
        private double MUTE_MIN = -115;
        private double MUTE_MAX = -40;
        private double MUTE_STEP = 1;
        private string MUTE_FORMAT = "0";

        /// <summary>
        /// MUTETIME_MIN is not fixed: SetValue's "factory" case sets it to 0 for the factory
        /// keyword and back to 1 for any other value.
        /// </summary>
        private double MUTETIME_MIN = 1;
        private double MUTETIME_MAX = 20;
        private double MUTETIME_STEP = 1;
        private string MUTETIME_FORMAT = "0";

        /// <summary>
        /// Frequency limits start at 0 and change only when SetValue receives FREQCODE_ID. Until
        /// then GetMin and GetMax for FREQUP_ID and FREQDOWN_ID are computed from zeros and
        /// FREQ_BW.
        /// </summary>
        private double UPFREQ_MAX;
        private double UPFREQ_MIN;
        private double DOWNFREQ_MAX;
        private double DOWNFREQ_MIN;

        /// <summary>
        /// Set by SetValue with BANDWIDTH_ID and already scaled by 1000; half of it is kept off
        /// each end of both frequency ranges.
        /// </summary>
        private double FREQ_BW;
        #endregion

        /// <summary>
        /// The factory user's keyword that the Core hands over as the "factory" value (CoreBRNL13's
        /// "ixvefen"); a device that shares these parameters names its own.
        /// </summary>
        protected virtual string FactoryKeyword { get { return "ixvefen"; } }

        /// <summary>
        /// Registers the config field IDs in the shared static dictionary, all with the value true.
        /// Every key is added only if it is missing, so constructing a second or later instance
        /// adds nothing new. Instance state such as the frequency limits is not touched here and
        /// keeps its field initialisers.
        /// </summary>
        public BRNL13Parameters()
        {
            // The dictionary is created by the first construction only; later instances reuse the
            // same object.
            if (ConfigParametersDic == null)
            {
                ConfigParametersDic = new Dictionary<string, bool>();
            }
            // The ContainsKey test is required because Dictionary.Add throws ArgumentException on
            // a duplicate key, which would happen from the second instance on.
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.ADAPGAINEN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.ADAPGAINEN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.ADAPGAINLEVEL_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.ADAPGAINLEVEL_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.RFPOWEREN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.RFPOWEREN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.DEFIP_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.DEFIP_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.DEFIPMASK_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.DEFIPMASK_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.DEFDHCP_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.DEFDHCP_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.DEFGATEWAY_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.DEFGATEWAY_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.DISCOVERY_EN))
            {
                ConfigParametersDic.Add(BRNL13Parameters.DISCOVERY_EN, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.MINSNMPVER_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.MINSNMPVER_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.GLOBALTRAPEN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.GLOBALTRAPEN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.HBTRAPEN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.HBTRAPEN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.TRAPFAILINT_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.TRAPFAILINT_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.TRAPHBINT_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.TRAPHBINT_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.TRAPEN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.TRAPEN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.TRAPCOMMUNITY_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.TRAPCOMMUNITY_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.TRAPTARGET_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.TRAPTARGET_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.REMARK_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.REMARK_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.GAIN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.GAIN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.ALC_UP_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.ALC_UP_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.ALC_DOWN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.ALC_DOWN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.OVERDPROT_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.OVERDPROT_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.LOWPOW_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.LOWPOW_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.LOWPOWLEVEL_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.LOWPOWLEVEL_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.MUTE_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.MUTE_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.MUTELEVEL_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.MUTELEVEL_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.MUTETIME_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.MUTETIME_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.FREQUP_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.FREQUP_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.FREQDOWN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.FREQDOWN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.PMMAINTOBATTERY_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.PMMAINTOBATTERY_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.PMBATTERYTOMAIN_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.PMBATTERYTOMAIN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.PMBATTERYGUARD_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.PMBATTERYGUARD_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.PMBATTERYTURNON_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.PMBATTERYTURNON_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(BRNL13Parameters.PMBATTERYSWITCHOFFTIME_ID))
            {
                ConfigParametersDic.Add(BRNL13Parameters.PMBATTERYSWITCHOFFTIME_ID, true);
            }
            
        }

        /// <summary>
        /// Checks if the featureID is supported, can be ignored, always false
        /// </summary>
        /// <param name="featureID"></param>
        /// <returns></returns>
        public bool IsFeatureSupported(int featureID)
        {
            return false;
        }

        /// <summary>
        /// Implements IParam interface GetFormat method
        /// </summary>
        /// <param name="fieldID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Matches on fieldID alone; linkID, rangeID and options are ignored. Unknown IDs,
            // including the four PM threshold IDs, get DEF_FORMAT "0.00".
            switch (fieldID)
            {
                case BRNL13Parameters.MODEM_MINSMSINTERVAL:
                    return MODEM_MINSMSINTERVAL_FORMAT;
                case BRNL13Parameters.MODEM_SMSALARMINTERVAL:
                    return MODEM_SMSALARMINTERVAL_FORMAT;
                case BRNL13Parameters.MODEM_SMSHEARTBEATINTERVAL:
                    return MODEM_SMSHEARTBEATINTERVAL_FORMAT;
                case BRNL13Parameters.DUPLEXD_ID:
                    return DUPLEXD_FORMAT;
                // ALC values are shown as whole numbers through a literal format rather than a
                // field.
                case BRNL13Parameters.ALC_UP_ID:
                case BRNL13Parameters.ALC_DOWN_ID:
                    return "0";
                case BRNL13Parameters.GAIN_ID:
                    return GAIN_FORMAT;
                case BRNL13Parameters.LOWPOWLEVEL_ID:
                    return LPOW_FORMAT;
                case BRNL13Parameters.MUTELEVEL_ID:
                    return MUTE_FORMAT;
                case BRNL13Parameters.MUTETIME_ID:
                    return MUTETIME_FORMAT;
                case BRNL13Parameters.FREQC1UP_ID:
                case BRNL13Parameters.FREQC2UP_ID:
                case BRNL13Parameters.FREQC1DOWN_ID:
                case BRNL13Parameters.FREQC2DOWN_ID:
                    return FREQC_FORMAT;
                case BRNL13Parameters.PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_FORMAT;
                case BRNL13Parameters.ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_FORMAT;
                case BRNL13Parameters.FREQDOWN_ID:
                case BRNL13Parameters.FREQUP_ID:
                    return "0";
                case BRNL13Parameters.DUMMYVOLT_ID:
                    return DUMMYVOLT_FORMAT;
                case BRNL13Parameters.DUMMYDB_ID:
                    return DUMMYDB_FORMAT;
                case BRNL13Parameters.DUMMYCELSIUS_ID:
                    return DUMMYCELSIUS_FORMAT;
                case BRNL13Parameters.FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_FORMAT;
                case BRNL13Parameters.FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_FORMAT;
                // Trap intervals are whole numbers; GetMax and GetStep also use literals for them
                // instead of fields.
                case BRNL13Parameters.TRAPHBINT_ID:
                case BRNL13Parameters.TRAPFAILINT_ID:
                    return "0";
                default:
                    return DEF_FORMAT;
            }
        }

        /// <summary>
        /// Implements IParam interface GetMax method
        /// </summary>
        /// <param name="fieldID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Matches on fieldID alone; most cases return the field's _MAX value, while the two
            // frequency cases are derived from the state that SetValue stored.
            switch (fieldID)
            {
                case BRNL13Parameters.MODEM_MINSMSINTERVAL:
                    return MODEM_MINSMSINTERVAL_MAX;
                case BRNL13Parameters.MODEM_SMSALARMINTERVAL:
                    return MODEM_SMSALARMINTERVAL_MAX;
                case BRNL13Parameters.MODEM_SMSHEARTBEATINTERVAL:
                    return MODEM_SMSHEARTBEATINTERVAL_MAX;
                case BRNL13Parameters.DUPLEXD_ID:
                    return DUPLEXD_MAX;
                case BRNL13Parameters.ALC_UP_ID:
                    return ALC_UP_MAX;
                case BRNL13Parameters.ALC_DOWN_ID:
                    return ALC_DOWN_MAX;
                case BRNL13Parameters.GAIN_ID:
                    return GAIN_MAX;
                case BRNL13Parameters.LOWPOWLEVEL_ID:
                    return LPOW_MAX;
                case BRNL13Parameters.MUTELEVEL_ID:
                    return MUTE_MAX;
                case BRNL13Parameters.MUTETIME_ID:
                    return MUTETIME_MAX;
                case BRNL13Parameters.PMMAINTOBATTERY_ID:
                    return PMMAINTOBATTERY_MAX;
                case BRNL13Parameters.PMBATTERYTOMAIN_ID:
                    return PMBATTERYTOMAIN_MAX;
                case BRNL13Parameters.PMBATTERYGUARD_ID:
                    return PMBATTERYGUARD_MAX;
                case BRNL13Parameters.PMBATTERYTURNON_ID:
                    return PMBATTERYTURNON_MAX;
                case BRNL13Parameters.PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_MAX;
                case BRNL13Parameters.FREQC1UP_ID:
                case BRNL13Parameters.FREQC2UP_ID:
                case BRNL13Parameters.FREQC1DOWN_ID:
                case BRNL13Parameters.FREQC2DOWN_ID:
                    return FREQC_MAX;
                // Example: FREQCODE gives UPFREQ_MIN 160000 and UPFREQ_MAX 162000, and BANDWIDTH
                // "0.5" gives FREQ_BW 500. The maximum is then 162000 - 250 = 161750, half a
                // bandwidth inside the band edge.
                case BRNL13Parameters.FREQUP_ID:
                    return UPFREQ_MAX - (FREQ_BW/2);
                case BRNL13Parameters.FREQDOWN_ID:
                    return DOWNFREQ_MAX - (FREQ_BW/2);
                case BRNL13Parameters.ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_MAX;
                case BRNL13Parameters.DUMMYVOLT_ID:
                    return DUMMYVOLT_MAX;
                case BRNL13Parameters.DUMMYDB_ID:
                    return DUMMYDB_MAX;
                case BRNL13Parameters.DUMMYCELSIUS_ID:
                    return DUMMYCELSIUS_MAX;
                case BRNL13Parameters.FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_MAX;
                case BRNL13Parameters.FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_MAX;
                // The trap-interval maximum is a literal here, not a field; GetMin has no case for
                // these IDs, so their minimum is DEF_MIN, which is 0.
                case BRNL13Parameters.TRAPHBINT_ID:
                case BRNL13Parameters.TRAPFAILINT_ID:
                    return 1209600;
                // Unknown IDs get a maximum of 0, the same as their minimum, so any range built
                // from these IDs collapses to the single value 0.
                default:
                    return DEF_MAX;
            }
        }

        /// <summary>
        /// Implements IParam interface GetMin method
        /// </summary>
        /// <param name="fieldID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Matches on fieldID alone and mirrors GetMax; IDs missing here, such as the trap
            // intervals, fall to DEF_MIN 0.
            switch (fieldID)
            {
                case BRNL13Parameters.MODEM_MINSMSINTERVAL:
                    return MODEM_MINSMSINTERVAL_MIN;
                case BRNL13Parameters.MODEM_SMSALARMINTERVAL:
                    return MODEM_SMSALARMINTERVAL_MIN;
                case BRNL13Parameters.MODEM_SMSHEARTBEATINTERVAL:
                    return MODEM_SMSHEARTBEATINTERVAL_MIN;
                case BRNL13Parameters.DUPLEXD_ID:
                    return DUPLEXD_MIN;
                case BRNL13Parameters.ALC_UP_ID:
                    return ALC_UP_MIN;
                case BRNL13Parameters.ALC_DOWN_ID:
                    return ALC_DOWN_MIN;
                case BRNL13Parameters.GAIN_ID:
                    return GAIN_MIN;
                case BRNL13Parameters.LOWPOWLEVEL_ID:
                    return LPOW_MIN;
                case BRNL13Parameters.MUTELEVEL_ID:
                    return MUTE_MIN;
                // Returns 0 or 1 depending on the last "factory" value given to SetValue, and 1 if
                // none was given.
                case BRNL13Parameters.MUTETIME_ID:
                    return MUTETIME_MIN;
                case BRNL13Parameters.PMMAINTOBATTERY_ID:
                    return PMMAINTOBATTERY_MIN;
                case BRNL13Parameters.PMBATTERYTOMAIN_ID:
                    return PMBATTERYTOMAIN_MIN;
                case BRNL13Parameters.PMBATTERYGUARD_ID:
                    return PMBATTERYGUARD_MIN;
                case BRNL13Parameters.PMBATTERYTURNON_ID:
                    return PMBATTERYTURNON_MIN;
                case BRNL13Parameters.PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_MIN;
                case BRNL13Parameters.FREQC1UP_ID:
                case BRNL13Parameters.FREQC2UP_ID:
                case BRNL13Parameters.FREQC1DOWN_ID:
                case BRNL13Parameters.FREQC2DOWN_ID:
                    return FREQC_MIN;
                case BRNL13Parameters.ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_MIN;
                // Same example: 160000 + 250 = 160250. If FREQ_BW is wider than the band, this
                // minimum ends up above the maximum from GetMax.
                case BRNL13Parameters.FREQUP_ID:
                    return UPFREQ_MIN + (FREQ_BW / 2);
                case BRNL13Parameters.FREQDOWN_ID:
                    return DOWNFREQ_MIN + (FREQ_BW / 2);
                case BRNL13Parameters.DUMMYVOLT_ID:
                    return DUMMYVOLT_MIN;
                case BRNL13Parameters.DUMMYDB_ID:
                    return DUMMYDB_MIN;
                case BRNL13Parameters.DUMMYCELSIUS_ID:
                    return DUMMYCELSIUS_MIN;
                case BRNL13Parameters.FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_MIN;
                case BRNL13Parameters.FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_MIN;
                default:
                    return DEF_MIN;
            }
        }

        /// <summary>
        /// Dispatches on rangeID, which is matched case-sensitively against "MIN", "MAX" and
        /// "STEP". The options array is not passed on to the method it calls. Any other rangeID,
        /// including null, returns 0.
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

        /// <summary>
        /// Implements IParam interface GetStep method
        /// </summary>
        /// <param name="fieldID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Matches on fieldID alone; unknown IDs get DEF_STEP 0, which ValidateDecimal cannot
            // divide by.
            switch (fieldID)
            {
                case BRNL13Parameters.MODEM_MINSMSINTERVAL:
                    return MODEM_MINSMSINTERVAL_STEP;
                case BRNL13Parameters.MODEM_SMSALARMINTERVAL:
                    return MODEM_SMSALARMINTERVAL_STEP;
                case BRNL13Parameters.MODEM_SMSHEARTBEATINTERVAL:
                    return MODEM_SMSHEARTBEATINTERVAL_STEP;
                case BRNL13Parameters.DUPLEXD_ID:
                    return DUPLEXD_STEP;
                case BRNL13Parameters.ALC_UP_ID:
                case BRNL13Parameters.ALC_DOWN_ID:
                    return ALC_STEP;
                case BRNL13Parameters.GAIN_ID:
                    return GAIN_STEP;
                case BRNL13Parameters.LOWPOWLEVEL_ID:
                    return LPOW_STEP;
                case BRNL13Parameters.MUTELEVEL_ID:
                    return MUTE_STEP;
                case BRNL13Parameters.MUTETIME_ID:
                    return MUTETIME_STEP;
                case BRNL13Parameters.PMMAINTOBATTERY_ID:
                    return PMMAINTOBATTERY_STEP;
                case BRNL13Parameters.PMBATTERYTOMAIN_ID:
                    return PMBATTERYTOMAIN_STEP;
                case BRNL13Parameters.PMBATTERYGUARD_ID:
                    return PMBATTERYGUARD_STEP;
                case BRNL13Parameters.PMBATTERYTURNON_ID:
                    return PMBATTERYTURNON_STEP;
                case BRNL13Parameters.PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_STEP;
                case BRNL13Parameters.FREQC1UP_ID:
                case BRNL13Parameters.FREQC2UP_ID:
                case BRNL13Parameters.FREQC1DOWN_ID:
                case BRNL13Parameters.FREQC2DOWN_ID:
                    return FREQC_STEP;
                case BRNL13Parameters.ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_STEP;
                // Frequencies step by 25 upward from their minimum, for example 160250, 160275 and
                // so on. These IDs are not in the ValidateDecimal list, so the step reaches only
                // callers of GetStep and GetParam.
                case BRNL13Parameters.FREQUP_ID:
                case BRNL13Parameters.FREQDOWN_ID:
                    return 25;
                case BRNL13Parameters.DUMMYVOLT_ID:
                    return DUMMYVOLT_STEP;
                case BRNL13Parameters.DUMMYDB_ID:
                    return DUMMYDB_STEP;
                case BRNL13Parameters.DUMMYCELSIUS_ID:
                    return DUMMYCELSIUS_STEP;
                case BRNL13Parameters.FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_STEP;
                case BRNL13Parameters.FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_STEP;
                case BRNL13Parameters.TRAPHBINT_ID:
                case BRNL13Parameters.TRAPFAILINT_ID:
                    return 1;
                default:
                    return DEF_STEP;
            }
        }

        /// <summary>
        /// Sets the value and will be called before the read from device commands are send. Sets the object value
        /// with the parameter
        /// </summary>
        /// <param name="paramID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <param name="paramvalue"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            // Only three IDs change state: the frequency code, the bandwidth and "factory". Every
            // other ID is ignored, and the method returns true in every case, including a failed
            // parse.
            switch (paramID)
            {
                case BRNL13Parameters.FREQCODE_ID:
                    // The returned dictionary must contain the keys FREQDOWN1MIN, FREQUP1MIN and
                    // BANDWIDTH, or the indexer throws KeyNotFoundException. Each value is
                    // multiplied by 1000, so 160 becomes 160000, and both bands get the same
                    // width.
                    Dictionary<string, double> countryValues = CommonHelpers.HelperClass.ProcessCountryCode(paramvalue);
                    DOWNFREQ_MIN = countryValues["FREQDOWN1MIN"] * 1000;
                    DOWNFREQ_MAX = (countryValues["FREQDOWN1MIN"] * 1000) + (countryValues["BANDWIDTH"] * 1000);
                    UPFREQ_MAX = (countryValues["FREQUP1MIN"]*1000) + (countryValues["BANDWIDTH"] * 1000);
                    UPFREQ_MIN = (countryValues["FREQUP1MIN"] * 1000);
                    break;
                case BRNL13Parameters.BANDWIDTH_ID:
                    double temp = 0;
                    // Parsing uses the invariant culture, so "0.5" parses with a dot on every
                    // machine. A failed parse leaves temp at 0, so FREQ_BW becomes 0 and the
                    // frequency ranges then run from edge to edge.
                    Double.TryParse(paramvalue, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out temp);
                    FREQ_BW = temp * 1000;
                    break;
                case "factory":
                    // This is an exact, case-sensitive comparison with FactoryKeyword; a derived
                    // class that overrides it changes which value lowers GetMin for MUTETIME_ID to
                    // 0.
                    if (paramvalue == FactoryKeyword)
                    {
                        // The inequality tests only skip writing an equal value; the result is the
                        // same as assigning directly.
                        if (MUTETIME_MIN != 0)
                        {
                            MUTETIME_MIN = 0;
                        }
                    }
                    else
                    {
                        if (MUTETIME_MIN != 1)
                        {
                            MUTETIME_MIN = 1;
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Sets the value and will be called before the read from device commands are send. Sets the object value
        /// with the parameter, ID and link are here integrals
        /// </summary>
        /// <param name="paramID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <param name="paramvalue"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params object[] options)
        {
            // The integer overload stores nothing and reports success.
            return true;
        }

        /// <summary>
        /// Tells if this is a config field or maintanance field
        /// </summary>
        /// <param name="fieldid"></param>
        /// <returns></returns>
        public bool IsConfigField(string fieldid)
        {
            // Only key presence is tested. The result is false before any constructor has run. A
            // null fieldid throws ArgumentNullException from ContainsKey once the dictionary
            // exists.
            return (ConfigParametersDic != null) && (ConfigParametersDic.ContainsKey(fieldid));
        }

        /// <summary>
        /// Does the non-live validation; the valid value is returned in validvalue
        /// </summary>
        /// <param name="fieldID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <param name="paramvalue"></param>
        /// <param name="validvalue"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            // Fields in the list below are parsed, clamped and snapped to the step grid by
            // ValidateDecimal; every other field passes through unchanged and is reported valid.
            decimal actvalue;
            validvalue = string.Empty;
            switch (fieldID)
            {
                case BRNL13Parameters.PMMAINTOBATTERY_ID:
                case BRNL13Parameters.PMBATTERYTOMAIN_ID:
                case BRNL13Parameters.PMBATTERYGUARD_ID:
                case BRNL13Parameters.PMBATTERYTURNON_ID:
                case BRNL13Parameters.PMBATTERYSWITCHOFFTIME_ID:
                case BRNL13Parameters.ADAPGAINLEVEL_ID:
                case BRNL13Parameters.TRAPFAILINT_ID:
                case BRNL13Parameters.TRAPHBINT_ID:
                case BRNL13Parameters.MODEM_MINSMSINTERVAL:
                case BRNL13Parameters.MODEM_SMSALARMINTERVAL:
                case BRNL13Parameters.MODEM_SMSHEARTBEATINTERVAL:
                    // AllowDecimalPoint alone rejects signs, whitespace, exponents and thousands
                    // separators. So "-5", " 12" and "1,000" fail, and the method returns false
                    // with validvalue empty; the invariant culture makes '.' the only decimal
                    // separator.
                    if (decimal.TryParse(paramvalue, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out actvalue))
                    {
                        // Example: for PMBATTERYTURNON_ID, "24.37" comes back as "24.30" and the
                        // method returns true, even though the text changed.
                        validvalue = ValidateDecimal(fieldID, actvalue);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    // The input is echoed unchanged, even when it is null or empty.
                    validvalue = paramvalue;
                    return true;
            }
        }

        public bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            // Callers must use the string-ID overload; this one always throws.
            throw new NotSupportedException();
        }

        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Spin checks are not provided by this class in either overload; both throw.
            throw new NotSupportedException();
        }

        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Does the validation of decimals
        /// </summary>
        /// <param name="paramID"></param>
        /// <param name="actvalue"></param>
        /// <returns></returns>
        string ValidateDecimal(string paramID, decimal actvalue, params object[] options)
        {
            // Clamps actvalue into the range from GetMin to GetMax, snaps it down onto the grid
            // that starts at the minimum and moves in GetStep increments, and formats it with
            // GetFormat. The getters are called with empty link and range IDs, so only the field
            // ID matters.
            decimal step;
            decimal newvalue;
            //checks minimum
            newvalue = (actvalue < (decimal)GetMin(paramID, string.Empty, string.Empty)) ? ((decimal)GetMin(paramID, string.Empty, string.Empty)) : actvalue;
            //checks maximum
            newvalue = (newvalue > (decimal)GetMax(paramID, string.Empty, string.Empty)) ? ((decimal)GetMax(paramID, string.Empty, string.Empty)) : newvalue;
            //checks adjustment
            newvalue = ((decimal)GetMin(paramID, string.Empty, string.Empty)) + (((int)((newvalue - ((decimal)GetMin(paramID, string.Empty, string.Empty))) / (decimal)GetStep(paramID, string.Empty, string.Empty))) * (decimal)GetStep(paramID, string.Empty, string.Empty));

            // Formatting uses the invariant culture: the PM thresholds use "0.00", so 24.3 becomes
            // "24.30", and the MODEM intervals use "0", so 30 becomes "30".
            return newvalue.ToString(GetFormat(paramID, string.Empty, string.Empty), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converter for ON/OFF
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {
            // Only NUL padding is trimmed, not spaces. Int32.TryParse with default options accepts
            // a sign and surrounding whitespace, and leaves 0 on failure, so unparseable text
            // shows as OFF. A null argument throws NullReferenceException from ToString.
            string str = o.ToString().Trim('\0');
            int res = 0;
            Int32.TryParse(str, out res);
            switch (res)
            {
                case 0:
                    return OFF_STR;
                case 1:
                    return ON_STR;
                // 255 is the only error code; any other value, such as 2, gives "N/A".
                case 255:
                    return "ERROR";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Converter for ACTIVE/INACTIVE
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InActiveConverter(object o, params object[] parameters)
        {
            // As in each converter below, a failed parse gives 0, so non-numeric input shows as
            // INACTIVE.
            string str = o.ToString().Trim('\0');
            int res = 0;
            Int32.TryParse(str, out res);
            switch (res)
            {
                case 0:
                    return INACTIVE_STR;
                case 1:
                    return ACTIVE_STR;
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Converter for CONNECTED/NOT CONNECTED
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InConnectedConverter(object o, params object[] parameters)
        {
            // Non-numeric input parses as 0 and shows as NOT CONNECTED.
            string str = o.ToString().Trim('\0');
            int res = 0;
            Int32.TryParse(str, out res);
            switch (res)
            {
                case 0:
                    return NOTCONNECTED_STR;
                case 1:
                    return CONNECTED_STR;
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Converter for LOCKED/UNLOCKED
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InLockUnlockConverter(object o, params object[] parameters)
        {
            // Three known codes: 0 UNLOCKED, 1 LOCKED, 2 DISABLED; unparseable input shows as
            // UNLOCKED.
            string str = o.ToString().Trim('\0');
            int res = 0;
            Int32.TryParse(str, out res);
            switch (res)
            {
                case 0:
                    return "UNLOCKED";
                case 1:
                    return "LOCKED";
                case 2:
                    return DISABLED_STR; ;
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Converter for overdrive
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            // Codes 2 and 4 share the same text, and code 3 has its own; unparseable input shows
            // NO OVERDRIVE.
            string str = o.ToString().Trim('\0');
            int res = 0;
            Int32.TryParse(str, out res);
            switch (res)
            {
                case 0:
                    return "NO OVERDRIVE";
                case 1:
                    return "WARNING";
                case 2:
                case 4:
                    return "OVERDRIVE OVER 30 min";
                case 3:
                    return "OVERDRIVE (trying)";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Converter for color in overdrive 
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            // Uses the same codes as InOverdriveConverter: 1 is WARNING, 2 to 4 are ERROR, and
            // unknown codes give NOALARM, whereas the text converter shows "N/A" for them.
            string str = o.ToString().Trim('\0');
            int res = 0;
            Int32.TryParse(str, out res);
            switch (res)
            {
                case 0:
                    return BRNL13Parameters.NOALARM;
                case 1:
                    return BRNL13Parameters.WARNING;
                case 2:
                    return BRNL13Parameters.ERROR;
                case 3:
                    return BRNL13Parameters.ERROR;
                case 4:
                    return BRNL13Parameters.ERROR;
                default:
                    return BRNL13Parameters.NOALARM;
            }
        }

        /// <summary>
        /// Converter for enable/disable
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            // Unparseable input parses as 0 and shows DISABLED.
            string str = o.ToString().Trim('\0');
            int res = 0;
            Int32.TryParse(str, out res);
            switch (res)
            {
                case 0:
                    return BRNL13Parameters.DISABLED_STR;
                case 1:
                    return BRNL13Parameters.ENABLED_STR;
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// convert for the strange format of temperature
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string TruncConverter(object o, params object[] parameters)
        {
            // The value is rounded, not truncated: Math.Round defaults to round-half-to-even, so
            // 2.5 gives "2", 3.5 gives "4" and -1.6 gives "-2". NumberStyles.Number allows a sign,
            // a decimal point and thousands separators, and a failed parse gives "0".
            string str = o.ToString().Trim('\0');
            double temp = 0;
            Double.TryParse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out temp);
            return ((int)Math.Round(temp)).ToString();
        }

        /// <summary>
        /// Convert for RN->Tower	up	down	167.5 (MHz) or 160 (MHz) + N (KHz)
        ///  at wich point the >128 ones to be converted to - ones
        /// </summary>
        /// <returns></returns>
        public static string InFreqCorrectionConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            int res = 0;
            Int32.TryParse(str, out res);
            // Values above 128 are read as a magnitude offset by 128 and shown as negative: 130
            // becomes -2 and 255 becomes -127. Values from 0 to 128 pass through, so 128 itself
            // shows as "128".
            if (res > 128)
            {
                return (-(res - 128)).ToString();
            }
            return res.ToString();
        }

        /// <summary>
        /// Convert for Tower->RN	up	down	167.5 (MHz) or 160 (MHz) + N (KHz)
        ///  at wich point the - ones to be converted to ones
        /// </summary>
        /// <returns></returns>
        public static string OutFreqCorrectionConverter(object o, params object[] parameters)
        {
            string num = o.ToString().Trim('\0');
            int temp = 0;
            Int32.TryParse(num, out temp);
            // This is the inverse of InFreqCorrectionConverter: -2 becomes 130 and non-negative
            // values pass unchanged, so In(Out(-2)) gives -2 again. Values below -127, such as
            // -200, give 328.
            if (temp < 0)
            {
                return (((temp * -1) + 128)).ToString();
            }
            return temp.ToString();
        }

        /// <summary>
        /// Converter for LOW/OK
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InLowOkConverter(object o, params object[] parameters)
        {
            // Unparseable input parses as 0 and shows LOW.
            string num = o.ToString().Trim('\0');
            int temp = 0;
            Int32.TryParse(num, out temp);
            switch (temp)
            {
                case 0:
                    return "LOW";
                case 1:
                    return "OK";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Converter for MAIN/UPS
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InRelayConverter(object o, params object[] parameters)
        {
            // Unparseable input parses as 0 and shows MAIN.
            string num = o.ToString().Trim('\0');
            int temp = 0;
            Int32.TryParse(num, out temp);
            switch (temp)
            {
                case 0:
                    return "MAIN";
                case 1:
                    return "UPS";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Converter for OK/VSWR/OVERPOWER/OFF
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string InPamConverter(object o, params object[] parameters)
        {
            // Unparseable input parses as 0 and shows OK.
            string num = o.ToString().Trim('\0');
            int temp = 0;
            Int32.TryParse(num, out temp);
            switch (temp)
            {
                case 0:
                    return "OK";
                case 1:
                    return "VSWR";
                case 2:
                    return "OVERPOWER";
                case 3:
                    return "OFF";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Converter for Pam Alarms
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static int PamAlarmConverter(object o, params object[] parameters)
        {
            // Each of the non-OK codes 1 to 3 is an ERROR; 0 and unknown codes give NOALARM.
            string num = o.ToString().Trim('\0');
            int temp = 0;
            Int32.TryParse(num, out temp);
            switch (temp)
            {
                case 0:
                    return BRNL13Parameters.NOALARM;
                case 1:
                    return BRNL13Parameters.ERROR;
                case 2:
                    return BRNL13Parameters.ERROR;
                case 3:
                    return BRNL13Parameters.ERROR;
                default:
                    return BRNL13Parameters.NOALARM;
            }
        }

        /// <summary>
        /// Converter for onoff alarms
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            // The initial 1 is overwritten, because TryParse sets the result to 0 on failure. So
            // unparseable input reports ERROR, just like a real 0. Only 0 is an error; 2 or 255
            // give NOALARM.
            string num = o.ToString().Trim('\0');
            int temp = 1;
            Int32.TryParse(num, out temp);
            if (temp == 0)
            {
                return BRNL13Parameters.ERROR;
            }
            return BRNL13Parameters.NOALARM;
        }

        /// <summary>
        /// Converter for active alarms
        /// </summary>
        /// <param name="o"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            // Only 1 is an error. Unparseable input becomes 0 and gives NOALARM, so this reads
            // failures the opposite way to OnOffAlarmConverter.
            string num = o.ToString().Trim('\0');
            int temp = 1;
            Int32.TryParse(num, out temp);
            if (temp == 1)
            {
                return BRNL13Parameters.ERROR;
            }
            return BRNL13Parameters.NOALARM;
        }
    }
}
