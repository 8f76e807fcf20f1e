/*
 * Holds the state of an error-log filter, namely a checklist of alarm names, an Any/All mode and
 * an optional date range, and applies it to a list of ErrorItem entries. Property setters raise
 * change notifications through the base class so bound controls update. FilterErrorHistory first
 * narrows by date when that filter is on, then keeps items whose alarm lists show the checked
 * names as active, using the static FilterAny or FilterAll tests. ValidateFilters marks each
 * checklist entry as supported or not with the predicate given at construction, running on the WPF
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommonDeviceModules.Views;

namespace DEVICE_BRTL44
{
    public class ErrorLogFilterView : CommonHelpers.NormalNotify
    {
        /// <summary>
        /// Decides per alarm name whether it is supported; it defaults to accepting every name.
        /// </summary>
        protected Func<string, bool> _isParameterSupported;

        /// <summary>
        /// Holds "Any" and "All"; FilterErrorHistory compares the mode only with "Any", so any
        /// other text acts as All.
        /// </summary>
        public List<string> _modes;
        public ObservableCollection<ErrorFilterItem> _filterItems;
        private bool _dateFilterEnabled;

        /// <summary>
        /// Field initializers run at construction, so the default range is the 30 days up to the
        /// moment the object was created, not up to when filtering runs.
        /// </summary>
        public DateTime _startDate = DateTime.Now.AddDays(-30);
        public DateTime _stopDate = DateTime.Now;
        protected string _filterMode;

        /// <summary>
        /// Builds the modes and the checklist; _modes must be filled before _filterMode takes its
        /// first entry, "Any".
        /// </summary>
        public ErrorLogFilterView(Func<string, bool> isParameterSupported = null)
        {
            _isParameterSupported = isParameterSupported ?? (x => true);
            _modes = new List<string>();
            _modes.Add("Any");
            _modes.Add("All");
            _filterMode = _modes[0];
            InitFilterItems();
        }

        /// <summary>
        /// Returns the same list instance, not a copy.
        /// </summary>
        public List<string> Modes
        {
            get
            {
                return _modes;
            }
        }

        /// <summary>
        /// Filled once in the constructor; this property itself raises no change notification.
        /// </summary>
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
                // Setters notify on every assignment, even when the value is unchanged.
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
                // Read by FilterErrorHistory; while it is off, the start and stop dates are
                // ignored.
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

        private void InitFilterItems()
        {
            // Each label is compared with ErrorItem alarm names by exact, case-sensitive equality
            // during filtering, so a label must match those names character for character to ever
            // select anything.
            _filterItems = new ObservableCollection<ErrorFilterItem>();
            _filterItems.Add(new ErrorFilterItem("External Alarm 1"));
            _filterItems.Add(new ErrorFilterItem("External Alarm 2"));
            _filterItems.Add(new ErrorFilterItem("External Alarm 3"));
            _filterItems.Add(new ErrorFilterItem("External Alarm 4"));
            _filterItems.Add(new ErrorFilterItem("Tamper"));
            _filterItems.Add(new ErrorFilterItem("Center Supply Voltage"));
            _filterItems.Add(new ErrorFilterItem("Center Supply Current"));
            _filterItems.Add(new ErrorFilterItem("Fan Error"));
            _filterItems.Add(new ErrorFilterItem("Modem"));
            _filterItems.Add(new ErrorFilterItem("Downlink Low Power"));
            _filterItems.Add(new ErrorFilterItem("Uplink Supply Voltage"));
            _filterItems.Add(new ErrorFilterItem("Downlink Supply Voltage"));
            _filterItems.Add(new ErrorFilterItem("Uplink SAW Current"));
            _filterItems.Add(new ErrorFilterItem("Downlink SAW Current"));
            _filterItems.Add(new ErrorFilterItem("Uplink Module PAM Current"));
            _filterItems.Add(new ErrorFilterItem("Downlink Module PAM Current"));
            _filterItems.Add(new ErrorFilterItem("Uplink Overdrive (over 30 min)"));
            _filterItems.Add(new ErrorFilterItem("Downlink Overdrive (over 30 min)"));
            _filterItems.Add(new ErrorFilterItem("Uplink Overpower"));
            _filterItems.Add(new ErrorFilterItem("Downlink Overpower"));
            _filterItems.Add(new ErrorFilterItem("Uplink VSWR"));
            _filterItems.Add(new ErrorFilterItem("Downlink VSWR"));
            _filterItems.Add(new ErrorFilterItem("Uplink Temperature"));
            _filterItems.Add(new ErrorFilterItem("Downlink Temperature"));
            _filterItems.Add(new ErrorFilterItem("Uplink Synthesizer"));
            _filterItems.Add(new ErrorFilterItem("Downlink Synthesizer"));
            _filterItems.Add(new ErrorFilterItem("Uplink RF Stage Overdrive"));
            _filterItems.Add(new ErrorFilterItem("Downlink RF Stage Overdrive"));
            _filterItems.Add(new ErrorFilterItem("Low Battery Voltage"));
            _filterItems.Add(new ErrorFilterItem("Low Main Supply Voltage"));
            _filterItems.Add(new ErrorFilterItem("Error Log Full"));
            _filterItems.Add(new ErrorFilterItem("Uplink SDR Current"));
            _filterItems.Add(new ErrorFilterItem("Uplink SDR Temperature"));
            _filterItems.Add(new ErrorFilterItem("Uplink SDR Overdrive"));
            _filterItems.Add(new ErrorFilterItem("Uplink SDR FPGA Error"));
            _filterItems.Add(new ErrorFilterItem("Downlink SDR Current"));
            _filterItems.Add(new ErrorFilterItem("Downlink SDR Temperature"));
            _filterItems.Add(new ErrorFilterItem("Downlink SDR Overdrive"));
            _filterItems.Add(new ErrorFilterItem("Downlink SDR FPGA Error"));
            _filterItems.Add(new ErrorFilterItem("Channel01 Low Power"));
            _filterItems.Add(new ErrorFilterItem("Channel02 Low Power"));
            _filterItems.Add(new ErrorFilterItem("Channel03 Low Power"));
            _filterItems.Add(new ErrorFilterItem("Channel04 Low Power"));
            _filterItems.Add(new ErrorFilterItem("Channel05 Low Power"));
            _filterItems.Add(new ErrorFilterItem("Channel06 Low Power"));
            _filterItems.Add(new ErrorFilterItem("Channel07 Low Power"));
            _filterItems.Add(new ErrorFilterItem("Channel08 Low Power"));
            _filterItems.Add(new ErrorFilterItem("Band Low Power"));
            _filterItems.Add(new ErrorFilterItem("RF State"));
            _filterItems.Add(new ErrorFilterItem("PAM state UL"));
            _filterItems.Add(new ErrorFilterItem("PAM state DL"));
            _filterItems.Add(new ErrorFilterItem("Adaptive Gain"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable BAND"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable CH01"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable CH02"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable CH03"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable CH04"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable CH05"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable CH06"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable CH07"));
            _filterItems.Add(new ErrorFilterItem("SDR Filter Enable CH08"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State BAND Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH01 Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH02 Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH03 Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH04 Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH05 Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH06 Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH07 Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH08 Uplink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State BAND Downlink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH01 Downlink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH02 Downlink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH03 Downlink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH04 Downlink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH05 Downlink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH06 Downlink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH07 Downlink"));
            _filterItems.Add(new ErrorFilterItem("SDR Mute State CH08 Downlink"));
        }

        public void ValidateFilters()
        {
            // BeginInvoke queues the update on the UI thread and returns at once, so IsSupported
            // may not be set yet when this method returns; Application.Current must exist.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // ToList copies the collection so ForEach can be used; each item's AlarmName is
                // passed to the predicate.
                FilterItems.ToList().ForEach(x => x.IsSupported = _isParameterSupported.Invoke(x.AlarmName));
            }));
        }

        public void ResetFilters()
        {
            // Unchecks every item and turns off the date filter through its property, so a
            // notification is raised; the dates and the mode keep their values.
            FilterItems.ToList().ForEach(x => x.IsChecked = false);
            DateFilterEnabled = false;
        }

        /// <summary>
        /// Applies the static per-item FilterAll to each alarm and returns a new list.
        /// </summary>
        protected List<ErrorItem> FilterAll(List<ErrorItem> alarms, List<ErrorFilterItem> filters)
        {
            return alarms.Where(x => FilterAll(x, filters)).ToList();
        }

        /// <summary>
        /// Same as the list FilterAll above, using the per-item FilterAny test.
        /// </summary>
        protected List<ErrorItem> FilterAny(List<ErrorItem> alarms, List<ErrorFilterItem> filters)
        {
            return alarms.Where(x => FilterAny(x, filters)).ToList();
        }

        public List<ErrorItem> FilterErrorHistory(List<ErrorItem> originalCollection)
        {
            List<ErrorItem> filteredItems = new List<ErrorItem>();

            List<ErrorItem> filteredByDate = new List<ErrorItem>();

            // Only checked items become conditions.
            List<ErrorFilterItem> filterConditions = _filterItems.Where(x => x.IsChecked == true).ToList();

            if (DateFilterEnabled) 
            {
                // Both bounds are exclusive, so an entry stamped exactly at StartDate or StopDate
                // is dropped; DateTime.Parse uses the current culture and throws FormatException
                // on a timestamp it cannot read.
                filteredByDate.AddRange(originalCollection.Where(x => DateTime.Parse(x.Timestamp) > StartDate && DateTime.Parse(x.Timestamp) < StopDate).ToList());
            }

            if (filterConditions.Count() > 0)
            {
                // The alarm conditions run on the date-filtered list when the date filter is on,
                // so an item must pass both filters.
                List<ErrorItem> baseItems = DateFilterEnabled ? filteredByDate : originalCollection;
                // Example: with "Fan Error" and "Tamper" checked, Any keeps entries with either
                // alarm active, and All keeps only entries with both active.
                if (FilterMode.Equals("Any"))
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
            // Every path returns a new list, never the caller's collection itself, so the caller
            // may change the result freely.
            return filteredItems;
        }

        /// <summary>
        /// Starts true, so an empty condition list accepts every item. For each condition it looks
        /// in all six alarm lists for an entry with that name and a non-zero AlarmState; the single
        /// | evaluates all six scans instead of stopping at the first hit. The loop stops at the
        /// first condition not found. Example: with conditions A and B, an item with A active in
        /// AlarmValues and B only at state 0 in DKFUpValues gives true for A and false for B, so
        /// the result is false.
        /// </summary>
        internal static bool FilterAll(ErrorItem item, List<ErrorFilterItem> conditions)
        {
            bool condition = true;
            foreach(ErrorFilterItem elements in conditions)
            {
                condition &= item.AlarmValues.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFUpValues.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFDownValues.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFValues1.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFValues2.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0)|
                    item.DKFValues3.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0);
                if (condition == false) 
                {
                    break;
                }
            }
            return condition;
        }

        /// <summary>
        /// Starts false, so an empty condition list rejects every item; a condition matches when
        /// any of the six lists has an entry with that name and a non-zero AlarmState. The loop
        /// keeps going after the first match, so all conditions are scanned each time, though the
        /// result cannot turn false again.
        /// </summary>
        internal static bool FilterAny(ErrorItem item, List<ErrorFilterItem> conditions)
        {
            bool condition = false;
            foreach (ErrorFilterItem elements in conditions)
            {
                condition |= item.AlarmValues.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFUpValues.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFDownValues.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFValues1.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFValues2.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0) |
                    item.DKFValues3.Any(x => x.AlarmName == elements.AlarmName && x.AlarmState != 0);
            }
            return condition;
        }
    }
}
