using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using DeviceAgent;
using MelveTro;
using MelveTro.SNMPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Snmp
{
    /// <summary>
    /// Skipped when UDP port 161 of 127.0.0.1 can't be bound: SNMPv3UserManagement always sends to
    /// port 161 of the address it is given.
    /// </summary>
    public sealed class Port161FactAttribute : FactAttribute
    {
        public Port161FactAttribute()
        {
            try
            {
                using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.Bind(new IPEndPoint(IPAddress.Loopback, 161));
                }
            }
            catch (SocketException ex)
            {
                Skip = "UDP port 161 of 127.0.0.1 can't be bound (" + ex.SocketErrorCode + "): these tests need root and the port free";
            }
        }
    }

    /// <summary>Port 161 is also taken by the serial and TCP channels' UDP loop: never in parallel.</summary>
    [CollectionDefinition("UDP port 161", DisableParallelization = true)]
    public class Port161Collection
    {
    }

    /// <summary>
    /// SNMPv3UserManagement against the device stand-in on 127.0.0.1:161, with the session user
    /// admin (SHA1/AES) of V3Users.txt; engine ID 000000000000000000000002 as in RFC 3414 A.3.
    /// </summary>
    [Collection("UDP port 161")]
    public class V3UserManagementTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private readonly Agent _agent;
        private readonly Dictionary<string, string> _admin = V3ChannelTests.Settings(161, "admin", "SHA1", "adminauth123", "AES", "adminpriv123");

        public V3UserManagementTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt")));
            _agent.LoadUsers(Path.Combine(AppContext.BaseDirectory, "V3Users.txt"));
            _agent.Start(161);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        private List<SNMPv3User> Users()
        {
            return SNMPv3UserManagement.GetUserTable(IPAddress.Loopback, _admin);
        }

        private SNMPv3User User(string name)
        {
            return Users().Single(x => x.UserSettings[(int)SNMPv3User.UserSetting.SEARCHINGUSERNAME1].PValue == name);
        }

        /// <summary>A v3 read of the device type as the user, through ChannelSNMPBase.</summary>
        private static bool CanRead(string user, string auth, string authKey, string priv, string privKey)
        {
            var channel = new ChannelSNMPBase();
            channel.Connect(V3ChannelTests.Settings(161, user, auth, authKey, priv, privKey));
            var field = new SNMPField(TypeOid, 4, SNMPConfig.GetConfig(channel.GetConnectionParameters()));
            return channel.Read(new List<object> { field }, out _, new ChannelSNMPBase.SNMP_Params { ReqTimeout = 1000 }) && "BRTL44".Equals(field.FieldValue);
        }

        [Port161Fact]
        public void GetUserTable_ReturnsTheAgentsUsersWithProtocolsAndEngine()
        {
            var users = Users();

            Assert.Equal(new[] { "admin", "monitor", "operator" }, users.Select(x => x.UserSettings[3].PValue));
            Assert.Equal(new[] { SNMPv3AuthModes.SHA1, SNMPv3AuthModes.SHA1, SNMPv3AuthModes.MD5 }, users.Select(x => x.AuthMode));
            Assert.Equal(new[] { SNMPv3PrivModes.AES, SNMPv3PrivModes.AES, SNMPv3PrivModes.DES }, users.Select(x => x.PrivMode));
            Assert.All(users, x => Assert.Equal(Convert.FromHexString("000000000000000000000002"), x.EngineID));
            Assert.All(users, x => Assert.Equal("Active(1)", SNMPv3UserManagement.GetUserStatus(x.UserSettings[13].PValue)));
        }

        [Port161Fact]
        public void GetIXVEFENTable_ReturnsNamesAndLevels_AndChangeIXVEFENPrivSetsALevel()
        {
            var table = SNMPv3UserManagement.GetIXVEFENTable(IPAddress.Loopback, _admin);

            Assert.Equal(new[] { "admin", "operator", "monitor" }, Enumerable.Range(1, 3).Select(i => table[i][14].PValue));
            Assert.Equal(new[] { "4", "2", "1" }, Enumerable.Range(1, 3).Select(i => table[i][15].PValue));

            SNMPv3UserManagement.ChangeIXVEFENPriv(IPAddress.Loopback, _admin, User("operator"), "3", table[2][15].Oid);

            Assert.Equal("3", SNMPv3UserManagement.GetIXVEFENTable(IPAddress.Loopback, _admin)[2][15].PValue);
        }

        [Port161Fact]
        public void CloneUser_AddsAUserWithTheSourcesKeys_AndDeleteUserRemovesIt()
        {
            SNMPv3UserManagement.CloneUser(IPAddress.Loopback, _admin, User("operator"), "guest");

            var guest = User("guest");
            Assert.Equal(SNMPv3AuthModes.MD5, guest.AuthMode);
            Assert.Equal(SNMPv3PrivModes.DES, guest.PrivMode);
            Assert.True(CanRead("guest", "MD5", "maplesyrup", "DES", "maplesyrup"));

            SNMPv3UserManagement.DeleteUser(IPAddress.Loopback, _admin, guest);

            Assert.DoesNotContain(Users(), x => x.UserSettings[3].PValue == "guest");
            Assert.False(CanRead("guest", "MD5", "maplesyrup", "DES", "maplesyrup"));
        }

        [Port161Fact]
        public void DisableUser_LocksTheUserOut_AndEnableUserLetsItIn()
        {
            SNMPv3UserManagement.DisableUser(IPAddress.Loopback, _admin, User("operator"));

            Assert.Equal("notInService(2)", SNMPv3UserManagement.GetUserStatus(User("operator").UserSettings[13].PValue));
            Assert.False(CanRead("operator", "MD5", "maplesyrup", "DES", "maplesyrup"));

            SNMPv3UserManagement.EnableUser(IPAddress.Loopback, _admin, User("operator"));

            Assert.True(CanRead("operator", "MD5", "maplesyrup", "DES", "maplesyrup"));
        }

        [Port161Fact]
        public void UserActions_ReturnTrue_WhenTheAgentAccepts()
        {
            Assert.True(SNMPv3UserManagement.CloneUser(IPAddress.Loopback, _admin, User("operator"), "guest"));
            Assert.True(SNMPv3UserManagement.DisableUser(IPAddress.Loopback, _admin, User("guest")));
            Assert.True(SNMPv3UserManagement.EnableUser(IPAddress.Loopback, _admin, User("guest")));
            var table = SNMPv3UserManagement.GetIXVEFENTable(IPAddress.Loopback, _admin);
            Assert.True(SNMPv3UserManagement.ChangeIXVEFENPriv(IPAddress.Loopback, _admin, User("operator"), "3", table[2][15].Oid));
            Assert.True(SNMPv3UserManagement.DeleteUser(IPAddress.Loopback, _admin, User("guest")));
        }

        [Port161Fact]
        public void ChangeAuthPassword_OldPasswordUnder8Characters_ReturnsAnErrorMessage()
        {
            Assert.Equal("Invalid password or auth mode", SNMPv3UserManagement.ChangeAuthPassword(IPAddress.Loopback, _admin, User("operator"), "syrup", "newsyrup"));
        }

        /// <summary>Nothing answers on 127.0.0.2: the agent is bound to 127.0.0.1.</summary>
        [Port161Fact]
        public void ChangePasswords_WithoutAnAgent_ReportDiscoveryFailed()
        {
            var operatorUser = User("operator");

            Assert.Equal("Discovery failed", SNMPv3UserManagement.ChangeAuthPassword(IPAddress.Parse("127.0.0.2"), _admin, operatorUser, "maplesyrup", "newsyrup"));
            Assert.Equal("Discovery failed", SNMPv3UserManagement.ChangePrivPassword(IPAddress.Parse("127.0.0.2"), _admin, operatorUser, "maplesyrup", "newsyrup"));
        }

        /// <summary>RFC 3414 A.2 password to key, checked against the A.3 vectors in the tests below.</summary>
        private static byte[] LocalizedKey(HashAlgorithm hash, string password)
        {
            var repeated = Enumerable.Range(0, 1048576).Select(i => (byte)password[i % password.Length]).ToArray();
            var ku = hash.ComputeHash(repeated);
            return hash.ComputeHash(ku.Concat(Convert.FromHexString("000000000000000000000002")).Concat(ku).ToArray());
        }

        /// <summary>RFC 3414 section 5 keyChange with a zero random: random, then H(old key + random) XOR new key.</summary>
        private static string KeyChange(HashAlgorithm hash, byte[] oldKey, byte[] newKey, int length)
        {
            var random = new byte[length];
            var delta = hash.ComputeHash(oldKey.Take(length).Concat(random).ToArray()).Take(length).Select((x, i) => (byte)(x ^ newKey[i]));
            return Convert.ToHexString(random.Concat(delta).ToArray());
        }

        [Port161Fact]
        public void ChangeAuthPassword_SendsTheRfc3414KeyChange_AndTheNewPasswordWorks()
        {
            var oldKey = LocalizedKey(MD5.Create(), "maplesyrup");
            Assert.Equal("526F5EED9FCCE26F8964C2930787D82B", Convert.ToHexString(oldKey)); // RFC 3414 A.3.1

            var change = SNMPv3UserManagement.ChangeAuthPassword(IPAddress.Loopback, _admin, User("operator"), "maplesyrup", "newsyrup");

            Assert.Equal(KeyChange(MD5.Create(), oldKey, LocalizedKey(MD5.Create(), "newsyrup"), 16), change);
            Assert.True(CanRead("operator", "MD5", "newsyrup", "DES", "maplesyrup"));
            Assert.False(CanRead("operator", "MD5", "maplesyrup", "DES", "maplesyrup"));
        }

        [Port161Fact]
        public void ChangePrivPassword_SendsTheRfc3414KeyChangeOf16Bytes_AndTheNewPasswordWorks()
        {
            var oldKey = LocalizedKey(SHA1.Create(), "maplesyrup");
            Assert.Equal("6695FEBC9288E36282235FC7151F128497B38F3F", Convert.ToHexString(oldKey)); // RFC 3414 A.3.2

            var change = SNMPv3UserManagement.ChangePrivPassword(IPAddress.Loopback, _admin, User("monitor"), "maplesyrup", "newsyrup");

            Assert.Equal(KeyChange(SHA1.Create(), oldKey, LocalizedKey(SHA1.Create(), "newsyrup"), 16), change);
            Assert.True(CanRead("monitor", "SHA1", "maplesyrup", "AES", "newsyrup"));
            Assert.False(CanRead("monitor", "SHA1", "maplesyrup", "AES", "maplesyrup"));
        }
    }
}
