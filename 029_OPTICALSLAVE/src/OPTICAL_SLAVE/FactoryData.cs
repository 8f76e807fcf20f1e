/*
 * Builds the factory-settings parameter block of one optical slave as a set of SNMP command fields
 * and calibration tables. The constructor stores the RF and slave indexes. InitFields then turns
 * OID templates into concrete OIDs with those indexes, wraps each one in an SNMPCommandField
 * collected in _fieldlist, and attaches each calibration table to the voltage field it belongs to.
 * InitFeat fills a 32-entry option list that mirrors the bits of the FEAT value: RefreshFEAT
 * copies the device value into the list, EnableFeatFields or a caller edits it, and SetFeat writes
 * it back. GetFields, GetSNMPFields, SyncData and GetFieldConfig all walk the same field list, so
 * anything left out of it is neither synced nor listed.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using OPTICAL_SLAVE.BRTS28.ParameterBlocks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace OPTICAL_SLAVE
{
    /// <summary>
    /// The properties have only getters, so outside code reaches the objects that InitFields
    /// created but cannot swap them for others.
    /// </summary>
    public class FactoryData : DevParamBlock
    {
        /// <summary>
        /// Index of the RF path, passed to every GenerateOid call; the constructor defaults it to
        /// 1.
        /// </summary>
        private int _rfIndex;
        /// <summary>
        /// Index of the slave, used the same way as _rfIndex; both are assigned before InitFields
        /// runs, because every indexed OID is built from them.
        /// </summary>
        private int _slaveIndex;
        /// <summary>
        /// One entry per FEAT bit, with OptionIndex 0 through 31 each appearing exactly once,
        /// filled by InitFeat. Each item carries an IsInstalled flag that RefreshFEAT writes,
        /// EnableFeatFields writes and SetFeat reads.
        /// </summary>
        private List<BRTS28.ParameterBlocks.FactoryOptItem> _featoptions;

        /// <summary>
        /// Scalar fields, 26 in all; each is created once in InitFields and every one is added to
        /// _fieldlist, so each takes part in syncing and listing.
        /// </summary>
        private SNMPCommandField _feat, _slaveAddress, _slaveAddressB, _manualFan, _fanCurrent, _factoryserial, _factorymandate;
        private SNMPCommandField _factoryfreq, _upServiceAtten, _downServiceAtten, _rfSHDNMode, _sensorZeroCurrentOffset, _sensorSensitivity;
        private SNMPCommandField _nominalSupplyVoltage, _upforwardvolt, _downforwardvolt;
        private SNMPCommandField _saveFactory, _cnvm;
        /// <summary>
        /// Calibration tables, each built from actparameters and from the voltage field of the same
        /// path. They are never added to _fieldlist, so GetFields, SyncData and GetSNMPFields do
        /// not reach them.
        /// </summary>
        private SnmpFactoryTable _uplinkforwardtable, _downlinkforwardtable;
        private SNMPCommandField _upalcvolt, _downalcvolt;
        private SnmpFactoryTable _uplinkalctable, _downlinkalctable;
        private SNMPCommandField _upoverdvolt, _downoverdvolt;
        private SnmpFactoryTable _uplinkoverdtable, _downlinkoverdtable;
        private SNMPCommandField _upmutevolt;
        private SnmpFactoryTable _uplinkmutetable;
        private SNMPCommandField _downReflectedVolt;
        private SnmpFactoryTable _downlinkReflectedTable;
        private SNMPCommandField _rssiavolt;
        private SnmpFactoryTable _rssiatable;
        private SNMPCommandField _rssibvolt;
        private SnmpFactoryTable _rssibtable;

        /// <summary>
        /// Prefix handed to GenerateOid together with every indexed template; each such template
        /// starts with this same digit sequence.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        /// <summary>
        /// The indexes are stored first because InitFields builds every indexed OID from them.
        /// InitFeat runs last and does not read any field.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters, null)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
            InitFeat();
        }

        /// <summary>
        /// Returns the live list, so toggling IsInstalled on an item changes what the next SetFeat
        /// sends.
        /// </summary>
        public List<BRTS28.ParameterBlocks.FactoryOptItem> FeatOptions { get { return _featoptions; } }

        /// <summary>
        /// Each getter returns the object made in InitFields. InitFields itself reads these getters
        /// when it adds a field to _fieldlist and when it hands a voltage field to its table.
        /// </summary>
        public SNMPCommandField FEAT { get { return _feat; } }
        public SNMPCommandField SlaveAddress { get { return _slaveAddress; } }
        public SNMPCommandField SlaveAddressB { get { return _slaveAddressB; } }
        public SNMPCommandField ManualFan { get { return _manualFan; } }
        public SNMPCommandField FanCurrent { get { return _fanCurrent; } }
        public SNMPCommandField FactorySerial { get { return _factoryserial; } }
        public SNMPCommandField FactoryManDate { get { return _factorymandate; } }
        public SNMPCommandField FactoryFreq { get { return _factoryfreq; } }
        public SNMPCommandField SaveFactory { get { return _saveFactory; } }
        public SNMPCommandField CNVM { get { return _cnvm; } }
        public SNMPCommandField UpServiceAtten { get { return _upServiceAtten; } }
        public SNMPCommandField DownServiceAtten { get { return _downServiceAtten; } }
        public SNMPCommandField RfSHDNMode { get { return _rfSHDNMode; } }
        public SNMPCommandField SensorZeroCurrentOffset { get { return _sensorZeroCurrentOffset; } }
        public SNMPCommandField SensorSensitivity { get { return _sensorSensitivity; } }
        public SNMPCommandField NominalSupplyVoltage { get { return _nominalSupplyVoltage; } }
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
        public SNMPCommandField DownReflectedVolt { get { return _downReflectedVolt; } }
        public SnmpFactoryTable DownlinkReflectedTable { get { return _downlinkReflectedTable; } }
        public SNMPCommandField RSSIAVolt { get { return _rssiavolt; } }
        public SnmpFactoryTable RSSIATable { get { return _rssiatable; } }
        public SNMPCommandField RSSIBVolt { get { return _rssibvolt; } }
        public SnmpFactoryTable RSSIBTable { get { return _rssibtable; } }

        /// <summary>
        /// The display names are only labels; what matters is OptionIndex, the bit number that
        /// RefreshFEAT reads and SetFeat turns into 1 &lt;&lt; OptionIndex. Calling this again
        /// replaces the list with new items and loses any flags set on the old ones.
        /// </summary>
        private void InitFeat() {
            _featoptions = new List<BRTS28.ParameterBlocks.FactoryOptItem>();
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Dry Contact", 0));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Reserved(always 0)", 1));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Fan", 2));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Ext. Alarm", 3));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("GSM modem", 4));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Digit KF", 5));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Tamper", 6));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Dry contact(extended)", 7));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Turbo attenuator", 8));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Adaptive gain", 9));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Mute", 10));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Ethernet interface", 11));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Serial interface", 12));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Factory mode (obsolote)", 13));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Error log", 14));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Real-time clock", 15));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("ALC in dBm", 16));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Optical multi-gain", 17));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("off-air auto turbo", 18));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Adaptive gain speed", 19));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Power Manager", 20));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Noise Attenuator", 21));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Redundant Power Supply", 22));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Delayed Mute", 23));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Test Synthesizer", 24));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Auto Shutdown", 25));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Independent channel gain", 26));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Adaptive gain maximum gain", 27));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Trap synchronization", 28));
            // Bits 29 to 31 carry placeholder names but still take part in RefreshFEAT, SetFeat
            // and EnableFeatFields like every other item.
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Bit29", 29));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Bit30", 30));
            _featoptions.Add(new BRTS28.ParameterBlocks.FactoryOptItem("Bit31", 31));
        }


        /// <summary>
        /// Builds every field in the same steps. A CommandField holds the name and display data. An
        /// OID comes from GenerateOid for per-slave values, or is a fixed literal for device-wide
        /// ones. An SNMPChannel.SNMPField wraps that OID with the shared config, and an
        /// SNMPCommandField pairs the two. _fieldlist is replaced first, so a second call starts
        /// from an empty list.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            // Locals reused for every field; each block overwrites cfield and snmpfield before
            // use, so nothing carries over from one field to the next.
            SNMPConfig config = null;
            CommandField cfield = null;
            SNMPChannel.SNMPField snmpfield = null;
            string oidstr = string.Empty;


            // The single config read from actparameters is shared by every SNMPField and table
            // created below.
            config = SNMPConfig.GetConfig(actparameters);

            // FEAT is the bit word behind _featoptions; RefreshFEAT parses its MomText and SetFeat
            // writes a new command value to it.
            cfield = new CommandField("FEAT", "", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.2.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 2, config, cfield.DisplayName, -1, 2, 1500);
            _feat = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(FEAT);

            // The link A and link B slave addresses sit at neighbouring leaves, 95 and 96, of the
            // same indexed branch.
            cfield = new CommandField("Slave Address", "SAVE", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.95.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 2, config, cfield.DisplayName, -1, 2, 1500);
            _slaveAddress = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(SlaveAddress);

            cfield = new CommandField("Slave Address Link B", "SAVE", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.96.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 2, config, cfield.DisplayName, -1, 2, 1500);
            _slaveAddressB = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(SlaveAddressB);

            cfield = new CommandField("Shutdown ONLY PAM", "", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.100.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 2, config, cfield.DisplayName, -1, 2, 1500);
            _rfSHDNMode = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(RfSHDNMode);

            cfield = new CommandField("Manual FAN", "", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.3.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 2, config, cfield.DisplayName, -1, 2, 1500);
            _manualFan = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(ManualFan);

            cfield = new CommandField("FAN Current", "A", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.7.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 2, config, cfield.DisplayName, -1, 2, 1500);
            _fanCurrent = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(FanCurrent);

            // Serial number, manufacture date and frequency code use fixed OIDs that never go
            // through GenerateOid, so they stay the same for every _rfIndex and _slaveIndex.
            cfield = new CommandField("Serial Number", "SAVE", "", "", _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", 2, config, cfield.DisplayName, -1, 2, 1500);
            _factoryserial = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(FactorySerial);

            cfield = new CommandField("Man. Date", "SAVE", "", "", _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", 4, config, cfield.DisplayName, -1, 2, 1500);
            _factorymandate = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(FactoryManDate);

            cfield = new CommandField("Freq. Code", "SAVE", "", "", _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", 4, config, cfield.DisplayName, -1, 2, 1500);
            _factoryfreq = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(FactoryFreq);

            // The commands of the factory screen's Save Factory and CNVM buttons: save factory on
            // the slave's command branch (.1.5 below the indexes, as 006's SAVEFACTORY), CNVM at
            // the fixed OID that 006, 019 and 030 use.
            cfield = new CommandField("Save Factory", "", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.1.5.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 2, config, cfield.DisplayName, -1, 2, 1500);
            _saveFactory = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(SaveFactory);

            cfield = new CommandField("CNVM", "", "", "", _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.40.0", 2, config, cfield.DisplayName, -1, 2, 1500);
            _cnvm = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(CNVM);

            cfield = new CommandField("Up Service Att", "", "SERATT", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.7.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _upServiceAtten = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(UpServiceAtten);

            cfield = new CommandField("Down Service Att", "", "SERATT", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.8.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _downServiceAtten = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(DownServiceAtten);

            // The forward voltages are read from the .4.4 (uplink) and .4.5 (downlink)
            // sub-branches rather than the .4.3.100 branch used by most factory settings, and each
            // one is later handed to its forward table.
            cfield = new CommandField("Up FWPM Volt", "V", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.11.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _upforwardvolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(UpForwardVolt);

            cfield = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.15.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _downforwardvolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(DownForwardVolt);

            // A table gets a branch OID without the trailing .0 that scalar fields carry. It must
            // be built after its voltage field, because UpForwardVolt returns null until
            // _upforwardvolt is assigned above.
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.10", _oidPreTag, _rfIndex, _slaveIndex);
            // The last argument is false for the forward, overdrive and reflected tables and true
            // for the ALC, mute and RSSI tables; it is passed through unchanged.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, oidstr, UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _uplinkforwardtable.ChangeTableName("Uplink FWPM Table");
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.20", _oidPreTag, _rfIndex, _slaveIndex);
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, oidstr, DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkforwardtable.ChangeTableName("Downlink FWPM Table");


            // The ALC voltages follow the same order as the forward voltages: the field comes
            // first, then the two tables that take it.
            cfield = new CommandField("Up ALC Volt", "V", "FACALC", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.5.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _upalcvolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(UpALCVolt);

            cfield = new CommandField("Down ALC Volt", "V", "FACALC", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.6.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _downalcvolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(DownALCVolt);

            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.60", _oidPreTag, _rfIndex, _slaveIndex);
            _uplinkalctable = new SnmpFactoryTable(actparameters, oidstr, UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _uplinkalctable.ChangeTableName("Uplink ALC Table");
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.70", _oidPreTag, _rfIndex, _slaveIndex);
            _downlinkalctable = new SnmpFactoryTable(actparameters, oidstr, DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _downlinkalctable.ChangeTableName("Downlink ALC Table");

            // The overdrive voltages are also read from the .4.4 and .4.5 sub-branches, while
            // their tables sit under .4.3.100 at 85 and 90.
            cfield = new CommandField("Up Overd Volt", "V", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.5.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _upoverdvolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(UpOverdVolt);

            cfield = new CommandField("Down Overd Volt", "V", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.8.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _downoverdvolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(DownOverdVolt);

            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.85", _oidPreTag, _rfIndex, _slaveIndex);
            _uplinkoverdtable = new SnmpFactoryTable(actparameters, oidstr, UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _uplinkoverdtable.ChangeTableName("Uplink Overdrive Table");
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.90", _oidPreTag, _rfIndex, _slaveIndex);
            _downlinkoverdtable = new SnmpFactoryTable(actparameters, oidstr, DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkoverdtable.ChangeTableName("Downlink Overdrive Table");


            // Mute has only an uplink field and table; no downlink counterpart is created.
            cfield = new CommandField("Up Mute Volt", "V", "FACMUTE", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.9.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _upmutevolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(UpMuteVolt);

            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.80", _oidPreTag, _rfIndex, _slaveIndex);
            _uplinkmutetable = new SnmpFactoryTable(actparameters, oidstr, UpMuteVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _uplinkmutetable.ChangeTableName("Uplink Mute Table");


            // Reflected power has only a downlink field and table.
            cfield = new CommandField("Down Reflected Volt", "V", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.21.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _downReflectedVolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(DownReflectedVolt);

            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.30", _oidPreTag, _rfIndex, _slaveIndex);
            _downlinkReflectedTable = new SnmpFactoryTable(actparameters, oidstr, DownReflectedVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkReflectedTable.ChangeTableName("Downlink Reflected Power Table");


            // The RSSI voltages are read under .4.3.13, with .8 for link A and .9 for link B, yet
            // their tables sit under .4.3.100 at 40 and 50.
            cfield = new CommandField("RSSI A Volt", "V", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.9.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _rssiavolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(RSSIAVolt);

            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.40", _oidPreTag, _rfIndex, _slaveIndex);
            _rssiatable = new SnmpFactoryTable(actparameters, oidstr, RSSIAVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _rssiatable.ChangeTableName("RSSI Table Link A");


            cfield = new CommandField("RSSI B Volt", "V", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.9.9.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _rssibvolt = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(RSSIBVolt);

            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.50", _oidPreTag, _rfIndex, _slaveIndex);
            _rssibtable = new SnmpFactoryTable(actparameters, oidstr, RSSIBVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _rssibtable.ChangeTableName("RSSI Table Link B");

            // The sensor offset and sensitivity are scalar fields with no table attached.
            cfield = new CommandField("Sensor Zero Current Offset", "V", "SENSOROFFSET", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.125.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _sensorZeroCurrentOffset = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(SensorZeroCurrentOffset);

            cfield = new CommandField("Sensor Sensitivity", "V/A", "SENSORSENS", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.126.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 4, config, cfield.DisplayName, -1, 2, 1500);
            _sensorSensitivity = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(SensorSensitivity);

            // This is the last field added, so it comes last in _fieldlist, in GetSNMPFields and
            // in GetFieldConfig.
            cfield = new CommandField("Nominal Supply Voltage", "", "", "", _deviceparameters);
            oidstr = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.100.109.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfield = new SNMPChannel.SNMPField(oidstr, 2, config, cfield.DisplayName, -1, 2, 1500);
            _nominalSupplyVoltage = new SNMPCommandField(cfield, snmpfield);
            _fieldlist.Add(NominalSupplyVoltage);

        }

        /// <summary>
        /// Returns FieldList directly, without building a new list here; the list holds the scalar
        /// fields only, not the tables.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into one to three SNMP objects, in field order. The main object is
        /// always added; the Ini and Fac objects are added only when they are not null. Example: a
        /// field with a Fac object but no Ini object adds two entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    result.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    result.Add(field.SNMPObjectFac);
                }
            }
            return result;
        }

        /// <summary>
        /// Passes both flags to every field's SyncValues in list order and returns true whatever
        /// the fields did. A field that throws stops the loop, and the exception leaves this
        /// method.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }


        /// <summary>
        /// If MomText is not a number, TryParse leaves intfeat at 0 and every flag is computed from
        /// 0. For comparison, a value of 5 is what SetFeat sends when only Dry Contact (bit 0) and
        /// Fan (bit 2) are installed.
        /// </summary>
        public void RefreshFEAT() {
            int intfeat = 0;
            int.TryParse(_feat.FieldObject.MomText, out intfeat);
            if(_featoptions!=null)
                foreach(BRTS28.ParameterBlocks.FactoryOptItem item in _featoptions) {
                    // Null items are skipped, and the remaining items are still updated.
                    if (item != null)
                        item.IsInstalled = HelperClass.BitFromInt32(intfeat, item.OptionIndex);
                } // foreach
        }

        /// <summary>
        /// Rebuilds the FEAT word from the flags by adding 1 &lt;&lt; OptionIndex for each
        /// installed item. Example: Fan (2) and Mute (10) give 4 + 1024 = 1028, sent as "1028". Bit
        /// 31 shifts into the sign bit, so with it installed the sum is negative and the string
        /// starts with "-".
        /// </summary>
        public void SetFeat() {
            int result = 0;
            foreach (BRTS28.ParameterBlocks.FactoryOptItem item in _featoptions) {
                if (item.IsInstalled) result += 1 << item.OptionIndex;
            }

            // Only FEAT's command value is set here; nothing else in this block calls SetFeat.
            FEAT.FieldObject.SetCommandValue(result.ToString());
        }

        /// <summary>
        /// Sets IsInstalled to true on every item whose OptionIndex appears in bitIndexes and to
        /// false on all the others. Indexes outside 0 to 31 match nothing, and duplicate indexes
        /// change nothing. Example: [0, 2] installs Dry Contact and Fan and clears the other 30.
        /// Only the list changes here; SetFeat is needed to send the result.
        /// </summary>
        public void EnableFeatFields(List<int> bitIndexes)
        {
            List<FactoryOptItem> ones = _featoptions.Where(x => bitIndexes.Contains(x.OptionIndex)).ToList();
            List<FactoryOptItem> zeros = _featoptions.Except(ones).ToList();
            ones.ForEach(x => x.IsInstalled = true);
            zeros.ForEach(x => x.IsInstalled = false);
        }

        /// <summary>
        /// Non-superusers get an empty list. For a superuser it returns, in field order, the main
        /// SNMP object of each field whose ID is not the empty string; the Ini and Fac objects that
        /// GetSNMPFields adds are left out.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldList = new List<object>();

            if (superuser)
            {
                foreach (SNMPCommandField field in FieldList)
                {
                    if (field.FieldObject.ID != string.Empty)
                    {
                        fieldList.Add(field.SNMPObject);
                    }
                }
            }

            return fieldList;
        }
    }//clase
}
