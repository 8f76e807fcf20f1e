/*
 * Probes a host over SNMP to decide whether it is a device this plugin handles. The constructor
 * builds an SNMP configuration from the channel parameters: v3 with security settings, or v2c with
 * community strings. It then binds two OctetString fields to that configuration, one read as a
 * serial and one as a device type. ExecuteMessage reads both fields from the IP in its execution
 * parameters and stores the outcome in DevFound, which the plugin's GetCompatibility reads later,
 * so DevFound only means something after ExecuteMessage has run.
 */
using MelveTro;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonHelpers;
using System.Net;
using Lextm.SharpSnmpLib;

namespace DEVICE_BRTM24
{
    public class DetectMessage : IDetectMessage
    {
        private SNMPConfig snmpconfig;
        private SNMPChannel.SNMPField _devtypefield;
        private SNMPChannel.SNMPField _serialfield;
        /// <summary>
        /// Result of the last ExecuteMessage call; false until a run succeeds, and reset to false
        /// by any failed run.
        /// </summary>
        private bool _devfound;
        /// <summary>
        /// Keys are read through the dictionary indexer, so a missing SNMPVERSION, IP, PORT or any
        /// key the chosen branch needs throws KeyNotFoundException; SNMPTIMEOUT is the only
        /// optional key. The actchennel argument is not used.
        /// </summary>
        public DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters)
        {
            string sver = parameters["SNMPVERSION"];
            int verok = 0;
            // An unparsable version leaves verok at 0, which falls to the v2c branch below.
            int.TryParse(sver, out verok);
            int timeout = 0;
            if (parameters.ContainsKey("SNMPTIMEOUT"))
                int.TryParse(parameters["SNMPTIMEOUT"],out timeout);

            // Only the value 5 selects SNMPv3; for example "2" or "abc" both build a v2c
            // configuration.
            if (verok == 5)
            {
                string ssecmode = parameters["SNMPSECURITY"];
                SNMPv3Security snmpsecmode;
                // Unknown security codes fall back to NoAuthNoPriv, and unknown privacy or
                // authentication protocol names fall back to None, instead of throwing.
                switch (ssecmode)
                {
                    case "NANP":
                        snmpsecmode = SNMPv3Security.NoAuthNoPriv;
                        break;
                    case "ANP":
                        snmpsecmode = SNMPv3Security.AuthNoPriv;
                        break;
                    case "AP":
                        snmpsecmode = SNMPv3Security.AuthPriv;
                        break;
                    default:
                        snmpsecmode = SNMPv3Security.NoAuthNoPriv;
                        break;
                }
                string spriv = parameters["SNMPPRIVPROT"];
                SNMPv3PrivModes snmpsecpriv;
                switch (spriv)
                {
                    case "DES":
                        snmpsecpriv = SNMPv3PrivModes.DES;
                        break;
                    case "AES":
                        snmpsecpriv = SNMPv3PrivModes.AES;
                        break;
                    default:
                        snmpsecpriv = SNMPv3PrivModes.None;
                        break;
                }
                string sauth = parameters["SNMPAUTHPROT"];
                SNMPv3AuthModes snmpsecauth;
                switch (sauth)
                {
                    case "MD5":
                        snmpsecauth = SNMPv3AuthModes.MD5;
                        break;
                    case "SHA1":
                        snmpsecauth = SNMPv3AuthModes.SHA1;
                        break;
                    default:
                        snmpsecauth = SNMPv3AuthModes.None;
                        break;
                }
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv3, parameters["IP"], Convert.ToInt32(parameters["PORT"]), "", "", snmpsecmode, parameters["SNMPUSER"], parameters["SNMPPRIV"], parameters["SNMPAUTH"], snmpsecpriv, snmpsecauth);
                // Both fields share one config and timeout; a missing, unparsable or non-positive
                // SNMPTIMEOUT gives 5000 ms here, while "2000" gives 2000 ms.
                _devtypefield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.2.0", (byte)SnmpType.OctetString, snmpconfig, string.Empty, -1, 2, timeout > 0 ? timeout : 5000);
                _serialfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.3.0", (byte)SnmpType.OctetString, snmpconfig, string.Empty, -1, 2, timeout > 0 ? timeout : 5000);
            }
            else
            {
                // v2c uses the read and write communities and a 3000 ms default when no positive
                // timeout was given.
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv2c, parameters["IP"], Convert.ToInt32(parameters["PORT"]), parameters["READCOMMUNITY"], parameters["WRITECOMMUNITY"]);
                _devtypefield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.2.0", (byte)SnmpType.OctetString, snmpconfig, string.Empty, -1, 2, timeout > 0 ? timeout : 3000);
                _serialfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.3.0", (byte)SnmpType.OctetString, snmpconfig, string.Empty, -1, 2, timeout > 0 ? timeout : 3000);
            }
            _devfound = false;
        }
        public bool DevFound { get { return _devfound; } }
        public byte[] GetByteMessage()
        {
            // No byte payload; the probe itself is carried out by ExecuteMessage.
            return null;
        }
        public List<CommunicationChannels> GetSupportedChannels()
        {
            return new List<CommunicationChannels> { CommunicationChannels.SNMPV3 };
        }
        /// <summary>
        /// Wird aufgerufen, wenn die Nachricht über den definierten Kanal gesendet werden soll
        /// </summary>
        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {
            // Succeeds only when the IP parses, the serial read returns a non-empty value, and the
            // type read returns a non-empty value containing RTM24 or RTM14; for example a type
            // text "BRTM24" matches. Every other path, including a failed read, ends at the bottom
            // with DevFound set to false.
            System.Net.IPAddress actip;
            object ot;
            if (HelperClass.IpParser(executionparameters["IP"], out actip))
            {
                // The serial only has to be non-empty and is not kept; ot is then reused for the
                // type read.
                if (_serialfield.TryGetValue(actip, out ot))
                {
                    if (!ot.ToString().Equals(string.Empty))
                    {
                        if (_devtypefield.TryGetValue(actip, out ot))
                        {
                            if (!ot.ToString().Equals(string.Empty))
                            {
                                if (ot.ToString().Contains("RTM24"))
                                {
                                    _devfound = true;
                                    return true; 
                                }
                                if (ot.ToString().Contains("RTM14"))
                                {
                                    _devfound = true;
                                    return true; 
                                }
                            }
                        }
                    }
                }
            }
            _devfound = false;
            return false;
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IDetectMessage
        /// reference.
        /// </summary>
        DetectMessageType IDetectMessage.GetMessageType()
        {
            return DetectMessageType.EXECUTEABLE;
        }
    }
}
