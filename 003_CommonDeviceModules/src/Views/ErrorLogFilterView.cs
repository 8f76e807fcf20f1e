using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static CommonDeviceModules.Views.ViewModelHelper;

namespace CommonDeviceModules.Views
{
    /// <summary>
    /// View model for filtering an error log by alarm type and timestamp (019's, over IErrorItem).
    /// Checked alarms combine either as Any (at least one is active) or All (every one is active).
    /// A device's subclass builds the filter list and tests its own items' alarm values.
    /// </summary>
    public abstract class ErrorLogFilterView : CommonHelpers.NormalNotify
    {
        public enum ErrorFilterMode
        {
            Any,
            All
        }

        protected ExecuteOnUIThread _executeOnUIThread;

        /// <summary>
        /// Decides per alarm name whether the connected unit supports it. ValidateFilters writes
        /// the answer into each item's IsSupported.
        /// </summary>
        protected Func<string, bool> _isParameterSupported;

        public List<string> _modes;
        public ObservableCollection<ErrorFilterItem> _filterItems;
        private bool _dateFilterEnabled;

        /// <summary>
        /// The defaults cover the 30 days before construction. They are fixed when the view is
        /// created and do not move with the clock.
        /// </summary>
        public DateTime _startDate = DateTime.Now.AddDays(-30);
        public DateTime _stopDate = DateTime.Now;
        protected string _filterMode;

        /// <summary>
        /// The filter list is left to the subclass, which calls InitFilterItems in its own
        /// constructor.
        /// </summary>
        protected ErrorLogFilterView(ExecuteOnUIThread executeOnUIThread, Func<string, bool> isParameterSupported = null)
        {
            _executeOnUIThread = executeOnUIThread;
            // Without a predicate every alarm counts as supported.
            _isParameterSupported = isParameterSupported ?? (x => true);
            _modes = new List<string>();
            _modes.Add(nameof(ErrorFilterMode.Any));
            _modes.Add(nameof(ErrorFilterMode.All));
            // "Any" is the default mode. FilterErrorHistory treats every mode string other than
            // "Any" as All.
            _filterMode = _modes[0];
        }

        public List<string> Modes
        {
            get
            {
                return _modes;
            }
        }

        public ObservableCollection<ErrorFilterItem> FilterItems
        {
            get
            {
                return _filterItems;
            }
        }
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        public DateTime StopDate
        {
            get
            {
                return _stopDate;
            }
            set
            {
                _stopDate = value;
                OnPropertyChanged("StopDate");
            }
        }

        public bool DateFilterEnabled
        {
            get
            {
                return _dateFilterEnabled;
            }
            set
            {
                _dateFilterEnabled = value;
                OnPropertyChanged("DateFilterEnabled");
            }
        }

        public string FilterMode
        {
            get
            {
                return _filterMode;
            }
            set
            {
                _filterMode = value;
                OnPropertyChanged("FilterMode");
            }
        }

        /// <summary>
        /// Names must equal the alarm names of the device's error items exactly, because matching
        /// uses case-sensitive string equality.
        /// </summary>
        protected abstract void InitFilterItems();

        /// <summary>
        /// Queued through the UI-thread delegate given to the constructor. It returns before any
        /// IsSupported value is updated.
        /// </summary>
        public void ValidateFilters()
        {
            _executeOnUIThread(new Action(() =>
            {
                FilterItems.ToList().ForEach(x => x.IsSupported = _isParameterSupported.Invoke(x.AlarmName));
            }));
        }

        /// <summary>
        /// Clears the alarm checks and turns the date filter off. StartDate, StopDate and
        /// FilterMode keep their values.
        /// </summary>
        public void ResetFilters()
        {
            FilterItems.ToList().ForEach(x => x.IsChecked = false);
            DateFilterEnabled = false;
        }

        protected abstract List<IErrorItem> FilterAll(List<IErrorItem> alarms, List<ErrorFilterItem> filters);

        protected abstract List<IErrorItem> FilterAny(List<IErrorItem> alarms, List<ErrorFilterItem> filters);

        /// <summary>
        /// When enabled, the date range is applied first, and the checked alarm conditions then run
        /// on that result.
        /// </summary>
        public virtual List<IErrorItem> FilterErrorHistory(List<IErrorItem> originalCollection)
        {
            List<IErrorItem> filteredItems = new List<IErrorItem>();

            List<IErrorItem> filteredByDate = new List<IErrorItem>();

            // Only checked items act as conditions. Unchecked ones are ignored even if supported.
            List<ErrorFilterItem> filterConditions = _filterItems.Where(x => x.IsChecked == true).ToList();

            if (DateFilterEnabled)
            {
                // Both bounds are exclusive, so an entry stamped exactly at StartDate or StopDate
                // is dropped. Timestamps are parsed with the current culture, and an unparseable
                // one throws FormatException.
                filteredByDate.AddRange(originalCollection.Where(x => DateTime.Parse(x.Timestamp) > StartDate && DateTime.Parse(x.Timestamp) < StopDate).ToList());
            }

            if (filterConditions.Count() > 0)
            {
                // When the date filter is off, the alarm conditions run on the full collection.
                List<IErrorItem> baseItems = DateFilterEnabled ? filteredByDate : originalCollection;
                if (FilterMode.Equals(nameof(ErrorFilterMode.Any)))
                {
                    filteredItems = FilterAny(baseItems, filterConditions);
                }
                else
                {
                    filteredItems = FilterAll(baseItems, filterConditions);
                }
            }
            else
            {
                // With no alarm conditions, the result is the date-filtered list, or the full
                // collection when the date filter is off.
                filteredItems = DateFilterEnabled ? filteredByDate : originalCollection.ToList();
            }
            return filteredItems;
        }
    }
}
