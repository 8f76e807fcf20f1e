using System;
using System.Collections.Generic;

namespace MelveTro
{
    /// <summary>
    /// Delegates for setting new connections
    /// </summary>
    /// <param name="connectionparameters"></param>
    /// 1st parameter connection string
    /// 2nd parameter userdata
    /// <param name="extraconnectionparameters"></param>
    /// <returns></returns>
    /// bool: connection succeeded
    public delegate bool ConnectDelegate(Dictionary<string, string> connectionparameters, object[] extraconnectionparameters);
    /// <summary>
    /// Delegate for closing the connection
    /// </summary>
    /// 1st parameter connection string
    /// 2nd parameter userdata
    /// shoudl return true if the connection closed
    public delegate bool CloseConnection(Dictionary<string, string> closeparameters, object[] extracloseparameters);
    /// <summary>
    /// Communication interface
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Disconnects the protocolinterface
        /// </summary>
        /// <param name="closeparameters"></param>
        /// parameter1: serial port string (for serial communication)
        /// <param name="extracloseparameters"></param>
        /// Unspecified userdata
        /// <returns></returns>
        /// bool: 1 if closed
        bool Close(Dictionary<string, string> closeparameters, params object[] extracloseparameters);
        /// <summary>
        /// Connect to the current protocol interface 
        /// </summary>
        /// <param name="connectionparameters">Connection string: ip, port, serialport</param>
        /// <param name="extraconnectionparameters">Extra connection string</param>
        bool Connect(Dictionary<string, string> connectionparameters, params object[] extraconnectionparameters);

        /// <summary>
        /// After read the communication channel MUST interpret the answer
        /// </summary>
        /// <param name="datatoread">List of the data to send</param>
        /// <param name="datareaded">List of the received values, it has to be sorted as datatoread</param>
        /// <param name="readparameters"></param>
        /// <returns>true if read is succeded</returns>
        bool Read(List<object> datatoread, out List<object> datareaded, params object[] readparameters);
        /// <summary>
        /// Send the datato connected object
        /// </summary>
        /// <param name="data">The message sent</param>
        /// <param name="sendparameters">Custom commands</param>
        /// <returns>
        /// bool: true if the send succeeded
        /// </returns>
        bool Send(List<object> data, Dictionary<string, string> sendparameters = null);
        /// <returns>True if connected</returns>
        bool IsConnected();
        /// <summary>
        /// LOG connection state
        /// </summary>
        /// <returns>A connection state string</returns>
        object GetConnectionStatus();
        /// <summary>
        /// Returns the settings this connection uses, in the same key-value form that Connect
        /// takes.
        /// </summary>
        Dictionary<string, string> GetConnectionParameters();
    }
}
