/*
 * Implements IConnection with bool-returning Connect and Close, which take a string-keyed
 * parameter dictionary plus extra objects. Read fills an out list from a list of items to read,
 * Send takes a data list with a parameter dictionary, and the remaining members query connection
 * state and parameters.
 */
using System;
using System.Collections.Generic;

namespace MelveTro
{
    public class ChannelTCP : IConnection
    {
        /// <summary>
        /// These are static readonly rather than const, so other assemblies read the current values
        /// at run time instead of copying them in when they are compiled.
        /// </summary>
        public static readonly string Port = "PORT";
        public static readonly string IPAddress = "IP";

        public bool Close(Dictionary<string, string> closeparameters, params object[] extracloseparameters)
        {
            throw new NotImplementedException();
        }

        public bool Connect(Dictionary<string, string> connectionparameters, params object[] extraconnectionparameters)
        {
            throw new NotImplementedException();
        }

        public bool Read(List<object> datatoread, out List<object> datareaded, params object[] readparameters)
        {
            throw new NotImplementedException();
        }

        public bool Send(List<object> data, Dictionary<string, string> sendparameters)
        {
            throw new NotImplementedException();
        }

        public bool IsConnected()
        {
            throw new NotImplementedException();
        }

        public object GetConnectionStatus()
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> GetConnectionParameters()
        {
            throw new NotImplementedException();
        }
    }
}
