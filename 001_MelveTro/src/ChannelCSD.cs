/*
 * Sets up a circuit-switched data call over a serial port through a modem. Connect reads the phone
 * number and port name from the parameters and always uses 9600 baud. It opens the port through
 * the base class, which dials the call, and succeeds only when the modem reports data mode before
 * base.Connect runs. Closing hangs up before the port is freed, and Connect, Close and
 * CloseAndFreeSerialport each hold the _lock monitor.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace MelveTro
{
    public class ChannelCSD : ChannelSerial
    {
        
        /// <summary>
        /// Key looked up in the connection parameters for the number to dial.
        /// </summary>
        public const string ModemPhoneNumber = "MODEMPHONENUMBER";

        protected string _modemphonenumber = "";

        public ChannelCSD()
        {
        }

        /// <summary>
        /// Returns an empty string when the parameters are null or lack the key; an empty number
        /// later makes InitCSD throw, and OpenSerialPort swallows that.
        /// </summary>
        protected string GetModemPhoneNumber(Dictionary<string, string> parameters)
        {
            string mpn = "";
            if ((parameters != null) && parameters.ContainsKey(ModemPhoneNumber))
            {
                mpn = parameters[ModemPhoneNumber];
            }
            return mpn;
        }

        /// <summary>
        /// Ignores the parameters because the modem dialer also sets the modem to 9600 baud, so the
        /// port must match it.
        /// </summary>
        protected override int GetBaudRate(Dictionary<string, string> parameters)
        {
            return 9600;
        }

        public override System.IO.Ports.SerialPort OpenSerialPort()
        {
            base.OpenSerialPort();
            if (serialPort.IsOpen)
            {
                // Dial errors, including the exception for an empty number, are swallowed here;
                // Connect sees a failure only through IsDataReady afterwards.
                try
                {
                    serialPort.Modem().InitCSD(_modemphonenumber);
                }
                catch (Exception)
                {
                }
            }
            return serialPort;
        }

        public override void CloseAndFreeSerialport()
        {
            lock (_lock)
            {
                // The hang-up is attempted before the base releases the port, and any failure is
                // ignored so the port is still freed.
                try
                {
                    if (serialPort != null)
                    {
                        serialPort.Modem().TryToHang();
                    }
                    
                }catch
                { }
                base.CloseAndFreeSerialport();
            }
        }

        public override bool Close(Dictionary<string, string> closeparameters, params object[] extracloseparameters)
        {
            lock (_lock)
            {
                return base.Close(closeparameters, extracloseparameters);
            }
        }

        protected override void Cleanup()
        {
            base.Cleanup();
            try
            {
                // Only a port that Connect named is closed, so cleaning up a channel that never
                // connected skips the hang-up.
                if ((!string.IsNullOrWhiteSpace(_portname)))
                {
                    CloseAndFreeSerialport();
                }
            }
            catch (Exception)
            {
            }
        }

        public override bool Connect(Dictionary<string, string> connectionparameters, params object[] extraconnectionparameters)
        {
            lock (_lock)
            {
                if (connectionparameters != null)
                {
                    _connectionParameters = connectionparameters;

                    // The number is stored before OpenSerialPort because that method dials from
                    // _modemphonenumber.
                    _modemphonenumber = GetModemPhoneNumber(connectionparameters);

                    _baudrate = GetBaudRate(connectionparameters);

                    _portname = GetPortName(connectionparameters);

                    OpenSerialPort();
                    if (serialPort != null)
                    {
                        // A port that opened but whose modem did not reach data mode counts as a
                        // failed connect, and base.Connect does not run.
                        if (!serialPort.Modem().IsDataReady)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }


                    return base.Connect(connectionparameters, extraconnectionparameters);
                }

            }
            // Null parameters end here and leave every stored field unchanged.
            return false;
        }

        public override bool Read(List<object> datatoread, out List<object> datareaded, params object[] readparameters)
        {
            return base.Read(datatoread, out datareaded, readparameters);
        }

        public override bool Send(List<object> data, Dictionary<string, string> sendparameters)
        {
            return base.Send(data, sendparameters);
        }

        public override bool IsConnected()
        {
            // Every check must pass; on modems not treated as Telit-compatible, the modem check
            // may send AT over the port.
            return ((serialPort != null) && (serialPort.IsOpen) && (serialPort.Modem().IsDataReady) && base.IsConnected());
        }

        public override object GetConnectionStatus()
        {
            return base.GetConnectionStatus();
        }

        public override Dictionary<string, string> GetConnectionParameters()
        {
            // Returns the same dictionary instance that Connect stored, not a copy.
            return _connectionParameters;
        }

    }
}
