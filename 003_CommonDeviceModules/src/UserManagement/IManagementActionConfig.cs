/*
 * Supplies a management action with its target IP address, its connection parameters as string
 * pairs and its source user; the delegate runs an action with that configuration and any extra
 * arguments and returns a bool.
 */
using SmallUCLibrary;
using System.Collections.Generic;
using System.Net;

namespace CommonDeviceModules.UserManagement
{
    public interface IManagementActionConfig
    {
        IPAddress GetTargetIp();

        Dictionary<string, string> GetConnectionParameters();

        UserDisplay GetSourceUser();
    }

    public delegate bool ActionDelegate(IManagementActionConfig actionConfig, params object[] parameters);
}
