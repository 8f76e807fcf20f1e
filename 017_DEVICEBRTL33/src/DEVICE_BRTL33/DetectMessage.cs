/*
 * Builds an SNMP probe for one device from a parameter dictionary and runs it when ExecuteMessage
 * is called. The constructor picks SNMPv3 or v2c and fills one SNMPConfig. It then binds four
 * fields to that config: the device type, the serial, and the uplink and downlink channel limits.
 * ExecuteMessage reads the serial and then the type from the given IP and sets the found flag; on
 * success it also reads both limits. MaxSupportedChannel only parses the limit fields' FieldValue,
 * so it belongs after a successful ExecuteMessage.
 */
using MelveTro;
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTL33
{
    /// <summary>
    /// Probes one device over SNMP. It counts as found only when the serial reads back non-empty
    /// and the type string contains "RTL33" (or the model a subclass gives); channel limits are read
    /// only after that.
    /// </summary>
    public class DetectMessage : IDetectMessage
    {
        /// <summary>
        /// Built once in the constructor and shared by all four fields.
        /// </summary>
        SNMPConfig snmpconfig;
        SNMPChannel.SNMPField _devtypefield;
        SNMPChannel.SNMPField _serialfield;
        SNMPChannel.SNMPField _maxUplinkCH;
        SNMPChannel.SNMPField _maxDownlinkCH;
        /// <summary>
        /// Result of the last ExecuteMessage: false until a run succeeds, and set back to false by
        /// any failing run.
        /// </summary>
        bool _devfound;
        /// <summary>
        /// The substring the type string must contain; the protected constructor replaces it.
        /// </summary>
        string _model = "RTL33";

        /// <summary>
        /// Konstruktor - DEV - 
        /// </summary>
        public DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters)
        {
            // SNMPVERSION is required, because the dictionary indexer throws when it is absent; an
            // unparseable value leaves 0. SNMPTIMEOUT is optional and is checked with ContainsKey
            // first.
            string strVersion = parameters["SNMPVERSION"];
            int snmp_version = 0;
            int.TryParse(strVersion, out snmp_version);
            int snmptimeout = 0;
            if(parameters.ContainsKey("SNMPTIMEOUT"))
                int.TryParse(parameters["SNMPTIMEOUT"], out snmptimeout);

            // Only 5 selects SNMPv3; every other number, including 0 from a failed parse, uses the
            // v2c branch.
            switch (snmp_version)
            {
                case 5:
                    // Security, privacy and auth names are matched exactly, so any unknown or
                    // differently cased value falls back to NoAuthNoPriv, no privacy or no auth.
                    // All three keys must exist, or the indexer throws.
                    SNMPv3Security secmode = SNMPv3Security.NoAuthNoPriv;
                    //Active-Passive
                    switch (parameters["SNMPSECURITY"])
                    {
                        case "NANP": secmode = SNMPv3Security.NoAuthNoPriv; break;
                        case "ANP": secmode = SNMPv3Security.AuthNoPriv; break;
                        case "AP": secmode = SNMPv3Security.AuthPriv; break;
                        default: secmode = SNMPv3Security.NoAuthNoPriv; break;
                    }
                    //PrivProt
                    SNMPv3PrivModes privacymode = SNMPv3PrivModes.None;
                    switch (parameters["SNMPPRIVPROT"])
                    {
                        case "DES": privacymode = SNMPv3PrivModes.DES; break;
                        case "AES": privacymode = SNMPv3PrivModes.AES; break;
                        default: privacymode = SNMPv3PrivModes.None; break;
                    }
                    //AuthProt
                    SNMPv3AuthModes authmode = SNMPv3AuthModes.MD5;
                    switch (parameters["SNMPAUTHPROT"])
                    {
                        case "MD5": authmode = SNMPv3AuthModes.MD5; break;
                        case "SHA1": authmode = SNMPv3AuthModes.SHA1; break;
                        default: authmode = SNMPv3AuthModes.None; break;
                    }
                    // A missing, zero or negative timeout becomes 5000 here and 3000 in the v2c
                    // branch; for example SNMPTIMEOUT "abc" parses to 0 and yields 3000 under v2c.
                    snmptimeout = snmptimeout > 0 ? snmptimeout : 5000;
                    // v3 leaves both community strings empty and takes user, privacy and auth
                    // secrets from the parameters; PORT must be numeric, or Convert.ToInt32
                    // throws.
                    snmpconfig = new SNMPConfig(SNMPVersions.SNMPv3, parameters["IP"], Convert.ToInt32(parameters["PORT"]), "", "", secmode, parameters["SNMPUSER"], parameters["SNMPPRIV"], parameters["SNMPAUTH"], privacymode, authmode);
                    // Both branches bind the same four object IDs with the same extra arguments;
                    // only the config and the timeout differ.
                    _devtypefield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.2.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout);
                    _serialfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.3.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout);
                    _maxUplinkCH = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.30.0", (byte)SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout);
                    _maxDownlinkCH = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.5.30.0", (byte)SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout);
                    break;
                default:
                    snmptimeout = snmptimeout > 0 ? snmptimeout : 3000;
                    // v2c uses the read and write communities, while the v3 arguments are fixed
                    // and the user, privacy and auth strings are empty.
                    snmpconfig = new SNMPConfig(SNMPVersions.SNMPv2c, parameters["IP"], Convert.ToInt32(parameters["PORT"]), parameters["READCOMMUNITY"], parameters["WRITECOMMUNITY"], SNMPv3Security.NoAuthNoPriv, "", "", "", SNMPv3PrivModes.AES, SNMPv3AuthModes.MD5);
                    _devtypefield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.2.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout);
                    _serialfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.3.3.0", (byte)SnmpType.OctetString, snmpconfig, "", -1, 2, snmptimeout);
                    _maxUplinkCH = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.30.0", (byte)SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout);
                    _maxDownlinkCH = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.5.5.30.0", (byte)SnmpType.Integer32, snmpconfig, "", -1, 2, snmptimeout);
                    break;
            }

            _devfound = false;         
        }

        /// <summary>
        /// The same probe for another model of the family (018's BRTL38).
        /// </summary>
        protected DetectMessage(CommunicationChannels actchennel, Dictionary<string, string> parameters, string model)
            : this(actchennel, parameters)
        {
            _model = model;
        }

        /// <summary>
        /// INT - DEV - Returns whether the device was detected
        /// </summary>
        public bool DevFound
        {
            get
            {
                return _devfound;
            }
        }

        /// <summary>
        /// INT - DEV - Returns the max. supported channel number
        /// </summary>
        internal int MaxSupportedChannel()
        {
            int max_uplink = 0;
            // A null or non-numeric value parses to 0, so an unread limit never wins. For example,
            // uplink "8" and downlink "12" return 12, and with both unread the result is 0.
            int.TryParse(_maxUplinkCH.FieldValue?.ToString() ?? "", out max_uplink);
            int max_downlik = 0;
            int.TryParse(_maxDownlinkCH.FieldValue?.ToString() ?? "", out max_downlik);
            return Math.Max(max_uplink, max_downlik);
        }

        public byte[] GetByteMessage()
        {
            // No raw payload exists; detection happens in ExecuteMessage instead.
            return null;
        }

        public virtual List<CommunicationChannels> GetSupportedChannels()
        {
            return new List<CommunicationChannels>() { CommunicationChannels.UDP, CommunicationChannels.TCPIP };
        }

        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {
            System.Net.IPAddress ipadr;
            object snmpvalue;
            // The conditions short-circuit in order: the IP must parse, the serial must read
            // non-empty, then the type must read non-empty and contain _model (case-sensitive).
            // snmpvalue is reused, so the last checks see the type string.
            if (CommonHelpers.HelperClass.IpParser(executionparameters["IP"], out ipadr) && _serialfield.TryGetValue(ipadr, out snmpvalue)
                && snmpvalue.ToString() != string.Empty && _devtypefield.TryGetValue(ipadr, out snmpvalue) && snmpvalue.ToString() != string.Empty && snmpvalue.ToString().Contains(_model))
            {
                _devfound = true;
                // Either limit read may fail without changing the result; the values returned are
                // ignored here, and MaxSupportedChannel parses the fields' FieldValue later.
                _maxUplinkCH.TryGetValue(ipadr, out snmpvalue);
                _maxDownlinkCH.TryGetValue(ipadr, out snmpvalue);
                return true;
            }
            else
            {
                _devfound = false;
                return false;
            }
        }

        /// <summary>
        /// EXECUTEABLE matches GetByteMessage returning null: this probe works through
        /// ExecuteMessage rather than a byte message.
        /// </summary>
        DetectMessageType IDetectMessage.GetMessageType()
        {
            return DetectMessageType.EXECUTEABLE;
        }
    }
}
