/*
 * Filters the error history by a date range and by the alarm types checked in the filter list.
 * Each history item is tested against its master alarm list and its eight RF alarm lists. In "Any"
 * mode an item stays if any checked alarm is active in one list. In "All" mode it stays only if a
 * single list holds every checked alarm. The overridden entry points cast IErrorItem elements to
 * ErrorItem, run the Internal methods, and cast the result back.
 */
using static CommonDeviceModules.AlarmMask;
using CommonDeviceModules.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static CommonDeviceModules.Views.ViewModelHelper;

namespace DEVICE_BRMF55.ViewModels.ErrorLog
{
    class MasterErrorLogFilterViewModel : ErrorLogFilterView
    {
        /// <summary>
        /// The filter items are built after the base constructor has run, so the checked list
        /// exists before any filtering.
        /// </summary>
        public MasterErrorLogFilterViewModel(ExecuteOnUIThread executeOnUIThread, Func<string, bool> isParameterSupported = null) : base(executeOnUIThread, isParameterSupported)
        {
            InitFilterItems();
        }
        /// <summary>
        /// The date filter is applied first, and the result then feeds the alarm-type filter. When
        /// neither filter is active, the returned list is the same instance that was passed in.
        /// </summary>
        protected List<ErrorItem> InternalFilterErrorHistory(List<ErrorItem> originalCollection)
        {
            List<ErrorItem> alarms = new List<ErrorItem>();
						List<ErrorItem> dateFilterList = new List<ErrorItem>();
						// Only checked entries take part. Their AlarmName is compared with
						// AlarmItem.AlarmName using case-sensitive string equality.
						List<ErrorFilterItem> conditions = _filterItems.Where(x => x.IsChecked).ToList();

            if(DateFilterEnabled)
            {
                // Both bounds are exclusive, so an entry stamped exactly at StartDate or StopDate
                // is dropped. DateTime.Parse uses the current culture and throws FormatException
                // on a timestamp it cannot read.
                dateFilterList.AddRange(originalCollection.Where(x => DateTime.Parse(x.Timestamp) > StartDate && DateTime.Parse(x.Timestamp) < StopDate).ToList());
            }

						// With no alarm type checked, the result is the date-filtered list, or the
						// whole history when the date filter is off.
						if (conditions.Count() > 0)
						{
								// With the date filter on, alarm types are matched only within the
								// dated entries.
								List<ErrorItem> temporyCollection = DateFilterEnabled ? dateFilterList :  originalCollection;

								// Only the exact text "Any" selects Any mode. Every other
								// FilterMode value, including unexpected ones, falls through to
								// All mode.
								if (FilterMode.Equals(nameof(ErrorFilterMode.Any)))
										alarms = InternalFilterAny(temporyCollection, conditions);
								else
										alarms = InternalFilterAll(temporyCollection, conditions);
						}
						else
								alarms = DateFilterEnabled ? dateFilterList : originalCollection;
            return alarms;
        }

        /// <summary>
        /// Cast throws InvalidCastException if any element is not an ErrorItem.
        /// </summary>
        public override List<IErrorItem> FilterErrorHistory(List<IErrorItem> originalCollection) 
        {
            List<ErrorItem> converted = originalCollection.Cast<ErrorItem>().ToList();
            return InternalFilterErrorHistory(converted).Cast<IErrorItem>().ToList();
        }
        /// <summary>
        /// True only when every filter name has an active entry (AlarmState not 0) in this one
        /// list. It stops at the first missing name, and it is true for an empty filter list.
        /// </summary>
        protected bool InternalContainsAll(List<AlarmItem> alarms , List<ErrorFilterItem> filters)
        {
            bool result = true;
            foreach (ErrorFilterItem condition in filters)
            {
                result &= alarms.Any(x => x.AlarmName == condition.AlarmName && x.AlarmState != 0);
                if (!result)
                    break;
            }
            return result;
        }
        /// <summary>
        /// All checked alarms must be active within the same list. For example, with Tamper and
        /// Temperature checked, an item with Tamper active in the master list and Temperature in
        /// RF2 is dropped. With no filters the loop never runs and every item is kept.
        /// </summary>
        protected List<ErrorItem> InternalFilterAll(List<ErrorItem> alarms, List<ErrorFilterItem> filters)
        {
            List<ErrorItem> finalresult = new List<ErrorItem>();
            finalresult = alarms.Where(item => { var conditions = filters; bool result = true;
                foreach (ErrorFilterItem condition in conditions)
                {
                    result &= InternalContainsAll(item.MasterAlarmValues, filters)
                                           || InternalContainsAll(item.RF1AlarmValues, filters)
                                           || InternalContainsAll(item.RF2AlarmValues, filters)
                                           || InternalContainsAll(item.RF3AlarmValues, filters)
                                           || InternalContainsAll(item.RF4AlarmValues, filters)
                                           || InternalContainsAll(item.RF5AlarmValues, filters)
                                           || InternalContainsAll(item.RF6AlarmValues, filters)
                                           || InternalContainsAll(item.RF7AlarmValues, filters)
                                           || InternalContainsAll(item.RF8AlarmValues, filters);
                    if (!result)
                        break;
                }
                return result; }).ToList(); //atleast one instance of AlarmItem for each type in filter collection
            return finalresult;
        }
     
