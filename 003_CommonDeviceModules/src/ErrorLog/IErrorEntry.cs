/*
 * Describes one error-log record as seven SNMP command fields: record ID, type, timestamp and four
 * alarm values. It also declares two callback shapes: one writes a value into a single field and
 * returns a bool, the other reads a list of fields and reports progress per field through an int
 * and bool callback.
 */
using System;
using System.Collections.Generic;

namespace CommonDeviceModules.ErrorLog
{
    public interface IErrorEntry
    {
        SNMPCommandField RecordID { get; }
        SNMPCommandField Type { get; }
        SNMPCommandField TimeStamp { get; }
        SNMPCommandField AlarmValue1 { get; }
        SNMPCommandField AlarmValue2 { get; }
        SNMPCommandField AlarmValue3 { get; }
        SNMPCommandField AlarmValue4 { get; }
    }

    public delegate bool SetField(SNMPCommandField field, object valueToSet);
    public delegate bool ReadList(List<SNMPCommandField> fieldsToRead, Action<int, bool> fieldReaded);
}
