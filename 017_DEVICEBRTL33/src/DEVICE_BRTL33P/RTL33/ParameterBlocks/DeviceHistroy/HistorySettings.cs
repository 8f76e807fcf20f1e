/*
 * Builds the SNMP fields for a device's change-history and user-ID tables and reads them on
 * demand. A caller first marks a fetch with RequestTableFetch. The next FetchTables call then
 * creates one UserEntry per user slot and one HistoryEntry per history row, each wrapping its own
 * SNMP fields addressed by a one-based row index. It hands all those fields in one list to the
 * read delegate given to the constructor, and on success it syncs them and raises OnFetchCompleted
 * with both lists. HistorySettings also keeps four scalar fields in its field list, which the
 * parameter-block overrides expose and sync; the table fields are never in that list.
 */
using System;
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using DEVICE_BRTL33;

namespace DEVICE_BRTL33P.RTL33.ParameterBlocks.DeviceHistroy
{
    /// <summary>
    /// One history row holds the user, variable code, time and new value of a change, each as a
    /// separate SNMP field whose OID arrives already formatted with the row number.
    /// </summary>
    public class HistoryEntry
    {
        public HistoryEntry(int itemIndex, String userIDOid, String varCodeOid, String timeStampOid, String newValueOid, Dictionary<string, string> actParameters)
        {
            ItemIndex = itemIndex;
            // All four fields share one SNMP config built from the connection parameters. Their
            // command fields get null device parameters, unlike the fields built in InitFields.
            var configSNMP = SNMPConfig.GetConfig(actParameters);
            CommandField commandFieldUID = new CommandField(new CommandFieldConfig().SetDisplayName("UserID"), null, "---");
            // User ID and variable code are read as Integer32; the timestamp and new value are
            // read as OctetString.
            var snmpFieldUID = new SNMPField(userIDOid, (byte) Lextm.SharpSnmpLib.SnmpType.Integer32, configSNMP, commandFieldUID.DisplayName, -1, 2, 1500);
            UserID = new SNMPCommandField(commandFieldUID, snmpFieldUID, null, null, null, null, null);

            CommandField commandFieldVC = new CommandField(new CommandFieldConfig().SetDisplayName("Variable Code"), null, "---");
            var snmpFieldVC = new SNMPField(varCodeOid, (byte) Lextm.SharpSnmpLib.SnmpType.Integer32, configSNMP, commandFieldVC.DisplayName, -1, 2, 1500);
            VarCode = new SNMPCommandField(commandFieldVC, snmpFieldVC, null, null, null, null, null);

            CommandField commandFieldTS = new CommandField(new CommandFieldConfig().SetDisplayName("Change Time"), null, "---");
            var snmpFieldTS = new SNMPField(timeStampOid, (byte) Lextm.SharpSnmpLib.SnmpType.OctetString, configSNMP, commandFieldTS.DisplayName, -1, 2, 1500);
            TimeStamp = new SNMPCommandField(commandFieldTS, snmpFieldTS, null, null, null, null, null);

            CommandField commandFieldNV = new CommandField(new CommandFieldConfig().SetDisplayName("New Value"), null, "---");
            var snmpFieldNV = new SNMPField(newValueOid, (byte) Lextm.SharpSnmpLib.SnmpType.OctetString, configSNMP, commandFieldNV.DisplayName, -1, 2, 1500);
            NewValue = new SNMPCommandField(commandFieldNV, snmpFieldNV, null, null, null, null, null);
        }

        public int ItemIndex { get; protected set; }

        public SNMPCommandField UserID { get; protected set; }
        public SNMPCommandField VarCode { get; protected set; }
        public SNMPCommandField TimeStamp { get; protected set; }
        public SNMPCommandField NewValue { get; protected set; }
    }

