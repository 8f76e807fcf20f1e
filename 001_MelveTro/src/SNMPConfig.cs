using System;
using System.Collections.Generic;

namespace MelveTro
{
    /// <summary>
    /// The fields are set only in the constructors and the class has no setters, so a config does
    /// not change after it is built.
    /// </summary>
    public class SNMPConfig: IConfigSNMP
    {
        private int _snmpport;
        private string _authkey;
        private SNMPv3Security _securitymode;
        private string _privkey;
        private string _readcommunity;
        private SNMPVersions _snmpversion;
        private string _username;
        private string _writecommunity;
        private SNMPv3AuthModes _authtype;
        private SNMPv3PrivModes _privtype;
        private System.Net.IPAddress _ipaddress;

        /// <summary>
        /// Constructs a new SNMPConfig Object to set the parameters for the SNMP connection
        /// </summary>
        /// <param name="snmpversion">The snmp version for the connection</param>
        /// <param name="ipaddress">The IP Address of the device</param>
        /// <param name="readcommunity">The SNMP V1/2c Read Community</param>
        /// <param name="writecommunity">The SNMP V1/2c Write Community</param>
        /// <param name="authmode">The SNMP V3 Security Mode</param>
        /// <param name="username">The SNMP V3 Username</param>
        /// <param name="privkey">The SNMP V3 Private Key</param>
        /// <param name="authkey">The SNMP V3 Authentication Key</param>
        /// <param name="privtype">The SNMP V3 Private Key Encryption Type</param>
        /// <param name="authtype">The SNMP V3 Authentication Key Encryption Type</param>
        public SNMPConfig(SNMPVersions snmpversion, string ipaddress,string readcommunity,
            string writecommunity, SNMPv3Security authmode, string username, string privkey, string authkey,
            SNMPv3PrivModes privtype = SNMPv3PrivModes.AES, SNMPv3AuthModes authtype = SNMPv3AuthModes.MD5)
        {
            // This constructor always uses UDP port 161, the standard SNMP agent port.
            _snmpport = 161;
            _snmpversion = snmpversion;
            _readcommunity = readcommunity;
            _writecommunity = writecommunity;
            _securitymode = authmode;
            _username = username;
            _privkey = privkey;
            _authkey = authkey;
            _authtype = authtype;
            _privtype = privtype;
            // IPAddress.TryParse sets _ipaddress to null when the text is null or isn't a valid
            // address, so GetIP can return null; nothing is thrown here.
            System.Net.IPAddress.TryParse(ipaddress, out _ipaddress);
        }

        /// <summary>
        /// Constructs a new SNMPConfig Object to set the parameters for the SNMP connection
        /// </summary>
        /// <param name="snmpversion">The snmp version for the connection</param>
        /// <param name="ipaddress">The IP Address of the device</param>
        /// <param name="snmpport">The UDP Port for the SNMP Connection</param>
        /// <param name="readcommunity">The SNMP V1/2c Read Community</param>
        /// <param name="writecommunity">The SNMP V1/2c Write Community</param>
        /// <param name="authmode">The SNMP V3 Security Mode</param>
        /// <param name="username">The SNMP V3 Username</param>
        /// <param name="privkey">The SNMP V3 Private Key</param>
        /// <param name="authkey">The SNMP V3 Authentication Key</param>
        /// <param name="privtype">The SNMP V3 Private Key Encryption Type</param>
        /// <param name="authtype">The SNMP V3 Authentication Key Encryption Type</param>
        public SNMPConfig(SNMPVersions snmpversion, string ipaddress, int snmpport, string readcommunity,
            string writecommunity, SNMPv3Security authmode = SNMPv3Security.NoAuthNoPriv, string username = "", string privkey = "", string authkey = "",
            SNMPv3PrivModes privtype = SNMPv3PrivModes.AES, SNMPv3AuthModes authtype = SNMPv3AuthModes.MD5)
        {
            _snmpport = snmpport;
            _snmpversion = snmpversion;
            _readcommunity = readcommunity;
            _writecommunity = writecommunity;
            _securitymode = authmode;
            _username = username;
            _privkey = privkey;
            _authkey = authkey;
            _authtype = authtype;
            _privtype = privtype;
            // As in the other constructor, an unparsable or null address leaves _ipaddress null
            // rather than throwing.
            System.Net.IPAddress.TryParse(ipaddress, out _ipaddress);
        }

