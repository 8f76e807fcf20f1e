/*
 * Builds and maintains range, step and format descriptors for a device's editable parameters, and
 * supplies static converters that turn raw readings into display strings or alarm levels. The
 * constructor fills the inherited _parameterDescriptors from the fields below, then adjusts
 * several entries through the inherited SetMinValue and SetMaxValue. SetValue handles two control
 * IDs, SDRFREQOFFSET and FREQCODE, by recomputing the FREQUP/FREQDOWN ranges and their SDR-offset
 * twins; _sdrOffsetValue is the state the two cases share. ValidateValue parses the three SMS
 * interval fields itself and hands everything else to the base class. Every converter except
 * OutFilterDataConverter strips '#' from the raw text and treats unparsable text as 0.
 */
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir
{
    /// <summary>
    /// Relies on members it does not declare, such as _parameterDescriptors, _sdrOffsetValue,
    /// GAIN_STEP, ALC_STEP and the *_STR labels, which therefore come from DeviceParametersBase;
    /// the nested classes below hold only constants.
    /// </summary>
    public class TetraDigitOffAirParameterBase : DeviceParametersBase
    {

        #region CapablityFeatBits
        /// <summary>
        /// Feature identifiers for IsFeatureSupported, which takes a single int; InDevice uses 0 to
        /// 29 and InParameters 1010 and up, so the two groups never share a value.
        /// </summary>
        public class CapablityFeatBits
        {
            public class InDevice
            {
                /// <summary>
                /// C# has no octal literals, so leading zeros are decimal and 08 and 09 are simply
                /// 8 and 9. Value 1 is not assigned in this list.
                /// </summary>
                public const int FEAT_DRYCONTACT= 00;
                public const int FEAT_FANINSTALLED = 02;
                public const int FEAT_EXTALARM = 03;
                public const int FEAT_GSMMODEM = 04;
                public const int FEAT_DIGITKF = 05;
                public const int FEAT_TAMPER = 06;
                public const int FEAT_DRYCONTACTEXTENDED = 07;
                public const int FEAT_TURBOATTENUATOR = 08;
                public const int FEAT_ADAPGAIN = 09;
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
                public const int FEAT_INDEPENDENTCHANNELGAIN = 26;
                public const int FEAT_ADAPGAINMAXGAIN= 27;
                public const int FEAT_TRAPSYNC = 28;
                public const int FEAT_ENHANCED_MUTE = 29;
            }

            public class InParameters
            {
                /// <summary>
                /// These start at 1010 and 2000, above every InDevice value.
                /// </summary>
                public const int FEAT_FAN = 1010;
                public const int FEAT_COMPOSITE_DOWLINK_LOW_POWER_WITH_BUFI11 = 1011;
                public const int FEAT_COMPOSITE_DOWLINK_LOW_POWER_WITH_BUFI12 = 1012;
                public const int FEAT_RETURNLOSS = 1013;
                public const int FEAT_FACTORY_SUPPORT_SENSOR_DL_ZERO_CURRENT_OFFSET = 2000;
                public const int FEAT_FACTORY_SUPPORT_SENSOR_DL_SENSITIVITY = 2001;

            }
        }
        #endregion
        #region ParamDescriptors

        /// <summary>
        /// Each value here is a key in _parameterDescriptors. FillParameterDescriptors and parts of
        /// SetValue write the same keys as string literals, so changing a value here without
        /// changing those literals makes them point at different entries. The values must stay
        /// const to be usable as case labels in ValidateValue.
        /// </summary>
        public class TetraDigitOfferParameterIDs:ParameterIDs
        {
            public const string RFPOWEREN_ID = "RFPOWEN";

            public const string FREQC1UP_ID = "FREQC1UP";
            public const string FREQC2UP_ID = "FREQC2UP";
            public const string FREQC1DOWN_ID = "FREQC1DOWN";
            public const string FREQC2DOWN_ID = "FREQC2DOWN";
            public const string FREQ_UP_WITH_SDROFFSET_ID = "FREQUPWITHSDROFFSET";
            public const string FREQ_DOWN_WITH_SDROFFSET_ID = "FREQDOWNWITHSDROFFSET";
            public const string ALC_ID = "ALC";
            public const string GAIN_UP_ID = "GAINUP";
            public const string GAIN_DOWN_ID = "GAINDOWN";
            public const string COMPLOWPOWLEVEL_ID = "COMPLPOWL";
            public const string ADAPGAINSPEED_ID = "ADAPGAINSPEED";
            public const string ADAPGAINMAXGAIN_ID = "ADAPGAINMAXGAIN";
            public const string MUTE_LEVEL_UP_ID = "MUTELEVELUP";
            public const string MUTE_LEVEL_DOWN_ID = "MUTELEVELDOWN";
            public const string UNMUTELEVEL_ID = "UNMUTEL";
            public const string UNMUTETIME_ID = "UNMUTES";
            public const string RETURNLOSS_ID = "RLOSS";
            public const string DKFOFFSET_INPUT_ID = "DKFOFFSETINPUT";
            public const string DKFOFFSET_POWER_ID = "DKFOFFSETPOWER";
            public const string DKFCHANNELGAIN = "DKFCHGAIN";
            public const string INDEPCHANNELGAIN = "INDEPCHANNELGAIN";
            public const string MODEM_MINSMSINTERVAL = "SMSMININTERVAL";
            public const string MODEM_SMSALARMINTERVAL = "SMSALARMINTERVAL";
            public const string MODEM_SMSHEARTBEATINTERVAL = "SMSHEARTBEATINTERVAL";
            public const string FREQAMPCOMP_ID = "FREQAMP";
            public const string ISOLCORRUP_ID= "ISOLCUP";
            public const string ISOLCORRDOWN_ID= "ISOLCDOWN";
            public const string DUPLEXDISTANCE_ID= "DUPLEXDIST";
            public const string FAC_TURBO_ID = "FACTURBO";
        }

        #endregion
        #region formating parameters
        /// <summary>
        /// FillParameterDescriptors is the only reader of these protected range fields, and it runs
        /// inside this constructor, so a derived constructor body that reassigns them runs too late
        /// to affect the built entries. FREQC spans -127 to 127, the same span that
        /// OutFreqCorrectionConverter encodes into 0 to 255.
        /// </summary>
        protected string FREQC_FORMAT = "0";
        protected double FREQC_MIN = -127;
        protected double FREQC_MAX = 127;
        protected double FREQC_STEP = 1;

        /// <summary>
        /// Never assigned, so it keeps the default 0 and the INDEPCHANNELGAIN range becomes 0 to
        /// 30.
        /// </summary>
        private double INDEPCHANNELGAIN_MIN;
        private string MODEM_MINSMSINTERVAL_FORMAT = "0";
        /// <summary>
        /// All three SMS interval ranges run from 30 to 31536000 in whole steps with no decimals in
        /// the format.
        /// </summary>
        private double MODEM_MINSMSINTERVAL_MIN = 30;
        private double MODEM_MINSMSINTERVAL_MAX = 31536000;
        private double MODEM_MINSMSINTERVAL_STEP = 1;

        private string MODEM_SMSALARMINTERVAL_FORMAT = "0";
        private double MODEM_SMSALARMINTERVAL_MIN = 30;
        private double MODEM_SMSALARMINTERVAL_MAX = 31536000;
        private double MODEM_SMSALARMINTERVAL_STEP = 1;

        private string MODEM_SMSHEARTBEATINTERVAL_FORMAT = "0";
        private double MODEM_SMSHEARTBEATINTERVAL_MIN = 30;
        private double MODEM_SMSHEARTBEATINTERVAL_MAX = 31536000;
        private double MODEM_SMSHEARTBEATINTERVAL_STEP = 1;

        private string INDEPCHANNELGAIN_FORMAT = "0";
        private double INDEPCHANNELGAIN_MAX = 30;
        private double INDEPCHANNELGAIN_STEP = 1;

        private string DKFCHANNELGAIN_FORMAT = "0";
        private double DKFCHANNELGAIN_MIN = 60;
        private double DKFCHANNELGAIN_MAX = 96;
        private double DKFCHANNELGAIN_STEP = 1;

        private double DKFOFFSET_INPUT_MIN = 0;
        private double DKFOFFSET_INPUT_MAX = 127;
        private double DKFOFFSET_INPUT_STEP = 1;
        private string DKFOFFSET_INPUT_FORMAT = "0";

        private double DKFOFFSET_POWER_MIN = 0;
        private double DKFOFFSET_POWER_MAX = 100;
        private double DKFOFFSET_POWER_STEP = 1;
        private string DKFOFFSET_POWER_FORMAT = "0";

        /// <summary>
        /// Uplink and downlink gain both span 50 to 80; step and format come from the inherited
        /// GAIN_STEP and GAIN_FORMAT.
        /// </summary>
        private double GAIN_MIN_UP = 50;
        private double GAIN_MAX_UP = 80;

        private double GAIN_MIN_DOWN = 50;
        private double GAIN_MAX_DOWN = 80;

        /// <summary>
        /// The ALC entry spans 0 to 30 with the inherited ALC_STEP; ALCUP and ALCDOWN, set to 0 to
        /// 36 in the constructor, are separate keys.
        /// </summary>
        protected double ALC_MIN = 0;
        protected double ALC_MAX = 30;
        protected string ALC_FORMAT = "0";

        private string FACTURBO_FORMAT = "0";
        private double FACTURBO_MIN = 0;
        private double FACTURBO_MAX = 12;
        /// <summary>
        /// With a step of 4, the allowed FACTURBO values are 0, 4, 8 and 12.
        /// </summary>
        private double FACTURBO_STEP = 4.0;

        private string DUPLEXDISTANCE_FORMAT = "0";
        private double DUPLEXDISTANCE_MIN = 0;
        private double DUPLEXDISTANCE_MAX = 100000;
        private double DUPLEXDISTANCE_STEP = 1.0;

        private string FREQAMPCOMP_FORMAT = "0";
        private double FREQAMPCOMP_MIN = -100;
        private double FREQAMPCOMP_MAX = 100;
        private double FREQAMPCOMP_STEP = 1;

        private string ADAPGAINSPEED_FORMAT = "0";
        private double ADAPGAINSPEED_MIN = 0.0;
        private double ADAPGAINSPEED_MAX = 10.0;
        private double ADAPGAINSPEED_STEP = 1.0;

        private string ADAPGAINMAXGAIN_FORMAT = "0";
        /// <summary>
        /// Same 50 to 80 span as the two gain entries.
        /// </summary>
        private double ADAPGAINMAXGAIN_MIN = 50;
        private double ADAPGAINMAXGAIN_MAX = 80;
        private double ADAPGAINMAXGAIN_STEP = 1.0;

        private string ISOLC_UP_FORMAT = "0";
        private double ISOLC_UP_MIN = -30;
        private double ISOLC_UP_MAX = 30;
        private double ISOLC_UP_STEP = 1;

        private string ISOLC_DOWN_FORMAT = "0";
        private double ISOLC_DOWN_MIN = -30;
        private double ISOLC_DOWN_MAX = 30;
        private double ISOLC_DOWN_STEP = 1.0;

        private double COMPLPOW_MIN =0;
        private double COMPLPOW_MAX = 36;
        private double COMPLPOW_STEP = 1.0;
        private string COMPLPOW_FORMAT = "0";

        /// <summary>
        /// The two mute levels and the unmute level all share -115 to -40, so any positive value is
        /// out of range.
        /// </summary>
        private double MUTE_UP_MIN = -115;
        private double MUTE_UP_MAX = -40;
        private double MUTE_UP_STEP = 1.0;
        private string MUTE_UP_FORMAT = "0";

        private double MUTE_DOWN_MIN = -115;
        private double MUTE_DOWN_MAX = -40;
        private double MUTE_DOWN_STEP = 1.0;
        private string MUTE_DOWN_FORMAT = "0";

        private double UNMUTE_MIN = -115;
        private double UNMUTE_MAX = -40;
        private double UNMUTE_STEP = 1.0;
        private string UNMUTE_FORMAT = "0";

        private double RETURNLOSS_MIN = 0;
        private double RETURNLOSS_MAX = 50;
        private double RETURNLOSS_STEP = 1.0;
        private string RETURNLOSS_FORMAT = "0";

        private double UNMUTETIME_MIN = 0;
        private double UNMUTETIME_MAX = 30000;
        /// <summary>
        /// From 0 to 30000 in steps of 100, this gives 301 selectable values.
        /// </summary>
        private double UNMUTETIME_STEP = 100.0;
        private string UNMUTETIME_FORMAT = "0";
        /// <summary>
        /// MIN and MAX stay 0 here, so the two SDR-offset entries start with empty 0 to 0 ranges.
        /// Only SetValue, handling SDRFREQOFFSET or FREQCODE, gives them real bounds. The 25000
        /// step applies throughout.
        /// </summary>
        protected double FREQ_UP_WITH_SDROFFSET_MIN;
        protected double FREQ_UP_WITH_SDROFFSET_MAX;
        protected double FREQ_UP_WITH_SDROFFSET_STEP = 25000;
        protected string FREQ_UP_WITH_SDROFFSET_FORMAT = "0";
        protected double FREQ_DOWN_WITH_SDROFFSET_MIN;
        protected double FREQ_DOWN_WITH_SDROFFSET_MAX;
        protected double FREQ_DOWN_WITH_SDROFFSET_STEP = 25000;
        protected string FREQ_DOWN_WITH_SDROFFSET_FORMAT = "0";
        #endregion
        /// <summary>
        /// Field initializers have already run when FillParameterDescriptors is called, so it sees
        /// the values above. The calls after it change entries by key: ADAPGAINLEVEL, PMBTO, PMBGU,
        /// PMBTM, PMMTB, ALCUP, ALCDOWN and LPOWL are not added by FillParameterDescriptors. RLOSS
        /// must come after it, because that method creates the RLOSS entry.
        /// </summary>
        public TetraDigitOffAirParameterBase()
        {
            FillParameterDescriptors();
            SetFormatValue("ADAPGAINLEVEL", "0");
            SetMinValue("ADAPGAINLEVEL", 0);
            SetMaxValue("ADAPGAINLEVEL", 36.0);
            SetMinValue("PMBTO", 0.0);
            SetMinValue("PMBGU", 0.0);
            SetMinValue("PMBTM", 0.0);
            SetMinValue("PMMTB", 0.0);
            SetMinValue("ALCUP", 0.0);
            SetMaxValue("ALCUP", 36.0);
            SetMinValue("ALCDOWN", 0.0);
            SetMaxValue("ALCDOWN", 36.0);
            SetMinValue("LPOWL", 0.0);
            SetMaxValue("LPOWL", 36.0);
            // Sets the same 50 maximum already given by RETURNLOSS_MAX.
            SetMaxValue("RLOSS", 50.0);
        }
        /// <summary>
        /// One ParameterSummaryBuilder is reused for every entry. Each chain sets min, max, step
        /// and format again before Build, so the previous entry's settings are overwritten rather
        /// than inherited.
        /// </summary>
        private void FillParameterDescriptors()
        {
            ParameterSummaryBuilder builder = new ParameterSummaryBuilder();
            _parameterDescriptors.Add("FREQC1UP", builder.SetMinValue(FREQC_MIN).SetMaxValue(FREQC_MAX).SetStep(FREQC_STEP).SetFormat(FREQC_FORMAT).Build());
            _parameterDescriptors.Add("FREQC1DOWN", builder.SetMinValue(FREQC_MIN).SetMaxValue(FREQC_MAX).SetStep(FREQC_STEP).SetFormat(FREQC_FORMAT).Build());
            _parameterDescriptors.Add("FREQC2UP", builder.SetMinValue(FREQC_MIN).SetMaxValue(FREQC_MAX).SetStep(FREQC_STEP).SetFormat(FREQC_FORMAT).Build());
            _parameterDescriptors.Add("FREQC2DOWN", builder.SetMinValue(FREQC_MIN).SetMaxValue(FREQC_MAX).SetStep(FREQC_STEP).SetFormat(FREQC_FORMAT).Build());
            // GAINUP and GAINDOWN read step and format from inherited fields at construction time.
            _parameterDescriptors.Add("GAINUP", builder.SetMinValue(GAIN_MIN_UP).SetMaxValue(GAIN_MAX_UP).SetStep(GAIN_STEP).SetFormat(GAIN_FORMAT).Build());
            _parameterDescriptors.Add("GAINDOWN", builder.SetMinValue(GAIN_MIN_DOWN).SetMaxValue(GAIN_MAX_DOWN).SetStep(GAIN_STEP).SetFormat(GAIN_FORMAT).Build());
            _parameterDescriptors.Add("INDEPCHANNELGAIN", builder.SetMinValue(INDEPCHANNELGAIN_MIN).SetMaxValue(INDEPCHANNELGAIN_MAX).SetStep(INDEPCHANNELGAIN_STEP).SetFormat(INDEPCHANNELGAIN_FORMAT).Build());
            _parameterDescriptors.Add("DKFCHGAIN", builder.SetMinValue(DKFCHANNELGAIN_MIN).SetMaxValue(DKFCHANNELGAIN_MAX).SetStep(DKFCHANNELGAIN_STEP).SetFormat(DKFCHANNELGAIN_FORMAT).Build());
            _parameterDescriptors.Add("DKFOFFSETINPUT", builder.SetMinValue(DKFOFFSET_INPUT_MIN).SetMaxValue(DKFOFFSET_INPUT_MAX).SetStep(DKFOFFSET_INPUT_STEP).SetFormat(DKFOFFSET_INPUT_FORMAT).Build());
            _parameterDescriptors.Add("DKFOFFSETPOWER", builder.SetMinValue(DKFOFFSET_POWER_MIN).SetMaxValue(DKFOFFSET_POWER_MAX).SetStep(DKFOFFSET_POWER_STEP).SetFormat(DKFOFFSET_POWER_FORMAT).Build());

            // These three entries are the fields that ValidateValue parses itself instead of
            // delegating.
            _parameterDescriptors.Add("SMSMININTERVAL", builder.SetMinValue(MODEM_MINSMSINTERVAL_MIN).SetMaxValue(MODEM_MINSMSINTERVAL_MAX).SetStep(MODEM_MINSMSINTERVAL_STEP).SetFormat(MODEM_MINSMSINTERVAL_FORMAT).Build());
            _parameterDescriptors.Add("SMSALARMINTERVAL", builder.SetMinValue(MODEM_SMSALARMINTERVAL_MIN).SetMaxValue(MODEM_SMSALARMINTERVAL_MAX).SetStep(MODEM_SMSALARMINTERVAL_STEP).SetFormat(MODEM_SMSALARMINTERVAL_FORMAT).Build());
            _parameterDescriptors.Add("SMSHEARTBEATINTERVAL", builder.SetMinValue(MODEM_SMSHEARTBEATINTERVAL_MIN).SetMaxValue(MODEM_SMSHEARTBEATINTERVAL_MAX).SetStep(MODEM_SMSHEARTBEATINTERVAL_STEP).SetFormat(MODEM_SMSHEARTBEATINTERVAL_FORMAT).Build());

            // The step comes from the inherited ALC_STEP.
            _parameterDescriptors.Add("ALC", builder.SetMinValue(ALC_MIN).SetMaxValue(ALC_MAX).SetStep(ALC_STEP).SetFormat(ALC_FORMAT).Build());

            _parameterDescriptors.Add("FACTURBO", builder.SetMinValue(FACTURBO_MIN).SetMaxValue(FACTURBO_MAX).SetStep(FACTURBO_STEP).SetFormat(FACTURBO_FORMAT).Build());
            _parameterDescriptors.Add("DUPLEXDIST", builder.SetMinValue(DUPLEXDISTANCE_MIN).SetMaxValue(DUPLEXDISTANCE_MAX).SetStep(DUPLEXDISTANCE_STEP).SetFormat(DUPLEXDISTANCE_FORMAT).Build());

            _parameterDescriptors.Add("FREQAMP", builder.SetMinValue(FREQAMPCOMP_MIN).SetMaxValue(FREQAMPCOMP_MAX).SetStep(FREQAMPCOMP_STEP).SetFormat(FREQAMPCOMP_FORMAT).Build());

            _parameterDescriptors.Add("ADAPGAINSPEED", builder.SetMinValue(ADAPGAINSPEED_MIN).SetMaxValue(ADAPGAINSPEED_MAX).SetStep(ADAPGAINSPEED_STEP).SetFormat(ADAPGAINSPEED_FORMAT).Build());
            _parameterDescriptors.Add("ADAPGAINMAXGAIN", builder.SetMinValue(ADAPGAINMAXGAIN_MIN).SetMaxValue(ADAPGAINMAXGAIN_MAX).SetStep(ADAPGAINMAXGAIN_STEP).SetFormat(ADAPGAINMAXGAIN_FORMAT).Build());

            _parameterDescriptors.Add("ISOLCUP", builder.SetMinValue(ISOLC_UP_MIN).SetMaxValue(ISOLC_UP_MAX).SetStep(ISOLC_UP_STEP).SetFormat(ISOLC_UP_FORMAT).Build());
            _parameterDescriptors.Add("ISOLCDOWN", builder.SetMinValue(ISOLC_DOWN_MIN).SetMaxValue(ISOLC_DOWN_MAX).SetStep(ISOLC_DOWN_STEP).SetFormat(ISOLC_DOWN_FORMAT).Build());

            _parameterDescriptors.Add("COMPLPOWL", builder.SetMinValue(COMPLPOW_MIN).SetMaxValue(COMPLPOW_MAX).SetStep(COMPLPOW_STEP).SetFormat(COMPLPOW_FORMAT).Build());

            _parameterDescriptors.Add("MUTELEVELUP", builder.SetMinValue(MUTE_UP_MIN).SetMaxValue(MUTE_UP_MAX).SetStep(MUTE_UP_STEP).SetFormat(MUTE_UP_FORMAT).Build());
            _parameterDescriptors.Add("MUTELEVELDOWN", builder.SetMinValue(MUTE_DOWN_MIN).SetMaxValue(MUTE_DOWN_MAX).SetStep(MUTE_DOWN_STEP).SetFormat(MUTE_DOWN_FORMAT).Build());
            _parameterDescriptors.Add("UNMUTEL", builder.SetMinValue(UNMUTE_MIN).SetMaxValue(UNMUTE_MAX).SetStep(UNMUTE_STEP).SetFormat(UNMUTE_FORMAT).Build());
            _parameterDescriptors.Add("UNMUTES", builder.SetMinValue(UNMUTETIME_MIN).SetMaxValue(UNMUTETIME_MAX).SetStep(UNMUTETIME_STEP).SetFormat(UNMUTETIME_FORMAT).Build());
            _parameterDescriptors.Add("RLOSS", builder.SetMinValue(RETURNLOSS_MIN).SetMaxValue(RETURNLOSS_MAX).SetStep(RETURNLOSS_STEP).SetFormat(RETURNLOSS_FORMAT).Build());

            // Built with both bounds at 0; SetValue later moves them to the FREQUP/FREQDOWN ranges
            // plus the SDR offset.
            _parameterDescriptors.Add("FREQUPWITHSDROFFSET", builder.SetMinValue(FREQ_UP_WITH_SDROFFSET_MIN).SetMaxValue(FREQ_UP_WITH_SDROFFSET_MAX).SetStep(FREQ_UP_WITH_SDROFFSET_STEP).SetFormat(FREQ_UP_WITH_SDROFFSET_FORMAT).Build());
            _parameterDescriptors.Add("FREQDOWNWITHSDROFFSET", builder.SetMinValue(FREQ_DOWN_WITH_SDROFFSET_MIN).SetMaxValue(FREQ_DOWN_WITH_SDROFFSET_MAX).SetStep(FREQ_DOWN_WITH_SDROFFSET_STEP).SetFormat(FREQ_DOWN_WITH_SDROFFSET_FORMAT).Build());

        }

        /// <summary>
        /// Returns false for every featureID, whether it comes from CapablityFeatBits.InDevice,
        /// InParameters or anywhere else.
        /// </summary>
        public override bool IsFeatureSupported(int featureID)
        {
            return false;
        }

        /// <summary>
        /// Handles SDRFREQOFFSET and FREQCODE here by recomputing ranges rather than storing
        /// paramvalue; every other ID goes to the base SetValue, whose result is returned.
        /// </summary>
        public override bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            switch (paramID)
            {
                // int.TryParse writes 0 on failure, so unparsable text sets the offset to 0 and
                // clears any earlier offset. The stored value is also read by later FREQCODE
                // calls.
                case "SDRFREQOFFSET":
                    int nval = 0;
                    int.TryParse(paramvalue, out nval);
                    this._sdrOffsetValue = nval;
                    ParameterSummary psumT;
                    ParameterSummary psumR;
                    // Runs only when a FREQUP entry exists. The shifted range is rebuilt from
                    // FREQUP each time, so repeated calls do not add offsets on top of each other.
                    // Example: FREQUP 380000000 to 385000000 with offset 1500 gives
                    // FREQUPWITHSDROFFSET 380001500 to 385001500.
                    if (_parameterDescriptors.TryGetValue("FREQUP", out psumT))
                    {
                        this.SetMaxValue(TetraDigitOfferParameterIDs.FREQ_UP_WITH_SDROFFSET_ID, psumT.MaxValue + _sdrOffsetValue);
                        this.SetMinValue(TetraDigitOfferParameterIDs.FREQ_UP_WITH_SDROFFSET_ID, psumT.MinValue + _sdrOffsetValue);
                    }
                    // Same rebuild for the downlink pair, again skipped when there is no FREQDOWN
                    // entry.
                    if (_parameterDescriptors.TryGetValue("FREQDOWN", out psumR))
                    {
                        this.SetMaxValue(TetraDigitOfferParameterIDs.FREQ_DOWN_WITH_SDROFFSET_ID, psumR.MaxValue + _sdrOffsetValue);
                        this.SetMinValue(TetraDigitOfferParameterIDs.FREQ_DOWN_WITH_SDROFFSET_ID, psumR.MinValue + _sdrOffsetValue);
                    }
                    // Leads to the final return true, so this case reports success even when
                    // parsing or both lookups fail.
                    break;
                case "FREQCODE":
                    // The Dictionary indexers below throw KeyNotFoundException if FREQDOWN1MIN,
                    // FREQUP1MIN or BANDWIDTH is missing from the result.
                    Dictionary<string, double> result = HelperClass.ProcessCountryCode(paramvalue);

                    // Values are scaled by 1000000, and each band runs from its minimum to its
                    // minimum plus BANDWIDTH. Example: FREQDOWN1MIN 390 and BANDWIDTH 5 give
                    // FREQDOWN 390000000 to 395000000.
                    double tmpValue = (result["FREQDOWN1MIN"] * 1000 * 1000) + (result["BANDWIDTH"] * 1000 * 1000);
                    double tmpVminValue = (result["FREQDOWN1MIN"] * 1000 * 1000);
                    this.SetMaxValue("FREQDOWN", tmpValue);
                    this.SetMinValue("FREQDOWN", tmpVminValue);
                    // Adds the offset that SDRFREQOFFSET last stored, so with an offset of 1500
                    // the example above becomes 390001500 to 395001500. If SDRFREQOFFSET arrives
                    // later, it rebuilds these bounds from FREQDOWN and FREQUP.
                    this.SetMaxValue("FREQDOWNWITHSDROFFSET", tmpValue + _sdrOffsetValue);
                    this.SetMinValue("FREQDOWNWITHSDROFFSET", tmpVminValue + _sdrOffsetValue);
                    // tmpValue and tmpVminValue are reused for the uplink band after the downlink
                    // values have been applied.
                    tmpValue = (result["FREQUP1MIN"] * 1000 * 1000) + (result["BANDWIDTH"] * 1000 * 1000);
                    tmpVminValue = (result["FREQUP1MIN"] * 1000 * 1000);
                    this.SetMaxValue("FREQUP", tmpValue);
                    this.SetMinValue("FREQUP", tmpVminValue);
                    this.SetMaxValue("FREQUPWITHSDROFFSET", tmpValue + _sdrOffsetValue);
                    this.SetMinValue("FREQUPWITHSDROFFSET", tmpVminValue + _sdrOffsetValue);
                    return true;
                default:
                    return base.SetValue(paramID, linkID, rangeID, paramvalue, options);
            }
            return true;
        }

        /// <summary>
        /// For the SMS interval fields, returns true with validvalue set when the text parses, and
        /// false with an empty validvalue when it does not. Every other field is decided by the
        /// base class.
        /// </summary>
        public override bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params Object[] options)
        {
            // An out parameter must be assigned on every path, so it starts empty and stays empty
            // on the false return.
            validvalue = string.Empty;
            switch (fieldID)
            {
                case TetraDigitOfferParameterIDs.MODEM_MINSMSINTERVAL:
                case TetraDigitOfferParameterIDs.MODEM_SMSALARMINTERVAL:
                case TetraDigitOfferParameterIDs.MODEM_SMSHEARTBEATINTERVAL:
                    {
                        decimal paramAsDecimal = 0;
                        // NumberStyles.AllowDecimalPoint alone rejects signs, thousands separators
                        // and surrounding whitespace, and the invariant culture requires '.' as
                        // the separator. "45.5" parses; "-45", " 45" and "45,5" do not.
                        if (decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out paramAsDecimal))
                        {
                            // Returns true whatever ValidateDecimal produces; that string becomes
                            // validvalue.
                            validvalue = ValidateDecimal(fieldID, paramAsDecimal);
                            return true;
                        }
                    }
                    // Reached only when parsing fails, which leads to the false return below.
                    break;
                // Delegates exactly like the default branch.
                case "FREQUP":
                    {
                        return base.ValidateValue(fieldID, linkID, rangeID, paramvalue, out validvalue, options);
                    }
                default:
                    return base.ValidateValue(fieldID, linkID, rangeID, paramvalue, out validvalue, options);
            }
            return false;
        }

        /// <summary>
        /// A key counts as long enough only when its length is greater than 7, that is 8 or more.
        /// newPw and newPw2 are compared with string.Equals, which is ordinal and case-sensitive. A
        /// null oldPw or newPw throws on .Length; a null newPw2 simply fails the match.
        /// </summary>
        public static bool PasswordValidator(string oldPw, string newPw, string newPw2, out bool ok1, out bool ok2, out bool ok3, out string msg)
        {
            ok1 = false;
            ok2 = false;
            ok3 = false;
            // Flag results: a short old key gives ok1 false with ok2 and ok3 true. A short new key
            // gives ok1 true with ok2 and ok3 false. A mismatch or a success both give ok1 and ok2
            // true with ok3 false; only the return value and msg differ.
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
                // In this branch ok2 and ok3 are true even though newPw and newPw2 were never
                // checked.
                ok2 = true;
                ok3 = true;
                msg = "Old key must be at least 8 characters!";
                return false;
            }
        }

        /// <summary>
        /// Strips '#' from both ends, then maps 0, 1 and 255. A failed int.TryParse yields 0, so
        /// text such as "abc" or an empty string shows OFF_STR rather than N/A. A null o throws on
        /// ToString, as it does in every converter below.
        /// </summary>
        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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

        /// <summary>
        /// Commas become dots before parsing with NumberStyles.Any and the invariant culture, so
        /// "-35,5" reads as -35.5 and returns "&lt; -30". Any other value returns the cleaned text,
        /// not the parsed number. A failed parse overwrites the -1 start with 0, so the text is
        /// returned unchanged.
        /// </summary>
        public static string InPowerLimitConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            getvalue = getvalue.Replace(",", ".");
            double x = -1;
            double.TryParse(getvalue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out x);
            // -30 itself is not below -30 and is shown as "-30".
            if (-30 > x)
                return "< -30";
            return getvalue;
        }

        /// <summary>
        /// Same pattern with two states; unparsable text shows INACTIVE_STR.
        /// </summary>
        public static string InActiveConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Unparsable text reads as 0 and shows NOTCONNECTED_STR.
        /// </summary>
        public static string InConnectedConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Unparsable text reads as 0 and shows NOT RUNNING.
        /// </summary>
        public static string InRunConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// 2 maps to DISABLED_STR; unparsable text reads as 0 and shows UNLOCKED.
        /// </summary>
        public static string InLockUnlockConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Codes 2 and 4 share one label. OverdriveAlarmConverter maps codes 2 through 4 to level
        /// 2, so TRYING (3) counts as a full alarm there.
        /// </summary>
        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// The DKF codes use a different scale. DKFOverdriveAlarmConverter maps ALC (1) and WARNING
        /// (2) to level 1, and only OVERDRIVE (3) to level 2.
        /// </summary>
        public static string InDKFOverdriveConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Returns alarm level 0, 1 or 2. Unknown codes, negatives and unparsable text give 0; for
        /// example "#3#" gives 2 and "7" gives 0.
        /// </summary>
        public static int DKFOverdriveAlarmConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 1;
                case 3:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Unlike the DKF variant, code 2 already counts as level 2 here; codes 3 and 4 also give
        /// 2.
        /// </summary>
        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 2;
                case 4:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Unparsable text reads as 0 and shows DISABLED_STR.
        /// </summary>
        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Rounds rather than truncates. NumberStyles.Number with the invariant culture accepts
        /// "1,234.6" as 1234.6, giving "1235". MidpointRounding.ToEven sends halves to the even
        /// neighbour, so 2.5 gives "2" and 3.5 gives "4". Unparsable text gives "0".
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            double retVal = 0;
            double.TryParse(getvalue, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out retVal);
            return ((int)Math.Round(retVal, MidpointRounding.ToEven)).ToString(); ;
        }

        /// <summary>
        /// Decodes readings above 128 as negative magnitudes: 130 becomes -2 and 255 becomes -127.
        /// Values 0 through 128 pass through, so 128 stays 128.
        /// </summary>
        public static string InFreqCorrectionConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            if (retVal > 128)
                return (-(retVal - 128)).ToString();
            return retVal.ToString();
        }

        /// <summary>
        /// Reverses InFreqCorrectionConverter for negatives: -2 becomes 130 and -127 becomes 255.
        /// Zero and positives pass through, so every FREQC value from -127 to 127 survives the
        /// round trip unchanged.
        /// </summary>
        public static string OutFreqCorrectionConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            if (retVal < 0)
                return ((retVal * -1) + 128).ToString();
            return retVal.ToString();
        }
        /// <summary>
        /// Unparsable text reads as 0 and shows LOW.
        /// </summary>
        public static string InLowOkConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Unparsable text reads as 0 and shows MAIN.
        /// </summary>
        public static string InRelayConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Code 3 shows OFF_STR, yet PamAlarmConverter treats codes 1 to 3, including that off
        /// state, as level 2.
        /// </summary>
        public static string InPamConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Codes 2 and 3 both become "2", and anything else, unparsable text included, becomes "0".
        /// OutSNMPVersionConverter applies the identical mapping, so a 3 does not survive either
        /// direction.
        /// </summary>
        public static string InSNMPVersionConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        public static string OutSNMPVersionConverter(object o, params object[] parameters)
        {

            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// Does not strip '#'; the full ToString text goes to HelperClass.ToHexBytes, and a null
        /// argument throws before that call.
        /// </summary>
        public static object OutFilterDataConverter(object hexstring, params object[] parameters)
        {
            return HelperClass.ToHexBytes(hexstring.ToString());
        }

        /// <summary>
        /// Codes 1, 2 and 3 all give level 2; code 0, other codes and unparsable text give 0.
        /// </summary>
        public static int PamAlarmConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 0;
            int.TryParse(getvalue, out retVal);
            switch (retVal)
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
        /// The initial 1 does not survive a failed parse, because int.TryParse writes 0. Unparsable
        /// text therefore counts as 0 and raises level 2, while any nonzero number gives 0.
        /// </summary>
        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 1;
            int.TryParse(getvalue, out retVal);
            if (retVal == 0)
                return 2;
            return 0;
        }

        /// <summary>
        /// Only exactly 1 raises level 2. Unparsable text reads as 0, so it gives 0 despite the
        /// initial 1.
        /// </summary>
        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            string getvalue = o.ToString().Trim('#');
            int retVal = 1;
            int.TryParse(getvalue, out retVal);
            if (retVal == 1)
                return 2;
            return 0;
        }
    }
}
