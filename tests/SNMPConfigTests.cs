using System.Collections.Generic;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests
{
    public class SNMPConfigTests
    {
        [Fact]
        public void GetConfig_Version4_BuildsV2cConfigFromTheConnectionSettings()
        {
            var config = SNMPConfig.GetConfig(new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", "1161" },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            });

            Assert.Equal(SNMPVersions.SNMPv2c, config.GetSNMPVersion());
            Assert.Equal("127.0.0.1", config.GetIP().ToString());
            Assert.Equal(1161, config.GetPort());
            Assert.Equal("public", config.GetReadCommunity());
            Assert.Equal("private", config.GetWriteCommunity());
        }

        [Fact]
        public void GetConfig_Version5_MapsSecurityAndProtocolNames()
        {
            var config = SNMPConfig.GetConfig(new Dictionary<string, string>
            {
                { "SNMPVERSION", "5" }, { "IP", "127.0.0.1" }, { "SNMPSECURITY", "AP" },
                { "SNMPPRIVPROT", "DES" }, { "SNMPAUTHPROT", "SHA1" },
                { "SNMPUSER", "admin" }, { "SNMPPRIV", "privpass" }, { "SNMPAUTH", "authpass" },
            });

            Assert.Equal(SNMPVersions.SNMPv3, config.GetSNMPVersion());
            Assert.Equal(161, config.GetPort());
            Assert.Equal(SNMPv3Security.AuthPriv, config.GetAuthMode());
            Assert.Equal(SNMPv3PrivModes.DES, config.GetPrivType());
            Assert.Equal(SNMPv3AuthModes.SHA1, config.GetAuthType());
            Assert.Equal("admin", config.GetUserName());
        }

        [Fact]
        public void GetConfig_UnknownVersion_GivesNoConfig()
        {
            Assert.Null(SNMPConfig.GetConfig(new Dictionary<string, string> { { "SNMPVERSION", "1" }, { "IP", "127.0.0.1" } }));
        }
    }
}
