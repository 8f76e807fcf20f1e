using CommonDeviceModules.SubModules;
using System;

namespace DEVICE_BRVF12.BRVF12.ParameterBlocks
{
    /// <summary>
    /// An amplifier's install state change, with the amplifier's RF, slave and amp index.
    /// </summary>
    public class ModuleStateChangedArgs : EventArgs
    {
        public ModuleStateChangedArgs(ModuleInstallState previousState, ModuleInstallState actualState, int rFIndex, int slaveIndex, int ampIndex)
        {
            PreviousState = previousState;
            ActualState = actualState;
            RFIndex = rFIndex;
            SlaveIndex = slaveIndex;
            AmpIndex = ampIndex;
        }

        public ModuleInstallState PreviousState { get; protected set; }
        public ModuleInstallState ActualState { get; protected set; }
        public int RFIndex { get; protected set; }
        public int SlaveIndex { get; protected set; }
        public int AmpIndex { get; protected set; }
    }

    /// <summary>
    /// Argument type of AmplifiersTable.OnParameterValueChanged.
    /// </summary>
    public class ParameterValueChangedArgs : EventArgs
    {
    }
}
