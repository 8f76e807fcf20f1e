/*
 * Holds the old and new key of a queued key change; ChangeAuthUser skips the device call if either
 * is null.
 */
namespace CommonDeviceModules.UserManagement
{
	public class ChangePassActionConfig : ManagementActionBase
	{
		public string OldPass
		{
			get;
			set;
		}

		public string NewPass
		{
			get;
			set;
		}

		public ChangePassActionConfig()
		{
		}
	}
}
