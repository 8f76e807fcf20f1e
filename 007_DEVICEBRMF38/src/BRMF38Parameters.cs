using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using CommonHelpers;
using EllaNix;

namespace DEVICE_BRMF38
{
    /// <summary>
    /// Range, step and format tables for one repeater model, plus converters that turn raw device
    /// values into display texts and alarm levels. Most limits are instance state, while
    /// ConfigParametersDic and the colours are static and shared by all instances.
    /// </summary>
    public class BRMF38Parameters : IParam
    {
        /// <summary>
        /// Created on first construction. Until then IsConfigField returns false for every ID.
        /// </summary>
        public static Dictionary<string, bool> ConfigParametersDic;
        #region Feature List

        /// <summary>
        /// Dry-Contact available on the device.
        /// </summary>
        public const int FEAT_DRYCONTACT = 0;
        /// <summary>
        /// Device has a fan (temperature related control).
        /// </summary>
        public const int FEAT_FANINSTALLED = 2;
        /// <summary>
        /// External alarm input.
        /// </summary>
        public const int FEAT_EXTALARM = 3;
        /// <summary>
        /// GSM modem installed in the device.
        /// </summary>
        public const int FEAT_GSMMODEM = 4;
        /// <summary>
        /// Digital keyfarame available on the device.
        /// </summary>
        public const int FEAT_DIGITKF = 5;
        /// <summary>
        /// Tamper input.
        /// </summary>
        public const int FEAT_TAMPER = 6;
        /// <summary>
        /// Extended Dry-Contact available on the device.
        /// </summary>
        public const int FEAT_DRYCONTACTEXTENDED = 7;
        /// <summary>
        /// Turbo Attenuator.
        /// </summary>
        public const int FEAT_TURBOATTENUATOR = 8;
        /// <summary>
        /// Adaptive gain.
        /// </summary>
        public const int FEAT_ADAPGAIN = 9;
        /// <summary>
        /// Mute feature supported.
        /// </summary>
        public const int FEAT_MUTE = 10;
        /// <summary>
        /// Ethernet
        /// </summary>
        public const int FEAT_ETHERNET = 11;
        /// <summary>
        /// RS485
        /// </summary>
        public const int FEAT_SERIAL = 12;
        /// <summary>
        /// Factory Mode
        /// </summary>
        public const int FEAT_FACTORYMODE = 13;
        /// <summary>
        /// Error log
        /// </summary>
        public const int FEAT_ERRORLOG = 14;
        /// <summary>
        /// Real time clock
        /// </summary>
        public const int FEAT_RTC = 15;
        /// <summary>
        /// ALC Parameter in dBm
        /// </summary>
        public const int FEAT_ALCINDBM = 16;
        /// <summary>
        /// Mutiple Gain parameters per BW
        /// </summary>
        public const int FEAT_MULTIGAIN = 17;
        /// <summary>
        /// Dedicated Parameteres for Autoatic Turbo Attenuator
        /// </summary>
        public const int FEAT_AUTOTURBO = 18;
        /// <summary>
        /// Adaptive speed for adaptive gain
        /// </summary>
        public const int FEAT_ADAPSPEED = 19;
        /// <summary>
        /// Power Manager Active
        /// </summary>
        public const int FEAT_POWERMANAGER = 20;
        /// <summary>
        /// Noise Attenuator
        /// </summary>
        public const int FEAT_NOISEATTENUATOR = 21;
        /// <summary>
        /// Redundant power supply
        /// </summary>
        public const int FEAT_REDUNDANTSUPPLY = 22;
        /// <summary>
        /// Delayed Mute Active
        /// </summary>
        public const int FEAT_DELAYEDMUTE = 23;
        /// <summary>
        /// Test Synthesizer
        /// </summary>
        public const int FEAT_TESTSYNTHESIZER = 24;
        /// <summary>
        /// Autoshutdown
        /// </summary>
        public const int FEAT_AUTOSHUTDOWN = 25;
        /// <summary>
        /// Independent gain in DL and UL
        /// </summary>
        public const int FEAT_INDEPENDENTCHANNELGAIN = 26;
        /// <summary>
        /// ADAPGAIN Max Gain Function Active
        /// </summary>
        public const int FEAT_ADAPGAINMAXGAIN = 27;
        /// <summary>
        /// Trap sync
        /// </summary>
        public const int FEAT_TRAPSYNC = 28;

        /// <summary>
        /// Parameter features asked through IsFeatureSupported.
        /// </summary>
        public static class Features
        {
            public const int CLISNMPV2OPTIONS = 1013;
        }
        #endregion
        #region IMAGES

