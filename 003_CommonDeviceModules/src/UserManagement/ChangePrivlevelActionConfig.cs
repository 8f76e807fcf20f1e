/*
 * Holds the numeric privilege that ChangeIXVEFENPriv sends to the device as decimal text.
 */
namespace CommonDeviceModules.UserManagement
{
	public class ChangePrivlevelActionConfig : ManagementActionBase
	{
		public int NewPrivlevel
		{
			get;
			set;
		}

		public ChangePrivlevelActionConfig()
		{
		}
	}
}
