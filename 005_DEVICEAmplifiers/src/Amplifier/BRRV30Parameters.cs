using EllaNix;
using System;
using System.Collections.Generic;

namespace DEVICE_Amplifiers.Amplifier
{
    public class BRRV30Parameters : AmplifierBaseParameters, IDynamicAlarm
    {
        
        public BRRV30Parameters() : base()
        {
            base.FillParameterDescriptors();            
        }

        /// <summary>
        /// Every call builds a new single-entry list. Index 10 maps to 16, and every other index,
        /// including out-of-range ones, maps to 0.
        /// </summary>
        public List<int> GetAggregatedAlarms(int alarmIndex)
        {
            // Alarm index 10 is power from Power Control
            // Note: I check against alarm index and not mask of AlarmType bool table.

            if(alarmIndex == 10)
                return new List<int>() { 16 }; // report power control but overwrite index 0 with '16' which is an inverted 10

            // on all other alarms check first alarm which is complex forward power
            // complexed forward power overwrites checking it's power error flag index 16 with power error flag index 0 
            return new List<int>() { 0 };

        }

        public override bool IsFeatureSupported(Int32 featureID)
        {
            // This model adds 1005 to 1008, 1013 and 1016; every other ID is answered by the base
            // class.
            switch (featureID)
            {
                case 1005: return true;
                case 1006: return true;
                case 1007: return true;
                case 1008: return true;
                case 1013: return true;
                case 1016: return true;

                default: return base.IsFeatureSupported(featureID);
            }
        }


    }
}
