/*
 * Builds the factory-settings parameter block for this device, which holds the SNMP-backed fields
 * for fan, feature masks, serial data, frequency and ISOL corrections, detector voltages with
 * their calibration tables, turbo and SDR limits, plus one uplink and one downlink
 * amplitude-compensation table. The constructor calls InitFields, which creates every
 * SNMPCommandField in a fixed order into _fieldlist, then InitFeat, which builds the option lists
 * that map bits of the FEAT and SDRFEAT words. GetFields, GetSNMPFields, SyncData and
 * GetFieldConfig walk FieldList first and then the two compensation tables. RefreshFEAT and
 * RefreshSDRFEAT turn read values into per-option flags, and SetFeat and SetSDRFeat turn the flags
 * back into command values.
 */
using System;
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using System.Windows;
using CommonHelpers;
using CommonDeviceModules.ParameterDecriptors;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using System.ComponentModel;
using CommonDeviceModules.SDR;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;

namespace DEVICE_BRTM39
{
    /// <summary>
    /// Each SnmpFactoryTable is built on top of one of the voltage fields below, and the two
    /// DKFFreqAmpCompTable instances are handled alongside FieldList in every listing and sync
    /// method.
    /// </summary>
    public class FactoryData : DevParamBlock
    {
        /// <summary>
        /// Option lists whose IsInstalled flags mirror single bits (FEAT) or four-bit groups
        /// (SDRFEAT) of the matching integer fields; they are created in InitFeat, after InitFields
        /// has run.
        /// </summary>
        List<FactoryOptItem> _featoptions;
        List<FactoryOptItem> _sdrfeatoptionsuplink;
        List<FactoryOptItem> _sdrfeatoptionsdownlink;
        /// <summary>
        /// Integer feature word; bit n corresponds to the _featoptions entry whose OptionIndex is
        /// n.
        /// </summary>
        SNMPCommandField _feat;
        /// <summary>
        /// Per-link SDR feature words, built by SetSDRFeat and decoded by RefreshSDRFEAT from
        /// _sdrfeatoptionsuplink and _sdrfeatoptionsdownlink.
        /// </summary>
        SNMPCommandField _sdrfeatuplink;
        SNMPCommandField _sdrfeatdownlink;
        SNMPCommandField _fancurrent;
        SNMPCommandField _fanonoff;
        SNMPCommandField _fanstate;
        SNMPCommandField _factorybandwidth;
        SNMPCommandField _factoryduplexdistance;
        SNMPCommandField _factoryserial;
        SNMPCommandField _factorymandate;
        SNMPCommandField _factoryfreq;
        SNMPCommandField _upfreq1correction;
        SNMPCommandField _upfreq2correction;
        SNMPCommandField _downfreq1correction;
        SNMPCommandField _downfreq2correction;
        SNMPCommandField _upisoloffset;
        SNMPCommandField _downisoloffset;
        SNMPCommandField _upforwardvolt;
        SNMPCommandField _downforwardvolt;
        /// <summary>
        /// Calibration tables tied to the forward voltage fields; each table receives the voltage
        /// field itself, so the field must already exist when the table is created.
        /// </summary>
        SnmpFactoryTable _uplinkforwardtable;
        SnmpFactoryTable _downlinkforwardtable;
        SNMPCommandField _upalcvolt;
        SNMPCommandField _downalcvolt;
        SnmpFactoryTable _uplinkalctable;
        SnmpFactoryTable _downlinkalctable;
        SNMPCommandField _upoverdvolt;
        SNMPCommandField _downoverdvolt;
        SnmpFactoryTable _uplinkoverdtable;
        SnmpFactoryTable _downlinkoverdtable;
        SNMPCommandField _upmutevolt;
        SnmpFactoryTable _uplinkmutetable;
        /// <summary>
        /// Amplitude-compensation tables are not in _fieldlist; every aggregate method appends them
        /// after the plain fields.
        /// </summary>
        DKFFreqAmpCompTable _ampcompup;
        SNMPCommandField _cnvm;
        DKFFreqAmpCompTable _ampcompdown;
        SNMPCommandField _uplinkTurbo;
        SNMPCommandField _downlinkTurbo;
        /// <summary>
        /// Auto-properties assigned directly in InitFields instead of through a backing field; the
        /// protected setters let derived blocks replace them.
        /// </summary>
        public SNMPCommandField UplinkPowerOffset { get; protected set; }
        public SNMPCommandField UplinkInputDKFOffset { get; protected set; }
        public SNMPCommandField DownlinkPowerOffset { get; protected set; }
        public SNMPCommandField DownlinkInputDKFOffset { get; protected set; }
        public SNMPCommandField SDRUpLimitedChannels { get; protected set; }
        public SNMPCommandField SDRUpOriginalChannels { get; protected set; }
        public SNMPCommandField SDRDownLimitedChannels { get; protected set; }
        public SNMPCommandField SDRDownOriginalChannels { get; protected set; }
        public SNMPCommandField SDRUpLimitedBands { get; protected set; }
        public SNMPCommandField SDRUpOriginalBands { get; protected set; }
        public SNMPCommandField SDRDownLimitedBands { get; protected set; }
        public SNMPCommandField SDRDownOriginalBands { get; protected set; }
        public SNMPCommandField DKFULSerialNumber { get; protected set; }
        public SNMPCommandField DKFULManDate { get; protected set; }
        public SNMPCommandField DKFULCrossPath { get; protected set; }
        /// <summary>
        /// Private setters: only this class assigns these three ALC settings.
        /// </summary>
        public SNMPCommandField DKFULFactorySettingsAlcModeSet { get; private set; }
        public SNMPCommandField DKFULFactorySettingsAlcAveragingFactorSet { get; private set; }
        public SNMPCommandField DKFULFactorySettingsAlcUpdateRateSet { get; private set; }
        /// <summary>
        /// The getters return the live lists, so a UI that toggles IsInstalled on these items
        /// changes what SetFeat and SetSDRFeat will send.
        /// </summary>
        public List<FactoryOptItem> FeatOptions { get { return _featoptions; } }
        public List<FactoryOptItem> SDRFeatOptionsUplink { get { return _sdrfeatoptionsuplink; } }
        public List<FactoryOptItem> SDRFeatOptionsDownlink { get { return _sdrfeatoptionsdownlink; } }
        public SNMPCommandField FEAT { get { return _feat; } }
        public SNMPCommandField SDRFEATUplink { get { return _sdrfeatuplink; } }
        public SNMPCommandField SDRFEATDownlink { get { return _sdrfeatdownlink; } }
        public SNMPCommandField FanCurrent { get { return _fancurrent; } }
        public SNMPCommandField FanOnOff { get { return _fanonoff; } }
        public SNMPCommandField FanState { get { return _fanstate; } }
        public SNMPCommandField FactoryBandwidth { get { return _factorybandwidth; } }
        public SNMPCommandField FactoryDuplexDistance { get { return _factoryduplexdistance; } }
        public SNMPCommandField FactorySerial { get { return _factoryserial; } }
        public SNMPCommandField FactoryManDate { get { return _factorymandate; } }
        public SNMPCommandField FactoryFreq { get { return _factoryfreq; } }
        public SNMPCommandField UpFreq1Correction { get { return _upfreq1correction; } }
        public SNMPCommandField UpFreq2Correction { get { return _upfreq2correction; } }
        public SNMPCommandField DownFreq1Correction { get { return _downfreq1correction; } }
        public SNMPCommandField DownFreq2Correction { get { return _downfreq2correction; } }
        public SNMPCommandField UpISOLOffset { get { return _upisoloffset; } }
        public SNMPCommandField DownISOLOffset { get { return _downisoloffset; } }
        public SNMPCommandField UpForwardVolt { get { return _upforwardvolt; } }
        public SNMPCommandField DownForwardVolt { get { return _downforwardvolt; } }
        public SnmpFactoryTable UplinkForwardTable { get { return _uplinkforwardtable; } }
        public SnmpFactoryTable DownlinkForwardTable { get { return _downlinkforwardtable; } }
        public SNMPCommandField UpALCVolt { get { return _upalcvolt; } }
        public SNMPCommandField DownALCVolt { get { return _downalcvolt; } }
        public SnmpFactoryTable UplinkALCTable { get { return _uplinkalctable; } }
        public SnmpFactoryTable DownlinkALCTable { get { return _downlinkalctable; } }
        public SNMPCommandField UpOverdVolt { get { return _upoverdvolt; } }
        public SNMPCommandField DownOverdVolt { get { return _downoverdvolt; } }
        public SnmpFactoryTable UplinkOverdTable { get { return _uplinkoverdtable; } }
        public SnmpFactoryTable DownlinkOverdTable { get { return _downlinkoverdtable; } }
        public SNMPCommandField UpMuteVolt { get { return _upmutevolt; } }
        public SnmpFactoryTable UplinkMuteTable { get { return _uplinkmutetable; } }
        public DKFFreqAmpCompTable AmpCompUp { get { return _ampcompup; } }
        public SNMPCommandField CNVM { get { return _cnvm; } }
        public DKFFreqAmpCompTable AmpCompDown { get { return _ampcompdown; } }
        public SNMPCommandField UplinkTurbo { get { return _uplinkTurbo; } }
        public SNMPCommandField DownlinkTurbo { get { return _downlinkTurbo; } }