    /// <summary>
    /// One user slot holds name, user ID and EEPROM address fields, built the same way as in
    /// HistoryEntry.
    /// </summary>
    public class UserEntry
    {
        public UserEntry(int itemIndex, String userNameOid, String userIDOid, String eepromAddressOid, Dictionary<string, string> actParameters)
        {
            ItemIndex = itemIndex;
            // UserSlotIndex starts at -1 and is publicly writable; nothing in this class changes
            // it afterwards.
            UserSlotIndex = -1;
            var configSNMP = SNMPConfig.GetConfig(actParameters);
            CommandField commandFieldUN = new CommandField(new CommandFieldConfig().SetDisplayName("UserName"), null, "---");
            var snmpFieldUN = new SNMPField(userNameOid, (byte) Lextm.SharpSnmpLib.SnmpType.OctetString, configSNMP, commandFieldUN.DisplayName, -1, 2, 1500);
            UserName = new SNMPCommandField(commandFieldUN, snmpFieldUN, null, null, null, null, null);

            CommandField commandFieldUID = new CommandField(new CommandFieldConfig().SetDisplayName("UserID"), null, "---");
            var snmpFieldUID = new SNMPField(userIDOid, (byte) Lextm.SharpSnmpLib.SnmpType.Integer32, configSNMP, commandFieldUID.DisplayName, -1, 2, 1500);
            UserID = new SNMPCommandField(commandFieldUID, snmpFieldUID, null, null, null, null, null);

            CommandField commandFieldAD = new CommandField(new CommandFieldConfig().SetDisplayName("EEPROM Address"), null, "---");
            var snmpFieldAD = new SNMPField(eepromAddressOid, (byte) Lextm.SharpSnmpLib.SnmpType.Integer32, configSNMP, commandFieldAD.DisplayName, -1, 2, 1500);
            AddressEEPROM = new SNMPCommandField(commandFieldAD, snmpFieldAD, null, null, null, null, null);
        }

        public int ItemIndex { get; protected set; }

        public SNMPCommandField UserName { get; protected set; }
        public SNMPCommandField UserID { get; protected set; }
        public SNMPCommandField AddressEEPROM { get; protected set; }

        public int UserSlotIndex { get; set; }
    }

    /// <summary>
    /// Carries the results of a successful fetch. The lists are the same instances built in
    /// FetchTables, and their fields have already been synced when the event is raised.
    /// </summary>
    public class FetchEventArgs : EventArgs
    {
        public FetchEventArgs(List<UserEntry> userEntries, List<HistoryEntry> historyEntries, DateTime fetchTime)
        {
            UserEntries = userEntries;
            HistoryEntries = historyEntries;
            FetchTime = fetchTime;
        }

        public List<UserEntry> UserEntries { get; protected set; }
        public List<HistoryEntry> HistoryEntries { get; protected set; }
        public DateTime FetchTime { get; protected set; }
    }

    public class HistorySettings : DevParamBlock
    {
        /// <summary>
        /// Raised only from FetchTables after a successful read, on the thread that called
        /// FetchTables.
        /// </summary>
        public event EventHandler<FetchEventArgs> OnFetchCompleted;

        /// <summary>
        /// readTables performs the actual read of a field list and reports success. If it is null,
        /// FetchTables can never succeed. The limits and connection parameters are stored before
        /// InitFields runs.
        /// </summary>
        public HistorySettings(Func<List<SNMPCommandField>, bool> readTables, Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // These repeat the field initializers' values: the user table is read with 64 slots,
            // and the history table accepts at most 10000 rows.
            _maxValueEntries = 10000;
            _maxUserEntries = 64;
            _connectionParameters = parameters;
            _readTables = readTables;
            InitFields(parameters);
        }

        protected Func<List<SNMPCommandField>, bool> _readTables;
        protected Dictionary<string, string> _connectionParameters;

        #region fields
        /// <summary>
        /// _minEntries is not assigned in this class, so unless a derived class sets it, it stays 0
        /// and only negative counts fall below it.
        /// </summary>
        protected int _minEntries;

        private SNMPCommandField _historyDateTime;
        public SNMPCommandField HistoryDateTime { get { return _historyDateTime; } }

        private SNMPCommandField _numberOfVars;
        public SNMPCommandField NumberOfVars { get { return _numberOfVars; } }

        private SNMPCommandField _transferPage;
        public SNMPCommandField TransferPage { get { return _transferPage; } }

        private SNMPCommandField _usagePercentage;
        public SNMPCommandField UsagePercentage { get { return _usagePercentage; } }
        #endregion

        /// <summary>
        /// Set by RequestTableFetch and consumed by FetchTables. _numberOfEntries is the requested
        /// row limit, where 0 means no limit.
        /// </summary>
        protected bool _fetchTable;
        protected int _numberOfEntries;

        #region table-settings
        protected int _maxValueEntries = 10000;
        protected int _maxUserEntries = 64;

        /// <summary>
        /// This only arms a fetch; nothing is read until FetchTables is called. A second request
        /// made before that call overwrites the limit.
        /// </summary>
        public void RequestTableFetch(int numberOfEntries=0)
        {
            _fetchTable = true;
            _numberOfEntries = numberOfEntries;
        }