        public const string OffIMG = "pack://application:,,,/DEVICE_BRMF38;component/UserControls/Images/cross.png";
        public const string OnIMG = "pack://application:,,,/DEVICE_BRMF38;component/UserControls/Images/tick.png";
        #endregion

        #region PASSWORD
        public const string RO_USER = "0";

        public const string RW_USER = "1";

        public const string SA_USER = "2";

        public const string FA_USER = "3";
        #endregion
        #region Privilege

        public const int PRIV_NA = 0;
        public const int PRIV_RO = 1;
        public const int PRIV_WO = 2;
        /// <summary>
        /// PRIV_RW equals PRIV_RO | PRIV_WO.
        /// </summary>
        public const int PRIV_RW = 3;
        public const int PRIV_AD = 4;
        #endregion Privilege

        #region PAGE

        public const string PAGE_FAC = "FAC";

        #endregion PAGE

        #region Device Parameters
        public const string FIRSTTIMESETUP_STR = "This device has not had its user configuration changed from factory defaults.\n" +
                                                 "Device parameters can be monitored, but not changed in this state.\n" +
                                                 "To enable write access, please perform the first-time setup procedure. ";

        #region COMMON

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
        #region COMMON PARAMETERS

        /// <summary>
        /// These are the alarm levels returned by the int converters. PamAlarmConverter,
        /// OnOffAlarmConverter and ActiveAlarmConverter return the literals 0 and 2. Renumbering
        /// NOALARM or ERROR would make them disagree with OverdriveAlarmConverter.
        /// </summary>
        public const int INVALID = -1;
        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;
        /// <summary>
        /// These IDs serve as switch case labels, so they must stay compile-time constants, and no
        /// two IDs used in the same switch may share a value.
        /// </summary>
        public const string EXT1_ID = "EXT1";
        public const string EXT2_ID = "EXT2";
        public const string EXT3_ID = "EXT3";
        public const string EXT4_ID = "EXT4";
        public const string EXT1NAME_ID = "EXT1NAME";
        public const string EXT2NAME_ID = "EXT2NAME";
        public const string EXT3NAME_ID = "EXT3NAME";
        public const string EXT4NAME_ID = "EXT4NAME";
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
        public const string ALC_ID = "ALC";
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
        public const string FREQCODE_ID = "FREQCODE";
        public const string FREQC1UP_ID = "FREQC1UP";
        public const string FREQC2UP_ID = "FREQC2UP";
        public const string FREQC1DOWN_ID = "FREQC1DOWN";
        public const string FREQC2DOWN_ID = "FREQC2DOWN";
        public const string BANDWIDTH_ID = "SETBANDWIDTH";
        public const string DUMMYVOLT_ID = "DUMMYVOLT";
        public const string DUMMYDB_ID = "DUMMYDB";
        public const string DUPLEXD_ID = "DUPLEXDISTANCE";
        public const string SENSORSENS_ID = "SENSORSENS";
        public const string SENSOROFFSET_ID = "SENSOROFFSET";
        public const string FAC_ALCVOLT_ID = "FACALC";
        public const string FAC_MUTEVOLT_ID = "FACMUTE";
        public const string ERROR_INT = "ERRINT";
        public const string ERROR_INT_HB = "ERRINTHB";
        
        #endregion COMMON PARAMETERS

        private string FAC_SENSORSENS_FORMAT = "0.000";
        private double FAC_SENSORSENS_MIN = 0.0;
        private double FAC_SENSORSENS_MAX = 2.0;
        private double FAC_SENSORSENS_STEP = 0.001;

        private string FAC_SENSOROFFSET_FORMAT = "0.000";
        private double FAC_SENSOROFFSET_MIN = -3.00;
        private double FAC_SENSOROFFSET_MAX = 3.00;
        private double FAC_SENSOROFFSET_STEP = 0.001;

        private string FAC_ALCVOLT_FORMAT = "0.00";
        private double FAC_ALCVOLT_MIN = 0.0;
        private double FAC_ALCVOLT_MAX = 5.0;
        private double FAC_ALCVOLT_STEP = 0.01;

        private string FAC_MUTEVOLT_FORMAT = "0.00";
        private double FAC_MUTEVOLT_MIN = 0.0;
        private double FAC_MUTEVOLT_MAX = 5.0;
        private double FAC_MUTEVOLT_STEP = 0.01;

        /// <summary>
        /// Fallback for any field ID with no case of its own. Min, max and step are all 0, so
        /// IsValidSpin accepts only 0 for such an ID. ValidateDecimal must never see one, because
        /// it divides by the step.
        /// </summary>
        private string DEF_FORMAT = "0.00";
        private double DEF_MIN = 0.0;
        private double DEF_MAX = 0.0;
        private double DEF_STEP = 0.0;

