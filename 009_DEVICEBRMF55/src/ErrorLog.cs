/*
 * Defines the SNMP fields for a device's history settings and reads its history table on request.
 * The constructor builds six scalar fields into the shared field list: history time, clear
 * command, entry count, heartbeat enable, and the alarm and heartbeat intervals. The sync, listing
 * and display-index methods walk that list. FetchTable takes the table length from the synced
 * entry-count field and builds per-row OIDs through HandleVariablehistoryTable. It reads all rows
 * in one batch through _readList and reports through OnFetchProgresChanged and OnFetchCompleted.
 */
using CommonDeviceModules.ErrorLog;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using EllaNix;
using CommonHelpers;
using MelveTro;
using MelveTro.SNMPChannel;
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DEVICE_BRMF55
{
    public class ErrorLog : ErrorLogBase
    {
        protected Func<bool> _isOldFwVersion;

        /// <summary>
        /// Caps the table at 1000 rows before InitFields runs, and keeps the connection parameters
        /// so every ErrorEntry built later receives the same settings.
        /// </summary>
        public ErrorLog(ReadList readList, SetField setfield, Dictionary<string, string> parameters, IParam? deviceparameters = null) :
            base(readList, setfield, parameters, deviceparameters)
        {
            _maxValueEntries = 1000;
            _connectionParameters = parameters;
            InitFields(parameters);
        }

        /// <summary>
        /// Builds one ErrorEntry per row using 1-based SNMP row indices under table
        /// .1.3.6.1.4.1.38142.2.15.101.1, so the first entry's time stamp OID ends in 101.1.1.1.
        /// Returns an empty list, with no OIDs built, when the count is below _minEntries or above
        /// _maxValueEntries.
        /// </summary>
        protected List<ErrorEntry> HandleVariablehistoryTable(Int32 numberOfEntries)
        {
            // Fixed at false, so the first, second and third alarm values read columns 6, 4 and 5;
            // true would select the other column layout below.
            bool internalVariableHistoryNewIndex = false;
            string timeStampFieldOID = ".1.3.6.1.4.1.38142.2.15.101.1.1.{0}";
            string typeFieldOID = ".1.3.6.1.4.1.38142.2.15.101.1.2.{0}";
            string recordIDFieldOID = ".1.3.6.1.4.1.38142.2.15.101.1.3.{0}";
            string secondAlarmValueFieldOID = internalVariableHistoryNewIndex ? ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}";
            string thirdAlarmValueFieldOID = internalVariableHistoryNewIndex ? ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}";
            string firstAlarmValueFieldOID = internalVariableHistoryNewIndex ? ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}";
            string reservedFieldOid = ".1.3.6.1.4.1.38142.2.15.101.1.7.{0}";
            string reservedOnlyForTestFunctionFieldOid = ".1.3.6.1.4.1.38142.2.15.101.1.8.{0}";
            List<ErrorEntry> errorEntryList = new List<ErrorEntry>();
            if (numberOfEntries >= _minEntries && numberOfEntries <= _maxValueEntries)
            {
                for (int i = 0; i < numberOfEntries; i++)
                {
                    string timeStampOID = string.Format(timeStampFieldOID, i + 1);
                    string typeOID = string.Format(typeFieldOID, i + 1);
                    string recordIDOID = string.Format(recordIDFieldOID, i + 1);
                    string firstAlarmValueOID = string.Format(firstAlarmValueFieldOID, i + 1);
                    string secondAlarmValueOID = string.Format(secondAlarmValueFieldOID, i + 1);
                    string thirdAlarmValueOID = string.Format(thirdAlarmValueFieldOID, i + 1);
                    string reservedOID = string.Format(reservedFieldOid, i + 1);
                    string reservedOnlyForTestFunctionOid = string.Format(reservedOnlyForTestFunctionFieldOid, i + 1);

                    // Alarm OIDs go in as third, first, second; reordering these arguments changes
                    // which column each ErrorEntry alarm value reads.
                    errorEntryList.Add(new ErrorEntry(timeStampOID, typeOID, recordIDOID, thirdAlarmValueOID, firstAlarmValueOID, secondAlarmValueOID, reservedOID, reservedOnlyForTestFunctionOid, _connectionParameters));
                }
            }
            return errorEntryList;
        }

        /// <summary>
        /// Rebuilds _fieldlist from scratch. All six fields share one SNMPConfig derived from the
        /// connection parameters, and each is also kept in its own member so code such as
        /// FetchTable can reach it by role.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField? commandfield = null;
            SNMPField snmpfield = null;
            SNMPField snmpfieldini = null;
            SNMPField snmpfieldfac = null;
            CommandFieldConfig? comconf = null;

            config = SNMPConfig.GetConfig(actparameters);
            comconf = new CommandFieldConfig()
            .SetDisplayName("History DateTime");
            commandfield = new CommandField(comconf, _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.15.1.0", SnmpType.OctetString, config, commandfield!.DisplayName);
            _historyDateTime = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(_historyDateTime);

            comconf = new CommandFieldConfig()
            .SetDisplayName("Clear History");
            commandfield = new CommandField(comconf, _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.15.40.0", SnmpType.Integer32, config, commandfield!.DisplayName);
            _clearHistory = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(_clearHistory);

            comconf = new CommandFieldConfig()
            .SetDisplayName("Number of Entries");
            commandfield = new CommandField(comconf, _deviceparameters);
            // The entry count is read as a Gauge32; FetchTable parses its MomText as the table
            // length.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.5.0", (byte)(SnmpType.Gauge32), config, commandfield!.DisplayName);
            _numberOfVars = new SNMPCommandField(commandfield!, snmpfield);
            _fieldlist.Add(_numberOfVars);

            // The same converter is set for display and for sending, so values travel both ways
            // through BRMF55Parameters.InEnabledDisabledConverter.
            comconf = new CommandFieldConfig()
            .SetDisplayName("Heartbeat Enable")
            .SetID("HBEN")
            .SetFieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter)
            .SetSendValueConverter(BRMF55Parameters.InEnabledDisabledConverter);
            commandfield = new CommandField(comconf, _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.30.0", (byte)(SnmpType.Integer32), config, commandfield!.DisplayName);
            _heartbeatEnable = new SNMPCommandField(commandfield!, snmpfield);
            _fieldlist.Add(_heartbeatEnable);

            // Both repetition intervals are configured in minutes and carry IDs ERRINT and
            // ERRINTHB.
            comconf = new CommandFieldConfig()
            .SetDisplayName("Alarm Repetition Time")
            .SetID("ERRINT")
            .SetUnit("min");
            commandfield = new CommandField(comconf, _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.10.0", (byte)(SnmpType.Integer32), config, commandfield!.DisplayName);
            _alarmInterval = new SNMPCommandField(commandfield!, snmpfield);
            _fieldlist.Add(_alarmInterval);

            comconf = new CommandFieldConfig()
           .SetDisplayName("Heartbeat Repetition Time")
           .SetID("ERRINTHB")
           .SetUnit("min");
            commandfield = new CommandField(comconf, _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.20.0", (byte)(SnmpType.Integer32), config, commandfield!.DisplayName);
            _heartbeatInterval = new SNMPCommandField(commandfield!, snmpfield);
            _fieldlist.Add(_heartbeatInterval);
        }

        /// <summary>
        /// Sets one display index on every field; does nothing while _fieldlist is still null.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Adds each field's SNMPObject even when it is null, then the initial and factory objects
        /// only when present. A call with no arguments binds here rather than to the overload
        /// below.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> listresult = new List<object>();
            foreach (var item in FieldList)
            {
                listresult.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    listresult.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    listresult.Add(item.SNMPObjectFac);
                }
            }

            return listresult;
        }

        /// <summary>
        /// Unlike the parameterless overload, this skips a null SNMPObject and lets callers leave
        /// out the initial or factory objects.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> listresult = new List<object>();
            foreach (var item in FieldList)
            {
                if (item.SNMPObject != null)
                {
                    listresult.Add(item.SNMPObject);
                }

                if ((item.SNMPObjectIni != null) && isIni)
                {
                    listresult.Add(item.SNMPObjectIni);
                }
                if ((item.SNMPObjectFac != null) && isFactory)
                {
                    listresult.Add(item.SNMPObjectFac);
                }
            }
            return listresult;
        }

        /// <summary>
        /// Syncs each field in list order and returns true regardless of the individual results.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Returns an empty list for any arguments.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retVal = new List<object>();
            return retVal;
        }

        /// <summary>
        /// Sets IsSupported on each item in place from HelperClass.BitFromUInt32 for its
        /// AlarmIndex, and returns the same list instance.
        /// </summary>
        public List<AlarmItem>? GetRFStateList(List<AlarmItem>? alarmList, string momalarm)
        {
            var retlist = alarmList;
            uint alarmval = 0;
            // On a failed parse, such as "-1" or non-numeric text, alarmval stays 0, so every item
            // is evaluated against 0.
            uint.TryParse(momalarm, out alarmval);

            if (retlist == null)
                return null;

            foreach (AlarmItem item in retlist)
            {
                item.IsSupported = HelperClass.BitFromUInt32(alarmval, item.AlarmIndex);
            }
            return retlist;
        }

        /// <summary>
        /// Runs only when _fetchTable is set. Returns true only if the batch read succeeded; the
        /// completion callback fires on both success and failure.
        /// </summary>
        public override bool FetchTable()
        {
            int fieldReadCnt = 0;
            int fullFieldCount = 0;

            if (_fetchTable)
            {
                // Cleared before reading so each request causes at most one fetch, even when the
                // read fails.
                _fetchTable = false;
                List<SNMPCommandField>? variableHistoryCommandFields = new List<SNMPCommandField>();

                // Relies on the entry-count field having been synced; a non-numeric value gives 0
                // rows.
                int actualNumberOfEntries = ParseEntryCount(_numberOfVars.FieldObject.MomText);
                // A positive limit below the device count wins: with 250 entries on the device,
                // _numberOfEntries 100 fetches 100, while 0 or 300 fetches all 250.
                int numberOfEntriesToBeFetched = _numberOfEntries > 0 && _numberOfEntries < actualNumberOfEntries ? _numberOfEntries : actualNumberOfEntries;
                // Reset so a later fetch reads the full table unless a new limit is set.
                _numberOfEntries = 0;

                var fetchedHitoryTable = HandleVariablehistoryTable(numberOfEntriesToBeFetched);

                // Seven fields per entry are queued, so 100 entries give a fullFieldCount of 700.
                foreach (var entry in fetchedHitoryTable)
                {
                    variableHistoryCommandFields.Add(entry.TimeStamp);
                    variableHistoryCommandFields.Add(entry.Type);
                    variableHistoryCommandFields.Add(entry.AlarmValue1);
                    variableHistoryCommandFields.Add(entry.AlarmValue2);
                    variableHistoryCommandFields.Add(entry.RecordID);
                    variableHistoryCommandFields.Add(entry.AlarmValue3);
                    variableHistoryCommandFields.Add(entry.AlarmValue4);
                }

                fullFieldCount = variableHistoryCommandFields.Count;
                // A null _readList yields false through ?? and takes the failure path. The
                // callback counts every report, successful or not, to drive progress.
                if (_readList?.Invoke(variableHistoryCommandFields, (num, success) =>
                {
                    fieldReadCnt++;
                    OnFetchProgresChanged(fullFieldCount, fieldReadCnt);
                }) ?? false)
                {
                    // The forced sync moves the freshly read values into the field objects before
                    // listeners receive the entries.
                    variableHistoryCommandFields.ForEach(x => x.SyncValues(true, true));
                    OnFetchCompleted(fetchedHitoryTable.Cast<IErrorEntry>().ToList(), DateTime.Now);
                    return true;
                }
                else
                {
                    // Completion is still raised, with null entries, so listeners learn that the
                    // fetch ended.
                    OnFetchCompleted(null, DateTime.Now);
                }

            }

            // Also reached when no fetch was requested.
            return false;
        }

        /// <summary>
        /// Returns 0 for null, non-numeric or out-of-range text, which leaves FetchTable with no
        /// rows to read.
        /// </summary>
        internal static int ParseEntryCount(string varCount)
        {
            int varCount2;
            if (int.TryParse(varCount, out varCount2))
            { return varCount2; }
            else
                return 0;
        }
    }
}
