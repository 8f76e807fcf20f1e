namespace MelveTro.SNMPChannel
{
    /// <summary>
    /// One column of an SNMPv3 user row: the instance OID and its value as text.
    /// </summary>
    public class UserParameterInfo
    {
        public UserParameterInfo(string oid, string value)
        {
            Oid = oid;
            PValue = value;
        }

        public string Oid { get; private set; }
        public string PValue { get; private set; }
    }
}
