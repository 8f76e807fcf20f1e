using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System.Collections.Generic;

namespace MelveTro.SNMPChannel
{
    /// <summary>
    /// The answer to one field request: error status, error index and the variables returned.
    /// </summary>
    public class SNMPResponsePacket
    {
        public SNMPResponsePacket(ISnmpMessage response)
        {
            ErrorStatus = response.Pdu().ErrorStatus.ToInt32();
            ErrorIndex = response.Pdu().ErrorIndex.ToInt32();
            Variables = response.Pdu().Variables;
        }

        public int ErrorStatus { get; private set; }
        public int ErrorIndex { get; private set; }
        public IList<Variable> Variables { get; private set; }
    }
}
