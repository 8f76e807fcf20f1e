/*
 * Marks a queued enable; EnableUser reads only the base class's address, connection and user.
 */
namespace CommonDeviceModules.UserManagement
{
	public class EnableUserActionConfig : ManagementActionBase
	{
		public EnableUserActionConfig()
		{
		}
	}
}
