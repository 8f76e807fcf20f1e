/*
 * Probes an SNMP agent to decide whether it is a device this plugin handles. The constructor turns
 * channel parameters into an SNMP v1 or v3 configuration and builds three read-only string fields
 * that share it: device type, serial number and hardware version. ExecuteMessage reads them from
 * the address in its execution parameters and records the verdict in DevFound. The plugin reads
 * DevFound afterwards when scoring compatibility, so the verdict only means something after
 * ExecuteMessage has run; until then DevFound is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using Lextm.SharpSnmpLib;
using System.Net;
using CommonHelpers;


namespace DEVICE_BRTM19V1
{
    public class DetectMessage : IDetectMessage
    {

        /// <summary>
        /// Connection settings shared by all three probe fields; built once in the constructor.
        /// </summary>
        private SNMPConfig snmpconfig;
        private MelveTro.SNMPChannel.SNMPField _devtypefield;
        private MelveTro.SNMPChannel.SNMPField _serialfield;
        private MelveTro.SNMPChannel.SNMPField _hwversionfield;
        private bool _devfound;

        /// <summary>
        /// Every key read with the indexer (SNMPVERSION, IP, PORT and the credentials for the
        /// chosen version) must be present, or a KeyNotFoundException is thrown; only SNMPTIMEOUT
        /// is optional. PORT must parse as an integer or Convert.ToInt32 throws.
        /// </summary>
        public DetectMessage(CommunicationChannels actchennel,Dictionary<string,string> parameters)
        {
            string snmpversion = parameters["SNMPVERSION"];
            // An unparsable version leaves sval at 0, which falls into the v1 branch below.
            int sval = 0;
            int.TryParse(snmpversion, out sval);

            // A missing, unparsable, zero or negative SNMPTIMEOUT leaves 0 here, and each field
            // then uses a default of 5000 ms for v3 or 3000 ms otherwise.
            int timeoutms = 0;
            if (parameters.ContainsKey("SNMPTIMEOUT"))
            {
                int.TryParse(parameters["SNMPTIMEOUT"], out timeoutms);
            }

            // Only the value 5 selects SNMPv3; any other version value builds a v1 configuration
            // with the read and write communities instead of user credentials.
            if (sval == 5)
            {
                SNMPv3Security secmod;
                // Unknown security, privacy or authentication codes fall back to NoAuthNoPriv,
                // None and None respectively rather than failing.
                switch (parameters["SNMPSECURITY"])
                {
                    case "NANP":
                        secmod = SNMPv3Security.NoAuthNoPriv;
                        break;
                    case "ANP":
                        secmod = SNMPv3Security.AuthNoPriv;
                        break;
                    case "AP":
                        secmod = SNMPv3Security.AuthPriv;
                        break;
                    default:
                        secmod = SNMPv3Security.NoAuthNoPriv;
                        break;
                }

                SNMPv3PrivModes privmode;
                switch (parameters["SNMPPRIVPROT"])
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

                SNMPv3AuthModes authmode;
                switch (parameters["SNMPAUTHPROT"])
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

                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv3, parameters["IP"], Convert.ToInt32(parameters["PORT"]), "", "",
                    secmod, parameters["SNMPUSER"], parameters["SNMPPRIV"], parameters["SNMPAUTH"], privmode, authmode);

                _devtypefield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.2.0",(byte)SnmpType.OctetString, snmpconfig,"",-1,2,timeoutms>0?timeoutms:5000);
                _serialfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.3.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, timeoutms > 0 ? timeoutms : 5000);
                _hwversionfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, timeoutms > 0 ? timeoutms : 5000);
            }
            else
            {
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv1, parameters["IP"], Convert.ToInt32(parameters["PORT"]), parameters["READCOMMUNITY"], parameters["WRITECOMMUNITY"],
                    SNMPv3Security.NoAuthNoPriv, "", "", "", SNMPv3PrivModes.AES, SNMPv3AuthModes.MD5);

                _devtypefield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.2.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, timeoutms > 0 ? timeoutms : 3000);
                _serialfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.3.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, timeoutms > 0 ? timeoutms : 3000);
                _hwversionfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, timeoutms > 0 ? timeoutms : 3000);
            }
            _devfound = false;
        }

        public bool DevFound { get { return _devfound; } }

        /// <summary>
        /// Strips leading 'v' characters from the hardware version field's value and parses the
        /// rest with invariant culture: "v1.5" gives 1.5, "v2.0" gives 2. A null or unparsable
        /// value makes TryParse return false and yields 0.
        /// </summary>
        internal double HardwareNumber()
        {

            double devno;
            double.TryParse(_hwversionfield.FieldValue?.ToString().TrimStart('v'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out devno);
            return devno;
        }


        public byte[] GetByteMessage()
        {
            return null;
        }

        public List<CommunicationChannels> GetSupportedChannels()
        {
            return new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 };
        }

        /// <summary>
        /// Checks run in sequence and stop at the first failure: the IP must parse, the serial
        /// number must read as non-empty, the device type must read as non-empty and contain
        /// "RTM19" or "MAR-22-WM", and the hardware number must be below 2. Any failure resets
        /// DevFound to false, so a repeated probe does not keep an earlier match.
        /// </summary>
        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {

            IPAddress actip;
            if (HelperClass.IpParser(executionparameters["IP"], out actip))
            {
                object res;
                

                if ((_serialfield.TryGetValue(actip, out res)) && (res.ToString()!=string.Empty))
                {
                    if ((_devtypefield.TryGetValue(actip,out res)) && (res.ToString() != string.Empty))
                    {
                        if (res.ToString().Contains("RTM19") || res.ToString().Contains("MAR-22-WM"))
                        {
                            // The read result is not checked; HardwareNumber works from the
                            // field's FieldValue rather than res, and if that value is null it
                            // returns 0, which passes the below-2 test.
                            _hwversionfield.TryGetValue(actip, out res);
                            if (HardwareNumber() < 2)
                            {
                                _devfound = true;
                                return true;
                            }
                        }
                    }
                }
            }
            _devfound = false;
            return false;


        }

        /// <summary>
        /// Reports the probe as executable, run through ExecuteMessage; GetByteMessage returns null
        /// and supplies no raw message.
        /// </summary>
        DetectMessageType IDetectMessage.GetMessageType()
        {
            return DetectMessageType.EXECUTEABLE;
        }
    }
}
