/*
 * Supplies per-field display formats and min, max and step limits for a parameter set through the
 * IParam query methods, and validates or stores values that arrive as strings. Limits live in
 * ParameterBag objects keyed by field ID in _parameters. GetMin, GetMax, GetStep and GetFormat
 * read a bag and fall back to the DEF_* fields when the ID is absent or _parameters is null.
 * GetParam dispatches to those getters by range ID, and ValidateValue parses a string and, for
 * some fields, clamps and snaps it through ValidateDecimal. SetValue updates private range fields;
 * only the string-keyed overloads do any work, while the int-keyed ones return false or throw.
 */
namespace CommonDeviceModules.TetraDKFparameters
{
    using EllaNix;
    using CommonHelpers;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security.Permissions;

    public partial class TetraDKFParameters : IParam
    {
        /// <summary>
        /// Feature identifiers for IsFeatureSupported, kept in two numbering blocks: the low values
        /// here and a second block starting at 1000 below.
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
        public const int FEAT_TESTSYNT = 24;
        public const int FEAT_AUTOSHDN = 25;

        public const int FEAT_REFLECTED_POWER = 1000;
        public const int FEAT_UPLINK_MUTE = 1001;
        public const int FEAT_DOWNLINK_MUTE = 1002;
        public const int FEAT_SHUTDOWN_ONLYPAM = 1003;
        public const int FEAT_USER_FANINSTALLED = 1004;
        public const int FEAT_REDUNDANT_OPTICAL_LINK = 1005;
        public const int FEAT_UPLINK_PAM = 1006;
        public const int FEAT_DOWNLINK_PAM = 1007;
        public const int FEAT_DOWNLINK_LOW_POWER = 1008;
        public const int FEAT_LVSWR = 1009;
        public const int FEAT_LOVERPOWER = 1010;

        /// <summary>
        /// Range selectors compared against rangeID in GetParam and SetValue; GetParam returns 0
        /// for any other rangeID.
        /// </summary>
        public const string MIN_ID = "MIN";
        public const string MAX_ID = "MAX";
        public const string STEP_ID = "STEP";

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
        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;

        // PACK URIS
        public const string OffIMG = "pack://application:,,,/CommonDeviceModules;component/Images/cross.png";
        public const string OnIMG = "pack://application:,,,/CommonDeviceModules;component/Images/tick.png";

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

        /// <summary>
        /// Only the four-dictionary constructor sets all four of these; the parameterless one
        /// creates _formats alone, with a single empty-key entry, and leaves the min, max and step
        /// dictionaries null.
        /// </summary>
        protected ConcurrentDictionary<string, string> _formats;
        protected ConcurrentDictionary<string, double> _minValues;
        protected ConcurrentDictionary<string, double> _maxValues;
        protected ConcurrentDictionary<string, double> _stepValues;

        /// <summary>
        /// Per-field limits keyed by field ID. Only the parameterless constructor creates this, so
        /// an instance built with the four-dictionary constructor keeps it null and every getter
        /// answers with the DEF_* fallbacks.
        /// </summary>
        protected ConcurrentDictionary<string, ParameterBag> _parameters;

        /// <summary>
        /// These have no initializer, so they hold 0, which makes GetMin, GetMax and GetStep return
        /// 0 and GetFormat return "0.00" for a field without a bag.
        /// </summary>
        private double DEF_MIN;
        private double DEF_MAX;
        private double DEF_STEP;

