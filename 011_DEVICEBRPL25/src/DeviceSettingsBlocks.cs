using System.Collections.Generic;
using EllaNix;

namespace DEVICE_BRPL25
{
    /// <summary>
    /// 012's center alarm word and trap and dry contact masks, with the names the BRPL25 Core
    /// gives the mask entries it switches by capability.
    /// </summary>
    public class CenterAlarms : DEVICE_BRPL38.CenterAlarms
    {
        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
        }

        /// <summary>
        /// The alarm mask entries the BRPL25 Core switches by capability, as bit positions of the
        /// center alarm word (AlarmItem.AlarmIndex): power source and supply with the power
        /// manager (as 012's Core does with 28 and 29), the fan with the fan option, the four
        /// external inputs with the external alarm option, the modem signal with the modem.
        /// </summary>
        public enum AlarmStates
        {
            HighInputPower = EXT1,
            LowInputPower = EXT2,
            CombPilot = EXT3,
            HighEndPilot = EXT4,
            FanAlarm = FANERROR,
            signlevel = MODEM,
            SuppAlarm = LOWBATTERY,
            PowerSourceAlarm = LOWMAINSUPPLY
        }
    }
}