        /// <summary>
        /// Method to construct and configure a SNMP Configuration object with a Dictionary of parameters
        /// </summary>
        /// <param name="parameters">Dictionary of connection parameters</param>
        /// <returns>SNMPConfig</returns>
        public static SNMPConfig GetConfig (Dictionary<string, string> parameters)
        {
            // A null dictionary returns null instead of throwing, so callers must check the
            // result.
            if(parameters == null)
            {
                return null;
            }

            // This stays null unless one of the version branches below runs.
            SNMPConfig sc = null;
            int snmpvers = 0;
            // The port is 161 when the dictionary has no PORT key.
            int Port = 161;
            if (parameters.ContainsKey("PORT"))
            {
                int.TryParse(parameters["PORT"], out Port);
            }
            if (parameters.ContainsKey("SNMPVERSION"))
            {
                // A missing or unparsable SNMPVERSION leaves snmpvers at 0, which matches no
                // branch.
                int.TryParse(parameters["SNMPVERSION"], out snmpvers);
            }

            // Only SNMPVERSION 4 (built as SNMPv2c) and 5 (built as SNMPv3) produce a config; a
            // missing key, a non-numeric value or any other number returns null.
            if (snmpvers == 4)
            {
                // The indexer throws KeyNotFoundException if IP, READCOMMUNITY or WRITECOMMUNITY
                // is absent. The v3 fields are blank and the security mode is NoAuthNoPriv because
                // this version uses only the communities.
                sc = new SNMPConfig(
                SNMPVersions.SNMPv2c,
                parameters["IP"],
                Port,
                parameters["READCOMMUNITY"],
                parameters["WRITECOMMUNITY"],
                SNMPv3Security.NoAuthNoPriv,
                "",
                "",
                "",
                SNMPv3PrivModes.AES,
                SNMPv3AuthModes.MD5
                );
            }
            if (snmpvers == 5)
            {
                SNMPv3Security ssec;
                // Matching is exact and case-sensitive, so "ap" falls to the default. A missing
                // SNMPSECURITY key throws, but a null value reaches the default.
                switch (parameters["SNMPSECURITY"])
                {
                    case "NANP":
                        ssec = SNMPv3Security.NoAuthNoPriv;
                        break;
                    case "ANP":
                        ssec = SNMPv3Security.AuthNoPriv;
                        break;
                    case "AP":
                        ssec = SNMPv3Security.AuthPriv;
                        break;
                    default:
                        ssec = SNMPv3Security.NoAuthNoPriv;
                        break;
                }

                SNMPv3PrivModes sprivsec;
                // An unknown priv protocol gives None even when the security mode is AuthPriv, so
                // the two settings can disagree.
                switch (parameters["SNMPPRIVPROT"])
                {
                    case "DES":
                        sprivsec = SNMPv3PrivModes.DES;
                        break;
                    case "AES":
                        sprivsec = SNMPv3PrivModes.AES;
                        break;
                    default:
                        sprivsec = SNMPv3PrivModes.None;
                        break;
                }

                SNMPv3AuthModes sauthsec;
                // An unknown auth protocol gives None, which can be paired with AuthNoPriv or
                // AuthPriv.
                switch (parameters["SNMPAUTHPROT"])
                {
                    case "MD5":
                        sauthsec = SNMPv3AuthModes.MD5;
                        break;
                    case "SHA1":
                        sauthsec = SNMPv3AuthModes.SHA1;
                        break;
                    default:
                        sauthsec = SNMPv3AuthModes.None;
                        break;
                }

                // IP, SNMPUSER, SNMPPRIV and SNMPAUTH must all be present or the indexer throws.
                // The community strings are empty for this version.
                sc = new SNMPConfig(
                    SNMPVersions.SNMPv3,
                    parameters["IP"],
                    Port,
                    "",
                    "",
                    ssec,
                    parameters["SNMPUSER"],
                    parameters["SNMPPRIV"],
                    parameters["SNMPAUTH"],
                    sprivsec,
                    sauthsec
                    );
            }
            return sc;

        }


        /// <summary>
        /// Method to get the Authentication Key
        /// </summary>
        /// <returns>Authentication Key</returns>
        public string GetAuthKey()
        {
            return _authkey;
        }

        /// <summary>
        /// Method to get the V3 Security Mode
        /// </summary>
        /// <returns>V3 Security Mode</returns>
        public SNMPv3Security GetAuthMode()
        {
            return _securitymode;
        }

        /// <summary>
        /// Method to get the Private Key
        /// </summary>
        /// <returns>PrivKey Text</returns>
        public string GetPrivKey()
        {
            return _privkey;
        }

        /// <summary>
        /// Method to get the v1/2c Read Community
        /// </summary>
        /// <returns>Read Community</returns>
        public string GetReadCommunity()
        {
            return _readcommunity;
        }

        /// <summary>
        /// Method to get the bound SNMP Version
        /// </summary>
        /// <returns>SNMP Version</returns>
        public SNMPVersions GetSNMPVersion()
        {
            return _snmpversion;
        }

        /// <summary>
        /// Method to get the SNMP USername
        /// </summary>
        /// <returns>SNMP Username</returns>
        public string GetUserName()
        {
            return _username;
        }
        /// <summary>
        /// Method to get the SNMP Write Community
        /// </summary>
        public string GetWriteCommunity()
        {
            return _writecommunity;
        }

        /// <summary>
        /// Method to get the SNMP V3 Auth Mode
        /// </summary>
        /// <returns>SNMP V3 Auth Mode</returns>
        public SNMPv3AuthModes GetAuthType()
        {
            return _authtype;
        }

        /// <summary>
        /// Method to get the SNMP V3 Priv Mode
        /// </summary>
        /// <returns>SNMP V3 Priv Mode</returns>
        public SNMPv3PrivModes GetPrivType()
        {
            return _privtype;
        }

        /// <summary>
        /// Method to get the SNMP Port
        /// </summary>
        /// <returns>SNMP UDP Port</returns>
        public int GetPort()
        {
            return _snmpport;
        }

        /// <summary>
        /// Method to get the IP Adress for the connection
        /// </summary>
        /// <returns>IP Address</returns>
        public System.Net.IPAddress GetIP()
        {
            return _ipaddress;
        }

    }
}