        public bool FetchTables()
        {
            // Non-numeric or empty text yields 0, so no history rows are built.
            int GetVarCount(string varCount)
            {
                int count;
                if (int.TryParse(varCount, out count))
                    return count;
                return 0;
            }

            if (_fetchTable)
            {
                // The flag is cleared before reading, so a failed read is not retried until
                // RequestTableFetch is called again.
                _fetchTable = false;
                var list = new List<SNMPCommandField>();

                // The user table is always requested at its full size of _maxUserEntries slots,
                // whatever row limit was requested.
                var userEntries = HandleUserIdTable(_maxUserEntries);
                foreach (var userEntry in userEntries)
                {
                    list.Add(userEntry.UserID);
                    list.Add(userEntry.UserName);
                    list.Add(userEntry.AddressEEPROM);
                }

                // The row count comes from the text NumberOfVars already holds. It is not read
                // again here, so it reflects that field's last sync.
                var numberOfEntr = GetVarCount(_numberOfVars.FieldObject.MomText);
                // A requested limit applies only when it is positive and smaller than the device
                // count. With 200 rows reported, a request of 50 reads 50, while a request of 500
                // or 0 reads 200.
                var numOfRead = _numberOfEntries > 0 && _numberOfEntries < numberOfEntr ? _numberOfEntries : numberOfEntr;
                // The limit is one-shot; the next fetch reads every row unless a new limit is
                // requested.
                _numberOfEntries = 0;
                // A count above _maxValueEntries makes HandleVariablehistoryTable return an empty
                // list rather than a shortened one.
                var historyEntries = HandleVariablehistoryTable(numOfRead);

                foreach (var historyEntry in historyEntries)
                {
                    list.Add(historyEntry.UserID);
                    list.Add(historyEntry.TimeStamp);
                    list.Add(historyEntry.NewValue);
                    list.Add(historyEntry.VarCode);
                }

                // The delegate receives the user fields first (ID, name and address for each
                // slot), then the history fields (user, time, new value and code for each row). A
                // null delegate yields null, which is treated as failure.
                var success = _readTables?.Invoke(list);
                if (success == true)
                {
                    // Values are synced before the event, so handlers see the freshly read data.
                    // On failure nothing is synced or raised, and false is returned.
                    list.ForEach(x => x.SyncValues(true, true));
                    OnFetchCompleted?.Invoke(this, new FetchEventArgs(userEntries, historyEntries, DateTime.Now));
                    return true;
                }
            }
            return false;
        }

        protected List<UserEntry> HandleUserIdTable(int numberOfEntries)
        {
            var unOid = ".1.3.6.1.4.1.38142.3.30.10.1.2.{0}";
            var uidOid = ".1.3.6.1.4.1.38142.3.30.10.1.3.{0}";
            var eepromOid = ".1.3.6.1.4.1.38142.3.30.10.1.4.{0}";

            var result = new List<UserEntry>();
            // An out-of-range count yields an empty list rather than a clamped one.
            if (numberOfEntries >= _minEntries && numberOfEntries <= _maxUserEntries)
            {
                for (int i = 0; i < numberOfEntries; i++)
                {
                    var currUOid = string.Format(unOid, i + 1);
                    var currUidOid = string.Format(uidOid, i + 1);
                    var currecOid = string.Format(eepromOid, i + 1);
                    result.Add(new UserEntry(i + 1, currUOid, currUidOid, currecOid, _connectionParameters));
                }
            }
            return result;
        }

        protected List<HistoryEntry> HandleVariablehistoryTable(int numberOfEntries)
        {
            var uidOid = ".1.3.6.1.4.1.38142.3.30.5.1.2.{0}";
            var chOid = ".1.3.6.1.4.1.38142.3.30.5.1.3.{0}";
            var codeOid = ".1.3.6.1.4.1.38142.3.30.5.1.4.{0}";
            var newValOid = ".1.3.6.1.4.1.38142.3.30.5.1.5.{0}";

            List<HistoryEntry> result = new List<HistoryEntry>();
            if (numberOfEntries >= _minEntries && numberOfEntries <= _maxValueEntries)
            {
                for (int i = 0; i < numberOfEntries; i++)
                {
                    var currUidOid = string.Format(uidOid, i + 1);
                    var currCHOid = string.Format(chOid, i + 1);
                    var currCodeOid = string.Format(codeOid, i + 1);
                    var currNvOid = string.Format(newValOid, i + 1);
                    result.Add(new HistoryEntry(i + 1, currUidOid, currCodeOid, currCHOid, currNvOid, _connectionParameters));
                }
            }
            return result;
        }
        #endregion

