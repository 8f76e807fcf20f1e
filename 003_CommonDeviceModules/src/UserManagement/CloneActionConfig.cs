/*
 * Holds the name the selected user is cloned into; CloneUser skips a null name.
 */
namespace CommonDeviceModules.UserManagement
{
	public class CloneActionConfig : ManagementActionBase
	{
		public string NewUserName
		{
			get;
			set;
		}

		public CloneActionConfig()
		{
		}
	}
}
