/*
 * Defines the factory-level settings of the device as SNMP command fields and lets a screen read
 * and write them. InitFields builds every field, the lookup tables that pair a voltage field with
 * a table OID, and two supply-voltage calibrations that share one OID dictionary. InitFeat builds
 * the option list that RefreshFEAT and SetFeat use to turn the FEAT register into per-option flags
 * and back. Auto compensation runs in two steps: SetAutoCompensateVoltage only queues a request,
 * and each later DoAutoCompensate call takes at most one request and passes it to the matching
 * calibration. SyncData, GetSNMPFields and GetFieldConfig all iterate FieldList.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.Calibration;
using CommonHelpers;
using DEVICE_BRPL38.BRTS28.ParameterBlocks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRPL38
{
    public class FactoryData: DevParamBlock
    {
        /// <summary>
        /// Pending auto-compensation requests, each a nominal voltage paired with the supply input
        /// to correct. The concurrent queue lets one thread enqueue and another dequeue without
        /// extra locking. Requests leave in the order they arrived, and duplicates are kept rather
        /// than merged. It is protected so a subclass that overrides DoAutoCompensate can read the
        /// same queue.
        /// </summary>
        protected ConcurrentQueue<Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput>>
            _compensationActions;

        /// <summary>
        /// Built in InitFields with NominalVoltage.Volt12. DoAutoCompensate sends Low requests to
        /// it.
        /// </summary>
        private VoltageCalibration _calibration12;
        /// <summary>
        /// Built in InitFields with NominalVoltage.Volt48. DoAutoCompensate sends High requests to
        /// it, and SetManualCompensate writes its correction fields.
        /// </summary>
        private VoltageCalibration _calibration48;
        // The supply calibration OIDs both calibrations are built from; 013 builds its 60 V one from them.
        protected Dictionary<VoltageCalibration.CalibrationFieldId, string> _calibrationOids;
        /// <summary>
        /// Option flags for the FEAT bitmask. InitFeat fills it with one item per bit, 0 through
        /// 31, and the list stays null until then.
        /// </summary>
        private List<FactoryOptItem> _featoptions;

        /// <summary>
        /// Raw FEAT register. RefreshFEAT decodes its current text into _featoptions, and SetFeat
        /// encodes _featoptions back into it.
        /// </summary>
        private SNMPCommandField _feat;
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
        private SNMPCommandField _upforwardvolt;
        private SNMPCommandField _downforwardvolt;
        /// <summary>
        /// Each table field is built from a base OID and the voltage field it refers to. The tables
        /// are not added to _fieldlist.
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
        private SNMPCommandField _upcompvolt;
        private SNMPCommandField _upcompmode;
        private SNMPCommandField _uptemp;
        private SNMPCommandField _downcompvolt;
        private SNMPCommandField _downcompmode;
        private SNMPCommandField _downtemp;
        private SnmpFactoryTable _uplinkgaincomptable;
        private SnmpFactoryTable _downlinkgaincomptable;
        private SNMPCommandField _downReflectedVolt;
        private SnmpFactoryTable _downReflectedTable;


        /// <summary>
        /// InitFields must run before InitFeat and before any accessor or compensation method,
        /// because those read the fields it sets. The queue is created last, but nothing during
        /// construction uses it.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters,
            deviceparameters)
        {
            InitFields(parameters);
            InitFeat();

            _compensationActions =
                new ConcurrentQueue<Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput>>();
        }

        /// <summary>
        /// Null until InitFields has run. It is read-only, so callers use the calibration object
        /// but cannot replace it.
        /// </summary>
        public VoltageCalibration Calibration12
        {
            get { return _calibration12; }
        }

        public VoltageCalibration Calibration48
        {
            get { return _calibration48; }
        }

        /// <summary>
        /// Same list instance that RefreshFEAT updates in place, so a view bound to it sees
        /// IsInstalled change without the list being rebuilt.
        /// </summary>
        public List<FactoryOptItem> FeatOptions
        {
            get { return _featoptions; }
        }

        /// <summary>
        /// Holds the whole option bitmask as one integer. Use RefreshFEAT and SetFeat for per-bit
        /// access rather than editing the text directly.
        /// </summary>
        public SNMPCommandField FEAT
        {
            get { return _feat; }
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

        public SNMPCommandField UpCompVolt
        {
            get { return _upcompvolt; }
        }

        public SNMPCommandField UpCompMode
        {
            get { return _upcompmode; }
        }

        public SNMPCommandField UpTemp
        {
            get { return _uptemp; }
        }

        public SNMPCommandField DownCompVolt
        {
            get { return _downcompvolt; }
        }

        public SNMPCommandField DownCompMode
        {
            get { return _downcompmode; }
        }
        public SNMPCommandField DownTemp
        {
            get { return _downtemp; }
        }

        public SnmpFactoryTable UplinkGainCompTable
        {
            get { return _uplinkgaincomptable; }
        }

        public SnmpFactoryTable DownlinkGainCompTable
        {
            get { return _downlinkgaincomptable; }
        }

        public SNMPCommandField DownReflectedVolt
        {
            get { return _downReflectedVolt; }
        }

        public SnmpFactoryTable DownReflectedTable
        {
            get { return _downReflectedTable; }
        }
        
        


        /// <summary>
        /// Writes the correction only through the 48 V calibration. Any target other than the
        /// primary or redundant input the screen sends, including SupplyBoth, leaves everything unchanged. Both calibrations are
        /// built from the same OID dictionary, so the device register written here is the same one
        /// the 12 V calibration maps.
        /// </summary>
        public void SetManualCompensate(VoltageCalibration.TargetSupplyInput targetInput, string compValue)
        {
            switch (targetInput)
            {
                case VoltageCalibration.TargetSupplyInput.PrimaryInput:
                    // compValue is passed on as text, with no parsing or range check here.
                    _calibration48.CorrectionA.FieldObject.SetCommandValue(compValue);
                    break;
                case VoltageCalibration.TargetSupplyInput.RedundantInput:
                    _calibration48.CorrectionB.FieldObject.SetCommandValue(compValue);
                    break;
            }
        }

        /// <summary>
        /// Only queues the request and returns. Nothing is written until DoAutoCompensate takes it
        /// off the queue. Two calls before one DoAutoCompensate leave the second request waiting
        /// for the next call.
        /// </summary>
        public void SetAutoCompensateVoltage(VoltageCalibration.NominalVoltage voltageMode,
            VoltageCalibration.TargetSupplyInput targetInput = VoltageCalibration.TargetSupplyInput.SupplyBoth)
        {
            _compensationActions.Enqueue(new Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput>(voltageMode, targetInput));
        }

        /// <summary>
        /// Handles at most one queued request per call, so a caller that queued several must call
        /// this once per request. With an empty queue, TryDequeue returns false and the method does
        /// nothing.
        /// </summary>
        public virtual void DoAutoCompensate(Dictionary<string, string> connectionParameters)
        {
            Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput> action;
            if (_compensationActions.TryDequeue(out action))
            {
                // The screen sends Low for the 12 V and High for the 48 V calibration. Any other
                // NominalVoltage is still removed from the queue, and nothing is done for it.
                switch (action.Item1)
                {
                    case VoltageCalibration.NominalVoltage.Low:
                        // The target input from the request, SupplyBoth by default, is passed
                        // through unchanged. The calibration decides which inputs it corrects.
                        _calibration12.DoCompensate(connectionParameters, action.Item2);
                        break;
                    case VoltageCalibration.NominalVoltage.High:
                        _calibration48.DoCompensate(connectionParameters, action.Item2);
                        break;
                }
            }
        }


        /// <summary>
        /// The second argument of each item is its bit position in FEAT, which is what RefreshFEAT
        /// and SetFeat read through OptionIndex. The list order happens to match the bit order, but
        /// nothing relies on it. For example, if only "Dry Contact" and "Fan" are installed,
        /// SetFeat sends 1 + 4 = 5.
        /// </summary>
        private void InitFeat()
        {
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
            _featoptions.Add(new FactoryOptItem("Factory mode (obsolote)", 13));
            _featoptions.Add(new FactoryOptItem("Error log", 14));
            _featoptions.Add(new FactoryOptItem("Real-time clock", 15));
            _featoptions.Add(new FactoryOptItem("ALC in dBm", 16));
            _featoptions.Add(new FactoryOptItem("Optical multi-gain", 17));
            _featoptions.Add(new FactoryOptItem("off-air auto turbo", 18));
            _featoptions.Add(new FactoryOptItem("Adaptive gain speed", 19));
            _featoptions.Add(new FactoryOptItem("Power Manager", 20));
            _featoptions.Add(new FactoryOptItem("Noise Attenuator", 21));
            _featoptions.Add(new FactoryOptItem("Redundant Power Supply", 22));
            _featoptions.Add(new FactoryOptItem("Delayed Mute", 23));
            _featoptions.Add(new FactoryOptItem("Test Synthesizer", 24));
            _featoptions.Add(new FactoryOptItem("Auto Shutdown", 25));
            _featoptions.Add(new FactoryOptItem("Independent channel gain", 26));
            _featoptions.Add(new FactoryOptItem("Adaptive gain maximum gain", 27));
            _featoptions.Add(new FactoryOptItem("Trap synchronization", 28));
            // The last three bits have no feature name and are listed by position only, so every
            // bit of the 32-bit register still has an item.
            _featoptions.Add(new FactoryOptItem("Bit29", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));
        }


        /// <summary>
        /// Each call replaces _fieldlist with a new list, so fields from an earlier call are
        /// dropped. Fields are appended in the order they are built here, and that becomes the
        /// order SyncData and the field getters use. Each scalar field pairs a CommandField
        /// (display name, unit, a key string, device parameters) with an SNMPField (instance OID, a
        /// numeric argument, the shared config, the display name).
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            // One config is built from the connection parameters and shared by every SNMPField
            // created below.
            SNMPConfig config = SNMPConfig.GetConfig(actparameters);
            CommandField fieldcmd;
            SNMPChannel.SNMPField snmpfield;

            // Fan On/Off
            fieldcmd = new CommandField("Man. Fan", "", "", "", _deviceparameters, "---", Visibility.Visible);
            // Scalar OIDs end in ".0", the usual SNMP instance suffix for a single value. Table
            // OIDs below pass only the base.
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.5.0", 2, config, fieldcmd.DisplayName);
            _fanonoff = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(FanOnOff);

            // FEAT
            fieldcmd = new CommandField("FEAT", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.1.0", 2, config, fieldcmd.DisplayName);
            _feat = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(FEAT);

            // Factory Fields
            // Factory bandwidth
            fieldcmd = new CommandField("Bandwidth", "", "SETBANDWIDTH", "", _deviceparameters, "---",
                Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", 4, config,
                fieldcmd.DisplayName);
            _factorybandwidth = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(FactoryBandwidth);

            // Factory serial
            fieldcmd = new CommandField("Serial Number", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", 2, config,
                fieldcmd.DisplayName);
            _factoryserial = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(FactorySerial);

            // Factory mandate
            fieldcmd = new CommandField("Man. Date", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", 4, config, fieldcmd.DisplayName);
            _factorymandate = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(FactoryManDate);

            // Factory frequency code
            fieldcmd = new CommandField("Freq. Code", "", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", 4, config, fieldcmd.DisplayName);
            _factoryfreq = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(FactoryFreq);

            // Factory duplex distance
            fieldcmd = new CommandField("Duplex Dist.", "kHz", "DUPLEXDISTANCE", "", _deviceparameters, "---",
                Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", 2, config,
                fieldcmd.DisplayName);
            _factoryduplexdistance = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(FactoryDuplexDistance);

            // Factory frequency1 correction up link
            fieldcmd = new CommandField("Up Freq1 Corr.", "", "FREQC1UP", "", _deviceparameters, "---",
                Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.10.0", 2, config,
                fieldcmd.DisplayName);
            _upfreq1correction = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(UpFreq1Correction);

            // Factory frequency2 correction up link
            fieldcmd = new CommandField("Up Freq2 Corr.", "", "FREQC2UP", "", _deviceparameters, "---",
                Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.11.0", 2, config,
                fieldcmd.DisplayName);
            _upfreq2correction = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(UpFreq2Correction);

            // Factory frequency1 correction down link
            fieldcmd = new CommandField("Down Freq1 Corr.", "", "FREQC1DOWN", "", _deviceparameters, "---",
                Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.30.0", 2, config,
                fieldcmd.DisplayName);
            _downfreq1correction = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownFreq1Correction);

            // Factory frequency2 correction down link
            fieldcmd = new CommandField("Down Freq2 Corr.", "", "FREQC2DOWN", "", _deviceparameters, "---",
                Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.31.0", 2, config,
                fieldcmd.DisplayName);
            _downfreq2correction = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownFreq2Correction);

            // UpFwd Vshape Base Level Voltage
            fieldcmd = new CommandField("Up FWPM Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.20.0", 4, config,
                fieldcmd.DisplayName);
            _upforwardvolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(UpForwardVolt);

            // DownFwd Vshape Base Level Voltage
            fieldcmd = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.40.0", 4, config,
                fieldcmd.DisplayName);
            _downforwardvolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownForwardVolt);

            // The last constructor flag is true only for the ALC and gain-compensation tables and
            // false for the forward, overdrive and reflected tables. The "DUMMY" strings are
            // passed as the column keys as they stand.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.50",
                UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.55",
                DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);

            // The display name is set after construction, through ChangeTableName rather than a
            // constructor argument.
            _uplinkforwardtable.ChangeTableName("Uplink FWPM Table");
            _downlinkforwardtable.ChangeTableName("Downlink FWPM Table");

            // UpALC Voltage
            fieldcmd = new CommandField("Up ALC Volt", "V", "FACALC", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.25.0", 4, config,
                fieldcmd.DisplayName);
            _upalcvolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(UpALCVolt);

            // DownALC Voltage
            fieldcmd = new CommandField("Down ALC Volt", "V", "FACALC", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.45.0", 4, config,
                fieldcmd.DisplayName);
            _downalcvolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownALCVolt);

            // Both ALC volt fields use the key "FACALC", as do the compensation volt and mode
            // fields further down.
            _uplinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.60", UpALCVolt,
                "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _downlinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.65", DownALCVolt,
                "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);

            _uplinkalctable.ChangeTableName("Uplink ALC Table");
            _downlinkalctable.ChangeTableName("Downlink ALC Table");

            // UpOverdrive Voltage
            fieldcmd = new CommandField("Up Overd Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.15.0", 4, config,
                fieldcmd.DisplayName);
            _upoverdvolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(UpOverdVolt);

            // Down Overdrive Voltage
            fieldcmd = new CommandField("Down Overd Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.35.0", 4, config,
                fieldcmd.DisplayName);
            _downoverdvolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownOverdVolt);

            _uplinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.70",
                UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.75",
                DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);

            _uplinkoverdtable.ChangeTableName("Uplink Overdrive Table");
            _downlinkoverdtable.ChangeTableName("Downlink Overdrive Table");

            // Factory UpCompensation_Voltage
            fieldcmd = new CommandField("Up Comp. Volt", "V", "FACALC", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.28.0", 4, config,
                fieldcmd.DisplayName);
            _upcompvolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(UpCompVolt);

            fieldcmd = new CommandField("Up Comp. Auto Mode", "", "FACALC", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.29.0", 2, config, fieldcmd.DisplayName);
            _upcompmode = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(UpCompMode);

            // The temperature fields use the CommandFieldConfig builder instead of the positional
            // constructor, so only the display name and unit are set. Up and down temperature both
            // display as "Temperature" and differ only in OID.
            fieldcmd = new CommandField(new CommandFieldConfig().
                SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.6.0", 4, config, fieldcmd.DisplayName);
            _uptemp = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(UpTemp);

            // Factory DownCompensation_Voltage
            fieldcmd = new CommandField("Down Comp. Volt", "V", "FACALC", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.46.0", 4, config,
                fieldcmd.DisplayName);
            _downcompvolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownCompVolt);

            fieldcmd = new CommandField("Down Comp. Auto Mode", "", "FACALC", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.48.0", 2, config, fieldcmd.DisplayName);
            _downcompmode = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownCompMode);

            fieldcmd = new CommandField(new CommandFieldConfig().
                SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.6.0", 4, config, fieldcmd.DisplayName);
            _downtemp = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownTemp);

            // Unlike the other tables, the gain-compensation tables take two fields, the
            // compensation voltage and the matching temperature, with a Celsius column in place of
            // dBm.
            _uplinkgaincomptable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.81",
                UpCompVolt, UpTemp, "DUMMYVOLT", "V", "DUMMYCELSIUS", "°C", true);
            _downlinkgaincomptable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.82",
                DownCompVolt, DownTemp, "DUMMYVOLT", "V", "DUMMYCELSIUS", "°C", true);

            _uplinkgaincomptable.ChangeTableName("Uplink Gain Comp. Table");
            _downlinkgaincomptable.ChangeTableName("Downlink Gain Comp. Table");


            // Down Refl. Voltage
            fieldcmd = new CommandField("Down Refl. Volt", "V", "FACMUTE", "", _deviceparameters, "---", Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.36.0", 4, config,
                fieldcmd.DisplayName);
            _downReflectedVolt = new SNMPCommandField(fieldcmd, snmpfield);
            _fieldlist.Add(DownReflectedVolt);

            _downReflectedTable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.95",
                DownReflectedVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);

            _downReflectedTable.ChangeTableName("Downlink Reflected Power Table");

            // Calibration fields
            Dictionary<VoltageCalibration.CalibrationFieldId, string> calibrationOids =
                new Dictionary<VoltageCalibration.CalibrationFieldId, string>();
            // Five calibration roles map to device OIDs: the expected supply input, the measured
            // inputs A and B, and the correction factors for A and B.
            calibrationOids.Add(VoltageCalibration.CalibrationFieldId.ExpectedSupplyInput,
                ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.100.109.0");
            calibrationOids.Add(VoltageCalibration.CalibrationFieldId.ActualSupplyInputA,
                ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.110.0");
            calibrationOids.Add(VoltageCalibration.CalibrationFieldId.ActualSupplyInputB,
                ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.111.0");
            calibrationOids.Add(VoltageCalibration.CalibrationFieldId.CorrectionFactorSupplyA,
                ".1.3.6.1.4.1.38142.5.1.1.1.100.2.35.0");
            calibrationOids.Add(VoltageCalibration.CalibrationFieldId.CorrectionFactorSupplyB,
                ".1.3.6.1.4.1.38142.5.1.1.1.100.2.36.0");
            // Kept in the field as well as passed to both calibrations, so subclasses can build
            // further calibrations from the same OIDs.
            _calibrationOids = calibrationOids;

            // Both calibrations get the same dictionary instance and mode and differ only in
            // nominal voltage. Their field lists therefore cover the same device OIDs.
            _calibration12 = new VoltageCalibration(calibrationOids, VoltageCalibration.CalibrationMode.Voltage,
                VoltageCalibration.NominalVoltage.Volt12, actparameters);
            _calibration48 = new VoltageCalibration(calibrationOids, VoltageCalibration.CalibrationMode.Voltage,
                VoltageCalibration.NominalVoltage.Volt48, actparameters);

            // The calibration fields are appended after all the factory fields, so they come last
            // in the field order.
            _fieldlist.AddRange(_calibration12.FieldList);
            _fieldlist.AddRange(_calibration48.FieldList);
        }

        /// <summary>
        /// Returns the field list itself, not a copy, so changes a caller makes to it are visible
        /// here.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Each field adds its main SNMP object and then its Ini and Fac objects when they are set.
        /// The result can therefore be longer than the field list. For example, three fields where
        /// one has an Ini object give four entries, in field order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpobjects = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                snmpobjects.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    snmpobjects.Add(field.SNMPObjectIni);
                }

                if (field.SNMPObjectFac != null)
                {
                    snmpobjects.Add(field.SNMPObjectFac);
                }
            }

            return snmpobjects;
        }

        /// <summary>
        /// Each field syncs with the same autorefresh and forcerefresh flags, in field order. The
        /// method returns true whatever the individual syncs did.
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
        /// Reads the current register text and sets each option's IsInstalled from its bit. If the
        /// text does not parse as an Int32 (empty, non-numeric, or above Int32.MaxValue), TryParse
        /// leaves featValue at 0 and every option reads as not installed. For example, the text "5"
        /// sets bits 0 and 2, so Dry Contact and Fan become installed.
        /// </summary>
        public void RefreshFEAT()
        {
            int featValue = 0;
            Int32.TryParse(_feat.FieldObject.MomText, out featValue);
            // Does nothing if InitFeat has not run yet, and null items are skipped.
            if (_featoptions != null)
            {
                foreach (FactoryOptItem item in _featoptions)
                {
                    if (item != null)
                    {
                        item.IsInstalled = HelperClass.BitFromInt32(featValue, item.OptionIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the bitmask from the IsInstalled flags and writes it as the FEAT command value.
        /// It does not sync the field itself. Since every OptionIndex in the list is distinct,
        /// adding the bit values gives the same result as OR-ing them.
        /// </summary>
        public void SetFeat()
        {
            int sendVal = 0;
            foreach (FactoryOptItem item in _featoptions)
            {
                if (item.IsInstalled)
                {
                    // Bit 31 shifts into the sign bit: 1 << 31 is Int32.MinValue. If bit 31 is the
                    // only one set, the text sent is "-2147483648". RefreshFEAT parses that back
                    // to the same bits.
                    sendVal += 1 << item.OptionIndex;
                }
            }

            FEAT.FieldObject.SetCommandValue(sendVal.ToString());
        }

        #region Configguration

        /// <summary>
        /// Non-superusers get an empty list. Superusers get only each field's main SNMP object,
        /// without the Ini and Fac objects that GetSNMPFields adds. onlyconfig does not change the
        /// result here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldconf = new List<object>();

            if (superuser)
            {
                foreach (SNMPCommandField field in FieldList)
                {
                    fieldconf.Add(field.SNMPObject);
                }
            }

            return fieldconf;
        }

        #endregion
    }
}
