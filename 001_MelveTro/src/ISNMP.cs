/*
 * ISNMP describes one SNMP field: its OID, type byte, value text and description, with get and set
 * against a target IP and access to its SNMP configuration. ISNMPDetectMessage extends detection
 * messages with a list of such fields, a read-only map of string results and a method that
 * replaces the fields.
 */
using MelveTro.SNMPChannel;
using System.Collections.Generic;
using System.Net;

namespace MelveTro
{
    public interface ISNMP
    {
        SNMPResponsePacket GetValue(IPAddress targetip);
        SNMPResponsePacket SetValue(IPAddress targetip, object value);
        bool TryGetValue(IPAddress targetip, out object value);
        bool TrySetValue(IPAddress targetip, object value);
        IConfigSNMP GetConfig();
        byte GetFieldType();
        string GetOid();
        bool ParseFieldValue(object value);
        string GetFieldValue();
        string GetFieldDescription();
    }

    internal interface ISNMPDetectMessage: IDetectMessage
    {
        List<ISNMP> DetectFields { get; }
        IReadOnlyDictionary<string, string> DetectResult { get; }
        void UpdateFields(List<ISNMP> fields);
    }
}
