using System;
using CommonHelpers;

namespace DEVICE_BRMF47.ViewModels
{

    public class InstallStateChangeArgs : EventArgs
    {
        public InstallStateChangeArgs(bool newInstallState)
        {
            NewInstallState = newInstallState;
        }
        public bool NewInstallState { get; protected set; }
    }
    public class ManualConfigItem : NormalNotify
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ManualConfigItem(ModulesTable.ModuleInfo sourceModule)
        {
            _sourceModule = sourceModule;
            
            // Placeholder values shown until UpdateRFLine fills the row.
            DeviceType = "BXXX99";
            DeviceSerial = "999";
        }
        private int _opticalAlarm;
        public int OpticalAlarm
        {
            get
            {
                return _opticalAlarm;
            }
            set
            {
                _opticalAlarm = value;
                OnPropertyChanged("OpticalAlarm");
            }
        }
        
        private string _deviceType;
        private ModulesTable.ModuleInfo _sourceModule;

        public string DeviceType
        {
            get
            {
                return _deviceType;
            }
            set
            {
                _deviceType = value;
                OnPropertyChanged("DeviceType");
            }
        }
        private string _deviceSerial;
        public string DeviceSerial
        {
            get
            {
                return _deviceSerial;
            }
            set
            {
                _deviceSerial = value;
                OnPropertyChanged("DeviceSerial");
            }
        }

        private string _packetLoss;
        public string PacketLoss
        {
            get
            {
                return _packetLoss;
            }
            set
            {
                _packetLoss = value;
                OnPropertyChanged("PacketLoss");
            }
        }

        private string _packetCount;

        public string PacketCount
        {
            get
            {
                return _packetCount;
            }
            set
            {
                _packetCount = value;
                OnPropertyChanged("PacketCount");
            }
        }
        private bool _isOpticalLossValid;

        public bool IsOpticalLossValid
        {
            get
            {
                return _isOpticalLossValid;
            }
            set
            {
                _isOpticalLossValid = value;
                OnPropertyChanged("IsOpticalLossValid");
            }
        }
        private string _opticalLoss;
        public string OpticalLoss
        {
            get
            {
                return _opticalLoss;
            }
            set
            {
                _opticalLoss = value;
                OnPropertyChanged("OpticalLoss");

                // Validity is recomputed on every assignment so the two properties never disagree.
                IsOpticalLossValid = IssOpticalLossValueValid(value);

            }
        }

        /// <summary>
        /// Null, empty, or any text containing "NOSUCH" in any casing counts as invalid; everything
        /// else, including "NA", counts as valid.
        /// </summary>
        protected bool IssOpticalLossValueValid(string opticalLossValue)
        {
            if (string.IsNullOrEmpty(opticalLossValue))
                return false;

            if (opticalLossValue.ToUpperInvariant().Contains("NOSUCH"))
                return false;

            return true;
        }
        private string _iden;
        public string Iden
        {
            get
            {
                return _iden;
            }
            set
            {
                _iden = value;
                OnPropertyChanged("Iden");
            }
        }
        private bool _configStoredMom;
        public bool ConfigStoredMom
        {
            get
            {
                return _configStoredMom;
            }
            set
            {
                _configStoredMom = value;
                OnPropertyChanged("ConfigStoredMom");
            }
        }
        private bool _configStored;
        public bool ConfigStored
        {
            get
            {
                return _configStored;
            }
            set
            {
                _configStored = value;
                OnPropertyChanged("ConfigStored");
            }
        }

        /// <summary>
        /// Although visually bound to memory config state, it belongs to a different section.
        /// </summary>
        private bool _configActual;
        public bool ConfigActual
        {
            get
            {
                return _configActual;
            }
            set
            {
                _configActual = value;
                OnPropertyChanged("ConfigActual");
            }
        }

        /// <summary>
        /// Changes only the source module's install state; the flags on this item change on the
        /// next refresh.
        /// </summary>
        public void ChangeConfigState(bool state)
        {
            _sourceModule.ChangeInstallState(state);
        }
    }
}
