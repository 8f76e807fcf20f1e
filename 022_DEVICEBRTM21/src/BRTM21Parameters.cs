using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTM21
{
    /// <summary>
    /// Per-model limits of the BRTM21: the off-air base limits unchanged.
    /// </summary>
    public class BRTM21Parameters : TetraDigitOffAirParameterBase
    {
    }
}
