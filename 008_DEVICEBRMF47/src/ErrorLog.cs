/*
 * Reads the device's error history table over SNMP and exposes the history settings (date/time,
 * clear, entry count, heartbeat and alarm repetition) as command fields. A caller first arms a
 * fetch with RequestTableFetch, and a later FetchTables call does the work. FetchTables reads the
 * entry count from NumberOfVars and builds one ErrorEntry per row through
 * HandleVariablehistoryTable. It hands all row fields to the injected read delegate and reports
 * the outcome through OnFetchCompleted. The remaining members report the settings fields to the
 * surrounding parameter-block framework and turn raw alarm values into per-item states or log-type
 * names.
 */
using System;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using MelveTro.SNMPChannel;
using CommonHelpers;
using CommonDeviceModules.ErrorLog;

namespace DEVICE_BRMF47
{
    public class ErrorLog: DevParamBlock
    {
        /// <summary>
        /// Optional callback that chooses the column layout in HandleVariablehistoryTable. A null
        /// callback counts as false.
        /// </summary>
        protected Func<bool>? _isOldFwVersion;
        /// <summary>
        /// Injected reader that receives every row field of a fetch in one list. FetchTables treats
        /// a true return as success. A null delegate counts as failure.
        /// </summary>
        protected Func<List<SNMPCommandField>, bool>? _readTables;
        protected Dictionary<string, string>? _connectionParameters;
        /// <summary>
        /// Lower bound on the row count HandleVariablehistoryTable will build. Nothing in this
        /// class assigns it, so it keeps the int default of 0.
        /// </summary>
        protected int _minEntries;
        private SNMPCommandField? _historyDateTime;
        private SNMPCommandField? _numberOfVars;
        private SNMPCommandField? _clearHistory;
        private SNMPCommandField? _heartbeatEnable;
        private SNMPCommandField? _heartbeatInterval;
        private SNMPCommandField? _alarmInterval;

        /// <summary>
        /// Set by RequestTableFetch and cleared by FetchTables, so each request is serviced by at
        /// most one fetch.
        /// </summary>
        protected bool _fetchTable;
        /// <summary>
        /// Requested row limit. Zero means "all rows the device reports". FetchTables resets it to
        /// 0 after use.
        /// </summary>
        protected int _numberOfEntries;
        /// <summary>
        /// Upper bound on the row count HandleVariablehistoryTable will build. A larger count
        /// produces no rows at all, rather than a truncated list.
        /// </summary>
        protected int _maxValueEntries = 1000;

        /// <summary>
        /// Two separate index sets, each starting at 0. This first set has gaps at 18 and 20, and
        /// the DKF set below skips 15.
        /// </summary>
        public const int EXT1 = 0;
        public const int EXT2 = 1;
        public const int EXT3 = 2;
        public const int EXT4 = 3;

        public const int TAMPER = 4;

        public const int SUPPLYVOLTAGE = 5;
        public const int SUPPLYCURRENT = 6;
        public const int FANERROR = 7;
        public const int MODEM = 8;
        public const int HLOWPOWER = 9;
        public const int LSUPPLYVOLTAGE = 10;
        public const int HSUPPLYVOLTAGE = 11;
        public const int LSAWCURRENT = 12;
        public const int HSAWCURRENT = 13;
        public const int LPAMCURRENT = 14;
        public const int HPAMCURRENT = 15;
        public const int LOVERDRIVEOVER30 = 16;
        public const int HOVERDRIVEOVER30 = 17;
        public const int HOVERPOWER = 19;
        public const int HVSWR = 21;
        public const int LTEMP = 22;
        public const int HTEMP = 23;
        public const int LSYNT = 24;
        public const int HSYNT = 25;
        public const int LOVERDRIVE = 26;
        public const int HOVERDRIVE = 27;
        public const int LOWBATTERY = 28;
        public const int LOWMAINSUPPLY = 29;

