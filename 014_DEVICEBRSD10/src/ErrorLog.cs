/*
 * Reads a device's error history and a few related settings over SNMP. InitFields builds a fixed
 * list of command fields for the history time, the clear command, the entry count, the heartbeat
 * enable and interval, and the alarm repetition time. A caller marks a table fetch with
 * RequestTableFetch. The next FetchTables call reads the entry count's current text and builds one
 * ErrorEntry per row, with 1-based OID indexes. It passes those entries' fields to the injected
 * reader delegate and reports the outcome through OnFetchCompleted. Helper methods turn an alarm
 * bitmask string into per-item alarm states and a numeric type code into a log type name.
 */
using Lextm.SharpSnmpLib;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System;
using CommonDeviceModules.ErrorLog;
using System.Collections.Generic;

namespace DEVICE_BRSD10
{
    public class ErrorLog: DevParamBlock
    {
        /// <summary>
        /// Reader supplied by the owner. FetchTables counts only a true return as success; a null
        /// delegate counts as a failed read.
        /// </summary>
        protected Func<List<SNMPCommandField>, bool> _readTables;
        protected Dictionary<string, string> _connectionParameters;
        /// <summary>
        /// Inclusive lower bound on the entry count accepted by HandleVariablehistoryTable. Nothing
        /// in this class assigns it, so here it keeps the default 0.
        /// </summary>
        protected Int32 _minEntries;
        /// <summary>
        /// Inclusive upper bound on rows per fetch. A larger count makes HandleVariablehistoryTable
        /// return an empty list, so no row fields are read.
        /// </summary>
        protected int _maxValueEntries = 1000;
        SNMPCommandField _historyDateTime;
        SNMPCommandField _numberOfVars;
        SNMPCommandField _clearHistory;
        SNMPCommandField _heartbeatEnable;
        SNMPCommandField _heartbeatInterval;
        SNMPCommandField _alarmInterval;

        /// <summary>
        /// Set by RequestTableFetch and consumed once by FetchTables. Repeated FetchTables calls
        /// therefore read the table at most once per request.
        /// </summary>
        protected bool _fetchTable;
        protected int _numberOfEntries;  // can be used to fetch only a subset of the stored fault entries for testing

        /// <summary>
        /// Keeps the connection parameters so each ErrorEntry built later can create its own SNMP
        /// fields. InitFields runs only after the base constructor has set _deviceparameters, which
        /// every CommandField below uses.
        /// </summary>
        public ErrorLog(Func<List<SNMPCommandField>,bool> readTables, Dictionary<string, string> parameters, IParam deviceparameters = null):base(parameters, deviceparameters)
        {
            _maxValueEntries = 1000;
            _connectionParameters = parameters;
            _readTables = readTables;
            InitFields(parameters);
        }

        /// <summary>
        /// Raised once for each FetchTables call that attempts a read. The args are null when the
        /// read fails, so handlers must check for null before using them.
        /// </summary>
        public event EventHandler<FetchEventArgs> OnFetchCompleted;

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
            { return _heartbeatEnable; }
        }
        public SNMPCommandField HeartbeatInterval
        {
            get
            { return _heartbeatInterval; }
        }

        public SNMPCommandField AlarmInterval
        {
            get
            { return _alarmInterval; }
        }

        #region Fetch Ersthistory
        /// <summary>
        /// Only records the request; no SNMP traffic happens until FetchTables. A value of 0, or
        /// one not below the device's count, means every stored entry.
        /// </summary>
        public void RequestTableFetch(int numberOfEntries=0)
        {
            _fetchTable = true;
            _numberOfEntries = numberOfEntries;
        }

        /// <summary>
        ///  Feststellen ob die Tabelle geholt werden muss
        /// </summary>
        /// <returns></returns>
        public bool FetchTables()
        {
            if (_fetchTable == true)
            {
                int GetVarCount(string varCount)
                {
                    int count;
                    if (int.TryParse(varCount, out count))
                        return count;
                    return 0;
                };
                // Cleared before the read, so a failed read is not repeated on later calls until
                // RequestTableFetch is called again.
                _fetchTable = false;

                var SNMPFields = new List<SNMPCommandField>();
                // Uses the last synced text of the entry-count field. If that text is not yet
                // synced or is not numeric, the count is 0 and the reader is invoked with an empty
                // list.
                var varCount = GetVarCount(_numberOfVars.FieldObject.MomText);
                // Example: the device reports 50. A request of 10 fetches 10 rows, while a request
                // of 0 or 80 fetches 50.
                var entryCount = ((_numberOfEntries > 0) && (_numberOfEntries < varCount)) ? _numberOfEntries : varCount;
                // Reset so that a later request without an argument fetches every entry again.
                _numberOfEntries = 0;
                var entries = HandleVariablehistoryTable(entryCount);
                // Six fields per entry go into one flat list in a fixed order, so a single reader
                // call covers the whole table.
                foreach (var x in entries)
                {
                    SNMPFields.Add(x.DataIndex);
                    SNMPFields.Add(x.TimeStamp);
                    SNMPFields.Add(x.Type);
                    SNMPFields.Add(x.AlarmValue1);
                    SNMPFields.Add(x.AlarmValue2);
                    SNMPFields.Add(x.AlarmValue3);
                }

                if (_readTables?.Invoke(SNMPFields) == true)
                {
                    // Values are synced only after the reader reports success, with the same two
                    // flags SyncData passes through.
                    SNMPFields.ForEach(x => x.SyncValues(true, true));
                    // The event carries the entry objects and the local time of completion.
                    OnFetchCompleted?.Invoke(this, new FetchEventArgs(entries, DateTime.Now));
                    return true;
                }
                else
                {
                    OnFetchCompleted?.Invoke(this, null);
                }
            }
            // Returns false both when no fetch is pending and when the read failed; only a
            // successful read returns true.
            return false;
        }

