/*
 * Holds the range, step and display-format tables for a device's editable parameters, plus static
 * converters that turn raw device readings into display text or alarm levels. Callers read bounds
 * through GetParam, which dispatches on the range id (MIN, MAX, STEP) to GetMin, GetMax or
 * GetStep. Each of those switches on the field id, and ValidateValue reuses them through
 * ValidateDecimal to clamp typed numbers and snap them to the step grid. SetValue rewrites some
 * bounds at run time, so the frequency limits read zero until a FREQCODE value has been set, and
 * gain and mute limits change per link. A static dictionary, filled by the constructor and shared
 * by every instance, records which field ids count as configurable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using EllaNix;
using System.Globalization;
using CommonHelpers;
using System.Windows;

namespace DEVICE_DDAS
{
    /// <summary>
    /// Each instance keeps its own copy of the mutable bounds, so limits changed through SetValue
    /// on one instance are not seen by another. ConfigParametersDic and the brushes are static and
    /// shared by all instances.
    /// </summary>
    public class DDASParameters : IParam
    {
        //Brushes for state indication
        public static SolidColorBrush RED = Brushes.Red;
        /// <summary>
        /// The brushes come from the WPF Brushes class, which hands out frozen instances that
        /// cannot be modified. The field names label states rather than exact colours: YELLOW holds
        /// Khaki, GRAY LightGray, DARKGRAY Silver and INACTIVE WhiteSmoke. The fields are static
        /// and not readonly, so reassigning one changes it for every user.
        /// </summary>
        public static SolidColorBrush GREEN = Brushes.Green;
        public static SolidColorBrush BLACK = Brushes.Black;
        public static SolidColorBrush ORANGE = Brushes.Orange;
        public static SolidColorBrush GRAY = Brushes.LightGray;
        public static SolidColorBrush WHITE = Brushes.White;
        public static SolidColorBrush YELLOW = Brushes.Khaki;
        public static SolidColorBrush DARKGRAY = Brushes.Silver;
        public static SolidColorBrush INACTIVE = Brushes.WhiteSmoke;

        // dictionary for configurable parameters
        public static Dictionary<String, bool> ConfigParametersDic = null;

        //Constants
        //Features


        public const int FEAT_DRYCONTACT = 0;
        /// <summary>
        /// Feature numbers run from 0 to 23 with 1 unused, so a new feature needs a value not
        /// already taken.
        /// </summary>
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

        //Images
        public const String OffIMG = "pack://application:,,,/DEVICE_BRTS28;component/UserControls/Images/cross.png";
        /// <summary>
        /// These are WPF pack URIs that resolve to image resources compiled into a referenced
        /// assembly. OffIMG and OnIMG differ only in the file name.
        /// </summary>
        public const String OnIMG = "pack://application:,,,/DEVICE_BRTS28;component/UserControls/Images/tick.png";

        //Users
        public const String RO_USER = "0";
        /// <summary>
        /// User levels are numeric strings rather than ints, so anything compared against them must
        /// be compared as a string.
        /// </summary>
        public const String RW_USER = "1";
        public const String SA_USER = "2";
        public const String FA_USER = "3";

        //Privileges
        public const int PRIV_NA = 0; //not available
        /// <summary>
        /// Numerically, PRIV_RW (3) equals PRIV_RO | PRIV_WO, and PRIV_AD (4) occupies its own bit.
        /// </summary>
        public const int PRIV_RO = 1; //read-only
        public const int PRIV_WO = 2; //write-only
        public const int PRIV_RW = 3; //read-write
        public const int PRIV_AD = 4; //administration - only factory

        //Pages
        public const String PAGE_FAC = "FAC";

        //Range types

        public const String MIN_ID = "MIN";
        /// <summary>
        /// These are the rangeID values that GetParam switches on. Any other rangeID makes GetParam
        /// return 0, and SetValue only acts on MIN and MAX.
        /// </summary>
        public const String MAX_ID = "MAX";
        public const String STEP_ID = "STEP";

        //Attributes
        //Error checking
        public const String FIRSTTIMESETUP_STR = "This device has not had its user configuration changed from factory defaults.\n" +
                            "Device parameters can be monitored, but not changed in this state.\n" +
                            "To enable write access, please perform the first-time setup procedure. ";

        /// <summary>
        /// These display strings are returned by several of the In...Converter methods below, while
        /// other converters return string literals directly.
        /// </summary>
        public const String ENABLED_STR = "ENABLED";
        public const String DISABLED_STR = "DISABLED";

        //Status
        public const String CONNECTED_STR = "CONNECTED";
        public const String NOTCONNECTED_STR = "NOT CONNECTED";

        public const String ACTIVE_STR = "ACTIVE";
        public const String INACTIVE_STR = "INACTIVE";

        public const String OPEN_STR = "OPEN";
        public const String CLOSED_STR = "CLOSED";

        public const String ON_STR = "ON";
        public const String OFF_STR = "OFF";

        //TRAP Management General public 'static' constants
        public const int NOALARM = 0;
        /// <summary>
        /// These alarm levels match the ints that the ...AlarmConverter methods return: 0 normal, 1
        /// warning, 2 error. The converters return literal numbers, so changing these constants
        /// does not change what they produce.
        /// </summary>
        public const int WARNING = 1;
        public const int ERROR = 2;
        //TRAP Management Specific constants
        public const String TRAPMASK_ID = "TRAPMASK";
        public const String DRYMASK_ID = "DRYMASK";

        public const String ADAPGAINEN_ID = "ADAPGAINEN";
        public const String ADAPGAINLEVEL_ID = "ADAPGAINLEVEL";
        public const String ADAPGAINSPEED_ID = "ADAPGAINSPEED";
        /// <summary>
        /// Field ids are matched by exact, case-sensitive string value in every switch and in
        /// ConfigParametersDic. The constant's value (here "RFPOWEN"), not its name, is what
        /// incoming data has to carry.
        /// </summary>
        public const String RFPOWEREN_ID = "RFPOWEN";

        public const String DEFIP_ID = "DEFIP";
        public const String DEFIPMASK_ID = "DEFIPMASK";
        public const String DEFDHCP_ID = "DHCPEN";
        public const String DEFGATEWAY_ID = "DEFGATE";
        public const String DISCOVERY_EN = "DISCOVERYEN";
        public const String MINSNMPVER_ID = "MINSNMP";
        public const String GLOBALTRAPEN_ID = "GLOBALTRAPEN";
        public const String HBTRAPEN_ID = "HBEN";
        public const String TRAPFAILINT_ID = "TFI";
        public const String TRAPHBINT_ID = "THBI";
        public const String TRAPEN_ID = "TEN";
        public const String TRAPCOMMUNITY_ID = "TCO";
        public const String TRAPTARGET_ID = "TTA";

        //Dry Contacts
        public const String REMARK_ID = "REMARK";

       /// <summary>
       /// UPLINK_ID and DOWNLINK_ID are the linkID values that select per-link bounds. GetMin and
       /// GetMax only test for UPLINK_ID, so any other link text, including an empty string, gets
       /// the downlink bounds. SetValue ignores links other than these two.
       /// </summary>
       public const String UPLINK_ID = "UP";
       public const String DOWNLINK_ID = "DOWN";
       public const String MODULE_CONNECTED = "MCONN";
       public const String GAIN_ID = "GAIN";
       public const String ALC_ID = "ALC";
        
        public const String ALCUP_ID = "ALCUP";
        public const String ALCDOWN_ID = "ALCDOWN";
        public const String OVERDPROT_ID = "OVERP";
        public const String LOWPOW_ID = "LPOW";
        public const String LOWPOWLEVEL_ID = "LPOWL";
        public const String MUTE_ID = "MUTE";
        public const String MUTELEVEL_ID = "MUTEL";
        public const String MUTETIME_ID = "MUTES";

        //DIGITAL OPTION
        public const String FREQUP_ID = "FREQUP";
        public const String FREQDOWN_ID = "FREQDOWN";
        public const String OPMODE_ID = "DKFOPMODE";
        public const String CHANNELNUM_ID = "DKFCHANNELNUMBER";
        public const String SDRFILTEREN_ID = "SDRFILTEREN";
        public const String SDRINDEPENDENTMODE_ID = "SDRINDEPMODE";
        public const String SDRCHANNELMUTEEN_ID = "SDRCHANNELMUTEEN";
        /// <summary>
        /// SetValue parses this field as an integer into SDRFREQ_OFFSET, which GetMin and GetMax
        /// add to both the uplink and downlink frequency bounds.
        /// </summary>
        public const String SDRFREQOFFSET_ID = "SDRFREQOFFSET";

        //POWER MANAGER
        public const String PMMAINTOBATTERY_ID = "PMMTB";
        public const String PMBATTERYTOMAIN_ID = "PMBTM";
        public const String PMBATTERYGUARD_ID = "PMBGU";
        public const String PMBATTERYTURNON_ID = "PMBTO";
        public const String PMBATTERYSWITCHOFFTIME_ID = "PMBSOT";

        //Factory mode
        public const String FREQCODE_ID = "FREQCODE";
        /// <summary>
        /// The four FREQC ids share one range of -126 to 127 with step 1 and format "0" in every
        /// lookup method.
        /// </summary>
        public const String FREQC1UP_ID = "FREQC1UP";
        public const String FREQC2UP_ID = "FREQC2UP";
        public const String FREQC1DOWN_ID = "FREQC1DOWN";
        public const String FREQC2DOWN_ID = "FREQC2DOWN";
        public const String ISOLCORRUP_ID = "ISOLCUP";
        public const String ISOLCORRDOWN_ID = "ISOLCDOWN";
        public const String BANDWIDTH_ID = "SETBANDWIDTH";
        public const String DUMMYVOLT_ID = "DUMMYVOLT";
        public const String DUMMYDB_ID = "DUMMYDB";
        public const String FREQAMPCOMP_ID = "FREQAMP";
        public const String DKFOFFSET_INPUT_ID = "DKFOFFSETINPUT";
        public const String DKFOFFSET_POWER_ID = "DKFOFFSETPOWER";
        public const String DKFCHANNELGAIN = "DKFCHGAIN";
        public const String DUPLEXDISTANCE_ID = "DUPLEXDIST";
        public const String FAC_ALCVOLT_ID = "FACALC";
        public const String FAC_MUTEVOLT_ID = "FACMUTE";

        //Parameter ranges

        private String GAIN_FORMAT = "0";
        /// <summary>
        /// These are .NET custom numeric formats: "0" prints a whole number and "0.00" prints two
        /// decimals. ValidateDecimal applies them with the invariant culture, so the decimal
        /// separator is always a dot.
        /// </summary>
        private String DUPLEXDISTANCE_FORMAT = "0";
        private String DKFCHANNELGAIN_FORMAT = "0";
        private String ADAPGAINSPEED_FORMAT = "0";
        private String FREQAMPCOMP_FORMAT = "0";
       
        /// <summary>
        /// DEF_FORMAT is the fallback for any field GetFormat does not list. That includes the
        /// power-manager fields, whose 0.1 step needs the decimals.
        /// </summary>
        private String DEF_FORMAT = "0.00";
        private String FAC_ALCVOLT_FORMAT = "0.00";
        private String FAC_MUTEVOLT_FORMAT = "0.00";
        private String DUMMYVOLT_FORMAT = "0.00";
        private String DUMMYDB_FORMAT = "0";
        private String ADAPGAINLEVEL_FORMAT = "0.00";
        private String FREQC_FORMAT = "0";
        private String ISOLC_FORMAT = "0";
        private String PMBATTERYSWITCHOFFTIME_FORMAT = "0";
        private String LPOW_FORMAT = "0";
        private String MUTE_FORMAT = "0";
        private String MUTETIME_FORMAT = "0";
        private String DKFOFFSET_INPUT_FORMAT = "0";
        private String DKFOFFSET_POWER_FORMAT = "0";
        /// <summary>
        /// Range fields without an initialiser, such as this minimum, start at 0 because of default
        /// field initialisation.
        /// </summary>
        private double DUPLEXDISTANCE_MIN;
        private double DUPLEXDISTANCE_MAX = 100000;
        private double DUPLEXDISTANCE_STEP = 1;
        private double DKFCHANNELGAIN_MIN = 60;
        private double DKFCHANNELGAIN_MAX = 96;
        private double DKFCHANNELGAIN_STEP = 1;
        private double FREQAMPCOMP_MIN = -100;
        private double FREQAMPCOMP_MAX = 100;
        private double FREQAMPCOMP_STEP = 1;
        private double FAC_ALCVOLT_MIN;
        private double FAC_ALCVOLT_MAX = 5;
        private double FAC_ALCVOLT_STEP = 0.01;
        private double FAC_MUTEVOLT_MIN;
        private double FAC_MUTEVOLT_MAX = 5;
        private double FAC_MUTEVOLT_STEP = 0.01;
        /// <summary>
        /// DEF_MIN, DEF_MAX and DEF_STEP are never assigned in this class, so they stay 0. An
        /// unlisted field therefore reports the range 0 to 0 with step 0.
        /// </summary>
        private double DEF_MIN;
        private double DEF_MAX;
        private double DEF_STEP;
        private double DUMMYVOLT_MIN;
        private double DUMMYVOLT_MAX = 5;
        private double DUMMYVOLT_STEP = 0.01;
        private double DUMMYDB_MIN = -100;
        private double DUMMYDB_MAX = 100;
        private double DUMMYDB_STEP = 1;
        private double ADAPGAINLEVEL_MIN;
        private double ADAPGAINLEVEL_MAX = 30;
        private double ADAPGAINLEVEL_STEP = 1;
        private double ADAPGAINSPEED_MIN;
        private double ADAPGAINSPEED_MAX = 10;
        private double ADAPGAINSPEED_STEP = 1;
        private double FREQC_MIN = -126;
        private double FREQC_MAX = 127;
        private double FREQC_STEP = 1;
        private double ISOLC_MIN = -30;
        private double ISOLC_MAX = 30;
        private double ISOLC_STEP = 1;
        private double PMBATTERYSWITCHOFFTIME_MIN = 1;
        private double PMBATTERYSWITCHOFFTIME_MAX = 3600;
        private double PMBATTERYSWITCHOFFTIME_STEP = 1;
        private double PMBATTERYTURNON_MIN;
        private double PMBATTERYTURNON_MAX = 30;
        private double PMBATTERYTURNON_STEP = 0.1;
        private double PMBATTERYGUARD_MIN;
        private double PMBATTERYGUARD_MAX = 30;
        private double PMBATTERYGUARD_STEP = 0.1;
        private double PMBATTERYTOMAIN_MIN;
        private double PMBATTERYTOMAIN_MAX = 30;
        private double PMBATTERYTOMAIN_STEP = 0.1;
        private double PMMAINTOBATTERY_MIN;
        private double PMMAINTOBATTERY_MAX = 30;
        private double PMMAINTOBATTERY_STEP = 0.1;
        private double ALC_MIN;
        private double ALC_MAX = 30;
        private double ALC_STEP = 1;
        /// <summary>
        /// For ALC_ID, GetMin picks between these per-link minima by linkID, but GetMax returns
        /// ALC_MAX (30) regardless of link. The link-specific maxima of 33 are only returned for
        /// ALCUP_ID and ALCDOWN_ID.
        /// </summary>
        private double ALC_MIN_UP;
        private double ALC_MAX_UP = 33;
        private double ALC_MIN_DOWN;
        private double ALC_MAX_DOWN = 33;
        private double GAIN_MIN = 40;
        private double GAIN_MAX = 70;
        private double GAIN_STEP = 1;
        /// <summary>
        /// These per-link gain bounds stay at 50 to 80 until SetValue replaces them. GetMin and
        /// GetMax read these for GAIN_ID, not GAIN_MIN and GAIN_MAX.
        /// </summary>
        private double GAIN_MIN_UP = 50;
        private double GAIN_MAX_UP = 80;
        private double GAIN_MIN_DOWN = 50;
        private double GAIN_MAX_DOWN = 80;
        private double LPOW_MIN;
        private double LPOW_MAX = 30;
        private double LPOW_STEP = 1;
        private double MUTE_MIN = -115;
        private double MUTE_MAX = -40;
        private double MUTE_STEP = 1;
        /// <summary>
        /// These per-link mute levels are returned for MUTELEVEL_ID by link, and SetValue
        /// overwrites them per link.
        /// </summary>
        private double MUTE_MIN_UP = -115;
        private double MUTE_MAX_UP = -40;
        private double MUTE_MIN_DOWN = -115;
        private double MUTE_MAX_DOWN = -40;
        private double MUTETIME_MIN;
        private double MUTETIME_MAX = 20;
        private double MUTETIME_STEP = 1;
        private double DKFOFFSET_INPUT_MIN;
        private double DKFOFFSET_INPUT_MAX = 127;
        private double DKFOFFSET_INPUT_STEP = 1;
        private double DKFOFFSET_POWER_MIN;
        private double DKFOFFSET_POWER_MAX = 100;
        private double DKFOFFSET_POWER_STEP = 1;
        /// <summary>
        /// The frequency bounds start at 0 and are only filled by SetValue with FREQCODE_ID. Until
        /// that call, FREQUP_ID and FREQDOWN_ID report a 0 to 0 range, shifted by any offset.
        /// </summary>
        private double UPFREQ_MAX;
        private double UPFREQ_MIN;
        private double DOWNFREQ_MAX;
        private double DOWNFREQ_MIN;
        /// <summary>
        /// This offset is stored as a double but is only ever set from an int parse, so it always
        /// holds a whole number.
        /// </summary>
        private double SDRFREQ_OFFSET;
        /// <summary>
        /// Each block below groups a public field id with its private range and format. The bounds
        /// are only reachable through GetMin, GetMax, GetStep and GetFormat.
        /// </summary>
        public const String ADCRATE_ID = "ADCRATE";
        private double ADCRATE_MIN;
        private double ADCRATE_MAX = 255;
        private double ADCRATE_STEP = 1;
        private String ADCRATE_FORMAT = "0";
        public const String DACRATE_ID = "DACRATE";
        private double DACRATE_MIN;
        private double DACRATE_MAX = 255;
        private double DACRATE_STEP = 1;
        private String DACRATE_FORMAT = "0";
        public const String AEMMAPSAMPLE_ID = "AEMMAPSAMPLE";
        private double AEMMAPSAMPLE_MIN;
        private double AEMMAPSAMPLE_MAX = 255;
        private double AEMMAPSAMPLE_STEP = 1;
        private String AEMMAPSAMPLE_FORMAT = "0";
        public const String BANDMAPSAMPLE_ID = "BANDMAPSAMPLE";
        private double BANDMAPSAMPLE_MIN;
        private double BANDMAPSAMPLE_MAX = 255;
        private double BANDMAPSAMPLE_STEP = 1;
        private String BANDMAPSAMPLE_FORMAT = "0";
        public const String ADCFREQ_ID = "ADCFREQ";
        /// <summary>
        /// With a minimum of 42,500,000 and a step of 1,000,000, ValidateDecimal snaps values down
        /// onto 42,500,000 + n·1,000,000. For example, 50,000,000 becomes 49,500,000, and the
        /// maximum 77,500,000 is hit exactly at n = 35.
        /// </summary>
        private double ADCFREQ_MIN = 42500000;
        private double ADCFREQ_MAX = 77500000;
        private double ADCFREQ_STEP = 1000000;
        private String ADCFREQ_FORMAT = "0";
        public const String DACFREQ_ID = "DACFREQ";
        private double DACFREQ_MIN = 42500000;
        private double DACFREQ_MAX = 77500000;
        private double DACFREQ_STEP = 1000000;
        private String DACFREQ_FORMAT = "0";
        public const String RXALC_ID = "RXALC";
        /// <summary>
        /// The Int32 extremes mean clamping never bites for these fields. ValidateValue still
        /// rejects negative text for them, because it parses with AllowDecimalPoint only.
        /// </summary>
        private double RXALC_MIN = Int32.MinValue;
        private double RXALC_MAX = Int32.MaxValue;
        private double RXALC_STEP = 1;
        private String RXALC_FORMAT = "0";
        public const String TXALC_ID = "TXALC";
        private double TXALC_MIN = Int32.MinValue;
        private double TXALC_MAX = Int32.MaxValue;
        private double TXALC_STEP = 1;
        private String TXALC_FORMAT = "0";
        public const String RXGAIN_ID = "RXGAIN";
        private double RXGAIN_MIN = Int32.MinValue;
        private double RXGAIN_MAX = Int32.MaxValue;
        private double RXGAIN_STEP = 1;
        private String RXGAIN_FORMAT = "0";
        public const String TXGAIN_ID = "TXGAIN";
        private double TXGAIN_MIN = Int32.MinValue;
        private double TXGAIN_MAX = Int32.MaxValue;
        private double TXGAIN_STEP = 1;
        private String TXGAIN_FORMAT = "0";

        /// <summary>
        /// The first instance created builds the shared dictionary, and every construction adds any
        /// ids still missing. The ContainsKey guards stop later instances from calling Add on an
        /// existing key, which would throw ArgumentException. Every stored value is true;
        /// IsConfigField only reads whether the key exists.
        /// </summary>
        public DDASParameters()
        {
            //Creates the dictionary of configurable parameters
            if (ConfigParametersDic == null)
                ConfigParametersDic = new Dictionary<String, bool>();

            if (!ConfigParametersDic.ContainsKey(DDASParameters.ADAPGAINEN_ID))
                ConfigParametersDic.Add(DDASParameters.ADAPGAINEN_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.ADAPGAINLEVEL_ID))
                ConfigParametersDic.Add(DDASParameters.ADAPGAINLEVEL_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.RFPOWEREN_ID))
                ConfigParametersDic.Add(DDASParameters.RFPOWEREN_ID, true);

            if (!ConfigParametersDic.ContainsKey(DDASParameters.DEFIP_ID))
                ConfigParametersDic.Add(DDASParameters.DEFIP_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.DEFIPMASK_ID))
                ConfigParametersDic.Add(DDASParameters.DEFIPMASK_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.DEFDHCP_ID))
                ConfigParametersDic.Add(DDASParameters.DEFDHCP_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.DEFGATEWAY_ID))
                ConfigParametersDic.Add(DDASParameters.DEFGATEWAY_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.DISCOVERY_EN))
                ConfigParametersDic.Add(DDASParameters.DISCOVERY_EN, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.MINSNMPVER_ID))
                ConfigParametersDic.Add(DDASParameters.MINSNMPVER_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.GLOBALTRAPEN_ID))
                ConfigParametersDic.Add(DDASParameters.GLOBALTRAPEN_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.HBTRAPEN_ID))
                ConfigParametersDic.Add(DDASParameters.HBTRAPEN_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.TRAPFAILINT_ID))
                ConfigParametersDic.Add(DDASParameters.TRAPFAILINT_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.TRAPHBINT_ID))
                ConfigParametersDic.Add(DDASParameters.TRAPHBINT_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.TRAPEN_ID))
                ConfigParametersDic.Add(DDASParameters.TRAPEN_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.TRAPCOMMUNITY_ID))
                ConfigParametersDic.Add(DDASParameters.TRAPCOMMUNITY_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.TRAPTARGET_ID))
                ConfigParametersDic.Add(DDASParameters.TRAPTARGET_ID, true);

            //Dry Contacts
            if (!ConfigParametersDic.ContainsKey(DDASParameters.REMARK_ID))
                ConfigParametersDic.Add(DDASParameters.REMARK_ID, true);
            //Parameter ids
            if (!ConfigParametersDic.ContainsKey(DDASParameters.GAIN_ID))
                ConfigParametersDic.Add(DDASParameters.GAIN_ID, true);
            // Only ALC_ID is registered, not ALCUP_ID or ALCDOWN_ID. IsConfigField therefore
            // returns true for the general id and false for the per-link ones.
            if (!ConfigParametersDic.ContainsKey(DDASParameters.ALC_ID))
                ConfigParametersDic.Add(DDASParameters.ALC_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.OVERDPROT_ID))
                ConfigParametersDic.Add(DDASParameters.OVERDPROT_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.LOWPOW_ID))
                ConfigParametersDic.Add(DDASParameters.LOWPOW_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.LOWPOWLEVEL_ID))
                ConfigParametersDic.Add(DDASParameters.LOWPOWLEVEL_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.MUTE_ID))
                ConfigParametersDic.Add(DDASParameters.MUTE_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.MUTELEVEL_ID))
                ConfigParametersDic.Add(DDASParameters.MUTELEVEL_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.MUTETIME_ID))
                ConfigParametersDic.Add(DDASParameters.MUTETIME_ID, true);

            //DIGITAL OPTION

            if (!ConfigParametersDic.ContainsKey(DDASParameters.FREQUP_ID))
                ConfigParametersDic.Add(DDASParameters.FREQUP_ID, true);
            // FREQUP_ID and FREQDOWN_ID are registered here, but SDRFREQOFFSET_ID and the other
            // digital-option ids are not.
            if (!ConfigParametersDic.ContainsKey(DDASParameters.FREQDOWN_ID))
                ConfigParametersDic.Add(DDASParameters.FREQDOWN_ID, true);

            //POWER MANAGER
            if (!ConfigParametersDic.ContainsKey(DDASParameters.PMMAINTOBATTERY_ID))
                ConfigParametersDic.Add(DDASParameters.PMMAINTOBATTERY_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.PMBATTERYTOMAIN_ID))
                ConfigParametersDic.Add(DDASParameters.PMBATTERYTOMAIN_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.PMBATTERYGUARD_ID))
                ConfigParametersDic.Add(DDASParameters.PMBATTERYGUARD_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.PMBATTERYTURNON_ID))
                ConfigParametersDic.Add(DDASParameters.PMBATTERYTURNON_ID, true);
            if (!ConfigParametersDic.ContainsKey(DDASParameters.PMBATTERYSWITCHOFFTIME_ID))
                ConfigParametersDic.Add(DDASParameters.PMBATTERYSWITCHOFFTIME_ID, true);
        }



        /// <summary>
        /// Checks the three fields in order and stops at the first failure, returning false with
        /// the reason in msg. On success all three flags are true and msg is empty. Traces: an old
        /// key "abc" gives ok1 false with ok2 and ok3 set true. A valid old key with a new key
        /// "short1" gives ok1 true, ok2 and ok3 false. New keys "password1" and "password2" give
        /// ok1 and ok2 true, ok3 false. A null argument throws when its Length or Equals is used.
        /// </summary>
        public static bool PasswordValidator(String oldPw, String newPw, String newPw2, out Boolean ok1, out Boolean ok2, out Boolean ok3, out String msg)
        {
            ok1 = false;
            ok2 = false;
            ok3 = false;

            // Length counts UTF-16 code units, and exactly 8 characters passes. When the old key
            // fails, the other two flags are set true, so only ok1 reads as failed.
            if (oldPw.Length >= 8) { ok1 = true; } else { ok2 = true; ok3 = true; msg = "Old key must be at least 8 characters!"; return false; }
            if (newPw.Length >= 8) { ok2 = true; } else { msg = "New key must be at least 8 characters!"; return false; }
            // string.Equals with one argument is ordinal and case-sensitive, so "Password1" and
            // "password1" do not match.
            if (newPw.Equals(newPw2)) { ok3 = true; } else { msg = "Error: the 'New key' and 'Confirm new key' fields do not match. The password was not changed!"; return false; }

            msg = "";
            return true;
        }

        /// <summary>
        /// Returns true only when the id is a key in the shared dictionary. Before any
        /// DDASParameters has been constructed, the dictionary is null and every id gives false. A
        /// null fieldid with a non-null dictionary makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public Boolean IsConfigField(String fieldid)
        {
            if (ConfigParametersDic != null)
                if (ConfigParametersDic.ContainsKey(fieldid))
                    return true;
            return false;
        }

        public Boolean IsFeatureSupported(int featureID)
        {
            return false;
        }

        /// <summary>
        /// Picks a format string by field id alone; linkID, rangeID and options are not used. Some
        /// ids return a literal "0" and listed ids return their own format field. Anything else,
        /// including PMMAINTOBATTERY_ID or a null id (a null string matches no case), falls back to
        /// DEF_FORMAT, "0.00".
        /// </summary>
        public String GetFormat(String fieldID, String linkID, String rangeID, params object[] options)
        {

            switch (fieldID)
            {
                case DDASParameters.TXGAIN_ID:
                case DDASParameters.RXGAIN_ID:
                case DDASParameters.TXALC_ID:
                case DDASParameters.RXALC_ID:
                case DDASParameters.DACFREQ_ID:
                case DDASParameters.DACRATE_ID:
                case DDASParameters.ADCFREQ_ID:
                case DDASParameters.ADCRATE_ID:
                case DDASParameters.BANDMAPSAMPLE_ID:
                case DDASParameters.AEMMAPSAMPLE_ID:
                    return "0";
                case DDASParameters.DUPLEXDISTANCE_ID: return DUPLEXDISTANCE_FORMAT;
                    case DDASParameters.DKFCHANNELGAIN: return DKFCHANNELGAIN_FORMAT;
                  case DDASParameters.ADAPGAINSPEED_ID: return ADAPGAINSPEED_FORMAT;
                    case DDASParameters.FREQAMPCOMP_ID: return FREQAMPCOMP_FORMAT;
                    case DDASParameters.ALCUP_ID:
                    case DDASParameters.ALCDOWN_ID:
                    case DDASParameters.ALC_ID: return "0";
                case DDASParameters.GAIN_ID: return GAIN_FORMAT;
                    case DDASParameters.LOWPOWLEVEL_ID: return LPOW_FORMAT;
                    case DDASParameters.MUTELEVEL_ID: return MUTE_FORMAT;
                    case DDASParameters.MUTETIME_ID: return MUTETIME_FORMAT;
                    case DDASParameters.FREQC1DOWN_ID:
                    case DDASParameters.FREQC2DOWN_ID:
                    case DDASParameters.FREQC1UP_ID:
                    case DDASParameters.FREQC2UP_ID: return FREQC_FORMAT;
                    case DDASParameters.ISOLCORRUP_ID:
                    case DDASParameters.ISOLCORRDOWN_ID: return ISOLC_FORMAT;
                    case DDASParameters.PMBATTERYSWITCHOFFTIME_ID: return PMBATTERYSWITCHOFFTIME_FORMAT;
                    case DDASParameters.ADAPGAINLEVEL_ID: return ADAPGAINLEVEL_FORMAT;
                    case (DDASParameters.FREQUP_ID):
                case (DDASParameters.FREQDOWN_ID):
                    return "0";
                case (DDASParameters.DUMMYVOLT_ID): return DUMMYVOLT_FORMAT;
                case (DDASParameters.DUMMYDB_ID): return DUMMYDB_FORMAT;
                    case DDASParameters.FAC_ALCVOLT_ID: return FAC_ALCVOLT_FORMAT;
                    case DDASParameters.FAC_MUTEVOLT_ID: return FAC_MUTEVOLT_FORMAT;

                //TRAP Data
                case DDASParameters.TRAPFAILINT_ID:
                case DDASParameters.TRAPHBINT_ID:
                    return "0";
                    case DDASParameters.DKFOFFSET_INPUT_ID: return DKFOFFSET_INPUT_FORMAT;
                    case DDASParameters.DKFOFFSET_POWER_ID: return DKFOFFSET_POWER_FORMAT;
            }
            return DEF_FORMAT;
        }
        /// <summary>
        /// Returns the upper bound for a field id. GAIN_ID and MUTELEVEL_ID return the uplink value
        /// only when linkID equals UPLINK_ID and the downlink value otherwise. The frequency ids
        /// return the band top from the last FREQCODE plus SDRFREQ_OFFSET, and unknown ids get
        /// DEF_MAX, which is 0.
        /// </summary>
        public double GetMax(String fieldID, String linkID, String rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case DDASParameters.TXGAIN_ID: return TXGAIN_MAX;
                case DDASParameters.RXGAIN_ID: return RXGAIN_MAX;
                case DDASParameters.TXALC_ID: return TXALC_MAX;
                case DDASParameters.RXALC_ID: return RXALC_MAX;
                case DDASParameters.DACFREQ_ID: return DACFREQ_MAX;
                case DDASParameters.ADCFREQ_ID: return ADCFREQ_MAX;
                case DDASParameters.ADCRATE_ID: return ADCRATE_MAX;
                    case DDASParameters.BANDMAPSAMPLE_ID: return BANDMAPSAMPLE_MAX;
                    case DDASParameters.AEMMAPSAMPLE_ID: return AEMMAPSAMPLE_MAX;
                    case DDASParameters.DACRATE_ID: return DACRATE_MAX;
                    case DDASParameters.DUPLEXDISTANCE_ID: return DUPLEXDISTANCE_MAX;
                    case DDASParameters.DKFCHANNELGAIN: return DKFCHANNELGAIN_MAX;
                    case DDASParameters.ADAPGAINSPEED_ID: return ADAPGAINSPEED_MAX;
                    case DDASParameters.FREQAMPCOMP_ID: return FREQAMPCOMP_MAX;
                    case DDASParameters.ALCUP_ID: return ALC_MAX_UP;
                    case DDASParameters.ALCDOWN_ID: return ALC_MAX_DOWN;
                    case DDASParameters.ALC_ID: return ALC_MAX;
                    case DDASParameters.GAIN_ID:
                    return (linkID == UPLINK_ID ? GAIN_MAX_UP : GAIN_MAX_DOWN);
                    case DDASParameters.LOWPOWLEVEL_ID: return LPOW_MAX;
                    case DDASParameters.MUTELEVEL_ID: return (linkID == UPLINK_ID ? MUTE_MAX_UP : MUTE_MAX_DOWN);
                    case DDASParameters.MUTETIME_ID: return MUTETIME_MAX;
                    case DDASParameters.PMMAINTOBATTERY_ID: return PMMAINTOBATTERY_MAX;
                    case DDASParameters.PMBATTERYTOMAIN_ID: return PMBATTERYTOMAIN_MAX;
                    case DDASParameters.PMBATTERYGUARD_ID: return PMBATTERYGUARD_MAX;
                    case DDASParameters.PMBATTERYTURNON_ID: return PMBATTERYTURNON_MAX;
                    case DDASParameters.PMBATTERYSWITCHOFFTIME_ID: return PMBATTERYSWITCHOFFTIME_MAX;
                    case DDASParameters.FREQC1DOWN_ID:
                    case DDASParameters.FREQC2DOWN_ID:
                    case DDASParameters.FREQC1UP_ID:
                    case DDASParameters.FREQC2UP_ID: return FREQC_MAX;
                    case DDASParameters.ISOLCORRUP_ID:
                    case DDASParameters.ISOLCORRDOWN_ID: return ISOLC_MAX;
                    // If FREQCODE set UPFREQ_MAX to 105,000,000 and the offset is 25,000, the
                    // reported bound is 105,025,000. GetMin shifts the lower bound by the same
                    // amount, so the band keeps its width.
                    case (DDASParameters.FREQUP_ID): return (UPFREQ_MAX+ SDRFREQ_OFFSET);
                case (DDASParameters.FREQDOWN_ID):
                    return (DOWNFREQ_MAX+ SDRFREQ_OFFSET);
                    case (DDASParameters.ADAPGAINLEVEL_ID): return ADAPGAINLEVEL_MAX;
                case (DDASParameters.DUMMYVOLT_ID): return DUMMYVOLT_MAX;
                case (DDASParameters.DUMMYDB_ID): return DUMMYDB_MAX;
                    case DDASParameters.FAC_ALCVOLT_ID: return FAC_ALCVOLT_MAX;
                    case DDASParameters.FAC_MUTEVOLT_ID: return FAC_MUTEVOLT_MAX;
                    case DDASParameters.TRAPFAILINT_ID:
                case DDASParameters.TRAPHBINT_ID:
                    return 1209600; //14 days max
                    case DDASParameters.DKFOFFSET_INPUT_ID: return DKFOFFSET_INPUT_MAX;
                    case DDASParameters.DKFOFFSET_POWER_ID: return DKFOFFSET_POWER_MAX;
            }
            return DEF_MAX;
        }
        /// <summary>
        /// Returns the lower bound per field id, with the same link rule as GetMax. ALC_ID is
        /// link-dependent here but not in GetMax. TRAPFAILINT_ID and TRAPHBINT_ID have no case
        /// here, so their minimum comes from DEF_MIN, which is 0.
        /// </summary>
        public double GetMin(String fieldID, String linkID, String rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case DDASParameters.TXGAIN_ID: return TXGAIN_MIN;
                case DDASParameters.RXGAIN_ID: return RXGAIN_MIN;
                case DDASParameters.TXALC_ID: return TXALC_MIN;
                case DDASParameters.RXALC_ID: return RXALC_MIN;
                case DDASParameters.DACFREQ_ID: return DACFREQ_MIN;
                case DDASParameters.ADCFREQ_ID: return ADCFREQ_MIN;
                case DDASParameters.ADCRATE_ID: return ADCRATE_MIN;
                    case DDASParameters.BANDMAPSAMPLE_ID: return BANDMAPSAMPLE_MIN;
                    case DDASParameters.AEMMAPSAMPLE_ID: return AEMMAPSAMPLE_MIN;
                    case DDASParameters.DACRATE_ID: return DACRATE_MIN;
                    case DDASParameters.DUPLEXDISTANCE_ID: return DUPLEXDISTANCE_MIN;
                    case DDASParameters.DKFCHANNELGAIN: return DKFCHANNELGAIN_MIN;
                    case DDASParameters.ADAPGAINSPEED_ID: return ADAPGAINSPEED_MIN;
                    case DDASParameters.FREQAMPCOMP_ID: return FREQAMPCOMP_MIN;
                    case DDASParameters.ALCUP_ID: return ALC_MIN_UP;
                    case DDASParameters.ALCDOWN_ID: return ALC_MIN_DOWN;
                    case DDASParameters.ALC_ID: return (linkID == UPLINK_ID ? ALC_MIN_UP : ALC_MIN_DOWN);
                    case DDASParameters.GAIN_ID:
                    return (linkID == UPLINK_ID ? GAIN_MIN_UP : GAIN_MIN_DOWN);
                    case DDASParameters.LOWPOWLEVEL_ID: return LPOW_MIN;
                    case DDASParameters.MUTELEVEL_ID: return (linkID == UPLINK_ID ? MUTE_MIN_UP : MUTE_MIN_DOWN);
                    case DDASParameters.MUTETIME_ID: return MUTETIME_MIN;
                    case DDASParameters.PMMAINTOBATTERY_ID: return PMMAINTOBATTERY_MIN;
                    case DDASParameters.PMBATTERYTOMAIN_ID: return PMBATTERYTOMAIN_MIN;
                    case DDASParameters.PMBATTERYGUARD_ID: return PMBATTERYGUARD_MIN;
                    case DDASParameters.PMBATTERYTURNON_ID: return PMBATTERYTURNON_MIN;
                    case DDASParameters.PMBATTERYSWITCHOFFTIME_ID: return PMBATTERYSWITCHOFFTIME_MIN;
                    case DDASParameters.FREQC1DOWN_ID:
                    case DDASParameters.FREQC2DOWN_ID:
                    case DDASParameters.FREQC1UP_ID:
                    case DDASParameters.FREQC2UP_ID: return FREQC_MIN;
                    case DDASParameters.ISOLCORRUP_ID:
                    case DDASParameters.ISOLCORRDOWN_ID: return ISOLC_MIN;
                    case DDASParameters.ADAPGAINLEVEL_ID: return ADAPGAINLEVEL_MIN;
                    case (DDASParameters.FREQUP_ID): return (UPFREQ_MIN + SDRFREQ_OFFSET);
                case (DDASParameters.FREQDOWN_ID):
                    return (DOWNFREQ_MIN + SDRFREQ_OFFSET);
                    case (DDASParameters.DUMMYVOLT_ID): return DUMMYVOLT_MIN;
                    case (DDASParameters.DUMMYDB_ID): return DUMMYDB_MIN;
                    case DDASParameters.FAC_ALCVOLT_ID: return FAC_ALCVOLT_MIN;
                    case DDASParameters.FAC_MUTEVOLT_ID: return FAC_MUTEVOLT_MIN;
                    case DDASParameters.DKFOFFSET_INPUT_ID: return DKFOFFSET_INPUT_MIN;
                    case DDASParameters.DKFOFFSET_POWER_ID: return DKFOFFSET_POWER_MIN;
            }
            return DEF_MIN;
        }
        /// <summary>
        /// Dispatches on rangeID to one of the three lookups, passing fieldID and linkID unchanged
        /// but not the options. Any rangeID other than MIN, MAX or STEP, including null, yields 0.
        /// </summary>
        public double GetParam(String fieldID, String linkID, String rangeID, params object[] options)
        {
            switch (rangeID)
            {
                case DDASParameters.MIN_ID:
                    return GetMin(fieldID, linkID, rangeID);
                case DDASParameters.MAX_ID:
                    return GetMax(fieldID, linkID, rangeID);
                case DDASParameters.STEP_ID:
                    return GetStep(fieldID, linkID, rangeID);
            }
            return (0);
        }
        /// <summary>
        /// Returns the step per field id. FREQUP_ID and FREQDOWN_ID share the fixed literal step of
        /// 25000, and unknown ids get DEF_STEP, which is 0. ValidateDecimal divides by this value,
        /// so any field routed through it must have a nonzero step here.
        /// </summary>
        public double GetStep(String fieldID, String linkID, String rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case DDASParameters.TXGAIN_ID: return TXGAIN_STEP;
                case DDASParameters.RXGAIN_ID: return RXGAIN_STEP;
                case DDASParameters.TXALC_ID: return TXALC_STEP;
                case DDASParameters.RXALC_ID: return RXALC_STEP;
                case DDASParameters.DACFREQ_ID: return DACFREQ_STEP;
                case DDASParameters.ADCFREQ_ID: return ADCFREQ_STEP;
                case DDASParameters.ADCRATE_ID: return ADCRATE_STEP;
                    case DDASParameters.BANDMAPSAMPLE_ID: return BANDMAPSAMPLE_STEP;
                    case DDASParameters.AEMMAPSAMPLE_ID: return AEMMAPSAMPLE_STEP;
                    case DDASParameters.DACRATE_ID: return DACRATE_STEP;
                    case DDASParameters.DUPLEXDISTANCE_ID: return DUPLEXDISTANCE_STEP;
                    case DDASParameters.DKFCHANNELGAIN: return DKFCHANNELGAIN_STEP;
                    case DDASParameters.ADAPGAINSPEED_ID: return ADAPGAINSPEED_STEP;
                    case DDASParameters.FREQAMPCOMP_ID: return FREQAMPCOMP_STEP;
                    case DDASParameters.ALCUP_ID:
                    case DDASParameters.ALCDOWN_ID:
                    case DDASParameters.ALC_ID: return ALC_STEP;
                case DDASParameters.GAIN_ID: return GAIN_STEP;
                    case DDASParameters.LOWPOWLEVEL_ID: return LPOW_STEP;
                    case DDASParameters.MUTELEVEL_ID: return MUTE_STEP;
                    case DDASParameters.MUTETIME_ID: return MUTETIME_STEP;
                    case DDASParameters.PMMAINTOBATTERY_ID: return PMMAINTOBATTERY_STEP;
                    case DDASParameters.PMBATTERYTOMAIN_ID: return PMBATTERYTOMAIN_STEP;
                    case DDASParameters.PMBATTERYGUARD_ID: return PMBATTERYGUARD_STEP;
                    case DDASParameters.PMBATTERYTURNON_ID: return PMBATTERYTURNON_STEP;
                    case DDASParameters.PMBATTERYSWITCHOFFTIME_ID: return PMBATTERYSWITCHOFFTIME_STEP;
                    case DDASParameters.FREQC1DOWN_ID:
                    case DDASParameters.FREQC2DOWN_ID:
                    case DDASParameters.FREQC1UP_ID:
                    case DDASParameters.FREQC2UP_ID: return FREQC_STEP;
                    case DDASParameters.ISOLCORRUP_ID:
                    case DDASParameters.ISOLCORRDOWN_ID: return ISOLC_STEP;
                    case DDASParameters.ADAPGAINLEVEL_ID: return ADAPGAINLEVEL_STEP;
                    case (DDASParameters.FREQUP_ID):
                case (DDASParameters.FREQDOWN_ID):
                    return 25000;
                case (DDASParameters.DUMMYVOLT_ID): return DUMMYVOLT_STEP;
                case (DDASParameters.DUMMYDB_ID): return DUMMYDB_STEP;
                    case DDASParameters.FAC_ALCVOLT_ID: return FAC_ALCVOLT_STEP;
                    case DDASParameters.FAC_MUTEVOLT_ID: return FAC_MUTEVOLT_STEP;
                    case DDASParameters.TRAPFAILINT_ID:
                case DDASParameters.TRAPHBINT_ID:
                    return 1; //1 secs
                    case DDASParameters.DKFOFFSET_INPUT_ID: return DKFOFFSET_INPUT_STEP;
                    case DDASParameters.DKFOFFSET_POWER_ID: return DKFOFFSET_POWER_STEP;
            }
            return DEF_STEP;
        }

        /// <summary>
        /// Updates run-time bounds for four field ids and returns true in every case, even for ids
        /// it ignores or text that fails to parse. SDRFREQOFFSET_ID sets the frequency offset and
        /// FREQCODE_ID rebuilds both frequency bands. GAIN_ID and MUTELEVEL_ID replace one bound,
        /// chosen by linkID and rangeID.
        /// </summary>
        public Boolean SetValue(String paramID, String linkID, String rangeID, String paramvalue, params object[] options)
        {
            double v;
            switch (paramID)
            {
                case DDASParameters.SDRFREQOFFSET_ID:
                    int intvalue = 0;
                    // If the text is not an integer, TryParse leaves 0, so the offset is reset to
                    // 0 rather than keeping its previous value.
                    Int32.TryParse(paramvalue, out intvalue);
                    SDRFREQ_OFFSET = intvalue;
                    break;
                case DDASParameters.FREQCODE_ID:
                    // The returned dictionary must hold FREQDOWN1MIN, FREQUP1MIN and BANDWIDTH. A
                    // missing key throws KeyNotFoundException at the first line that reads it,
                    // after any earlier bounds in this case have already been overwritten.
                    Dictionary<String, Double> ftvalue = HelperClass.ProcessCountryCode(paramvalue);
                    // Each value is multiplied by 1,000,000, and each band runs from its start to
                    // start plus bandwidth. For example, FREQDOWN1MIN 100 and BANDWIDTH 5 give
                    // DOWNFREQ_MIN 100,000,000 and DOWNFREQ_MAX 105,000,000; the uplink band uses
                    // the same bandwidth.
                    DOWNFREQ_MIN = ftvalue["FREQDOWN1MIN"] * 1000.0 * 1000.0;
                    DOWNFREQ_MAX = ftvalue["FREQDOWN1MIN"] * 1000.0 * 1000.0 + ftvalue["BANDWIDTH"] * 1000.0 * 1000.0;
                    UPFREQ_MAX = ftvalue["FREQUP1MIN"] * 1000.0 * 1000.0 + ftvalue["BANDWIDTH"] * 1000.0 * 1000.0;
                    UPFREQ_MIN = ftvalue["FREQUP1MIN"] * 1000.0 * 1000.0;
                    break;


                case DDASParameters.GAIN_ID:
                    // NumberStyles.Number with the invariant culture takes a comma as a thousands
                    // separator, so "1,5" parses as 15. If parsing fails, v is 0 and that 0 is
                    // stored as the new bound.
                    Double.TryParse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out v);
                    // Only UPLINK_ID or DOWNLINK_ID combined with MAX_ID or MIN_ID changes
                    // anything. STEP_ID and other link values leave the gain bounds as they were.
                    switch (linkID)
                    {
                        case DDASParameters.UPLINK_ID:
                            switch (rangeID)
                            {
                                case DDASParameters.MAX_ID: GAIN_MAX_UP = v; break;
                                case DDASParameters.MIN_ID: GAIN_MIN_UP = v; break;
                            }
                            break;
                        case DDASParameters.DOWNLINK_ID:
                            switch (rangeID)
                            {
                                case DDASParameters.MAX_ID: GAIN_MAX_DOWN = v; break;
                                case DDASParameters.MIN_ID: GAIN_MIN_DOWN = v; break;
                            }
                            break;
                    }
                    break;

                case DDASParameters.MUTELEVEL_ID:
                    // Mute levels are negative, and NumberStyles.Number accepts a leading minus
                    // sign, so a value such as "-90" parses here. The same link and range rules as
                    // for gain apply below.
                    Double.TryParse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out v);
                    switch (linkID)
                    {
                        case DDASParameters.UPLINK_ID:
                            switch (rangeID)
                            {
                                case DDASParameters.MAX_ID: MUTE_MAX_UP = v; break;
                                case DDASParameters.MIN_ID: MUTE_MIN_UP = v; break;
                            }
                            break;
                        case DDASParameters.DOWNLINK_ID:
                            switch (rangeID)
                            {
                                case DDASParameters.MAX_ID: MUTE_MAX_DOWN = v; break;
                                case DDASParameters.MIN_ID: MUTE_MIN_DOWN = v; break;
                            }
                            break;
                    }
                    break;
                    
                
            }

            return true;
        }

        public Boolean SetValue(int paramID, int linkID, int rangeID, String paramvalue, params object[] options)
        {
            return false;
        }

        public Boolean IsValidSpin(double newvalue, String fieldID, String linkID, String rangeID, params object[] options)
        {
            return false;
        }

        public Boolean IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            return false;
        }

        /// <summary>
        /// For the listed numeric fields, parses the text and returns true with a clamped,
        /// step-aligned string in validvalue, or false with validvalue left empty when parsing
        /// fails. Every other field id, including FREQUP_ID, is accepted unchanged and returns
        /// true.
        /// </summary>
        public Boolean ValidateValue(String fieldID, String linkID, String rangeID, String paramvalue, out string validvalue, params object[] options)
        {
            Decimal result = 0;
            validvalue = String.Empty;
            switch (fieldID)
            {
                case DDASParameters.PMMAINTOBATTERY_ID:
                case DDASParameters.PMBATTERYTOMAIN_ID:
                case DDASParameters.PMBATTERYGUARD_ID:
                case DDASParameters.PMBATTERYTURNON_ID:
                case DDASParameters.TXALC_ID:
                case DDASParameters.RXALC_ID:
                case DDASParameters.PMBATTERYSWITCHOFFTIME_ID:
                case DDASParameters.TXGAIN_ID:
                case DDASParameters.RXGAIN_ID:
                case DDASParameters.ADAPGAINLEVEL_ID:
                case DDASParameters.BANDMAPSAMPLE_ID:
                case DDASParameters.DACFREQ_ID:
                case DDASParameters.DACRATE_ID:
                case DDASParameters.ADCFREQ_ID:
                case DDASParameters.ADCRATE_ID:
                case DDASParameters.AEMMAPSAMPLE_ID:
                case DDASParameters.TRAPFAILINT_ID:
                case DDASParameters.TRAPHBINT_ID:
                    // AllowDecimalPoint alone rejects a sign, leading or trailing spaces and group
                    // separators. So "-3", " 5" and "1,000" all return false, even for TXALC_ID
                    // and the other fields whose minimum is negative.
                    if (Decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out result))
                    {
                        //Validate result
                        validvalue = ValidateDecimal(fieldID, result);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case FREQUP_ID:
                    validvalue = paramvalue;
                    return true;
                default:
                    validvalue = paramvalue;
                    return true;
            }
        }

        public Boolean ValidateValue(int paramID, int linkID, int rangeID, String paramvalue, out string validvalue, params object[] options)
        {
            validvalue = String.Empty;
            return false;
        }

        /// <summary>
        /// Clamps the value into [min, max], then rounds it down onto the grid min + n·step and
        /// formats the result with the field's format. For PMBATTERYTURNON_ID (0 to 30, step 0.1,
        /// format "0.00"), 12.37 stays in range, 12.37 / 0.1 = 123.7 floors to 123, and the text is
        /// "12.30". An input of 45 clamps to 30 first. Link-dependent lookups get an empty linkID
        /// here.
        /// </summary>
        private String ValidateDecimal(String paramID, Decimal actvalue, params object[] options)
        {
            Decimal validvalue = 0;

            // The bounds come back as double and are cast to Decimal. The later division and
            // multiplication therefore run in decimal arithmetic, so a 0.1 step gives whole grid
            // multiples such as 12.3 rather than binary approximations.
            validvalue = (actvalue < (Decimal)GetMin(paramID, String.Empty, String.Empty)) ? (Decimal)GetMin(paramID, String.Empty, String.Empty) : actvalue;
            validvalue = (validvalue > (Decimal)GetMax(paramID, String.Empty, String.Empty)) ? (Decimal)GetMax(paramID, String.Empty, String.Empty) : validvalue;
            // Math.Floor rounds toward negative infinity, so a value between grid points always
            // moves down to the lower one. A step of 0, as DEF_STEP gives for unlisted fields,
            // would make this division throw DivideByZeroException.
            validvalue = (Decimal)GetMin(paramID, String.Empty, String.Empty) +
                (Decimal)Math.Floor((validvalue - (Decimal)GetMin(paramID, String.Empty, String.Empty)) / (Decimal)GetStep(paramID, String.Empty, String.Empty)) * (Decimal)GetStep(paramID, String.Empty, String.Empty);

            // For ADAPGAINLEVEL_ID (step 1, format "0.00"), 12.7 floors to 12 and prints as
            // "12.00". For PMBATTERYSWITCHOFFTIME_ID (1 to 3600, format "0"), 0 becomes "1" and
            // 4000 becomes "3600".
            return validvalue.ToString(GetFormat(paramID, String.Empty, String.Empty), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Trims NUL characters from both ends before parsing, as the other converters below also
        /// do. Text that is not an integer parses to 0 and so reads as OFF. Only 255 maps to ERROR,
        /// and any other number maps to N/A. A null argument throws on ToString.
        /// </summary>
        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return DDASParameters.OFF_STR;
                case (1): return DDASParameters.ON_STR;
                case (255): return "ERROR";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Commas become dots, so "-35,5" parses as -35.5 and is shown as "&lt; -30". Values at -30
        /// or above are returned as the trimmed, comma-replaced text, not reformatted. Text that
        /// fails to parse leaves 0 and is also returned as it was.
        /// </summary>
        public static string InPowerLimitConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            trimval = trimval.Replace(",", ".");
            double valuedouble = -1;
            double.TryParse(trimval, NumberStyles.Any,CultureInfo.InvariantCulture, out valuedouble);

            if (valuedouble < -30)
            {
                return "< -30";
            }
            else
            {
                return trimval;
            }
        }

        /// <summary>
        /// Maps 0 to INACTIVE and 1 to ACTIVE. Because a failed parse yields 0, non-numeric text
        /// also shows as INACTIVE.
        /// </summary>
        public static string InActiveConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return INACTIVE_STR;
                case (1): return ACTIVE_STR;
                default: return "N/A";
            }
        }

        /// <summary>
        /// Maps 0 to NOT CONNECTED and 1 to CONNECTED, with other numbers giving N/A. Unparsable
        /// text reads as NOT CONNECTED.
        /// </summary>
        public static string InConnectedConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return NOTCONNECTED_STR;
                case (1): return CONNECTED_STR;
                default: return "N/A";
            }
        }
        /// <summary>
        /// Same pattern as the converters above, with RUNNING for 1 and NOT RUNNING for 0 or
        /// unparsable text.
        /// </summary>
        public static string InRunConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return "NOT RUNNING";
                case (1): return "RUNNING";
                default: return "N/A";
            }
        }

        /// <summary>
        /// This is a three-state mapping where 2 means DISABLED. Negative or larger numbers give
        /// N/A, and unparsable text reads as UNLOCKED.
        /// </summary>
        public static string InLockUnlockConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return "UNLOCKED";
                case (1): return "LOCKED";
                case (2): return "DISABLED";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Code 1 returns the text "ALC" through ALC_ID, and codes 2 and 4 share one label.
        /// Unparsable text falls to 0, "NO OVERDRIVE".
        /// </summary>
        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);
            
            switch (intval)
            {
                case (0): return "NO OVERDRIVE";
                case (1): return DDASParameters.ALC_ID;
                case (2):
                case (4):
                        return "OVERDRIVE >30 min";
                case (3): return "TRYING";
                default: return "N/A";
            }
        }

        /// <summary>
        /// This variant has a separate WARNING state at 2 and no TRYING state. Its alarm levels
        /// come from DKFOverdriveAlarmConverter.
        /// </summary>
        public static string InDKFOverdriveConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);
            
            switch (intval)
            {
                case (0): return "NO OVERDRIVE";
                case (1): return DDASParameters.ALC_ID;
                case (2): return "WARNING";
                case (3): return "OVERDRIVE";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Pairs with InDKFOverdriveConverter: 1 (ALC) and 2 (WARNING) give level 1, 3 (OVERDRIVE)
        /// gives 2, and 0 or any unknown code gives 0.
        /// </summary>
        public static int DKFOverdriveAlarmConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return 0;
                case (1): return 1;
                case (2): return 1;
                case (3): return 2;
                default: return 0; //NORMAL
            }
        }


        /// <summary>
        /// Pairs with InOverdriveConverter: 0 and unknown codes give 0 and 1 (ALC) gives 1. Codes
        /// 2, 3 (TRYING) and 4 all give level 2.
        /// </summary>
        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);
            switch (intval)
            {
                case (0): return 0;
                case (1): return 1;
                case (2): return 2;
                case (3): return 2;
                case (4): return 2;
                default: return 0; //NORMAL
            }
        }

        /// <summary>
        /// Maps 0 and 1 to the shared DISABLED and ENABLED strings. Unparsable text reads as
        /// DISABLED.
        /// </summary>
        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return DISABLED_STR;
                case (1): return ENABLED_STR;
                default: return "N/A";
            }
        }
        /// <summary>
        /// Rounds to the nearest integer with ties to even: 2.5 gives "2", 3.5 gives "4" and 2.7
        /// gives "3". Because NumberStyles.Number allows group separators, "1,200.4" gives "1200".
        /// Unparsable text gives "0".
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            double doubleval = 0;
            Double.TryParse(trimval, NumberStyles.Number, CultureInfo.InvariantCulture, out doubleval);
            return ((int)Math.Round(doubleval, MidpointRounding.ToEven)).ToString();
        }

        /// <summary>
        /// Values above 128 are turned negative by subtracting 128, so 130 becomes "-2" and 254
        /// becomes "-126". Values from 0 to 128 pass through unchanged, so 128 stays "128".
        /// </summary>
        public static string InFreqCorrectionConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);
            if (intval > 128)
            {
                return (-(intval - 128)).ToString();
            }
            return intval.ToString();
        }

        /// <summary>
        /// This is the reverse mapping for negatives: -2 becomes "130" and -126 becomes "254",
        /// which InFreqCorrectionConverter turns back into -2 and -126. Zero and positive values,
        /// and unparsable text (as 0), pass through unchanged.
        /// </summary>
        public static string OutFreqCorrectionConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);
            if (intval < 0)
            {
                return ((intval * -1) + 128).ToString();
            }
            return intval.ToString();
        }

        /// <summary>
        /// Maps 0 to LOW and 1 to OK, with other numbers giving N/A. Unparsable text reads as LOW.
        /// </summary>
        public static string InLowOkConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return "LOW";
                case (1): return "OK";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Maps 0 to MAIN and 1 to UPS, with other numbers giving N/A. Unparsable text reads as
        /// MAIN.
        /// </summary>
        public static string InRelayConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return "MAIN";
                case (1): return "UPS";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Code 3 returns the shared OFF string. PamAlarmConverter treats codes 1 to 3 alike as
        /// level 2.
        /// </summary>
        public static string InPamConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return "OK";
                case (1): return "VSWR";
                case (2): return "OVERPOWER";
                case (3): return DDASParameters.OFF_STR;
                default: return "N/A";
            }
        }

        /// <summary>
        /// Code 3 reports as "2", and anything outside 0 to 3, including unparsable text, reports
        /// as "0".
        /// </summary>
        public static string InSNMPVersionConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0x00): return "0";
                case (0x01): return "1";
                case (0x02): return "2";
                case (0x03): return "2"; //default behaviour for non-implemented version(s)
                default: return "0";
            }
        }

        /// <summary>
        /// Uses the same table as InSNMPVersionConverter, so a value written through it and read
        /// back maps the same way.
        /// </summary>
        public static string OutSNMPVersionConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0x00): return "0";
                case (0x01): return "1";
                case (0x02): return "2";
                case (0x03): return "2"; //default behaviour for non-implemented version(s)
                default: return "0";
            }
        }

        /// <summary>
        /// Hands the text form of the value to HelperClass.ToHexBytes and returns that result as an
        /// Object. Unlike the other converters, it does not trim NUL characters first.
        /// </summary>
        public static Object OutFilterDataConverter(Object hexstring, params object[] parameters)
        {
            //Change the hexstring to byte[]
            return HelperClass.ToHexBytes(hexstring.ToString());
        }

        /// <summary>
        /// Every non-zero reading from InPamConverter, including 3 (OFF), counts as error level 2.
        /// Only 0 and unknown codes are normal.
        /// </summary>
        public static int PamAlarmConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 0;
            Int32.TryParse(trimval, out intval);

            switch (intval)
            {
                case (0): return 0;
                case (1): return 2;
                case (2): return 2;
                case (3): return 2;
                default: return 0; //NORMAL
            }
        }

        /// <summary>
        /// TryParse writes 0 when it fails, overwriting the initial 1, so non-numeric text is
        /// treated like 0 and returns 2. Any other number returns 0.
        /// </summary>
        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 1;
            Int32.TryParse(trimval, out intval);
            if (intval == 0) { return 2; } else { return 0; } //NORMAL
        }

        /// <summary>
        /// Only exactly 1 raises level 2. A value of 0, other numbers and unparsable text all give
        /// 0.
        /// </summary>
        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            String trimval = o.ToString().Trim('\0');
            int intval = 1;
            Int32.TryParse(trimval, out intval);
            if (intval == 1) { return 2; } else { return 0; } //NORMAL
        }
    }
}
