using MelveTro;
using EllaNix;
using MelveTro.SNMPChannel;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CommonDeviceModules.Calibration
{
    /// <summary>
    /// Supply voltage calibration of a device: one SNMPCommandField per OID handed in, the nominal
    /// voltage it calibrates to and the compensation run on a supply input.
    /// </summary>
    public class VoltageCalibration : DevParamBlock
    {
        public enum CalibrationFieldId
        {
            NominalVoltage, CorrectionA, CorrectionB, CompensationCommand, DacValue, ExpectedSupplyInput,
            ActualSupplyInputA, ActualSupplyInputB, CorrectionFactorSupplyA, CorrectionFactorSupplyB,
            ComPos12V, ComNeg12V, UnCalibratedNeg48V, VoltCalRead, VoltCalRef, VoltCalStatus, VH, VL
        }

        public enum CalibrationMode { Factory, Voltage, AutomaticOnly, Offline }

        public enum NominalVoltage
        {
            Nominal0V, Nominal5V, Nominal12, Nominal48, High, Low, Volt12, Volt48, Nom12v, Nom48v,
            _350V, Nominal48Volt, Nominal60Volt
        }

        public enum TargetSupplyInput
        {
            None, Input12, Input48, CETMonitor, EnclosureMonitor, PrimaryInput, RedundantInput,
            SupplyA, SupplyB, SupplyBoth, A, B, AB, Input3
        }

        private readonly CalibrationMode _mode;
        private readonly NominalVoltage _nominal;
        private readonly Dictionary<CalibrationFieldId, SNMPCommandField> _fields = new Dictionary<CalibrationFieldId, SNMPCommandField>();

        public VoltageCalibration(Dictionary<CalibrationFieldId, string> oids, CalibrationMode mode, NominalVoltage nominal,
            Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _mode = mode;
            _nominal = nominal;
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = SNMPConfig.GetConfig(parameters);
            foreach (var oid in oids)
            {
                // The device's types: the nominal supply voltage (...4.3.100.109.0) is Integer32, as 029's
                // "Nominal Supply Voltage" declares it; where the first commit types the other OIDs, OctetString.
                bool nominalField = oid.Key == CalibrationFieldId.NominalVoltage || oid.Key == CalibrationFieldId.ExpectedSupplyInput || oid.Key == CalibrationFieldId.VoltCalRead;
                var field = new SNMPCommandField(new CommandField(oid.Key.ToString(), "", oid.Key.ToString().ToUpper(), "", deviceparameters),
                    new SNMPField(oid.Value, (byte)(nominalField ? 2 : 4), config, oid.Key.ToString()));
                _fields.Add(oid.Key, field);
                _fieldlist.Add(field);
            }
        }

        /// <summary> Correction of input A (named CorrectionA or CorrectionFactorSupplyA by the devices), null if not given. </summary>
        public SNMPCommandField CorrectionA
        {
            get { return Field(CalibrationFieldId.CorrectionA) ?? Field(CalibrationFieldId.CorrectionFactorSupplyA); }
        }

        public SNMPCommandField CorrectionB
        {
            get { return Field(CalibrationFieldId.CorrectionB) ?? Field(CalibrationFieldId.CorrectionFactorSupplyB); }
        }

        /// <summary>
        /// The nominal supply voltage, the OID ending 4.3.100.109.0 under each caller's unit: named
        /// NominalVoltage (006), ExpectedSupplyInput (012/013 FactoryData) or VoltCalRead (013's
        /// Core, the OID its FactoryData calls ExpectedSupplyInput).
        /// </summary>
        private SNMPCommandField NominalVoltageField
        {
            get { return Field(CalibrationFieldId.NominalVoltage) ?? Field(CalibrationFieldId.ExpectedSupplyInput) ?? Field(CalibrationFieldId.VoltCalRead); }
        }

        private SNMPCommandField Field(CalibrationFieldId id)
        {
            SNMPCommandField field;
            return _fields.TryGetValue(id, out field) ? field : null;
        }

        /// <summary>
        /// Automatic compensation of one supply input. Based on the callers: FactoryData queues
        /// (nominal voltage, target input) pairs in SetAutoCompensateVoltage and hands each to the
        /// calibration of that nominal voltage, while SetManualCompensate writes the corrections
        /// themselves. So this writes the volts of the nominal voltage and reads back the corrections
        /// the device computed; an Offline calibration (013's Core) writes nothing. No code names the
        /// value the compensation command (...4.3.5.0) takes for a target input, so none is sent.
        /// Fields a device does not give are skipped.
        /// </summary>
        public bool DoCompensate(Dictionary<string, string> connectionParameters, TargetSupplyInput target)
        {
            SNMPConfig config = SNMPConfig.GetConfig(connectionParameters);
            bool ok = true;
            string volts = Regex.Match(_nominal.ToString(), @"\d+").Value;
            if (_mode != CalibrationMode.Offline && NominalVoltageField != null && volts != "")
                ok &= NominalVoltageField.SNMPObject.TrySetValue(config.GetIP(), volts);
            if (CorrectionA != null)
                ok &= CorrectionA.ReadField(config.GetIP());
            if (CorrectionB != null)
                ok &= CorrectionB.ReadField(config.GetIP());
            return ok;
        }
    }
}