        public const int DKFCURRENT = 0;
        public const int DKFTEMPERATURE = 1;
        public const int DKFOVERDRIVE = 2;
        public const int DKFFPGAERROR = 3;
        public const int DKFCHLOWPOWER1 = 4;
        public const int DKFCHLOWPOWER2 = 5;
        public const int DKFCHLOWPOWER3 = 6;
        public const int DKFCHLOWPOWER4 = 7;
        public const int DKFCHLOWPOWER5 = 8;
        public const int DKFCHLOWPOWER6 = 9;
        public const int DKFCHLOWPOWER7 = 10;
        public const int DKFCHLOWPOWER8 = 11;
        public const int DKFBANDLOWPOWER = 12;
        public const int DKFCHLOWPOWER9 = 13;
        public const int DKFCHLOWPOWER10 = 14;
        public const int DKFCURRENTUP = 16;
        public const int DKFTEMPERATUREUP = 17;
        public const int DKFOVERDRIVEUP = 18;
        public const int DKFFPGAERRORUP = 19;

        /// <summary>
        /// Raised once per serviced fetch. It carries the entries and a timestamp on success, and
        /// null event args on failure.
        /// </summary>
        public event EventHandler<FetchEventArgs>? OnFetchCompleted;

        /// <summary>
        /// Stores the delegates and connection parameters before InitFields runs, because the
        /// entries created later reuse _connectionParameters.
        /// </summary>
        public ErrorLog(Func<List<SNMPCommandField>, bool>? readTables, Dictionary<string, string>? parameters, IParam? deviceparameters = null, Func<bool>? isOldFwVersion = null) : base(parameters, deviceparameters)
        {
            _maxValueEntries = 1000;
            _connectionParameters = parameters;
            _readTables = readTables;
            _isOldFwVersion = isOldFwVersion;
            InitFields(parameters);
        }

        public SNMPCommandField? HistoryDateTime { get { return _historyDateTime; } }
        public SNMPCommandField? NumberOfVars { get { return _numberOfVars; } }
        public SNMPCommandField? ClearHistory { get { return _clearHistory; } }
        public SNMPCommandField? HeartbeatEnable { get { return _heartbeatEnable; } }
        public SNMPCommandField? HeartbeatInterval { get { return _heartbeatInterval; } }
        public SNMPCommandField? AlarmInterval { get { return _alarmInterval; } }

        /// <summary>
        /// Only records the request. Nothing is read until FetchTables is called.
        /// </summary>
        public void RequestTableFetch(int numberOfEntries = 0)
        {

            _fetchTable = true;
            _numberOfEntries = numberOfEntries;
        }

        /// <summary>
        /// Returns true only when a pending request was read successfully. It returns false both
        /// when no request is pending and when the read fails. Only the failure case raises
        /// OnFetchCompleted, with null args.
        /// </summary>
        public bool FetchTables()
        {
            // Converts the device-reported count text to an int. Text that does not parse, such as
            // "abc", yields 0, which makes the fetch build no rows.
            int GetVarCount(string varCount)
            {
                int varCountInt = 0;
                if(int.TryParse(varCount, out varCountInt))
                    return varCountInt;
                else
                       return 0;
            }
            if(_fetchTable)
            {
                // Cleared before the read, so a failed read is not retried automatically. The
                // caller must request again.
                _fetchTable = false;
                List<SNMPCommandField> fieldlist = new List<SNMPCommandField>();
                int max = GetVarCount(_numberOfVars.FieldObject.MomText);
                // A positive request smaller than the device count wins; otherwise the full count
                // is used. Example with max 50: a request of 10 fetches 10, while a request of 0
                // or 80 fetches 50.
                int fetch = _numberOfEntries > 0 && _numberOfEntries < max ? _numberOfEntries : max;
                _numberOfEntries = 0;
                List<ErrorEntry> ent = HandleVariablehistoryTable(fetch);
                // Each entry contributes eight fields in a fixed order, so a fetch of 50 rows
                // passes 400 fields to the reader.
                foreach(ErrorEntry e in ent)
                {
                    fieldlist.Add(e.DataIndex);
                    fieldlist.Add(e.TimeStamp);
                    fieldlist.Add(e.Type);
                    fieldlist.Add(e.AlarmValue1);
                    fieldlist.Add(e.AlarmValue2);
                    fieldlist.Add(e.RecordID);
                    fieldlist.Add(e.AlarmValue3);
                    fieldlist.Add(e.AlarmValue4);
                }
                if ((_readTables?.Invoke(fieldlist) == true))
                {
                    // Values are synced only after a successful read, so failed fetches leave the
                    // fields' displayed values unchanged.
                    fieldlist.ForEach(x => x.SyncValues(true, true));

                    OnFetchCompleted?.Invoke(this, new FetchEventArgs(ent, DateTime.Now));
                    return true;
                }
                else
                    OnFetchCompleted?.Invoke(this, null);
            }
            return false;
        }

