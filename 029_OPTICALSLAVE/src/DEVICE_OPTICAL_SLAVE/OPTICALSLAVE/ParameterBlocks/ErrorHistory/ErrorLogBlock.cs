/*
 * Reads the device's error history over SNMP in blocks and sets up the configuration fields of
 * that history. FetchTable runs only when _fetchTable is set. It reads the entry count from
 * _numberOfVars, then works through the log one block at a time. For each block it writes the
 * query start index and waits until the current-index field echoes it back (SetSequenceStart). It
 * then builds entries with CreateErrorEntry and reads their seven fields through _readList.
 * OnFetchCompleted drops entries whose timestamp holds a fixed sentinel text before handing the
 * list to the base class.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ErrorLog;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static OPTICAL_SLAVE.SlaveBaseParameters;

namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks.ErrorHistory
{
    public class ErrorLogBlock : ErrorLogBase
    {
        #region Declarations

        // SNMP-Datentypen der Felder
        private const byte SnmpInteger = 2;
        private const byte SnmpOctetString = 4;
        /// <summary>
        /// Type tag 66 is the SNMP application type for unsigned 32-bit values, used below for
        /// counts and indexes.
        /// </summary>
        private const byte SnmpUnsigned32 = 66;

        // Anzahl der Fehlereinträge, die bei 1 Readrequest gelesen werden.
        protected int _blockSize = 5;

        // Wartezeit zwischen Read- und Write-Requests im Millisekunden
        protected int _delay = 100;

        // Anzahl versuche in Wert schreiben
        protected int _writeRetryCount = 5;

        // Anzahl Felder in einem Fehlereintrag
        protected int _fieldsInTableRow = 7;
        #endregion

        #region Constructor

        public ErrorLogBlock(int rfIndex, int slaveIndex, ReadList readList, SetField setfield, Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(rfIndex, slaveIndex, readList, setfield,  parameters, deviceparameters)
        {
            // This must be assigned before InitFields runs, because every OID built there is
            // passed through GenerateOid together with _oidPreTag.
            _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";
            InitFields(parameters);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Creates entries for rows 1 to blockSize. The row OIDs never contain the block start, so
        /// which log entries they reach depends on the query start index written by
        /// SetSequenceStart just before. A size of zero or less gives an empty list.
        /// </summary>
        protected List<ErrorEntry> GenerateTableBlock(int blockSize)
        {
            List<ErrorEntry> eList = new List<ErrorEntry>();
            for (int i = 0; i < blockSize; i++)
            {
                eList.Add(CreateErrorEntry(_oidPreTag, _rfIndex, _slaveIndex, i + 1, _connectionParameters));
            }
            return eList;
        }

        /// <summary>
        /// Lazily yields count values spaced by increment. For example, (1, 5, 3) yields 1, 6 and
        /// 11, and a count of zero or less yields nothing.
        /// </summary>
        protected IEnumerable<int> GenerateSequence(int startIndex, int increment, int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return startIndex + i * increment;
            }
        }

        /// <summary>
        /// Without a pending request this returns false and touches no device. Otherwise it returns
        /// true even when every block failed. The flag is cleared first, so a further call does
        /// nothing until it is set again.
        /// </summary>
        public override bool FetchTable()
        {
            int fieldReadCnt = 0;
            int fullFieldCount = 0;

            if (_fetchTable)
            {
                _fetchTable = false;

                int varCount = ParseVarCount(_numberOfVars.FieldObject.MomText);
                // The configured limit applies only when it is positive and smaller than the
                // device count. With 40 entries on the device, a limit of 12 gives 12, and a limit
                // of 0 gives 40.
                int definedEntries = _numberOfEntries > 0 && _numberOfEntries < varCount ? _numberOfEntries : varCount;
                // This is ceiling division. For 12 entries and a block size of 5 it gives 2 full
                // blocks plus 1 for the remainder of 2, so 3 blocks. Zero entries give zero
                // blocks, and an empty result is still published.
                int blockCounter = (int)((double)definedEntries / _blockSize) + (definedEntries % _blockSize > 0 ? 1 : 0);

                int readStartIndex = 1;
                // For 3 blocks of 5 the start indexes are 1, 6 and 11.
                List<int> blocklist = GenerateSequence(readStartIndex, _blockSize, blockCounter).ToList();
                Dictionary<int, List<ErrorEntry>> resultBlockList = new Dictionary<int, List<ErrorEntry>>();

                // This is the total used for progress reporting. For 12 entries with 7 fields each
                // it is 84.
                fullFieldCount = definedEntries * _fieldsInTableRow;

                foreach (int blockstart in blocklist)
                {
                    if (SetSequenceStart(blockstart, _writeRetryCount))
                    {
                        // The last block is trimmed to the entries left. For start 11 with 12
                        // entries, Math.Min(5, 12 - 11 + 1) gives 2 rows.
                        List<ErrorEntry> tableBlock = GenerateTableBlock(Math.Min(_blockSize, definedEntries - blockstart + 1));
                        // Read-Liste aufbereiten für alle Elemente, die der Block liefern soll.
                        List<SNMPCommandField> readfields = new List<SNMPCommandField>();
                        // These seven fields per entry match _fieldsInTableRow. Their order
                        // matches the argument order of the ErrorEntry constructor, and the
                        // progress total above depends on that count.
                        foreach (ErrorEntry entry in tableBlock)
                        {
                            readfields.Add(entry.TimeStamp);
                            readfields.Add(entry.Type);
                            readfields.Add(entry.AlarmValue1);
                            readfields.Add(entry.AlarmValue2);
                            readfields.Add(entry.RecordID);
                            readfields.Add(entry.AlarmValue3);
                            readfields.Add(entry.AlarmValue4);
                        }

                        // Wir überlesen fehlerhafte Reads
                        if (_readList?.Invoke(readfields, (num, success) =>
                       {
                           // The counter grows on every field callback, whatever the success flag,
                           // so progress can reach its total even when reads failed.
                           fieldReadCnt++;
                           OnFetchProgresChanged(fullFieldCount, fieldReadCnt);
                       }) == true)
                        {
                            // Values are synced and the block is kept only when the whole read
                            // returned true. A null _readList yields null, which is not true, so
                            // the block is dropped.
                            readfields.ForEach(x => x.SyncValues(true, true));
                            resultBlockList.Add(blockstart, tableBlock);
                        }
                    }
                }


                // Only the blocks that passed both the start-index handshake and the read are
                // joined here. Failed blocks leave their rows out rather than adding empty
                // entries.
                List<IErrorEntry> res = new List<IErrorEntry>();
                foreach (int key in resultBlockList.Keys)
                {
                    res.AddRange(resultBlockList[key]);
                }
                
                OnFetchCompleted(res, DateTime.Now);
                return true;
            }
            return false;
        }

        // Fehlereinträge, deren Daten nicht abgelegt sind, werden entfernt
        protected override void OnFetchCompleted(List<IErrorEntry> entries, DateTime fetchTime)
        {
            // ToList takes a snapshot first, so the Remove calls don't change the list while the
            // Where query is still enumerating it; doing so would throw InvalidOperationException.
            foreach (IErrorEntry entry in entries.Where(x => !IsValidEntry(x)).ToList())
            {
                entries.Remove(entry);
            }

            base.OnFetchCompleted(entries, fetchTime);
        }

        // In einer Schleife stellen wir den Startindex ein und loesen einen Read aus
        protected bool SetSequenceStart(int startIndex, int retryCount)
        {
            // In the worst case there are retryCount writes, each followed by _delay ms and up to
            // 10 polls 100 ms apart. With the defaults that is about 5.5 s of sleeping on the
            // calling thread before false is returned.
            while (retryCount-- > 0) // Anzahl Versuche
            {
                // The write goes through _setField, and the device's answer is then checked
                // through _currentIndex.
                _setField?.Invoke(_queryStartIndex, startIndex);
                Thread.Sleep(_delay);

                int retryCountRead = 10;
                while (retryCountRead-- > 0)
                {
                    _readList?.Invoke(new List<SNMPCommandField>() { _currentIndex }, null);
                    // Success requires the current index to parse to exactly the requested start.
                    // A value left over from the previous block keeps the loop polling.
                    if (Int32.TryParse(_currentIndex.SNMPObject.FieldValue.ToString(), out int rdVal) && rdVal == startIndex)
                    {
                        return true;
                    }
                    Thread.Sleep(100);
                }
            }
            return false;
        }

        protected ErrorEntry CreateErrorEntry(string oidPreTag, int rfIndex, int slaveIndex, int rowindex, Dictionary<string, string> connectionParameters)
        {
            // The seven column templates differ only in the component before {0}, which runs from
            // 2 to 8. Each is then formatted with the row index as argument 0.
            string oid1 = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.101.1.2.{0}", oidPreTag, rfIndex, slaveIndex);

            string oid2 = "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.101.1.3.{0}";
            oid2 = HelperClass.GenerateOid(oid2, oidPreTag, rfIndex, slaveIndex);

            string oid3 = "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.101.1.4.{0}";
            oid3 = HelperClass.GenerateOid(oid3, oidPreTag, rfIndex, slaveIndex);

            string oid4 = "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.101.1.5.{0}";
            oid4 = HelperClass.GenerateOid(oid4, oidPreTag, rfIndex, slaveIndex);

            string oid5 = "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.101.1.6.{0}";
            oid5 = HelperClass.GenerateOid(oid5, oidPreTag, rfIndex, slaveIndex);

            string oid6 = "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.101.1.7.{0}";
            oid6 = HelperClass.GenerateOid(oid6, oidPreTag, rfIndex, slaveIndex);

            string oid7 = "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.101.1.8.{0}";
            oid7 = HelperClass.GenerateOid(oid7, oidPreTag, rfIndex, slaveIndex);

            // Column 4 (oid3) becomes the record ID, and columns 5 to 8 become alarm values 1 to
            // 4. The ErrorEntry arguments therefore don't follow column order, and any change here
            // must be kept in step with the readfields order in FetchTable.
            string timestampOid = String.Format(oid1, rowindex);
            string typeOid = String.Format(oid2, rowindex);
            string alarmVal1Oid = String.Format(oid4, rowindex);
            string alarmVal2Oid = String.Format(oid5, rowindex);
            string recordIdOid = String.Format(oid3, rowindex);
            string alarmVal3Oid = String.Format(oid6, rowindex);
            string alarmVal4Oid = String.Format(oid7, rowindex);

            return new ErrorEntry(timestampOid, typeOid, alarmVal1Oid, alarmVal2Oid, recordIdOid, alarmVal3Oid, alarmVal4Oid, connectionParameters);
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list is built on each call. Only the six fields added below go into it.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig connectionParameters = null;
            connectionParameters = SNMPConfig.GetConfig(actparameters);
            CommandField commandfield;
            SNMPChannel.SNMPField snmpField;


            string historyDtOid = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.1.0", _oidPreTag, _rfIndex, _slaveIndex);
            commandfield = new CommandField(new CommandFieldConfig()
                  .SetDisplayName("History DateTime"), _deviceparameters, "---");
            // The history date-time is read as an OCTET STRING, i.e. as text.
            snmpField = new SNMPChannel.SNMPField(historyDtOid, SnmpOctetString, connectionParameters, commandfield.DisplayName, -1, 2, 1500);
            _historyDateTime = new SNMPCommandField(commandfield: commandfield, snmpfield: snmpField);
            _fieldlist.Add(HistoryDateTime);


            string clearHistoryOid = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.40.0", _oidPreTag, _rfIndex, _slaveIndex);
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Clear History"), _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(clearHistoryOid, SnmpInteger, connectionParameters, commandfield.DisplayName, -1, 2, 1500);
            _clearHistory = new SNMPCommandField(commandfield: commandfield, snmpfield: snmpField);
            _fieldlist.Add(ClearHistory);


            string numberOfVarsOid = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.5.0", _oidPreTag, _rfIndex, _slaveIndex);
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Number of Entries"), _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(numberOfVarsOid, SnmpUnsigned32, connectionParameters, commandfield.DisplayName, -1, 2, 1500);
            _numberOfVars = new SNMPCommandField(commandfield: commandfield, snmpfield: snmpField);
            _fieldlist.Add(NumberOfVars);


            string heartbeatOid = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.30.0", _oidPreTag, _rfIndex, _slaveIndex);
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Heartbeat Enable")
                .SetID("HBEN")
                .SetFieldValueConverter(InEnabledDisabledConverter)
                .SetSendValueConverter(InEnabledDisabledConverter), _deviceparameters, "---");
            // The same converter is set for both the displayed value and the value sent to the
            // device.
            snmpField = new SNMPChannel.SNMPField(heartbeatOid, SnmpInteger, connectionParameters, commandfield.DisplayName, -1, 2, 1500);
            _heartbeatEnable = new SNMPCommandField(commandfield: commandfield, snmpfield: snmpField);
            _fieldlist.Add(HeartbeatEnable);


            string alarmIntervalOid = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.10.0", _oidPreTag, _rfIndex, _slaveIndex);
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Alarm Repetition Time")
                .SetID("ERRINT")
                .SetUnit("min"), _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(alarmIntervalOid, SnmpInteger, connectionParameters, commandfield.DisplayName, -1, 2, 1500);
            _alarmInterval = new SNMPCommandField(commandfield: commandfield, snmpfield: snmpField);
            _fieldlist.Add(AlarmInterval);


            string heartbeatIntervalOid = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.20.0", _oidPreTag, _rfIndex, _slaveIndex);
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Heartbeat Repetition Time")
                .SetID("ERRINTHB")
                .SetUnit("min"), _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(heartbeatIntervalOid, SnmpInteger, connectionParameters, commandfield.DisplayName, -1, 2, 1500);
            _heartbeatInterval = new SNMPCommandField(commandfield: commandfield, snmpfield: snmpField);
            _fieldlist.Add(HeartbeatInterval);


            string qsiOid = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.50.0", _oidPreTag, _rfIndex, _slaveIndex);
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Query Start Index"), _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(qsiOid, SnmpUnsigned32, connectionParameters, commandfield.DisplayName, -1, 2, 1500);
            // The query start index and current index are not added to _fieldlist. They serve only
            // the start-index handshake in SetSequenceStart.
            _queryStartIndex = new SNMPCommandField(commandfield: commandfield, snmpfield: snmpField);


            string currentIndexOid = HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.17.55.0", _oidPreTag, _rfIndex, _slaveIndex);
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Current Index"), _deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField(currentIndexOid, SnmpUnsigned32, connectionParameters, commandfield.DisplayName, -1, 2, 1500);
            _currentIndex = new SNMPCommandField(commandfield: commandfield, snmpfield: snmpField);
        }
        #endregion

        #region HelperFunctions

        /// <summary>
        /// Rechnet die Zeichenkette zum numerischen Wert für die Anzahl der Einträge im Fehlerspeicher um.
        /// </summary>
        /// <param name="varCount">Die Zeichenkette aus dem Gerät für die Anzahl der Einträge im Fehlerspeicher</param>
        /// <returns>Das umgerechnete Ergebnis oder 0</returns>
        internal static int ParseVarCount(string varCount)
        {
            // Returns 0 for null, empty, non-numeric or out-of-range text. Negative text parses as
            // a negative number, which leads FetchTable to generate no blocks.
            if (Int32.TryParse(varCount, out int i))
                return i;
            return 0;
        }

        /// <summary>
        /// Die Funktion gibt zurück ob ein Fehlereintrag Daten im Device / Geraet enthält.
        /// </summary>
        /// <param name="entry">Der Eintrag</param>
        /// <returns>Eintrag gültig oder nicht</returns>
        internal static bool IsValidEntry(IErrorEntry entry)
        {
            // An entry is treated as empty only when its displayed timestamp text equals this
            // fixed string exactly. Any other text, including an empty string, counts as valid.
            return !entry.TimeStamp.FieldObject.MomText.Equals(@"2063-15-31 01:00:00");
        }

        #endregion
    }
}
