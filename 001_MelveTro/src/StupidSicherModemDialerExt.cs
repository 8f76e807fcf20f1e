/*
 * Drives a Hayes-style modem on a SerialPort to set up and end a circuit-switched data call. The
 * Modem() extension wraps a port in a new StupidSicherModem on each call. State that must last
 * between calls therefore lives in static fields: the cached data-mode flag, the last dialled
 * number and the Telit-compatible flag, shared by every port in the process. InitCSD probes
 * command mode, turns echo off, dials and waits for CONNECT. TryToHang drops DTR and, while data
 * mode still holds, escapes with +++ and sends ATH0.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;

namespace MelveTro
{
    public static class StupidSicherModemDialerExt
    {
        /// <summary>
        /// Cached data-mode result used when the modem is not treated as Telit-compatible; null
        /// means ask the modem again, true is set after CONNECT, and every hang-up clears it.
        /// </summary>
        private static bool? _isDataReady = null;

        /// <summary>
        /// Number of the call believed to be up; InitCSD skips redialling when it matches and data
        /// mode holds, and each hang-up resets it to empty.
        /// </summary>
        static private string LastCalledNumber { get; set; } = string.Empty;
        public class StupidSicherModem
        {
            public static string AT_LF = "\n";
            public static string AT_CR = "\r";

            /// <summary>
            /// Replies are recognised by how they end, so a reply must be complete within the wait
            /// in SendModemCommand to match.
            /// </summary>
            protected static string R_OK = "\r\nOK\r\n";
            protected static string R_ERROR = "\r\nERROR\r\n";
            protected static string R_ANY = "\r\n";

            /// <summary>
            /// Returned by SendModemCommand instead of a reply when the port cannot be opened or an
            /// I/O call fails; it ends with none of the reply markers.
            /// </summary>
            protected static string MsgComNotOpen = "ComNotOpen";

            public SerialPort serialPort { get; set; }
            public StupidSicherModem(SerialPort serialPort)
            {
                this.serialPort = serialPort;
            }

            public bool IsCommandReady
            {
                get
                {
                    if (serialPort.IsOpen)
                    {
                        bool r = false;
                        // Telit-compatible modems are judged from the pins alone, where command
                        // mode means no carrier detect with DSR and CTS up; other modems are sent
                        // a bare AT, which takes at least 100 ms and gets no OK while a call is in
                        // data mode.
                        if (IsTelitCompatible)
                        {
                            r = !serialPort.CDHolding && serialPort.DsrHolding && serialPort.CtsHolding;
                        }
                        else
                        {
                            r = SendModemCommand(ATCMD("AT")).EndsWith(R_OK);
                        }

                        return r;
                    }
                    return false;
                }
            }
            public bool IsDataReady
            {
                get
                {
                    if (serialPort.IsOpen)
                    {
                        bool r = false;
                        if (IsTelitCompatible)
                        {
                            r = serialPort.CDHolding && serialPort.DsrHolding && serialPort.CtsHolding;
                        }
                        else
                        {
                            if (_isDataReady != null)
                            {
                                r = (bool)_isDataReady;
                            }
                            else
                            {
                                // Without a cached value, a modem that does not answer AT is taken
                                // to be in data mode, so any silent modem on an open port reads as
                                // data-ready.
                                r = !IsCommandReady;
                            }
                        }

                        return r;

                    }
                    return false;
                }
                set
                {
                    _isDataReady = value;
                }
            }
            /// <summary>
            /// Wraps a command in LF and CR, for example "AT" becomes "\nAT\r".
            /// </summary>
            public static string ATCMD(string cmd)
            {
                return AT_LF + cmd + AT_CR;
            }
            /// <summary>
            /// Closes an open port before changing its settings and reopens it, waiting 50 ms after
            /// each step; Open can throw if the port is missing or in use.
            /// </summary>
            public void SetSerialBaudToAndOpen(int baud)
            {
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                    Thread.Sleep(50);
                }
                serialPort.Encoding = System.Text.Encoding.ASCII;
                serialPort.RtsEnable = true;                
                serialPort.BaudRate = baud;
                serialPort.WriteTimeout = 500;
                serialPort.Open();
                Thread.Sleep(50);
            }

            public bool InitCommandMode()
            {
                IsTelitCompatible = false;

                // Hangs up first if the modem does not answer, since a call in data mode would
                // take the AT probes below as data.
                if (!IsCommandReady)
                {
                    TryToHang();
                }

                

                // Probes 9600 baud first and then 115200; baud stays 0 when neither answers.
                int baud = 0;
                SetSerialBaudToAndOpen(9600);
                baud = (IsCommandReady) ? 9600 : 0;
                if (baud == 0)
                {
                    SetSerialBaudToAndOpen(115200);
                    baud = (IsCommandReady) ? 115200 : 0;
                }


                if (baud != 0)
                {
                    IsTelitCompatible = true;
                    SendModemCommand(ATCMD("ATH0"));
                    // A modem found at 115200 is sent AT+IPR=9600 so that the final reopen at 9600
                    // matches its rate.
                    if (baud != 9600)
                    {
                        SendModemCommand(ATCMD("AT+IPR=9600")).EndsWith(R_OK);
                    }
                }
                SetSerialBaudToAndOpen(9600);
                return IsCommandReady;

            }

            /// <summary>
            /// Cuts the number at the first "AT" in any letter case so no further commands ride
            /// along in the dial string, for example "0123ath0" gives "0123".
            /// </summary>
            public static string TruncPhoneNumberFromATInject(string phoneNumber)
            {
                if (string.IsNullOrWhiteSpace(phoneNumber))
                {
                    return phoneNumber;
                }

                if (phoneNumber.ToUpperInvariant().Contains("AT"))
                {
                    return phoneNumber.Substring(0, phoneNumber.ToUpperInvariant().IndexOf("AT", StringComparison.Ordinal));
                }
                return phoneNumber;
            }

            protected string SendModemCommand(string cmd)
            {
                try
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open();
                    }
                    if (serialPort.IsOpen)
                    {
                        // Unread input is discarded first so the returned text belongs to this
                        // command; whatever arrives within 100 ms of the write is returned,
                        // possibly an empty string.
                        serialPort.ReadExisting();

                        serialPort.Write(cmd);

                        Thread.Sleep(100);

                        return (serialPort.ReadExisting()??"");
                    }
                }
                catch (Exception)
                {
                    return MsgComNotOpen;
                }
                return MsgComNotOpen;
            }


            public bool InitCSD(string phoneNumber)
            {

                if (string.IsNullOrWhiteSpace(phoneNumber))
                {
                    throw new ArgumentNullException("phoneNumber");
                }
                phoneNumber = TruncPhoneNumberFromATInject(phoneNumber);



                // Reuses a call to the same number while data mode still holds, so repeated
                // connects do not redial.
                if ((LastCalledNumber.Equals(phoneNumber))&&(IsDataReady))
                {
                    return true;
                }

                IsTelitCompatible = false;

                if (!InitCommandMode())
                {
                    new InvalidOperationException("Modem is not command ready");
                    return false;
                }


                // ATE0 turns echo off so replies do not begin with the echoed command; it is sent
                // again on its own after the combined form.
                string[] sndAt = { ATCMD("ATE0&K0"), ATCMD("ATE0") };

                SetSerialBaudToAndOpen(9600);

                if (serialPort.IsOpen)
                {
                    serialPort.RtsEnable = true;
                    // DTR is raised before dialling because HangCurrent later ends the call by
                    // dropping it.
                    serialPort.DtrEnable = true;
                    for (int i = 0; i < sndAt.Length; i++)
                    {
                        string snd = sndAt[i];
                        string rcv2 = SendModemCommand(snd);
                        if (((rcv2 != string.Empty) && rcv2.EndsWith(R_ANY)))
                        {
                            if (rcv2.EndsWith(R_OK))
                            {
                                IsTelitCompatible |= IsTelitCompatible;
                            }
                            else if (rcv2.EndsWith(R_ERROR))
                            {
                                IsTelitCompatible = false;
                            }
                        }
                        Thread.Sleep(50);
                    }

                    Thread.Sleep(50);
                    SendModemCommand(ATCMD("ATD" + phoneNumber));
                }


                Stopwatch sw = new Stopwatch();
                sw.Start();
                string received = string.Empty;
                // Polls every 200 ms: NO CARRIER fails at once, and after 45 seconds without
                // CONNECT the call is hung up and false returned, before the 50-second loop bound
                // is reached.
                while (sw.Elapsed.TotalSeconds < 50)
                {
                    System.Threading.Thread.Sleep(200);
                    if ((serialPort.IsOpen) && (serialPort.BytesToRead>0))
                    {
                        received += serialPort.ReadExisting();
                    }


                    // Either the CONNECT reply with a rate or the plain one ends the wait.
                    if (received.Contains("CONNECT 9600\r\n") || received.Contains("CONNECT\r\n"))
                    {
                        // Telit-compatible modems then report data mode from the pins, so the
                        // cache is cleared; other modems get the cache set to true because they no
                        // longer answer AT.
                        if (IsTelitCompatible)
                        {
                            _isDataReady = null;
                            break;
                        }
                        else
                        {
                            IsDataReady = true;
                            break;
                        }
                    }



                    if ((received.Contains("NO CARRIER\r\n")))
                    {
                        return false;
                    }

                    if (sw.Elapsed.TotalSeconds>45)
                    {
                        TryToHang();
                        return false;
                    }
                }

                // The number is recorded only after CONNECT, so a later InitCSD to it can skip the
                // dial.
                LastCalledNumber = phoneNumber;
                return true;
            }

            /// <summary>
            /// Tries to hang up with the current port settings; if that does not leave the modem in
            /// command mode, it reopens the port at 9600 baud and returns the result of the second
            /// attempt.
            /// </summary>
            public bool TryToHang()
            {
                if (!HangCurrent())
                {
                    SetSerialBaudToAndOpen(9600);
                    return HangCurrent();
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Raises DTR for 50 ms, then drops it and gives the modem 200 ms to react.
            /// </summary>
            private void Hang_D2()
            {
                serialPort.DtrEnable = true;
                System.Threading.Thread.Sleep(50);
                serialPort.DtrEnable = false;
                System.Threading.Thread.Sleep(200);
            }
            protected bool HangCurrent()
            {
                try
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open();
                    }
                        if (serialPort.IsOpen)
                        {
                            serialPort.RtsEnable = true;
                            Hang_D2();


                            // While data mode still holds, +++ is sent; the 100 ms wait in
                            // SendModemCommand plus 1300 ms provides the silent pause a Hayes
                            // escape needs before ATH0.
                            if (IsDataReady)
                            {
                                SendModemCommand("+++");

                                System.Threading.Thread.Sleep(1300);

                                SendModemCommand(ATCMD("ATH0"));

                                System.Threading.Thread.Sleep(200);
                            }

                            // Cleared whether or not the call ended, so the next IsDataReady asks
                            // the modem again and the next InitCSD dials again.
                            _isDataReady = null;
                            LastCalledNumber = string.Empty;

                            return IsCommandReady;                      
                            }

                }
                catch (Exception)
                {
                    // On an I/O failure all shared state is reset, so the next InitCSD dials again
                    // and starts with a fresh command-mode probe.
                    IsTelitCompatible = false;
                    _isDataReady = null;
                    LastCalledNumber = string.Empty;
                    return false;
                }


                return false;
            }
        }

        /// <summary>
        /// Set to true by InitCommandMode when a probe answers; the getter reads it only when the
        /// forced value is null.
        /// </summary>
        static bool s_isTelitCompatible = false;
        /// <summary>
        /// A non-null value here overrides the detected flag in the getter, and while it holds its
        /// starting value of false the getter returns false.
        /// </summary>
        static bool ? s_ForcedIsTelitCompatible = false;

        public static bool IsTelitCompatible
        {
            get
            {
                return (s_ForcedIsTelitCompatible == null) ? s_isTelitCompatible : (bool)s_ForcedIsTelitCompatible;
            }

            set
            {
                s_isTelitCompatible = value;
            }
        }

        /// <summary>
        /// Creates a new wrapper on each call, so the wrapper keeps nothing per port apart from the
        /// SerialPort reference.
        /// </summary>
        public static StupidSicherModem Modem(this SerialPort serialPort)
        {
            return new StupidSicherModem(serialPort);
        }
    }
}