        public const string TRAPMASK_ID = "TRAPMASK";
        public const string DRYMASK_ID = "DRYMASK";
        public const string ADAPGAINEN_ID = "ADAPGAINEN";
        public const string ADAPGAINLEVEL_ID = "ADAPGAINLEVEL";
        /// <summary>
        /// This has no initializer, so it is 0 and becomes the lower bound of the ADAPGAINLEVEL
        /// bag.
        /// </summary>
        private double ADAPGAINLEVEL_MIN;
        public const string ADAPGAINSPEED_ID = "ADAPGAINSPEED";
        private double ADAPGAINSPEED_MIN;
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
        public const string UPLINK_ID = "UP";
        public const string DOWNLINK_ID = "DOWN";
        public const string ABSOLUTELINK_ID = "ABS";
        public const string MODULE_CONNECTED = "MCONN";
        public const string GAIN_ID = "GAIN";
        public const string ALC_ID = "ALC";
        public const string ALCUP_ID = "ALCUP";
        public const string ALCDOWN_ID = "ALCDOWN";
        private double ALC_MIN;
        private double ALC_MIN_UP;
        private double ALC_MIN_DOWN;
        public const string OVERDPROT_ID = "OVERP";
        public const string LOWPOW_ID = "LPOW";
        public const string LOWPOWLEVEL_ID = "LPOWL";
        private double LPOW_MIN;
        public const string MUTE_ID = "MUTE";
        public const string MUTELEVEL_ID = "MUTEL";
        public const string MUTETIME_ID = "MUTES";
        private double MUTETIME_MIN;
        /// <summary>
        /// The UPFREQ_* and DOWNFREQ_* limits start at 0 and are written by SetValue when a
        /// FREQCODE value arrives.
        /// </summary>
        public const string FREQUP_ID = "FREQUP";
        private double UPFREQ_MAX;
        private double UPFREQ_MIN;
        public const string FREQDOWN_ID = "FREQDOWN";
        private double DOWNFREQ_MAX;
        private double DOWNFREQ_MIN;

        /// <summary>
        /// SetValue writes this from an integer string; a value that fails to parse stores 0.
        /// </summary>
        private double SDRFREQ_OFFSET;

        public const string OPMODE_ID = "DKFOPMODE";
        public const string CHANNELNUM_ID = "DKFCHANNELNUMBER";
        public const string SDRFILTEREN_ID = "SDRFILTEREN";
        public const string SDRINDEPENDENTMODE_ID = "SDRINDEPMODE";
        public const string SDRCHANNELMUTEEN_ID = "SDRCHANNELMUTEEN";
        public const string SDRFREQOFFSET_ID = "SDRFREQOFFSET";
        public const string PMMAINTOBATTERY_ID = "PMMTB";
        private double PMMAINTOBATTERY_MIN;
        public const string PMBATTERYTOMAIN_ID = "PMBTM";
        private double PMBATTERYTOMAIN_MIN;
        public const string PMBATTERYGUARD_ID = "PMBGU";
        private double PMBATTERYGUARD_MIN;
        public const string PMBATTERYTURNON_ID = "PMBTO";
        private double PMBATTERYTURNON_MIN;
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
        private double DUMMYVOLT_MIN;
        public const string DUMMYDB_ID = "DUMMYDB";
        public const string FREQAMPCOMP_ID = "FREQAMP";
        public const string DKFOFFSET_INPUT_ID = "DKFOFFSETINPUT";
        private double DKFOFFSET_INPUT_MIN;
        public const string DKFOFFSET_POWER_ID = "DKFOFFSETPOWER";
        private double DKFOFFSET_POWER_MIN;
        public const string DKFCHANNELGAIN = "DKFCHGAIN";
        public const string DUPLEXDISTANCE_ID = "DUPLEXDIST";
        private double DUPLEXDISTANCE_MIN;
        public const string FAC_ALCVOLT_ID = "FACALC";
        private double FAC_ALCVOLT_MIN;
        public const string FAC_MUTEVOLT_ID = "FACMUTE";
        private double FAC_MUTEVOLT_MIN;
        public const string FAC_TURBO_ID = "FACTURBO";
        private double FACTURBO_MIN;

        /// <summary>
        /// Formats are .NET custom numeric format strings: "0.00" prints two decimals and "0"
        /// prints a whole number.
        /// </summary>
        private string DEF_FORMAT = "0.00";
        private string ADAPGAINLEVEL_FORMAT = "0.00";
        private double ADAPGAINLEVEL_MAX = 30;
        private double ADAPGAINLEVEL_STEP = 1;
        private string ADAPGAINSPEED_FORMAT = "0";
        private double ADAPGAINSPEED_MAX = 10;
        private double ADAPGAINSPEED_STEP = 1;

        /// <summary>
        /// GAIN_MIN, GAIN_MAX, GAIN_STEP and GAIN_FORMAT hold one set of gain limits; the _UP and
        /// _DOWN pairs hold per-link limits, which SetValue overwrites for the GAIN field.
        /// </summary>
        private double GAIN_MIN = 40;
        private double GAIN_MAX = 70;
        private double GAIN_STEP = 1;
        private string GAIN_FORMAT = "0";
        private double GAIN_MIN_UP = 50;
        private double GAIN_MAX_UP = 80;
        private double GAIN_MIN_DOWN = 50;
        private double GAIN_MAX_DOWN = 80;

