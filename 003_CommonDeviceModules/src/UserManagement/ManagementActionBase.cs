/*
 * Common base of the action configs. Addaction fills the internal address, connection parameters
 * and selected user, and handlers read them back through the public IManagementActionConfig
 * getters, which return null until set.
 */
using System.Collections.Generic;
using System.Net;

namespace CommonDeviceModules.UserManagement
{
	public class ManagementActionBase : IManagementActionConfig
	{
		internal IPAddress TargetIp
		{
			get;
			set;
		}

		internal Dictionary<string, string> ConnectionParameters
		{
			get;
			set;
		}

		internal UserDisplay SourceUser
		{
			get;
			set;
		}

		public Dictionary<string, string> GetConnectionParameters()
		{
			return this.ConnectionParameters;
		}

		public UserDisplay GetSourceUser()
		{
			return this.SourceUser;
		}

		public IPAddress GetTargetIp()
		{
			return this.TargetIp;
		}
	}
}
