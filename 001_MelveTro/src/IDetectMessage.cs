/*
 * A detection message supplies its bytes, its send-or-execute type and its supported channels, and
 * can run itself over a connection.
 */
using System.Collections.Generic;

namespace MelveTro
{
    public interface IDetectMessage
    {
        DetectMessageType GetMessageType();
        byte[] GetByteMessage();
        List<CommunicationChannels> GetSupportedChannels();
        bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection);
    }
}
