/*
 * Detects whether an SNMP agent is one of the device models this plug-in handles. The constructor
 * turns a string parameter dictionary into one SNMP configuration: SNMPv3 with a user and keys, or
 * SNMPv1 with read and write communities. It binds three fields to that configuration, for the
 * type string, the serial number and the hardware version. ExecuteMessage reads the serial, then
 * the type, and passes the type to the overridable IsSupported check; on success it stores the
 * type. GetDeviceParameters called without an argument uses that stored type, so it reflects a
 * device only after a successful ExecuteMessage.
 */
using System;
using System.Net;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;
using DEVICE_BRVF12.BRVF12;

namespace DEVICE_BRVF12
{
    /// <summary>
    /// Keeps the outcome of the latest ExecuteMessage call in _devfound and _deviceType, and each
    /// call overwrites both.
    /// </summary>
    public class DetectMessage : IDetectMessage
    {
        /// <summary>
        /// Built once in the constructor and shared by all three fields below.
        /// </summary>
        protected SNMPConfig snmpconfig;
        protected SNMPField _devtypefield;
        protected SNMPField _serialfield;
        protected SNMPField _hwVersion;
        /// <summary>
        /// True only after the latest ExecuteMessage accepted a device; every failing path clears
        /// it.
        /// </summary>
        bool _devfound;
        /// <summary>
        /// Starts empty, so GetDeviceParameters before any successful detection falls back to the
        /// base parameter set.
        /// </summary>
        protected string _deviceType = "";

