using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using CommonDeviceModules.UserManagement;
using DeviceAgent;
using RepeaterPlugins.Tests.Snmp;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    /// <summary>
    /// The user-management queue as the device Cores drive it (Addaction with target address and
    /// connection parameters, then ExecuteAction), against the device stand-in on 127.0.0.1:161.
    /// </summary>
    [Collection("UDP port 161")]
    public class UserManagementDataTests : IDisposable
    {
        private readonly Agent _agent;
        private readonly Dictionary<string, string> _admin = V3ChannelTests.Settings(161, "admin", "SHA1", "adminauth123", "AES", "adminpriv123");

        public UserManagementDataTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt")));
            _agent.LoadUsers(Path.Combine(AppContext.BaseDirectory, "V3Users.txt"));
            _agent.Start(161);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        private UserManagementData Refreshed()
        {
            var manager = new UserManagementData();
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
    }
}
