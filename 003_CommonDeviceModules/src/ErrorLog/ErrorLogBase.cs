// The shared error-log base: 006's DEVICE_BRDF38 ErrorHistory/ErrorLogBase with entries as IErrorEntry (the form 009 and 029 build on).
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace CommonDeviceModules.ErrorLog
{
    /// <summary>
    /// Progress snapshot for FetchProgresChanged: CurrentValue out of ProgressMax items done. In
    /// ErrorLogDirect.FetchTable each entry counts seven fields, so 10 entries report 1 to 70.
    /// </summary>
    public class FetchProgressChangedEventArgs : EventArgs
    {
        public FetchProgressChangedEventArgs(int progressMax, int currentValue)
        {
            ProgressMax = progressMax;
            CurrentValue = currentValue;
        }

        public int ProgressMax { get; protected set; }
        public int CurrentValue { get; protected set; }
    }

    /// <summary>
    /// Result of one table fetch, passed to DataFetchCompleted. ErrorEntries is null when
    /// ErrorLogDirect's read fails. FetchTime is the local time the fetch ended.
    /// </summary>
    public class FetchEventArgs : EventArgs
    {
        public FetchEventArgs(List<IErrorEntry> errorEntries, DateTime fetchTime)
        {
            ErrorEntries = errorEntries;
            FetchTime = fetchTime;
        }



        public List<IErrorEntry> ErrorEntries { get; protected set; }
        public DateTime FetchTime { get; protected set; }
    }

    /// <summary>
    /// Base for parameter blocks that read a device's error history over SNMP. Subclasses create
    /// the SNMPCommandField members in InitFields and implement FetchTable. Callers record a
    /// request with RequestTableFetch; FetchTable then performs it and reports through the two
    /// events.
    /// </summary>
    public abstract class ErrorLogBase : DevParamBlock
    {
        /// <summary>
        /// Kept so each ErrorEntry a subclass builds gets the same connection parameters.
        /// </summary>
        protected Dictionary<string, string> _connectionParameters;
        /// <summary>
        /// Delegates that do the actual SNMP read and write. A null ReadList makes
        /// ErrorLogDirect.FetchTable report failure.
        /// </summary>
        protected ReadList _readList;
        protected SetField _setField;
        /// <summary>
        /// Both stay 0 when the shorter constructor is used.
        /// </summary>
        protected int _rfIndex;
        protected int _slaveIndex;
        /// <summary>
        /// Entry type byte layout: bit 4 (0x10) flags a reset, and the low four bits (0x0F) hold
        /// the ErrorLogType value.
        /// </summary>
        public const int ResetBitMask = 0x10;
        public const int EntryTypemask = 0x0F;

        /// <summary>
        /// Lower bound on the row count HandleVariablehistoryTable accepts. As an int field it
        /// starts at 0.
        /// </summary>
        protected int _minEntries;

        /// <summary>
        /// Set by RequestTableFetch and cleared by FetchTable, so each request yields at most one
        /// fetch.
        /// </summary>
        protected bool _fetchTable;
        /// <summary>
        /// Requested row count; 0 means every row the device reports.
        /// </summary>
        protected int _numberOfEntries;

        private const int _blockSize = 5;


        #region Fields
        protected SNMPCommandField _historyDateTime;
        protected SNMPCommandField _numberOfVars;
        protected SNMPCommandField _clearHistory;
        protected SNMPCommandField _heartbeatEnable;
        protected SNMPCommandField _heartbeatInterval;
        protected SNMPCommandField _alarmInterval;
        protected SNMPCommandField _queryStartIndex;
        protected SNMPCommandField _currentIndex;
        #endregion


        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        /// <summary>
        /// Upper bound on rows; HandleVariablehistoryTable returns no rows when the count exceeds
        /// it.
        /// </summary>
        protected int _maxValueEntries = 1000;


        protected ErrorLogBase(ReadList readList, SetField setfield, Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _readList = readList;
            _setField = setfield;
            _connectionParameters = parameters;
        }

        protected ErrorLogBase(int rfIndex, int slaveIndex, ReadList readList, SetField setfield, Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _readList = readList;
            _setField = setfield;
            _connectionParameters = parameters;
        }


        #region Events

        /// <summary>
        /// Raised once per performed fetch, with null entries when the read failed.
        /// </summary>
        public event EventHandler<FetchEventArgs> DataFetchCompleted;

        /// <summary>
        /// Called from ReadList's per-field callback to report how many fields have been read.
        /// </summary>
        protected void OnFetchProgresChanged(int progressMax, int currentProgressValue)
        {
            FetchProgresChanged?.Invoke(this, new FetchProgressChangedEventArgs(progressMax, currentProgressValue));
        }


        /// <summary>
        /// Raises DataFetchCompleted. ErrorLogDirect calls it once per fetch, on both success and
        /// failure.
        /// </summary>
        protected virtual void OnFetchCompleted(List<IErrorEntry> entries, DateTime fetchTime)
        {
            DataFetchCompleted?.Invoke(this, new FetchEventArgs(entries, fetchTime));
        }

        public event EventHandler<FetchProgressChangedEventArgs> FetchProgresChanged;

        #endregion


        #region Properties


        /// <summary>
        /// These getters expose the fields a subclass builds in InitFields. Any field a subclass
        /// does not create returns null.
        /// </summary>
        public SNMPCommandField HistoryDateTime
        {
            get
            {
                return _historyDateTime;
            }
        }

        public SNMPCommandField NumberOfVars
        {
            get
            {
                return _numberOfVars;
            }
        }

        public SNMPCommandField ClearHistory
        {
            get
            {
                return _clearHistory;
            }
        }

        public SNMPCommandField HeartbeatEnable
        {
            get
            {
                return _heartbeatEnable;
            }
        }

        public SNMPCommandField HeartbeatInterval
        {
            get
            {
                return _heartbeatInterval;
            }
        }

        public SNMPCommandField AlarmInterval
        {
            get
            {
                return _alarmInterval;
            }
        }

        public SNMPCommandField QueryStartIndex
        {
            get
            {
                return _queryStartIndex;
            }
        }

        public SNMPCommandField CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
        }

        #endregion

        /// <summary>
        /// Only records the request; the SNMP traffic happens on the next FetchTable call. A count
        /// of 0, or one at least as large as the device's entry count, fetches all rows.
        /// </summary>
        public virtual void RequestTableFetch(int numberOfEntries = 0)
        {
            _fetchTable = true;
            _numberOfEntries = numberOfEntries;
        }

        /// <summary>
        /// Builds a display label from an entry type byte. Example: 0x14 has the reset bit and type
        /// 4, giving " Changed ,Reset"; 0x13 has the unnamed type 3, giving " Reset"; 0x02 gives "
        /// New". The result always starts with a space.
        /// </summary>
        public string GetLogType(int type)
        {
            bool resetBit = (type & ResetBitMask) != 0;


            string typeText = "";
            int realType = type & EntryTypemask;

            // Only the values defined in ErrorLogType get a name; 3 and 6 to 15 give an empty type
            // text.
            switch (realType)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 5:
                    typeText = ((ErrorLogType)realType).ToString();
                    break;

                default:
                    typeText = "";
                    break;
            }

            // The separator appears only when both a type name and the reset flag are present.
            string sep = !string.IsNullOrEmpty(typeText) & resetBit ? " ," : "";

            return " " + typeText + sep + (resetBit ? "Reset" : "");
        }

        /// <summary>
        /// Performs a fetch requested through RequestTableFetch. ErrorLogDirect returns true only
        /// when the device read succeeded.
        /// </summary>
        public abstract bool FetchTable();




        /// <summary>
        /// Sets AlarmState on each item in place, from the bit at its AlarmIndex in momalarm parsed
        /// as an unsigned integer, and returns that same list. If momalarm does not parse, items
        /// keep their old state.
        /// </summary>
        public List<CommonDeviceModules.AlarmMask.AlarmItem> GetAlarmStateList(List<CommonDeviceModules.AlarmMask.AlarmItem> alarmList, string momalarm)
        {
            List<CommonDeviceModules.AlarmMask.AlarmItem> alarms = alarmList;

            uint alarmState = 0;

            if (uint.TryParse(momalarm, out alarmState))
                foreach (CommonDeviceModules.AlarmMask.AlarmItem item in alarms)
                {
                    item.AlarmState = HelperClass.BitFromUInt32(alarmState, item.AlarmIndex) ? (int)AlarmMask.AlarmClass.Alarm : (int)AlarmMask.AlarmClass.None;
                }
            return alarms;
        }

        /// <summary>
        /// Flattens FieldList into SNMP objects: each field's main object, then its Ini and Fac
        /// objects when present. The result can therefore be longer than the field count.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                result.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null) result.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null) result.Add(item.SNMPObjectFac);
            }

            return result;
        }

        /// <summary>
        /// Syncs every field with the given flags and always reports success.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var cmdfield in FieldList)
            {
                cmdfield.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Always returns an empty list, so this block adds no fields to configuration lists.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            return result;
        }
    }
}