        /// <summary>
        /// SNMPVERSION, IP and PORT are read on every path, and then either the SNMPv3 keys or the
        /// two community keys, depending on the channel. A missing key throws KeyNotFoundException,
        /// and a non-numeric PORT makes Convert.ToInt32 throw.
        /// </summary>
        public DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters)
        {
            string VerStr = parameters["SNMPVERSION"];
            int temp = 0;
            int.TryParse(VerStr, out temp);


            if (actchennel == CommunicationChannels.SNMPV3)
            {                
                SNMPv3Security secmode;
                string actmode = parameters["SNMPSECURITY"];
                // NANP, ANP and AP select the three security levels, and any other text falls back
                // to NoAuthNoPriv.
                switch (actmode)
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
                SNMPv3PrivModes privmode;
                string privdesc = parameters["SNMPPRIVPROT"];
                // Only DES and AES select a privacy protocol; the authentication switch below
                // likewise accepts only MD5 and SHA1, and anything else gives None.
                switch (privdesc)
                {
                    case "DES":
                        privmode = SNMPv3PrivModes.DES;
                        break;
                    case "AES":
                        privmode = SNMPv3PrivModes.AES;
                        break;
                    default :
                        privmode = SNMPv3PrivModes.None;
                        break;
                }
                SNMPv3AuthModes authmode;
                string authmodestr = parameters["SNMPAUTHPROT"];
                switch (authmodestr)
                {
                    case "MD5":
                        authmode = SNMPv3AuthModes.MD5;
                        break;
                    case "SHA1":
                        authmode = SNMPv3AuthModes.SHA1;
                        break;
                    default :
                        authmode = SNMPv3AuthModes.None;
                        break;
                }
                // The two community arguments are empty here; the user name and the SNMPPRIV and
                // SNMPAUTH values carry the credentials.
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv3, parameters["IP"], Convert.ToInt32(parameters["PORT"]),
                    "", "", secmode,
                    parameters["SNMPUSER"],
                    parameters["SNMPPRIV"],
                    parameters["SNMPAUTH"],
                    privmode,authmode);                
                // These OIDs and trailing arguments are the same as in the other branch; only the
                // configuration differs.
                _devtypefield = new SNMPField("1.3.6.1.4.1.38142.3.2.0", 4, snmpconfig, "", -1, 2, 1500);
                _serialfield = new SNMPField("1.3.6.1.4.1.38142.3.3.0", 4, snmpconfig, "", -1, 2, 1500);
                _hwVersion = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.25.0", 4, snmpconfig, "", -1, 2, 1500);
            }
            else
            {
                // Every channel other than SNMPV3 ends up here and uses SNMPv1 with the read and
                // write communities; the v3 user and key arguments are left empty.
                snmpconfig = new SNMPConfig(SNMPVersions.SNMPv1, parameters["IP"], Convert.ToInt32(parameters["PORT"]), parameters["READCOMMUNITY"],
                    parameters["WRITECOMMUNITY"], SNMPv3Security.NoAuthNoPriv, "", "", "", SNMPv3PrivModes.AES, SNMPv3AuthModes.MD5);
                _devtypefield = new SNMPField("1.3.6.1.4.1.38142.3.2.0", 4, snmpconfig, "", -1, 2, 1500);
                _serialfield = new SNMPField("1.3.6.1.4.1.38142.3.3.0", 4, snmpconfig, "", -1, 2, 1500);
                _hwVersion = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.25.0", 4, snmpconfig, "", -1, 2, 1500);
            }
            _devfound = false;
        }

        public bool DevFound { get { return _devfound; } }

        /// <summary>
        /// Chooses a parameter set by substring match on the given type, or on the stored type when
        /// null is passed. BRSF10, BRSD10 and BRSD11 return at once, in that order. Otherwise
        /// BRVF12, BRSC14 and BRRV10 each overwrite the result, so the last match wins. Example: a
        /// type containing both "BRVF12" and "BRRV10" yields BRRV10Parameters, and a type matching
        /// nothing yields BRVFBaseParameters.
        /// </summary>
        internal IParam GetDeviceParameters(string deviceType = null)
        {
            deviceType = deviceType ?? _deviceType;
            IParam retval = new BRVFBaseParameters();

            if (deviceType.Contains("BRSF10"))
            { return new BRSF10Parameters(); }
            else if (deviceType.Contains("BRSD10"))
            { return new BRSD10Parameters(); }
            else if (deviceType.Contains("BRSD11"))
            { return new BRSD11Parameters(); }
            else if (deviceType.Contains("BRVF12"))
            {
                retval = new BRVF12Parameters();                
            }
            if (deviceType.Contains("BRSC14"))
            { retval = new BRSC14Parameters(); }
            if (deviceType.Contains("BRRV10"))
            { retval = new BRRV10Parameters(); }
            return retval;
        }

        /// <summary>
        /// Passes the hardware-version field's current FieldValue to HelperClass.ConvertToversion;
        /// a null value is passed on as null.
        /// </summary>
        internal Version GetHardwareNumber()
        {
            return HelperClass.ConvertToversion(_hwVersion.FieldValue?.ToString());            
        }

        /// <summary>
        /// Returns null, because detection runs through ExecuteMessage, in line with GetMessageType
        /// reporting EXECUTEABLE.
        /// </summary>
        public byte[] GetByteMessage() { return null; }

        public List<CommunicationChannels> GetSupportedChannels() { return new List<CommunicationChannels>() { { CommunicationChannels.SNMPV2 } }; }

        /// <summary>
        /// Succeeds only if all of these hold, checked in this order: the IP parses, the serial
        /// read returns non-empty text, the type read returns non-empty text, and IsSupported
        /// accepts the type. The serial is checked first, so an agent with no serial is rejected
        /// before the type OID is read. Any failing step falls through to clear _devfound and
        /// return false.
        /// </summary>
        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {
            string ipString = executionparameters["IP"];
            if (HelperClass.IpParser(ipString, out IPAddress ip))
            {
                if (_serialfield.TryGetValue(ip, out object serial))
                {
                    if (serial.ToString() != string.Empty)
                    {
                        if (_devtypefield.TryGetValue(ip, out object devType))
                        {
                            if (devType.ToString() != string.Empty)
                            {
                                if (IsSupported(ip, devType))
                                {
                                    // The flag and the type are stored together, so
                                    // GetDeviceParameters() sees the type that was just accepted.
                                    _devfound = true;
                                    _deviceType = devType.ToString();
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
        /// Whether the type read names a model of this plug-in. A subclass (013's BRSC10, 014's
        /// BRSD10) gives its own models.
        /// </summary>
        protected virtual bool IsSupported(IPAddress ip, object devType)
        {
            // se è BRSD10 ci deve essere anche la revision della HW
            if (devType.ToString().Contains("BRSD10"))
            {
               // devo controllare anche la versione hw
                if (_hwVersion.TryGetValue(ip, out object hwv))
                {
                    // A BRSD10 qualifies only with a converted hardware version of at least
                    // 2.0.0.0. If the read fails or the version is lower, the code drops to the
                    // list below, which lacks BRSD10, so the result is false.
                    if (HelperClass.ConvertToversion(hwv?.ToString()) >= new Version(2, 0, 0, 0))
                    {
                        return true;
                    }
                }                                    
            }
            // These are substring tests, so any type text containing one of these model names is
            // accepted.
            return devType.ToString().Contains("BRVF12") ||
                    devType.ToString().Contains("BRSC14") ||
                    devType.ToString().Contains("BRSD11") ||
                    devType.ToString().Contains("BRSF10") ||
                    devType.ToString().Contains("BRRV10");
        }

        /// <summary>
        /// Explicit interface implementation, so it can be reached only through an IDetectMessage
        /// reference.
        /// </summary>
        DetectMessageType IDetectMessage.GetMessageType() { return DetectMessageType.EXECUTEABLE; }
    
    }
}
