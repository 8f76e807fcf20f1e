/*
 * Probes a device over SNMP to decide whether it is one of a listed set of models, then keeps the
 * values it read for later queries. The constructor builds one SNMP configuration, v3 or v2c
 * depending on the parameters, and seven SNMPField readers that share it. ExecuteMessage must run
 * first: it reads the serial and type fields, accepts the device when the type text contains one
 * of the model strings, and then reads the remaining fields. The internal getters afterwards parse
 * those cached FieldValue results, falling back to 0, null or a default parameter object when
 * nothing was read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using MelveTro.SNMPChannel;
using System.Net;
using EllaNix;
using System.Globalization;
using Lextm.SharpSnmpLib;

namespace DEVICE_BRTL44
{
    public class DetectMessage : IDetectMessage
    {
        /// <summary>
        /// One configuration shared by all seven fields below, built once in the constructor.
        /// </summary>
        SNMPConfig snmpconfig;
        SNMPField _devtypefield;
        SNMPField _serialfield;
        SNMPField _maxUplinkCH;
        SNMPField _maxDownlinkCH;
        SNMPField _hwversionfield;
        SNMPField _freqcodefield;
        SNMPField _uplinkBandindex;

        /// <summary>
        /// Set only by ExecuteMessage: true after a successful match, false after any failed
        /// attempt, and false from construction.
        /// </summary>
        private bool _devfound;

        /// <summary>
        /// Raw type text read from the device on success; it stays empty until then, which makes
        /// GetDeviceParameters return its default.
        /// </summary>
        protected string _deviceType = "";

        /// <summary>
        /// Accepted substrings of the type text; matching uses Contains, so "BRTL44" or any longer
        /// text holding "RTL44" matches. The protected constructor can replace this list.
        /// </summary>
        private string[] _models = { "RTL44", "RTL47", "RTM39", "RTM32", "RTL31", "RTL42", "RTL48", "RTL39", "RTL35",
                                     "RTS34", "RTS35", "RTL34", "RTM38", "RTM47", "RTM36", "RTM37", "RTL37" };

        /// <summary>
        /// Requires SNMPVERSION, IP and PORT, plus READCOMMUNITY and WRITECOMMUNITY for v2c, or
        /// SNMPSECURITY, SNMPPRIVPROT, SNMPAUTHPROT, SNMPUSER, SNMPPRIV and SNMPAUTH for v3; a
        /// missing key throws KeyNotFoundException and a non-numeric PORT makes Convert.ToInt32
        /// throw. The channel argument is not used.
        /// </summary>
        public DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters) 
        {
            string snmpversion = parameters["SNMPVERSION"];
            int intver = 0;
            // An unparsable version leaves intver at 0, which falls to the v2c branch.
            int.TryParse(snmpversion, out intver);
            int snmptimeout = 0;
            if (parameters.ContainsKey("SNMPTIMEOUT"))
            {
                // SNMPTIMEOUT is optional; an absent, unparsable or non-positive value leaves the
                // later fallback of 5000 in force.
                int.TryParse(parameters["SNMPTIMEOUT"], out snmptimeout);
            }
            // Only the value 5 selects SNMPv3; every other value builds a v2c configuration.
            if (intver == 5)
            {
                //snmp v3
                SNMPv3Security security;
                // Unknown security codes fall back to NoAuthNoPriv, as unknown privacy and auth
                // codes fall back to None below.
                switch (parameters["SNMPSECURITY"])
                {
                    case "NANP":
                        security = SNMPv3Security.NoAuthNoPriv;
                        break;
                    case "ANP":
                        security = SNMPv3Security.AuthNoPriv;
                        break;
                    case "AP":
                        security = SNMPv3Security.AuthPriv;
                        break;
                    default:
                        security = SNMPv3Security.NoAuthNoPriv;
                        break;
                }
                SNMPv3PrivModes priv;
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
                SNMPv3AuthModes auth;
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

                // The v3 path overrides any SNMPTIMEOUT value with 6000, so every v3 field gets
                // 6000, including the two with a 5000 fallback.
                snmptimeout = 6000;
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv3,
                                            parameters["IP"],
                                            Convert.ToInt32(parameters["PORT"]),
                                            "", "",
                                            security,
                                            parameters["SNMPUSER"],
                                            parameters["SNMPPRIV"],
                                            parameters["SNMPAUTH"],
                                            priv, auth);
                // All seven fields share snmpconfig and take the timeout as their last argument;
                // only the OID and value type differ.
                _devtypefield = new SNMPField("1.3.6.1.4.1.38142.3.2.0", SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout);
                _serialfield = new SNMPField("1.3.6.1.4.1.38142.3.3.0", SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout);
                _maxUplinkCH = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.30.0", SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout);
                _maxDownlinkCH = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.5.30.0", SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout);
                _uplinkBandindex = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.37.0", SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout);
                _hwversionfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0", SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
                _freqcodefield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.6.0", SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
            }
            else
            {
                SNMPVersions version;

                version = SNMPVersions.SNMPv2c;
                // The v2c path uses the read and write community strings instead of v3
                // credentials.
                snmpconfig = new SNMPConfig(version,
                                            parameters["IP"],
                                            Convert.ToInt32(parameters["PORT"]),
                                            parameters["READCOMMUNITY"],
                                            parameters["WRITECOMMUNITY"]);
                _devtypefield = new SNMPField("1.3.6.1.4.1.38142.3.2.0", SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
                _serialfield = new SNMPField("1.3.6.1.4.1.38142.3.3.0", SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
                _maxUplinkCH = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.30.0", SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
                _maxDownlinkCH = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.5.30.0", SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
                _uplinkBandindex = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.37.0", SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
                _hwversionfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0", SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
                _freqcodefield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.6.0", SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout > 0 ? snmptimeout : 5000);
            }

            _devfound = false;
        }

        /// <summary>
        /// The same probe for the models of another part (024's BRTM39).
        /// </summary>
        protected DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters, params string[] models)
            : this(actchennel, parameters)
        {
            // Runs after the full base constructor, so the SNMP configuration and fields are
            // already built; only the accepted model strings change, while GetDeviceParameters
            // keeps its own fixed mapping.
            _models = models;
        }

        public bool DevFound 
        {
            get 
            { 
                return _devfound; 
            } 
        }
        /// <summary>
        /// Picks the parameter class from the type text with independent Contains checks, so the
        /// last matching check wins; with no match, including empty text before detection or an
        /// RTL44 type, the BRTL44Parameters default is returned. Example: "RTL31" maps to
        /// BRTL42Parameters, and a text holding both "RTL42" and "RTM37" ends as BRTM37Parameters.
        /// </summary>
        internal IParam GetDeviceParameters()
        {
            IParam param = new BRTL44Parameters();
            if (_deviceType.Contains("RTL42"))
            {
                param = new BRTL42Parameters();
            }
            if (_deviceType.Contains("RTL31"))
            {
                param = new BRTL42Parameters();
            }
            if (_deviceType.Contains("RTL47"))
            {
                param = new BRTL47Parameters();
            }
            if (_deviceType.Contains("RTL48"))
            {
                param = new BRTL48Parameters();
            }
            if (_deviceType.Contains("RTL39"))
            {
                param = new BRTL39Parameters();
            }
            if (_deviceType.Contains("RTL37"))
            {
                param = new BRTL37Parameters();
            }
            if (_deviceType.Contains("RTL35"))
            {
                param = new BRTL35Parameters();
            }
            if (_deviceType.Contains("RTS34"))
            {
                param = new BRTS34Parameters();
            }
            if (_deviceType.Contains("RTS35"))
            {
                param = new BRTS35Parameters();
            }
            if (_deviceType.Contains("RTM39"))
            {
                param = new BRTM39Parameters();
            }
            if (_deviceType.Contains("RTM32"))
            {
                param = new BRTM32Parameters();
            }
            if (_deviceType.Contains("RTL34"))
            {
                param = new BRTL34Parameters();
            }
            if (_deviceType.Contains("RTM38"))
            {
                param = new BRTM38Parameters();
            }
            if (_deviceType.Contains("RTM47"))
            {
                param = new BRTM47Parameters();
            }
            if (_deviceType.Contains("RTM36"))
            {
                param = new BRTM36Parameters();
            }
            if (_deviceType.Contains("RTM37"))
            {
                param = new BRTM37Parameters();
            }
            return param;
        }

        /// <summary>
        /// Uses the values cached by ExecuteMessage; an unread or non-numeric value counts as 0.
        /// Example: uplink "8" and downlink "12" give 12; both unread give 0.
        /// </summary>
        internal int MaxSupportedChannel() 
        {
            int total = 0;
            int maxuplinkCH = 0;
            int maxdownlinkCH = 0;
            int.TryParse(_maxUplinkCH.FieldValue?.ToString() ?? "", out maxuplinkCH);
            int.TryParse(_maxDownlinkCH.FieldValue?.ToString() ?? "", out maxdownlinkCH);
            total = Math.Max(maxuplinkCH, maxdownlinkCH);
            return total;
        }

        internal double GetHardwareNumber() 
        {
            double ret = 0;
            // Leading 'v' characters are stripped and the rest is parsed with invariant culture,
            // so "v2.1" gives 2.1; a null field value short-circuits to a null string, TryParse
            // fails and 0 is returned.
            double.TryParse(_hwversionfield.FieldValue?.ToString().TrimStart('v'), NumberStyles.Any, CultureInfo.InvariantCulture, out ret);
            return ret;
        }
        internal string GetFrequencyCode() 
        {
            // Returns null when the field holds no value.
            return _freqcodefield.FieldValue?.ToString();
        }

        internal int GetUplinkBandIndex() 
        {
            int retval = 0;
            // Returns 0 when the value is unread or not an integer.
            int.TryParse(_uplinkBandindex.FieldValue?.ToString() ?? "", out retval);
            return retval;
        }

        public byte[] GetByteMessage()
        {
            // Always null; detection runs through ExecuteMessage, matching the EXECUTEABLE message
            // type.
            return null;
        }

        public List<CommunicationChannels> GetSupportedChannels()
        {
            // A new list on each call, naming both SNMP channels whichever version the constructor
            // configured.
            List<CommunicationChannels> retvals = new List<MelveTro.CommunicationChannels>();
            retvals.Add(MelveTro.CommunicationChannels.SNMPV2);
            retvals.Add(MelveTro.CommunicationChannels.SNMPV3);
            return retvals;
        }

        /// <summary>
        /// The IP comes from executionparameters and is parsed before any read; an unparsable IP
        /// fails at once.
        /// </summary>
        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {
            IPAddress ip;
            if (CommonHelpers.HelperClass.IpParser(executionparameters["IP"], out ip))
            {
                object retval;
                // The serial read comes first and must return non-empty text; only then is the
                // type read.
                if (_serialfield.TryGetValue(ip, out retval))
                {
                    if (retval.ToString() != string.Empty)
                    {
                        if (_devtypefield.TryGetValue(ip, out retval))
                        {
                            if (retval.ToString() != string.Empty)
                            {
                                // Array.Exists runs before retval is reused below, so the lambda
                                // sees the type text.
                                if (Array.Exists(_models, model => retval.ToString().Contains(model)))
                                {
                                    _devfound = true;
                                    _deviceType = retval.ToString();
                                    // These five reads cache their values in the fields for the
                                    // getters; their results are ignored, so a failed read only
                                    // leaves that getter at its fallback.
                                    _maxUplinkCH.TryGetValue(ip, out retval);
                                    _maxDownlinkCH.TryGetValue(ip, out retval);
                                    _hwversionfield.TryGetValue(ip, out retval);
                                    _freqcodefield.TryGetValue(ip, out retval);
                                    _uplinkBandindex.TryGetValue(ip, out retval);
                                    return true;
                                }
                            }

                        }
                    }
                }
            }
            // Every failed step lands here, clearing any earlier detection.
            _devfound = false;
            return false;
        }

        DetectMessageType IDetectMessage.GetMessageType()
        {
            // Explicit implementation, reachable only through an IDetectMessage reference.
            return DetectMessageType.EXECUTEABLE;
        }
    }
}