        private double ALC_MAX = 30;
        private double ALC_STEP = 1;
        private double ALC_MAX_UP = 33;
        private double ALC_MAX_DOWN = 33;

        private double LPOW_MAX = 30;
        private double LPOW_STEP = 1;
        private string LPOW_FORMAT = "0";

        /// <summary>
        /// SetValue overwrites the _UP and _DOWN mute limits for the MUTELEVEL field, in the same
        /// way as for gain.
        /// </summary>
        private double MUTE_MIN = -115;
        private double MUTE_MAX = -40;
        private double MUTE_STEP = 1;
        private string MUTE_FORMAT = "0";
        private double MUTE_MIN_UP = -115;
        private double MUTE_MAX_UP = -40;
        private double MUTE_MIN_DOWN = -115;
        private double MUTE_MAX_DOWN = -40;

        private double MUTETIME_MAX = 20;
        private double MUTETIME_STEP = 1;
        private string MUTETIME_FORMAT = "0";

        private double PMMAINTOBATTERY_MAX = 30;
        private double PMMAINTOBATTERY_STEP = 0.1;
        private double PMBATTERYTOMAIN_MAX = 30;
        private double PMBATTERYTOMAIN_STEP = 0.1;
        private double PMBATTERYGUARD_MAX = 30;
        private double PMBATTERYGUARD_STEP = 0.1;
        private double PMBATTERYTURNON_MAX = 30;
        private double PMBATTERYTURNON_STEP = 0.1;
        private double PMBATTERYSWITCHOFFTIME_MIN = 1;
        private double PMBATTERYSWITCHOFFTIME_MAX = 3600;
        private double PMBATTERYSWITCHOFFTIME_STEP = 1;
        private string PMBATTERYSWITCHOFFTIME_FORMAT = "0";

        private string FREQC_FORMAT = "0";
        private double FREQC_MIN = -126;
        private double FREQC_MAX = 127;
        private double FREQC_STEP = 1;
        private string ISOLC_FORMAT = "0";
        private double ISOLC_MIN = -30;
        private double ISOLC_MAX = 30;
        private double ISOLC_STEP = 1;

        private string DUMMYVOLT_FORMAT = "0.00";
        private double DUMMYVOLT_MAX = 5;
        private double DUMMYVOLT_STEP = 0.01;
        private string DUMMYDB_FORMAT = "0";
        private double DUMMYDB_MIN = -100;
        private double DUMMYDB_MAX = 100;
        private double DUMMYDB_STEP = 1;
        private string FREQAMPCOMP_FORMAT = "0";
        private double FREQAMPCOMP_MIN = -100;
        private double FREQAMPCOMP_MAX = 100;
        private double FREQAMPCOMP_STEP = 1;
        private double DKFOFFSET_INPUT_MAX = 127;
        private double DKFOFFSET_INPUT_STEP = 1;
        private string DKFOFFSET_INPUT_FORMAT = "0";
        private double DKFOFFSET_POWER_MAX = 100;
        private double DKFOFFSET_POWER_STEP = 1;
        private string DKFOFFSET_POWER_FORMAT = "0";
        private string DKFCHANNELGAIN_FORMAT = "0";
        private double DKFCHANNELGAIN_MIN = 60;
        private double DKFCHANNELGAIN_MAX = 96;
        private double DKFCHANNELGAIN_STEP = 1;
        private string DUPLEXDISTANCE_FORMAT = "0";
        private double DUPLEXDISTANCE_MAX = 100000;
        private double DUPLEXDISTANCE_STEP = 1;
        private string FAC_ALCVOLT_FORMAT = "0.00";
        private double FAC_ALCVOLT_MAX = 5;
        private double FAC_ALCVOLT_STEP = 0.01;
        private string FAC_MUTEVOLT_FORMAT = "0.00";
        private double FAC_MUTEVOLT_MAX = 5;
        private double FAC_MUTEVOLT_STEP = 0.01;
        private string FACTURBO_FORMAT = "0";
        /// <summary>
        /// With FACTURBO_MIN at 0, a step of 4 and a maximum of 12, the grid is 0, 4, 8 and 12.
        /// </summary>
        private double FACTURBO_MAX = 12;
        private double FACTURBO_STEP = 4;