        #region IParamBlock Members
        /// <summary>
        /// Init fields
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // This replaces the field list, so calling it again discards the earlier fields. The
            // scalar fields are added in the order date/time, usage, transfer page, entry count.
            // NumberOfVars, added last, supplies the row count for FetchTables.
            _fieldlist = new List<SNMPCommandField>();
            var configSNMP = SNMPConfig.GetConfig(actparameters);
            CommandField commandField = new CommandField(new CommandFieldConfig().SetDisplayName("History DateTime"), _deviceparameters, "---");
            var snmpField = new SNMPField("1.3.6.1.4.1.38142.2.15.1.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, configSNMP, commandField.DisplayName, -1, 2, 1500);
            _historyDateTime = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
            _fieldlist.Add(HistoryDateTime);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Memory Usage(%)"), _deviceparameters, "---");
            snmpField = new SNMPField(".1.3.6.1.4.1.38142.3.30.2.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, configSNMP, commandField.DisplayName, -1, 2, 1500);
            _usagePercentage = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
            _fieldlist.Add(UsagePercentage);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Transfer Page"), _deviceparameters, "---");
            snmpField = new SNMPField("1.3.6.1.4.1.38142.2.3.35.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, configSNMP, commandField.DisplayName, -1, 2, 1500);
            _transferPage = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
            _fieldlist.Add(TransferPage);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Number of Entries"), _deviceparameters, "---");
            snmpField = new SNMPField(".1.3.6.1.4.1.38142.3.30.1.0", (byte) Lextm.SharpSnmpLib.SnmpType.Gauge32, configSNMP, commandField.DisplayName, -1, 2, 1500);
            _numberOfVars = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
            _fieldlist.Add(NumberOfVars);
        }

        /// <summary>
        /// Change display index
        /// </summary>
        /// <param name="newindex"></param>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Only the scalar fields get the new index; the table fields built in FetchTables are
            // untouched.
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Refresh alarms using given list
        /// </summary>
        /// <param name="alarmlist"></param>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            base.RefreshAlarms(alarmlist);
        }
        /// <summary>
        /// Check for parameter mismatch
        /// </summary>
        /// <returns></returns>
        public override bool IsParameterMismatch()
        {
            // Always reports no mismatch.
            bool result = false;

            return result;
        }
        /// <summary>
        /// Get input fields
        /// </summary>
        /// <returns></returns>
        public override List<SNMPCommandField> GetFields()
        {
            var result = base.GetFields();

            return FieldList;
        }
        /// <summary>
        /// Get list of SNMPObject
        /// </summary>
        /// <returns></returns>
        public override List<Object> GetSNMPFields()
        {
            // The primary SNMP object is added even when it is null; the Ini and factory objects
            // are added only when present.
            List<Object> result = new List<Object>();
            foreach (SNMPCommandField fi in FieldList)
            {
                result.Add(fi.SNMPObject);
                if ((fi.SNMPObjectIni != null))
                    result.Add(fi.SNMPObjectIni);
                if ((fi.SNMPObjectFac != null))
                    result.Add(fi.SNMPObjectFac);
            }
            return result;
        }
        /// <summary>
        /// Get list of SNMPObject filtered by groups
        /// </summary>
        /// <param name="isFactory"></param>
        /// <param name="isIni"></param>
        public override List<Object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            // Unlike the parameterless overload, this one skips null primary objects and filters
            // the Ini and factory objects by the flags. A call with no arguments binds to the
            // parameterless overload, because C# prefers a candidate that needs no defaulted
            // parameters.
            List<Object> result = new List<Object>();
            foreach (SNMPCommandField fi in FieldList)
            {
                if ((fi.SNMPObject != null))
                    result.Add(fi.SNMPObject);
                if ((fi.SNMPObjectIni != null) && isIni)
                    result.Add(fi.SNMPObjectIni);
                if ((fi.SNMPObjectFac != null) && isFactory)
                    result.Add(fi.SNMPObjectFac);
            }
            return result;
        }
        /// <summary>
        /// Transfer field values
        /// </summary>
        /// <param name="autorefresh"></param>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Syncs only the scalar fields in FieldList and returns true whatever each sync does.
            foreach (SNMPCommandField fi in FieldList)
            {
                fi.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<Object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Returns an empty list for every combination of flags.
            var mylist = new List<Object>();

            return mylist;
        }
        #endregion
    }
}