        /// <summary>
        /// Builds (but does not read) one ErrorEntry per table row, using 1-based row indices in
        /// the OIDs. The result is empty when the count is outside the range from _minEntries to
        /// _maxValueEntries.
        /// </summary>
        protected List<ErrorEntry> HandleVariablehistoryTable(int numberOfEntries)
        {
            // When the callback reports true, the three alarm-value columns move. Value 1 reads
            // column 6, value 2 column 4, and value 3 column 5, instead of columns 4, 5 and 6.
            // Columns 1–3, 7 and 8 stay the same in both layouts.
            var b = _isOldFwVersion?.Invoke() == true;
            string oidType = ".1.3.6.1.4.1.38142.2.15.101.1.1.{0}";
            string oidIndex = ".1.3.6.1.4.1.38142.2.15.101.1.2.{0}";
            string oidDateTime = ".1.3.6.1.4.1.38142.2.15.101.1.3.{0}";
            string oidAlarmValue1 = b ? ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}";
            string oidAlarmValue2 = b ? ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}";
            string oidAlarmValue3 = b ? ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}";
            string oidAlarmValue4 = ".1.3.6.1.4.1.38142.2.15.101.1.7.{0}";
            string oidRecordID = ".1.3.6.1.4.1.38142.2.15.101.1.8.{0}";

            List<ErrorEntry> alErrorEntry = new List<ErrorEntry>();
            if (numberOfEntries >= _minEntries && numberOfEntries <= _maxValueEntries)
            {
                // Row i + 1 is appended to each column OID. For example, a count of 3 yields rows
                // .1, .2 and .3 of every column.
                for (int i = 0; i < numberOfEntries; i++)
                {
                    string oidTypeLastEntry = string.Format(oidType, i + 1);
                    string oidIndexLastEntry = string.Format(oidIndex, i + 1);
                    string oidDateTimeLastEntry = string.Format(oidDateTime, i + 1);
                    string oidAlarmValue1LastEntry = string.Format(oidAlarmValue1, i + 1);
                    string oidAlarmValue2LastEntry = string.Format(oidAlarmValue2, i + 1);
                    string oidAlarmValue3LastEntry = string.Format(oidAlarmValue3, i + 1);
                    string oidAlarmValue4LastEntry = string.Format(oidAlarmValue4, i + 1);
                    string oidRecordIDLastEntry = string.Format(oidRecordID, i + 1);
                    
                    // The alarm-value OIDs are passed to the constructor in the order value 2,
                    // value 3, value 1, value 4, between the date/time OID and the record ID OID.
                    alErrorEntry.Add(new ErrorEntry(oidTypeLastEntry, oidIndexLastEntry, oidDateTimeLastEntry, oidAlarmValue2LastEntry, oidAlarmValue3LastEntry, oidAlarmValue1LastEntry, oidAlarmValue4LastEntry, oidRecordIDLastEntry, _connectionParameters));
                }
            }
            return alErrorEntry;
        }

        /// <summary>
        /// Recreates the field list, in the order: history date/time, clear history, number of
        /// entries, heartbeat enable, alarm repetition time, heartbeat repetition time. All six
        /// share one SNMPConfig built from the given parameters.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig? config = null;
            CommandField? field = null;
            SNMPField? snmpfield = null;

            #region HISTORY_DATETIME
            // The config is created once here and reused by every later region, so all fields talk
            // to the same SNMP endpoint settings.
            config = SNMPConfig.GetConfig(actparameters);
            field = new CommandField(
                new CommandFieldConfig()
                    .SetDisplayName("History DateTime"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.15.1.0", (byte)SnmpType.OctetString, config, field.DisplayName);
            _historyDateTime = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(HistoryDateTime);
            #endregion
            #region CLEAR_HISTORY
            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("Clear History"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.15.40.0", (byte)SnmpType.Integer32, config, field.DisplayName);
            _clearHistory = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ClearHistory);
            #endregion
            #region NUMBER_OF_VARS
            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("Number of Entries"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.5.0", (byte)SnmpType.Gauge32, config, field.DisplayName);
            _numberOfVars = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(NumberOfVars);
            #endregion

            #region HEARTBEAT_ENABLE
            // The same enabled/disabled converter is applied both when displaying the device value
            // and when sending a value back.
            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("Heartbeat Enable")
                        .SetID("HBEN")
                        .SetFieldValueConverter(new FieldValueConverter(BRMF47Parameters.InEnabledDisabledConverter))
                        .SetSendValueConverter(new SendValueConverter(BRMF47Parameters.InEnabledDisabledConverter)),
                    _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.30.0", (byte)SnmpType.Integer32, config, field.DisplayName);
            _heartbeatEnable = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(HeartbeatEnable);
            #endregion
            #region ALARM_INTERVAL
            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("Alarm Repetition Time")
                        .SetID("ERRINT")
                        .SetUnit("min"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.10.0", (byte)SnmpType.Integer32, config, field.DisplayName);
            _alarmInterval = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(AlarmInterval);
            #endregion
            #region HEARTBEAT_INTERVAL
            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("Heartbeat Repetition Time")
                        .SetID("ERRINTHB")
                        .SetUnit("min"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.20.0", (byte)SnmpType.Integer32, config, field.DisplayName);
            _heartbeatInterval = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(HeartbeatInterval);
            #endregion
        }

        /// <summary>
        /// Every field receives the same display index. Nothing happens if the list has not been
        /// built.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
                foreach (var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
        }

        public void RefreshAlarms(List<bool> alarmlist)
        {
        }

        /// <summary>
        /// Always reports no mismatch for this block.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool changed = false;

            return changed;
        }

        /// <summary>
        /// Calls the base implementation but returns this block's FieldList instead of the base
        /// result.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            base.GetFields();
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            var snmpobjects = new List<object>();
            // Each field's main SNMP object is added unconditionally. The ini and factory objects
            // are added only when present.
            foreach (var item in  FieldList)
            {
                snmpobjects.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    snmpobjects.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    snmpobjects.Add(item.SNMPObjectFac);
            }
            return snmpobjects;
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless override above, so this overload
        /// runs only when at least one flag is passed explicitly. Unlike the override, it skips
        /// null main objects.
        /// </summary>
        public List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            var snmpobjects = new List<object>();
            foreach (var field in FieldList)
            {
                if(field.SNMPObject != null)
                    snmpobjects.Add(field.SNMPObject);
                if(field.SNMPObjectIni != null && isIni)
                    snmpobjects.Add(field.SNMPObjectIni);
                if(field.SNMPObjectFac != null && isFactory)
                    snmpobjects.Add(field.SNMPObjectFac);
            }
            return snmpobjects;
        }

        /// <summary>
        /// Syncs every field and always returns true, whatever the individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField x in FieldList)
            {
                x.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Returns an empty list, so this block contributes no configuration entries.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var retList = new List<object>();
            return retList;
        }

        /// <summary>
        /// Parses the raw alarm word and sets each item's state to Alarm or None from the bit at
        /// its AlarmIndex. Text that does not parse leaves the word at 0, so every item becomes
        /// None. The passed list itself is modified and returned.
        /// </summary>
        public List<CommonDeviceModules.AlarmMask.AlarmItem> GetAlarmStateList(List<CommonDeviceModules.AlarmMask.AlarmItem> alarmList, string momalarm)
        {
            var retList = alarmList;
            var x = 0u;
            uint.TryParse(momalarm, out x);
            foreach (var item in retList)
            {
                item.AlarmState = HelperClass.BitFromUInt32(x, item.AlarmIndex) ? (int)AlarmMask.AlarmClass.Alarm : (int)AlarmMask.AlarmClass.None;
            }
            return retList;
        }

        /// <summary>
        /// Codes 0, 1, 2, 4 and 5 return the name of the matching ErrorLogType member. Every other
        /// code, including 3 and negative values, returns "Reset".
        /// </summary>
        public string GetLogType(int type)
        {
            switch(type)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 5:
                    return ((ErrorLogType)type).ToString();
                default:
                    return "Reset";
            }
        }
    }
}
