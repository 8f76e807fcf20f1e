/*
 * Builds and holds a device's factory-level SNMP parameters: feature bitmasks, serial and date
 * data, frequency and isolation corrections, current-sensor calibration, volt readings with their
 * calibration tables, SDR channel and band limits, and two frequency/amplitude compensation
 * tables. The constructor runs InitFields, which creates each SNMPCommandField and appends it,
 * along with every SnmpFactoryTable's fields, to the base-class _fieldlist. SyncData, both
 * GetSNMPFields overloads and GetFieldConfig then walk FieldList and append the two compensation
 * tables' own entries, which are never in that list. InitFeat builds the option lists. RefreshFEAT
 * and RefreshSDRFEAT load those lists from the fields' current text, and SetFeat and SetSDRFeat
 * encode them back into command values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommonDeviceModules;
using CommonHelpers;
using EllaNix;

using MelveTro;
using MelveTro.SNMPChannel;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Every SNMP-backed member here is created in InitFields and stays fixed for the object's
    /// lifetime. The getters below only return those instances, so callers share the same field
    /// objects that SyncData refreshes.
    /// </summary>
    public class FactoryData : DevParamBlock
    {
        /// <summary>
        /// The 32 main feature options, one per bit 0..31 of the FEAT value. It is filled by
        /// InitFeat after InitFields has run.
        /// </summary>
        private List<FactoryOptItem> _featoptions;

        /// <summary>
        /// The SDR option lists hold eight entries each, at indexes 0, 4, ..., 28, so each option
        /// owns one 4-bit group of its link's SDRFEAT value.
        /// </summary>
        private List<FactoryOptItem> _sdrfeatoptionsuplink;
        private List<FactoryOptItem> _sdrfeatoptionsdownlink;


        /// <summary>
        /// These hold the raw bitmask fields that the option lists above are decoded from and
        /// encoded into.
        /// </summary>
        private SNMPCommandField _feat;
        private SNMPCommandField _sdrfeatuplink;
        private SNMPCommandField _sdrfeatdownlink;

        /// <summary>
        /// It is injected through the constructor rather than built in InitFields, so it is never
        /// added to _fieldlist and is not synced or listed by this block.
        /// </summary>
        private SNMPCommandField _fancurrent;

        private SNMPCommandField _fanonoff;
        private SNMPCommandField _factorybandwidth;
        private SNMPCommandField _factoryduplexdistance;
        private SNMPCommandField _factoryserial;
        private SNMPCommandField _factorymandate;
        private SNMPCommandField _factoryfreq;

        private SNMPCommandField _upfreq1correction;
        private SNMPCommandField _upfreq2correction;
        private SNMPCommandField _downfreq1correction;
        private SNMPCommandField _downfreq2correction;

        private SNMPCommandField _upisoloffset;
        private SNMPCommandField _downisoloffset;

        private SNMPCommandField _sensorZeroCurrentOffset;
        private SNMPCommandField _sensorSensitivity;
        private SNMPCommandField _upforwardvolt;
        private SNMPCommandField _downforwardvolt;
        /// <summary>
        /// Each table pairs with the volt field declared just above it. That volt field is passed
        /// to the table's constructor, and the table's own fields are appended to _fieldlist after
        /// it.
        /// </summary>
        private SnmpFactoryTable _uplinkforwardtable;
        private SnmpFactoryTable _downlinkforwardtable;

        private SNMPCommandField _upalcvolt;
        private SNMPCommandField _downalcvolt;
        private SnmpFactoryTable _uplinkalctable;
        private SnmpFactoryTable _downlinkalctable;

        private SNMPCommandField _upoverdvolt;
        private SNMPCommandField _downoverdvolt;
        private SnmpFactoryTable _uplinkoverdtable;
        private SnmpFactoryTable _downlinkoverdtable;

        private SNMPCommandField _upmutevolt;
        private SnmpFactoryTable _uplinkmutetable;

        private SNMPCommandField _downReflectedVolt;
        private SnmpFactoryTable _downReflectedTable;


        private SNMPCommandField _uplinkpoweroffset;
        private SNMPCommandField _uplinkinputdkfoffset;
        private SNMPCommandField _downlinkpoweroffset;
        private SNMPCommandField _downlinkinputdkfoffset;

        private SNMPCommandField _sdruplimitedchannels;
        private SNMPCommandField _sdruporiginalchannels;
        private SNMPCommandField _sdrdownlimitedchannels;
        private SNMPCommandField _sdrdownoriginalchannels;

        private SNMPCommandField _sdruplimitedbands;
        private SNMPCommandField _sdruporiginalbands;
        private SNMPCommandField _sdrdownlimitedbands;
        private SNMPCommandField _sdrdownoriginalbands;

        private SNMPCommandField _dkfULSerialNumber;
        private SNMPCommandField _dkfULManDate;
        private SNMPCommandField _dkfULCrossPath;
        /// <summary>
        /// These two compensation tables keep their own field lists. SyncData, GetSNMPFields and
        /// GetFieldConfig reach them separately instead of through _fieldlist.
        /// </summary>
        private DKFFreqAmpCompTable _ampcompup;
        private SNMPCommandField _cnvm;
        private DKFFreqAmpCompTable _ampcompdown;

        private SNMPCommandField _uplinkTurbo;
        private SNMPCommandField _downlinkTurbo;

        /// <summary>
        /// When fanCurrent is left out, FanCurrent stays null. Only the base constructor and the
        /// three steps below touch the parameters here.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null, SNMPCommandField fanCurrent = null)
            : base(parameters, deviceparameters)
        {
            // Runs first because InitFeat does not depend on it, while _fancurrent must not be
            // overwritten by anything InitFields assigns.
            InitFields(parameters);
            _fancurrent = fanCurrent;
            // Runs last, so the option lists exist before any caller can reach RefreshFEAT,
            // SetFeat or their SDR counterparts. SetFeat and SetSDRFeat do not null-check these
            // lists.
            InitFeat();
        }

        #region Feat Props

        public List<FactoryOptItem> FeatOptions
        {
            get
            {
                return _featoptions;
            }
        }

        public List<FactoryOptItem> SDRFeatOptionsUplink
        {
            get
            {
                return _sdrfeatoptionsuplink;
            }
        }

        public List<FactoryOptItem> SDRFeatOptionsDownlink
        {
            get
            {
                return _sdrfeatoptionsdownlink;
            }
        }

        public SNMPCommandField FEAT
        {
            get
            {
                return _feat;
            }
        }

        public SNMPCommandField SDRFEATUplink
        {
            get
            {
                return _sdrfeatuplink;
            }
        }

        public SNMPCommandField SDRFEATDownlink
        {
            get
            {
                return _sdrfeatdownlink;
            }
        }

        /// <summary>
        /// Returns the field passed into the constructor, or null if none was given.
        /// </summary>
        public SNMPCommandField FanCurrent
        {
            get
            {
                return _fancurrent;
            }
        }

        #endregion
        #region Factory settings props

        public SNMPCommandField FanOnOff
        {
            get
            {
                return _fanonoff;
            }
        }

        public SNMPCommandField FactoryBandwidth
        {
            get
            {
                return _factorybandwidth;
            }
        }

        public SNMPCommandField FactoryDuplexDistance
        {
            get
            {
                return _factoryduplexdistance;
            }
        }

        public SNMPCommandField FactorySerial
        {
            get
            {
                return _factoryserial;
            }
        }

        public SNMPCommandField FactoryManDate
        {
            get
            {
                return _factorymandate;
            }
        }

        public SNMPCommandField FactoryFreq
        {
            get
            {
                return _factoryfreq;
            }
        }

        public SNMPCommandField UpFreq1Correction
        {
            get
            {
                return _upfreq1correction;
            }
        }

        public SNMPCommandField UpFreq2Correction
        {
            get
            {
                return _upfreq2correction;
            }
        }

        public SNMPCommandField DownFreq1Correction
        {
            get
            {
                return _downfreq1correction;
            }
        }

        public SNMPCommandField DownFreq2Correction
        {
            get
            {
                return _downfreq2correction;
            }
        }

        public SNMPCommandField UpISOLOffset
        {
            get
            {
                return _upisoloffset;
            }
        }

        public SNMPCommandField DownISOLOffset
        {
            get
            {
                return _downisoloffset;
            }
        }

        public SNMPCommandField SensorZeroCurrentOffset
        {
            get
            {
                return _sensorZeroCurrentOffset;
            }
        }

        public SNMPCommandField SensorSensitivity
        {
            get
            {
                return _sensorSensitivity;
            }
        }

        /// <summary>
        /// Auto-properties with private setters, like this one, are assigned only in InitFields.
        /// They are added to _fieldlist the same way as the backing-field members.
        /// </summary>
        public SNMPCommandField SensorDLZeroCurrentOffset
        {
            get;
            private set;
        }

        public SNMPCommandField SensorDLSensitivity
        {
            get;
            private set;
        }

        /// <summary>
        /// Both ALC level references use the command id "DUMMYVOLT", the same id the calibration
        /// tables receive for their volt column.
        /// </summary>
        public SNMPCommandField UplinkALCLevelVoltReference
        {
            get;
            private set;
        }

        public SNMPCommandField DownlinkALCLevelVoltReference
        {
            get;
            private set;
        }

        public SNMPCommandField UpForwardVolt
        {
            get
            {
                return _upforwardvolt;
            }
        }

        public SNMPCommandField DownForwardVolt
        {
            get
            {
                return _downforwardvolt;
            }
        }

        #region forward tables
        public SnmpFactoryTable UplinkForwardTable
        {
            get
            {
                return _uplinkforwardtable;
            }
        }

        public SnmpFactoryTable DownlinkForwardTable
        {
            get
            {
                return _downlinkforwardtable;
            }
        }
        #endregion forward tables

        public SNMPCommandField UpALCVolt
        {
            get
            {
                return _upalcvolt;
            }
        }

        public SNMPCommandField DownALCVolt
        {
            get
            {
                return _downalcvolt;
            }
        }

        #region ALC tables
        public SnmpFactoryTable UplinkALCTable
        {
            get
            {
                return _uplinkalctable;
            }
        }

        public SnmpFactoryTable DownlinkALCTable
        {
            get
            {
                return _downlinkalctable;
            }
        }
        #endregion ALC tables

        public SNMPCommandField UpOverdVolt
        {
            get
            {
                return _upoverdvolt;
            }
        }

        public SNMPCommandField DownOverdVolt
        {
            get
            {
                return _downoverdvolt;
            }
        }

        #region Overd tables
        public SnmpFactoryTable UplinkOverdTable
        {
            get
            {
                return _uplinkoverdtable;
            }
        }

        public SnmpFactoryTable DownlinkOverdTable
        {
            get
            {
                return _downlinkoverdtable;
            }
        }

        /// <summary>
        /// The uplink mute volt has a table, but no downlink counterpart exists in this block.
        /// </summary>
        public SNMPCommandField UpMuteVolt
        {
            get
            {
                return _upmutevolt;
            }
        }
        public SnmpFactoryTable UplinkMuteTable
        {
            get
            {
                return _uplinkmutetable;
            }
        }
        #endregion overd tables

        public SNMPCommandField DownReflectedVolt
        {
            get
            {
                return _downReflectedVolt;
            }
        }

        public SnmpFactoryTable DownReflectedTable
        {
            get
            {
                return _downReflectedTable;
            }
        }

        public SNMPCommandField UplinkPowerOffset
        {
            get
            {
                return _uplinkpoweroffset;
            }
        }

        public SNMPCommandField UplinkInputDKFOffset
        {
            get
            {
                return _uplinkinputdkfoffset;
            }
        }

        public SNMPCommandField DownlinkPowerOffset
        {
            get
            {
                return _downlinkpoweroffset;
            }
        }

        public SNMPCommandField DownlinkInputDKFOffset
        {
            get
            {
                return _downlinkinputdkfoffset;
            }
        }

        //channels
        public SNMPCommandField SDRUpLimitedChannels
        {
            get
            {
                return _sdruplimitedchannels;
            }
        }
        public SNMPCommandField SDRUpOriginalChannels
        {
            get
            {
                return _sdruporiginalchannels;
            }
        }
        public SNMPCommandField SDRDownLimitedChannels
        {
            get
            {
                return _sdrdownlimitedchannels;
            }
        }
        public SNMPCommandField SDRDownOriginalChannels
        {
            get
            {
                return _sdrdownoriginalchannels;
            }
        }

        //bands
        public SNMPCommandField SDRUpLimitedBands
        {
            get
            {
                return _sdruplimitedbands;
            }
        }
        public SNMPCommandField SDRUpOriginalBands
        {
            get
            {
                return _sdruporiginalbands;
            }
        }
        public SNMPCommandField SDRDownLimitedBands
        {
            get
            {
                return _sdrdownlimitedbands;
            }
        }
        public SNMPCommandField SDRDownOriginalBands
        {
            get
            {
                return _sdrdownoriginalbands;
            }
        }

        public SNMPCommandField DKFULSerialNumber
        {
            get
            {
                return _dkfULSerialNumber;
            }
        }

        public SNMPCommandField DKFULManDate
        {
            get
            {
                return _dkfULManDate;
            }
        }

        public SNMPCommandField DKFULCrossPath
        {
            get
            {
                return _dkfULCrossPath;
            }
        }

        /// <summary>
        /// These three ALC settings fields sit in the same 2.2.100 branch as the SDR serial, date
        /// and cross-path fields. Unlike those three, they are not excluded by GetFieldConfig.
        /// </summary>
        public SNMPCommandField DKFULFactorySettingsAlcModeSet
        {
            get;
            private set;
        }

        public SNMPCommandField DKFULFactorySettingsAlcAveragingFactorSet
        {
            get;
            private set;
        }

        public SNMPCommandField DKFULFactorySettingsAlcUpdateRateSet
        {
            get;
            private set;
        }

        public DKFFreqAmpCompTable AmpCompUp
        {
            get
            {
                return _ampcompup;
            }
        }

        public SNMPCommandField CNVM
        {
            get
            {
                return _cnvm;
            }
        }

        public DKFFreqAmpCompTable AmpCompDown
        {
            get
            {
                return _ampcompdown;
            }
        }

        public SNMPCommandField UplinkTurbo
        {
            get
            {
                return _uplinkTurbo;
            }
        }

        public SNMPCommandField DownlinkTurbo
        {
            get
            {
                return _downlinkTurbo;
            }
        }

        #endregion Factory settings props

        #region Feat init
        /// <summary>
        /// Fills the option lists with fixed labels and bit positions. Names in the lists are
        /// display text only, and decoding and encoding use OptionIndex alone.
        /// </summary>
        private void InitFeat()
        {
            // Indexes run 0..31 with no gaps, so each bit of a 32-bit integer maps to exactly one
            // entry. SetFeat can therefore set bit 31, which is the sign bit.
            _featoptions = new List<FactoryOptItem>();
            _featoptions.Add(new FactoryOptItem("Dry Contact", 0));
            _featoptions.Add(new FactoryOptItem("Reserved(always 0)", 1));
            _featoptions.Add(new FactoryOptItem("Fan", 2));
            _featoptions.Add(new FactoryOptItem("Ext. Alarm", 3));
            _featoptions.Add(new FactoryOptItem("GSM modem", 4));
            _featoptions.Add(new FactoryOptItem("Digit KF", 5));
            _featoptions.Add(new FactoryOptItem("Tamper", 6));
            _featoptions.Add(new FactoryOptItem("Dry contact(extended)", 7));
            _featoptions.Add(new FactoryOptItem("Turbo attenuator", 8));
            _featoptions.Add(new FactoryOptItem("Adaptive gain", 9));
            _featoptions.Add(new FactoryOptItem("Mute", 10));
            _featoptions.Add(new FactoryOptItem("Ethernet interface", 11));
            _featoptions.Add(new FactoryOptItem("Serial interface", 12));
            _featoptions.Add(new FactoryOptItem("Factory mode", 13));
            _featoptions.Add(new FactoryOptItem("Error log", 14));
            _featoptions.Add(new FactoryOptItem("Real-time clock", 15));
            _featoptions.Add(new FactoryOptItem("ALC in dBm", 16));
            _featoptions.Add(new FactoryOptItem("Optical multi-gain", 17));
            _featoptions.Add(new FactoryOptItem("off-air auto turbo", 18));
            _featoptions.Add(new FactoryOptItem("Adaptive gain speed", 19));
            _featoptions.Add(new FactoryOptItem("Power Manager", 20));
            _featoptions.Add(new FactoryOptItem("Noise Attenuator", 21));
            _featoptions.Add(new FactoryOptItem("Redundant Supply", 22));
            _featoptions.Add(new FactoryOptItem("Delayed Mute", 23));
            _featoptions.Add(new FactoryOptItem("Test Synthesizer", 24));
            _featoptions.Add(new FactoryOptItem("Auto Shutdown", 25));
            _featoptions.Add(new FactoryOptItem("Independent channel gain", 26));
            _featoptions.Add(new FactoryOptItem("Adaptive gain maximum gain", 27));
            _featoptions.Add(new FactoryOptItem("Trap synchronization", 28));
            _featoptions.Add(new FactoryOptItem("Enhanced mute", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));

            // The uplink and downlink lists are built as separate objects with identical content,
            // so ticking an option on one link never affects the other.
            _sdrfeatoptionsuplink = new List<FactoryOptItem>();
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Uniband", 0));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("ICE", 4));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("ISOL", 8));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Reserved", 12));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Spectrum Analizer", 16));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("7MHz BandWidth", 20));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Delayed Mute", 24));
            // "Reserved" appears twice, at indexes 12 and 28. Code that finds options by name
            // rather than index would only reach the first one.
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Reserved", 28));

            _sdrfeatoptionsdownlink = new List<FactoryOptItem>();
            _sdrfeatoptionsdownlink.Add(new FactoryOptItem("Uniband", 0));
            _sdrfeatoptionsdownlink.Add(new FactoryOptItem("ICE", 4));
            _sdrfeatoptionsdownlink.Add(new FactoryOptItem("ISOL", 8));
            _sdrfeatoptionsdownlink.Add(new FactoryOptItem("Reserved", 12));
            _sdrfeatoptionsdownlink.Add(new FactoryOptItem("Spectrum Analizer", 16));
            _sdrfeatoptionsdownlink.Add(new FactoryOptItem("7MHz BandWidth", 20));
            _sdrfeatoptionsdownlink.Add(new FactoryOptItem("Delayed Mute", 24));
            _sdrfeatoptionsdownlink.Add(new FactoryOptItem("Reserved", 28));
        }
        #endregion Feat init

        /// <summary>
        /// Builds every field of the block in a fixed order, and that order is the order of
        /// _fieldlist and of all lists derived from it. Each step creates a CommandField (display
        /// name, unit, command id, default text "---") and an SNMPField (OID, SNMP type, config,
        /// display name), then wraps them in an SNMPCommandField. The step assigns the backing
        /// field or auto-property before adding it through its getter; swapping those two lines
        /// would add null.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The compensation tables are created before _fieldlist is reset and are never added
            // to it. They only take actparameters and _deviceparameters, so they can come first.
            _ampcompup = new DKFFreqAmpCompTable(LinkID.UPLINK, actparameters, _deviceparameters);
            _ampcompdown = new DKFFreqAmpCompTable(LinkID.DOWNLINK, actparameters, _deviceparameters);

            // A new list replaces any earlier one, so calling InitFields again rebuilds the whole
            // field set rather than appending duplicates.
            _fieldlist = new List<SNMPCommandField>();

            string gendispkhzinfo = "";

            SNMPConfig cfg = null;
            CommandField commandfield = null;
            SNMPField snmpfield = null;

            // One SNMPConfig, built from actparameters, is shared by every SNMPField created
            // below.
            cfg = SNMPConfig.GetConfig(actparameters);

            // Fields given an empty command id, such as this one, share that empty id with many
            // others below. Anything that looks fields up by id cannot tell them apart.
            commandfield = new CommandField("Man. Fan", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.5.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _fanonoff = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FanOnOff);

            commandfield = new CommandField("FEAT", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.1.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _feat = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FEAT);

            commandfield = new CommandField("SDRFEAT UPLINK", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.15.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _sdrfeatuplink = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRFEATUplink);

            commandfield = new CommandField("SDRFEAT DOWNLINK", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.15.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _sdrfeatdownlink = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRFEATDownlink);

            // Bandwidth, date and frequency code are OctetString values, while serial, FEAT and
            // the correction fields are Integer32. The value text must match the declared type
            // when written.
            commandfield = new CommandField("Bandwidth", "", "SETBANDWIDTH", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _factorybandwidth = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FactoryBandwidth);

            commandfield = new CommandField("Serial Number", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _factoryserial = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FactorySerial);

            commandfield = new CommandField("Man. Date", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _factorymandate = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FactoryManDate);

            commandfield = new CommandField("Freq. Code", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _factoryfreq = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FactoryFreq);

            // The uplink and DL sensor pairs reuse the command ids "SENSOROFFSET" and
            // "SENSORSENS". SetDefaultACS only writes the two non-DL fields.
            commandfield = new CommandField("Sensor Zero Current Offset", "V", "SENSOROFFSET", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.70.0", (byte)(SnmpType.OctetString), cfg, commandfield.DisplayName);
            _sensorZeroCurrentOffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SensorZeroCurrentOffset);

            commandfield = new CommandField("Sensor Sensitivity", "V/A", "SENSORSENS", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.75.0", (byte)(SnmpType.OctetString), cfg, commandfield.DisplayName);
            _sensorSensitivity = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SensorSensitivity);

            commandfield = new CommandField("Sensor DL Zero Current Offset", "V", "SENSOROFFSET", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.80.0", (byte)(SnmpType.OctetString), cfg, commandfield.DisplayName);
            SensorDLZeroCurrentOffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SensorDLZeroCurrentOffset);

            commandfield = new CommandField("Sensor DL Sensitivity", "V/A", "SENSORSENS", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.85.0", (byte)(SnmpType.OctetString), cfg, commandfield.DisplayName);
            SensorDLSensitivity = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SensorDLSensitivity);

            commandfield = new CommandField("Uplink ALC Level ref.", "V", "DUMMYVOLT", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.100.26.0", (byte)(SnmpType.OctetString), cfg, commandfield.DisplayName);
            UplinkALCLevelVoltReference = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UplinkALCLevelVoltReference);

            commandfield = new CommandField("Downlink ALC Level ref.", "V", "DUMMYVOLT", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.100.49.0", (byte)(SnmpType.OctetString), cfg, commandfield.DisplayName);
            DownlinkALCLevelVoltReference = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownlinkALCLevelVoltReference);

            // The duplex distance and the four frequency corrections carry the unit "kHz" in their
            // CommandField. Uplink corrections use items .10 and .11 and downlink corrections use
            // .30 and .31 under the same branch.
            commandfield = new CommandField("Duplex Dist.", "kHz", "DUPLEXDIST", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _factoryduplexdistance = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FactoryDuplexDistance);

            commandfield = new CommandField("Up Freq1 Corr.", "kHz", "FREQC1UP", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.10.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _upfreq1correction = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UpFreq1Correction);

            commandfield = new CommandField("Up Freq2 Corr.", "kHz", "FREQC2UP", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.11.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _upfreq2correction = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UpFreq2Correction);

            commandfield = new CommandField("Down Freq1 Corr.", "kHz", "FREQC1DOWN", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.30.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _downfreq1correction = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownFreq1Correction);

            commandfield = new CommandField("Down Freq2 Corr.", "kHz", "FREQC2DOWN", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.31.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _downfreq2correction = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownFreq2Correction);

            commandfield = new CommandField("Up ISOL Corr.", "", "ISOLCUP", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.100.85.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _upisoloffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UpISOLOffset);

            commandfield = new CommandField("Down ISOL Corr.", "", "ISOLCDOWN", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.100.90.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _downisoloffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownISOLOffset);

            // The forward volt fields are added to the list before the tables that receive them,
            // so each volt field precedes its table's rows in _fieldlist.
            commandfield = new CommandField("Up FWPM Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.20.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _upforwardvolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UpForwardVolt);

            commandfield = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.40.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _downforwardvolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownForwardVolt);

            // The table gets a base OID (.50 for uplink, .55 for downlink), the related volt field
            // and two id/unit pairs ("DUMMYVOLT"/"V" and "DUMMYDB"/"dBm"). The final flag is false
            // here and true for the ALC and mute tables.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.50", UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.55", DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            // Appends the table's fields as they are at this moment, so rows the table adds later
            // would not reach _fieldlist.
            _fieldlist.AddRange(UplinkForwardTable.FieldList);
            _fieldlist.AddRange(DownlinkForwardTable.FieldList);


            // Both ALC volts share the command id "FACALC", and the downlink field differs from
            // the uplink one only in its OID (.45 against .25).
            commandfield = new CommandField("Up ALC Volt", "V", "FACALC", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.25.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _upalcvolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UpALCVolt);

            commandfield = new CommandField("Down ALC Volt", "V", "FACALC", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.45.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _downalcvolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownALCVolt);

            _uplinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.60", UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _downlinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.65", DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _fieldlist.AddRange(UplinkALCTable.FieldList);
            _fieldlist.AddRange(DownlinkALCTable.FieldList);


            commandfield = new CommandField("Up Overd Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.15.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _upoverdvolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UpOverdVolt);

            commandfield = new CommandField("Down Overd Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.35.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _downoverdvolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownOverdVolt);

            // Overdrive tables follow the forward-table pattern, including the false flag, with
            // base OIDs .70 and .75.
            _uplinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.70", UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.75", DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _fieldlist.AddRange(UplinkOverdTable.FieldList);
            _fieldlist.AddRange(DownlinkOverdTable.FieldList);



            commandfield = new CommandField("Up Mute Volt", "V", "FACMUTE", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.27.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _upmutevolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UpMuteVolt);

            // The mute table uses base .80 and the true flag, like the ALC tables.
            _uplinkmutetable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.80", UpMuteVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _fieldlist.AddRange(UplinkMuteTable.FieldList);


            // Unlike the other volt readings, this OID lies under the 4.2 branch rather than
            // 2.100. Its table still sits under 2.100 at .95.
            commandfield = new CommandField("Down Refl. Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.36.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _downReflectedVolt = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownReflectedVolt);

            _downReflectedTable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.95", DownReflectedVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _fieldlist.AddRange(DownReflectedTable.FieldList);

            // Both turbo fields use the id "FACTURBO" and the unit "dB". Their OIDs differ only in
            // the link arc, 4.1 for uplink and 4.2 for downlink.
            commandfield = new CommandField("Uplink Turbo", "dB", "FACTURBO", "", _deviceparameters, "---");
            snmpfield = new SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.5.0",
                SnmpType.Integer32, 
                cfg, 
                commandfield.DisplayName);
            _uplinkTurbo = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UplinkTurbo);

            commandfield = new CommandField("Downlink Turbo", "dB", "FACTURBO", "", _deviceparameters, "---");
            snmpfield = new SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.5.0", 
                SnmpType.Integer32, 
                cfg, 
                commandfield.DisplayName);
            _downlinkTurbo = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownlinkTurbo);


            commandfield = new CommandField("CNVM", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.40.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _cnvm = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(CNVM);

            // These fields use the builder-style CommandFieldConfig constructor. Uplink and
            // downlink offsets get the same display name and id, and differ only in the .15.1 and
            // .15.5 OID arcs.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Power Offset").SetID("DKFOFFSETPOWER"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.5.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _uplinkpoweroffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UplinkPowerOffset);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Input Offset").SetID("DKFOFFSETINPUT"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.10.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _uplinkinputdkfoffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(UplinkInputDKFOffset);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Power Offset").SetID("DKFOFFSETPOWER"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.5.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _downlinkpoweroffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownlinkPowerOffset);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Input Offset").SetID("DKFOFFSETINPUT"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.10.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _downlinkinputdkfoffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DownlinkInputDKFOffset);


            //channels
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Limited Channels").SetID("SDRUPLIMITEDCHANNELS"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.20.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _sdruplimitedchannels = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRUpLimitedChannels);

            // The "Original MAX" channel and band fields get a display name but no SetID, unlike
            // the limited-channel and limited-band fields next to them.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Up Original MAX Channels"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.21.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _sdruporiginalchannels = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRUpOriginalChannels);


            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Down Limited Channels").SetID("SDRDOWNLIMITEDCHANNELS"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.20.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _sdrdownlimitedchannels = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRDownLimitedChannels);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Down Original MAX Channels"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.21.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _sdrdownoriginalchannels = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRDownOriginalChannels);


            //bands
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Limited Bands").SetID("SDRUPLIMITEDBANDS"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.25.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _sdruplimitedbands = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRUpLimitedBands);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Up Original MAX Band"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.26.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _sdruporiginalbands = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRUpOriginalBands);


            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Down Limited Bands").SetID("SDRDOWNLIMITEDBANDS"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.25.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _sdrdownlimitedbands = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRDownLimitedBands);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Down Original MAX Band"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.26.0", SnmpType.Integer32, cfg, gendispkhzinfo + commandfield.DisplayName);
            _sdrdownoriginalbands = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SDRDownOriginalBands);

            // These three SDR identity fields are the ones GetFieldConfig leaves out of its
            // result.
            commandfield = new CommandField("SDR Serial Number", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.1.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _dkfULSerialNumber = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DKFULSerialNumber);

            commandfield = new CommandField("SDR Man. Date", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.5.0", SnmpType.OctetString, cfg, commandfield.DisplayName);
            _dkfULManDate = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DKFULManDate);

            commandfield = new CommandField("SDR Cross Path", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.10.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            _dkfULCrossPath = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DKFULCrossPath);

            commandfield = new CommandField("ALC Mode", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.15.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            DKFULFactorySettingsAlcModeSet = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DKFULFactorySettingsAlcModeSet);

            commandfield = new CommandField("ALC Averaging Factor", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.17.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            DKFULFactorySettingsAlcAveragingFactorSet = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DKFULFactorySettingsAlcAveragingFactorSet);

            commandfield = new CommandField("ALC Update Rate", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.19.0", SnmpType.Integer32, cfg, commandfield.DisplayName);
            DKFULFactorySettingsAlcUpdateRateSet = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(DKFULFactorySettingsAlcUpdateRateSet);
        }

        /// <summary>
        /// Returns the base FieldList as is, so callers receive the list object itself rather than
        /// a copy.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the block into SNMP objects. For each field it adds the main object, then the
        /// Ini and Fac variants when present, and finally the compensation tables' objects. A field
        /// with both variants contributes three entries in that order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> temporalial = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                temporalial.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    temporalial.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    temporalial.Add(field.SNMPObjectFac);
                }
            }

            // The compensation tables are appended after every list field, so their objects always
            // come last.
            temporalial.AddRange(AmpCompUp.GetSNMPFields());
            temporalial.AddRange(AmpCompDown.GetSNMPFields());
            return temporalial;
        }

        /// <summary>
        /// Refreshes each list field, then both compensation tables, passing the same flags
        /// through. It always returns true, whatever the individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            // Uplink compensation is synced before downlink, after every list field.
            AmpCompUp.SyncData(autorefresh, forcerefresh);
            AmpCompDown.SyncData(autorefresh, forcerefresh);

            return true;
        }

        /// <summary>
        /// Writes preset sensitivity and zero-current-offset command values for the two recognised
        /// sensor ids. Any other id, including null, falls to the default branch and changes
        /// nothing. Only the uplink sensor fields are written; the DL pair keeps its values.
        /// </summary>
        public void SetDefaultACS(string id)
        {
            switch (id)
            {
                case "ACS713":
                    {
                        // The two recognised ids differ only in sensitivity (0.185 against 0.400
                        // V/A). Both set the offset to -0.500 V.
                        SensorSensitivity.FieldObject.SetCommandValue("0.185");
                        SensorZeroCurrentOffset.FieldObject.SetCommandValue("-0.500");
                        break;
                    }
                case "ACS723":
                    {
                        SensorSensitivity.FieldObject.SetCommandValue("0.400");
                        SensorZeroCurrentOffset.FieldObject.SetCommandValue("-0.500");
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Decodes the FEAT field's current text into each option's IsInstalled flag, using the
        /// option's own bit index.
        /// </summary>
        public void RefreshFEAT()
        {
            int temp = 0;
            // If the text does not parse, TryParse sets temp to 0 and every option ends up not
            // installed. For example, "5" marks "Dry Contact" (bit 0) and "Fan" (bit 2) as
            // installed.
            int.TryParse(_feat.FieldObject.MomText, out temp);
            if (_featoptions != null)
            {
                foreach (FactoryOptItem item in _featoptions)
                {
                    // Null entries are skipped here, although SetFeat does not guard against them.
                    if(item != null)
                        item.IsInstalled = HelperClass.BitFromInt32(temp, item.OptionIndex);
                }
            }
        }

        /// <summary>
        /// Encodes the options back into a single integer by adding 1 &lt;&lt; OptionIndex for each
        /// installed one, then writes it as the FEAT command value. "Fan" and "Tamper" alone give 4
        /// + 64 = 68.
        /// </summary>
        public void SetFeat()
        {
            int temp = 0;
            foreach (FactoryOptItem item in _featoptions)
            {
                if (item.IsInstalled)
                {
                    // Each index appears once, so adding is the same as OR-ing. With bit 31 set
                    // the value turns negative, and its text still parses back in RefreshFEAT.
                    temp += 1 << item.OptionIndex;
                }
            }
            FEAT.FieldObject.SetCommandValue(temp.ToString());
        }

        /// <summary>
        /// Encodes each link's SDR options, where an installed option sets all four bits of its
        /// group starting at OptionIndex. The result is written to that link's SDRFEAT command
        /// value. For uplink, "ICE" alone gives 16 + 32 + 64 + 128 = 240.
        /// </summary>
        public void SetSDRFeat()
        {
            //uplink
            int temp = 0;
            foreach (FactoryOptItem item in _sdrfeatoptionsuplink)
            {
                if (item.IsInstalled)
                {
                    // The first three bits are added through Math.Pow and an int cast, and the
                    // fourth with a shift. For index 28 that fourth bit is 1 << 31, so the total
                    // becomes negative (0xF0000000 as an int).
                    temp += (int)Math.Pow(2, item.OptionIndex);
                    temp += (int)Math.Pow(2, item.OptionIndex+1);
                    temp += (int)Math.Pow(2, item.OptionIndex+2);
                    temp += 1 << (item.OptionIndex+3);
                }
            }
            SDRFEATUplink.FieldObject.SetCommandValue(temp.ToString());

            //downlink
            temp = 0;
            // The downlink value is built the same way from its own list after temp is reset to 0.
            // Uplink and downlink choices never mix.
            foreach (FactoryOptItem item in _sdrfeatoptionsdownlink)
            {
                if (item.IsInstalled)
                {
                    temp += (int)Math.Pow(2, item.OptionIndex);
                    temp += (int)Math.Pow(2, item.OptionIndex+1);
                    temp += (int)Math.Pow(2, item.OptionIndex + 2);
                    temp += 1 << (item.OptionIndex + 3);
                }
            }
            SDRFEATDownlink.FieldObject.SetCommandValue(temp.ToString());
        }

        /// <summary>
        /// Decodes both SDRFEAT values into the option lists. It reads only the lowest bit of each
        /// option's 4-bit group, so a group written by SetSDRFeat as 15 reads back as installed. A
        /// group with only a higher bit set reads back as not installed.
        /// </summary>
        public void RefreshSDRFEAT()
        {
            //uplink
            int temp = 0;
            // Text that fails to parse yields 0 and clears every uplink option. The same holds for
            // downlink below, because temp is reassigned by the second TryParse.
            int.TryParse(_sdrfeatuplink.FieldObject.MomText, out temp);
            if (_sdrfeatoptionsuplink != null)
            {
                // The downlink decoding sits inside this null check, so downlink options are
                // refreshed only when the uplink list exists.
                foreach (FactoryOptItem item in _sdrfeatoptionsuplink)
                {
                    if(item!=null)
                        item.IsInstalled = HelperClass.BitFromInt32(temp, item.OptionIndex);
                }

                //downlink
                int.TryParse(_sdrfeatdownlink.FieldObject.MomText, out temp);
                if (_sdrfeatoptionsdownlink != null)
                {
                    foreach (FactoryOptItem item in _sdrfeatoptionsdownlink)
                    {
                        if (item != null)
                            item.IsInstalled = HelperClass.BitFromInt32(temp, item.OptionIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Non-superusers get an empty list. For superusers it returns the main SNMP object of
        /// every list field except the three SDR identity fields, followed by the compensation
        /// tables' config. Ini and Fac variants are not included, and onlyconfig is only passed on
        /// to the tables.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldconfig = new List<object>();
            // These three are collected only to act as an exclusion set for the loop below.
            fieldconfig.Add(DKFULSerialNumber);
            fieldconfig.Add(DKFULManDate);
            fieldconfig.Add(DKFULCrossPath);

            List<object> snmpfieldlist = new List<object>();
            // The exclusion list is built before this check, but a non-superuser returns here
            // before it is used.
            if (!superuser)
            {
                return snmpfieldlist;
            }
            // Contains compares by reference, because SNMPCommandField is a class here and no
            // equality override is shown. The exclusion works because the same instances are in
            // FieldList.
            foreach (SNMPCommandField field in FieldList)
            {
                if (!fieldconfig.Contains(field))
                {
                    snmpfieldlist.Add(field.SNMPObject);
                }
            }

            snmpfieldlist.AddRange(AmpCompUp.GetFieldConfig(superuser, onlyconfig));
            snmpfieldlist.AddRange(AmpCompDown.GetFieldConfig(superuser, onlyconfig));
            return snmpfieldlist;
        }

        /// <summary>
        /// Same walk as the parameterless overload, but the Ini and Fac variants are included only
        /// when their flag is true. Called with both flags true, it returns the same sequence as
        /// the parameterless GetSNMPFields.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> temporalial = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                temporalial.Add(field.SNMPObject);
                // The non-short-circuit & evaluates both operands. With plain bools, the outcome
                // is the same as &&.
                if (field.SNMPObjectIni != null & IsIni)
                {
                    temporalial.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null & IsFactory)
                {
                    temporalial.Add(field.SNMPObjectFac);
                }
            }

            temporalial.AddRange(AmpCompUp.GetSNMPFields());
            temporalial.AddRange(AmpCompDown.GetSNMPFields());
            return temporalial;
        }

        /// <summary>
        /// Fills both compensation tables with an evenly spaced frequency grid and zero amplitudes.
        /// The start values come from the frequency code field. It only sets command values on the
        /// table items.
        /// </summary>
        public void FillAndSaveFreq()
        {
            // The parsed code must provide "FREQUP1MIN" and "FREQDOWN1MIN". The dictionary indexer
            // below throws KeyNotFoundException if either is missing.
            Dictionary<string, double> limitedfreqbandsuplink = HelperClass.ProcessCountryCode(FactoryFreq.FieldObject.MomText);
            // Start values are scaled by 1,000,000. With FREQUP1MIN = 900, uplink starts at
            // 900000000.
            double compup = limitedfreqbandsuplink["FREQUP1MIN"] * 1000000;
            double compdown = limitedfreqbandsuplink["FREQDOWN1MIN"] * 1000000;
            double sep;
            // The step key is optional and defaults to 0.2 before scaling, which gives 200000
            // between rows.
            if (!limitedfreqbandsuplink.TryGetValue("AMPCOMPFREQSTEP", out sep))
            {
                sep = 0.2;
            }
            sep = sep * 1000000;
            int c = 0;
            // The counter c gives row n the frequency start + step * n. With start 900000000 and
            // the default step, rows are 900000000, 900200000, 900400000 and so on, for as many
            // rows as the table holds.
            foreach (DKFFreqAmpItem item in AmpCompUp.Comptable)
            {
                // The frequency is written as the double's ToString text, and every amplitude is
                // reset to "0".
                item.FreqValue.FieldObject.SetCommandValue((compup + (sep * c)).ToString());
                item.AmpValue.FieldObject.SetCommandValue("0");
                c++;
            }
            c = 0;
            // Downlink uses its own start value with the same step, and the counter is reset so
            // its grid starts at row 0.
            foreach (DKFFreqAmpItem item in AmpCompDown.Comptable)
            {
                item.FreqValue.FieldObject.SetCommandValue((compdown + (sep * c)).ToString());
                item.AmpValue.FieldObject.SetCommandValue("0");
                c++;
            }
        }

    }

}
