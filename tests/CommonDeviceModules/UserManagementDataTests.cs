using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using CommonDeviceModules.UserManagement;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro.SNMPChannel;
using RepeaterPlugins.Tests.Snmp;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    /// <summary>
    /// The user-management queue as the device Cores drive it (Addaction with target address and
    /// connection parameters, then ExecuteAction), against the device stand-in on 127.0.0.1:161.
    /// Users is changed inline here, where the Cores hand it to the application's dispatcher.
    /// </summary>
    [Collection("UDP port 161")]
    public class UserManagementDataTests : IDisposable
    {
        private readonly Agent _agent;
        private readonly Dictionary<string, string> _admin = V3ChannelTests.Settings(161, "admin", "SHA1", "adminauth123", "AES", "adminpriv123");

        public UserManagementDataTests()
        {
            // The device keeps a vendor privilege row for each user; the stand-in makes them only
            // for V3Users.txt, so row 4 is given for the user the wizard creates.
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt"));
            table.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.38142.2.1.6.50.1.5.4"), new OctetString("wizard")));
            table.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.38142.2.1.6.50.1.20.4"), new Integer32(0)));
            _agent = new Agent(table);
            _agent.LoadUsers(Path.Combine(AppContext.BaseDirectory, "V3Users.txt"));
            _agent.Start(161);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        private UserManagementData Refreshed()
        {
            Func<Delegate, object[], object> inline = (method, args) => method.DynamicInvoke(args);
            var manager = new UserManagementData(null, inline, inline);
            Assert.True(manager.Addaction(UserManagementData.ActionID.REFRESH, IPAddress.Loopback, _admin));
            manager.ExecuteAction();
            return manager;
        }

        [Port161Fact]
        public void Refresh_ListsTheDevicesUsersWithTheirPrivilege()
        {
            var manager = Refreshed();

            Assert.Equal(new[] { "admin", "monitor", "operator" }, manager.V3UserNames);
            Assert.Equal(manager.V3UserNames, manager.Users.Select(x => x.UserName));
            Assert.All(manager.Users, x => Assert.NotNull(x.UserIXVEFENPrivOid));
        }

        [Port161Fact]
        public void CloneAndPrivilege_ActOnTheSelectedUser()
        {
            var manager = Refreshed();
            manager.SelectedUser = manager.Users.Single(x => x.UserName == "operator");

            manager.Addaction(UserManagementData.ActionID.CLONEUSER, IPAddress.Loopback, _admin, "guest");
            manager.Addaction(UserManagementData.ActionID.CHANGEBHEPRIV, IPAddress.Loopback, _admin, "3", "");
            manager.ExecuteAction();

            var after = Refreshed();
            Assert.Contains("guest", after.V3UserNames);
            Assert.Equal("writeonly(2)", manager.Users.Single(x => x.UserName == "operator").UserIXVEFENPriv);
            Assert.Equal("readwrite(3)", after.Users.Single(x => x.UserName == "operator").UserIXVEFENPriv);
        }

        [Port161Fact]
        public void NewUserWizard_CreatesTheUserFromTheTemplateWithTheChosenPrivilegeCode()
        {
            var manager = Refreshed();
            var wizard = new NewUserConfig
            {
                TemplateUser = manager.Users.Single(x => x.UserName == "operator"),
                TemplateAuthKey = "maplesyrup",
                TemplatePrivkey = "maplesyrup",
                NewUserName = "wizard",
                UserAuthKey = "wizardauth1",
                UserPrivKey = "wizardpriv1",
                NewUserPrivLevel = "3"
            };

            manager.Addaction(UserManagementData.ActionID.NEWUSERWIZARD, null, wizard);
            manager.ExecuteAction();

            Assert.Equal("readwrite(3)", Refreshed().Users.Single(x => x.UserName == "wizard").UserIXVEFENPriv);
            Assert.NotEmpty(SNMPv3UserManagement.GetUserTable(IPAddress.Loopback, V3ChannelTests.Settings(161, "wizard", "MD5", "wizardauth1", "DES", "wizardpriv1")));
        }
    }
}
