using MelveTro;
using MelveTro.SNMPChannel;
using Lextm.SharpSnmpLib;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Net;

namespace CommonDeviceModules
{
    /// <summary>
    /// 009's detection, moved down from DEVICE_BRMF55.cs so that the parts reading the same serial and
    /// type fields share it. Each part's DetectMessage derives from it and gives the models its type
    /// may name.
    /// </summary>
    public class DetectMessage : IDetectMessage
    {
        private SNMPConfig snmpconfig;
        private string[] _models;

        protected DetectMessage(CommunicationChannels actchennel, Dictionary<String, String> parameters, params string[] models)
        {
            string tempVersion = parameters["SNMPVERSION"];
            int temp = 0;
            int.TryParse(tempVersion, out temp);
            // Only the value 5 selects the SNMPv3 configuration. Anything else, including
            // non-numeric text (parsed as 0), uses the v2 community settings. Every key read here
            // must be present, or the indexer throws KeyNotFoundException.
            if (temp == 5)
            {
                SNMPv3Security sec;
                SNMPv3PrivModes priv;
                SNMPv3AuthModes auth;
                // Unrecognised security, privacy or authentication strings fall back to NANP,
                // NoPrivacy and None. A typo therefore silently produces an unauthenticated,
                // unencrypted configuration rather than an error.
                switch (parameters["SNMPSECURITY"])
                {
                    case "NANP":
                        sec = SNMPv3Security.NoAuthNoPriv;
                        break;

                    case "ANP":
                        sec = SNMPv3Security.AuthNoPriv;
                        break;

                    case "AP":
                        sec = SNMPv3Security.AuthPriv;
                        break;

                    default:
                        sec = SNMPv3Security.NoAuthNoPriv;
                        break;
                }
                switch (parameters["SNMPPRIVPROT"])
                {
                    case "DES":
                        priv = SNMPv3PrivModes.DES;
                        break;

                    case "AES":
                        priv = SNMPv3PrivModes.AES;
                        break;

                    default:
                        priv = SNMPv3PrivModes.None;
                        break;
                }
                switch (parameters["SNMPAUTHPROT"])
                {
                    case "MD5":
                        auth = SNMPv3AuthModes.MD5;
                        break;

                    case "SHA1":
                        auth = SNMPv3AuthModes.SHA1;
                        break;

                    default:
                        auth = SNMPv3AuthModes.None;
                        break;
                }
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv3, parameters["IP"],
                                            Convert.ToInt32(parameters["PORT"]), "", "", sec,
                                            parameters["SNMPUSER"],
                                            parameters["SNMPPRIV"],
                                            parameters["SNMPAUTH"], priv, auth);
                // Both fields are read with the same SNMPConfig. The serial OID is queried first
                // during detection.
                _devtypefield = new SNMPField("1.3.6.1.4.1.38142.3.2.0", (byte)SnmpType.OctetString, snmpconfig);
                _serialfield = new SNMPField("1.3.6.1.4.1.38142.3.3.0", (byte)SnmpType.OctetString, snmpconfig);
            }
            else
            {
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv2c, parameters["IP"],
                                            Convert.ToInt32(parameters["PORT"]), parameters["READCOMMUNITY"],
                                            parameters["WRITECOMMUNITY"], SNMPv3Security.NoAuthNoPriv, "", "", "");
                _devtypefield = new SNMPField("1.3.6.1.4.1.38142.3.2.0", (byte)SnmpType.OctetString, snmpconfig);
                _serialfield = new SNMPField("1.3.6.1.4.1.38142.3.3.0", (byte)SnmpType.OctetString, snmpconfig);
            }

            _devfound = false;
            _models = models;
        }

        private SNMPField _devtypefield;
        private SNMPField _serialfield;
        private bool _devfound;

        public bool DevFound
        {
            get
            {
                return _devfound;
            }
        }

        protected String _deviceType = "";

        public byte[] GetByteMessage()
        {
            return null;
        }

        /// <summary>
        /// Both plain SNMP and SNMPv3 channels are offered, matching the two configurations built
        /// in the constructor.
        /// </summary>
        public List<CommunicationChannels> GetSupportedChannels()
        {
            List<CommunicationChannels> chanels = new List<CommunicationChannels>();
            chanels.Add(CommunicationChannels.SNMPV2);
            chanels.Add(CommunicationChannels.SNMPV3);
            return chanels;
        }

        /// <summary>
        /// The serial number must read as non-empty before the device type is read. The type is
        /// matched by substring, so any text containing one of the models the subclass gives counts as
        /// found. On failure _devfound is reset, but _deviceType keeps the last successful value.
        /// </summary>
        public bool ExecuteMessage(Dictionary<String, String> executionparameters, MelveTro.IConnection actConnection)
        {
            IPAddress ip;
            if (HelperClass.IpParser(executionparameters["IP"], out ip))
            {
                object objectresult;
                if (_serialfield.TryGetValue(ip, out objectresult))
                {
                    if (objectresult.ToString() != string.Empty)
                    {
                        if (_devtypefield.TryGetValue(ip, out objectresult))
                        {
                            if (objectresult.ToString() != string.Empty)
                            {
                                if (Array.Exists(_models, model => objectresult.ToString().Contains(model)))
                                {
                                    _devfound = true;
                                    _deviceType = objectresult.ToString();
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

        DetectMessageType IDetectMessage.GetMessageType()
        {
            return DetectMessageType.EXECUTEABLE;
        }
    }
}