        /// <summary>
        /// The base constructor runs first, so _deviceparameters is available when InitFields hands
        /// it to every CommandField; InitFeat comes after and does not depend on any field.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
            InitFeat();
        }

        /// <summary>
        /// Rebuilds the three option lists from scratch; an earlier list instance held by a caller
        /// is no longer updated once this runs.
        /// </summary>
        void InitFeat()
        {
            // BEGIN  FEATLIST
            _featoptions = new List<FactoryOptItem>();
            // OptionIndex is the bit position in the FEAT word; the 32 entries cover bits 0
            // through 31 once each, e.g. "Fan" is bit 2 and so adds 4 when SetFeat sums the
            // installed options.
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
            // Bits 29 to 31 have only placeholder labels but still take part in SetFeat and
            // RefreshFEAT like every other entry.
            _featoptions.Add(new FactoryOptItem("Bit29", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));
            // END FEATLIST

            // SDRFEATLIST UPLINK
            _sdrfeatoptionsuplink = new List<FactoryOptItem>();
            // Uplink SDR options sit at every fourth bit (0, 4, ..., 28), giving eight groups of
            // four bits across a 32-bit word; SetSDRFeat sets all four bits of a group.
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Uniband", 0));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("ICE", 4));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("ISOL", 8));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Reserved", 12));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Spectrum Analizer", 16));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("7MHz BandWidth", 20));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Delayed Mute", 24));
            _sdrfeatoptionsuplink.Add(new FactoryOptItem("Reserved", 28));

            // SDRFEATLIST DOWNLINK
            _sdrfeatoptionsdownlink = new List<FactoryOptItem>();
            // The downlink list has the same labels and indices as the uplink list but is a
            // separate set of objects, so each link keeps its own IsInstalled flags.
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
        /// Creates every field in display order and appends the plain ones to a fresh _fieldlist,
        /// which discards any list the base class held before; the calibration tables are created
        /// right after the voltage field they depend on.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The compensation tables are built from the same parameters and device parameters as
            // the fields but manage their own field lists.
            _ampcompup = new DKFFreqAmpCompTable(LinkID.UPLINK, actparameters, _deviceparameters);
            _ampcompdown = new DKFFreqAmpCompTable(LinkID.DOWNLINK, actparameters, _deviceparameters);

            _fieldlist = new List<SNMPCommandField>();
            // _cfield and _sfield are scratch variables reused for each field; each
            // SNMPCommandField keeps the objects passed in, so reassigning the locals afterwards
            // does not affect fields already built.
            SNMPConfig _config = null;
            CommandField _cfield = null;
            SNMPField _sfield = null;

            // this should be always in !!!!
            _config = SNMPConfig.GetConfig(actparameters);

            // BEGIN READONLY SNMP

            // Fan State
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("Fan State"), _deviceparameters);
            // Fan state is read as an octet string rather than an integer, which is why it needs
            // the converter in the next call.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.6.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            // This is the only field here built with a value converter; it is also the only field
            // that RefreshAlarms drives.
            _fanstate = new SNMPCommandField(_cfield, _sfield, null, null, TetraDigitOffAirParameterBase.InOnOffErrorConverter, null, null);
            _fieldlist.Add(this.FanState);

            // Fan on/off
            _cfield = new CommandField("Man. Fan", "", "", "", _deviceparameters, "---", Visibility.Visible);
            // This overload fills its CommandField from positional strings (display name, unit,
            // ID, and so on), while the Fan State field above uses the fluent CommandFieldConfig
            // instead.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.5.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _fanonoff = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(this.FanOnOff);

            // Fan Current
            _cfield = new CommandField("Fan Current", "A", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.5.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _fancurrent = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(this.FanCurrent);

            /* THIS COMMAND IS GENERATED INTERNALLY*/
            // BEGIN FEAT
            _cfield = new CommandField("FEAT", "", "FEAT", "", _deviceparameters, "---", Visibility.Visible);
            // FEAT is read and written as a plain integer; SetFeat writes its decimal text and
            // RefreshFEAT parses it back.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.1.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _feat = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(this.FEAT);

            // BEGIN SDRFEAT UPLINK
            _cfield = new CommandField("SDRFEAT UPLINK", "", "SDRFEAT UPLINK", "", _deviceparameters, "---", Visibility.Visible);
            // The uplink and downlink SDRFEAT fields differ only in the ".15.1." and ".15.5."
            // branch of their OIDs, the same split used by the SDR parameters further down.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.15.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _sdrfeatuplink = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(this.SDRFEATUplink);

            // BEGIN SDRFEAT DOWNLINK
            _cfield = new CommandField("SDRFEAT DOWNLINK", "", "SDRFEAT DOWNLINK", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.15.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _sdrfeatdownlink = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(this.SDRFEATDownlink);

            // Bandwidth
            _cfield = new CommandField("Bandwidth", "", "SETBANDWIDTH", "", _deviceparameters, "---", Visibility.Visible);
            // Bandwidth is an octet string, so its value is handled as text and not parsed as a
            // number here.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _factorybandwidth = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(FactoryBandwidth);

            // Serial
            _cfield = new CommandField("Serial Number", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _factoryserial = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(FactorySerial);

            // ManDate
            _cfield = new CommandField("Man. Date", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _factorymandate = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(FactoryManDate);

            // FreqCodes
            _cfield = new CommandField("Freq. Code", "", "", "", _deviceparameters, "---", Visibility.Visible);
            // FillAndSaveFreq parses this field's current text to derive the start frequencies of
            // both compensation tables.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _factoryfreq = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(FactoryFreq);

            // Duplex Distance
            _cfield = new CommandField("Duplex Dist.", "kHz", "DUPLEXDIST", "", _deviceparameters, "---", Visibility.Visible);
            // Duplex distance is the only field in this block that carries a "kHz" unit.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _factoryduplexdistance = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(FactoryDuplexDistance);

            // Up Freq 1 Correction
            _cfield = new CommandField("Up Freq1 Corr.", "", "FREQC1UP", "", _deviceparameters, "---", Visibility.Visible);
            // The four frequency-correction fields are independent integers, two per link, each
            // with its own command ID.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.10.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _upfreq1correction = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UpFreq1Correction);

            // Up Freq 2 Correction
            _cfield = new CommandField("Up Freq2 Corr.", "", "FREQC2UP", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.11.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _upfreq2correction = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UpFreq2Correction);

            // Down Freq 1 Correction
            _cfield = new CommandField("Down Freq1 Corr.", "", "FREQC1DOWN", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.30.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _downfreq1correction = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownFreq1Correction);

            // Down Freq 2 Correction
            _cfield = new CommandField("Down Freq2 Corr.", "", "FREQC2DOWN", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.31.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _downfreq2correction = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownFreq2Correction);

            // Up ISOL Offset
            _cfield = new CommandField("Up ISOL Corr.", "", "ISOLCUP", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.100.85.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _upisoloffset = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UpISOLOffset);

            // Down ISOL Offset
            _cfield = new CommandField("Down ISOL Corr.", "", "ISOLCDOWN", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.100.90.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _downisoloffset = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownISOLOffset);

            // Up Forward Volt
            _cfield = new CommandField("Up FWPM Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            // Forward voltages are octet strings with unit "V"; each is passed as the source field
            // to the forward table created below.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.20.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _upforwardvolt = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UpForwardVolt);

            // Down Forward Volt
            _cfield = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.40.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _downforwardvolt = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownForwardVolt);

            // Forward tables for both links; the voltage field is given by reference, which is why
            // this call comes after UpForwardVolt and DownForwardVolt are assigned, since
            // otherwise null would be passed.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.50", UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.55", DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);


            // Up ALC Volt
            _cfield = new CommandField("Up ALC Volt", "V", "FACALC", "", _deviceparameters, "---", Visibility.Visible);
            // The uplink and downlink ALC voltage fields share the command ID "FACALC" and differ
            // only by OID and display name.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.25.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _upalcvolt = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UpALCVolt);


            // Down ALC Volt
            _cfield = new CommandField("Down ALC Volt", "V", "FACALC", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.45.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _downalcvolt = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownALCVolt);

            // The ALC tables are built with the last argument true, like the mute table, while the
            // forward and overdrive tables use false.
            _uplinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.60", UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _downlinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.65", DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);

            // Up Overd Volt
            _cfield = new CommandField("Up Overd Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.15.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _upoverdvolt = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UpOverdVolt);

            // Down Overd Volt
            _cfield = new CommandField("Down Overd Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.35.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _downoverdvolt = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownOverdVolt);

            // Overdrive tables follow the same pattern: each is created right after its voltage
            // field and uses its own OID base.
            _uplinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.70", UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.75", DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);


            // Up Mute Volt
            _cfield = new CommandField("Up Mute Volt", "V", "FACMUTE", "", _deviceparameters, "---", Visibility.Visible);
            // Only the uplink has a mute voltage and mute table; there is no downlink counterpart
            // in this block.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.27.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            _upmutevolt = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UpMuteVolt);

            _uplinkmutetable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.80", UpMuteVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);

            // Uplink Turbo
            _cfield = new CommandField("Uplink Turbo(dB)", "", "FACTURBO", "", _deviceparameters, "---", Visibility.Visible);
            // The turbo fields for both links use the command ID "FACTURBO" and differ in one OID
            // segment (".4.1." versus ".4.2.").
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.5.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _uplinkTurbo = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UplinkTurbo);

            // Downlink Turbo
            _cfield = new CommandField("Downlink Turbo(dB)", "", "FACTURBO", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.5.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _downlinkTurbo = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownlinkTurbo);

            // BEGIN  MISCELLANEOUS LIST
            _cfield = new CommandField("CNVM", "", "", "", _deviceparameters, "---", Visibility.Visible);
            // CNVM is a plain integer field that no method in this block reads or interprets.
            _sfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.40.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            _cnvm = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(CNVM);
            // END MISCELLANEOUS LIST

            string _idprefix = "";

            // DKF PARAMETERS
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Power Offset").SetID("DKFOFFSETPOWER"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.5.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            UplinkPowerOffset = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UplinkPowerOffset);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Input Offset").SetID("DKFOFFSETINPUT"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.10.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            UplinkInputDKFOffset = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(UplinkInputDKFOffset);

            // This field has the same display name and ID as UplinkPowerOffset; only the OID tells
            // them apart.
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Power Offset").SetID("DKFOFFSETPOWER"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.5.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            DownlinkPowerOffset = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownlinkPowerOffset);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Input Offset").SetID("DKFOFFSETINPUT"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.10.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            DownlinkInputDKFOffset = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DownlinkInputDKFOffset);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Limited Channels").SetID("SDRUPLIMITEDCHANNELS"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.20.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            SDRUpLimitedChannels = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(SDRUpLimitedChannels);

            // The "original" channel and band fields get no SetID, unlike their "limited"
            // counterparts, so they carry only a display name.
            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Up Original MAX Channels"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.21.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            SDRUpOriginalChannels = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(SDRUpOriginalChannels);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Down Limited Channels").SetID("SDRDOWNLIMITEDCHANNELS"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.20.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            SDRDownLimitedChannels = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(SDRDownLimitedChannels);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Down Original MAX Channels"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.21.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            SDRDownOriginalChannels = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(SDRDownOriginalChannels);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Limited Bands").SetID("SDRUPLIMITEDBANDS"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.25.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            SDRUpLimitedBands = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(SDRUpLimitedBands);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Up Original MAX Band"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.26.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            SDRUpOriginalBands = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(SDRUpOriginalBands);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Down Limited Bands").SetID("SDRDOWNLIMITEDBANDS"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.25.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            SDRDownLimitedBands = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(SDRDownLimitedBands);

            _cfield = new CommandField(new CommandFieldConfig().SetDisplayName("SDR Down Original MAX Band"), _deviceparameters);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.26.0", SnmpType.Integer32, _config, _idprefix + _cfield.DisplayName);
            SDRDownOriginalBands = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(SDRDownOriginalBands);

            // The SDR serial, date, cross-path and ALC settings below use the positional
            // CommandField overload and OIDs under a different branch from the ".15." SDR
            // parameters.
            _cfield = new CommandField("SDR Serial Number", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.1.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            DKFULSerialNumber = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DKFULSerialNumber);

            _cfield = new CommandField("SDR Man. Date", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.5.0", SnmpType.OctetString, _config, _cfield.DisplayName);
            DKFULManDate = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DKFULManDate);

            _cfield = new CommandField("SDR Cross Path", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.10.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            DKFULCrossPath = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DKFULCrossPath);

            // These three ALC settings are the only fields exposed through properties with private
            // setters.
            _cfield = new CommandField("ALC Mode", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.15.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            DKFULFactorySettingsAlcModeSet = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DKFULFactorySettingsAlcModeSet);

            _cfield = new CommandField("ALC Averaging Factor", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.17.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            DKFULFactorySettingsAlcAveragingFactorSet = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DKFULFactorySettingsAlcAveragingFactorSet);

            _cfield = new CommandField("ALC Update Rate", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _sfield = new SNMPField("1.3.6.1.4.1.38142.2.2.100.19.0", SnmpType.Integer32, _config, _cfield.DisplayName);
            DKFULFactorySettingsAlcUpdateRateSet = new SNMPCommandField(_cfield, _sfield);
            _fieldlist.Add(DKFULFactorySettingsAlcUpdateRateSet);

            // END READOLY SNMP

        }


        /// <summary>
        /// Returns a new list holding FieldList followed by the uplink and then the downlink
        /// compensation fields; copying FieldList first means callers can change the result without
        /// touching the stored list.
        /// </summary>
        public override List<CommonDeviceModules.SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> ret = new List<SNMPCommandField>(FieldList);
            ret.AddRange(AmpCompUp.GetFields());
            ret.AddRange(AmpCompDown.GetFields());
            return ret;
        }
        /// <summary>
        /// Gathers the raw SNMP objects in order: for each field, its main object, then its Ini and
        /// Fac objects when present, and after all plain fields, those of the two compensation
        /// tables.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                ret.Add(field.SNMPObject);
                // Ini and Fac objects are optional per field; a null one is skipped, so the result
                // holds only non-null entries from these two slots.
                if (field.SNMPObjectIni != null)
                    ret.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    ret.Add(field.SNMPObjectFac);
            }
            ret.AddRange(AmpCompUp.GetSNMPFields());
            ret.AddRange(AmpCompDown.GetSNMPFields());
            return ret;
        }
        /// <summary>
        /// Syncs every plain field in list order, then the uplink and downlink tables, passing both
        /// flags through unchanged.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);

            }
            AmpCompUp.SyncData(autorefresh, forcerefresh);
            AmpCompDown.SyncData(autorefresh, forcerefresh);
            // The result is always true; neither the fields' SyncValues nor the tables' SyncData
            // results are looked at here.
            return true;
        }


        /// <summary>
        /// Decodes the current FEAT text into the IsInstalled flags of _featoptions, one bit per
        /// option.
        /// </summary>
        public void RefreshFEAT()
        {
            int _feattemp = 0;
            // A text that does not parse leaves _feattemp at 0, so every option then shows as not
            // installed; a negative value, as written when bit 31 is set, parses normally.
            int.TryParse(_feat.FieldObject.MomText, out _feattemp);
            if (_featoptions != null)
                foreach (FactoryOptItem featopt in _featoptions)
                    if (featopt != null)
                    {
                        // Each option's flag is set from HelperClass.BitFromInt32 for the parsed
                        // word and the option's own index, e.g. a word of 1028 with the bit test
                        // on indices 2 and 10 marks "Fan" and "Mute".
                        featopt.IsInstalled = HelperClass.BitFromInt32(_feattemp, featopt.OptionIndex);
                    }


        }
        /// <summary>
        /// Encodes the IsInstalled flags into the FEAT word and queues it as the field's command
        /// value; _featoptions is not null-checked, so this relies on the constructor having run
        /// InitFeat.
        /// </summary>
        public void SetFeat()
        {
            int val = 0;
            foreach (FactoryOptItem featopt in _featoptions)
            {
                if (featopt.IsInstalled)
                    val += 1 << featopt.OptionIndex;
            }

            // The value is sent as its decimal string, which is the form RefreshFEAT parses back.
            FEAT.FieldObject.SetCommandValue(val.ToString());
        }

        /// <summary>
        /// Builds each link's SDRFEAT word by setting all four bits of each installed option's
        /// group, then queues the two words as command values, uplink first.
        /// </summary>
        public void SetSDRFeat()
        {
            int val = 0;
            foreach (FactoryOptItem featopt in _sdrfeatoptionsuplink)
            {
                if (featopt.IsInstalled)
                {
                    // The four additions set bits OptionIndex through OptionIndex + 3; for "ICE"
                    // at index 4 that is 16 + 32 + 64 + 128 = 240, and "Uniband" plus "ICE" gives
                    // 15 + 240 = 255.
                    val += (int)Math.Pow(2, featopt.OptionIndex);
                    val += (int)Math.Pow(2, featopt.OptionIndex + 1);
                    val += (int)Math.Pow(2, featopt.OptionIndex + 2);
                    // The top bit uses a shift, so for the last group at index 28 the bit at 31
                    // adds int.MinValue and the word's text becomes negative.
                    val += 1 << (featopt.OptionIndex + 3);
                }
            }
            SDRFEATUplink.FieldObject.SetCommandValue(val.ToString());

            // The accumulator is reset so the downlink word contains only downlink options.
            val = 0;
            foreach (FactoryOptItem featopt in _sdrfeatoptionsdownlink)
            {
                if (featopt.IsInstalled)
                {
                    val += (int)Math.Pow(2, featopt.OptionIndex);
                    val += (int)Math.Pow(2, featopt.OptionIndex + 1);
                    val += (int)Math.Pow(2, featopt.OptionIndex + 2);
                    val += 1 << (featopt.OptionIndex + 3);
                }
            }
            SDRFEATDownlink.FieldObject.SetCommandValue(val.ToString());

        }

        /// <summary>
        /// Decodes both SDRFEAT words into the per-link IsInstalled flags; for each option only the
        /// lowest bit of its four-bit group is tested, so a read value of 16 and one of 240 both
        /// mark "ICE" as installed.
        /// </summary>
        public void RefreshSDRFEAT()
        {
            int _sdrfeattemp = 0;
            // An unparsable uplink text leaves 0 and clears every uplink flag.
            int.TryParse(_sdrfeatuplink.FieldObject.MomText, out _sdrfeattemp);
            if (_sdrfeatoptionsuplink != null)
            {
                foreach (FactoryOptItem featopt in _sdrfeatoptionsuplink)
                    if (featopt != null)
                    {
                        featopt.IsInstalled = HelperClass.BitFromInt32(_sdrfeattemp, featopt.OptionIndex);
                    }

                // The downlink word is parsed into the same variable, and this whole block runs
                // only when the uplink list exists, so a null uplink list also skips the downlink
                // refresh.
                int.TryParse(_sdrfeatdownlink.FieldObject.MomText, out _sdrfeattemp);
                if (_sdrfeatoptionsdownlink != null)
                    foreach (FactoryOptItem featopt in _sdrfeatoptionsdownlink)
                        if (featopt != null)
                        {
                            featopt.IsInstalled = HelperClass.BitFromInt32(_sdrfeattemp, featopt.OptionIndex);
                        }
            }

        }

        /// <summary>
        /// Only a superuser gets anything: the main SNMP object of each plain field, without Ini or
        /// Fac, followed by the tables' configuration; onlyconfig is just passed on to the tables.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();
            // For non-superusers the method returns an empty list, not null.
            if (superuser)
            {
                foreach (SNMPCommandField field in FieldList)
                {
                    ret.Add(field.SNMPObject);
                }
                ret.AddRange(AmpCompUp.GetFieldConfig(superuser, onlyconfig));
                ret.AddRange(AmpCompDown.GetFieldConfig(superuser, onlyconfig));
            }
            return ret;
        }

        /// <summary>
        /// Maps one entry of the alarm list onto the fan state's alarm level; a null list leaves
        /// the level unchanged.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            try
            {
                if (alarmlist != null)
                {
                    // Entry 7 selects level 2 when true and 0 when false; a list with fewer than
                    // eight entries throws, and the empty catch swallows it, so the level stays as
                    // it was.
                    this.FanState.FieldObject.SetAlarmLevel(alarmlist[7] ? 2 : 0);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Fills both compensation tables with evenly spaced frequencies starting at the link's
        /// minimum taken from the frequency code, and resets each amplitude to "0"; it only sets
        /// command values and does not sync them.
        /// </summary>
        public void FillAndSaveFreq()
        {
            // The frequency code's current text is parsed by HelperClass.ProcessCountryCode, and
            // the "FREQUP1MIN" and "FREQDOWN1MIN" entries of its result are used below.
            var tmp = HelperClass.ProcessCountryCode(FactoryFreq.FieldObject.MomText);
            // Each minimum is scaled by 1,000,000 before the step is added, e.g. a "FREQUP1MIN" of
            // 380 becomes 380000000.
            double _freqUplinkMin = tmp["FREQUP1MIN"] * 1000000, _freqDownlinkMin = tmp["FREQDOWN1MIN"] * 1000000;
            int _step = 200000;
            int i = 0;
            foreach (DKFFreqAmpItem amp in this.AmpCompUp.Comptable)
            {
                // Entry i gets minimum + 200000 * i, so with that example the entries read
                // 380000000, 380200000, 380400000 and so on, formatted by double.ToString.
                amp.FreqValue.FieldObject.SetCommandValue((_freqUplinkMin + _step * i).ToString());
                amp.AmpValue.FieldObject.SetCommandValue("0");
                i++;
            }
            // The counter is reset so the downlink table also starts at its own minimum,
            // independent of how many uplink entries there were.
            i = 0;
            foreach (DKFFreqAmpItem amp in this.AmpCompDown.Comptable)
            {
                amp.FreqValue.FieldObject.SetCommandValue((_freqDownlinkMin + _step * i).ToString());
                amp.AmpValue.FieldObject.SetCommandValue("0");
                i++;
            }
        }
    }
}
