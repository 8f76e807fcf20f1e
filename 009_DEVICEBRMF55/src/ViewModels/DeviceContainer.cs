/*
 * View-model node for a tree of devices. It holds display text, visibility, a health status and a
 * system state, and each setter raises a change notification so bound views refresh.
 * HandleSystemState maps a module table install state onto SysState. HandleExpnaderVisibility
 * shows this node's expander only while at least one child row is visible.
 */
using System;
using System.Collections.ObjectModel;
using CommonHelpers;
using System.Windows;


namespace DEVICE_BRMF55.ViewModels
{
    public class DeviceContainer : NormalNotify
    {
        public enum SystemState
        {
            New,
            Lost,
            Normal
        }

        public enum DeviceStatus
        {
            Unknown,
            Ok,
            Error
        }

        private String _deviceType;
        private String _serialNumber;
        private String _iden;
        private Visibility _itemVisible;
        private Visibility _expanderVisible;
        private ObservableCollection<DeviceContainer> _children;
        /// <summary>
        /// Starts as Unknown, the enum's first member, until a caller sets it.
        /// </summary>
        private DeviceStatus _devStatus;
        /// <summary>
        /// Starts as New, the enum's first member, until HandleSystemState or a caller sets it.
        /// </summary>
        private SystemState _sysState;
        private Object _deviceModel;


        /// <summary>
        /// The children collection and the model are kept by reference, so the caller's later
        /// changes to the collection show through Children. The two indices cannot change after
        /// construction.
        /// </summary>
        public DeviceContainer(ObservableCollection<DeviceContainer> children, Object deviceModel, int rfIndex, int slaveIndex)
        {
            RFIndex = rfIndex;
            Slaveindex = slaveIndex;
            _children = children;
            _deviceModel = deviceModel;
        }

        public String DeviceType
        {
            get { return _deviceType; }
            set
            {
                _deviceType = value;
                // The name passed must match the property name exactly, or bindings to it stop
                // refreshing. The same holds for every setter here.
                OnPropertyChanged("DeviceType");
            }
        }

        public String SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                _serialNumber = value;
                OnPropertyChanged("SerialNumber");
            }
        }

        public String Iden
        {
            get { return _iden; }
            set
            {
                _iden = value;
                OnPropertyChanged("Iden");
            }
        }

        public Visibility ItemVisible
        {
            get { return _itemVisible; }
            set
            {
                _itemVisible = value;
                OnPropertyChanged("ItemVisible");
            }
        }

        public Visibility ExpanderVisible
        {
            get { return _expanderVisible; }
            set
            {
                _expanderVisible = value;
                OnPropertyChanged("ExpanderVisible");
            }
        }

        public int RFIndex { get; protected set; }

        public int Slaveindex { get; protected set; }

        public ObservableCollection<DeviceContainer> Children
        {
            get { return _children; }
        }

        public DeviceStatus DevStatus
        {
            get { return _devStatus; }
            set
            {
                _devStatus = value;
                OnPropertyChanged("DevStatus");
            }
        }

        public SystemState SysState
        {
            get { return _sysState; }
            set
            {
                _sysState = value;
                OnPropertyChanged("SysState");
            }
        }

        public Object DeviceModel
        {
            get { return _deviceModel; }
        }

        /// <summary>
        /// Visible as soon as any child is Visible. It is Collapsed when there are no children, an
        /// empty list, or only hidden rows. A child whose ItemVisible was never set counts as
        /// visible, because Visibility.Visible is the enum's zero value.
        /// </summary>
        public void HandleExpnaderVisibility()
        {
            if (Children == null)
            {
                ExpanderVisible = Visibility.Collapsed;
                return;
            }

            foreach (DeviceContainer child in Children)
            {
                if (child.ItemVisible == Visibility.Visible)
                {
                    ExpanderVisible = Visibility.Visible;
                    return;
                }
            }

            ExpanderVisible = Visibility.Collapsed;
        }


        public void HandleSystemState(ModulesTable.ModuleInstallState installState)
        {

            // NotPresent and Lost both become Lost, Ok becomes Normal and New stays New. Any other
            // value leaves SysState unchanged, since there is no default case.
            switch (installState)
            {
                case ModulesTable.ModuleInstallState.NotPresent:
                    SysState = SystemState.Lost;
                    break;
                case ModulesTable.ModuleInstallState.Ok:
                    SysState = SystemState.Normal;
                    break;
                case ModulesTable.ModuleInstallState.Lost:
                    SysState = SystemState.Lost;
                    break;
                case ModulesTable.ModuleInstallState.New:
                    SysState = SystemState.New;
                    break;
            }

        
        }
        
    }


}
