using DEVICE_BRTS31.BRTS31.ParameterBlocks;

namespace DEVICE_BRTS31.ViewModels
{
    /// <summary>
    /// View model of the SIM card unlock screen over the Core's SIM unlocking block.
    /// </summary>
    public class SIMCardUnlockViewModel : CommonHelpers.NormalNotify
    {
        public SIMCardUnlockViewModel(ModemSimUnlockingParameters simUnlockingParameters)
        {
            SimUnlockingParameters = simUnlockingParameters;
        }

        public ModemSimUnlockingParameters SimUnlockingParameters { get; private set; }
    }
}
