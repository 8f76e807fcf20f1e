using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTM19V1
{
    /// <summary>
    /// Per-model limits of the BRTM19: the off-air base limits unchanged.
    /// </summary>
    public class BRTM19Parameters : TetraDigitOffAirParameterBase
    {
    }
}
