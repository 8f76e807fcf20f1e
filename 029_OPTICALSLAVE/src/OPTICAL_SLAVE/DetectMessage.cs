/*
 * Detects whether an SNMP endpoint is one of the supported optical slave modules and maps its
 * reported type text to a parameter object. The constructor builds an SNMPv3 or SNMPv2c
 * configuration from the channel parameters, plus two SNMP fields that share it. ExecuteMessage
 * reads the serial field and then the type field, and sets DevFound and stores the type only when
 * the serial is non-empty and the type contains a known token. PluginOpticalSlave creates one
 * instance per SNMP detection request. Its GetCompatibility then reads DevFound and calls
 * GetDeviceParameters to choose the parameter set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MelveTro;
using CommonHelpers;
using DEVICE_OPTICAL_SLAVE;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE;
using EllaNix;


namespace OPTICAL_SLAVE
{
    public class DetectMessage : IDetectMessage
    {
        /// <summary>
        /// Device type text saved by a successful ExecuteMessage; it stays empty until then, so the
        /// instance overload of GetDeviceParameters falls back to SlaveBaseParameters.
        /// </summary>
        private string _deviceType = "";
        private SNMPConfig snmpconfig;
        private MelveTro.SNMPChannel.SNMPField _devtypefield;
        private MelveTro.SNMPChannel.SNMPField _serialfield;
        /// <summary>
        /// Result of the last ExecuteMessage call; false from construction and reset to false by
        /// every failed attempt.
        /// </summary>
        private bool _devfound;

        /// <summary>
        /// Both branches read IP and PORT through the dictionary indexer, so a missing key throws
        /// KeyNotFoundException and a non-numeric PORT makes Convert.ToInt32 throw. SNMPv3 also
        /// needs SNMPSECURITY, SNMPPRIVPROT, SNMPAUTHPROT, SNMPUSER, SNMPPRIV and SNMPAUTH, while
        /// every other channel takes the SNMPv2c path with READCOMMUNITY and WRITECOMMUNITY.
        /// </summary>
        public DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters)
        {
            var sVersion = parameters["SNMPVERSION"];
            Int32.TryParse(sVersion, out int version);
            if (actchennel == CommunicationChannels.SNMPV3)
            {
                string sec = parameters["SNMPSECURITY"];
                SNMPv3Security secmode;
                // Unknown codes fall back to NoAuthNoPriv, the same as "NANP"; the comparison is
                // exact, so "ap" in lower case does not select AuthPriv.
                switch (sec)
                {
                    case "NANP":
                        secmode = SNMPv3Security.NoAuthNoPriv;
                        break;
                    case "ANP":
                        secmode = SNMPv3Security.AuthNoPriv;
                        break;
                    case "AP":
                        secmode = SNMPv3Security.AuthPriv;
                        break;
                    default:
                        secmode = SNMPv3Security.NoAuthNoPriv;
                        break;
                }
                string priv = parameters["SNMPPRIVPROT"];
                SNMPv3PrivModes privmode;
                // Any value other than exactly "DES" or "AES" selects no privacy protocol.
                switch (priv)
                {
                    case "DES":
                        privmode = SNMPv3PrivModes.DES;
                        break;
                    case "AES":
                        privmode = SNMPv3PrivModes.AES;
                        break;
                    default:
                        privmode = SNMPv3PrivModes.None;
                        break;
                }
                string auth = parameters["SNMPAUTHPROT"];
                SNMPv3AuthModes authmode;
                // Any value other than exactly "MD5" or "SHA1" selects no authentication protocol.
                switch (auth)
                {
                    case "MD5":
                        authmode = SNMPv3AuthModes.MD5;
                        break;
                    case "SHA1":
                        authmode = SNMPv3AuthModes.SHA1;
                        break;
                    default:
                        authmode = SNMPv3AuthModes.None;
                        break;
                }
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv3, parameters["IP"], Convert.ToInt32(parameters["PORT"]), "", "", secmode, parameters["SNMPUSER"], parameters["SNMPPRIV"], parameters["SNMPAUTH"], privmode, authmode);
                // Both fields share snmpconfig and the same remaining settings and differ only in
                // OID; ExecuteMessage reads this one for the type text and _serialfield for the
                // serial.
                _devtypefield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.2.0", 4, snmpconfig, "", -1, 2, 1500);
                _serialfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.3.0", 4, snmpconfig, "", -1, 2, 1500);
            }
            else
            {
                // Only the community strings come from the parameters here; the remaining security
                // arguments are fixed values or empty strings.
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv2c, parameters["IP"], Convert.ToInt32(parameters["PORT"]), parameters["READCOMMUNITY"], parameters["WRITECOMMUNITY"], SNMPv3Security.NoAuthNoPriv, "", "", "", SNMPv3PrivModes.AES, SNMPv3AuthModes.MD5);
                _devtypefield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.2.0", 4, snmpconfig, "", -1, 2, 1500);
                _serialfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.3.0", 4, snmpconfig, "", -1, 2, 1500);
            }

            _devfound = false;

            
        }

        public bool DevFound => _devfound;

        /// <summary>
        /// Uses the type stored by the last successful ExecuteMessage, so calling it before
        /// detection succeeds yields SlaveBaseParameters.
        /// </summary>
        internal IParam GetDeviceParameters()
        {
            return GetDeviceParameters(_deviceType);
        }

        /// <summary>
        /// Gives the appropriate parameter object for the optical slave module depending on its type.
        /// </summary>
        /// <param name="deviceType">The type of the optical module as a string.</param>
        /// <returns>IParam object containing the correct parameter data.</returns>
        public static IParam GetDeviceParameters(string deviceType)
        {
            // The checks run in sequence without else, so when a type string contains several
            // tokens the last matching check wins. For example, "BRTF42" yields BRTF42Parameters,
            // and a string matching no token keeps SlaveBaseParameters. A null deviceType throws
            // on the first Contains.
            IParam slaveParameter;
            slaveParameter = new SlaveBaseParameters();
            if (deviceType.Contains("RTF42"))
            {
                slaveParameter = new BRTF42Parameters();
            }
            if (deviceType.Contains("RTF54"))
            {
                slaveParameter = new BRTF54Parameters();
            }
            if (deviceType.Contains("RTF52"))
            {
                slaveParameter = new BRTF52Parameters();
            }
            if (deviceType.Contains("RTF51"))
            {
                slaveParameter = new BRTF51Parameters();
            }
            if (deviceType.Contains("RTF49"))
            {
                slaveParameter = new BRTF49Parameters();
            }
            if (deviceType.Contains("RTF48"))
            {
                slaveParameter = new BRTF48Parameters();
            }
            if (deviceType.Contains("RTF47"))
            {
                slaveParameter = new BRTF47Parameters();
            }
            if (deviceType.Contains("RTF46"))
            {
                slaveParameter = new BRTF46Parameters();
            }
            if (deviceType.Contains("RTF45"))
            {
                slaveParameter = new BRTF45Parameters();
            }
            if (deviceType.Contains("RTF44"))
            {
                slaveParameter = new BRTF44Parameters();
            }
            if (deviceType.Contains("RTF43"))
            {
                slaveParameter = new BRTF43Parameters();
            }
            if (deviceType.Contains("RTF36"))
            {
                slaveParameter = new BRTF36Parameters();
            }
            if (deviceType.Contains("RTF35"))
            {
                slaveParameter = new BRTF35Parameters();
            }
            // MRU-24-WM shares the BRTF35 parameter set.
            if (deviceType.Contains("MRU-24-WM"))
            {
                slaveParameter = new BRTF35Parameters();
            }
            if (deviceType.Contains("RTF34"))
            {
                slaveParameter = new BRTF34Parameters();
            }
            if (deviceType.Contains("RTF32"))
            {
                slaveParameter = new BRTF32Parameters();
            }
            if (deviceType.Contains("RTF28"))
            {
                slaveParameter = new BRTF28Parameters();
            }
            if (deviceType.Contains("RTF26"))
            {
                slaveParameter = new BRTF26Parameters();
            }
            return slaveParameter;
        }

        /// <summary>
        /// Returns no byte payload; detection for this module runs through ExecuteMessage instead.
        /// </summary>
        public byte[] GetByteMessage()
        {
            return null;
        }

        public List<CommunicationChannels> GetSupportedChannels()
        {
            return new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3};
        }

        /// <summary>
        /// Succeeds only when the IP parses, the serial field reads back non-empty, and the type
        /// field reads back non-empty text containing one of the listed tokens; only the IP entry
        /// of executionparameters is used. For example, serial "123" with type "BRTF45-X" sets
        /// DevFound and stores "BRTF45-X". Any other outcome reaches the end and clears DevFound.
        /// </summary>
        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {
            System.Net.IPAddress connIp;
            if (HelperClass.IpParser(executionparameters["IP"], out connIp))
            {
                object deviceType;
                if (_serialfield.TryGetValue(connIp, out var freshData))
                {
                    if (freshData.ToString() != string.Empty) 
                        if (_devtypefield.TryGetValue(connIp, out deviceType))
                        {
                            // Keep this token list in step with GetDeviceParameters and the
                            // plugin's supported device list; a type accepted here but missing
                            // there would get SlaveBaseParameters.
                            if (deviceType.ToString() != string.Empty)
                                if (
                                    deviceType.ToString().Contains("RTF54")
                                    || deviceType.ToString().Contains("RTF52")
                                    || deviceType.ToString().Contains("RTF51")
                                    || deviceType.ToString().Contains("RTF49")
                                    || deviceType.ToString().Contains("RTF48")
                                    || deviceType.ToString().Contains("RTF47")
                                    || deviceType.ToString().Contains("RTF46")
                                    || deviceType.ToString().Contains("RTF45")
                                    || deviceType.ToString().Contains("RTF44")
                                    || deviceType.ToString().Contains("RTF42")
                                    || deviceType.ToString().Contains("RTF35")
                                    || deviceType.ToString().Contains("MRU-24-WM")
                                    || deviceType.ToString().Contains("RTF43")
                                    || deviceType.ToString().Contains("RTF36")
                                    || deviceType.ToString().Contains("RTF34")
                                    || deviceType.ToString().Contains("RTF32")
                                    || deviceType.ToString().Contains("RTF28")
                                    || deviceType.ToString().Contains("RTF26")
                                )
                                {
                                    _devfound = true;
                                    _deviceType = deviceType.ToString();
                                    return true;
                                }
                        }
                }
            }
            _devfound = false;
            return false;
        }
        
        /// <summary>
        /// Reports the EXECUTEABLE kind, which matches detection through ExecuteMessage rather than
        /// through a byte message.
        /// </summary>
        DetectMessageType IDetectMessage.GetMessageType()
        {
            return DetectMessageType.EXECUTEABLE;
        }
    }
}