        /// <summary>
        /// Keeps references to the caller's dictionaries rather than copies, so changes the caller
        /// makes later are visible here.
        /// </summary>
        public TetraDKFParameters(ConcurrentDictionary<string, string> formats, ConcurrentDictionary<string, double> minValues, ConcurrentDictionary<string, double> maxValues, ConcurrentDictionary<string, double> stepValues)
        {
            _formats = formats;
            _minValues = minValues;
            _maxValues = maxValues;
            _stepValues = stepValues;
        }

        /// <summary>
        /// Field initializers have already run before this body, so the ADAPGAINLEVEL bag gets min
        /// 0, max 30, step 1 and format "0.00". Only the four IDs added here have bags, and each
        /// TryAdd succeeds because the keys are distinct in a new dictionary.
        /// </summary>
        public TetraDKFParameters()
        {
            _formats = new ConcurrentDictionary<string, string>();
            _formats.TryAdd("", "");
            _parameters = new ConcurrentDictionary<string, ParameterBag>();
            // The mask and enable entries carry 0 for min, max and step, so the getters answer
            // them exactly as they would an unknown field, apart from the format they hold.
            _parameters.TryAdd(TRAPMASK_ID, new ParameterBag(TRAPMASK_ID, DEF_FORMAT, 0.0, 0.0, 0.0));
            _parameters.TryAdd(DRYMASK_ID, new ParameterBag(DRYMASK_ID, DEF_FORMAT, 0.0, 0.0, 0.0));
            _parameters.TryAdd(ADAPGAINEN_ID, new ParameterBag(ADAPGAINEN_ID, DEF_FORMAT, 0.0, 0.0, 0.0));
            _parameters.TryAdd(ADAPGAINLEVEL_ID, new ParameterBag(ADAPGAINLEVEL_ID, ADAPGAINLEVEL_FORMAT, ADAPGAINLEVEL_MIN, ADAPGAINLEVEL_MAX, ADAPGAINLEVEL_STEP));
        }

        /// <summary>
        /// Holds one field's format and limits. The setters are internal, so code in the same
        /// assembly can change a bag in place, and the getters see the change because _parameters
        /// holds the object reference.
        /// </summary>
        protected class ParameterBag
        {
            public ParameterBag(string iD, string format, double minValue, double maxValue, double step)
            {
                ID = iD;
                Format = format;
                MinValue = minValue;
                MaxValue = maxValue;
                Step = step;
            }

            public string ID { get; internal set; }
            public string Format { get; internal set; }
            public double MinValue { get; internal set; }
            public double MaxValue { get; internal set; }
            public double Step { get; internal set; }
        }

        /// <summary>
        /// Returns false for every feature ID; a derived class can override this to report its own
        /// features.
        /// </summary>
        public virtual bool IsFeatureSupported(int featureID)
        {
            return false;
        }

        /// <summary>
        /// Returns the bag's format, or DEF_FORMAT when _parameters is null or has no entry;
        /// linkID, rangeID and options do not affect the result. The ?. with ?? false keeps a null
        /// dictionary from throwing.
        /// </summary>
        public string GetFormat(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            if (_parameters?.ContainsKey(fieldID) ?? false)
            {
                if (_parameters.TryGetValue(fieldID, out ParameterBag bag))
                {
                    return bag.Format;
                }
            }
            return DEF_FORMAT;
        }

        /// <summary>
        /// Same lookup as GetFormat, returning the bag's MaxValue or DEF_MAX.
        /// </summary>
        public double GetMax(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            if (_parameters?.ContainsKey(fieldID) ?? false)
            {
                if (_parameters.TryGetValue(fieldID, out ParameterBag bag))
                {
                    return bag.MaxValue;
                }
            }
            return DEF_MAX;
        }

        /// <summary>
        /// Same lookup as GetFormat, returning the bag's MinValue or DEF_MIN.
        /// </summary>
        public double GetMin(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            if (_parameters?.ContainsKey(fieldID) ?? false)
            {
                if (_parameters.TryGetValue(fieldID, out ParameterBag bag))
                {
                    return bag.MinValue;
                }
            }
            return DEF_MIN;
        }

