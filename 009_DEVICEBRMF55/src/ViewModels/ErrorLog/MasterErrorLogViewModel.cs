/*
 * Turns error-history entries read from the master device into ErrorItem rows for the error-log
 * view. SyncAfterRead first ends the pending-fetch state and queues a clear of the displayed
 * collection on the UI dispatcher. It then builds every row on the calling thread, stores the full
 * list as the items source, and queues one add per row. Dispatcher.BeginInvoke runs callbacks of
 * equal priority in the order they were queued, so the clear runs before the adds queued later in
 * the same call.
 */
using CommonDeviceModules.ErrorLog;
using static CommonDeviceModules.AlarmMask;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CommonDeviceModules.Views;
using System.Windows;
using static CommonDeviceModules.Views.ViewModelHelper;

namespace DEVICE_BRMF55.ViewModels.ErrorLog
{
    /// <summary>
    /// Error-log view model for the master device. It adds only SyncAfterRead to the base, which
    /// fills the RF module alarm, value and status lists as well as the master alarm list.
    /// </summary>
    class MasterErrorLogViewModel : ErrorLogView<ErrorItem>
    {
        public MasterErrorLogViewModel(ExecuteOnUIThread executeOnUIThread, ErrorLogBase errorLog, ErrorLogFilterView filterView, GetDeviceInfo getDeviceDescription, Func<string, bool> isParameterSupported = null)
            : base(executeOnUIThread, errorLog, filterView, getDeviceDescription, isParameterSupported)
        {
        }

        /// <summary>
        /// Called when a history read finishes; fetchTime is not used here. With a null
        /// historyEntries the progress indicator is still hidden and the view is still cleared,
        /// while _historyItemsSource keeps whatever list it held before.
        /// </summary>
        public override void SyncAfterRead(List<IErrorEntry> historyEntries, DateTime fetchTime)
        {
            PendingFetchRequest = false;
            ProgressVisible = Visibility.Collapsed;
            // The clear is queued rather than run here so the bound collection is changed on the
            // UI thread. It may therefore run only after this method has returned.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _historyItems.Clear();
            }));
            if (historyEntries != null)
            {
                List<ErrorItem> list = new List<ErrorItem>();
                foreach (var entry in historyEntries)
                {
                    string recordID = entry.RecordID.FieldObject.MomText;
                    int type;
                    // If the type text does not parse, TryParse leaves type at 0, and 0 is what
                    // GetLogType receives.
                    int.TryParse(entry.Type.FieldObject.MomText, out type);
                    string typeName = ErrorHistory.GetLogType(type);
                    string timeStamt = entry.TimeStamp.FieldObject.MomText; ;

                    ErrorItem item = new ErrorItem(recordID, typeName, timeStamt, null);
                    // Each list is rebuilt by GetAlarmStateList from a text field of the entry.
                    // Every resulting alarm then gets IsSupported from the predicate, looked up by
                    // its AlarmName. The master list reads AlarmValue1, the RF alarm lists read
                    // AlarmValue2, and the RF value lists read AlarmValue3.
                    item.MasterAlarmValues = ErrorHistory.GetAlarmStateList(item.MasterAlarmValues, entry.AlarmValue1.FieldObject.MomText);
                    item.MasterAlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF1AlarmValues = ErrorHistory.GetAlarmStateList(item.RF1AlarmValues, entry.AlarmValue2.FieldObject.MomText);
                    item.RF1AlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF2AlarmValues = ErrorHistory.GetAlarmStateList(item.RF2AlarmValues, entry.AlarmValue2.FieldObject.MomText);
                    item.RF2AlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF3AlarmValues = ErrorHistory.GetAlarmStateList(item.RF3AlarmValues, entry.AlarmValue2.FieldObject.MomText);
                    item.RF3AlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF4AlarmValues = ErrorHistory.GetAlarmStateList(item.RF4AlarmValues, entry.AlarmValue2.FieldObject.MomText);
                    item.RF4AlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF5AlarmValues = ErrorHistory.GetAlarmStateList(item.RF5AlarmValues, entry.AlarmValue2.FieldObject.MomText);
                    item.RF5AlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF6AlarmValues = ErrorHistory.GetAlarmStateList(item.RF6AlarmValues, entry.AlarmValue2.FieldObject.MomText);
                    item.RF6AlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF7AlarmValues = ErrorHistory.GetAlarmStateList(item.RF7AlarmValues, entry.AlarmValue2.FieldObject.MomText);
                    item.RF7AlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF8AlarmValues = ErrorHistory.GetAlarmStateList(item.RF8AlarmValues, entry.AlarmValue2.FieldObject.MomText);
                    item.RF8AlarmValues.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));

                    item.RF1Values = ErrorHistory.GetAlarmStateList(item.RF1Values, entry.AlarmValue3.FieldObject.MomText);
                    item.RF1Values.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF2Values = ErrorHistory.GetAlarmStateList(item.RF2Values, entry.AlarmValue3.FieldObject.MomText);
                    item.RF2Values.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF3Values = ErrorHistory.GetAlarmStateList(item.RF3Values, entry.AlarmValue3.FieldObject.MomText);
                    item.RF3Values.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF4Values = ErrorHistory.GetAlarmStateList(item.RF4Values, entry.AlarmValue3.FieldObject.MomText);
                    item.RF4Values.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF5Values = ErrorHistory.GetAlarmStateList(item.RF5Values, entry.AlarmValue3.FieldObject.MomText);
                    item.RF5Values.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF6Values = ErrorHistory.GetAlarmStateList(item.RF6Values, entry.AlarmValue3.FieldObject.MomText);
                    item.RF6Values.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF7Values = ErrorHistory.GetAlarmStateList(item.RF7Values, entry.AlarmValue3.FieldObject.MomText);
                    item.RF7Values.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));
                    item.RF8Values = ErrorHistory.GetAlarmStateList(item.RF8Values, entry.AlarmValue3.FieldObject.MomText);
                    item.RF8Values.ForEach(x => x.IsSupported = _isParameterSupported(x.AlarmName));

                    // The RF module status list also comes from AlarmValue1. It is built through
                    // the device-specific ErrorLog type that ErrorHistory is cast to.
                    item.RFModulesStatus = (ErrorHistory as DEVICE_BRMF55.ErrorLog).GetRFStateList(item.RFModulesStatus, entry.AlarmValue1.FieldObject.MomText);
                    list.Add(item);
                }
                // The full list is stored before any queued add runs. Code that reads
                // _historyItemsSource sees every row at once, while _historyItems fills in as the
                // dispatcher works through the queue.
                _historyItemsSource = list;
                // Each lambda captures that pass's own item, because foreach declares a new
                // variable on every pass. One dispatcher call per row keeps every add on the UI
                // thread.
                foreach (var item in list)
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _historyItems.Add(item);
                    }));
            }
        }
    }
}