        #endregion
        #region constants
        /// <summary>
        /// Two groups of index constants. The second group restarts at 0 and overlaps the first, so
        /// a value alone does not show which group it belongs to. Some values, such as 18 and 20 in
        /// the first group and 15 in the second, have no constant.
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
        #endregion

        /// <summary>
        /// Builds one ErrorEntry per row by appending the 1-based row number to each column
        /// template. For example, i = 0 gives the timestamp OID ending in 60.1.5.1. A count outside
        /// the range _minEntries through _maxValueEntries yields an empty list rather than an
        /// exception.
        /// </summary>
        protected List<ErrorEntry> HandleVariablehistoryTable(int numberOfEntries)
        {
            string ErrorAlarmValue3Path = ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.60.1.4.{0}";
            string ErrorDataSwPath = ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.60.1.2.{0}";
            string ErrorDataIndexPath = ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.60.1.3.{0}";

            string ErrorTimestampPath = ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.60.1.5.{0}";
            string ErrorTypePath = ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.60.1.6.{0}";
            string ErrorAlarmValue1Path = ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.60.1.7.{0}";
            string ErrorAlarmValue2Path = ".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.60.1.8.{0}";
            List<ErrorEntry> ret = new List<ErrorEntry>();

            if ((numberOfEntries >= _minEntries) && (numberOfEntries <= _maxValueEntries))
            {
                // Loop index i addresses table row i+1, so n entries cover rows 1 through n.
                for (int i = 0; i < numberOfEntries; i++)
                {
                    var ErrorAlarmValue3PathI = string.Format(ErrorAlarmValue3Path, i+1);
                    var ErrorDataSwPathI = string.Format(ErrorDataSwPath, i+1);
                    var ErrorDataIndexPathI = string.Format(ErrorDataIndexPath, i+1);

                    var ErrorTimestampPathI = string.Format(ErrorTimestampPath, i+1);
                    var ErrorTypePathI = string.Format(ErrorTypePath, i+1);
                    var ErrorAlarmValue1PathI = string.Format(ErrorAlarmValue1Path, i+1);
                    var ErrorAlarmValue2PathI = string.Format(ErrorAlarmValue2Path, i+1);
                    ret.Add(new ErrorEntry(ErrorAlarmValue3PathI, ErrorDataSwPathI, ErrorDataIndexPathI, ErrorTimestampPathI, ErrorTypePathI, ErrorAlarmValue1PathI, ErrorAlarmValue2PathI, _connectionParameters));
                }
            }

            return ret;
        }


        /// <summary>
        /// Rebuilds _fieldlist from scratch each call. The order of the Add calls is the order
        /// GetSNMPFields and SyncData walk the fields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig cfg = null;
            CommandField comfld = null;
            MelveTro.SNMPChannel.SNMPField snmpfld = null;

            // A single SNMP configuration, derived from the passed parameters, is shared by every
            // field created below.
            cfg = SNMPConfig.GetConfig(actparameters);

            #region DateTime
            comfld = new CommandField(new CommandFieldConfig().SetDisplayName("History DateTime"), _deviceparameters);
            snmpfld = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.2.0", SnmpType.OctetString, cfg, comfld.DisplayName);
            _historyDateTime = new SNMPCommandField(comfld, snmpfld);
            _fieldlist.Add(HistoryDateTime);
            #endregion
            #region ClearHistory
            comfld = new CommandField(new CommandFieldConfig().SetDisplayName("Clear History"), _deviceparameters);
            snmpfld = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.45.0", SnmpType.Integer32, cfg, comfld.DisplayName);
            _clearHistory = new SNMPCommandField(comfld, snmpfld);
            _fieldlist.Add(ClearHistory);
            #endregion

            #region NumberOfVars
            comfld = new CommandField(new CommandFieldConfig().SetDisplayName("Number of Entries"), _deviceparameters);
            snmpfld = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.6.0", SnmpType.Gauge32, cfg, comfld.DisplayName);
            _numberOfVars = new SNMPCommandField(comfld, snmpfld);
            _fieldlist.Add(NumberOfVars);
            #endregion

            #region HeartbeatEnable