        private string DUMMYVOLT_FORMAT = "0.00";
        private double DUMMYVOLT_MIN = 0.0;
        private double DUMMYVOLT_MAX = 5.0;
        private double DUMMYVOLT_STEP = 0.01;

        private string DUMMYDB_FORMAT = "0";
        private double DUMMYDB_MIN = -100.0;
        private double DUMMYDB_MAX = 100.0;
        private double DUMMYDB_STEP = 1.0;

        private string ADAPGAINLEVEL_FORMAT = "0.00";
        private double ADAPGAINLEVEL_MIN = 0;
        private double ADAPGAINLEVEL_MAX = 20.0;
        private double ADAPGAINLEVEL_STEP = 1.0;

        private string FREQC_FORMAT = "0";
        private double FREQC_MIN = -127;
        private double FREQC_MAX = 127;
        private double FREQC_STEP = 1;

        private string DUPLEXD_FORMAT = "0";
        private double DUPLEXD_MIN = 0;
        private double DUPLEXD_MAX = 50000;
        private double DUPLEXD_STEP = 1;

        private double PMBATTERYSWITCHOFFTIME_MIN = 1;
        private double PMBATTERYSWITCHOFFTIME_MAX = 3600;
        private double PMBATTERYSWITCHOFFTIME_STEP = 1;
        private string PMBATTERYSWITCHOFFTIME_FORMAT = "0";

        private double PMBATTERYTURNON_MIN = 18;
        private double PMBATTERYTURNON_MAX = 30;
        private double PMBATTERYTURNON_STEP = .1;

        private double PMBATTERYGUARD_MIN = 18;
        private double PMBATTERYGUARD_MAX = 30;
        private double PMBATTERYGUARD_STEP = .1;

        private double PMBATTERYTOMAIN_MIN = 18;
        private double PMBATTERYTOMAIN_MAX = 30;
        private double PMBATTERYTOMAIN_STEP = .1;

        private double PMMAINTOBATTERY_MIN = 18;
        private double PMMAINTOBATTERY_MAX = 30;
        private double PMMAINTOBATTERY_STEP = .1;

        private double ALC_MIN = 0;
        private double ALC_MAX = 20;
        private double ALC_STEP = 1;

        private double GAIN_MIN = 40;
        private double GAIN_MAX = 70;
        private double GAIN_STEP = 1;
        private string GAIN_FORMAT = "0";

        private double LPOW_MIN = 0;
        private double LPOW_MAX = 20;
        private double LPOW_STEP = 1;
        private string LPOW_FORMAT = "0";

        private double MUTE_MIN = -115;
        private double MUTE_MAX = -40;
        private double MUTE_STEP = 1;
        private string MUTE_FORMAT = "0";

        /// <summary>
        /// Not constant: SetValue with "factory" switches this minimum between 0 and 1.
        /// </summary>
        private double MUTETIME_MIN = 1;
        private double MUTETIME_MAX = 20;
        private double MUTETIME_STEP = 1;
        private string MUTETIME_FORMAT = "0";

        /// <summary>
        /// These stay zero until SetValue receives FREQCODE_ID. Until then the FREQUP and FREQDOWN
        /// limits depend only on FREQ_BW.
        /// </summary>
        private double UPFREQ_MAX = 0;
        private double UPFREQ_MIN = 0;

        private double DOWNFREQ_MAX = 0;
        private double DOWNFREQ_MIN = 0;

        private double FREQ_BW = 0;

        #endregion DEVICE PARAMETERS


        #region LEGEND COLOURS

        /// <summary>
        /// These fields hold the shared brushes from Brushes, which are frozen, so setting Color on
        /// them throws InvalidOperationException; assign a new brush instead. Some names differ
        /// from the colour: YELLOW is Khaki, GRAY is LightGray and DARKGRAY is Silver.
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

