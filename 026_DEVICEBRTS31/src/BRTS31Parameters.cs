using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// Per-model limits of the BRTS31: the off-air base limits unchanged.
    /// </summary>
    public class BRTS31Parameters : TetraDigitOffAirParameterBase
    {
    }

    /// <summary>
    /// The BRTS33 variant: the Core writes its version text as LPOWL on every post-work.
    /// </summary>
    public class BRTS33Parameters : BRTS31Parameters
    {
    }
}