            // The same converter is set for both displayed and sent values, so the field
            // translates in both directions.
            comfld = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Enable").SetID("HBEN").SetFieldValueConverter(BRSD10Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRSD10Parameters.InEnabledDisabledConverter), _deviceparameters);
            snmpfld = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.35.0", SnmpType.Integer32, cfg, comfld.DisplayName);
            _heartbeatEnable = new SNMPCommandField(comfld, snmpfld);
            _fieldlist.Add(HeartbeatEnable);
            #endregion

            #region AlarmInterval

            // Given the ID ERRINT and the unit minutes; the heartbeat interval below follows the
            // same pattern with ID ERRINTHB.
            comfld = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Repetition Time").SetID("ERRINT").SetUnit("min"), _deviceparameters);
            snmpfld = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.15.0", SnmpType.Integer32, cfg, comfld.DisplayName);
            _alarmInterval = new SNMPCommandField(comfld, snmpfld);
            _fieldlist.Add(AlarmInterval);
            #endregion

            #region HeartbeatInterval

            comfld = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Repetition Time").SetID("ERRINTHB").SetUnit("min"), _deviceparameters);
            snmpfld = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.17.25.0", SnmpType.Integer32, cfg, comfld.DisplayName);
            _heartbeatInterval = new SNMPCommandField(comfld, snmpfld);
            _fieldlist.Add(HeartbeatInterval);
            #endregion
        }

        /// <summary>
        /// Gives every field the same display index, which moves the whole block as one unit.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var fld in _fieldlist)
                {
                    fld.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Always reports no mismatch for this block.
        /// </summary>
        public  override bool IsParameterMismatch()
        {
            return false;
        }

        /// <summary>
        /// Calls the base implementation but returns this block's FieldList instead of the base
        /// result.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            base.GetFields();
            return this.FieldList;
        }

        /// <summary>
        /// Adds each field's main SNMP object without a null check, then adds the Ini and Fac
        /// variants only when they exist.
        /// </summary>
        public  override List<object> GetSNMPFields()
        {
            var ret = new List<object>();
            foreach (var fld in this.FieldList)
            {
                ret.Add(fld.SNMPObject);
                if (fld.SNMPObjectIni != null)
                    ret.Add(fld.SNMPObjectIni);
                if (fld.SNMPObjectFac != null)
                    ret.Add(fld.SNMPObjectFac);
            }
            return ret;
        }

        /// <summary>
        /// Unlike the override, this overload skips a null main object and lets the caller leave
        /// out the Ini or Fac variants. The non-short-circuit &amp; still works because both
        /// operands are bool.
        /// </summary>
        public List<object> GetSNMPFields(bool isFactory=true, bool isIni=true)
        {
            var ret = new List<object>();

            foreach (var fld in this.FieldList)
            {
                if (fld.SNMPObject != null)
                    ret.Add(fld.SNMPObject);
                if ((fld.SNMPObjectIni != null) & isIni)
                    ret.Add(fld.SNMPObjectIni);
                if ((fld.SNMPObjectFac != null) & isFactory)
                    ret.Add(fld.SNMPObjectFac);
            }
            return ret;
        }


        /// <summary>
        /// Syncs every field in list order and always returns true, whatever the individual syncs
        /// did.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fld in this.FieldList)
            {
                fld.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Returns an empty list for every combination of arguments, so this block exposes no
        /// config fields.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var ret = new List<object>();

            return ret;
        }

        /// <summary>
        /// Changes the passed items in place and returns the same list. A momalarm string that does
        /// not parse leaves the mask at 0, so every item gets state 0. Otherwise each item gets 2
        /// when the bit at its AlarmIndex is set, and 0 when it is not.
        /// </summary>
        public List<AlarmMask.AlarmItem> GetAlarmStateList(List<AlarmMask.AlarmItem> alarmList, string momalarm)
        {
            var alarms = alarmList;
            uint alarmstate = 0;
            uint.TryParse(momalarm, out alarmstate);
            foreach (var item in alarms)
            {
                item.AlarmState = HelperClass.BitFromUInt32(alarmstate, item.AlarmIndex) ? 2 : 0;
            }
            return alarms;
        }

        /// <summary>
        /// Produces exactly 32 flags, one for each bit position from 0 through 31 of the given
        /// value.
        /// </summary>
        private List<bool> GenerateList(int alarms)
        {
            var ret = new List<bool>();
            for(int j = 0; j < 32; j++)
            {
                ret.Add(HelperClass.BitFromInt32(alarms, j));
            }
            return ret;
        }

        /// <summary>
        /// Codes 0 to 2, 4 and 5 are named through the ErrorLogType enum. Every other code,
        /// including 3 and any negative value, maps to "Reset".
        /// </summary>
        public string GetLogType(int type)
        {
            if ((type >= 0) && (type <= 2))
                return ((ErrorLogType)type).ToString();
            else if ((type == 4) || (type == 5))
                return ((ErrorLogType)type).ToString();
            else
                return "Reset";
        }
    }
}
