using System.Net;

namespace MelveTro.SNMPChannel
{
    /// <summary>
    /// One entry of a saved device configuration (XML-serialised). A channel Send writes
    /// FieldValue; a channel Read puts the device's value into FieldReadbackValue. It has no
    /// config of its own, so it cannot reach a device by itself.
    /// </summary>
    public class SNMPConfigParameter : ISNMP
    {
        public SNMPConfigParameter()
        {
        }

        public SNMPConfigParameter(string oid, string value, byte type, string descr, bool isSetField, bool isDoCommand = false)
        {
            FieldOid = oid;
            FieldValue = value;
            FieldType = type;
            FieldDescription = descr;
            IsSetField = isSetField;
            IsDoCommand = isDoCommand;
        }

        public string FieldOid { get; set; }
        public string FieldValue { get; set; }
        public byte FieldType { get; set; }
        public string FieldDescription { get; set; }
        public bool IsSetField { get; set; }
        public bool IsDoCommand { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public string FieldReadbackValue { get; private set; }

        public SNMPResponsePacket GetValue(IPAddress targetip)
        {
            return null;
        }

        public SNMPResponsePacket SetValue(IPAddress targetip, object value)
        {
            return null;
        }

        public bool TryGetValue(IPAddress targetip, out object value)
        {
            value = null;
            return false;
        }

        public bool TrySetValue(IPAddress targetip, object value)
        {
            return false;
        }

        public IConfigSNMP GetConfig()
        {
            return null;
        }

        public byte GetFieldType()
        {
            return FieldType;
        }

        public string GetOid()
        {
            return FieldOid;
        }

        public bool ParseFieldValue(object value)
        {
            FieldReadbackValue = value?.ToString();
            return true;
        }

        public string GetFieldValue()
        {
            return FieldValue;
        }

        public string GetFieldDescription()
        {
            return FieldDescription;
        }
    }
}