        /// <summary>
        /// Maps "MIN" to GetMin, "MAX" to GetMax and "STEP" to GetStep; any other rangeID,
        /// including null, returns 0, and options is not passed on. For example, with the
        /// parameterless constructor, ADAPGAINLEVEL with "MAX" gives 30.
        /// </summary>
        public double GetParam(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            switch (rangeID)
            {
                case MIN_ID:
                    return GetMin(fieldID, linkID, rangeID);

                case MAX_ID:
                    return GetMax(fieldID, linkID, rangeID);

                case STEP_ID:
                    return GetStep(fieldID, linkID, rangeID);

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Same lookup as GetFormat, returning the bag's Step or DEF_STEP; ValidateDecimal treats a
        /// step of 0 as "no snapping".
        /// </summary>
        public double GetStep(string fieldID, string linkID, string rangeID, params Object[] options)
        {
            if (_parameters?.ContainsKey(fieldID) ?? false)
            {
                if (_parameters.TryGetValue(fieldID, out ParameterBag bag))
                {
                    return bag.Step;
                }
            }
            return DEF_STEP;
        }

        /// <summary>
        /// Handles only SDRFREQOFFSET, FREQCODE, GAIN and MUTELEVEL, ignores any other paramID, and
        /// returns true on every path that completes, so parse failures are not reported. The
        /// fields it writes are separate from the ParameterBag entries, so results from GetMin,
        /// GetMax and GetStep do not change after a call.
        /// </summary>
        public bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params Object[] options)
        {
            double value = 0;
            switch (paramID)
            {
                case SDRFREQOFFSET_ID:
                    // int.TryParse uses the current culture and integer style, so an input such as
                    // "12.5" fails, leaves 0 and resets the offset to 0.
                    int sdrfreqoffset = 0;
                    int.TryParse(paramvalue, out sdrfreqoffset);
                    SDRFREQ_OFFSET = sdrfreqoffset;
                    break;

                case FREQCODE_ID:
                    // The returned dictionary must hold FREQDOWN1MIN, FREQUP1MIN and BANDWIDTH, or
                    // the indexer throws KeyNotFoundException. Each value is multiplied by
                    // 1,000,000, and each band runs from start to start plus bandwidth:
                    // FREQDOWN1MIN 390 with BANDWIDTH 5 gives DOWNFREQ_MIN 390,000,000 and
                    // DOWNFREQ_MAX 395,000,000.
                    Dictionary<string, double> countryCodeInfo = HelperClass.ProcessCountryCode(paramvalue);
                    DOWNFREQ_MIN = countryCodeInfo["FREQDOWN1MIN"] * 1000 * 1000;
                    DOWNFREQ_MAX = (countryCodeInfo["FREQDOWN1MIN"] * 1000 * 1000) + (countryCodeInfo["BANDWIDTH"] * 1000 * 1000);
                    UPFREQ_MAX = (countryCodeInfo["FREQUP1MIN"] * 1000 * 1000) + (countryCodeInfo["BANDWIDTH"] * 1000 * 1000);
                    UPFREQ_MIN = countryCodeInfo["FREQUP1MIN"] * 1000 * 1000;
                    break;

                case GAIN_ID:
                    // Parses with the invariant culture and a "." decimal point, so "55.5" gives
                    // 55.5; on failure value stays 0 and that 0 is still stored. Only the "UP" and
                    // "DOWN" links with "MAX" or "MIN" write a field, and "ABS", "STEP" or
                    // anything else falls through unchanged.
                    double.TryParse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
                    switch (linkID)
                    {
                        case UPLINK_ID:
                            switch (rangeID)
                            {
                                case MAX_ID:
                                    GAIN_MAX_UP = value;
                                    break;

                                case MIN_ID:
                                    GAIN_MIN_UP = value;
                                    break;
                            }
                            break;

                        case DOWNLINK_ID:
                            switch (rangeID)
                            {
                                case MAX_ID:
                                    GAIN_MAX_DOWN = value;
                                    break;

                                case MIN_ID:
                                    GAIN_MIN_DOWN = value;
                                    break;
                            }
                            break;
                    }
                    break;

                case MUTELEVEL_ID:
                    // Uses the same parse and link/range routing as GAIN; NumberStyles.Number
                    // allows a leading sign, so a level such as "-90" parses.
                    double.TryParse(paramvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
                    switch (linkID)
                    {
                        case UPLINK_ID:
                            switch (rangeID)
                            {
                                case MAX_ID:
                                    MUTE_MAX_UP = value;
                                    break;

                                case MIN_ID:
                                    MUTE_MIN_UP = value;
                                    break;
                            }
                            break;

                        case DOWNLINK_ID:
                            switch (rangeID)
                            {
                                case MAX_ID:
                                    MUTE_MAX_DOWN = value;
                                    break;

                                case MIN_ID:
                                    MUTE_MIN_DOWN = value;
                                    break;
                            }
                            break;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns true with the value to use for the field, or false when the input cannot be
        /// parsed. Only the power-manager IDs and ADAPGAINLEVEL are parsed and normalised; every
        /// other field ID, including null, is passed back unchanged with true.
        /// </summary>
        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params Object[] options)
        {
            decimal actvalue = 0;
            validvalue = String.Empty;
            switch (fieldID)
            {
                case PMMAINTOBATTERY_ID:
                case PMBATTERYTOMAIN_ID:
                case PMBATTERYGUARD_ID:
                case PMBATTERYTURNON_ID:
                case PMBATTERYSWITCHOFFTIME_ID:
                case ADAPGAINLEVEL_ID:
                    // NumberStyles.AllowDecimalPoint alone rejects signs, whitespace and thousands
                    // separators, so "-1" and " 5" return false with validvalue left empty, while
                    // "2.5" is accepted. For ADAPGAINLEVEL under the parameterless constructor,
                    // "12.7" becomes "12.00" and "45" becomes "30.00".
                    if (decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out actvalue))
                    {
                        validvalue = ValidateDecimal(fieldID, actvalue);
                        return true;
                    }
                    else
                        return false;

                // Accepted without any check and passed through unchanged.
                case FREQUP_ID:
                    validvalue = paramvalue;
                    return true;

                default:
                    validvalue = paramvalue;
                    return true;
            }
        }

        /// <summary>
        /// This int-keyed overload does nothing and returns false for every input.
        /// </summary>
        public bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params object[] options)
        {
            return false;
        }

        /// <summary>
        /// This overload and the next two throw NotSupportedException on every call, so a caller
        /// reaching them gets an exception instead of a result.
        /// </summary>
        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            throw new NotSupportedException();
        }

        public bool ValidateValue(int paramID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clamps the value to the getters' min and max, snaps it down onto the grid min + k × step
        /// and formats it with the field's format in the invariant culture. With min 1, max 30,
        /// step 0.5 and "0.00", an input of 7.3 gives 1 + (int)(6.3 / 0.5) × 0.5 = 1 + 12 × 0.5 =
        /// 7, returned as "7.00".
        /// </summary>
        private string ValidateDecimal(string paramID, decimal actvalue, params Object[] options)
        {
            decimal minparam, stepparam, newvalue = 0;
            minparam = (decimal)(GetMin(paramID, String.Empty, String.Empty));
            // The comparison is done in double, but an in-range input keeps its decimal value, so
            // that path loses no precision.
            newvalue = (double)actvalue < GetMin(paramID, String.Empty, String.Empty) ? (decimal)GetMin(paramID, String.Empty, String.Empty) : actvalue;
            newvalue = (double)newvalue > GetMax(paramID, String.Empty, String.Empty) ? (decimal)GetMax(paramID, String.Empty, String.Empty) : newvalue;
            stepparam = (decimal)GetStep(paramID, String.Empty, String.Empty);
            // A step of 0, as for any field without a bag, skips snapping and so avoids a decimal
            // divide-by-zero. When max is at least min, newvalue - minparam is not negative, so
            // the (int) truncation rounds down to the grid point at or below the value.
            if (stepparam != 0)
                newvalue = minparam + (int)((newvalue - minparam) / stepparam) * stepparam;
            return newvalue.ToString(GetFormat(paramID, String.Empty, String.Empty), CultureInfo.InvariantCulture);
        }
    }
}