        /// <summary>
        /// The dictionary is static and shared by all instances. The ContainsKey guards let every
        /// construction after the first run without error, since Dictionary.Add throws
        /// ArgumentException on a duplicate key.
        /// </summary>
        public BRMF38Parameters()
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
        /// Checks run in order: old key, new key, then confirmation. The first failure sets msg and
        /// returns false, and msg is empty only on success. A null oldPw or newPw throws
        /// NullReferenceException at .Length.
        /// </summary>
        public static bool PasswordValidator(string oldPw, string newPw, string newPw2, out bool ok1, out bool ok2, out bool ok3, out string msg)
        {
            ok1 = false;
            ok2 = false;
            ok3 = false;

            // "> 7" means at least 8 characters, matching the messages.
            if (oldPw.Length > 7)
            {
                ok1 = true;
                if (newPw.Length > 7)
                {
                    ok2 = true;
                    // string.Equals is ordinal and case-sensitive, and a null newPw2 does not
                    // match.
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

        #region IParam

        public bool IsFeatureSupported(int featureID)
        {
            return false;
        }

        /// <summary>
        /// Returns a .NET custom numeric format, where "0" rounds to a whole number. IDs with no
        /// case, including the power-manager voltages, use DEF_FORMAT "0.00".
        /// </summary>
        public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {

            switch (fieldID)
            {
                case DUPLEXD_ID:
                    {
                        return DUPLEXD_FORMAT;
                    }
                case ALC_ID:
                    {
                        return "0";
                    }
                case GAIN_ID:
                    {
                        return GAIN_FORMAT;
                    }
                case LOWPOWLEVEL_ID:
                    {
                        return LPOW_FORMAT;
                    }
                case MUTELEVEL_ID:
                    {
                        return MUTE_FORMAT;
                    }
                case MUTETIME_ID:
                    {
                        return MUTETIME_FORMAT;
                    }
                case FREQC1UP_ID:
                case FREQC2UP_ID:
                case FREQC1DOWN_ID:
                case FREQC2DOWN_ID:
                    {
                        return FREQC_FORMAT;
                    }
                case PMBATTERYSWITCHOFFTIME_ID:
                    {
                        return PMBATTERYSWITCHOFFTIME_FORMAT;
                    }
                case ADAPGAINLEVEL_ID:
                    {
                        return ADAPGAINLEVEL_FORMAT;
                    }
                case FREQDOWN_ID:
                case FREQUP_ID:
                    {
                        return "0";
                    }
                case DUMMYVOLT_ID:
                    {
                        return DUMMYVOLT_FORMAT;
                    }
                case DUMMYDB_ID:
                    {
                        return DUMMYDB_FORMAT;
                    }
                case SENSORSENS_ID:
                    {
                        return FAC_SENSORSENS_FORMAT;
                    }
                case SENSOROFFSET_ID:
                    {
                        return FAC_SENSOROFFSET_FORMAT;
                    }
                case FAC_ALCVOLT_ID:
                    {
                        return FAC_ALCVOLT_FORMAT;
                    }
                case FAC_MUTEVOLT_ID:
                    {
                        return FAC_MUTEVOLT_FORMAT;
                    }

                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                case ERROR_INT_HB:
                case ERROR_INT:
                    {
                        return "0";
                    }
                default:
                    {
                        return DEF_FORMAT;
                    }
            }
        }

        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case DUPLEXD_ID:
                    {
                        return DUPLEXD_MAX;
                    }
                case ALC_ID:
                    {
                        return ALC_MAX;
                    }

                case GAIN_ID:
                    {
                        return GAIN_MAX;
                    }

                case LOWPOWLEVEL_ID:
                    {
                        return LPOW_MAX;
                    }

                case MUTELEVEL_ID:
                    {
                        return MUTE_MAX;
                    }

                case MUTETIME_ID:
                    {
                        return MUTETIME_MAX;
                    }

                case PMMAINTOBATTERY_ID:
                    {
                        return PMMAINTOBATTERY_MAX;
                    }
                case PMBATTERYTOMAIN_ID:
                    {
                        return PMBATTERYTOMAIN_MAX;
                    }
                case PMBATTERYGUARD_ID:
                    {
                        return PMBATTERYGUARD_MAX;
                    }
                case PMBATTERYTURNON_ID:
                    {
                        return PMBATTERYTURNON_MAX;
                    }

                case PMBATTERYSWITCHOFFTIME_ID:
                    {
                        return PMBATTERYSWITCHOFFTIME_MAX;
                    }

                case FREQC1UP_ID:
                case FREQC2UP_ID:
                case FREQC1DOWN_ID:
                case FREQC2DOWN_ID:
                    {
                        return FREQC_MAX;
                    }
                case FREQUP_ID:
                    {
                        // The upper limit is pulled in by half the channel bandwidth, so a channel
                        // centred here still ends inside the band. Example: band minimum 380000
                        // with span 10000 and FREQ_BW 200 gives a maximum of 389900.
                        return UPFREQ_MAX - (FREQ_BW / 2);
                    }
                case FREQDOWN_ID:
                    {
                        return DOWNFREQ_MAX - (FREQ_BW / 2);
                    }
                case ADAPGAINLEVEL_ID:
                    {
                        return ADAPGAINLEVEL_MAX;
                    }
                case DUMMYVOLT_ID:
                    {
                        return DUMMYVOLT_MAX;
                    }
                case DUMMYDB_ID:
                    {
                        return DUMMYDB_MAX;
                    }
                case SENSORSENS_ID:
                    {
                        return FAC_SENSORSENS_MAX;
                    }
                case SENSOROFFSET_ID:
                    {
                        return FAC_SENSOROFFSET_MAX;
                    }
                case FAC_ALCVOLT_ID:
                    {
                        return FAC_ALCVOLT_MAX;
                    }
                case FAC_MUTEVOLT_ID:
                    {
                        return FAC_MUTEVOLT_MAX;
                    }
                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                    {
                        return 1209600;
                    }
                case ERROR_INT:
                    {
                        return 1440;
                    }
                case ERROR_INT_HB:
                    {
                        return 10080;
                    }
                default:
                    {
                        return DEF_MAX;
                    }
            }
        }

        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case DUPLEXD_ID:
                    {
                        return DUPLEXD_MIN;
                    }
                case ALC_ID:
                    {
                        return ALC_MIN;
                    }
                case GAIN_ID:
                    {
                        return GAIN_MIN;
                    }

                case LOWPOWLEVEL_ID:
                    {
                        return LPOW_MIN;
                    }

                case MUTELEVEL_ID:
                    {
                        return MUTE_MIN;
                    }

                case MUTETIME_ID:
                    {
                        return MUTETIME_MIN;
                    }

                case PMMAINTOBATTERY_ID:
                    {
                        return PMMAINTOBATTERY_MIN;
                    }
                case PMBATTERYTOMAIN_ID:
                    {
                        return PMBATTERYTOMAIN_MIN;
                    }
                case PMBATTERYGUARD_ID:
                    {
                        return PMBATTERYGUARD_MIN;
                    }
                case PMBATTERYTURNON_ID:
                    {
                        return PMBATTERYTURNON_MIN;
                    }

                case PMBATTERYSWITCHOFFTIME_ID:
                    {
                        return PMBATTERYSWITCHOFFTIME_MIN;
                    }

                case FREQC1UP_ID:
                case FREQC2UP_ID:
                case FREQC1DOWN_ID:
                case FREQC2DOWN_ID:
                    {
                        return FREQC_MIN;
                    }
                case ADAPGAINLEVEL_ID:
                    {
                        return ADAPGAINLEVEL_MIN;
                    }
                case FREQUP_ID:
                    {
                        // Mirror of GetMax: the lower limit is pushed up by half the bandwidth,
                        // giving 380000 + 100 = 380100 in the same example.
                        return UPFREQ_MIN + (FREQ_BW / 2);
                    }
                case FREQDOWN_ID:
                    {
                        return DOWNFREQ_MIN + (FREQ_BW / 2);
                    }
                case DUMMYVOLT_ID:
                    {
                        return DUMMYVOLT_MIN;
                    }
                case DUMMYDB_ID:
                    {
                        return DUMMYDB_MIN;
                    }
                case SENSORSENS_ID:
                    {
                        return FAC_SENSORSENS_MIN;
                    }
                case SENSOROFFSET_ID:
                    {
                        return FAC_SENSOROFFSET_MIN;
                    }
                case FAC_ALCVOLT_ID:
                    {
                        return FAC_ALCVOLT_MIN;
                    }
                case FAC_MUTEVOLT_ID:
                    {
                        return FAC_MUTEVOLT_MIN;
                    }

                case ERROR_INT:
                case ERROR_INT_HB:
                    {
                        return 1;
                    }
                default:
                    {
                        return DEF_MIN;
                    }
            }
        }

