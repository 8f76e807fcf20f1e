using SnmpSharpNet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace MelveTro.SNMPChannel
{
    /// <summary>
    /// Reads and changes SNMPv3 users on one agent. Every static operation opens its own UdpTarget,
    /// runs discovery and authenticates with the credentials in connectionparameters, so each call
    /// is a separate exchange with the agent.
    /// </summary>
    public class SNMPv3UserManagement
    {

        #region Public Constants 

        //Base OIDs
        //tcAuthProtocol
        public const string usmNoAuthProtocol = "1.3.6.1.6.3.10.1.1.1";
        public const string usmHMACMD5AuthProtocol = "1.3.6.1.6.3.10.1.1.2";
        public const string usmHMACSHAAuthProtocol = "1.3.6.1.6.3.10.1.1.3";

        //tcPrivProtocol
        public const string usmNoPrivProtocol = "1.3.6.1.6.3.10.1.2.1";
        public const string usmDESPrivProtocol = "1.3.6.1.6.3.10.1.2.2";
        public const string usm3DESEDEPrivProtocol = "1.3.6.1.6.3.10.1.2.3";
        public const string usmAesCfb128Protocol = "1.3.6.1.6.3.10.1.2.4";

        //usmUserEntry

        public const string usmUserEngineID = "1.3.6.1.6.3.15.1.2.2.1.1";
        public const string usmUserName = "1.3.6.1.6.3.15.1.2.2.1.2";
        public const string usmUserSecurityName = "1.3.6.1.6.3.15.1.2.2.1.3";
        
        public const string usmUserCloneFrom = "1.3.6.1.6.3.15.1.2.2.1.4";

        public const string usmUserAuthProtocol = "1.3.6.1.6.3.15.1.2.2.1.5";
        public const string usmUserAuthKeyChange = "1.3.6.1.6.3.15.1.2.2.1.6";
        public const string usmUserOwnAuthKeyChange = "1.3.6.1.6.3.15.1.2.2.1.7";

        public const string usmUserPrivProtocol = "1.3.6.1.6.3.15.1.2.2.1.8";
        public const string usmUserPrivKeyChange = "1.3.6.1.6.3.15.1.2.2.1.9";
        public const string usmUserOwnPrivKeyChange = "1.3.6.1.6.3.15.1.2.2.1.10";
        
        public const string usmUserPublic = "1.3.6.1.6.3.15.1.2.2.1.11";

        public const string usmUserStorageType = "1.3.6.1.6.3.15.1.2.2.1.12";
        public const string usmUserStatus = "1.3.6.1.6.3.15.1.2.2.1.13";





        /// <summary>
        /// Each index equals the last sub-identifier of its column OID. It is the key used in the
        /// per-user dictionaries and in GetUserDataIndex.
        /// </summary>
        public const int usmUserEngineID_index = 1;
        public const int usmUserName_index = 2;
        public const int usmUserSecurityName_index = 3;
        public const int usmUserCloneFrom_index = 4;
        public const int usmUserAuthProtocol_index = 5;
        public const int usmUserAuthKeyChange_index = 6;
        public const int usmUserOwnAuthKeyChange_index = 7;
        public const int usmUserPrivProtocol_index = 8;
        public const int usmUserPrivKeyChange_index = 9;
        public const int usmUserOwnPrivKeyChange_index = 10;
        public const int usmUserPublic_index = 11;
        public const int usmUserStorageType_index = 12;
        public const int usmUserStatus_index = 13;

        //table reading

        public const string ixvefenUserName = "1.3.6.1.4.1.38142.2.1.6.50.1.5";
        public const string ixvefenUserpriv = "1.3.6.1.4.1.38142.2.1.6.50.1.20";
        public const string ixvefenUserTable = "1.3.6.1.4.1.38142.2.1.6.50";
        #endregion


        #region private member variables

        /// <summary>
        /// Default connection parameters for the snmpv3 manager
        /// </summary>
        private Dictionary<String, String> _connectionparameters = null;

        /// <summary>
        /// Dictionary for the snmpv3 user table of the actual bsim
        /// </summary>
        private Dictionary<int, SNMPv3User> _usertable = null;

        #endregion



        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SNMPv3UserManagement(Dictionary<String, String> connectionparameters)
        {
            _connectionparameters = connectionparameters;
        }

        #endregion

        /// <summary>
        /// get the user parameter of teh loaded usertable
        /// </summary>
        public Dictionary<int,SNMPv3User> UserTable
        {
            get
            {
                return _usertable;
            }
        }

        /// <summary>
        /// change the authentication password of cloned SNMP v3 user
        /// </summary>
        /// <param name="targetip">target ip</param>
        /// <param name="connectionparameters">parameters</param>
        /// <param name="selecteduser">userdef</param>
        /// <param name="oldkey">Oldkey</param>
        /// <param name="newkey">New key</param>
        /// <returns></returns>
        public static String ChangeAuthPassword(IPAddress targetip, Dictionary<string, string> connectionparameters,SNMPv3User selecteduser, string oldkey, string newkey)
        {
            // Returns the change data as hex when no error text was produced and an exception or
            // error message otherwise. Returns null when selecteduser is null.
            byte[] key1 = null;
            byte[] key2 = null;
            byte[] data = null;

            if (selecteduser != null)
            {
                // The old and new passwords are localized with the target user's own auth mode and
                // engine ID. A password under 8 characters, a null engine ID or auth mode None
                // leaves a key null, and an error message is returned instead.
                if (CalcLocalAuthPassword(selecteduser.AuthMode, oldkey, selecteduser.EngineID, out key1) == false
                    || CalcLocalAuthPassword(selecteduser.AuthMode, newkey, selecteduser.EngineID, out key2) == false)
                {
                    return "Invalid password or auth mode";
                }
                data = CalcChange(key1, key2, selecteduser.AuthMode);

                using (UdpTarget target = new UdpTarget(targetip))
                {
                    Pdu pdu = new Pdu(PduType.Set);
                    // The Set writes the key change column of the user's row, addressed by the
                    // instance OID read from the table, so the index suffix names the user whose
                    // key changes.
                    pdu.VbList.Add(new Oid(selecteduser.UserSettings[usmUserAuthKeyChange_index].Oid), new OctetString(data));

                    SecureAgentParameters parameter = new SecureAgentParameters();
                    // Discovery fills the agent's engine ID, boots and time into parameter. The
                    // credentials are added to that same object afterwards, so those values are
                    // kept for the request.
                    if (target.Discovery(parameter))
                    {
                        SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                        AuthenticationDigests authmode;
                        // The session credentials come from connectionparameters and need not
                        // belong to the user being changed. That session user needs write access
                        // to the user table. Unlisted auth types map to no digest.
                        switch (parameters.GetAuthType())
                        {
                            case SNMPv3AuthModes.MD5:
                                authmode = AuthenticationDigests.MD5;
                                break;

                            case SNMPv3AuthModes.SHA1:
                                authmode = AuthenticationDigests.SHA1;
                                break;

                            default:
                                authmode = AuthenticationDigests.None;
                                break;
                        }

                        PrivacyProtocols privmode;
                        // Only DES and AES are mapped, AES as AES128; any other privacy type falls
                        // back to no privacy.
                        switch (parameters.GetPrivType())
                        {
                            case SNMPv3PrivModes.DES:
                                privmode = PrivacyProtocols.DES;
                                break;

                            case SNMPv3PrivModes.AES:
                                privmode = PrivacyProtocols.AES128;
                                break;

                            default:
                                privmode = PrivacyProtocols.None;
                                break;
                        }

                        switch (parameters.GetAuthMode())
                        {
                            case SNMPv3Security.AuthNoPriv:
                                parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                                break;

                            case SNMPv3Security.AuthPriv:
                                parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                                break;

                            case SNMPv3Security.NoAuthNoPriv:
                                parameter.noAuthNoPriv(parameters.GetUserName());
                                break;
                        }

                        
                        SnmpPacket result = null;
                        try
                        {
                            result = target.Request(pdu, parameter);
                        }
                        catch (Exception ex)
                        {
                            target.Close();
                            return ex.Message;
                        }

                        if (result.Version != SnmpVersion.Ver3)
                        {
                            target.Close();
                            return "Wrong SNMP Version";
                        }

                        // The error is returned as "Error:" followed by the numeric status.
                        if (result.Pdu.ErrorStatus != 0)
                        {
                            target.Close();
                            return "Error:" + result.Pdu.ErrorStatus.ToString();
                        }
                    }
                    else
                    {
                        return "Discovery failed";
                    }
                }
            }

            return ToHexString(data);
        }

        /// <summary>
        /// change the private con figuration of a cloned user
        /// </summary>
        /// <param name="targetip">target IP address</param>
        /// <param name="connectionparameters">actual connection parameters</param>
        /// <param name="selecteduser">selected user</param>
        /// <param name="oldkey">old password</param>
        /// <param name="newkey">new key</param>
        /// <returns></returns>
        public static string ChangePrivPassword(IPAddress targetip, Dictionary<string, string> connectionparameters, SNMPv3User selecteduser, string oldkey, string newkey)
        {
            byte[] key1 = null;
            byte[] key2 = null;
            byte[] data = null;

            if (selecteduser != null)
            {
                // Privacy keys are localized with the user's auth hash as well as its privacy
                // mode.
                CalcLocalPrivPassword(selecteduser.AuthMode, selecteduser.PrivMode, oldkey, selecteduser.EngineID, out key1);
                CalcLocalPrivPassword(selecteduser.AuthMode, selecteduser.PrivMode, newkey, selecteduser.EngineID, out key2);
                // A password under 8 characters, privacy or auth mode None, or a null engine ID
                // leaves a key null. Then nothing is sent and the method returns null.
                if (key1 != null && key2 != null)
                {
                    // Only the first 16 bytes of each localized privacy key are used, matching the
                    // fixed length in CalcChangePriv. Both keys must be at least 16 bytes long.
                    byte[] mold = new byte[16];
                    byte[] mnew = new byte[16];
                    Array.Copy(key2, 0, mnew, 0, 16);
                    Array.Copy(key1, 0, mold, 0, 16);

                    data = CalcChangePriv(mold,mnew, selecteduser.AuthMode);

                    using (UdpTarget target = new UdpTarget(targetip))
                    {
                        Pdu pdu = new Pdu(PduType.Set);
                        pdu.VbList.Add(new Oid(selecteduser.UserSettings[usmUserPrivKeyChange_index].Oid), new OctetString(data));

                        SecureAgentParameters parameter = new SecureAgentParameters();
                        if (target.Discovery(parameter))
                        {
                            SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                            AuthenticationDigests authmode;
                            switch (parameters.GetAuthType())
                            {
                                case SNMPv3AuthModes.MD5:
                                    authmode = AuthenticationDigests.MD5;
                                    break;

                                case SNMPv3AuthModes.SHA1:
                                    authmode = AuthenticationDigests.SHA1;
                                    break;

                                default:
                                    authmode = AuthenticationDigests.None;
                                    break;
                            }

                            PrivacyProtocols privmode;
                            switch (parameters.GetPrivType())
                            {
                                case SNMPv3PrivModes.DES:
                                    privmode = PrivacyProtocols.DES;
                                    break;

                                case SNMPv3PrivModes.AES:
                                    privmode = PrivacyProtocols.AES128;
                                    break;

                                default:
                                    privmode = PrivacyProtocols.None;
                                    break;
                            }

                            switch (parameters.GetAuthMode())
                            {
                                case SNMPv3Security.AuthNoPriv:
                                    parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                                    break;

                                case SNMPv3Security.AuthPriv:
                                    parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                                    break;

                                case SNMPv3Security.NoAuthNoPriv:
                                    parameter.noAuthNoPriv(parameters.GetUserName());
                                    break;
                            }


                            SnmpPacket result = null;
                            try
                            {
                                result = target.Request(pdu, parameter);
                            }
                            catch (Exception ex)
                            {
                                target.Close();
                                return ex.Message;
                            }

                            if (result.Version != SnmpVersion.Ver3)
                            {
                                target.Close();
                                return "Wrong SNMP Version";
                            }

                            if (result.Pdu.ErrorStatus != 0)
                            {
                                target.Close();
                                return "Error:" + result.Pdu.ErrorStatus.ToString();
                            }
                        }
                        else
                        {
                            return "Discovery failed";
                        }
                    }
                }
            }

            return ToHexString(data);
        }

        /// <summary>
        /// clone an existing user
        /// </summary>
        /// <param name="targetip">target IP address</param>
        /// <param name="connectionparameters">connectionparameters</param>
        /// <param name="clonefrom">user to clone from</param>
        /// <param name="newusername">new username</param>
        /// <returns></returns>
        public static bool CloneUser(IPAddress targetip, Dictionary<string, string> connectionparameters, SNMPv3User clonefrom, string newusername)
        {
            if (clonefrom != null)
            {
                // A new row's index is the engine ID and then the user name, each written as a
                // length followed by one sub-identifier per byte. Engine ID bytes 0x80 0x00 0x01
                // and the name "ab" give the suffix 3.128.0.1.2.97.98. The new row uses the source
                // user's engine ID.
                byte[] engineid = clonefrom.EngineID;
                int length1 = engineid.Length;
                // newusername must not be null. Encoding.ASCII turns characters outside ASCII into
                // '?' (63), so such names end up in the index as question marks.
                byte[] username = Encoding.ASCII.GetBytes(newusername);
                int length2 = username.Length;
                List<int> indexval = new List<int>();
                indexval.Add(length1);

                
                foreach (byte b in engineid)
                {
                    indexval.Add(b);
                }

                indexval.Add(length2);

                foreach(byte b in username)
                {
                    indexval.Add(b);
                }

                Oid index = new Oid(indexval.ToArray());


                // The clone source is given as the full instance OID of the source row's security
                // name column. The clone-from column takes a pointer to any column instance of the
                // row to copy.
                String value = clonefrom.UserSettings[usmUserSecurityName_index].Oid;
               
                using (UdpTarget target = new UdpTarget(targetip))
                {
                    Pdu pdu = new Pdu(PduType.Set);

                    Oid tmpindex = new Oid(usmUserStatus);
                    tmpindex.Add(index);
                  
                    // 4 is createAndGo, as listed in GetUserStatus. It goes in the same Set as the
                    // clone-from value, so the row is created and pointed at its source in one
                    // request.
                    pdu.VbList.Add(tmpindex, new Integer32(4));

                    tmpindex = new Oid(usmUserCloneFrom);
                    tmpindex.Add(index);
                    pdu.VbList.Add(tmpindex, new Oid(value));

                    SecureAgentParameters parameter = new SecureAgentParameters();
                    if (target.Discovery(parameter))
                    {
                        SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                        AuthenticationDigests authmode;
                        switch (parameters.GetAuthType())
                        {
                            case SNMPv3AuthModes.MD5:
                                authmode = AuthenticationDigests.MD5;
                                break;

                            case SNMPv3AuthModes.SHA1:
                                authmode = AuthenticationDigests.SHA1;
                                break;

                            default:
                                authmode = AuthenticationDigests.None;
                                break;
                        }

                        PrivacyProtocols privmode;
                        switch (parameters.GetPrivType())
                        {
                            case SNMPv3PrivModes.DES:
                                privmode = PrivacyProtocols.DES;
                                break;

                            case SNMPv3PrivModes.AES:
                                privmode = PrivacyProtocols.AES128;
                                break;

                            default:
                                privmode = PrivacyProtocols.None;
                                break;
                        }

                        switch (parameters.GetAuthMode())
                        {
                            case SNMPv3Security.AuthNoPriv:
                                parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                                break;

                            case SNMPv3Security.AuthPriv:
                                parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                                break;

                            case SNMPv3Security.NoAuthNoPriv:
                                parameter.noAuthNoPriv(parameters.GetUserName());
                                break;
                        }

                        SnmpPacket result = null;
                        try
                        {
                            result = target.Request(pdu, parameter);
                        }
                        catch (Exception)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Version != SnmpVersion.Ver3)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Pdu.ErrorStatus != 0)
                        {
                            target.Close();
                            return false;
                        }
                        return true;
                    }
                }

                return false;

            }

            return false;
        }

        /// <summary>
        /// delete the user on the active agent
        /// </summary>
        /// <param name="targetip">target ip</param>
        /// <param name="connectionparameters">connection paramaters</param>
        /// <param name="usertodelete">user to delete</param>
        /// <returns></returns>
        public static bool DeleteUser(IPAddress targetip, Dictionary<string, string> connectionparameters, SNMPv3User usertodelete)
        {
            if (usertodelete != null)
            {
                using (UdpTarget target = new UdpTarget(targetip))
                {
                    Pdu pdu = new Pdu(PduType.Set);
                    // 6 is destroy, as listed in GetUserStatus. The agent removes the row
                    // addressed by the user's status instance OID.
                    pdu.VbList.Add(new Oid(usertodelete.UserSettings[usmUserStatus_index].Oid), new Integer32(6));

                    SecureAgentParameters parameter = new SecureAgentParameters();
                    if (target.Discovery(parameter))
                    {
                        SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                        AuthenticationDigests authmode;
                        switch (parameters.GetAuthType())
                        {
                            case SNMPv3AuthModes.MD5:
                                authmode = AuthenticationDigests.MD5;
                                break;

                            case SNMPv3AuthModes.SHA1:
                                authmode = AuthenticationDigests.SHA1;
                                break;

                            default:
                                authmode = AuthenticationDigests.None;
                                break;
                        }

                        PrivacyProtocols privmode;
                        switch (parameters.GetPrivType())
                        {
                            case SNMPv3PrivModes.DES:
                                privmode = PrivacyProtocols.DES;
                                break;

                            case SNMPv3PrivModes.AES:
                                privmode = PrivacyProtocols.AES128;
                                break;

                            default:
                                privmode = PrivacyProtocols.None;
                                break;
                        }

                        switch (parameters.GetAuthMode())
                        {
                            case SNMPv3Security.AuthNoPriv:
                                parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                                break;

                            case SNMPv3Security.AuthPriv:
                                parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                                break;

                            case SNMPv3Security.NoAuthNoPriv:
                                parameter.noAuthNoPriv(parameters.GetUserName());
                                break;
                        }


                        SnmpPacket result = null;
                        try
                        {
                            result = target.Request(pdu, parameter);
                        }
                        catch (Exception)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Version != SnmpVersion.Ver3)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Pdu.ErrorStatus != 0)
                        {
                            target.Close();
                            return false;
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// enable the user on the active agent
        /// </summary>
        /// <param name="targetip">target ip</param>
        /// <param name="connectionparameters">connection paramaters</param>
        /// <param name="usertoenable">user to enable</param>
        /// <returns></returns>
        public static bool EnableUser(IPAddress targetip, Dictionary<string, string> connectionparameters, SNMPv3User usertoenable)
        {
            if (usertoenable != null)
            {
                using (UdpTarget target = new UdpTarget(targetip))
                {
                    Pdu pdu = new Pdu(PduType.Set);
                    // 1 is active, as listed in GetUserStatus.
                    pdu.VbList.Add(new Oid(usertoenable.UserSettings[usmUserStatus_index].Oid), new Integer32(1));

                    SecureAgentParameters parameter = new SecureAgentParameters();
                    if (target.Discovery(parameter))
                    {
                        SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                        AuthenticationDigests authmode;
                        switch (parameters.GetAuthType())
                        {
                            case SNMPv3AuthModes.MD5:
                                authmode = AuthenticationDigests.MD5;
                                break;

                            case SNMPv3AuthModes.SHA1:
                                authmode = AuthenticationDigests.SHA1;
                                break;

                            default:
                                authmode = AuthenticationDigests.None;
                                break;
                        }

                        PrivacyProtocols privmode;
                        switch (parameters.GetPrivType())
                        {
                            case SNMPv3PrivModes.DES:
                                privmode = PrivacyProtocols.DES;
                                break;

                            case SNMPv3PrivModes.AES:
                                privmode = PrivacyProtocols.AES128;
                                break;

                            default:
                                privmode = PrivacyProtocols.None;
                                break;
                        }

                        switch (parameters.GetAuthMode())
                        {
                            case SNMPv3Security.AuthNoPriv:
                                parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                                break;

                            case SNMPv3Security.AuthPriv:
                                parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                                break;

                            case SNMPv3Security.NoAuthNoPriv:
                                parameter.noAuthNoPriv(parameters.GetUserName());
                                break;
                        }


                        SnmpPacket result = null;
                        try
                        {
                            result = target.Request(pdu, parameter);
                        }
                        catch (Exception)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Version != SnmpVersion.Ver3)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Pdu.ErrorStatus != 0)
                        {
                            target.Close();
                            return false;
                        }
                        return true;
                    }
                }
            }
           return false;
        }

        /// <summary>
        /// disable the user on the active agent
        /// </summary>
        /// <param name="targetip">target ip</param>
        /// <param name="connectionparameters">connection paramaters</param>
        /// <param name="usertoenable">user to disable</param>
        /// <returns></returns>
        public static bool DisableUser(IPAddress targetip, Dictionary<string, string> connectionparameters, SNMPv3User usertoenable)
        {
            if (usertoenable != null)
            {
                using (UdpTarget target = new UdpTarget(targetip))
                {
                    Pdu pdu = new Pdu(PduType.Set);
                    // 2 is notInService: the row stays on the agent but is not available for use.
                    pdu.VbList.Add(new Oid(usertoenable.UserSettings[usmUserStatus_index].Oid), new Integer32(2));

                    SecureAgentParameters parameter = new SecureAgentParameters();
                    if (target.Discovery(parameter))
                    {
                        SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                        AuthenticationDigests authmode;
                        switch (parameters.GetAuthType())
                        {
                            case SNMPv3AuthModes.MD5:
                                authmode = AuthenticationDigests.MD5;
                                break;

                            case SNMPv3AuthModes.SHA1:
                                authmode = AuthenticationDigests.SHA1;
                                break;

                            default:
                                authmode = AuthenticationDigests.None;
                                break;
                        }

                        PrivacyProtocols privmode;
                        switch (parameters.GetPrivType())
                        {
                            case SNMPv3PrivModes.DES:
                                privmode = PrivacyProtocols.DES;
                                break;

                            case SNMPv3PrivModes.AES:
                                privmode = PrivacyProtocols.AES128;
                                break;

                            default:
                                privmode = PrivacyProtocols.None;
                                break;
                        }

                        switch (parameters.GetAuthMode())
                        {
                            case SNMPv3Security.AuthNoPriv:
                                parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                                break;

                            case SNMPv3Security.AuthPriv:
                                parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                                break;

                            case SNMPv3Security.NoAuthNoPriv:
                                parameter.noAuthNoPriv(parameters.GetUserName());
                                break;
                        }


                        SnmpPacket result = null;
                        try
                        {
                            result = target.Request(pdu, parameter);
                        }
                        catch (Exception)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Version != SnmpVersion.Ver3)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Pdu.ErrorStatus != 0)
                        {
                            target.Close();
                            return false;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// change the privconfig of a ixvefen user
        /// </summary>
        /// <param name="targetip">target ip</param>
        /// <param name="connectionparameters">connection parameters</param>
        /// <param name="targetuser">target user</param>
        /// <param name="newpriv">new priv configuration</param>
        /// <param name="privoid">oid for the priv type</param>
        /// <returns></returns>
        public static bool ChangeIXVEFENPriv(IPAddress targetip, Dictionary<string, string> connectionparameters, SNMPv3User targetuser, string newpriv, string privoid)
        {
            if (targetuser != null)
            {
                using (UdpTarget target = new UdpTarget(targetip))
                {
                    Pdu pdu = new Pdu(PduType.Set);
                    // privoid is the full instance OID of this user's vendor privilege column.
                    // newpriv is text that Integer32 parses, so it must hold a whole number.
                    pdu.VbList.Add(new Oid(privoid), new Integer32(newpriv));

                    SecureAgentParameters parameter = new SecureAgentParameters();
                    if (target.Discovery(parameter))
                    {
                        SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                        AuthenticationDigests authmode;
                        switch (parameters.GetAuthType())
                        {
                            case SNMPv3AuthModes.MD5:
                                authmode = AuthenticationDigests.MD5;
                                break;

                            case SNMPv3AuthModes.SHA1:
                                authmode = AuthenticationDigests.SHA1;
                                break;

                            default:
                                authmode = AuthenticationDigests.None;
                                break;
                        }

                        PrivacyProtocols privmode;
                        switch (parameters.GetPrivType())
                        {
                            case SNMPv3PrivModes.DES:
                                privmode = PrivacyProtocols.DES;
                                break;

                            case SNMPv3PrivModes.AES:
                                privmode = PrivacyProtocols.AES128;
                                break;

                            default:
                                privmode = PrivacyProtocols.None;
                                break;
                        }

                        switch (parameters.GetAuthMode())
                        {
                            case SNMPv3Security.AuthNoPriv:
                                parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                                break;

                            case SNMPv3Security.AuthPriv:
                                parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                                break;

                            case SNMPv3Security.NoAuthNoPriv:
                                parameter.noAuthNoPriv(parameters.GetUserName());
                                break;
                        }

                        SnmpPacket result = null;
                        try
                        {
                            result = target.Request(pdu, parameter);
                        }
                        catch (Exception)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Version != SnmpVersion.Ver3)
                        {
                            target.Close();
                            return false;
                        }

                        if (result.Pdu.ErrorStatus != 0)
                        {
                            target.Close();
                            return false;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// get the IXVEFEN user information from the device
        /// </summary>
        /// <param name="targetip"></param>
        /// <param name="connectionparameters"></param>
        /// <returns></returns>
        public static Dictionary<int,Dictionary<int,UserParameterInfo>> GetIXVEFENTable(IPAddress targetip, Dictionary<string, string> connectionparameters)
        {
            // Walks the vendor table with GetNext on the name and privilege columns together. Each
            // request advances both columns by one row, so the result holds one inner dictionary
            // per request, keyed by the 1-based request count, with entries under keys 14 and 15.
            // An error or a Report ends the walk and returns the rows read so far.
            Dictionary<int, Dictionary<int, UserParameterInfo>> valuetable = new Dictionary<int, Dictionary<int, UserParameterInfo>>();
            List<UserParameterInfo> intermediatestructure = new List<UserParameterInfo>();
            Oid tableroot = new Oid(ixvefenUserTable);

            using (UdpTarget target = new UdpTarget(targetip))
            { 
                Pdu pdu = Pdu.GetNextPdu();
                pdu.VbList.Add(ixvefenUserName);
                pdu.VbList.Add(ixvefenUserpriv);

                SecureAgentParameters parameter = new SecureAgentParameters();
                if (target.Discovery(parameter))
                {
                    SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                    AuthenticationDigests authmode;
                    switch (parameters.GetAuthType())
                    {
                        case SNMPv3AuthModes.MD5:
                            authmode = AuthenticationDigests.MD5;
                            break;

                        case SNMPv3AuthModes.SHA1:
                            authmode = AuthenticationDigests.SHA1;
                            break;

                        default:
                            authmode = AuthenticationDigests.None;
                            break;
                    }

                    PrivacyProtocols privmode;
                    switch (parameters.GetPrivType())
                    {
                        case SNMPv3PrivModes.DES:
                            privmode = PrivacyProtocols.DES;
                            break;

                        case SNMPv3PrivModes.AES:
                            privmode = PrivacyProtocols.AES128;
                            break;

                        default:
                            privmode = PrivacyProtocols.None;
                            break;
                    }

                    switch (parameters.GetAuthMode())
                    {
                        case SNMPv3Security.AuthNoPriv:
                            parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                            break;

                        case SNMPv3Security.AuthPriv:
                            parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                            break;

                        case SNMPv3Security.NoAuthNoPriv:
                            parameter.noAuthNoPriv(parameters.GetUserName());
                            break;
                    }
                    
                    bool bdone = true;
                    int cnt = 0;
                    // At most 64 requests are sent, which limits the result to 64 rows.
                    while (bdone & cnt <64)
                    {
                        cnt++;
                        SnmpPacket result = null;
                        try
                        {
                            result = target.Request(pdu, parameter);
                        }
                        catch (Exception)
                        {
                            target.Close();
                            return valuetable;
                        }

                        if (result.Version != SnmpVersion.Ver3)
                        {
                            target.Close();
                            return valuetable;
                        }

                        if (result.Pdu.ErrorStatus != 0)
                        {
                            target.Close();
                            return valuetable;
                        }

                        // A Report carries security error counters instead of table data, so the
                        // walk stops there.
                        if (result.Pdu.Type == PduType.Report)
                        {
                            target.Close();
                            return valuetable;
                        }

                        List<Oid> valueset = new List<Oid>();
                        foreach (Vb var in result.Pdu.VbList)
                        {
                            // A varbind that has left the vendor table ends the walk. Varbinds
                            // after it are not stored.
                            if (tableroot.IsRootOf(var.Oid) == false)
                            {
                                bdone = false;
                                break;
                            }

                            if (var.Value.Type == SnmpSharpNet.SnmpConstants.SMI_ENDOFMIBVIEW)
                            {
                                bdone = false;
                                break;
                            }

                            // The OIDs are cloned so the next request does not share them with
                            // this reply.
                            valueset.Add((Oid)var.Oid.Clone());

                            if (valuetable.ContainsKey(cnt) == false)
                            {
                                valuetable.Add(cnt, new Dictionary<int, UserParameterInfo>());
                            }

                            // Only the first varbind per column key is kept in each row.
                            if (valuetable[cnt].ContainsKey(GetUserDataIndex(var.Oid.ToString())) == false)
                            {
                                // NUL characters are trimmed from both ends of the value text.
                                UserParameterInfo newuser = new UserParameterInfo(var.Oid.ToString(), var.Value.ToString().Trim('\0'));
                                intermediatestructure.Add(newuser);
                                valuetable[cnt].Add(GetUserDataIndex(var.Oid.ToString()), newuser);
                            }
                        }
                        
                        if (bdone)
                        {
                            pdu.VbList.Clear();
                            // The next GetNext starts from the OIDs just received, so each column
                            // advances by one row.
                            pdu.VbList.Add(valueset);
                        }
                    }
                }
            }

            return valuetable;
        }

        /// <summary>
        /// Gets the user table of an agent
        /// </summary>
        /// <param name="targetip">target ip adress</param>
        /// <param name="connectionparameters">connection parameters</param>
        /// <returns></returns>
        public static List<SNMPv3User> GetUserTable(IPAddress targetip, Dictionary<string, string> connectionparameters)
        {
            // Walks the standard user table with GetNext across all 13 columns at once, one row
            // per request, and builds an SNMPv3User per row. Unlike the vendor walk there is no
            // request limit. The loop ends when a reply leaves the user table, on endOfMibView, an
            // exception, a non-v3 reply, an error status or a Report. The last four return userlist, which is
            // still empty then because rows are only converted after the loop.
            List<SNMPv3User> userlist = new List<SNMPv3User>();
            Dictionary<uint,Dictionary<int,UserParameterInfo>> valuetable = new Dictionary<uint, Dictionary<int,UserParameterInfo>>();
            Oid tableroot = new Oid(usmUserEngineID.Substring(0, usmUserEngineID.LastIndexOf('.')));
            List<UserParameterInfo> intermediatestructure = new List<UserParameterInfo>();

            using (UdpTarget target = new UdpTarget(targetip))
            {
                Pdu pdu = Pdu.GetNextPdu();
                pdu.VbList.Add(usmUserEngineID);
                pdu.VbList.Add(usmUserName);
                pdu.VbList.Add(usmUserSecurityName);
                pdu.VbList.Add(usmUserCloneFrom);
                pdu.VbList.Add(usmUserAuthProtocol);
                pdu.VbList.Add(usmUserAuthKeyChange);
                pdu.VbList.Add(usmUserOwnAuthKeyChange);
                pdu.VbList.Add(usmUserPrivProtocol);
                pdu.VbList.Add(usmUserPrivKeyChange);
                pdu.VbList.Add(usmUserOwnPrivKeyChange);
                pdu.VbList.Add(usmUserPublic);
                pdu.VbList.Add(usmUserStorageType);
                pdu.VbList.Add(usmUserStatus);

                SecureAgentParameters parameter = new SecureAgentParameters();

                if (target.Discovery(parameter))
                {
                    SNMPConfig parameters = SNMPConfig.GetConfig(connectionparameters);

                    AuthenticationDigests authmode;
                    switch (parameters.GetAuthType())
                    {
                        case SNMPv3AuthModes.MD5:
                            authmode = AuthenticationDigests.MD5;
                            break;

                        case SNMPv3AuthModes.SHA1:
                            authmode = AuthenticationDigests.SHA1;
                            break;

                        default:
                            authmode = AuthenticationDigests.None;
                            break;
                    }

                    PrivacyProtocols privmode;
                    switch (parameters.GetPrivType())
                    {
                        case SNMPv3PrivModes.DES:
                            privmode = PrivacyProtocols.DES;
                            break;

                        case SNMPv3PrivModes.AES:
                            privmode = PrivacyProtocols.AES128;
                            break;

                        default:
                            privmode = PrivacyProtocols.None;
                            break;
                    }

                    switch (parameters.GetAuthMode())
                    {
                        case SNMPv3Security.AuthNoPriv:
                            parameter.authNoPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey());
                            break;

                        case SNMPv3Security.AuthPriv:
                            parameter.authPriv(parameters.GetUserName(), authmode, parameters.GetAuthKey(), privmode, parameters.GetPrivKey());
                            break;

                        case SNMPv3Security.NoAuthNoPriv:
                            parameter.noAuthNoPriv(parameters.GetUserName());
                            break;
                    }

                    bool bdone = true;
                    // The request count, starting at 1, becomes the row key.
                    UInt32 cnt = 0;
                    while(bdone)
                    {
                        cnt++;
                        SnmpPacket result = null;
                        try
                        {
                            result = target.Request(pdu, parameter);
                        }
                        catch (Exception)
                        {
                            target.Close();
                            return userlist;
                        }

                        if (result.Version != SnmpVersion.Ver3)
                        {
                            target.Close();
                            return userlist;
                        }

                        if (result.Pdu.ErrorStatus != 0)
                        {
                            target.Close();
                            return userlist;
                        }

                        if (result.Pdu.Type == PduType.Report)
                        {
                            target.Close();
                            return userlist;
                        }

                        // A reply in which any varbind has left the user table ends the walk
                        // without being stored.
                        if (result.Pdu.VbList.Any(v => tableroot.IsRootOf(v.Oid) == false))
                        {
                            break;
                        }

                        List<Oid> valueset = new List<Oid>();
                        foreach (Vb var in result.Pdu.VbList)
                        {
                            // endOfMibView in any column ends the whole walk, and the varbinds
                            // after it in this reply are ignored.
                            if (var.Value.Type == SnmpSharpNet.SnmpConstants.SMI_ENDOFMIBVIEW)
                            {
                                bdone = false;
                                break;
                            }

                            valueset.Add((Oid)var.Oid.Clone());

                            if (valuetable.ContainsKey(cnt) == false)
                            {
                                valuetable.Add(cnt, new Dictionary<int, UserParameterInfo>());
                            }

                            // Only the first varbind per column key is kept in each row; an OID
                            // that matches no column gets key -1.
                            if (valuetable[cnt].ContainsKey(GetUserDataIndex(var.Oid.ToString())) == false)
                            {
                                UserParameterInfo newuser = new UserParameterInfo(var.Oid.ToString(), var.Value.ToString().Trim('\0'));
                                intermediatestructure.Add(newuser);
                                valuetable[cnt].Add(GetUserDataIndex(var.Oid.ToString()), newuser);
                            }
                        }
                      

                        if (bdone)
                        {
                            pdu.VbList.Clear();
                            // The returned OIDs become the next request's varbinds, so the
                            // following GetNext continues after the row just received.
                            pdu.VbList.Add(valueset);
                        }
                    }
                }

                foreach (UInt32 number in valuetable.Keys.ToList())
                {
                    // usmUserEngineID and usmUserName are index columns that agents do not return
                    // as values. A row lacking both gets the engine ID found by discovery, stored
                    // under the column's base OID.
                    if (valuetable[number].ContainsKey(usmUserEngineID_index) == false && valuetable[number].ContainsKey(usmUserName_index) == false)
                    {
                        valuetable[number].Add(usmUserEngineID_index, new UserParameterInfo(usmUserEngineID, parameter.EngineId.ToString()));
                    }

                    // Rows that fail IsValid are dropped. The user that is added is a second
                    // instance built from the same dictionary.
                    SNMPv3User sNMPv3User = new SNMPv3User(valuetable[number]);
                    if(sNMPv3User.IsValid())
                    {
                        userlist.Add(new SNMPv3User(valuetable[number]));
                    }
                }
            }

            return userlist;
        }

        /// <summary>
        /// calculates the OID index from the full oid
        /// </summary>
        /// <param name="oid">oid string</param>
        /// <returns></returns>
        private static int GetUserDataIndex(string oid)
        {
            // Maps a full instance OID to the column key used in the per-user dictionaries. Keys 1
            // to 13 are the standard table, 14 and 15 the vendor columns, and -1 means nothing
            // matched. The table is rebuilt on every call.
            Dictionary<int, string> userkey2oid = new Dictionary<int, string>();
            userkey2oid.Add(usmUserEngineID_index, usmUserEngineID);
            userkey2oid.Add(usmUserName_index, usmUserName);
            userkey2oid.Add(usmUserSecurityName_index, usmUserSecurityName);
            userkey2oid.Add(usmUserCloneFrom_index, usmUserCloneFrom);
            userkey2oid.Add(usmUserAuthProtocol_index, usmUserAuthProtocol);
            userkey2oid.Add(usmUserAuthKeyChange_index, usmUserAuthKeyChange);
            userkey2oid.Add(usmUserOwnAuthKeyChange_index, usmUserOwnAuthKeyChange);
            userkey2oid.Add(usmUserPrivProtocol_index, usmUserPrivProtocol);
            userkey2oid.Add(usmUserPrivKeyChange_index, usmUserPrivKeyChange);
            userkey2oid.Add(usmUserOwnPrivKeyChange_index, usmUserOwnPrivKeyChange);
            userkey2oid.Add(usmUserPublic_index, usmUserPublic);
            userkey2oid.Add(usmUserStorageType_index, usmUserStorageType);
            userkey2oid.Add(usmUserStatus_index, usmUserStatus);
            userkey2oid.Add(14, ixvefenUserName);
            userkey2oid.Add(15, ixvefenUserpriv);

            int indexvalue = -1;

            List<int> indexes = userkey2oid.Keys.ToList();
            // Matching is a plain substring test, and a column OID ending in .1 is a textual
            // prefix of those ending in .10 to .13. The loop therefore keeps the last match and
            // depends on the keys being visited in the order they were added, so the longer OIDs
            // are tested after the shorter. An OID under 1.3.6.1.6.3.15.1.2.2.1.13 matches both
            // key 1 and key 13, and 13 is returned.
            foreach(int index in indexes)
            {
                if (oid.Contains(userkey2oid[index]))
                {
                    indexvalue = index;
                }
            }

            return indexvalue;
        }

        /// <summary>
        /// convert byte array to hex string
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public static string ToHexString(byte[] hex)
        {
            // null gives null and an empty array an empty string. Otherwise each byte becomes two
            // uppercase hex digits, so {0x0A, 0xFF} gives "0AFF".
            if (hex == null)
            {
                return null;
            }

            if (hex.Length == 0)
            {
                return String.Empty;
            }

            StringBuilder builder = new StringBuilder();
            foreach (byte b in hex)
            {
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// calculate change password data
        /// </summary>
        /// <param name="oldkey"></param>
        /// <param name="newkey"></param>
        /// <param name="userauthmode"></param>
        /// <returns></returns>
        public static byte[] CalcChangePriv(byte[] oldkey, byte[] newkey, SNMPv3AuthModes userauthmode)
        {
            // l = utilities.xorEncrypt(utilities.h(p2, auth_name)[:len(p1)], h_k)
           
            int keylength = 16;

           // This is the privacy variant of CalcChange with the length fixed at 16 bytes whatever
           // the hash. The old key plus 16 zeros is hashed (32 bytes) and only the first 16 digest
           // bytes are used, so with SHA1 the last 4 of its 20 are ignored. The result is always
           // 16 zeros followed by 16 XOR bytes, 32 in all. Both keys must be at least 16 bytes
           // long, or Array.Copy and the XOR loop throw.
           byte[] myoldkey = new byte[keylength];
            Array.Copy(oldkey, myoldkey, keylength);

            // 16 bytes with zero are added
            // p = utilities.h(p1 + '\x00'*8, auth_name)
            byte[] zerovalue = new byte[keylength];
            for (int i = 0; i < zerovalue.Length; i += 1)
            {
                zerovalue[i] = 0;
            }

            byte[] valuebase = new byte[keylength * 2];
            Array.Copy(myoldkey, 0, valuebase, 0, myoldkey.Length);
            Array.Copy(zerovalue, 0, valuebase, myoldkey.Length, zerovalue.Length);

            // l = utilities.xorEncrypt(utilities.h(p2, auth_name)[:len(p1)], h_k)
            // the hash function is used to hash input data
            byte[] hashdata = null;
            // As in CalcChange, only MD5 and SHA1 leave a digest for the XOR loop.
            switch (userauthmode)
            {
                case SNMPv3AuthModes.MD5:
                    hashdata = new AuthenticationMD5().ComputeHash(valuebase, 0, valuebase.Length);
                    break;

                case SNMPv3AuthModes.SHA1:
                    hashdata = new AuthenticationSHA1().ComputeHash(valuebase, 0, valuebase.Length);
                    break;

                case SNMPv3AuthModes.None:
                    hashdata = null;
                    break;
                default:

                    break;
            }
            // hexresult calculation
            // xor encryption is used to generate the change key
            byte[] xordata = new byte[keylength];
            for (int i = 0; i < keylength; i++)
            {
                xordata[i] = (byte) (hashdata[i] ^ newkey[i]);
            }

            // combine data
            byte[] commanddata = new byte[keylength*2];
           
            Array.Copy(zerovalue, 0, commanddata, 0, zerovalue.Length);
            Array.Copy(xordata, 0, commanddata, zerovalue.Length, xordata.Length);
            return commanddata;
        }

        /// <summary>
        /// calculates the change data for user passwords
        /// </summary>
        /// <param name="oldkey">old key</param>
        /// <param name="newkey">new key</param>
        /// <param name="userauthmode">auth mode</param>
        /// <returns></returns>
        public static byte[] CalcChange(byte[] oldkey, byte[] newkey, SNMPv3AuthModes userauthmode)
        {
            // l = utilities.xorEncrypt(utilities.h(p2, auth_name)[:len(p1)], h_k)
            int keylength = oldkey.Length;
            // Builds a USM KeyChange value: a prefix, then the digest of the old key followed by
            // that same prefix, XORed with the new key. Here the prefix is keylength zero bytes.
            // The agent recomputes the digest from the prefix it receives, so the bytes hashed
            // after the old key and the bytes sent in front must stay identical. For MD5, a
            // 16-byte old key plus 16 zeros is hashed (32 bytes). The 16-byte digest is XORed with
            // the 16-byte new key, and the result is 16 zeros followed by those 16 bytes, 32 in
            // all. For SHA1 the sizes are 20, 40 and 40.
            int datalength = keylength;

            byte[] myoldkey = new byte[keylength];
            Array.Copy(oldkey, myoldkey, keylength);

            // key length bytes with zero are added
            // p = utilities.h(p1 + '\x00'*8, auth_name)
            byte[] zerovalue = new byte[datalength];
            for (int i = 0; i < zerovalue.Length; i += 1)
            {
                zerovalue[i] = 0;
            }

            byte[] valuebase = new byte[keylength * 2];
            Array.Copy(myoldkey, 0, valuebase, 0, myoldkey.Length);
            Array.Copy(zerovalue, 0, valuebase, myoldkey.Length, zerovalue.Length);

            // l = utilities.xorEncrypt(utilities.h(p2, auth_name)[:len(p1)], h_k)
            // the hash function is used to hash input data
            byte[] hashdata = null;
            // Only MD5 and SHA1 produce a digest. For None or any other mode hashdata stays null
            // and the XOR loop below throws, so callers must pass a hashing mode.
            switch (userauthmode)
            {
                case SNMPv3AuthModes.MD5:
                    hashdata = new AuthenticationMD5().ComputeHash(valuebase, 0, valuebase.Length);
                    break;

                case SNMPv3AuthModes.SHA1:
                    hashdata = new AuthenticationSHA1().ComputeHash(valuebase, 0, valuebase.Length);
                    break;

                case SNMPv3AuthModes.None:
                    hashdata = null;
                    break;
                default:

                    break;
            }
            // hexresult calculation
            // xor encryption is used to generate the change key
            byte[] xordata = new byte[datalength];
            // The digest and newkey are indexed up to the old key's length, so newkey must be at
            // least as long as oldkey. MD5 gives a 16-byte digest and SHA1 a 20-byte one, which
            // match their localized key sizes.
            for (int i = 0; i < keylength; i++)
            {
                xordata[i] = (byte)(hashdata[i] ^ newkey[i]);
            }

            // combine data
            byte[] commanddata = new byte[keylength*2];
            
            // The zero prefix goes first and the XOR block second, the order in which the agent
            // reads the two halves.
            Array.Copy(zerovalue, 0, commanddata, 0, zerovalue.Length);
            Array.Copy(xordata, 0, commanddata, zerovalue.Length, xordata.Length);

            return commanddata;
        }

        /// <summary>
        /// local routine to convert the pw into a key
        /// </summary>
        /// <param name="authmode">auth mode</param>
        /// <param name="password">password</param>
        /// <param name="engineid">engeingine id</param>
        /// <param name="newkey">out key</param>
        /// <returns></returns>
        private static bool CalcLocalAuthPassword(SNMPv3AuthModes authmode, string password,byte[] engineid, out byte[] newkey)
        {
            // Localizes a password into a key for one engine. Returns false with newkey null for
            // passwords under 8 characters, a null engine ID or auth mode None. The length check
            // counts characters before ASCII encoding.
            newkey = null;
            if (password.Length < 8)
            {
                return false;
            }

            // Characters outside ASCII become '?' before hashing.
            byte[] keystring = Encoding.ASCII.GetBytes(password);
            
            if (engineid != null)
            {
                switch (authmode)
                {
                    case SNMPv3AuthModes.None:
                        return false;

                    case SNMPv3AuthModes.MD5:
                        AuthenticationMD5 md5 = new AuthenticationMD5();
                        newkey = md5.PasswordToKey(keystring, engineid);
                        return true;

                       
                    case SNMPv3AuthModes.SHA1:
                        AuthenticationSHA1 sha1 = new AuthenticationSHA1();
                        newkey = sha1.PasswordToKey(keystring, engineid);                   
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// locval routine to conver the pw into a key
        /// </summary>
        /// <param name="authmode">auth mode</param>
        /// <param name="password">password</param>
        /// <param name="engineid">engeingine id</param>
        /// <param name="newkey">out key</param>
        /// <returns></returns>
        private static bool CalcLocalPrivPassword(SNMPv3AuthModes authmode, SNMPv3PrivModes privmode, string password, byte[] engineid, out byte[] newkey)
        {
            // Follows the same rules as CalcLocalAuthPassword and also returns false for privacy
            // mode None. The privacy key is derived with the user's auth hash.
            newkey = null;

           IPrivacyProtocol priv = null;

            if (password.Length < 8)
            {
                return false;
            }

            byte[] keystring = Encoding.ASCII.GetBytes(password);

            switch (privmode)
            {
                case SNMPv3PrivModes.None:
                    return false;

                case SNMPv3PrivModes.AES:
                    priv = PrivacyProtocol.GetInstance(PrivacyProtocols.AES128);
                    break;

                case SNMPv3PrivModes.DES:
                    priv = PrivacyProtocol.GetInstance(PrivacyProtocols.DES);
                    break;
            }
            if (engineid != null)
            {
                switch (authmode)
                {
                    case SNMPv3AuthModes.None:
                        return false;

                    case SNMPv3AuthModes.MD5:
                        AuthenticationMD5 md5 = new AuthenticationMD5();
                       
                        newkey = priv.PasswordToKey(keystring, engineid, md5);
                        return true;
                       

                    case SNMPv3AuthModes.SHA1:
                        AuthenticationSHA1 sha1 = new AuthenticationSHA1();
                        newkey = priv.PasswordToKey(keystring, engineid, sha1);
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// returns a description for an auth protology oid
        /// </summary>
        /// <param name="authmodeoid">auth proto oid</param>
        /// <returns></returns>
        public static string GetAuthMode(string authmodeoid)
        {
            // Matches the exact dotted OID text without a leading dot; unknown OIDs come back
            // unchanged.
            switch (authmodeoid)
            {
                case usmNoAuthProtocol:
                    return "NoAuth";
                case usmHMACMD5AuthProtocol:
                    return "MD5";
                case usmHMACSHAAuthProtocol:
                    return "SHA";
                default:
                    return authmodeoid;
            }
        }

        /// <summary>
        /// returns a description for an priv protology oid
        /// </summary>
        /// <param name="privmodeoid">priv proto oid</param>
        /// <returns></returns>
        public static string GetPrivMode( string privmodeoid)
        {
            // Matches the exact dotted OID text without a leading dot; unknown OIDs come back
            // unchanged.
            switch (privmodeoid)
            {
                case usmNoPrivProtocol:
                    return "NoPriv";
                case usmDESPrivProtocol:
                    return "DES";
                case  usm3DESEDEPrivProtocol:
                    return "3DES";
                case usmAesCfb128Protocol:
                    return "AES";
                default:
                    return privmodeoid;
            }
        }


        /// <summary>
        /// returns the description for the storage type
        /// </summary>
        /// <param name="storagetype">numerical story type</param>
        /// <returns></returns>
        public static string GetStorageType(string storagetype)
        {
            int nstoragetype = -1;
            // TryParse sets 0 on failure, overwriting -1, so text that is not a number gives
            // "Unknown(0)".
            int.TryParse(storagetype, out nstoragetype);
            switch (nstoragetype)
            {
                case 1:
                    return String.Format("Other({0})", nstoragetype);
                case 2:
                    return String.Format("Volatile({0})", nstoragetype);
                case 3:
                    return String.Format("nonVolatile({0})", nstoragetype);
                case 4:
                    return String.Format("Permanent({0})", nstoragetype);
                case 5:
                    return String.Format("ReadOnly({0})", nstoragetype);
                default:
                    return String.Format("Unknown({0})", nstoragetype);
            }
        }

        /// <summary>
        /// returns the description for the user status
        /// </summary>
        /// <param name="userstatus">numerical story type</param>
        /// <returns></returns>
        public static string GetUserStatus(string userstatus)
        {
            int nuserstatus = -1;
            // TryParse sets 0 on failure, overwriting -1, so text that is not a number gives
            // "Unknown(0)".
            int.TryParse(userstatus, out nuserstatus);
            switch (nuserstatus)
            {
                case 1:
                    return String.Format("Active({0})", nuserstatus);
                case 2:
                    return String.Format("notInService({0})", nuserstatus);
                case 3:
                    return String.Format("notReady({0})", nuserstatus);
                case 4:
                    return String.Format("CreateAndGo({0})", nuserstatus);
                case 5:
                    return String.Format("createAndWait({0})", nuserstatus);
                case 6:
                    return String.Format("Destroy({0})", nuserstatus);
                default:
                    return String.Format("Unknown({0})", nuserstatus);
            }
        }


        /// <summary>
        /// Encode a byte array or OID as per RFC 1902 OID encoding specification.
        /// Encodes a byte array/OID as per RFC 1902 specification so that it can be
        /// used to index SMI objects. If byte[] array is passed the encoded
        /// index will not be prefixed with the length of the index (size).
        /// </summary>
        /// <param name="data">Array or bytes to encode</param>
        /// <returns>Encoded array of uint</returns>
        private byte[] encode(Byte[] data)
        {
            // Encodes each byte as its own sub-identifier with no length prefix. Bytes above 0x7F
            // take two output bytes, so 0x80 becomes 0x81 0x00.
            List<Byte> bytesout = new List<byte>();
            foreach (Byte d in data)
            {
                foreach (Byte b in encodeInstance(d))
                {
                    bytesout.Add(b);
                }
            }
            return bytesout.ToArray();
        }

        /// <summary>
        /// Encode a single UINT. This method will encoded a single OID number in 
        /// RFC 1902 format.
        /// </summary>
        /// <param name="number">UINT to be encoded</param>
        /// <returns>Encoded number into UINT array</returns>
        private byte[] encodeInstance(UInt32 number)
        {
            // optimize for the simplest case
            MutableByte output = new MutableByte();
            // Values up to 0x7F fit in a single byte, and 0 gives one zero byte.
            if (number <= 0x7F)
            {
                output.Set(((Byte)number));
            }
            else
            {
                // move high bits over and set 8th bit of every byte to 1 for
                // as long as substring is not fully decoded
                UInt32 value = number;
                MutableByte mb = new MutableByte();

                // Collects 7-bit groups least significant first, so 200 gives 0x48 then 0x01.
                while (value != 0)
                {
                    Byte b = BitConverter.GetBytes(value)[0];

                    // The mask keeps the low 7 bits; the upper bit belongs to the next group after
                    // the shift.
                    if ((b & 0x80) != 0)
                        b &= 0x7F;                                      // remove sign bit from the source data

                    value >>= 7;

                    mb.Append(b);
                }

                // we now have bytes that need ORing with 0x80, all except the
                //  last bit (LSB)
                
                for (int i = mb.Length-1; i >=0; i--)
                {
                    // Groups are written most significant first, with the high bit set on all but
                    // the last, so 200 becomes 0x81 0x48.
                    if (i > 0)
                        output.Append((Byte)(mb[i] | 0x80));                // OR them together and decrement value
                    else
                        output.Append(mb[i]);
                }
            }

            return (byte[]) output;
        }
    }
}
