/*
 * Supplies the per-field metadata that a parameter UI for this device needs: which field IDs count
 * as configuration fields, the numeric display format, the min, max and step for each editable
 * value, and the clamping and snapping of typed input. Callers pass string field IDs, taken from
 * the constants below, to GetFormat, GetMin, GetMax and GetStep, or to GetParam, which picks one
 * of the three range getters from rangeID. ValidateValue sends a chosen set of IDs through
 * ValidateDecimal, which reuses those same getters. Shared state is the static
 * ConfigParametersDic, filled by every constructor call, plus per-instance frequency and mute-time
 * limits that only SetValue changes. The static converters turn raw device readings into display
 * strings or into the NOALARM, WARNING and ERROR levels.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using System.Globalization;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using CommonHelpers;

namespace DEVICE_BRSC10
{
    /// <summary>
    /// Implements IParam with string field IDs. The int-ID overloads either do nothing or throw
    /// NotSupportedException, so callers must use the string overloads.
    /// </summary>
    public class BRSC10Parameters : IParam
    {
        // Dictionary to identificate the device's config fields
        public static Dictionary<string, bool> ConfigParametersDic;


        #region Features

        /// <summary>
        /// Feature index constants. No constant uses the value 1.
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

        #endregion

        #region IMG_Paths

        /// <summary>
        /// WPF pack URIs pointing at image resources inside the DEVICE_BRSC10 assembly, used for
        /// off (cross) and on (tick) indicators.
        /// </summary>
        public const string OffIMG = @"pack://application:,,,/DEVICE_BRSC10;component/UserControls/Images/cross.png";

        public const string OnIMG = @"pack://application:,,,/DEVICE_BRSC10;component/UserControls/Images/tick.png";
        #endregion

        #region Constructor

        /// <summary>
        /// Fills the static ConfigParametersDic that all instances share. Every key is checked
        /// before Add, so building a second instance neither duplicates keys nor makes Add throw
        /// ArgumentException. Only the IDs listed here become config fields. TRAPMASK_ID, LDPD_ID,
        /// MODULE_CONNECTED and the country-code, bandwidth, factory and dummy IDs are never added,
        /// so IsConfigField returns false for them.
        /// </summary>
        public BRSC10Parameters()
        {
            // The dictionary is created only on first construction. Later instances reuse it, so
            // entries from earlier constructions stay in place.
            if (ConfigParametersDic == null)
            {
                ConfigParametersDic = new Dictionary<string, bool>();
            }

            //// Critical Parameters

            if (!ConfigParametersDic.ContainsKey(ADAPGAINEN_ID))
            {
                // Every value stored is true. IsConfigField checks only whether the key is
                // present, so the bool itself is never read in this class.
                ConfigParametersDic.Add(ADAPGAINEN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(ADAPGAINLEVEL_ID))
            {
                ConfigParametersDic.Add(ADAPGAINLEVEL_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(RFPOWEREN_ID))
            {
                ConfigParametersDic.Add(RFPOWEREN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(DEFIP_ID))
            {
                ConfigParametersDic.Add(DEFIP_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(DEFIPMASK_ID))
            {
                ConfigParametersDic.Add(DEFIPMASK_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(DEFDHCP_ID))
            {
                ConfigParametersDic.Add(DEFDHCP_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(DEFGATEWAY_ID))
            {
                ConfigParametersDic.Add(DEFGATEWAY_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(DISCOVERY_EN))
            {
                ConfigParametersDic.Add(DISCOVERY_EN, true);
            }
            if (!ConfigParametersDic.ContainsKey(MINSNMPVER_ID))
            {
                ConfigParametersDic.Add(MINSNMPVER_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(GLOBALTRAPEN_ID))
            {
                ConfigParametersDic.Add(GLOBALTRAPEN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(HBTRAPEN_ID))
            {
                ConfigParametersDic.Add(HBTRAPEN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(TRAPFAILINT_ID))
            {
                ConfigParametersDic.Add(TRAPFAILINT_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(TRAPHBINT_ID))
            {
                ConfigParametersDic.Add(TRAPHBINT_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(TRAPEN_ID))
            {
                ConfigParametersDic.Add(TRAPEN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(TRAPCOMMUNITY_ID))
            {
                ConfigParametersDic.Add(TRAPCOMMUNITY_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(TRAPTARGET_ID))
            {
                ConfigParametersDic.Add(TRAPTARGET_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(REMARK_ID))
            {
                ConfigParametersDic.Add(REMARK_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(GAIN_ID))
            {
                ConfigParametersDic.Add(GAIN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(ALC_UP_ID))
            {
                ConfigParametersDic.Add(ALC_UP_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(ALC_DOWN_ID))
            {
                ConfigParametersDic.Add(ALC_DOWN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(OVERDPROT_ID))
            {
                ConfigParametersDic.Add(OVERDPROT_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(LOWPOW_ID))
            {
                ConfigParametersDic.Add(LOWPOW_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(LOWPOWLEVEL_ID))
            {
                ConfigParametersDic.Add(LOWPOWLEVEL_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(MUTE_ID))
            {
                ConfigParametersDic.Add(MUTE_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(MUTELEVEL_ID))
            {
                ConfigParametersDic.Add(MUTELEVEL_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(MUTETIME_ID))
            {
                ConfigParametersDic.Add(MUTETIME_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(FREQUP_ID))
            {
                ConfigParametersDic.Add(FREQUP_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(FREQDOWN_ID))
            {
                ConfigParametersDic.Add(FREQDOWN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(PMMAINTOBATTERY_ID))
            {
                ConfigParametersDic.Add(PMMAINTOBATTERY_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(PMBATTERYTOMAIN_ID))
            {
                ConfigParametersDic.Add(PMBATTERYTOMAIN_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(PMBATTERYGUARD_ID))
            {
                ConfigParametersDic.Add(PMBATTERYGUARD_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(PMBATTERYTURNON_ID))
            {
                ConfigParametersDic.Add(PMBATTERYTURNON_ID, true);
            }
            if (!ConfigParametersDic.ContainsKey(PMBATTERYSWITCHOFFTIME_ID))
            {
                ConfigParametersDic.Add(PMBATTERYSWITCHOFFTIME_ID, true);
            }
        }

        #endregion

        #region Switches

        // TRAP MASK
        public const string TRAPMASK_ID = "TRAPMASK";

        // Adaptive Gain
        public const string ADAPGAINEN_ID = "ADAPGAINEN";
        // Adaptive Gain
        public const string ADAPGAINLEVEL_ID = "ADAPGAINLEVEL";

        // RF Power status
        public const string RFPOWEREN_ID = "RFPOWEN";

        // LD/PD Alarm Trigger threshold

        // PD threshold
        public const string LDPD_ID = "LDPD";

        #endregion

        #region SNMP Parameters
        // Default device IP
        public const string DEFIP_ID = "DEFIP";

        // Default device mask
        public const string DEFIPMASK_ID = "DEFIPMASK";

        // Default enable
        public const string DEFDHCP_ID = "DHCPEN";

        // Default gateway
        public const string DEFGATEWAY_ID = "DEFGATE";

        // Device discovery
        public const string DISCOVERY_EN = "DISCOVERYEN";

        // Minimum supported SNMP version
        public const string MINSNMPVER_ID = "MINSNMP";

        // Trap global enable
        public const string GLOBALTRAPEN_ID = "GLOBALTRAPEN";

        // Heartbeat trap enable
        public const string HBTRAPEN_ID = "HBEN";

        // Failure trap interval
        public const string TRAPFAILINT_ID = "TFI";

        // Heartbeat trap interval
        public const string TRAPHBINT_ID = "THBI";

        // Trap enable
        public const string TRAPEN_ID = "TEN";

        // Trap community
        public const string TRAPCOMMUNITY_ID = "TCO";

        // Trap target
        public const string TRAPTARGET_ID = "TTA";

        // Device remark
        public const string REMARK_ID = "REMARK";
        #endregion

        #region NormalParameters
        /// <summary>
        /// Module connected status
        /// </summary>
        public const string MODULE_CONNECTED = "MCONN";
        /// <summary>
        /// Gain in dB (from 25dBm to 50dBm)
        /// </summary>
        public const string GAIN_ID = "GAIN";

        /// <summary>
        /// ALC Lower threshold
        /// </summary>
        public const string ALC_UP_ID = "ALCUP";

        /// <summary>
        /// ALC Upper threshold
        /// </summary>
        public const string ALC_DOWN_ID = "ALCDOWN";

        /// <summary>
        /// PA Overdrive threshold
        /// </summary>
        public const string OVERDPROT_ID = "OVERP";

        /// <summary>
        /// Low power protection
        /// </summary>
        public const string LOWPOW_ID = "LPOW";
        
        /// <summary>
        /// Low power protection threshold
        /// </summary>
        public const string LOWPOWLEVEL_ID = "LPOWL";

        /// <summary>
        /// Mute mode enable
        /// </summary>
        public const string MUTE_ID = "MUTE";

        /// <summary>
        /// Mute mode attenuation level
        /// </summary>
        public const string MUTELEVEL_ID = "MUTEL";

        /// <summary>
        /// Mute on time
        /// </summary>
        public const string MUTETIME_ID = "MUTES";

        /// <summary>
        /// Upconverter frequency correction {kHz}
        /// </summary>
        public const string FREQUP_ID = "FREQUP";

        /// <summary>
        /// Downconverter frequency correction {kHz}
        /// </summary>
        public const string FREQDOWN_ID = "FREQDOWN";

        // Power Manager
        public const string PMMAINTOBATTERY_ID = "PMMTB";
        public const string PMBATTERYTOMAIN_ID = "PMBTM";
        public const string PMBATTERYGUARD_ID = "PMBGU";
        public const string PMBATTERYTURNON_ID = "PMBTO";
        public const string PMBATTERYSWITCHOFFTIME_ID = "PMBSOT";

        //COUNTRYCODE
        public const string FREQCODE_ID = "FREQCODE";
        /// <summary>
        /// The four country-code correction IDs are grouped in each getter and share FREQC_FORMAT,
        /// FREQC_MIN, FREQC_MAX and FREQC_STEP, giving the range -127 to 127 in steps of 1.
        /// </summary>
        public const string FREQC1UP_ID = "FREQC1UP";
        public const string FREQC2UP_ID = "FREQC2UP";
        public const string FREQC1DOWN_ID = "FREQC1DOWN";
        public const string FREQC2DOWN_ID = "FREQC2DOWN";

        //FREQ STEP CALC
        public const string BANDWIDTH_ID = "SETBANDWIDTH";

        //Test LDPD V/dBM
        public const string DUMMYVOLT_ID = "DUMMYVOLT";
        public const string DUMMYDB_ID = "DUMMYDB";

        //DUPLEX DISTANCE
        public const string DUPLEXD_ID = "DUPLEXDISTANCE";

        //ATT calculation param
        public const string SERVICE_ATTEN_ID = "SERATT";

        //FACTORYCALIB
        public const string FAC_ALCVOLT_ID = "FACALC";

        //FACTORYCALIB
        public const string FAC_MUTEVOLT_ID = "FACMUTE";

        #endregion

        #region ArbitraryLimits

        #region Formats

        /// <summary>
        /// Custom numeric format strings passed to decimal.ToString. "0.00" always prints two
        /// decimals, "0.0" one, and "0" rounds to an integer.
        /// </summary>
        private string SERVICE_ATTEN_FORMAT = "0.00";
        private string FAC_ALCVOLT_FORMAT = "0.00";
        private string FAC_MUTEVOLT_FORMAT = "0.00";
        private string DEF_FORMAT = "0.00";
        private string DUMMYVOLT_FORMAT = "0.00";
        private string DUMMYDB_FORMAT = "0";
        private string LDPD_FORMAT = "0.0";
        private string ADAPGAINLEVEL_FORMAT = "0.0";
        private string FREQC_FORMAT = "0";
        private string DUPLEXD_FORMAT = "0";
        private string PMBATTERYSWITCHOFFTIME_FORMAT = "0"; // sec

        #endregion

        #region Min_Max



        /// <summary>
        /// Fields without an initializer start at 0, so SERVICE_ATTEN, FAC_ALCVOLT, FAC_MUTEVOLT,
        /// DUMMYVOLT, LDPD, DUPLEXD and LPOW all have a minimum of 0.
        /// </summary>
        private double SERVICE_ATTEN_MIN; // dB
        private double SERVICE_ATTEN_MAX = 6.5; // dB

        private double FAC_ALCVOLT_MIN; // Factory calib
        private double FAC_ALCVOLT_MAX = 5; // Factory calib

        private double FAC_MUTEVOLT_MIN; // Factory calib
        private double FAC_MUTEVOLT_MAX = 5; // Factory calib

        /// <summary>
        /// Fallback range for any field ID that no switch case matches. Both DEF_MIN and DEF_MAX
        /// stay 0, so an unknown ID gets the range [0, 0].
        /// </summary>
        private double DEF_MIN;
        private double DEF_MAX;

        private double DUMMYVOLT_MIN; // Factory calib
        private double DUMMYVOLT_MAX = 10; // Factory calib

        private double DUMMYDB_MIN = -100; // Factory calib
        private double DUMMYDB_MAX = 100; // Factory calib

        private double LDPD_MIN;
        private double LDPD_MAX = 5; // Factory calib

        private double DUPLEXD_MIN;

        private double ADAPGAINLEVEL_MIN = -10; //using ADC's dynamic range
        private double ADAPGAINLEVEL_MAX = 20; //using ADC's dynamic range

        private double FREQC_MIN = -127;
        private double FREQC_MAX = 127;

        private double DUPLEXD_MAX = 50000;

        /// <summary>
        /// Bounds used by ValidateDecimal for the battery switch-off time. For example, an input of
        /// 5000 is clamped to 3600 and an input of 0 is raised to 1.
        /// </summary>
        private double PMBATTERYSWITCHOFFTIME_MIN = 1; // sec
        private double PMBATTERYSWITCHOFFTIME_MAX = 3600; // sec

        /// <summary>
        /// Starts at 0 and is changed only by the "factory" case of SetValue, which sets it to 0 or
        /// 1.
        /// </summary>
        private double MUTETIME_MIN; // param set dinamically (0|1)
        private double MUTETIME_MAX = 20; // 20 sec

        private double LPOW_MIN;
        /// <summary>
        /// The four power-manager thresholds share the range 18 to 30 with a step of 0.1. They are
        /// not given their own format, so GetFormat falls to DEF_FORMAT and validated values print
        /// with two decimals, e.g. "24.50".
        /// </summary>
        private double PMBATTERYTURNON_MIN = 18; //18V
        private double PMBATTERYTURNON_MAX = 30; //30V
        private double PMBATTERYGUARD_MIN = 18; //18V
        private double PMBATTERYGUARD_MAX = 30; //30V
        private double PMBATTERYTOMAIN_MIN = 18; //18V
        private double PMBATTERYTOMAIN_MAX = 30; //30V
        private double PMMAINTOBATTERY_MIN = 18; //18V
        private double PMMAINTOBATTERY_MAX = 30; //30V

        /// <summary>
        /// Bounds returned for ALC_UP_ID. The ALC_DOWN bounds follow, and both share ALC_STEP and
        /// the literal "0" format in GetFormat.
        /// </summary>
        private double ALC_UP_MIN = -40; //-40dB/50OHM
        private double ALC_UP_MAX = 5; //5dB/50OHM

        private double ALC_DOWN_MIN = -10; //-10dBm
        private double ALC_DOWN_MAX = 20; //20dBm

        private double GAIN_MIN = 25;
        private double GAIN_MAX = 50;

        private double LPOW_MAX = 20;

        private double MUTE_MIN = -120;
        private double MUTE_MAX = -40;

        /// <summary>
        /// These four limits stay 0 until SetValue receives FREQCODE_ID. Until then GetMin and
        /// GetMax for FREQUP_ID and FREQDOWN_ID are derived from zeros.
        /// </summary>
        private double UPFREQ_MAX; // param set dinamically
        private double UPFREQ_MIN; // param set dinamically

        private double DOWNFREQ_MAX; // param set dinamically
        private double DOWNFREQ_MIN; // param set dinamically

        /// <summary>
        /// Set only by SetValue(BANDWIDTH_ID). GetMin and GetMax shrink the frequency range by half
        /// of this value at each end.
        /// </summary>
        private double FREQ_BW; // param set dinamically
        #endregion

        #region Step
        /// <summary>
        /// Fallback step for unmatched IDs. It stays 0, so no unmatched ID may reach
        /// ValidateDecimal, which divides by the step.
        /// </summary>
        private double DEF_STEP;

        private double GAIN_STEP = 1;
        private string GAIN_FORMAT = "0";

        private double ALC_STEP = 1;
        private double PMBATTERYGUARD_STEP = 0.1;
        private double PMBATTERYTOMAIN_STEP = 0.1;
        private double PMBATTERYTURNON_STEP = 0.1;
        private double PMMAINTOBATTERY_STEP = 0.1;
        
        private double SERVICE_ATTEN_STEP = 0.5;
        
        private double LPOW_STEP = 1;
        private string LPOW_FORMAT = "0";
        
        private double MUTE_STEP = 1;
        private string MUTE_FORMAT = "0";
        
        private double MUTETIME_STEP = 1;
        private string MUTETIME_FORMAT = "0";
        
        private double FREQC_STEP = 1;
        
        private double FAC_MUTEVOLT_STEP = 0.01;
        
        private double FAC_ALCVOLT_STEP = 0.01;
        
        private double DUMMYVOLT_STEP = 0.01;
        
        private double DUMMYDB_STEP = 1;
        
        private double LDPD_STEP = 0.1;
        
        private double ADAPGAINLEVEL_STEP = 1;
        
        private double DUPLEXD_STEP = 1;
        
        private double PMBATTERYSWITCHOFFTIME_STEP = 1;

        #endregion

        #endregion

        #region Colors

        /// <summary>
        /// Static fields that point at shared Brushes instances. Reassigning a field changes the
        /// colour for every user of the class.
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

        #endregion

        #region Password

        public const string RO_USER = "0";
        public const string RW_USER = "1";
        public const string SA_USER = "2";
        public const string FA_USER = "3";
        public const string PAGE_FAC = "FAC";

        //---------NOTIF. STRING---------------
        public const string FIRSTTIMESETUP_STR = "This device has not had its user configuration " +
                                                                  "changed from factory defaults.\n" +
                                                                  "Device parameters can be monitored, " +
                                                                  "but not changed in this state.\n" +
                                                                  "To enable write access, please perform" +
                                                                  " the first-time setup procedure. ";
        /// <summary>
        /// Display strings returned by the In...Converter methods below.
        /// </summary>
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

        //---------READ PRIVILEDGES------------
        public const int PRIV_NA = 0;
        public const int PRIV_RO = 1;
        public const int PRIV_WO = 2;
        public const int PRIV_RW = 3;
        public const int PRIV_AD = 4;

        #endregion

        #region Backgrounds

        /// <summary>
        /// Alarm levels returned by the ...AlarmConverter methods.
        /// </summary>
        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;

        #endregion

        #region Val. Check
        /// <summary>
        /// Checks in a fixed order: old key length, then new key length, then whether the two new
        /// keys match. Returns true only when the old and new keys are both at least 8 characters
        /// and newPw equals newPw2 by ordinal comparison. In that case msg is empty. Every false
        /// result comes with a message for the first check that failed. oldPw and newPw must not be
        /// null, because their Length is read directly.
        /// </summary>
        public static bool PasswordValidator(string oldPw, string newPw, string newPw2, out bool ok1, out bool ok2, out bool ok3, out string msg)
        {
            ok1 = false;
            ok2 = false;
            ok3 = false;

            // Length > 7 means at least 8 characters. A 7-character old key goes to the final else
            // branch.
            if(oldPw.Length > 7)
            {
                ok1 = true;

                if(newPw.Length > 7)
                {
                    ok2 = true;

                    // string.Equals is case-sensitive, so "Password1" and "password1" count as a
                    // mismatch.
                    if(newPw.Equals(newPw2))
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
        #endregion

        #region Features support check
        public bool IsFeatureSupported(int featureID)
        {
            return false;
        }
        #endregion

        #region IParam Members
        // Gets the format of the param by the param's fieldID, linkID and rangeID
        public string GetFormat(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            // Each case returns the format for a field ID. IDs not listed, such as the four
            // power-manager thresholds, get DEF_FORMAT ("0.00").
            switch (fieldID)
            {
                case SERVICE_ATTEN_ID:
                    return SERVICE_ATTEN_FORMAT;

                case DUPLEXD_ID:
                    return DUPLEXD_FORMAT;

                // ALC thresholds, frequency corrections and trap intervals use the literal "0"
                // instead of a field, so they always display as integers.
                case ALC_UP_ID:
                case ALC_DOWN_ID:
                    return "0";
                
                case GAIN_ID:
                    return GAIN_FORMAT;

                case LOWPOWLEVEL_ID:
                    return LPOW_FORMAT;

                case MUTELEVEL_ID:
                    return MUTE_FORMAT;

                case MUTETIME_ID:
                    return MUTETIME_FORMAT;

                case FREQC1UP_ID:
                case FREQC2UP_ID:
                case FREQC1DOWN_ID:
                case FREQC2DOWN_ID:
                    return FREQC_FORMAT;

                case PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_FORMAT;

                case ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_FORMAT;

                case FREQUP_ID:
                case FREQDOWN_ID:
                    return "0";

                case DUMMYVOLT_ID:
                    return DUMMYVOLT_FORMAT;

                case LDPD_ID:
                    return LDPD_FORMAT;

                case DUMMYDB_ID:
                    return DUMMYDB_FORMAT;

                case FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_FORMAT;

                case FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_FORMAT;

                case TRAPHBINT_ID:
                case TRAPFAILINT_ID:
                    return "0";

                default:
                    return DEF_FORMAT;
            }
        }

        // Gets the maximum value of the param by the param's fieldID, linkID and rangeID
        public double GetMax(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            // Returns the upper bound for a field ID. linkID, rangeID and options are ignored by
            // every case.
            switch (fieldID)
            {
                case SERVICE_ATTEN_ID:
                    return SERVICE_ATTEN_MAX;
                
                case DUPLEXD_ID:
                    return DUPLEXD_MAX;
                
                case ALC_UP_ID:
                    return ALC_UP_MAX;

                case ALC_DOWN_ID:
                    return ALC_DOWN_MAX;
                
                case GAIN_ID:
                    return GAIN_MAX;

                case LOWPOWLEVEL_ID:
                    return LPOW_MAX;

                case MUTELEVEL_ID:
                    return MUTE_MAX;
                
                case MUTETIME_ID:
                    return MUTETIME_MAX;

                // Power Manager
                case PMMAINTOBATTERY_ID:
                    return PMMAINTOBATTERY_MAX;
                case PMBATTERYTOMAIN_ID:
                    return PMBATTERYTOMAIN_MAX;
                case PMBATTERYGUARD_ID:
                    return PMBATTERYGUARD_MAX;
                case PMBATTERYTURNON_ID:
                    return PMBATTERYTURNON_MAX;
                case PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_MAX;

                case FREQC1UP_ID:
                case FREQC2UP_ID:
                case FREQC1DOWN_ID:
                case FREQC2DOWN_ID:
                    return FREQC_MAX;

                // The usable centre-frequency range is the band's top minus half the bandwidth.
                // For example, with UPFREQ_MAX 405000 and FREQ_BW 200 the maximum is 404900.
                case FREQUP_ID:
                    return UPFREQ_MAX - (FREQ_BW / 2);

                case FREQDOWN_ID:
                    return DOWNFREQ_MAX - (FREQ_BW / 2);

                case ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_MAX;

                case LDPD_ID:
                    return LDPD_MAX;

                case DUMMYVOLT_ID:
                    return DUMMYVOLT_MAX;
                case DUMMYDB_ID:
                    return DUMMYDB_MAX;

                case FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_MAX;
                case FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_MAX;

                // Both trap intervals share this fixed upper bound. They have no GetMin case, so
                // their minimum is DEF_MIN (0).
                case TRAPHBINT_ID:
                case TRAPFAILINT_ID:
                    return 1209600;

                // Unmatched IDs get DEF_MAX (0).
                default:
                    return DEF_MAX;
            }
        }

        // Gets the minimum value of the param by the param's fieldID, linkID and rangeID
        public double GetMin(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            // Mirror of GetMax for lower bounds. Keep the two switches in step when adding a field
            // ID, or ValidateDecimal will clamp against a default of 0.
            switch (fieldID)
            {
                case SERVICE_ATTEN_ID:
                    return SERVICE_ATTEN_MIN;
                
                case DUPLEXD_ID:
                    return DUPLEXD_MIN;

                case ALC_UP_ID:
                    return ALC_UP_MIN;

                case ALC_DOWN_ID:
                    return ALC_DOWN_MIN;

                case GAIN_ID:
                    return GAIN_MIN;

                case LOWPOWLEVEL_ID:
                    return LPOW_MIN;
                
                case MUTELEVEL_ID:
                    return MUTE_MIN;
                
                // MUTETIME_MIN depends on the last "factory" value passed to SetValue. It is 0
                // before any such call.
                case MUTETIME_ID:
                    return MUTETIME_MIN;

                // Power Manager
                case PMMAINTOBATTERY_ID:
                    return PMMAINTOBATTERY_MIN;
                case PMBATTERYTOMAIN_ID:
                    return PMBATTERYTOMAIN_MIN;
                case PMBATTERYGUARD_ID:
                    return PMBATTERYGUARD_MIN;
                case PMBATTERYTURNON_ID:
                    return PMBATTERYTURNON_MIN;
                case PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_MIN;

                case FREQC1UP_ID:
                case FREQC2UP_ID:
                case FREQC1DOWN_ID:
                case FREQC2DOWN_ID:
                    return FREQC_MIN;

                case ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_MIN;

                // The band's bottom plus half the bandwidth. For example, UPFREQ_MIN 400000 with
                // FREQ_BW 200 gives 400100, so together with GetMax the allowed range is 400100 to
                // 404900.
                case FREQUP_ID:
                    return UPFREQ_MIN + (FREQ_BW / 2);

                case LDPD_ID:
                    return LDPD_MIN;

                case FREQDOWN_ID:
                    return DOWNFREQ_MIN + (FREQ_BW / 2);

                case DUMMYVOLT_ID:
                    return DUMMYVOLT_MIN;
                case DUMMYDB_ID:
                    return DUMMYDB_MIN;

                case FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_MIN;
                case FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_MIN;

                // Trap intervals and every other unmatched ID fall here and get 0.
                default:
                    return DEF_MIN;
            }
        }

        // Gets the min, max or step value of the param by the fieldID, linkID, rangeID and rangeType (MIN, MAX or STEP)
        public double GetParam(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            // Dispatches on rangeID, which must be exactly "MIN", "MAX" or "STEP"
            // (case-sensitive). The options are not forwarded to the getter.
            switch (rangeID)
            {
                case "MIN":
                    return this.GetMin(fieldID, linkID, rangeID);

                case "MAX":
                    return this.GetMax(fieldID, linkID, rangeID);

                case "STEP":
                    return this.GetStep(fieldID, linkID, rangeID);

                // Any other rangeID, including null or an empty string, yields 0 instead of an
                // error.
                default:
                    return 0;
            }
        }

        // Gets the increase ( or decrease) step of the param by the param's fieldID, linkID and rangeID
        public double GetStep(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            // Step used by spinners and by ValidateDecimal's snapping. Every ID routed through
            // ValidateDecimal has a case here, so none of them reaches the 0 default.
            switch (fieldID)
            {
                case SERVICE_ATTEN_ID:
                    return SERVICE_ATTEN_STEP;
                
                case DUPLEXD_ID:
                    return DUPLEXD_STEP;

                case ALC_UP_ID:
                case ALC_DOWN_ID:
                    return ALC_STEP;
                
                case GAIN_ID:
                    return GAIN_STEP;
                
                case LOWPOWLEVEL_ID:
                    return LPOW_STEP;
                
                case MUTELEVEL_ID:
                    return MUTE_STEP;
                
                case MUTETIME_ID:
                    return MUTETIME_STEP;

                // Power Manager
                case PMMAINTOBATTERY_ID:
                    return PMMAINTOBATTERY_STEP;
                case PMBATTERYTOMAIN_ID:
                    return PMBATTERYTOMAIN_STEP;
                case PMBATTERYGUARD_ID:
                    return PMBATTERYGUARD_STEP;
                case PMBATTERYTURNON_ID:
                    return PMBATTERYTURNON_STEP;
                case PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_STEP;

                case FREQC1UP_ID:
                case FREQC2UP_ID:
                case FREQC1DOWN_ID:
                case FREQC2DOWN_ID:
                    return FREQC_STEP;

                case LDPD_ID:
                    return LDPD_STEP;
                
                case ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_STEP;

                // Frequency corrections move in fixed steps of 25 regardless of the bandwidth.
                case FREQUP_ID:
                case FREQDOWN_ID:
                    return 25;

                case DUMMYVOLT_ID:
                    return DUMMYVOLT_STEP;
                case DUMMYDB_ID:
                    return DUMMYDB_STEP;

                case FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_STEP;
                case FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_STEP;

                case TRAPHBINT_ID:
                case TRAPFAILINT_ID:
                    return 1;

                // Unmatched IDs get DEF_STEP, which is 0.
                default:
                    return DEF_STEP;
            }
        }
        /// <summary>
        /// Updates the instance's dynamic limits from device values. Only FREQCODE_ID, BANDWIDTH_ID
        /// and "factory" change state, and every other ID is accepted and ignored. It returns true
        /// in every case, so callers cannot detect a bad value from the result.
        /// </summary>
        public bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params Object[] options)
        {
            switch (paramID)
            {
                case FREQCODE_ID:
                    Dictionary<string, double> dictMinMax;
                    // The returned dictionary must hold the keys FREQDOWN1MIN, FREQUP1MIN and
                    // BANDWIDTH. The Dictionary indexer throws KeyNotFoundException for any key
                    // that is missing.
                    dictMinMax = HelperClass.ProcessCountryCode(paramvalue);

                    // Each band spans from its start value to start plus BANDWIDTH, multiplied by
                    // 1000. For example, FREQUP1MIN 400 and BANDWIDTH 5 give UPFREQ_MIN 400000 and
                    // UPFREQ_MAX 405000.
                    DOWNFREQ_MIN = (dictMinMax["FREQDOWN1MIN"]) * 1000;
                    DOWNFREQ_MAX = (dictMinMax["FREQDOWN1MIN"] + dictMinMax["BANDWIDTH"]) * 1000;
                    UPFREQ_MAX = (dictMinMax["FREQUP1MIN"] + dictMinMax["BANDWIDTH"]) * 1000;
                    UPFREQ_MIN = (dictMinMax["FREQUP1MIN"]) * 1000;

                    break;

                case BANDWIDTH_ID:
                    double tempEq = 0;
                    // Parses with the invariant culture, so only '.' works as a decimal separator.
                    // When parsing fails, TryParse leaves tempEq at 0 and FREQ_BW becomes 0.
                    Double.TryParse(paramvalue, NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out tempEq);
                    // Stored multiplied by 1000, like the band limits. For example, "0.2" gives
                    // 200. GetMin and GetMax read it at query time, so the relative order of the
                    // FREQCODE and BANDWIDTH calls does not matter.
                    FREQ_BW = tempEq * 1000;

                    break;

                case ("factory"):
                    // Only this exact, case-sensitive value allows a zero mute time. Any other
                    // value, including null, raises the minimum to 1.
                    if (paramvalue == "bhe")
                    {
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

                default:
                    
                    break;
            }
            return true;
        }


        public bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params Object[] options)
        {

            return true;
        }

        /// <summary>
        /// True only when the ID was registered by the constructor. It also guards against a null
        /// dictionary, for the case where no instance has been constructed yet.
        /// </summary>
        public bool IsConfigField(string fieldid)
        {
            return ConfigParametersDic != null
                && ConfigParametersDic.ContainsKey(fieldid);
        }

        /// <summary>
        /// Spin validation is not provided by this class. Both overloads throw, so callers must not
        /// route spin checks here.
        /// </summary>
        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params Object[] options)
        {
            throw new NotSupportedException();
        }

        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params Object[] options)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the power-manager, adaptive-gain-level and trap-interval IDs are parsed, clamped
        /// and snapped. Every other ID is returned unchanged with true, with no range check. The
        /// result is false only when one of the listed IDs fails to parse.
        /// </summary>
        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params Object[] options)
        {
            decimal ddvalue;
            ddvalue = default(decimal);
            validvalue = string.Empty;

            switch (fieldID)
            {
                //correcting with step for validvalue
                case PMMAINTOBATTERY_ID:
                case PMBATTERYTOMAIN_ID:
                case PMBATTERYGUARD_ID:
                case PMBATTERYTURNON_ID:
                case PMBATTERYSWITCHOFFTIME_ID:
                case ADAPGAINLEVEL_ID:
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                    // NumberStyles.AllowDecimalPoint alone accepts digits with an optional '.'. A
                    // sign, thousands separator or surrounding space makes parsing fail, so a
                    // negative ADAPGAINLEVEL such as "-5" returns false even though its minimum is
                    // -10.
                    if (Decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out ddvalue))
                    {
                        validvalue = ValidateDecimal(fieldID, ddvalue);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                // Unlisted IDs pass through as typed. Any range checking for them has to happen
                // elsewhere.
                default:
                    validvalue = paramvalue;
                    return true;
            }
        }

        public bool ValidateValue(int paramID, int linkID, int rangeID, string paramvalue, out string validvalue, params Object[] options)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Val
        //cutting the value to a valid format, (step value)
        private string ValidateDecimal(string paramID, decimal actvalue, params Object[] options)
        {
            decimal validvalue;
            validvalue = default(decimal);

            // Clamps below the minimum first and then above the maximum. For example,
            // PMBATTERYGUARD input 10 becomes 18 and input 35 becomes 30.
            validvalue = actvalue < (decimal)this.GetMin(paramID, String.Empty, String.Empty) ? (decimal)this.GetMin(paramID, String.Empty, String.Empty) : actvalue;

            validvalue = validvalue > (decimal)this.GetMax(paramID, String.Empty, String.Empty) ? (decimal)this.GetMax(paramID, String.Empty, String.Empty) : validvalue;

            // Snaps down to min plus a whole number of steps. The value is already at or above
            // min, so the (int) cast truncates a non-negative quotient and acts as a floor. For
            // example, 25.37 with min 18 and step 0.1 gives 7.37 / 0.1 = 73.7, truncated to 73, so
            // the result is 18 + 7.3 = 25.3.
            validvalue = (decimal)this.GetMin(paramID, String.Empty, String.Empty) +
                        (((int)((validvalue - (decimal)this.GetMin(paramID, String.Empty, String.Empty)) / (decimal)this.GetStep(paramID, String.Empty, String.Empty)))
                        * (decimal)this.GetStep(paramID, String.Empty, String.Empty));


            // Formats with the field's format and the invariant culture, so the output always uses
            // '.'. Continuing the example, 25.3 under DEF_FORMAT becomes "25.30". For
            // PMBATTERYSWITCHOFFTIME, "12.9" snaps to 12 and prints "12".
            return validvalue.ToString(this.GetFormat(paramID, String.Empty, String.Empty), CultureInfo.InvariantCulture);
        }
        #endregion

        #region Convertors

        /// <summary>
        /// Maps a raw device value to OFF, ON or ERROR. 255 gives ERROR, and anything else,
        /// including 2, gives "N/A".
        /// </summary>
        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {
            // NUL characters are trimmed from both ends before parsing, because int.TryParse would
            // reject them. o must not be null, since ToString is called on it directly.
            string s = o.ToString().Trim('\0');

            // When parsing fails, intvalue is 0. Empty or non-numeric input therefore shows OFF
            // rather than "N/A". The same applies to every converter below that parses this way.
            int.TryParse(s, out int intvalue);

            switch (intvalue)
            {
                case 0:
                    return OFF_STR;
                case 1:
                    return ON_STR;
                case 255: //-1  (sbyte)
                    return "ERROR";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// 0 gives INACTIVE and 1 gives ACTIVE. Any other number gives "N/A", and unparseable text
        /// gives INACTIVE.
        /// </summary>
        public static string InActiveConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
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
        /// 0 gives NOT CONNECTED and 1 gives CONNECTED. Unparseable input also gives NOT CONNECTED.
        /// </summary>
        public static string InConnectedConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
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
        /// Three states: 0 UNLOCKED, 1 LOCKED, 2 DISABLED. Other numbers give "N/A".
        /// </summary>
        public static string InLockUnlockConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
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
        /// Both 2 and 4 give the same over-30-minutes text, and 3 gives the retrying text.
        /// Unparseable input shows "NO OVERDRIVE".
        /// </summary>
        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');
            int intvalue = 0;

            int.TryParse(s, out intvalue);

            switch (intvalue)
            {
                case 0:
                    return "NO OVERDRIVE";
                case 1:
                    return "WARNING";
                case 2: case 4:
                    return "OVERDRIVE OVER 30 min";
                case 3:
                    return "OVERDRIVE (trying)";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Alarm level for overdrive: 1 gives WARNING, 2 and 3 give ERROR, and every other value,
        /// including unparseable input, gives NOALARM.
        /// </summary>
        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');
            int intvalue = 0;

            int.TryParse(s, out intvalue);

            switch (intvalue)
            {
                case 0:
                    return BRSC10Parameters.NOALARM;
                case 1:
                    return BRSC10Parameters.WARNING;
                case 2:
                    return BRSC10Parameters.ERROR;
                case 3:
                    return BRSC10Parameters.ERROR;
                default:
                    return BRSC10Parameters.NOALARM;
            }
        }

        

        /// <summary>
        /// 0 gives DISABLED and 1 gives ENABLED. Other numbers give "N/A".
        /// </summary>
        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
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
        /// Rounds to the nearest integer with midpoint-to-even, so "2.5" becomes "2" and "3.5"
        /// becomes "4". Parsing uses the invariant culture, so a ',' decimal separator does not
        /// parse as intended.
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            double temp = 0;

            Double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);

            return ((int)Math.Round(temp, MidpointRounding.ToEven)).ToString();
        }

        /// <summary>
        /// Rounds to one decimal with midpoint-to-even, e.g. "2.25" becomes "2.2". "0.0" formats in
        /// the current culture, so the Replace turns a ',' separator back into '.'.
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');
            double temp = 0;

            Double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);

            return Math.Round(temp, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
        }

        /// <summary>
        /// Decodes a sign-magnitude byte, where values above 128 are negative. For example, 133
        /// becomes -5 and 100 stays 100. Exactly 128 is not above the threshold and stays "128".
        /// </summary>
        public static string InFreqCorrectionConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');

            int.TryParse(value, out int temp);

            if (temp > 128)
            {
                return (-(temp - 128)).ToString();
            }
            else
            {
                return temp.ToString();
            }
        }

        /// <summary>
        /// Inverse of InFreqCorrectionConverter. A negative value has its magnitude added to 128,
        /// so -5 becomes 133, and zero or positive values are unchanged.
        /// </summary>
        public static string OutFreqCorrectionConverter(object o, params object[] parameters)
        {
            string value = o.ToString().Trim('\0');

            int.TryParse(value, out int temp);

            if (temp < 0)
            {
                return ((temp * (-1)) + 128).ToString();
            }
            else
            {
                return temp.ToString();
            }
        }

        /// <summary>
        /// 0 gives LOW and 1 gives OK. Unparseable input also shows LOW.
        /// </summary>
        public static string InLowOkConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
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
        /// 0 gives MAIN and 1 gives UPS. Other numbers give "N/A".
        /// </summary>
        public static string InRelayConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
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
        /// 0 OK, 1 VSWR, 2 OVERPOWER, 3 OFF. The matching alarm level comes from PamAlarmConverter.
        /// </summary>
        public static string InPamConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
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
        /// Any of the non-OK states 1 to 3 gives ERROR. 0, other numbers and unparseable input give
        /// NOALARM.
        /// </summary>
        public static int PamAlarmConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
            {
                case 0:
                    return NOALARM;
                case 1:
                case 2:
                case 3:
                    return ERROR;
                default:
                    return NOALARM;
            }
        }

        /// <summary>
        /// Treats 0 as the failure state. Since unparseable input also parses to 0, it shows ERROR
        /// too, while every non-zero number gives NOALARM.
        /// </summary>
        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);


            return intvalue == 0 ? ERROR : NOALARM;
        }

        /// <summary>
        /// The opposite polarity of OnOffAlarmConverter: only exactly 1 raises ERROR, and
        /// everything else, including unparseable input, gives NOALARM.
        /// </summary>
        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            return intvalue == 1 ? ERROR : NOALARM; // if active, alarm
        }

        #endregion
    }
}
