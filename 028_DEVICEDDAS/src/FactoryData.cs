/*
 * Models a block of factory-level device settings that are read and written over SNMP. The
 * settings are installed feature masks, the fan switch, bandwidth, serial number, manufacturing
 * date, frequency and ISOL corrections, and per-link detector voltages with their lookup tables.
 * The constructor builds every SNMPCommandField in InitFields and adds each to _fieldlist, then
 * builds the feature option lists in InitFeat. GetSNMPFields, SyncData and GetFieldConfig walk
 * FieldList and then hand off to the uplink and downlink amplitude compensation tables, always
 * uplink first. RefreshFEAT and RefreshSDRFEAT turn the momentary field text into per-option
 * flags, and SetFeat and SetSDRFeat fold those flags back into a number sent as a command value.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using MelveTro;
using System.Windows;
using DEVICE_DDAS.DDAS.ParameterBlocks;
using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_DDAS
{
    /// <summary>
    /// Parameter block whose fields are all created in the constructor and then only read through
    /// getter properties; values change through each field's FieldObject, not by replacing the
    /// fields.
    /// </summary>
    public class FactoryData : DevParamBlock
    {

        #region Fields
        /// <summary>
        /// Option lists that back the three feature masks; each item pairs a label with the bit
        /// position it controls in FEAT or in SDRFEAT for one link.
        /// </summary>
        private List<FactoryOptItem> _featoptions;
        private List<FactoryOptItem> _sdrfeatoptionsuplink;
        private List<FactoryOptItem> _sdrfeatoptionsdownlink;
        /// <summary>
        /// The three mask fields whose text is decoded into, and rebuilt from, the option lists
        /// above.
        /// </summary>
        private SNMPCommandField _feat;
        private SNMPCommandField _sdrfeatuplink;
        private SNMPCommandField _sdrfeatdownlink;
        /// <summary>
        /// Single-value settings; each wraps a CommandField for display and an SNMPField for
        /// transport.
        /// </summary>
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

        /// <summary>
        /// The forward-power, ALC and overdrive voltage fields come in uplink/downlink pairs, and
        /// each has a matching SnmpFactoryTable built from it.
        /// </summary>
        private SNMPCommandField _upforwardvolt;
        private SNMPCommandField _downforwardvolt;
        /// <summary>
        /// Tables are kept outside _fieldlist, so GetSNMPFields, SyncData and GetFieldConfig never
        /// include them; callers reach them only through their properties.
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

        /// <summary>
        /// Mute has an uplink field and table only; there is no downlink counterpart in this block.
        /// </summary>
        private SNMPCommandField _upmutevolt;
        private SnmpFactoryTable _uplinkmutetable;
        /// <summary>
        /// Amplitude compensation tables, one per link; unlike the SnmpFactoryTable members they
        /// are included in every list and sync call below.
        /// </summary>
        private DKFFreqAmpCompTable _ampcompup;
        private DKFFreqAmpCompTable _ampcompdown;
        #endregion

        #region Constructor
        /// <summary>
        /// The base constructor runs first, so _deviceparameters is available when InitFields
        /// passes it to each CommandField and table.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
          
            // Fields must exist before InitFeat's lists are used by RefreshFEAT, SetFeat and their
            // SDR counterparts, which all read _feat, _sdrfeatuplink or _sdrfeatdownlink.
            InitFields(parameters);
            InitFeat();
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Getters return the objects built once in the constructor; none of these properties has a
        /// setter.
        /// </summary>
        public List<FactoryOptItem> FeatOptions
        {
            get { return _featoptions; }
        }
        public List<FactoryOptItem> SDRFeatOptionsUplink
        {
            get { return _sdrfeatoptionsuplink; }
        }
        public List<FactoryOptItem> SDRFeatOptionsDownlink
        {
            get { return _sdrfeatoptionsdownlink; }
        }
        public SNMPCommandField FEAT
        {
            get { return _feat; }
        }
        public SNMPCommandField SDRFEATUplink
        {
            get { return _sdrfeatuplink; }
        }
        public SNMPCommandField SDRFEATDownlink
        {
            get { return _sdrfeatdownlink; }
        }
        public SNMPCommandField FanOnOff
        {
            get { return _fanonoff; }
        }
        public SNMPCommandField FactoryBandwidth
        {
            get { return _factorybandwidth; }
        }
        public SNMPCommandField FactoryDuplexDistance
        {
            get { return _factoryduplexdistance; }
        }
        public SNMPCommandField FactorySerial
        {
            get { return _factoryserial; }
        }
        public SNMPCommandField FactoryManDate
        {
            get { return _factorymandate; }
        }
        public SNMPCommandField FactoryFreq
        {
            get { return _factoryfreq; }
        }
        public SNMPCommandField UpFreq1Correction
        {
            get { return _upfreq1correction; }
        }
        public SNMPCommandField UpFreq2Correction
        {
            get { return _upfreq2correction; }
        }
        public SNMPCommandField DownFreq1Correction
        {
            get { return _downfreq1correction; }
        }
        public SNMPCommandField DownFreq2Correction
        {
            get { return _downfreq2correction; }
        }
        public SNMPCommandField UpISOLOffset
        {
            get { return _upisoloffset; }
        }
        public SNMPCommandField DownISOLOffset
        {
            get { return _downisoloffset; }
        }
        public SNMPCommandField UpForwardVolt
        {
            get { return _upforwardvolt; }
        }
        public SNMPCommandField DownForwardVolt
        {
            get { return _downforwardvolt; }
        }
        public SnmpFactoryTable UplinkForwardTable
        {
            get { return _uplinkforwardtable; }
        }
        public SnmpFactoryTable DownlinkForwardTable
        {
            get { return _downlinkforwardtable; }
        }
        public SNMPCommandField UpALCVolt
        {
            get { return _upalcvolt; }
        }
        public SNMPCommandField DownALCVolt
        {
            get { return _downalcvolt; }
        }
        public SnmpFactoryTable UplinkALCTable
        {
            get { return _uplinkalctable; }
        }
        public SnmpFactoryTable DownlinkALCTable
        {
            get { return _downlinkalctable; }
        }
        public SNMPCommandField UpOverdVolt
        {
            get { return _upoverdvolt; }
        }
        public SNMPCommandField DownOverdVolt
        {
            get { return _downoverdvolt; }
        }
        public SnmpFactoryTable UplinkOverdTable
        {
            get { return _uplinkoverdtable; }
        }
        public SnmpFactoryTable DownlinkOverdTable
        {
            get { return _downlinkoverdtable; }
        }
        public SNMPCommandField UpMuteVolt
        {
            get { return _upmutevolt; }
        }
        public SnmpFactoryTable UplinkMuteTable
        {
            get { return _uplinkmutetable; }
        }
        public DKFFreqAmpCompTable AmpCompUp
        {
            get { return _ampcompup; }
        }
        public DKFFreqAmpCompTable AmpCompDown
        {
            get { return _ampcompdown; }
        }
        #endregion
        #region Custom Methods
        /// <summary>
        /// Builds the option lists that map labels to bit positions; every call replaces the lists,
        /// dropping any IsInstalled flags set before.
        /// </summary>
        private void InitFeat()
        {
            // One item per bit of a 32-bit mask, indexes 0 through 31, so SetFeat can add 1 <<
            // OptionIndex for each installed item.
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
            _featoptions.Add(new FactoryOptItem("Bit29", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            // Index 31 is the sign bit of an int, so when Bit31 is installed SetFeat's sum turns
            // negative; for example, with only Bit31 installed the value is -2147483648.
            _featoptions.Add(new FactoryOptItem("Bit31", 31));


            // SDR options sit at multiples of four, 0 through 28, one per four-bit group of the
            // mask; SetSDRFeat sets all four bits of a group for an installed item.
            _sdrfeatoptionsuplink = new List<FactoryOptItem>();
_sdrfeatoptionsuplink.Add(new FactoryOptItem("Uniband", 0));
_sdrfeatoptionsuplink.Add(new FactoryOptItem("ICE", 4));
_sdrfeatoptionsuplink.Add(new FactoryOptItem("ISOL", 8));
_sdrfeatoptionsuplink.Add(new FactoryOptItem("Reserved", 12));
_sdrfeatoptionsuplink.Add(new FactoryOptItem("Spectrum Analizer", 16));
_sdrfeatoptionsuplink.Add(new FactoryOptItem("7MHz BandWidth", 20));
_sdrfeatoptionsuplink.Add(new FactoryOptItem("Delayed Mute", 24));
_sdrfeatoptionsuplink.Add(new FactoryOptItem("Reserved", 28));
// Downlink gets its own item instances with the same labels and indexes, so uplink and downlink
// IsInstalled flags change independently.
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
        /// <summary>
        /// Each setting repeats one pattern: a CommandField carrying label, unit and an optional
        /// command name, an SNMPField with the object identifier bound to the shared cfg, and an
        /// SNMPCommandField combining them. The order of adds sets the order of objects returned by
        /// GetSNMPFields and GetFieldConfig.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _ampcompup = new DKFFreqAmpCompTable(LinkID.UPLINK, actparameters, _deviceparameters);
            _ampcompdown = new DKFFreqAmpCompTable(LinkID.DOWNLINK, actparameters, _deviceparameters);
            // A fresh list on each call, so calling InitFields again rebuilds the field set rather
            // than appending duplicates.
            _fieldlist = new List<SNMPCommandField>();

            // One SNMPConfig, read from the same parameters, is shared by every SNMPField created
            // here.
            SNMPConfig cfg = SNMPConfig.GetConfig(actparameters);
            CommandField tmpfield = new CommandField( "Man. Fan","", "", "", _deviceparameters);
            SNMPField snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.5.0", 2, cfg, tmpfield.DisplayName);
            // The fan field is the only one given a value converter,
            // DDASParameters.InConnectedConverter; all other fields pass null in that position.
            _fanonoff = new SNMPCommandField(tmpfield, snmpfield, null, null, new FieldValueConverter(DDASParameters.InConnectedConverter), null, null);
            _fieldlist.Add(FanOnOff);

            tmpfield = new CommandField( "FEAT", "", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.1.0", 2, cfg, tmpfield.DisplayName);
            // FEAT's raw text is decoded by RefreshFEAT and written by SetFeat.
            _feat = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FEAT);

            tmpfield = new CommandField( "SDRFEAT UPLINK", "", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.15.0", 2, cfg, tmpfield.DisplayName);
            // Uplink and downlink SDRFEAT are separate objects under separate identifiers;
            // RefreshSDRFEAT and SetSDRFeat handle them in turn.
            _sdrfeatuplink = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SDRFEATUplink);

            tmpfield = new CommandField( "SDRFEAT DOWNLINK", "", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.15.0", 2, cfg, tmpfield.DisplayName);
            _sdrfeatdownlink = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SDRFEATDownlink);

            tmpfield = new CommandField( "Bandwidth","", "SETBANDWIDTH", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", 4, cfg, tmpfield.DisplayName);
            _factorybandwidth = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FactoryBandwidth);

            // Serial number and manufacturing date use identifiers outside the subtree that most
            // other fields share.
            tmpfield = new CommandField( "Serial Number", "", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.2.2.1.0", 2, cfg, tmpfield.DisplayName);
            _factoryserial = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FactorySerial);

            tmpfield = new CommandField( "Man. Date", "", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.2.2.5.0", 2, cfg, tmpfield.DisplayName);
            _factorymandate = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FactoryManDate);

            tmpfield = new CommandField( "Freq. Code", "", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.2.2.60.0", 4, cfg, tmpfield.DisplayName);
            _factoryfreq = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FactoryFreq);

            // Duplex distance is the only field here with a kHz unit; the voltage fields below use
            // V.
            tmpfield = new CommandField( "Duplex Dist.", "kHz", "DUPLEXDIST", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", 2, cfg, tmpfield.DisplayName);
            _factoryduplexdistance = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FactoryDuplexDistance);

            tmpfield = new CommandField( "Up Freq1 Corr.", "", "FREQC1UP", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.10.0", 2, cfg, tmpfield.DisplayName);
            _upfreq1correction = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(UpFreq1Correction);

            tmpfield = new CommandField( "Up Freq2 Corr.", "", "FREQC2UP", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.11.0", 2, cfg, tmpfield.DisplayName);
            _upfreq2correction = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(UpFreq2Correction);

            tmpfield = new CommandField( "Down Freq1 Corr.", "", "FREQC1DOWN", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.30.0", 2, cfg, tmpfield.DisplayName);
            _downfreq1correction = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(DownFreq1Correction);

            tmpfield = new CommandField( "Down Freq2 Corr.", "", "FREQC2DOWN", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.31.0", 2, cfg, tmpfield.DisplayName);
            _downfreq2correction = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(DownFreq2Correction);

            tmpfield = new CommandField( "Up ISOL Corr.", "", "ISOLCUP", "", _deviceparameters);
            snmpfield = new SNMPField( "1.3.6.1.4.1.38142.5.1.1.1.100.2.100.85.0", 2, cfg, tmpfield.DisplayName);
            _upisoloffset = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(UpISOLOffset);

            tmpfield = new CommandField( "Down ISOL Corr.", "", "ISOLCDOWN", "", _deviceparameters);
            snmpfield = new SNMPField( "1.3.6.1.4.1.38142.5.1.1.1.100.2.100.90.0", 2, cfg, tmpfield.DisplayName);
            _downisoloffset = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(DownISOLOffset);

            tmpfield = new CommandField( "Up FWPM Volt", "V", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.20.0", 4, cfg, tmpfield.DisplayName);
            _upforwardvolt = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(UpForwardVolt);

            tmpfield = new CommandField( "Down FWPM Volt", "V", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.40.0", 4, cfg, tmpfield.DisplayName);
            _downforwardvolt = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(DownForwardVolt);

            // Each table is given the voltage field created just before it, so the field must be
            // built first; moving a table above its field would hand it an unset null reference.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.50", UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.55", DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");

            tmpfield = new CommandField( "Up ALC Volt", "V", "FACALC", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.25.0", 4, cfg, tmpfield.DisplayName);
            _upalcvolt = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(UpALCVolt);

            tmpfield = new CommandField( "Down ALC Volt", "V", "FACALC", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.45.0", 4, cfg, tmpfield.DisplayName);
            _downalcvolt = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(DownALCVolt);

            // The ALC tables, like the mute table below, pass a trailing true that the forward and
            // overdrive tables leave out.
            _uplinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.60", UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm",true);
            _downlinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.65", DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm",true);

            tmpfield = new CommandField( "Up Overd Volt", "V", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.15.0", 4, cfg, tmpfield.DisplayName);
            _upoverdvolt = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(UpOverdVolt);

            tmpfield = new CommandField( "Down Overd Volt", "V", "", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.35.0", 4, cfg, tmpfield.DisplayName);
            _downoverdvolt = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(DownOverdVolt);

            _uplinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.70", UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");
            _downlinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.75", DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");

            tmpfield = new CommandField( "Up Mute Volt", "V", "FACMUTE", "", _deviceparameters);
            snmpfield = new SNMPField( ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.27.0", 4, cfg, tmpfield.DisplayName);
            _upmutevolt = new SNMPCommandField(tmpfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(UpMuteVolt);

            // Last entry built; UpMuteVolt is the final field in _fieldlist, so its SNMP object
            // comes last before the amplitude compensation fields.
            _uplinkmutetable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.80", UpMuteVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm",true);

        }

        /// <summary>
        /// Returns FieldList as is, without the tables or the amplitude compensation fields.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Flattens the block into raw SNMP objects. For each field it adds the main SNMPObject,
        /// then SNMPObjectIni and SNMPObjectFac when present, and finally all uplink and then
        /// downlink amplitude compensation objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> tmplist = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                tmplist.Add(f.SNMPObject);
                // A field whose Ini and Fac objects are both null contributes just one entry, so
                // the result length depends on which fields carry those extras.
                if (f.SNMPObjectIni != null)
                {
                    tmplist.Add(f.SNMPObjectIni);
                }
                if (f.SNMPObjectFac != null)
                {
                    tmplist.Add(f.SNMPObjectFac);
                }
            }
            tmplist.AddRange(AmpCompUp.GetSNMPFields());
            tmplist.AddRange(AmpCompDown.GetSNMPFields());
            return tmplist;
        }
        /// <summary>
        /// Syncs each field, then both compensation tables with the caller's flags. The flags do
        /// not affect the field loop, and the method returns true whatever the individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in FieldList)
            {
                f.SyncValues();
            }
            AmpCompUp.SyncData(autorefresh, forcerefresh);
            AmpCompDown.SyncData(autorefresh, forcerefresh);
            return true;
        }
        /// <summary>
        /// Decodes FEAT into the flags of _featoptions. The momentary text is parsed as an integer
        /// and each item's IsInstalled takes the result of HelperClass.BitFromInt32 for that value
        /// at the item's OptionIndex. For text such as "5", indexes 0 and 2 are the set bits of
        /// that value.
        /// </summary>
        public void RefreshFEAT()
        {
            int tmpint = 0;
            // int.TryParse sets tmpint to 0 when the text is null or not a number, so every item
            // is then handed a value of 0.
            int.TryParse(_feat.FieldObject.MomText, out tmpint);
            if (_featoptions != null)
            {
                foreach (FactoryOptItem item in _featoptions)
                {
                    if (item != null)
                    {
                        item.IsInstalled = HelperClass.BitFromInt32(tmpint, item.OptionIndex);
                    }
                }
            }


        }
        /// <summary>
        /// Rebuilds the FEAT value from the flags by adding 1 &lt;&lt; OptionIndex for each
        /// installed item; with Fan (2) and Mute (10) installed the sum is 4 + 1024 = 1028. It then
        /// sends it as a command value string. This loop does not skip null items, unlike
        /// RefreshFEAT.
        /// </summary>
        public void SetFeat()
        {
            int sumFeat = 0;
            foreach (FactoryOptItem item in _featoptions)
            {
                if (item.IsInstalled)
                {
                    sumFeat += (1 << item.OptionIndex);
                }
            }
            FEAT.FieldObject.SetCommandValue(sumFeat.ToString());
        }
        /// <summary>
        /// Rebuilds both SDR masks from their lists. Each installed item adds the four bits from
        /// OptionIndex to OptionIndex + 3. ICE at 4 gives 16 + 32 + 64 + 128 = 240, and Uniband
        /// plus ICE gives 15 + 240 = 255.
        /// </summary>
        public void SetSDRFeat()
        {
            int sum = 0;
            foreach (FactoryOptItem item in _sdrfeatoptionsuplink)
            {
                if (item.IsInstalled)
                {
                    // The first three bits come from Math.Pow and the fourth from a shift, but
                    // each term equals 2 raised to its bit position while the position stays below
                    // 31.
                    sum += (int)(Math.Pow(2, item.OptionIndex));
                    sum += (int)(Math.Pow(2, item.OptionIndex + 1));
                    sum += (int)(Math.Pow(2, item.OptionIndex + 2));
                    // For the item at 28 the shifted term is 1 << 31, which is negative in int, so
                    // that group adds 268435456 + 536870912 + 1073741824 - 2147483648 =
                    // -268435456.
                    sum += (1 << (item.OptionIndex + 3));
                }
            }
            SDRFEATUplink.FieldObject.SetCommandValue(sum.ToString());
            // Sum is reset so the downlink value does not carry uplink bits.
            sum = 0;
            foreach (FactoryOptItem item in _sdrfeatoptionsdownlink)
            {
                if (item.IsInstalled)
                {
                    sum += (int)(Math.Pow(2, item.OptionIndex));
                    sum += (int)(Math.Pow(2, item.OptionIndex + 1));
                    sum += (int)(Math.Pow(2, item.OptionIndex + 2));
                    sum += (1 << (item.OptionIndex + 3));
                }
            }
            SDRFEATDownlink.FieldObject.SetCommandValue(sum.ToString());
        }

        /// <summary>
        /// Decodes both SDR masks, uplink then downlink, setting each item's IsInstalled from the
        /// bit at its OptionIndex, the first bit of its four-bit group. A failed parse yields 0 for
        /// that link.
        /// </summary>
        public void RefreshSDRFEAT()
        {
            int tmpint = 0;
            int.TryParse(_sdrfeatuplink.FieldObject.MomText, out tmpint);
            if (_sdrfeatoptionsuplink != null)
            {
                foreach (FactoryOptItem item in _sdrfeatoptionsuplink)
                {
                    if (item != null)
                    {
                        item.IsInstalled = HelperClass.BitFromInt32(tmpint, item.OptionIndex);
                    }
                }
                // This downlink step sits inside the uplink null check, so downlink flags are
                // refreshed only when _sdrfeatoptionsuplink is not null. tmpint is reused, and
                // TryParse overwrites it, so no uplink value leaks into the downlink decode.
                int.TryParse(_sdrfeatdownlink.FieldObject.MomText, out tmpint);
                if (_sdrfeatoptionsdownlink != null)
                {
                    foreach (FactoryOptItem item in _sdrfeatoptionsdownlink)
                    {
                        if (item != null)
                        {
                            item.IsInstalled = HelperClass.BitFromInt32(tmpint, item.OptionIndex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Collects the configurable objects: the main SNMPObject of each field whose
        /// FieldObject.ID is not empty, never its Ini or Fac objects, followed by the compensation
        /// tables' config. superuser and onlyconfig are only passed on to those tables and do not
        /// filter the field list here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField c in FieldList)
            {
                if (c.FieldObject.ID != string.Empty)
                {
                    ret.Add(c.SNMPObject);
                }
            }
            ret.AddRange(AmpCompUp.GetFieldConfig(superuser, onlyconfig));
            ret.AddRange(AmpCompDown.GetFieldConfig(superuser, onlyconfig));
            return ret;
        }
        #endregion
    }
}
