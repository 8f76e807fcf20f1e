/*
 * Reads a device's error history table over SNMP. InitFields builds six scalar fields: history
 * time, a clear command, the entry count, a heartbeat enable and two repetition times. After
 * RequestTableFetch, FetchTable reads the entry count and builds one ErrorEntry per row with seven
 * column OIDs. It reads all their fields through the ReadList delegate, reports progress as it
 * goes, and raises DataFetchCompleted with the entries, or with null on failure.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRDF38.BRDF38.ParameterBlocks.ErrorHistory {
  internal class ErrorLogDirect : ErrorLogBase {
    /// <summary>
    /// BER type tags used by SNMP: 2 is INTEGER, 4 is OCTET STRING and 66 (0x42) is
    /// Gauge32/Unsigned32.
    /// </summary>
    private static class SnmpTypes {
      public const byte Integer = 2;
      public const byte OctetString = 4;
      public const byte Unsigned32 = 66;
    }

    public ErrorLogDirect(ReadList readList, SetField setfield, Dictionary<string, string> parameters, IParam deviceparameters = null)
    : base(readList, setfield, parameters, deviceparameters) {
      _maxValueEntries = 1000;
      this.InitFields(parameters);
    }
    public ErrorLogDirect(int rfIndex, int slaveIndex, ReadList readList, SetField setfield, Dictionary<string, string> parameters, IParam deviceparameters = null)
      : base(rfIndex, slaveIndex, readList, setfield, parameters, deviceparameters) {
      _maxValueEntries = 1000;
      this.InitFields(parameters);
    }
    /// <summary>
    /// Returns false, and raises no event, when no fetch is pending.
    /// </summary>
    public override bool FetchTable() {
      var fieldReadCnt = 0;
      var fullFieldCount = 0;
      if (_fetchTable) {
        // Cleared before any work, so a failed read is not retried on the next call.
        _fetchTable = false;
        var fieldlist = new List<SNMPCommandField>();
        // Count text that is empty or not numeric gives 0, which leads to an empty table.
        int getVarCount(string varCount) {
          if (int.TryParse(varCount, out int id)) {
            return id;
          }
          return 0;
        }
        var numVars = getVarCount(_numberOfVars.FieldObject.MomText);
        // Example: the device reports 120 entries. A request for 50 fetches 50, while a request of
        // 0 or 200 fetches 120.
        var fetchEntries = _numberOfEntries > 0 && _numberOfEntries < numVars ? _numberOfEntries : numVars;
        // Reset so the next request without a count fetches all rows again.
        _numberOfEntries = 0;
        var tabEntries = HandleVariablehistoryTable(fetchEntries);
        // Seven fields per entry, so fullFieldCount is seven times the entry count.
        foreach (var entry in tabEntries) {
          fieldlist.Add(entry.TimeStamp);
          fieldlist.Add(entry.Type);
          fieldlist.Add(entry.AlarmValue1);
          fieldlist.Add(entry.AlarmValue2);
          fieldlist.Add(entry.RecordID);
          fieldlist.Add(entry.AlarmValue3);
          fieldlist.Add(entry.AlarmValue4);
        }
        fullFieldCount = fieldlist.Count;
        // The callback ignores its arguments and just counts calls. A null ReadList counts as a
        // failed read.
        if (_readList?.Invoke(fieldlist, (num, success) => { OnFetchProgresChanged(fullFieldCount, ++fieldReadCnt); }) ?? false) {
          fieldlist.ForEach(x => { x.SyncValues(); }); //is needed to fetch max, min value
          this.OnFetchCompleted(tabEntries, DateTime.Now);
          return true;
        }
        // On failure handlers still get an event, but with null entries.
        this.OnFetchCompleted(null, DateTime.Now);
      }
      return false;
    }
    /// <summary>
    /// Rebuilds _fieldlist from scratch. Each field pairs a display CommandField with an SNMPField
    /// for the OID.
    /// </summary>
    protected override void InitFields(Dictionary<string, string> actparameters) {
      _fieldlist = new List<SNMPCommandField>();
      SNMPConfig config = null;
      CommandField actfield = null;
      SNMPField actsnmpfield = null;
      // One SNMPConfig, built from the connection parameters, is shared by all six fields.
      config = SNMPConfig.GetConfig(actparameters);

      actfield = new CommandField(new CommandFieldConfig().SetDisplayName("History DateTime"),
                                     _deviceparameters, "---");
      actsnmpfield = new SNMPField("1.3.6.1.4.1.38142.2.15.1.0", SnmpTypes.OctetString, config,
                    actfield.DisplayName);
      _historyDateTime = new SNMPCommandField(actfield, actsnmpfield);
      _fieldlist.Add(HistoryDateTime);
      //
      actfield = new CommandField(new CommandFieldConfig().SetDisplayName("Clear History"),
                                     _deviceparameters, "---");
      actsnmpfield = new SNMPField("1.3.6.1.4.1.38142.2.15.40.0", SnmpTypes.Integer, config,
                    actfield.DisplayName);
      _clearHistory = new SNMPCommandField(actfield, actsnmpfield);
      _fieldlist.Add(ClearHistory);
      //
      actfield = new CommandField(new CommandFieldConfig().SetDisplayName("Number of Entries"),
                                     _deviceparameters, "---");
      actsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.5.0", SnmpTypes.Unsigned32, config,
                    actfield.DisplayName);
      _numberOfVars = new SNMPCommandField(actfield, actsnmpfield);
      _fieldlist.Add(NumberOfVars);
      //
      actfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Enable")
                                                          .SetID("HBEN")
                                                          .SetFieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter)
                                                          .SetSendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter),
                                     _deviceparameters, "---");
      actsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.30.0", SnmpTypes.Integer, config,
                    actfield.DisplayName);
      _heartbeatEnable = new SNMPCommandField(actfield, actsnmpfield);
      _fieldlist.Add(HeartbeatEnable);
      //
      actfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Repetition Time")
                                                          .SetID("ERRINT")
                                                          .SetUnit("min"),
                                     _deviceparameters, "---");
      actsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.10.0", SnmpTypes.Integer, config,
                    actfield.DisplayName);
      _alarmInterval = new SNMPCommandField(actfield, actsnmpfield);
      _fieldlist.Add(AlarmInterval);
      //
      actfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Repetition Time")
                                                          .SetID("ERRINTHB")
                                                          .SetUnit("min"),
                                     _deviceparameters, "---");
      actsnmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.15.20.0", SnmpTypes.Integer, config,
                    actfield.DisplayName);
      _heartbeatInterval = new SNMPCommandField(actfield, actsnmpfield);
      _fieldlist.Add(HeartbeatInterval);
    }

    /// <summary>
    /// Builds unread ErrorEntry objects for rows 1 to numberOfEntries; no SNMP traffic happens
    /// here. A count outside _minEntries to _maxValueEntries gives an empty list, and FetchTable
    /// then reads nothing.
    /// </summary>
    protected List<ErrorEntry> HandleVariablehistoryTable(int numberOfEntries) {
      // Each template is a table column OID, where {0} takes the 1-based row number.
      string TimeStampOid = ".1.3.6.1.4.1.38142.2.15.101.1.2.{0}";
      string TypeOid = ".1.3.6.1.4.1.38142.2.15.101.1.3.{0}";
      string RecordIDOid = ".1.3.6.1.4.1.38142.2.15.101.1.4.{0}";
      string AlarmValue1Oid = ".1.3.6.1.4.1.38142.2.15.101.1.5.{0}";
      string AlarmValue2Oid = ".1.3.6.1.4.1.38142.2.15.101.1.6.{0}";
      string AlarmValue3Oid = ".1.3.6.1.4.1.38142.2.15.101.1.7.{0}";
      string AlarmValue4Oid = ".1.3.6.1.4.1.38142.2.15.101.1.8.{0}";

      var retList = new List<ErrorEntry>();

      if (numberOfEntries >= _minEntries && numberOfEntries <= _maxValueEntries) {
        for (int entry = 0; entry < numberOfEntries; entry++) {
          // Example: entry 0 fills row 1, so TimeStampOid becomes
          // ".1.3.6.1.4.1.38142.2.15.101.1.2.1".
          var tsOid = string.Format(TimeStampOid, entry + 1);
          var tOid = string.Format(TypeOid, entry + 1);
          var av1Oid = string.Format(AlarmValue1Oid, entry + 1);
          var av2Oid = string.Format(AlarmValue2Oid, entry + 1);
          var rOid = string.Format(RecordIDOid, entry + 1);
          var av3Oid = string.Format(AlarmValue3Oid, entry + 1);
          var av4Oid = string.Format(AlarmValue4Oid, entry + 1);
          // Argument order is timestamp, type, alarm values 1 and 2, record ID, then alarm values
          // 3 and 4. FetchTable adds the fields in the same order.
          retList.Add(new ErrorEntry(tsOid, tOid, av1Oid, av2Oid, rOid, av3Oid, av4Oid,
                                     _connectionParameters));
        }
      }
      return retList;
    }
  }
}
