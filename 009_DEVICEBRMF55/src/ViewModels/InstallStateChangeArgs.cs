/*
 * Event data carrying one Boolean install state, fixed at construction.
 */
using System;


namespace DEVICE_BRMF55.ViewModels
{
    public class InstallStateChangeArgs : EventArgs
    {
        public InstallStateChangeArgs(Boolean newInstallState)
        {
            NewInstallState = newInstallState;
        }

        public Boolean NewInstallState { get; protected set; }

    }
}
