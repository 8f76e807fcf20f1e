using CommonHelpers;

namespace CommonDeviceModules.Views
{
    /// <summary>
    /// One alarm type offered as an error-log filter (019's).
    /// </summary>
    public class ErrorFilterItem : NormalNotify {

        public ErrorFilterItem(string alarmName)
        {
            AlarmName = alarmName;
        }

        private bool _isChecked;

        public bool IsChecked {
            get { return _isChecked; }
            set {
                // Notifies on every set, even when unchanged.
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        private bool _isSupported = true;

        public bool IsSupported {
            get { return _isSupported; }
            set {
                _isSupported = value;
                OnPropertyChanged("IsSupported");
            }
        }

        protected string _alarmName;

        public string AlarmName {
            get { return _alarmName; }
            set {
                _alarmName = value;
                OnPropertyChanged("AlarmName");
            }
        }
    }
}
