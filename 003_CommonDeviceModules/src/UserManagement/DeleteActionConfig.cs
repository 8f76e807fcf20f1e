/*
 * Marks a queued delete; only the base class's address, connection and user are read.
 */
namespace CommonDeviceModules.UserManagement
{
	public class DeleteActionConfig : ManagementActionBase
	{
		public DeleteActionConfig()
		{
		}
	}
}
