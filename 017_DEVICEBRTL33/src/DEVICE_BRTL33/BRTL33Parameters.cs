/*
 * Supplies the parameter rules and display conversions for one device type. It gives numeric
 * ranges, step sizes and format strings for each GUI field, validates input by clamping values and
 * snapping them to a step grid, and offers static converters that turn raw status codes into
 * localized text or alarm levels. GetMin, GetMax, GetStep and GetFormat each switch on a string
 * field id, GetParam picks one of the first three by range id, and ValidateDecimal combines all
 * four to correct a typed value. SetValue rewrites this instance's gain, mute and frequency
 * bounds, so later range queries on the same instance depend on earlier SetValue calls; for
 * example, frequency bounds only reflect a band after a FREQCODE call. The static
 * ConfigParametersDic is shared by every instance and filled by the constructor, and the
 * converters read the display language from CoreBRTL33.CurrentLanguage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EllaNix;
using System.Windows.Media;
using System.Windows;
using CommonHelpers;

namespace DEVICE_BRTL33
{
    /// <summary>
    /// Implements IParam with per-instance range fields and one static set of configuration field
    /// ids. The string-keyed members carry the logic, while the integer-keyed overloads either
    /// return false or throw NotSupportedException.
    /// </summary>
    public class BRTL33Parameters : IParam
    {
        /// <summary>
        /// Shared by all instances and public, so other code can also change it. The constructor
        /// adds its keys, each with the value true. IsConfigField tests only whether a key exists,
        /// never its value.
        /// </summary>
        public static Dictionary<string, bool> ConfigParametersDic;
        //features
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
        //icons
        public const string OffIMG = "pack://application:,,,/DEVICE_BRTL33P;component/InputDialog/Images/cross.png";
        public const string OnIMG = "pack://application:,,,/DEVICE_BRTL33P;component/InputDialog/Images/tick.png";
        //users
        public const string RO_USER = "0";
        public const string RW_USER = "1";
        public const string SA_USER = "2";
        public const string FA_USER = "3";

        //access right
        public const int PRIV_NA = 0;
        public const int PRIV_RO = 1;
        public const int PRIV_WO = 2;
        public const int PRIV_RW = 3;
        public const int PRIV_AD = 4;
        public const string PAGE_FAC = "FAC";

        /// <summary>
        /// Range ids. GetParam dispatches on them to GetMin, GetMax or GetStep, and SetValue uses
        /// MIN and MAX to pick which gain or mute bound to overwrite. Any other range id makes
        /// GetParam return 0 and makes SetValue change nothing for those fields.
        /// </summary>
        public const string MIN_ID = "MIN";
        public const string MAX_ID = "MAX";
        public const string STEP_ID = "STEP";
        /// <summary>
        /// User-facing message text; the \n sequences split it into lines when it is shown.
        /// </summary>
        public const string FIRSTTIMESETUP_STR = "This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ";
        public const string FIRSTTIMESETUP_STR_HUN = "Ez az eszköz még a gyári alapértelmezett felhasználói beállításokat tartalmazza.\n"+
            "Az eszköz paramétereit ilyen állapotban csak kiolvasni lehet, megváltoztatni nem.\nA paraméterváltoztatás engedélyezéséhez el kell végezni az ún. \"first-time setup\" procedúrát. ";
        public const string CREATESCREENSHOT_STR = "The control software will change the operational mode of the software defined radio modules while the screenshots are being created.\nThis might include enabling channels that are currently disabled, or putting the device into band operational mode.\nAt the end of the procedure, the initial settings will be recalled.\nAre you sure you want to proceed ? ";
        /// <summary>
        /// The _HUN variants of ENABLED/DISABLED and ON/OFF are returned by the converters below
        /// when CoreBRTL33.CurrentLanguage is Hungarian; otherwise the plain English constants are
        /// returned.
        /// </summary>
        public const string ENABLED_STR = "ENABLED";
        public const string DISABLED_STR = "DISABLED";
        public const string ENABLED_STR_HUN = "ENGEDÉLYEZVE";
        public const string DISABLED_STR_HUN = "LETILTVA";
        public const string CONNECTED_STR = "CONNECTED";
        public const string NOTCONNECTED_STR = "NOT CONNECTED";
        public const string ACTIVE_STR = "ACTIVE";
        public const string INACTIVE_STR = "INACTIVE";
        public const string OPEN_STR = "OPEN";
        public const string CLOSED_STR = "CLOSED";
        public const string ON_STR = "ON";
        public const string OFF_STR = "OFF";
        public const string ON_STR_HUN = "BE";
        public const string OFF_STR_HUN = "KI";

        /// <summary>
        /// Alarm levels returned by the *AlarmConverter methods. Their default branches return a
        /// literal 0, which equals NOALARM.
        /// </summary>
        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;

        /// <summary>
        /// Field ids. GetFormat, GetMin, GetMax, GetStep and ValidateValue switch on these exact
        /// strings, so changing a value changes which case matches. Many of them are also
        /// registered in ConfigParametersDic by the constructor.
        /// </summary>
        public const string TRAPMASK_ID = "TRAPMASK";
        public const string DRYMASK_ID = "DRYMASK";
        public const string ADAPGAINEN_ID = "ADAPGAINEN";
        public const string ADAPGAINLEVEL_ID = "ADAPGAINLEVEL";
        public const string ADAPGAINSPEED_ID = "ADAPGAINSPEED";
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

        /// <summary>
        /// Link ids. GetMin and GetMax compare linkID only with UP, so every other value, including
        /// an empty string, selects the downlink bound. ABS is checked only for the frequency
        /// minimums, and SetValue acts only on UP and DOWN.
        /// </summary>
        public const string UPLINK_ID = "UP";
        public const string DOWNLINK_ID = "DOWN";
        public const string ABSOLUTELINK_ID = "ABS";
        
        public const string MODULE_CONNECTED = "MCONN";
        public const string GAIN_ID = "GAIN";
        public const string ALC_ID = "ALC";
        public const string ALCUP_ID = "ALCUP";
        public const string ALCDOWN_ID = "ALCDOWN";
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

        public const string PMMAINTOBATTERY_ID = "PMMTB";
        public const string PMBATTERYTOMAIN_ID = "PMBTM";
        public const string PMBATTERYGUARD_ID = "PMBGU";
        public const string PMBATTERYTURNON_ID = "PMBTO";
        public const string PMBATTERYSWITCHOFFTIME_ID = "PMBSOT";
        public const string FREQCODE_ID = "FREQCODE";

        public const string FREQC1UP_ID = "FREQC1UP";
        public const string FREQC2UP_ID = "FREQC2UP";
        public const string FREQC1DOWN_ID = "FREQC1DOWN";
        public const string FREQC2DOWN_ID = "FREQC2DOWN";

        public const string ISOLCORRUP_ID = "ISOLCUP";
        public const string ISOLCORRDOWN_ID = "ISOLCDOWN";
        public const string BANDWIDTH_ID = "SETBANDWIDTH";
        public const string DUMMYVOLT_ID = "DUMMYVOLT";
        public const string DUMMYDB_ID = "DUMMYDB";
        public const string FREQAMPCOMP_ID = "FREQAMP";
        public const string DKFOFFSET_INPUT_ID = "DKFOFFSETINPUT";
        public const string DKFOFFSET_POWER_ID = "DKFOFFSETPOWER";

        public const string DKFCHANNELGAIN = "DKFCHGAIN";
        public const string DUPLEXDISTANCE_ID = "DUPLEXDIST";
        //fieldids
        public const string FAC_TURBO_ID = "FACTURBO";
        /// <summary>
        /// FACTURBO spins from 0 to 12 in steps of 4, so the only grid points are 0, 4, 8 and 12.
        /// </summary>
        double FACTURBO_MIN = 0;
        string FACTURBO_FORMAT = "0";
        double FACTURBO_MAX = 12;
        double FACTURBO_STEP = 4;

        /// <summary>
        /// Each group below is a min, format, max and step set read by the matching case in the
        /// Get* switches. A field id with no case falls back to the DEF_* values.
        /// </summary>
        double DUPLEXDISTANCE_MIN = 0;
        string DUPLEXDISTANCE_FORMAT = "0";
        double DUPLEXDISTANCE_MAX = 100000;
        double DUPLEXDISTANCE_STEP = 1;

        double DKFCHANNELGAIN_MIN = 0;
        string DKFCHANNELGAIN_FORMAT = "0";
        double DKFCHANNELGAIN_MAX = 30;
        double DKFCHANNELGAIN_STEP = 1;
        

        /// <summary>
        /// FREQAMPCOMP and DUMMYDB allow negative values down to -100 and display as whole numbers.
        /// </summary>
        double FREQAMPCOMP_MIN = -100;
        string FREQAMPCOMP_FORMAT = "0";
        double FREQAMPCOMP_MAX = 100;
        double FREQAMPCOMP_STEP = 1;

        /// <summary>
        /// The factory voltage fields span 0 to 5 in hundredths, matching their two-decimal format.
        /// </summary>
        public const string FAC_ALCVOLT_ID = "FACALC";
        double FAC_ALCVOLT_MIN = 0;
        string FAC_ALCVOLT_FORMAT = "0.00";
        double FAC_ALCVOLT_MAX = 5;
        double FAC_ALCVOLT_STEP = 0.01;

        public const string FAC_MUTEVOLT_ID = "FACMUTE";
        double FAC_MUTEVOLT_MIN = 0;
        string FAC_MUTEVOLT_FORMAT = "0.00";
        double FAC_MUTEVOLT_MAX = 5;
        double FAC_MUTEVOLT_STEP = 0.01;


        /// <summary>
        /// Fallback used by every Get* default branch: min, max and step are all 0 and the format
        /// has two decimals. An unknown field therefore gets an empty range. ValidateValue only
        /// sends fields with non-zero steps to ValidateDecimal, whose division would throw
        /// DivideByZeroException on a zero step.
        /// </summary>
        double DEF_MIN=0;
        string DEF_FORMAT = "0.00";
        double DEF_MAX=0;
        double DEF_STEP = 0;

        double DUMMYVOLT_MIN = 0;
        string DUMMYVOLT_FORMAT = "0.00";
        double DUMMYVOLT_MAX = 5;
        double DUMMYVOLT_STEP = 0.01;

        double DUMMYDB_MIN = -100;
        string DUMMYDB_FORMAT = "0";
        double DUMMYDB_MAX = 100;
        double DUMMYDB_STEP = 1;

        /// <summary>
        /// ADAPGAINLEVEL moves in whole steps of 1 but is formatted with two decimals, so a
        /// validated 12.6 becomes "12.00".
        /// </summary>
        double ADAPGAINLEVEL_MIN = 0;
        string ADAPGAINLEVEL_FORMAT = "0.00";
        double ADAPGAINLEVEL_MAX = 36;
        double ADAPGAINLEVEL_STEP = 1;

        double ADAPGAINSPEED_MIN = 0;
        string ADAPGAINSPEED_FORMAT = "0";
        double ADAPGAINSPEED_MAX = 10;
        double ADAPGAINSPEED_STEP = 1;

        /// <summary>
        /// The FREQC range -126..127 stays within what Out/InFreqCorrectionConverter encode:
        /// -1..-126 map to 129..254, and non-negative values pass through unchanged.
        /// </summary>
        double FREQC_MIN = -126;
        string FREQC_FORMAT = "0";
        double FREQC_MAX = 127;
        double FREQC_STEP = 1;

        double ISOLC_MIN = -30;
        string ISOLC_FORMAT = "0";
        double ISOLC_MAX = 30;
        double ISOLC_STEP = 1;

        /// <summary>
        /// Power manager bounds. Only the switch-off time has its own format. GetFormat has no case
        /// for the other four, so they fall back to DEF_FORMAT "0.00", which shows their 0.1 steps
        /// with two decimals.
        /// </summary>
        double PMBATTERYTURNON_MIN = 0;
        double PMBATTERYSWITCHOFFTIME_MIN = 1;
        double PMBATTERYSWITCHOFFTIME_MAX = 3600;
        double PMBATTERYSWITCHOFFTIME_STEP = 1;
        string PMBATTERYSWITCHOFFTIME_FORMAT = "0";

        double PMBATTERYTURNON_MAX = 30;
        double PMBATTERYTURNON_STEP = 0.1;

        double PMBATTERYGUARD_MIN = 0;
        double PMBATTERYGUARD_MAX = 30;
        double PMBATTERYGUARD_STEP = 0.1;

        double PMBATTERYTOMAIN_MIN = 0;
        double PMBATTERYTOMAIN_MAX = 30;
        double PMBATTERYTOMAIN_STEP = 0.1;

        double PMMAINTOBATTERY_MIN = 0;
        double PMMAINTOBATTERY_MAX = 30;
        double PMMAINTOBATTERY_STEP = 0.1;

        
        /// <summary>
        /// ALC bounds. For ALC_ID, GetMin chooses ALC_MIN_UP or ALC_MIN_DOWN by link, while GetMax
        /// returns ALC_MAX on any link. GetMax uses the _UP and _DOWN maximums only for the ALCUP
        /// and ALCDOWN ids.
        /// </summary>
        double ALC_MIN = 0;
        double ALC_MIN_UP = 0;
        double ALC_MIN_DOWN = 0;

        double ALC_MAX = 30;
        double ALC_MAX_UP = 36;
        double ALC_MAX_DOWN = 36;
        double ALC_STEP = 1;

        /// <summary>
        /// Gain bounds. GetMin and GetMax read the _UP or _DOWN pair by link. SetValue can
        /// overwrite those four at run time, so the values here are only the starting bounds of
        /// each new instance.
        /// </summary>
        double GAIN_MIN = 40;
        double GAIN_MIN_UP = 30;
        double GAIN_MIN_DOWN = 30;

        double GAIN_MAX = 70;
        double GAIN_MAX_UP = 60;
        double GAIN_MAX_DOWN = 60;
        double GAIN_STEP = 1;
        string GAIN_FORMAT = "0";

        double LPOW_MIN = 0;
        double LPOW_MAX = 36;
        double LPOW_STEP = 1;
        string LPOW_FORMAT = "0";

        /// <summary>
        /// Mute level bounds, in the same pattern as gain: GetMin and GetMax read per-link pairs,
        /// and SetValue can overwrite them for MUTELEVEL.
        /// </summary>
        double MUTE_MIN = -115;
        double MUTE_MIN_UP = -115;
        double MUTE_MIN_DOWN = -115;

        double MUTE_MAX = -40;
        double MUTE_MAX_UP = -40;
        double MUTE_MAX_DOWN = -40;

        double MUTE_STEP = 1;
        string MUTE_FORMAT = "0";

        double MUTETIME_MIN = 0;
        double MUTETIME_MAX = 20;
        double MUTETIME_STEP = 1;
        string MUTETIME_FORMAT = "0";


        double DKFOFFSET_INPUT_MIN = 0;
        double DKFOFFSET_INPUT_MAX = 127;
        double DKFOFFSET_INPUT_STEP = 1;
        string DKFOFFSET_INPUT_FORMAT = "0";

        double DKFOFFSET_POWER_MIN = 0;
        double DKFOFFSET_POWER_MAX = 100;
        double DKFOFFSET_POWER_STEP = 1;
        string DKFOFFSET_POWER_FORMAT = "0";

        /// <summary>
        /// Frequency bounds start at 0 and change only through SetValue with FREQCODE.
        /// SDRFREQ_OFFSET changes through SetValue with SDRFREQOFFSET. The offset is added to both
        /// frequency maximums, and to the minimums unless the link is ABS. Before either call,
        /// GetMin and GetMax for FREQUP both return 0.
        /// </summary>
        double UPFREQ_MAX = 0;
        double UPFREQ_MIN = 0;
        double DOWNFREQ_MAX = 0;
        double DOWNFREQ_MIN = 0;
        double SDRFREQ_OFFSET = 0;


        /// <summary>
        /// Creates the shared dictionary on first use and adds each config field id once. The
        /// ContainsKey guards are needed because Dictionary.Add throws ArgumentException on a
        /// duplicate key, and every later instance runs this same code against the already filled
        /// static dictionary.
        /// </summary>
        public BRTL33Parameters()
        {
            if (ConfigParametersDic == null)
            {
                ConfigParametersDic = new Dictionary<string, bool>();
            }
            if (!ConfigParametersDic.ContainsKey(ADAPGAINEN_ID))
            {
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
            if (!ConfigParametersDic.ContainsKey(ALC_ID))
            {
                ConfigParametersDic.Add(ALC_ID, true);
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

        /// <summary>
        /// Checks the old key length, then the new key length, then the confirmation, stopping at
        /// the first failure. A key passes the length test at 8 or more characters (Length &gt; 7).
        /// Out flags per outcome: old key too short gives ok1 false with ok2 and ok3 true; new key
        /// too short gives ok1 true and ok2 false; a mismatch and a success both give ok1 and ok2
        /// true with ok3 false. oldPw and newPw must not be null, because Length is read on them.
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
                    // string.Equals is ordinal and case-sensitive, so "Abcdefgh" and "abcdefgh" do
                    // not match. A null newPw2 compares unequal and produces the mismatch message.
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

        /// <summary>
        /// Reports whether fieldid is one of the registered ids. The constructor creates the
        /// dictionary, so the null check only matters if other code resets the public static field.
        /// A null fieldid makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public bool IsConfigField(string fieldid)
        {
            if (ConfigParametersDic == null)
            {
                return false;
            }
            return ConfigParametersDic.ContainsKey(fieldid);
        }
        /// <summary>
        /// Returns false for every feature id, whatever is passed.
        /// </summary>
        public bool IsFeatureSupported(int featureID)
        {
            return false;
        }
        //The id-s of the GetFormat, GetMax, GetMin, GetParam, GetStep, SetValue and ValidateValue funcions:
        //fieldID: unique identifier of the gui element on a given gui page
        //linkID: can be comm direction (up or down or both). The interpretation is device specific.
        //rangeID: min, max, step. These are also used naming the fields form the SnmpTypes.csv. x range and y range
        //paramvalue: the value of the parameter we want to validate. string format
        //options: options are additional strings we can use to extend the funcionality during the project, it is a stub method to extend
        public static System.Windows.Media.SolidColorBrush RED = Brushes.Red;
        public static System.Windows.Media.SolidColorBrush GREEN = Brushes.Green;
        public static System.Windows.Media.SolidColorBrush BLACK = Brushes.Black;
        public static System.Windows.Media.SolidColorBrush ORANGE = Brushes.Orange;
        public static System.Windows.Media.SolidColorBrush GRAY = Brushes.LightGray;
        public static System.Windows.Media.SolidColorBrush WHITE = Brushes.White;
        public static System.Windows.Media.SolidColorBrush YELLOW = Brushes.Khaki;
        public static System.Windows.Media.SolidColorBrush DARKGRAY = Brushes.Silver;
        public static System.Windows.Media.SolidColorBrush INACTIVE = Brushes.WhiteSmoke;

        /// <summary>
        /// Returns the .NET numeric format string for a field. Only fieldID matters; linkID,
        /// rangeID and options are ignored. Unknown ids get DEF_FORMAT "0.00". ValidateDecimal
        /// passes the result to decimal.ToString with the invariant culture, so "0" prints whole
        /// numbers and "0.00" keeps two decimals.
        /// </summary>
        public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
	        {
                case FAC_TURBO_ID:
                    return FACTURBO_FORMAT;
                case DUPLEXDISTANCE_ID:
                    return DUPLEXDISTANCE_FORMAT;
                case DKFCHANNELGAIN:
                    return DKFCHANNELGAIN_FORMAT;
                case ADAPGAINSPEED_ID:
                    return ADAPGAINSPEED_FORMAT;
                case FREQAMPCOMP_ID:
                    return FREQAMPCOMP_FORMAT;
                case ALC_ID:
                // ALC, frequency and trap interval fields have no format field and use a literal
                // "0", so they display as whole numbers.
                case ALCUP_ID:
                case ALCDOWN_ID:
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
                case ISOLCORRUP_ID:
                case ISOLCORRDOWN_ID:
                    return ISOLC_FORMAT;
                case PMBATTERYSWITCHOFFTIME_ID:
                    return PMBATTERYSWITCHOFFTIME_FORMAT;
                case ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_FORMAT;
                case FREQUP_ID:
                case FREQDOWN_ID:
                    return "0";
                case DUMMYVOLT_ID:
                    return DUMMYVOLT_FORMAT;
                case DUMMYDB_ID:
                    return DUMMYDB_FORMAT;
                case FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_FORMAT;
                case FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_FORMAT;
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                    return "0";
                case DKFOFFSET_INPUT_ID:
                    return DKFOFFSET_INPUT_FORMAT;
                case DKFOFFSET_POWER_ID:
                    return DKFOFFSET_POWER_FORMAT;
                default:
                    return DEF_FORMAT;
	        }
        }
        /// <summary>
        /// Upper bound for a field. Gain and mute use the uplink bound only when linkID is exactly
        /// "UP". Trap intervals are capped at 604800*2 = 1209600. Unknown ids return DEF_MAX 0.
        /// </summary>
        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
	        {
                case FAC_TURBO_ID:
                    return FACTURBO_MAX;
                case DUPLEXDISTANCE_ID:
                    return DUPLEXDISTANCE_MAX;
                case DKFCHANNELGAIN:
                    return DKFCHANNELGAIN_MAX;
                case ADAPGAINSPEED_ID:
                    return ADAPGAINSPEED_MAX;
                case FREQAMPCOMP_ID:
                    return FREQAMPCOMP_MAX;
                case ALCUP_ID:
                    return ALC_MAX_UP;
                case ALCDOWN_ID:
                    return ALC_MAX_DOWN;
                case ALC_ID:
                    return ALC_MAX;
                case GAIN_ID:
                    if (linkID == BRTL33Parameters.UPLINK_ID) { return GAIN_MAX_UP; }
                    else { return GAIN_MAX_DOWN; }
                case LOWPOWLEVEL_ID:
                    return LPOW_MAX;
                case MUTELEVEL_ID:
                    if (linkID == BRTL33Parameters.UPLINK_ID) { return MUTE_MAX_UP; }
                    else { return MUTE_MAX_DOWN; }
                case MUTETIME_ID:
                    return MUTETIME_MAX;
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
                case ISOLCORRUP_ID:
                case ISOLCORRDOWN_ID:
                    return ISOLC_MAX;
                case FREQUP_ID:
                    // The SDR offset is added here for every link, ABS included, whereas GetMin
                    // leaves it out for ABS. Example: UPFREQ_MAX 915e6 with offset 2000 gives
                    // 915002000.
                    return UPFREQ_MAX + SDRFREQ_OFFSET;
                case FREQDOWN_ID:
                    return DOWNFREQ_MAX + SDRFREQ_OFFSET;
                case ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_MAX;
                case DUMMYVOLT_ID:
                    return DUMMYVOLT_MAX;
                case DUMMYDB_ID:
                    return DUMMYDB_MAX;
                case FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_MAX;
                case FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_MAX;
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
	                return 604800*2; // 2 weeks
                case DKFOFFSET_INPUT_ID:
                    return DKFOFFSET_INPUT_MAX;
                case DKFOFFSET_POWER_ID:
                    return DKFOFFSET_POWER_MAX;
                
                default:
                    return DEF_MAX;
            }
        }
        /// <summary>
        /// Lower bound for a field. The trap interval ids have no case here, so their minimum is
        /// DEF_MIN 0, which ValidateDecimal uses when clamping them.
        /// </summary>
        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case FAC_TURBO_ID:
                    return FACTURBO_MIN;
                case DUPLEXDISTANCE_ID:
                    return DUPLEXDISTANCE_MIN;
                case DKFCHANNELGAIN:
                    return DKFCHANNELGAIN_MIN;
                case ADAPGAINSPEED_ID:
                    return ADAPGAINSPEED_MIN;
                case FREQAMPCOMP_ID:
                    return FREQAMPCOMP_MIN;
                case ALCUP_ID:
                    return ALC_MIN_UP;
                case ALCDOWN_ID:
                    return ALC_MIN_DOWN;
                case ALC_ID:
                    // ALC_ID picks its minimum by link, unlike GetMax, which returns the
                    // link-independent ALC_MAX for the same id.
                    if (linkID == BRTL33Parameters.UPLINK_ID) { return ALC_MIN_UP; }
                    else { return ALC_MIN_DOWN; }
                case GAIN_ID:
                    if (linkID == BRTL33Parameters.UPLINK_ID) { return GAIN_MIN_UP; }
                    else { return GAIN_MIN_DOWN; }
                case LOWPOWLEVEL_ID:
                    return LPOW_MIN;
                case MUTELEVEL_ID:
                    if (linkID == BRTL33Parameters.UPLINK_ID) { return MUTE_MIN_UP; }
                    else { return MUTE_MIN_DOWN; }
                case MUTETIME_ID:
                    return MUTETIME_MIN;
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
                case ISOLCORRUP_ID:
                case ISOLCORRDOWN_ID:
                    return ISOLC_MIN;
                case ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_MIN;
                case FREQUP_ID:
                    // ABS returns the band edge as set by FREQCODE, and any other link adds the
                    // offset. Example: UPFREQ_MIN 880e6 with offset -5000 gives 880e6 for ABS and
                    // 879995000 otherwise.
                    if (linkID == BRTL33Parameters.ABSOLUTELINK_ID) { return UPFREQ_MIN; }
                    else { return UPFREQ_MIN + SDRFREQ_OFFSET; }
                case FREQDOWN_ID:
                    if (linkID == BRTL33Parameters.ABSOLUTELINK_ID) { return DOWNFREQ_MIN; }
                    else { return DOWNFREQ_MIN + SDRFREQ_OFFSET; }
                case DUMMYVOLT_ID:
                    return DUMMYVOLT_MIN;
                case DUMMYDB_ID:
                    return DUMMYDB_MIN;
                case FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_MIN;
                case FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_MIN;
                case DKFOFFSET_INPUT_ID:
                    return DKFOFFSET_INPUT_MIN;
                case DKFOFFSET_POWER_ID:
                    return DKFOFFSET_POWER_MIN;
                default:
                    return DEF_MIN;
            }
        }
        /// <summary>
        /// Routes to GetMin, GetMax or GetStep by rangeID and does not pass options on. A rangeID
        /// other than MIN, MAX or STEP returns 0.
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
            }
            return 0;
        }
        /// <summary>
        /// Step for a field; unknown ids return DEF_STEP 0. Both frequency ids use a fixed 25e3,
        /// that is 25000, whatever band FREQCODE set.
        /// </summary>
        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case FAC_TURBO_ID:
                    return FACTURBO_STEP;
                case DUPLEXDISTANCE_ID:
                    return DUPLEXDISTANCE_STEP;
                case DKFCHANNELGAIN:
                    return DKFCHANNELGAIN_STEP;
                case ADAPGAINSPEED_ID:
                    return ADAPGAINSPEED_STEP;
                case FREQAMPCOMP_ID:
                    return FREQAMPCOMP_STEP;
                case ALCUP_ID:
                case ALCDOWN_ID:
                case ALC_ID:
                    return ALC_STEP;
                case GAIN_ID:
                    return GAIN_STEP;
                case LOWPOWLEVEL_ID:
                    return LPOW_STEP;
                case MUTELEVEL_ID:
                    return MUTE_STEP;
                case MUTETIME_ID:
                    return MUTETIME_STEP;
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
                case ISOLCORRUP_ID:
                case ISOLCORRDOWN_ID:
                    return ISOLC_STEP;
                case ADAPGAINLEVEL_ID:
                    return ADAPGAINLEVEL_STEP;
                case FREQUP_ID:
                    return 25e3;
                case FREQDOWN_ID:
                    return 25e3;
                case DUMMYVOLT_ID:
                    return DUMMYVOLT_STEP;
                case DUMMYDB_ID:
                    return DUMMYDB_STEP;
                case FAC_ALCVOLT_ID:
                    return FAC_ALCVOLT_STEP;
                case FAC_MUTEVOLT_ID:
                    return FAC_MUTEVOLT_STEP;
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                    return 1;
                case DKFOFFSET_INPUT_ID:
                    return DKFOFFSET_INPUT_STEP;
                case DKFOFFSET_POWER_ID:
                    return DKFOFFSET_POWER_STEP;
                default:
                    return DEF_STEP;
            }
        }
        /// <summary>
        /// Updates this instance's bounds for four parameter ids and ignores all others. It returns
        /// true in every case, including parse failures and ignored ids, so callers cannot tell
        /// from the result whether anything changed. Changes affect only this instance, unlike the
        /// static ConfigParametersDic.
        /// </summary>
        public bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            double res = 0.0;
            switch (paramID)
            {
                case SDRFREQOFFSET_ID:
                    Int32 intres = 0;
                    // TryParse here uses the current culture and integer style. Text such as
                    // "12.5" fails and leaves intres at 0, so the offset is reset to 0.
                    Int32.TryParse(paramvalue, out intres);
                    SDRFREQ_OFFSET = intres;
                    break;
                case FREQCODE_ID:
                    // HelperClass.ProcessCountryCode turns the code into named values. The three
                    // keys read here must be present, or the dictionary indexer throws
                    // KeyNotFoundException.
                    Dictionary<string, double> freqDic = HelperClass.ProcessCountryCode(paramvalue);
                    DOWNFREQ_MIN = freqDic["FREQDOWN1MIN"] * 1e6;
                    // Each value is scaled by 1e6, and each band spans BANDWIDTH above its start.
                    // For example, FREQDOWN1MIN 925 with BANDWIDTH 35 gives DOWNFREQ_MIN 925e6 and
                    // DOWNFREQ_MAX 960e6.
                    DOWNFREQ_MAX = freqDic["FREQDOWN1MIN"] * 1e6 + freqDic["BANDWIDTH"] * 1e6;
                    UPFREQ_MAX = freqDic["FREQUP1MIN"] * 1e6 + freqDic["BANDWIDTH"] * 1e6;
                    UPFREQ_MIN = freqDic["FREQUP1MIN"] * 1e6;
                    break;
                
                case GAIN_ID:
                    // A failed parse leaves res at 0, so bad text sets the chosen bound to 0
                    // instead of leaving it unchanged.
                    Double.TryParse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out res);
                    // Only the UP and DOWN links with the MIN and MAX ranges change a field. Any
                    // other combination parses the text and then discards it.
                    switch (linkID)
                    {
                        case UPLINK_ID:
                            switch (rangeID)
                            {
                                case MAX_ID:
                                    GAIN_MAX_UP = res;
                                    break;
                                case MIN_ID:
                                    GAIN_MIN_UP = res;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case DOWNLINK_ID:
                            switch (rangeID)
                            {
                                case MAX_ID:
                                    GAIN_MAX_DOWN = res;
                                    break;
                                case MIN_ID:
                                    GAIN_MIN_DOWN = res;
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                    break;
                case MUTELEVEL_ID:
                    Double.TryParse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out res);
                    switch (linkID)
                    {
                        case UPLINK_ID:
                            switch (rangeID)
                            {
                                case MAX_ID:
                                    MUTE_MAX_UP = res;
                                    break;
                                case MIN_ID:
                                    MUTE_MIN_UP = res;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case DOWNLINK_ID:
                            switch (rangeID)
                            {
                                case MAX_ID:
                                    MUTE_MAX_DOWN = res;
                                    break;
                                case MIN_ID:
                                    MUTE_MIN_DOWN = res;
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                    break;
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        /// Integer-keyed overload; it changes nothing and returns false.
        /// </summary>
        public bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params object[] options) //not implemented
        {
            return false;
        }
        /// <summary>
        /// Both IsValidSpin overloads throw NotSupportedException, so spin checks must go through
        /// ValidateValue instead.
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
        /// Parses and corrects only the power manager fields, ADAPGAINLEVEL and the two trap
        /// intervals. Every other field, FREQUP included, is echoed back unchanged with true. On a
        /// parse failure the method returns false and validvalue stays String.Empty.
        /// </summary>
        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            //IMPORTANT: type and range checking
            //paramvalue formatting and rounding to min and max and to step in case of spins
            //the value will be formatted to its normal decimal representation based on spin types
            decimal tempdec = 0;
            validvalue = String.Empty;
            switch (fieldID)
            {               
                case BRTL33Parameters.PMMAINTOBATTERY_ID:
                case BRTL33Parameters.PMBATTERYTOMAIN_ID:
                case BRTL33Parameters.PMBATTERYGUARD_ID:
                case BRTL33Parameters.PMBATTERYTURNON_ID:
                case BRTL33Parameters.PMBATTERYSWITCHOFFTIME_ID:
                case BRTL33Parameters.ADAPGAINLEVEL_ID:
                case BRTL33Parameters.TRAPFAILINT_ID:
                case BRTL33Parameters.TRAPHBINT_ID:
                    // NumberStyles.AllowDecimalPoint alone accepts digits with one '.', but no
                    // sign, surrounding spaces or thousands separators. So "-1" and " 5" fail and
                    // return false, while "2.37" parses to 2.37m.
                    if (Decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint,
                                                    CultureInfo.InvariantCulture, out tempdec))
                    {
                        validvalue = ValidateDecimal(fieldID, tempdec);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                // Frequencies are passed through without clamping or snapping to the 25000 step
                // that GetStep reports.
                case BRTL33Parameters.FREQUP_ID:
                    validvalue = paramvalue;
                    return true;
                default:
                    validvalue = paramvalue;
                    return true;
            }
        }
        /// <summary>
        /// Integer-keyed overload; it throws NotSupportedException.
        /// </summary>
        public bool ValidateValue(int paramID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Clamps actvalue into [GetMin, GetMax], snaps it down onto the step grid that starts at
        /// GetMin, and formats it with GetFormat in the invariant culture. Empty link and range ids
        /// are passed, so a field whose bounds depend on linkID gets its downlink or non-ABS values
        /// here.
        /// </summary>
        private string ValidateDecimal(string paramID, decimal actvalue, params object[] options)
        {
            decimal validvalue = 0;
            // Clamp to the minimum: for example, PMBATTERYSWITCHOFFTIME 0 becomes its minimum 1.
            validvalue = actvalue < (decimal)GetMin(paramID, String.Empty, String.Empty) ? (decimal)GetMin(paramID, String.Empty, String.Empty) : actvalue;
            // Clamp to the maximum: for example, TRAPHBINT 2000000 becomes 1209600.
            validvalue = validvalue > (decimal)GetMax(paramID, String.Empty, String.Empty) ? (decimal)GetMax(paramID, String.Empty, String.Empty) : validvalue;               
            // The int cast truncates the step count toward zero, and the value is at or above the
            // minimum here, so it always rounds down onto the grid. Casting the double 0.1 to
            // decimal gives exactly 0.1m, so the arithmetic is exact. Example for PMBATTERYTURNON:
            // 2.37 gives (int)(2.37/0.1) = 23 steps, and 0 + 23*0.1 = 2.3.
            validvalue = (decimal)GetMin(paramID, String.Empty, String.Empty) + 
                         (int)((validvalue - (decimal)GetMin(paramID, String.Empty, String.Empty)) / (decimal)GetStep(paramID, String.Empty, String.Empty)) * (decimal)GetStep(paramID,String.Empty, String.Empty);
            // Example: 2.3 with DEF_FORMAT "0.00" gives "2.30", and a trap interval of 90.7 snaps
            // to 90 and prints as "90".
            return validvalue.ToString(GetFormat(paramID, String.Empty, String.Empty), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Maps a raw on/off code to text in the current language: 0 is off, 1 is on, 255 is an
        /// error and anything else is "N/A".
        /// </summary>
        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {  
            // Trim('\0') strips NUL padding at both ends so that TryParse sees only the digits;
            // every converter below does the same. o must not be null, since ToString is called on
            // it.
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            // Int32.TryParse without a style uses the current culture and integer style, so "1.0"
            // fails and sets intres to 0. Unparsable text therefore shows as off.
            Int32.TryParse(str, out intres);
                  
            switch (intres)
            {
                case 0:
                    if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                    {  return OFF_STR_HUN; }
                    else
                    {  return OFF_STR; } 
                case 1:
                    if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                    {  return ON_STR_HUN; }
                    else
                    { return ON_STR; }

                case 255:
                    if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                    {  return "HIBA"; }
                    else
                    { return "ERROR"; }
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Shows power values, but replaces anything below -30 with "&lt; -30". Commas become dots
        /// first so that the invariant culture parses them, and the dot form is also what gets
        /// returned: "-12,5" shows as "-12.5" and "-31.2" as "&lt; -30".
        /// </summary>
        public static string InPowerLimitConverter(object o, params object[] parameters)
        {  
            string str = o.ToString().Trim('\0');
            str = str.Replace(",", ".");

            double d = -1;
            // A failed parse sets d to 0 and overwrites the initial -1, so unparsable text is
            // returned as it is.
            Double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out d);

            if (-30 > d)
            {
                return "< -30";
            }
            return str;           
        }

        /// <summary>
        /// Returns from the Hungarian switch when that language is active, so the English switch
        /// runs only for other languages. 0 is inactive, 1 is active, other codes are N/A, and
        /// unparsable text counts as 0.
        /// </summary>
        public static string InActiveConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
            {
                switch (intres)
                {
                    case 0:
                        return "NEM AKTÍV";
                    case 1:
                        return "AKTÍV";
                    default:
                        return "N/A";
                }
            }

            switch (intres)
            {
                case 0:
                    return BRTL33Parameters.INACTIVE_STR;
                case 1:
                    return BRTL33Parameters.ACTIVE_STR;
                default:
                    return "N/A";
            }
        }
        /// <summary>
        /// Same shape as InActiveConverter: 0 is not connected, 1 is connected and others are N/A,
        /// with Hungarian text chosen first when that language is active.
        /// </summary>
        public static string InConnectedConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
            {
                switch (intres)
                {
                    case 0:
                        return "NEM ELÉRHETŐ";
                    case 1:
                        return "ELÉRHETŐ";
                    default:
                        return "N/A";
                }
            }

            switch (intres)
            {
                case 0:
                    return BRTL33Parameters.NOTCONNECTED_STR;
                case 1:
                    return BRTL33Parameters.CONNECTED_STR;
                default:
                    return "N/A";
            }        
        }
        /// <summary>
        /// Same shape again for a running state: 0 is not running and 1 is running.
        /// </summary>
        public static string InRunConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
            {
                switch (intres)
                {
                    case 0:
                        return "NEM FUT";
                    case 1:
                        return "FUT";
                    default:
                        return "N/A";
                }
            }

            switch (intres)
            {
                case 0:
                    return "NOT RUNNING";
                case 1:
                    return "RUNNING";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Maps codes 0, 1 and 2 to one of three texts per language; English shows UNLOCKED, LOCKED
        /// and DISABLED. Other codes show N/A.
        /// </summary>
        public static string InLockUnlockConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
            {
                switch (intres)
                {
                    case 0:
                        return "HIBA";
                    case 1:
                        return "OK";
                    case 2:
                        return "LETILTVA";
                    default:
                        return "N/A";
                }
            }

            switch (intres)
            {
                case 0:
                    return "UNLOCKED";
                case 1:
                    return "LOCKED";
                case 2:
                    return "DISABLED";
                default:
                    return "N/A";
            }
        }
        /// <summary>
        /// Codes 2 and 4 share the long-overdrive text, and 3 is the trying state.
        /// OverdriveAlarmConverter turns the same codes into alarm levels.
        /// </summary>
        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
            {
                switch (intres)
                {
                    case 0:
                        return "NINCS TÚLVEZ.";
                    case 1:
                        return "ALC";
                    case 2:
                    case 4:
                        return "TÚLVEZ. >30 min";
                    case 3:
                        return "PRÓBÁLKOZÁS";
                    default:
                        return "N/A";
                }
            }

            switch (intres)
            {
                case 0:
                    return "NO OVERDRIVE";
                case 1:
                    return "ALC";
                case 2:
                case 4:
                    return "OVERDRIVE >30 min";
                case 3:
                    return "TRYING";
                default:
                    return "N/A";
            }
        }
        /// <summary>
        /// Variant for codes 0 to 3, where 2 is a warning and 3 is overdrive.
        /// DKFOverdriveAlarmConverter maps the same codes to alarm levels.
        /// </summary>
        public static string InDKFOverdriveConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
            {
                switch (intres)
                {
                    case 0:
                        return "NINCS TÚLVEZ.";
                    case 1:
                        return "ALC";
                    case 2:
                        return "FIGYELMEZTETÉS";
                    case 3:
                        return "TÚLVEZ.";
                    default:
                        return "N/A";
                }
            }

            switch (intres)
            {
                case 0:
                    return "NO OVERDRIVE";
                case 1:
                    return "ALC";
                case 2:
                    return "WARNING";
                case 3:
                    return "OVERDRIVE";
                default:
                    return "N/A";
            }
        }
        /// <summary>
        /// 0 gives NOALARM, 1 (ALC) and 2 (warning) give WARNING, and 3 (overdrive) gives ERROR.
        /// Unknown codes give 0, the same as NOALARM, and unparsable text parses to 0.
        /// </summary>
        public static int DKFOverdriveAlarmConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
            {
                case 0:
                    return BRTL33Parameters.NOALARM;
                case 1:
                    return BRTL33Parameters.WARNING;
                case 2:
                    return BRTL33Parameters.WARNING;
                case 3:
                    return BRTL33Parameters.ERROR;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// For the InOverdriveConverter codes: 1 (ALC) warns, while 2, 3 and 4 raise ERROR, so the
        /// trying state 3 also counts as an error.
        /// </summary>
        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
            {
                case 0:
                    return BRTL33Parameters.NOALARM;
                case 1:
                    return BRTL33Parameters.WARNING;
                case 2:
                    return BRTL33Parameters.ERROR;
                case 3:
                    return BRTL33Parameters.ERROR;
                case 4:
                    return BRTL33Parameters.ERROR;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 0 is disabled and 1 is enabled, in the current language; other codes and unparsable text
        /// that falls outside those values show N/A.
        /// </summary>
        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
            {
                case 0:
                    if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                    { return BRTL33Parameters.DISABLED_STR_HUN; }
                    else
                    { return BRTL33Parameters.DISABLED_STR; } 
                case 1:
                    if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                    { return BRTL33Parameters.ENABLED_STR_HUN; }
                    else
                    { return BRTL33Parameters.ENABLED_STR; }

                default:
                    return "N/A";
            }
        }
        /// <summary>
        /// Rounds rather than truncates. MidpointRounding.ToEven sends halves to the even
        /// neighbour, so "2.5" gives "2", "3.5" gives "4" and "2.6" gives "3". Under
        /// NumberStyles.Number with the invariant culture a comma is a thousands separator, so
        /// "2,5" parses as 25. Unparsable text gives "0".
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Double dec = 0;
            Double.TryParse(str, NumberStyles.Number, CultureInfo.InvariantCulture, out dec);
            return ((int)Math.Round(dec, MidpointRounding.ToEven)).ToString();
        }
        /// <summary>
        /// Decodes a sign-and-magnitude value. Values above 128 are negative magnitudes offset by
        /// 128, so 130 gives "-2", while 0 to 128 pass through unchanged.
        /// </summary>
        public static string InFreqCorrectionConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            if (intres > 128)
            {
                return ((intres - 128) * -1).ToString();
            }
            else
            {
                return intres.ToString();
            }
        }
        /// <summary>
        /// Inverse of InFreqCorrectionConverter: a negative -n becomes n + 128, so -2 gives "130",
        /// and non-negative values pass through. Across the FREQC range -126..127 the pair
        /// round-trips. Unparsable text becomes "0".
        /// </summary>
        public static string OutFreqCorrectionConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            if (intres < 0)
            {
                return ((intres * -1) + 128).ToString();
            }
            else
            {
                return intres.ToString();
            }
        }
        /// <summary>
        /// English-only text: 0 is LOW and 1 is OK.
        /// </summary>
        public static string InLowOkConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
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
        /// English-only text: 0 is MAIN and 1 is UPS.
        /// </summary>
        public static string InRelayConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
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
        /// 0 is OK, 1 is VSWR and 2 is overpower in English; 3 shows off in the current language.
        /// PamAlarmConverter maps each non-zero code to ERROR.
        /// </summary>
        public static string InPamConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
            {
                case 0:
                    return "OK";
                case 1:
                    return "VSWR";
                case 2:
                    return "OVERPOWER";
                case 3:
                    if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                    { return BRTL33Parameters.OFF_STR_HUN; }
                    else
                    { return BRTL33Parameters.OFF_STR; }

                default:
                    return "N/A";
            }
        }
        /// <summary>
        /// Collapses 2 and 3 into "2", keeps 1 as "1", and turns every other value, unparsable text
        /// included, into "0".
        /// </summary>
        public static string InSNMPVersionConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
            {
                case 0:
                    return "0";
                case 1:
                    return "1";
                case 2:
                case 3:
                    return "2";
                default:
                    return "0";
            }
        }
        /// <summary>
        /// Same mapping as InSNMPVersionConverter, so applying either one twice gives the same
        /// result as applying it once.
        /// </summary>
        public static string OutSNMPVersionConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
            {
                case 0:
                    return "0";
                case 1:
                    return "1";
                case 2:
                case 3:
                    return "2";
                default:
                    return "0";
            }
        }
        /// <summary>
        /// Returns whatever HelperClass.ToHexBytes produces for the text form of hexstring, boxed
        /// as object; hexstring must not be null.
        /// </summary>
        public static object OutFilterDataConverter(object hexstring, params object[] parameters)
        {
            return HelperClass.ToHexBytes(hexstring.ToString());
        }
        /// <summary>
        /// Codes match InPamConverter: 1 to 3, including the off state 3, raise ERROR, and 0 or any
        /// unknown code gives NOALARM.
        /// </summary>
        public static int PamAlarmConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            Int32 intres = 0;
            Int32.TryParse(str, out intres);

            switch (intres)
            {
                case 0:
                    return BRTL33Parameters.NOALARM;
                case 1:
                    return BRTL33Parameters.ERROR;
                case 2:
                    return BRTL33Parameters.ERROR;
                case 3:
                    return BRTL33Parameters.ERROR;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 0 raises ERROR and any other number gives NOALARM. The initial 1 does not survive a
        /// failed parse, because TryParse sets intres to 0, so unparsable text also reports ERROR.
        /// </summary>
        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');

            Int32 intres = 1;
            Int32.TryParse(str, out intres);
            if (intres == 0)
            { return BRTL33Parameters.ERROR; }
            else
            { return BRTL33Parameters.NOALARM; }

        }
        /// <summary>
        /// Opposite sense to OnOffAlarmConverter: only 1 raises ERROR. A failed parse sets intres
        /// to 0, so unparsable text gives NOALARM.
        /// </summary>
        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');

            Int32 intres = 1;
            Int32.TryParse(str, out intres);
            if (intres == 1)
            { return BRTL33Parameters.ERROR; }
            else
            { return BRTL33Parameters.NOALARM; }
        }
    }
}
