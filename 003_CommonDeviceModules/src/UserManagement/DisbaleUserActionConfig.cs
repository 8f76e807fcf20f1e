/*
 * Marks a queued disable; DisableUser reads only the base class's address, connection and user.
 */
namespace CommonDeviceModules.UserManagement
{
	public class DisbaleUserActionConfig : ManagementActionBase
	{
		public DisbaleUserActionConfig()
		{
		}
	}
}
