using EllaNix;
using CommonDeviceModules.Calibration;
using System;
using System.Collections.Generic;

namespace DEVICE_BRSC10
{
    /// <summary>
    /// 012's factory parameter block with a third supply calibration, 60 V, built from the same
    /// OIDs: the BRSC10's screen queues Nominal48Volt and Nominal60Volt.
    /// </summary>
    public class FactoryData : DEVICE_BRPL38.FactoryData
    {
        private VoltageCalibration _calibration60;

        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters,
            deviceparameters)
        {
            _calibration60 = new VoltageCalibration(_calibrationOids, VoltageCalibration.CalibrationMode.Voltage,
                VoltageCalibration.NominalVoltage.Nominal60Volt, parameters);
        }

        /// <summary>
        /// Handles at most one queued request per call, as 012's does, with this screen's names.
        /// </summary>
        public override void DoAutoCompensate(Dictionary<string, string> connectionParameters)
        {
            Tuple<VoltageCalibration.NominalVoltage, VoltageCalibration.TargetSupplyInput> action;
            if (_compensationActions.TryDequeue(out action))
            {
                // The screen sends Nominal48Volt and Nominal60Volt for the 48 V and 60 V
                // calibrations. Any other NominalVoltage than these and Volt12 is still removed from
                // the queue, and nothing is done for it.
                switch (action.Item1)
                {
                    case VoltageCalibration.NominalVoltage.Volt12:
                        Calibration12.DoCompensate(connectionParameters, action.Item2);
                        break;
                    case VoltageCalibration.NominalVoltage.Nominal48Volt:
                        Calibration48.DoCompensate(connectionParameters, action.Item2);
                        break;
                    case VoltageCalibration.NominalVoltage.Nominal60Volt:
                        _calibration60.DoCompensate(connectionParameters, action.Item2);
                        break;
                }
            }
        }
    }
}
