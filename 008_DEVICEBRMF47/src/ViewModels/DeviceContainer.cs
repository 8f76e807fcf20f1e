/*
 * A tree node view model for a device list: each node holds display text, visibility flags, status
 * values and an optional list of child nodes. Each settable property raises a change notice
 * through OnPropertyChanged from NormalNotify, so bound UI can refresh. Children and the device
 * model are fixed at construction, while visibility and state are set later by callers.
 * HandleExpnaderVisibility derives the expander from the children's ItemVisible, so the children
 * should be updated before it runs.
 */
using System.Collections.ObjectModel;
using System.Windows;
using CommonHelpers;

namespace DEVICE_BRMF47.ViewModels
{
    public class DeviceContainer : NormalNotify
    {
        private string _deviceType;
        private string _serialNumber;
        private string _iden;
        private Visibility _itemVisible;
        private Visibility _expanderVisible;
        /// <summary>
        /// Holds the caller's collection reference itself, not a copy, so items the caller adds or
        /// removes later show up in Children.
        /// </summary>
        private ObservableCollection<DeviceContainer> _children;
        private DeviceStatus _devStatus;
        private SystemState _sysState;
        /// <summary>
        /// Typed as object, so it can carry any model; it can only be set through the constructor.
        /// </summary>
        private object _deviceModel;

        /// <summary>
        /// Children may be null; it is fixed here because Children has no setter.
        /// </summary>
        public DeviceContainer(ObservableCollection<DeviceContainer> children, object deviceModel, int rfIndex, int slaveIndex)
        {
            // Both indexes have protected setters, so after construction only this class or a
            // subclass can change them.
            RFIndex = rfIndex;
            Slaveindex = slaveIndex;
            _children = children;
            _deviceModel = deviceModel;
        }

        public string DeviceType
        {
            get
            {
                return _deviceType;
            }
            set
            {
                _deviceType = value;
                // The name string must match the property name exactly, or bindings will not
                // refresh. The setter notifies even when the value is unchanged.
                OnPropertyChanged("DeviceType");
            }
        }
        public string SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                _serialNumber = value;
                OnPropertyChanged("SerialNumber");
            }
        }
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
        /// <summary>
        /// Visible is the zero value of Visibility, so a new node starts visible until a caller
        /// sets this.
        /// </summary>
        public Visibility ItemVisible
        {
            get
            {
                return _itemVisible;
            }
            set
            {
                _itemVisible = value;
                OnPropertyChanged("ItemVisible");
            }
        }

        /// <summary>
        /// Also starts as Visible until HandleExpnaderVisibility runs, even for a node with no
        /// children.
        /// </summary>
        public Visibility ExpanderVisible
        {
            get
            {
                return _expanderVisible;
            }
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
            get
            {
                return _children;
            }
        }

        /// <summary>
        /// Starts as Unknown, the first member of DeviceStatus, until a caller assigns it.
        /// </summary>
        public DeviceStatus DevStatus
        {

            get
            {
                return _devStatus;
            }
            set
            {
                _devStatus = value;
                OnPropertyChanged("DevStatus");
            }
        }

        /// <summary>
        /// Starts as New, the first member of SystemState, until a caller or HandleSystemState
        /// assigns it.
        /// </summary>
        public SystemState SysState
        {
            get
            {
                return _sysState;
            }
            set
            {
                _sysState = value;
                OnPropertyChanged("SysState");
            }
        }

        public object DeviceModel
        {
            get
            {
                return _deviceModel;
            }
        }

        /// <summary>
        /// Shows the expander only if at least one child is visible. A null or empty child list
        /// collapses it.
        /// </summary>
        public void HandleExpnaderVisibility()
        {
            if (Children == null)
            {
                ExpanderVisible = Visibility.Collapsed;
                return;
            }

            // For example, children that are Collapsed then Visible make the loop stop at the
            // second one. An empty list skips the loop and falls through to Collapsed.
            foreach (var child in Children)
            {
                // at least one visible is ok
                if (child.ItemVisible == Visibility.Visible)
                {
                    ExpanderVisible = Visibility.Visible;
                    return;
                }
            }

            ExpanderVisible = Visibility.Collapsed;
        }

        // Assign system state by installed state
        public void HandleSystemState(ModulesTable.ModuleInstallState installState)
        {
            // NotPresent and Lost both map to Lost. Any other install state leaves SysState as it
            // was.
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

        /// <summary>
        /// Nested inside the class, so code elsewhere names it DeviceContainer.DeviceStatus.
        /// </summary>
        public enum DeviceStatus
        {
            Unknown,
            Ok,
            Error,
        }

        public enum SystemState
        {
            New,
            Lost,
            Normal,
        }
    }
}