        public double GetParam(string fieldID, string linkID, string rangeID, params object[] options)
        {
            // rangeID is matched case-sensitively against "MIN", "MAX" and "STEP", and anything
            // else returns 0.0. The options are not passed on.
            switch (rangeID)
            {
                case "MIN":
                    return GetMin(fieldID, linkID, rangeID);
                case "MAX":
                    return GetMax(fieldID, linkID, rangeID);
                case "STEP":
                    return GetStep(fieldID, linkID, rangeID);
                default:
                    return 0.0;
            }
        }



        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            switch (fieldID)
            {
                case DUPLEXD_ID:
                    {
                        return DUPLEXD_STEP;
                    }
                case ALC_ID:
                    {
                        return ALC_STEP;
                    }

                case GAIN_ID:
                    {
                        return GAIN_STEP;
                    }

                case LOWPOWLEVEL_ID:
                    {
                        return LPOW_STEP;
                    }

                case MUTELEVEL_ID:
                    {
                        return MUTE_STEP;
                    }

                case MUTETIME_ID:
                    {
                        return MUTETIME_STEP;
                    }

                case PMMAINTOBATTERY_ID:
                    {
                        return PMMAINTOBATTERY_STEP;
                    }
                case PMBATTERYTOMAIN_ID:
                    {
                        return PMBATTERYTOMAIN_STEP;
                    }
                case PMBATTERYGUARD_ID:
                    {
                        return PMBATTERYGUARD_STEP;
                    }
                case PMBATTERYTURNON_ID:
                    {
                        return PMBATTERYTURNON_STEP;
                    }

                case PMBATTERYSWITCHOFFTIME_ID:
                    {
                        return PMBATTERYSWITCHOFFTIME_STEP;
                    }

                case FREQC1UP_ID:
                case FREQC2UP_ID:
                case FREQC1DOWN_ID:
                case FREQC2DOWN_ID:
                    {
                        return FREQC_STEP;
                    }
                case ADAPGAINLEVEL_ID:
                    {
                        return ADAPGAINLEVEL_STEP;
                    }
                case FREQUP_ID:
                case FREQDOWN_ID:
                    {
                        // Frequencies step by 25 in the same units as the limits from GetMin and
                        // GetMax.
                        return 25;
                    }
                case DUMMYVOLT_ID:
                    {
                        return DUMMYVOLT_STEP;
                    }
                case DUMMYDB_ID:
                    {
                        return DUMMYDB_STEP;
                    }
                case SENSORSENS_ID:
                    {
                        return FAC_SENSORSENS_STEP;
                    }
                case SENSOROFFSET_ID:
                    {
                        return FAC_SENSOROFFSET_STEP;
                    }
                case FAC_ALCVOLT_ID:
                    {
                        return FAC_ALCVOLT_STEP;
                    }
                case FAC_MUTEVOLT_ID:
                    {
                        return FAC_MUTEVOLT_STEP;
                    }

                case TRAPFAILINT_ID:
                case TRAPHBINT_ID:
                    {
                        return 1;
                    }
                case ERROR_INT:
                case ERROR_INT_HB:
                    {
                        return 1;
                    }
                default:
                    {
                        return DEF_STEP;
                    }
            }
        }

        public bool SetValue(string paramID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            switch (paramID)
            {
                case FREQCODE_ID:
                    {
                        var countrycodeDC = CommonHelpers.HelperClass.ProcessCountryCode(paramvalue);

                        // The country code values are multiplied by 1000, the same scaling applied
                        // to FREQ_BW. Each band spans from its minimum to minimum plus BANDWIDTH.
                        // Example: FREQUP1MIN 380 and BANDWIDTH 10 give 380000 to 390000.
                        DOWNFREQ_MIN = countrycodeDC["FREQDOWN1MIN"] * 1000;
                        DOWNFREQ_MAX = countrycodeDC["FREQDOWN1MIN"] * 1000 + countrycodeDC["BANDWIDTH"] * 1000;
                        UPFREQ_MAX = countrycodeDC["FREQUP1MIN"] * 1000 + countrycodeDC["BANDWIDTH"] * 1000;
                        UPFREQ_MIN = countrycodeDC["FREQUP1MIN"] * 1000;
                        break;
                    }
                // GetMin and GetMax read FREQ_BW at query time, so this and FREQCODE_ID can arrive
                // in either order. A value that fails to parse leaves 0, which removes the
                // half-bandwidth margin.
                case BANDWIDTH_ID:
                    {
                        double dbandwith = 0.0;
                        // NumberStyles.Number with InvariantCulture accepts a sign, '.' as the
                        // decimal point and ',' as a group separator. For example, "0.2" gives
                        // FREQ_BW 200.
                        double.TryParse(paramvalue, NumberStyles.Number,CultureInfo.InvariantCulture, out dbandwith);
                        FREQ_BW = dbandwith * 1000;
                        break;
                    }

                // Only the exact, case-sensitive literal lowers the mute-time minimum to 0. Any
                // other value, including empty, restores 1. MUTETIME_MIN is an instance field, so
                // the change holds only for this instance.
                case "factory":
                    {
                        if (paramvalue == "ixvefen")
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

                    }
            }

            // Returns true for every ID, including the ones it ignores.
            return true;
        }

        public bool SetValue(int paramID, int linkID, int rangeID, string paramvalue, params object[] options)
        {


            return true;
        }

        public bool IsConfigField(string fieldid)
        {
            // Only the presence of the key is tested; the stored bool values are never read here.
            return (ConfigParametersDic != null && ConfigParametersDic.ContainsKey(fieldid));
        }
        /// <summary>
        /// Validate a value for a pararameter to be used in the Device Plugins UserControls.
        /// </summary>
        /// <param name="newvalue"></param>
        /// <param name="fieldID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <returns></returns>
        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            // Both bounds are inclusive and the step is not checked, so for GAIN_ID a value of
            // 55.5 passes.
            return newvalue >= GetMin(fieldID, linkID, rangeID) && newvalue <= GetMax(fieldID, linkID, rangeID);
        }

        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            return false;
        }
        /// <summary>
        /// Validate the Min, Max and Step of the given parameter.
        /// </summary>
        /// <param name="fieldID"></param>
        /// <param name="linkID"></param>
        /// <param name="rangeID"></param>
        /// <param name="paramvalue"></param>
        /// <param name="validvalue"></param>
        /// <returns>true if value is valid.</returns>
        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            decimal spinv = 0;
         

            validvalue = string.Empty;

            switch (fieldID)
            {
                case BRMF38Parameters.PMMAINTOBATTERY_ID:
                case BRMF38Parameters.PMBATTERYTOMAIN_ID:
                case BRMF38Parameters.PMBATTERYGUARD_ID:
                case BRMF38Parameters.PMBATTERYTURNON_ID:
                case BRMF38Parameters.PMBATTERYSWITCHOFFTIME_ID:
                // ADAPGAINLEVEL_ID snaps to whole steps but formats with two decimals: "5.6"
                // becomes "5.00".
                case BRMF38Parameters.ADAPGAINLEVEL_ID:
                // TRAPFAILINT_ID and TRAPHBINT_ID have no GetMin case, so they clamp against
                // DEF_MIN (0). With step 1 and format "0", "90.7" becomes "90".
                case BRMF38Parameters.TRAPFAILINT_ID:
                case BRMF38Parameters.TRAPHBINT_ID:
                    
                    // AllowDecimalPoint alone rejects signs, thousands separators and surrounding
                    // spaces, so "-5" or " 5" return false with validvalue left empty. The decimal
                    // point must be '.', whatever the current culture.
                    if (decimal.TryParse(paramvalue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out spinv))
                    {
                        validvalue = ValidateDecimal(fieldID, spinv);
                        return true;
                    }

                    return false;

                // Any other field ID is accepted as entered and reported valid, with no range or
                // step check.
                default:
                    {
                        validvalue = paramvalue;
                        return true;   
                    } 
            }
        }

        public bool ValidateValue(int paramID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = string.Empty;
            return false;
        }

        /// <summary>
        /// Clamps a parsed value into the field's range, snaps it down onto the grid that starts at
        /// the minimum, then formats it. Example for PMBATTERYTURNON_ID (min 18, max 30, step 0.1,
        /// default format "0.00"): 25.37 gives 18 + 73 × 0.1 = "25.30", and 35 is clamped to
        /// "30.00".
        /// </summary>
        private string ValidateDecimal(string paramID, decimal actvalue, params object[] options)
        {
            decimal newvalue = 0;
           
            // Clamp first so the snapping below starts from a value inside the range.
            newvalue = (double)actvalue < GetMin(paramID, string.Empty, string.Empty) ? (decimal)GetMin(paramID, string.Empty, string.Empty) : actvalue;
            newvalue = (double)newvalue > GetMax(paramID, string.Empty, string.Empty) ? (decimal)GetMax(paramID, string.Empty, string.Empty) : newvalue;

            // The (int) cast truncates toward zero. After clamping the difference is never
            // negative, so this always rounds down to a step, never up, and the result stays
            // within min and max. A zero step throws DivideByZeroException, so only fields with a
            // nonzero step may reach here.
            newvalue = (decimal)GetMin(paramID, string.Empty, string.Empty) + (int)((newvalue - (decimal)GetMin(paramID, string.Empty, string.Empty)) / (decimal)GetStep(paramID, string.Empty, string.Empty)) * (decimal)GetStep(paramID, string.Empty, string.Empty);

            return newvalue.ToString(GetFormat(paramID, string.Empty, string.Empty),CultureInfo.InvariantCulture);

        }

        #endregion IParam


        #region Converters
        /// <summary>
        /// Rounds to one decimal with banker's rounding, so "0.75" gives "0.8" and "2.25" gives
        /// "2.2". Unparseable input yields "0.0".
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            // Raw device text may carry NUL padding, which is stripped from both ends here and in
            // every converter below. o must not be null, since ToString is called on it.
            string input = o.ToString().Trim('\0');
            double num = 0;
            double.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            double value = Math.Round(num,1,MidpointRounding.ToEven);
            // The "0.0" format uses the current culture, which may produce a comma. The Replace
            // forces '.' for display.
            return value.ToString("0.0").Replace(',','.');
        }
        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            // int.TryParse uses the current culture and leaves num at 0 on failure. Unreadable
            // input is therefore shown the same way as raw 0, here "OFF".
            int.TryParse(input, out num); 
            
            switch (num)
            {
                case 0: return OFF_STR;
                case 1: return ON_STR;
                // The raw value 255 is shown as "ERROR".
                case 255: return "ERROR";
                default: return "N/A";
            }
        }

        public static string InActiveConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return INACTIVE_STR;
                case 1: return ACTIVE_STR;
                default: return "N/A";
            }
        }

        public static string InConnectedConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return NOTCONNECTED_STR;
                case 1: return CONNECTED_STR;
                default: return "N/A";
            }
        }

        public static string InLockUnlockConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "UNLOCKED";
                case 1: return "LOCKED";
                case 2: return DISABLED_STR;
                default: return "N/A";
            }
        }

        public static string InOverdriveConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "NO OVERDRIVE";
                case 1: return "WARNING";
                // States 2 and 4 show the same text, and OverdriveAlarmConverter rates both as
                // ERROR.
                case 2:
                case 4: return "OVERDRIVE OVER 30 min";
                case 3: return "OVERDRIVE (trying)";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Maps overdrive states to the alarm scale: 1 is WARNING, 2 to 4 are ERROR, and anything
        /// else, including unreadable input, is NOALARM.
        /// </summary>
        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return NOALARM;
                case 1: return WARNING;
                case 2: return ERROR;
                case 3: return ERROR;
                case 4: return ERROR;
                default: return 0;
            }
        }

        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return DISABLED_STR;
                case 1: return ENABLED_STR;
                default: return "N/A";
            }
        }

        public static string InConfigStateConverter(object o, params object[] parameters)
        {

            // Unreadable input parses as 0 and so shows "ERROR". Unlisted numbers show "Unknown"
            // rather than "N/A".
            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "ERROR";
                case 1: return "OK";
                case 254: return "NOT SAVED";
                case 255: return "UPDATING";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Rounds rather than truncates, with ties going to even: 2.5 gives "2", 3.5 gives "4" and
        /// -1.5 gives "-2".
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            double num = 0;
            double.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            return ((int)Math.Round(num,MidpointRounding.ToEven)).ToString();
        }

        /// <summary>
        /// Decodes the device's signed byte. Values above 128 are negative offsets stored as 128
        /// plus the magnitude, so 130 gives "-2" and 255 gives "-127". Values up to 128 are
        /// returned unchanged. Over FREQC's range of -127 to 127 this is the inverse of
        /// OutFreqCorrectionConverter.
        /// </summary>
        public static string InFreqCorrectionConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            if (num > 128)
            {
                return (-1 * (num - 128)).ToString();
            }
            else
            {
                return num.ToString();
            }

        }


        /// <summary>
        /// Encodes a signed offset for the device: -2 becomes "130" and -127 becomes "255".
        /// Non-negative values pass unchanged, and unparseable input yields "0".
        /// </summary>
        public static string OutFreqCorrectionConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            if (num < 0)
            {
                return ((num * -1) + 128).ToString();
            }
            else
            {
                return num.ToString();
            }

        }

        public static string InLowOkConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;
            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "LOW";
                case 1: return "OK";
                default: return "N/A";
            }
        }

        public static string InRelayConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;

            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "MAIN";
                case 1: return "UPS";
                default: return "N/A";
            }
        }

        public static string InPamConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;

            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return "OK";
                case 1: return "VSWR";
                case 2: return "OVERPOWER";
                case 3: return OFF_STR;
                default: return "N/A";
            }
        }

        public static string InSNMPVersionConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;

            int.TryParse(input, out num);

            // Raw 3 displays as "2". Raw 2 and every unlisted or unreadable value display as "0".
            switch (num)
            {
                case 0: return "0";
                case 1: return "1";
                case 3: return "2";
                default: return "0";
            }
        }

        /// <summary>
        /// Any nonzero listed state, OFF included, raises level 2, the value of ERROR. Unlisted
        /// values give no alarm.
        /// </summary>
        public static int PamAlarmConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 0;

            int.TryParse(input, out num);

            switch (num)
            {
                case 0: return 0;
                case 1: 
                case 2: 
                case 3: return 2;
                default: return 0;
            }
        }

        /// <summary>
        /// Raw 0 yields level 2 (ERROR), and every other value yields 0.
        /// </summary>
        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 1;
            int.TryParse(input, out num);
            return num == 0 ? 2 : 0;
        }

        /// <summary>
        /// Only raw 1 yields level 2 (ERROR). Unreadable input parses as 0 and gives no alarm.
        /// </summary>
        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {

            string input = o.ToString().Trim('\0');
            int num = 1;
            int.TryParse(input, out num);
            return num == 1 ? 2 : 0;
        }

        /// <summary>
        /// Strips NULs from both ends, then trailing whitespace. Leading whitespace is kept.
        /// </summary>
        public static string TrimEndConverter(object o, params object[] parameters)
        {
            return o.ToString().Trim('\0').TrimEnd();
        }
        #endregion
    }
}
