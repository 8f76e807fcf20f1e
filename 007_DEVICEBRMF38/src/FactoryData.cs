/*
 * Gathers the device's factory-level SNMP fields (feature bitmask, serial, manufacturing date,
 * frequency code, sensor values) and two voltage calibration helpers into one parameter block. The
 * constructor builds the fields first, then the feature option list, then an empty queue for
 * compensation requests. Feature flags travel both ways: RefreshFEAT spreads the FEAT field's
 * current integer over the options' IsInstalled flags, and SetFeat packs those flags back into an
 * integer command value. Automatic compensation takes two steps: SetAutoCompensateVoltage only
 * queues a request, and a later DoAutoCompensate call dequeues one request and runs it with
 * connection parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using CommonHelpers;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using DEVICE_BRMF38.BRTS28.ParameterBlocks;
using CommonDeviceModules.Calibration;
using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRMF38
{
    public class FactoryData : DevParamBlock
    {
        /// <summary>
        /// Pending automatic compensation requests as (nominal voltage, target input) pairs; a
        /// ConcurrentQueue lets callers enqueue and dequeue from different threads without extra
        /// locking.
        /// </summary>
        protected ConcurrentQueue<Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput>> _compensationActions;
        /// <summary>
        /// The 12 V and 48 V calibrations are built in InitFields from the same OID dictionary and
        /// differ only in their nominal voltage.
        /// </summary>
        private VoltageCalibration _calibration12;
        private VoltageCalibration _calibration48;
        private List<FactoryOptItem> _featoptions;
        private SNMPCommandField _feat;
        private SNMPCommandField _factorybandwidth;
        private SNMPCommandField _factoryduplexdistance;
        private SNMPCommandField _factoryserial;
        private SNMPCommandField _factorymandate;
        private SNMPCommandField _factoryfreq;
        private SNMPCommandField _sensorZeroCurrentOffset;
        private SNMPCommandField _sensorSensitivity;

        /// <summary>
        /// OIDs of the supply A and B correction fields. InitFields hands them to the calibrations,
        /// and GetFieldConfig compares against them to hide those fields, so both uses must keep
        /// the same strings.
        /// </summary>
        private readonly string _supplyAOID = ".1.3.6.1.4.1.38142.5.1.1.2.103.2.1.0";
        private readonly string _supplyBOID = ".1.3.6.1.4.1.38142.5.1.1.2.103.2.20.0";

        /// <summary>
        /// InitFields runs before InitFeat, and the queue is created last; InitFields does not use
        /// the queue.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
            InitFeat();
            _compensationActions = new ConcurrentQueue<Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput>>();
        }

        public VoltageCalibration Calibration12
        {
            get { return _calibration12; }
        }

        public VoltageCalibration Calibration48
        {
            get { return _calibration48; }
        }

        public List<FactoryOptItem> FeatOptions
        {
            get { return _featoptions; }
        }

        public SNMPCommandField FEAT
        {
            get { return _feat; }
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

        public SNMPCommandField SensorZeroCurrentOffset
        {
            get { return _sensorZeroCurrentOffset; }
        }

        public SNMPCommandField SensorSensitivity
        {
            get { return _sensorSensitivity; }
        }

        /// <summary>
        /// Writes a manual correction value through the 48 V calibration only. Only A and B have
        /// cases, so any other target, such as AB, changes nothing.
        /// </summary>
        public void SetManualCompensate(VoltageCalibration.TargetSupplyInput targetInput, string compValue)
        {
            switch (targetInput)
            {
                case VoltageCalibration.TargetSupplyInput.A:
                    {
                        _calibration48.CorrectionA.FieldObject.SetCommandValue(compValue);
                    }
                    break;
                case VoltageCalibration.TargetSupplyInput.B:
                    {
                        _calibration48.CorrectionB.FieldObject.SetCommandValue(compValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// Nothing reaches the device here; the request waits in the queue until DoAutoCompensate
        /// dequeues it. Without a target, both inputs (AB) are requested.
        /// </summary>
        public void SetAutoCompensateVoltage(VoltageCalibration.NominalVoltage voltageMode, VoltageCalibration.TargetSupplyInput targetInput = VoltageCalibration.TargetSupplyInput.AB)
        {
            // execute always with connection parameters
            _compensationActions.Enqueue(new Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput>(voltageMode, targetInput));
        }

        /// <summary>
        /// Handles at most one queued request per call, oldest first, so callers must call it
        /// repeatedly to drain the queue.
        /// </summary>
        public void DoAutoCompensate(Dictionary<string, string> connectionParameters)
        {
            Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput> retVal;
            // TryDequeue returns false on an empty queue, and the method then returns without
            // doing anything.
            if (_compensationActions.TryDequeue(out retVal))
            {
                // Item1 selects which calibration runs, and Item2, the target input, is passed
                // through unchanged.
                switch (retVal.Item1)
                {
                    case VoltageCalibration.NominalVoltage.Nom12v:
                        {
                            _calibration12.DoCompensate(connectionParameters, retVal.Item2);
                        }
                        break;
                    case VoltageCalibration.NominalVoltage.Nom48v:
                        {
                            _calibration48.DoCompensate(connectionParameters, retVal.Item2);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Creates one option for each bit position from 0 to 31 of the FEAT value. RefreshFEAT and
        /// SetFeat use each option's OptionIndex, not its place in the list, so the indexes must
        /// stay unique.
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
            _featoptions.Add(new FactoryOptItem("Bit29", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));
        }

        /// <summary>
        /// Rebuilds _fieldlist from scratch. The Bandwidth and Duplex distance fields are created
        /// and reachable through their properties, but they are not added to _fieldlist, so code
        /// that walks that list passes over them.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            // One SNMP configuration, read from the supplied parameters, is shared by every field
            // built below.
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
            CommandField commandfield;
            SNMPField snmpfield;
            // FEAT
            commandfield = new CommandField("FEAT", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.100.1.0", 2, snmpconfig, commandfield.DisplayName);
            _feat = new SNMPCommandField(commandfield, snmpfield);
            // FEAT returns _feat, which was assigned on the previous line, so the field just built
            // is the one added.
            _fieldlist.Add(FEAT);
            // Bandwidth
            commandfield = new CommandField("Bandwidth", "", "SETBANDWIDTH", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", 4, snmpconfig, commandfield.DisplayName);
            _factorybandwidth = new SNMPCommandField(commandfield, snmpfield);
            // Serial
            commandfield = new CommandField("Serial Number", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", 2, snmpconfig, commandfield.DisplayName);
            _factoryserial = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FactorySerial);
            // ManDate
            commandfield = new CommandField("Man. Date", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", 4, snmpconfig, commandfield.DisplayName);
            _factorymandate = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FactoryManDate);
            // Freq
            commandfield = new CommandField("Freq. Code", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", 4, snmpconfig, commandfield.DisplayName);
            _factoryfreq = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(FactoryFreq);
            // Duplex distance
            commandfield = new CommandField("Duplex Dist.", "kHz", "DUPLEXDISTANCE", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", 2, snmpconfig, commandfield.DisplayName);
            _factoryduplexdistance = new SNMPCommandField(commandfield, snmpfield);
            // sensor offset
            commandfield = new CommandField("Sensor Zero Current Offset", "V", "SENSOROFFSET", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.100.18.0", 4, snmpconfig, commandfield.DisplayName);
            _sensorZeroCurrentOffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SensorZeroCurrentOffset);
            // sensor sensitivity
            commandfield = new CommandField("Sensor Sensitivity", "V/A", "SENSORSENS", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.100.19.0", 4, snmpconfig, commandfield.DisplayName);
            _sensorSensitivity = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SensorSensitivity);

            // get values for voltage supply
            Dictionary<VoltageCalibration.CalibrationFieldId, string> voltageSupplyOids = new Dictionary<VoltageCalibration.CalibrationFieldId, string>();
            voltageSupplyOids.Add(VoltageCalibration.CalibrationFieldId.ComPos12V, ".1.3.6.1.4.1.38142.5.1.1.2.103.2.100.15.0");
            voltageSupplyOids.Add(VoltageCalibration.CalibrationFieldId.ComNeg12V, ".1.3.6.1.4.1.38142.5.1.1.2.103.2.100.16.0");
            voltageSupplyOids.Add(VoltageCalibration.CalibrationFieldId.UnCalibratedNeg48V, ".1.3.6.1.4.1.38142.5.1.1.2.103.2.100.17.0");
            voltageSupplyOids.Add(VoltageCalibration.CalibrationFieldId.CorrectionA, _supplyAOID);
            voltageSupplyOids.Add(VoltageCalibration.CalibrationFieldId.CorrectionB, _supplyBOID);

            _calibration12 = new VoltageCalibration(voltageSupplyOids, VoltageCalibration.CalibrationMode.AutomaticOnly, VoltageCalibration.NominalVoltage.Nom12v, actparameters);
            _calibration48 = new VoltageCalibration(voltageSupplyOids, VoltageCalibration.CalibrationMode.AutomaticOnly, VoltageCalibration.NominalVoltage.Nom48v, actparameters);

            // The calibration fields are appended after the block's own fields, so list-based
            // operations here, such as SyncData and GetSNMPFields, also cover them.
            _fieldlist.AddRange(_calibration12.FieldList);
            _fieldlist.AddRange(_calibration48.FieldList);
        }

        /// <summary>
        /// Returns FieldList as it is, with no filtering.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its main SNMP object, followed by its Ini and Fac objects when
        /// they are not null. A field with both extras therefore adds three entries, in that order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> retVal = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                retVal.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null)
                {
                    retVal.Add(field.SNMPObjectIni);
                }

                if (field.SNMPObjectFac != null)
                {
                    retVal.Add(field.SNMPObjectFac);
                }
            }
            return retVal;
        }

        /// <summary>
        /// This block never reports a parameter mismatch, whatever the check mode.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// Syncs each field in list order, passes both flags through unchanged, and returns true
        /// whatever the individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField element in FieldList)
            {
                element.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Updates each option's IsInstalled from the FEAT field's current text, using the option's
        /// OptionIndex as the bit position passed to HelperClass.BitFromInt32. Null options are
        /// skipped, and nothing happens if the option list is null.
        /// </summary>
        public void RefreshFEAT()
        {
            int value = 0;
            // If MomText is empty or not an integer, TryParse leaves value at 0, and every option
            // is then evaluated against 0.
            int.TryParse(_feat.FieldObject.MomText, out value);

            if (_featoptions != null)
            {
                foreach (var featopt in _featoptions)
                {
                    if (featopt != null)
                    {
                        featopt.IsInstalled = HelperClass.BitFromInt32(value, featopt.OptionIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Packs the installed flags into one integer and stores its decimal string as FEAT's
        /// command value. For example, with Dry Contact (index 0) and Fan (index 2) installed, res
        /// = 1 + 4 = 5, so "5" is set.
        /// </summary>
        public void SetFeat()
        {
            int res = 0;
            foreach (var featopt in _featoptions)
            {
                if (featopt.IsInstalled)
                {
                    // Math.Pow returns a double, so the result is cast to int. Because the indexes
                    // are distinct powers of two, adding them gives the same result as a bitwise
                    // OR.
                    res += (int)Math.Pow(2, featopt.OptionIndex);
                }
            }

            FEAT.FieldObject.SetCommandValue(res.ToString());
        }

        /// <summary>
        /// Non-superusers get an empty list. For superusers, every field's SNMP object is returned
        /// except the supply A and B correction fields, which are matched by plain string
        /// comparison of FieldOID. The onlyconfig argument is not used.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> lresult = new List<object>();
            if (superuser)
            {
                foreach (var singlefield in FieldList)
                {
                    if (singlefield.SNMPObject.FieldOID != _supplyAOID && singlefield.SNMPObject.FieldOID != _supplyBOID)
                    {
                        lresult.Add(singlefield.SNMPObject);
                    }
                }
            }
            return lresult;
        }
    }
}
