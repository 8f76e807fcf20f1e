/*
 * Provides the SNMP parameter block for a device's event history: it exposes the history date,
 * entry count, clear command and the alarm and heartbeat settings as SNMP fields, and reads
 * history rows on request. A caller first marks a fetch with RequestTableFetch; the next
 * FetchTables call consumes that flag, takes the row count from the last value of the entry-count
 * field, builds one ErrorEntry per row with OIDs chosen by firmware generation, and passes seven
 * fields per entry to the caller-supplied read delegate. The outcome is reported through
 * OnFetchCompleted. The remaining public helpers turn raw alarm bitmasks and log type codes into
 * states and display text.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Ink;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Carries the fetched entries and the local time of the fetch; the setters are protected, so
    /// only derived classes can change them after construction.
    /// </summary>
    public class FetchEventArgs : EventArgs
    {
        public FetchEventArgs(List<ErrorEntry> errorEntries, DateTime fetchTime)
        {
            ErrorEntries = errorEntries;
            FetchTime = fetchTime;
        }

        public List<ErrorEntry> ErrorEntries { get; protected set; }

        public DateTime FetchTime { get; protected set; }
    }
    public class ErrorLog : DevParamBlock
    {
        #region ErrorLog Probem Identifiers
        /// <summary>
        /// A log type value packs a reset flag in bit 4 and an entry code in the low nibble; for
        /// example, 0x12 gives code 2 with the reset flag set.
        /// </summary>
        public const int ResetBitMask = 0x0010;
        public const int EntryTypemask = 0x000F;
        /// <summary>
        /// These fields are created in InitFields, which the constructor calls.
        /// </summary>
        private SNMPCommandField _historyDateTime;
        private SNMPCommandField _numberOfVars;
        private SNMPCommandField _clearHistory;
        private SNMPCommandField _heartbeatEnable;
        private SNMPCommandField _heartbeatInterval;
        private SNMPCommandField _alarmInterval;
        public SNMPCommandField HistoryDateTime { get { return _historyDateTime; } }
        public SNMPCommandField NumberOfVars { get { return _numberOfVars; } }
        public SNMPCommandField ClearHistory { get { return _clearHistory; } }
        public SNMPCommandField HeartbeatEnable { get { return _heartbeatEnable; } }
        public SNMPCommandField HeartbeatInterval { get { return _heartbeatInterval; } }
        public SNMPCommandField AlarmInterval { get { return _alarmInterval; } }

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
        /// <summary>
        /// Values 18 and 20 are not assigned in this list.
        /// </summary>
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

        #endregion

        #region DualTX Channel Problem Identifiers
        /// <summary>
        /// The four values 16 to 19 repeat the first four identifiers at an offset of 16; value 15
        /// is not assigned.
        /// </summary>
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

        /* Constructor */
        protected Func<bool> _isOldFwVersion;
        /// <summary>
        /// This delegate performs the batched read of the table fields and reports success; when it
        /// is null, FetchTables treats the read as failed.
        /// </summary>
        protected Func<List<SNMPCommandField>, bool> _readTables;
        protected Dictionary<string, string> _connectionParameters;
        /// <summary>
        /// This is the lower bound for the row count in HandleVariablehistoryTable and stays 0
        /// unless a derived class sets it.
        /// </summary>
        protected int _minEntries;
        protected int _maxValueEntries = 1000;
        /// <summary>
        /// The parameters are stored before InitFields runs, so field creation and every later
        /// ErrorEntry use the same connection parameters.
        /// </summary>
        public ErrorLog( Func<List<SNMPCommandField>, bool> readTables, Dictionary<string, string> parameters, IParam deviceparameters=null, Func<bool> isOldFwVersion=null) : base(parameters, deviceparameters)
        {
            _maxValueEntries = 1000;
            _connectionParameters = parameters;
            _readTables = readTables;
            _isOldFwVersion=isOldFwVersion;
            InitFields(parameters);
        }

        /// <summary>
        /// On a successful read, the arguments carry the entries; on a failed read, the arguments
        /// are null, so handlers must check for null.
        /// </summary>
        public event EventHandler<FetchEventArgs> OnFetchCompleted;

        #region Public/External Method Definitions
        /// <summary>
        /// A pending-fetch flag that RequestTableFetch sets and FetchTables clears, so one request
        /// produces at most one read.
        /// </summary>
        protected bool _fetchTable;
        protected int _numberOfEntries;
        /// <summary>
        /// A value of 0, the default, or any value that is not positive, requests every row the
        /// device reports.
        /// </summary>
        public void RequestTableFetch(int numberOfEntries = 0)
        {
            _fetchTable = true;
            _numberOfEntries = numberOfEntries;
        }

        public bool FetchTables()
        {
            // Null or non-numeric text yields 0, which leads to an empty entry list.
            int GetVarCount(string varCount)
            {
                if (int.TryParse(varCount, out int varCountInt))
                {
                    return varCountInt;
                }
                return 0;
            }

            if (_fetchTable)
            {
                // The flag is cleared before the read, so a failed read is not retried until
                // another request is made.
                _fetchTable = false;
                var snmpReadList = new List<SNMPCommandField>(); ;

                // The count comes from the text that the entry-count field last held, so it is
                // only as current as that field's last sync.
                var numberOfVars = GetVarCount(_numberOfVars.FieldObject.MomText);
                // For example, a request of 50 with 200 reported rows gives 50; a request of 300
                // gives 200; a request of 0 gives 200.
                int entriesToDisplay = _numberOfEntries > 0 & _numberOfEntries < numberOfVars ? _numberOfEntries : numberOfVars;
               // This resets the request, so a later request without an argument again means all
               // rows.
               _numberOfEntries = 0;
                // A count outside the range from _minEntries to _maxValueEntries yields no
                // entries, and the read delegate then receives an empty list.
                var variableTables = HandleVariablehistoryTable(entriesToDisplay);

                // Seven fields are queued for each entry in a fixed order, and all of them go into
                // a single read call.
                foreach (var item in variableTables)
                {
                    snmpReadList.Add(item.TimeStamp);
                    snmpReadList.Add(item.Type);
                    snmpReadList.Add(item.AlarmValue1);
                    snmpReadList.Add(item.AlarmValue2);
                    snmpReadList.Add(item.RecordID);
                    snmpReadList.Add(item.AlarmValue3);
                    snmpReadList.Add(item.AlarmValue4);
                }

                var readResult = _readTables != null ? _readTables(snmpReadList) : false;

                if (readResult)
                {
                    // Field values are synced only after a successful read, with both the
                    // autorefresh and forcerefresh flags set.
                    snmpReadList.ForEach(x => x.SyncValues(true, true));
                    OnFetchCompleted?.Invoke(this, new FetchEventArgs(variableTables, DateTime.Now));
                    return true;
                }
                else
                {
                    OnFetchCompleted?.Invoke(this, null);
                }
            }
            // This returns false both when no fetch is pending and when the read fails; true means
            // a fetch ran and its read succeeded.
            return false;
        }
        #endregion

        #region SNMPOID_Handling

        /// <summary>
        /// Row numbers in the OIDs are 1-based (index i gives row i + 1). Columns 1, 2, 3, 7 and 8
        /// are fixed. Old firmware places alarm value 1, alarm value 2 and the second type in
        /// columns 4, 5 and 6; newer firmware places the second type in column 4 and the two values
        /// in columns 5 and 6. For example, with newer firmware, i = 2 gives
        /// ".1.3.6.1.4.1.38142.2.15.101.1.5.3" for alarm value 1.
        /// </summary>
        protected List<ErrorEntry> HandleVariablehistoryTable(int numberOfEntries)
        {
            var isOldFwVersion = _isOldFwVersion?.Invoke() ?? false;
            var dateTimeOID = ".1.3.6.1.4.1.38142.2.15.101.1.1.{0}";
            var recordIdOID = ".1.3.6.1.4.1.38142.2.15.101.1.2.{0}";
            var typeOID = ".1.3.6.1.4.1.38142.2.15.101.1.3.{0}";
            var typeOIDNew = isOldFwVersion ? ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}";
            var alarmValue1OID = isOldFwVersion ? ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}";
            var alarmValue2OID = isOldFwVersion ? ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}" : ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}";

            var alarmValue3OID = ".1.3.6.1.4.1.38142.2.15.101.1.7.{0}";
            var alarmValue4OID = ".1.3.6.1.4.1.38142.2.15.101.1.8.{0}";

            var resultList = new List<ErrorEntry>();
            // Both bounds are inclusive; with the defaults, 0 to 1000 rows are accepted.
            if (numberOfEntries >= _minEntries && numberOfEntries <= _maxValueEntries)
            {
                for (var i = 0; i < numberOfEntries; i++)
                {
                    var dateTimeOIDItem = string.Format(dateTimeOID, i + 1);
                    var recordIdOIDItem = string.Format(recordIdOID, i + 1);
                    var typeOIDOIDItem = string.Format(typeOID, i + 1);
                    var alarmValue1OIDItem = string.Format(alarmValue1OID, i + 1);
                    var alarmValue2OIDItem = string.Format(alarmValue2OID, i + 1);
                    var typeOIDNewOIDItem = string.Format(typeOIDNew, i + 1);
                    var alarmValue3OIDItem = string.Format(alarmValue3OID, i + 1);
                    var alarmValue4OIDItem = string.Format(alarmValue4OID, i + 1);
                    resultList.Add(new ErrorEntry(dateTimeOIDItem, recordIdOIDItem,typeOIDOIDItem, alarmValue1OIDItem, alarmValue2OIDItem, typeOIDNewOIDItem, alarmValue3OIDItem, alarmValue4OIDItem, _connectionParameters));
                }
            }
            return resultList;
        }

        #endregion


        #region Init Methods

        /// <summary>
        /// This rebuilds _fieldlist from scratch, so each call discards earlier field objects. Six
        /// fields are created, and all of them share one SNMPConfig taken from the given
        /// parameters.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmp = null;
            CommandField commandfield = null;
            SNMPField snmpfield = null;
            snmp = SNMPConfig.GetConfig(actparameters);
            //create SNMP fields

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("History DateTime"), _deviceparameters, "---");
            snmpfield = new SNMPField(
                  "1.3.6.1.4.1.38142.2.15.1.0",
                             SnmpType.OctetString, snmp, commandfield.DisplayName, -1, 2, 1500);
            _historyDateTime = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(HistoryDateTime);
            

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Clear History"), _deviceparameters, "---");
            snmpfield = new SNMPField(
                                        "1.3.6.1.4.1.38142.2.15.40.0",
                                        SnmpType.Integer32, snmp, commandfield.DisplayName, -1, 2, 1500);
            _clearHistory = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(ClearHistory);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Number of Entries"), _deviceparameters, "---");
            snmpfield = new SNMPField(
                ".1.3.6.1.4.1.38142.2.15.5.0",
            SnmpType.Gauge32, snmp, commandfield.DisplayName, -1, 2, 1500);
            _numberOfVars = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(NumberOfVars);

            // The same converter translates both the displayed value and the value sent to the
            // device, so enabled and disabled map the same way in both directions.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Enable").SetID("HBEN").SetFieldValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InEnabledDisabledConverter).SetSendValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InEnabledDisabledConverter), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.30.0",
                                             SnmpType.Integer32, snmp, commandfield.DisplayName, -1, 2, 1500);
            _heartbeatEnable = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(HeartbeatEnable);

            // The repetition times for alarms and heartbeats are both Integer32 values with the
            // unit "min".
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Repetition Time").SetID("ERRINT").SetUnit("min"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.10.0",
                                             SnmpType.Integer32, snmp, commandfield.DisplayName, -1, 2, 1500);
            _alarmInterval = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(AlarmInterval);


            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Repetition Time").SetID("ERRINTHB").SetUnit("min"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.20.0", SnmpType.Integer32, snmp, commandfield.DisplayName, -1, 2, 1500);
            _heartbeatInterval = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(HeartbeatInterval);

        }
        #endregion


        #region DevPARamBlock Implementation

        /* Changes the Displayindex propertie of every field in the fieldlist. */
        public override void ChangeDisplayIndex(int newindex)
        {
            // A null list is possible only before InitFields has run; in that case nothing
            // changes.
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            base.RefreshAlarms(alarmlist);
        }

        /// <summary>
        /// This block never reports a parameter mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        /// <summary>
        /// The base call's return value is ignored; the list built in InitFields is returned.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            base.GetFields();
            return FieldList;
        }

        /* Returns all SNMP Fields Ini/Factory/Normal in one big list.*/
        public override List<object> GetSNMPFields()
        {
            var result = new List<object>();
            // SNMPObject is added without a null check, unlike the overload below; the ini and
            // factory objects are added only when present.
            foreach (var item in FieldList)
            {
                result.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    result.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    result.Add(item.SNMPObjectFac);
                }
            }
            return result;
        }
        /// <summary>
        /// With both flags true, this returns the same objects as the parameterless version, except
        /// that a null SNMPObject is skipped.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            var result = new List<object>();
            foreach (var item in FieldList)
            {
                if (item.SNMPObject != null)
                {
                    result.Add(item.SNMPObject);
                }
                if (item.SNMPObjectIni != null && isIni)
                {
                    result.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null && isFactory)
                {
                    result.Add(item.SNMPObjectFac);
                }
            }
            return result;
        }

        /* Loads all Fields parameters.*/
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Every field is synced with the same flags; the result is true whatever the
            // individual syncs do.
            foreach (var field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// This block exposes no configuration fields, so the result is always an empty list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
        #endregion


        /// <summary>
        /// The items of the given list are updated in place, and the same list is returned. A state
        /// of 2 means the bit at AlarmIndex is set, and 0 means it is clear. For example, "5" sets
        /// bits 0 and 2, so items with index 0 or 2 get 2. Text that cannot be parsed leaves
        /// actalarms at 0, so every item gets 0.
        /// </summary>
        public List<AlarmItem> GetAlarmStateList(List<AlarmItem> alarmList, string momalarm)
        {
            var result = alarmList;

            uint actalarms = 0;
            uint.TryParse(momalarm, out actalarms);

            foreach (AlarmItem item in result)
            {
                item.AlarmState = (HelperClass.BitFromUInt32(actalarms, item.AlarmIndex)) ? 2 : 0;
            }

            return result;
        }
        /// <summary>
        /// This returns 32 flags in which entry i is bit i of alarms; for example, 6 gives false,
        /// true, true, then false for the rest.
        /// </summary>
        List<bool> GenerateList(int alarms)
        {
            var result = new List<bool>();
            for (int i = 0; i < 32; i++)
            {
                result.Add(HelperClass.BitFromInt32(alarms, i));
            }
            return result;
        }


        /// <summary>
        /// If bit 5 is set, the result is "Band"; otherwise bits 6 to 8 choose the channel count.
        /// Text that cannot be parsed gives an empty string.
        /// </summary>
        public string GetDKFMode(string momalarm)
        {
            string result = "";
            uint actalarms = 0;

            // The local function reads actalarms as it stands when called, so it must run after
            // the parse below has filled it.
            string GetChNumber()
            {
                // Get Phy. Channel Number from logical address
                int chNumber = 0;
                bool ba0 = HelperClass.BitFromUInt32(actalarms, 6);
                bool ba1 = HelperClass.BitFromUInt32(actalarms, 7);
                bool ba2 = HelperClass.BitFromUInt32(actalarms, 8);

                // For example, a value of 64 (only bit 6 set) gives "2 Ch", and 192 (bits 6 and 7)
                // gives "8 Ch"; any value with bit 8 set falls through to an empty string.
                if (!ba0 && !ba1 && !ba2) { chNumber = 1; }
                else if (ba0 && !ba1 && !ba2) { chNumber = 2; }
                else if (!ba0 && ba1 && !ba2) { chNumber = 4; }
                else if (ba0 && ba1 && !ba2) { chNumber = 8; }
                else { return string.Empty; }

                return $"{chNumber} Ch";
            }

            if (uint.TryParse(momalarm , out actalarms))
            {
                if (!HelperClass.BitFromUInt32(actalarms, 5))
                {
                    result = GetChNumber();
                }
                else
                {
                    result = "Band";
                }
            }

            return result;
        }
        /// <summary>
        /// The result always begins with a space. For example, 0x12 gives the name of code 2, then
        /// " ," and "Reset"; 0x10 gives " Reset"; code 3 without reset gives " ".
        /// </summary>
        public string GetLogType(int type)
        {
            bool resetBit = (type & ResetBitMask) != 0;
            string logType = "";
            int code = type & EntryTypemask;
            // Only codes 0, 1, 2, 4 and 5 get a name; codes 3 and 6 to 15 give an empty type text.
            if (code == 0 || code == 1 || code == 2 || code == 4 || code == 5)
            {
                logType = ((ErrorLogType)code).ToString();
            }
            else
            {
                logType = "";
            }
            string divider = !string.IsNullOrEmpty(logType) & resetBit ? " ," : "";
            return " " + logType + divider + (resetBit ? "Reset" : "");
        }
    }
}
