namespace DEVICE_BRTM24
{
    /// <summary>
    /// SNMP value types of the detection fields (written from DetectMessage, its only caller):
    /// the type text is an octet string, 4 as in the sibling parts.
    /// </summary>
    public enum BAE : byte
    {
        bae_type_text = 4
    }
}
