/*
 * Holds four amplifier slots keyed 1–4. Each slot is filled from the lookup delegate at
 * construction, and later a module can be swapped in or a slot enabled by index. Module swaps run
 * through the WPF application dispatcher, while status changes set IsEnabled on the calling
 * thread. Indices outside 1–4 are ignored by both methods.
 */
using EllaNix;
using CommonDeviceModules.SubModules;
using CommonHelpers;
using CommonHelpers.ViewHelpers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRVF12.ViewModels
{
    public class AmplifiersViewModel : NormalNotify
    {
        protected Func<int, ISubModule> _getAmp;

        protected Dictionary<int, AmplifierViewModel> _ampViewModels;

        public AmplifiersViewModel(Func<int, ISubModule> getAmp)
        {
            Amp1 = new AmplifierViewModel();
            Amp2 = new AmplifierViewModel();
            Amp3 = new AmplifierViewModel();
            Amp4 = new AmplifierViewModel();

            _ampViewModels = new Dictionary<int, AmplifierViewModel>();
            _ampViewModels.Add(1, Amp1);
            _ampViewModels.Add(2, Amp2);
            _ampViewModels.Add(3, Amp3);
            _ampViewModels.Add(4, Amp4);

            _getAmp = getAmp;
            InitAmps();
        }

        public AmplifierViewModel Amp1 { get; protected set; }
        public AmplifierViewModel Amp2 { get; protected set; }
        public AmplifierViewModel Amp3 { get; protected set; }
        public AmplifierViewModel Amp4 { get; protected set; }

        protected void InitAmps()
        {
            // Runs from 1 to Count, which is 1–4. A null delegate or a null module leaves that
            // slot's control unchanged and hidden. Every slot is then disabled until RefreshStatus
            // enables it.
            for (int ampIndex = 1; ampIndex < _ampViewModels.Count + 1; ampIndex++)
            {
                RefreshModule(ampIndex, _getAmp?.Invoke(ampIndex));
                if (_ampViewModels.ContainsKey(ampIndex))
                {
                    _ampViewModels[ampIndex].AmpView.IsEnabled = false;
                }
            }
        }

        public void RefreshModule(int ampIndex, ISubModule newModule)
        {
            if (_ampViewModels.ContainsKey(ampIndex))
            {
                // Dispatcher.Invoke blocks the caller until the swap has run on the UI thread.
                // Application.Current must be set.
                System.Windows.Application.Current.Dispatcher.Invoke(() => { _ampViewModels[ampIndex].ChangeModule(newModule); });
            }
        }

        public void RefreshStatus(int ampIndex, ModuleInstallState installState)
        {
            // Only Ok and Lost enable the slot, and every other install state disables it.
            bool isEnabled = (installState == ModuleInstallState.Ok || installState == ModuleInstallState.Lost);

            if (_ampViewModels.ContainsKey(ampIndex))
            {
                _ampViewModels[ampIndex].AmpView.IsEnabled = isEnabled;
            }
        }
    }
}
