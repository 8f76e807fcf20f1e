/*
 * One row of the manual configuration grid for one module slot. It holds display texts, an optical
 * alarm level and three configuration flags, and each setter raises a change notification.
 * ManualConfigView writes the values. ChangeConfigState is the only path back to the underlying
 * module: it passes the choice to the module table entry given at construction.
 */
using System;
using CommonHelpers;


namespace DEVICE_BRMF55.ViewModels
{
    public class ManualConfigItem : NormalNotify
    {
        private ModulesTable.ModuleInfo _sourceModule;
        /// <summary>
        /// ManualConfigView sets -1 for an absent slot, 2 when the slave's alarm flag is set, and 0
        /// otherwise.
        /// </summary>
        private int _opticalAlarm;
        private string _deviceType;
        private string _deviceSerial;
        private string _packetLoss;
        private string _packetCount;
        private string _opticalLoss;
        private string _iden;
        private Boolean _configStoredMom;
        /// <summary>
        /// The three flags are written together by SetconfigValues from the slot's install state.
        /// ConfigStored changes only on a forced sync.
        /// </summary>
        private Boolean _configStored;
        private Boolean _configActual;


        /// <summary>
        /// The placeholder type and serial remain until the view refreshes the row. A null module
        /// is accepted here, but ChangeConfigState would then throw.
        /// </summary>
        public ManualConfigItem(ModulesTable.ModuleInfo sourceModule)
        {
            _sourceModule = sourceModule;
            DeviceType = "BXXX99";
            DeviceSerial = "999";
        }

        public int OpticalAlarm
        {
            get { return _opticalAlarm; }
            set
            {
                _opticalAlarm = value;
                OnPropertyChanged("OpticalAlarm");
            }
        }

        public string DeviceType
        {
            get { return _deviceType; }
            set
            {
                _deviceType = value;
                OnPropertyChanged("DeviceType");
            }
        }

        public string DeviceSerial
        {
            get { return _deviceSerial; }
            set
            {
                _deviceSerial = value;
                OnPropertyChanged("DeviceSerial");
            }
        }

        public string PacketLoss
        {
            get { return _packetLoss; }
            set
            {
                _packetLoss = value;
                OnPropertyChanged("PacketLoss");
            }
        }

        public string PacketCount
        {
            get { return _packetCount; }
            set
            {
                _packetCount = value;
                OnPropertyChanged("PacketCount");
            }
        }

        public string OpticalLoss
        {
            get { return _opticalLoss; }
            set
            {
                _opticalLoss = value;
                OnPropertyChanged("OpticalLoss");
            }
        }
      

        public string Iden
        {
            get { return _iden; }
            set
            {
                _iden = value;
                OnPropertyChanged("Iden");
            }
        }

        public Boolean ConfigStoredMom
        {
            get { return _configStoredMom; }
            set
            {
                _configStoredMom = value;
                OnPropertyChanged("ConfigStoredMom");
            }
        }

        public Boolean ConfigStored
        {
            get { return _configStored; }
            set
            {
                _configStored = value;
                OnPropertyChanged("ConfigStored");
            }
        }

        public Boolean ConfigActual
        {
            get { return _configActual; }
            set
            {
                _configActual = value;
                OnPropertyChanged("ConfigActual");
            }
        }



        /// <summary>
        /// Only the module's install state changes here. This row's flags catch up on the next
        /// FillConfigInfo.
        /// </summary>
        public void ChangeConfigState(Boolean state)
        {
            _sourceModule.ChangeInstallState(state);
        }
    }
}