        protected override List<IErrorItem> FilterAll(List<IErrorItem> alarms, List<ErrorFilterItem> filters)
        {
            List<ErrorItem> converted = alarms.Cast<ErrorItem>().ToList();
            return InternalFilterAll(converted,filters).Cast<IErrorItem>().ToList();
        }

        /// <summary>
        /// True as soon as one filter name has an active entry in this list. It is false for an
        /// empty filter list.
        /// </summary>
        protected bool InternalContainsAny(List<AlarmItem> alarms, List<ErrorFilterItem> filters)
        {   //atleast one instance of AlarmItem 
            bool result = false;
            foreach(ErrorFilterItem condition in filters)
            {
                result |= alarms.Any(x => x.AlarmName == condition.AlarmName && x.AlarmState != 0);
                if (result)
                    break;
            }
            
            return result;
        }

        /// <summary>
        /// An item is kept when any of its nine lists has any checked alarm active. With no
        /// filters, result stays false and nothing is kept.
        /// </summary>
        protected List<ErrorItem> InternalFilterAny(List<ErrorItem> alarms, List<ErrorFilterItem> filters)
        {
            List<ErrorItem> finalresult = new List<ErrorItem>();
            finalresult = alarms.Where(item =>
            {
                var conditions = filters; bool result = false; foreach (ErrorFilterItem condition in conditions)
                {
                    // The || chain stops at the first list that matches, so later lists are read
                    // only while earlier ones fail. Enumerable.Any throws on a null list that is
                    // reached.
                    result |= InternalContainsAny(item.MasterAlarmValues, filters)
                                           || InternalContainsAny(item.RF1AlarmValues, filters)
                                           || InternalContainsAny(item.RF2AlarmValues, filters)
                                           || InternalContainsAny(item.RF3AlarmValues, filters)
                                           || InternalContainsAny(item.RF4AlarmValues, filters)
                                           || InternalContainsAny(item.RF5AlarmValues, filters)
                                           || InternalContainsAny(item.RF6AlarmValues, filters)
                                           || InternalContainsAny(item.RF7AlarmValues, filters)
                                           || InternalContainsAny(item.RF8AlarmValues, filters);
                }
                return result; }).ToList();
            return finalresult;
        }

        protected override List<IErrorItem> FilterAny(List<IErrorItem> alarms, List<ErrorFilterItem> filters)
        {
            List<ErrorItem> converted = alarms.Cast<ErrorItem>().ToList();
            return InternalFilterAny(converted, filters).Cast<IErrorItem>().ToList();
        }

        /// <summary>
        /// Replaces any existing collection with a fresh, unchecked set, so earlier check states
        /// are lost. The names must match the AlarmName values in the history exactly.
        /// </summary>
        protected override void InitFilterItems()
        {
            _filterItems = new ObservableCollection<ErrorFilterItem>();
            _filterItems.Add(new ErrorFilterItem("External Alarm 1"));
            _filterItems.Add(new ErrorFilterItem("External Alarm 2"));
            _filterItems.Add(new ErrorFilterItem("External Alarm 3"));
            _filterItems.Add(new ErrorFilterItem("External Alarm 4"));
            _filterItems.Add(new ErrorFilterItem("Tamper"));
            _filterItems.Add(new ErrorFilterItem("Supply Current"));
            _filterItems.Add(new ErrorFilterItem("Optical Modem"));
            _filterItems.Add(new ErrorFilterItem("Supply Voltage"));
            _filterItems.Add(new ErrorFilterItem("Supply Voltage B"));
            _filterItems.Add(new ErrorFilterItem("System Config Error"));
            _filterItems.Add(new ErrorFilterItem("Temperature"));
            _filterItems.Add(new ErrorFilterItem("LD Alarm"));
            _filterItems.Add(new ErrorFilterItem("PD Alarm"));
            _filterItems.Add(new ErrorFilterItem("Forward Power"));
            _filterItems.Add(new ErrorFilterItem("Optical Modem"));
            _filterItems.Add(new ErrorFilterItem("AGC State"));
        }
    }
}
