/*
 * Reads a device's error log over SNMP in blocks of five rows and hands the entries to
 * DataFetchCompleted. InitFields builds the log's control fields, keeping the start-index and
 * current-index fields out of _fieldlist for use by the fetch alone. When a fetch is pending,
 * FetchTable reads the entry count. For each block it writes the block's start index, waits until
 * the device reports that index back, reads the seven fields of each of the five row entries and
 * syncs them. Blocks whose start or read fails are left out, and entries whose timestamp equals
 * one fixed text are removed before the event is raised.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DEVICE_BRDF38.BRDF38.ParameterBlocks.ErrorHistory
{
    class ErrorLogBlock : ErrorLogBase
    {
        /// <summary>
        /// Rows per block, and also the step between block start indexes (1, 6, 11, ...).
        /// </summary>
        protected int _blockSize = 5;
        /// <summary>
        /// Pause in milliseconds after each start-index write, before polling the current index.
        /// </summary>
        protected int _delay = 100;
        /// <summary>
        /// Number of start-index write attempts per block in SetSequenceStart.
        /// </summary>
        protected int _writeRetryCount = 5;

        /// <summary>
        /// Fields read per entry. It must match the seven fields FetchTable adds per ErrorEntry,
        /// since it sets the progress maximum.
        /// </summary>
        protected int _fieldsInTableRow = 7;



        public ErrorLogBlock(int rfIndex, int slaveIndex, ReadList readList, SetField setfield, Dictionary<string, string> parameters, IParam deviceparameters = null) : base(rfIndex, slaveIndex, readList, setfield, parameters, deviceparameters)
        {
            // Set before InitFields, which builds every OID from this prefix.
            _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
            InitFields(parameters);
        }

        /// <summary>
        /// Always builds entries for rows 1 to blockSize. FetchTable writes the start index before
        /// reading them, so the same row OIDs serve every block.
        /// </summary>
        protected List<ErrorEntry> GenerateTableBlock(int blockSize)
        {
            List<ErrorEntry> result = new List<ErrorEntry>();

            for (int i = 0; i < blockSize; i++)
            {
                result.Add(CreateErrorEntry(_oidPreTag, _rfIndex, _slaveIndex, i + 1, _connectionParameters));
            }

            return result;
        }

        /// <summary>
        /// Lazy arithmetic sequence: start 1, increment 5 and count 3 yield 1, 6, 11.
        /// </summary>
        protected IEnumerable<int> GenerateSequence(int startIndex, int increment, int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return (startIndex + i * increment);
            }

        }

        public override bool FetchTable()
        {
            int fieldReadCnt = 0;
            int fullFieldCount = 0;

            // The flag is cleared before any device access, so a fetch that fails partway is not
            // repeated until RequestTableFetch is called again.
            if (_fetchTable)
            {
                _fetchTable = false;
                // Uses the text the entry-count field currently holds. Unparsable or empty text
                // gives 0, which yields no blocks and an empty entry list, and the method still
                // returns true.
                int varcount = GetVarCount(_numberOfVars.FieldObject.MomText);
                // Example: varcount 12 with a request of 3 gives 3; a request of 0 or 20 gives 12.
                int neededEntries = _numberOfEntries > 0 & _numberOfEntries < varcount ? _numberOfEntries : varcount;
                // Rounds up to whole blocks: 12 entries give 12 / 5 = 2, plus 1 for the remainder,
                // so 3 blocks.
                int blocks = neededEntries / _blockSize + (neededEntries % _blockSize > 0 ? 1 : 0);

                List<int> blockList = GenerateSequence(1, _blockSize, blocks).ToList();
                Dictionary<int,List<ErrorEntry>> result = new Dictionary<int, List<ErrorEntry>>();

                // Progress maximum: 12 entries times 7 fields gives 84.
                fullFieldCount = neededEntries * _fieldsInTableRow;

                foreach (var blockIndex in blockList)
                {

                    // + set current _queryStartIndex
                    if (SetSequenceStart(blockIndex, _writeRetryCount))
                    {

                        List<ErrorEntry> errorEntries = GenerateTableBlock(_blockSize);
                        List<SNMPCommandField> fieldList = new List<SNMPCommandField>();

                        // This order sets the read order of the seven fields of each entry.
                        foreach (var entry in errorEntries)
                        {
                            fieldList.Add(entry.TimeStamp);
                            fieldList.Add(entry.Type);
                            fieldList.Add(entry.AlarmValue1);
                            fieldList.Add(entry.AlarmValue2);
                            fieldList.Add(entry.RecordID);
                            fieldList.Add(entry.AlarmValue3);
                            fieldList.Add(entry.AlarmValue4);
                        }

                        // fieldReadCnt is captured by the callback and keeps counting across
                        // blocks. A null _readList or a false result drops the block.
                        if (_readList?.Invoke(fieldList, progressCallback: (num, success) =>
                        {
                            OnFetchProgresChanged(fullFieldCount, ++fieldReadCnt);
                        }) ?? false)
                        {
                            // Syncs with autorefresh and forcerefresh both true, and only after a
                            // successful read.
                            fieldList.ForEach(x => x.SyncValues(true, true));

                            result.Add(blockIndex, errorEntries);
                        }
                    }
                }

                List<ErrorEntry> fullErrorLog = new List<ErrorEntry>();

                // Blocks are appended in the dictionary's key enumeration order.
                foreach (var key in result.Keys)
                {
                    fullErrorLog.AddRange(result[key]);
                }

                // Raised with local time on the thread that called FetchTable, even when some or
                // all blocks failed.
                OnFetchCompleted(fullErrorLog, fetchTime: System.DateTime.Now);

                return true;
            }


            // No pending request: nothing is read and no event is raised.
            return false;
        }

        protected override void OnFetchCompleted(List<ErrorEntry> entries, System.DateTime fetchTime)
        {
            // ToList takes a snapshot first, because removing from entries while the Where query
            // enumerates it would throw. The removal changes the same list object that is then
            // passed to the event.
            foreach (var entry in entries.Where(x=> !filterInvalidTimeEntries(x)).ToList())
            {
                entries.Remove(entry);
            }

            base.OnFetchCompleted(entries, fetchTime);
        }

        /// <summary>
        /// Worst case per attempt is a write, 100 ms, then up to 10 reads each followed by 100 ms.
        /// With 5 attempts that adds up to 5.5 seconds of sleep. A retryCount of 0 returns false
        /// without writing.
        /// </summary>
        protected bool SetSequenceStart(int startIndex, int retryCount)
        {
            while (retryCount-- > 0)
            {
                // A null _setField skips the write, but polling still runs and can succeed if the
                // device already holds this index.
                _setField?.Invoke(_queryStartIndex, startIndex);

                Thread.Sleep(_delay);

                int timeoutCounter = 10;

                while (timeoutCounter-- > 0)
                {
                    _readList?.Invoke(new List<SNMPCommandField> { _currentIndex });

                    // Success needs the current-index field to read back exactly the start index
                    // just written.
                    if (int.TryParse(_currentIndex.SNMPObject.FieldValue.ToString(), out int result) && result == startIndex)
                        return true;

                    Thread.Sleep(100);
                }
            }

            return false;
        }

        /// <summary>
        /// The {0} at the end of each template is filled with rowindex by string.Format after
        /// GenerateOid has processed the template.
        /// </summary>
        protected ErrorEntry CreateErrorEntry(string oidPreTag, int rfIndex, int slaveIndex, int rowindex, Dictionary<string, string> connectionParameters)
        {
            string timeStampOID = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.101.1.1.{0}";
            timeStampOID = HelperClass.GenerateOid(timeStampOID, oidPreTag, rfIndex, slaveIndex);

            string typeOID = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.101.1.2.{0}";
            typeOID = HelperClass.GenerateOid(typeOID, oidPreTag, rfIndex, slaveIndex);

            string addInfo1OID = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.101.1.3.{0}";
            addInfo1OID = HelperClass.GenerateOid(addInfo1OID, oidPreTag, rfIndex, slaveIndex);

            string addInfo2OID = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.101.1.4.{0}";
            addInfo2OID = HelperClass.GenerateOid(addInfo2OID, oidPreTag, rfIndex, slaveIndex);

            string addInfo3OID = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.101.1.5.{0}";
            addInfo3OID = HelperClass.GenerateOid(addInfo3OID, oidPreTag, rfIndex, slaveIndex);

            string addInfo4OID = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.101.1.6.{0}";
            addInfo4OID = HelperClass.GenerateOid(addInfo4OID, oidPreTag, rfIndex, slaveIndex);

            string recordIDOID = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.101.1.7.{0}";
            recordIDOID = HelperClass.GenerateOid(recordIDOID, oidPreTag, rfIndex, slaveIndex);

            string recordID2OID = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.101.1.8.{0}";
            recordID2OID = HelperClass.GenerateOid(recordID2OID, oidPreTag, rfIndex, slaveIndex);

            string tsOID = string.Format(timeStampOID, rowindex);
            string typetOID = string.Format(typeOID, rowindex);
            string av1OID = string.Format(addInfo2OID, rowindex);
            string av2OID = string.Format(addInfo3OID, rowindex);
            string av3OID = string.Format(addInfo1OID, rowindex);
            string av4OID = string.Format(addInfo4OID, rowindex);
            string recOID = string.Format(recordIDOID, rowindex);
            string rec2OID = string.Format(recordID2OID, rowindex);

            return new ErrorEntry(typetOID, av3OID, av2OID, av4OID, av1OID, recOID, rec2OID, connectionParameters);
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Rebuilt on each call, so repeated InitFields does not duplicate fields.
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig SNMPconfig = null;
            CommandField cmdfield = null;
            SNMPField snmpfield = null;
            string oid = string.Empty;
            string name = string.Empty;

            // One SNMP config from the connection parameters is shared by every field below.
            SNMPconfig = MelveTro.SNMPConfig.GetConfig(actparameters);

            // NCORE.AllVars.Trap.TimestampRecent
            oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.1.0";
            oid = HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex, _slaveIndex);
            cmdfield = new CommandField(new CommandFieldConfig().
                 SetDisplayName("History DateTime"), _deviceparameters, "---");

            snmpfield = new SNMPField(oid: oid, fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _historyDateTime = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(HistoryDateTime);

            // NCORE.AllVars.Trap.Logbook_Clear
            oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.40.0";
            oid = HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex, _slaveIndex);
            cmdfield = new CommandField(new CommandFieldConfig().
                             SetDisplayName("Clear History"), _deviceparameters, "---");
            snmpfield = new SNMPField(oid: oid, fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _clearHistory = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(ClearHistory);

            // NCORE.AllVars.Trap.Logbook_Count
            oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.5.0";
            oid = HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex, _slaveIndex);
            cmdfield = new CommandField(new CommandFieldConfig().
              SetDisplayName("Number of Entries"), _deviceparameters, "---");
            // Gauge32 count whose MomText FetchTable turns into the entry total through
            // GetVarCount.
            snmpfield = new SNMPField(oid: oid, fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _numberOfVars = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(NumberOfVars);

            // NCORE.AllVars.Trap.Hb_Enabled
            oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.30.0";
            oid = HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex, _slaveIndex);
            // Uses BRDFBaseParameters.InEnabledDisabledConverter both for the shown value and for
            // the sent value.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Enable").SetID("HBEN")
                .SetFieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter)
                .SetSendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter), _deviceparameters, "---");
            snmpfield = new SNMPField(oid: oid, fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _heartbeatEnable = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(HeartbeatEnable);

            // NCORE.AllVars.Trap.Hb_Perode
            oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.10.0";
            oid = HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex, _slaveIndex);
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Repetition Time").SetID("ERRINT").SetUnit("min"), _deviceparameters, "---");
            snmpfield = new SNMPField(oid: oid, fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _alarmInterval = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(AlarmInterval);

            // NCORE.AllVars.Trap.Hb_Min
            oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.20.0";
            oid = HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex, _slaveIndex);
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Repetition Time").SetID("ERRINTHB").SetUnit("min"), _deviceparameters, "---");
            snmpfield = new SNMPField(oid: oid, fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _heartbeatInterval = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(HeartbeatInterval);

            // NCORE.AllVars.Trap.SW_start_ix
            oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.50.0";
            oid = HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex, _slaveIndex);
            cmdfield = new CommandField(new CommandFieldConfig().
                 SetDisplayName("Query Start Index"), _deviceparameters, "---");
            snmpfield = new SNMPField(oid: oid, fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, config: SNMPconfig, displayname: cmdfield.DisplayName);

            // Not added to _fieldlist, so SyncData and GetSNMPFields leave it out;
            // SetSequenceStart writes it through _setField.
            _queryStartIndex = new SNMPCommandField(cmdfield, snmpfield);

            // NCORE.AllVars.Trap.SW_ix
            oid = "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.55.0";
            oid = HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex, _slaveIndex);
            cmdfield = new CommandField(new CommandFieldConfig().
                 SetDisplayName("Current Index"), _deviceparameters, "---");
            snmpfield = new SNMPField(oid: "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.17.55.0", fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, config: SNMPconfig, displayname: cmdfield.DisplayName);

            // Also outside _fieldlist; SetSequenceStart polls it through _readList to confirm the
            // start index.
            _currentIndex = new SNMPCommandField(cmdfield, snmpfield);
        }

        #region Test helper to encapsulate static tests

        /// <summary>
        /// Returns 0 for null, empty or non-numeric text instead of throwing.
        /// </summary>
        internal static int GetVarCount(string varCount)
        {
            if (int.TryParse(varCount, out int result))
                return result;

            return 0;
        }

        /// <summary>
        /// True keeps an entry: OnFetchCompleted keeps only entries whose timestamp text differs
        /// from this fixed value.
        /// </summary>
        internal static bool filterInvalidTimeEntries(ErrorEntry entry)
        {
            return !entry.TimeStamp.FieldObject.MomText.Equals("2063-15-31 01:00:00");
        }
        #endregion
    }
}
