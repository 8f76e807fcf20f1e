/*
 * Wraps a device model object as a tree node that holds its child nodes and can be bound. Setting
 * either status property raises a change notification through the inherited OnPropertyChanged.
 */
using CommonHelpers;
using System.Collections.ObjectModel;

namespace OPTICAL_SLAVE.ViewModels
{
    public class DeviceContainer : NormalNotify
    {
        #region SystemStatus
        private ObservableCollection<DeviceContainer> _children;
        /// <summary>
        /// Starts as Ok, the enum's zero value, until DevStatus is set.
        /// </summary>
        private DeviceContainer.DeviceStatus _devStatus;
        /// <summary>
        /// Starts as New, the enum's zero value, until SysState is set.
        /// </summary>
        private DeviceContainer.SystemState _sysState;
        private object _deviceModel;

        public DeviceContainer(bool hasChild, ObservableCollection<DeviceContainer> children, object deviceModel)
        {
            // Stores the caller's collection itself, so later changes the caller makes to it show
            // up in Children.
            _children = children;
            _deviceModel = deviceModel;
        }

        public ObservableCollection<DeviceContainer> Children
        {
            get { return _children; }
        }

        public enum DeviceStatus
        {
            Ok = 0, Error = 1
        }

        public DeviceContainer.DeviceStatus DevStatus
        {
            get { return _devStatus; }
            // Raises the notification on every set, even when the value has not changed.
            set { _devStatus = value; this.OnPropertyChanged("DevStatus"); }
        }

        public enum SystemState
        {
            New = 0, Lost = 1, Normal = 2
        }

        public DeviceContainer.SystemState SysState
        {
            get { return _sysState; }
            set { _sysState = value; this.OnPropertyChanged("SysState"); }
        }

        public object DeviceModel
        {
            get { return _deviceModel; }
        }
        #endregion
    }
}
