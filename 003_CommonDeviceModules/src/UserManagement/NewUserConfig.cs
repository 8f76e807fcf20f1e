/*
 * Carries the wizard's request: the template user to clone and its current keys, plus the new
 * name, keys and privilege code, which DoFactoryFirstTimeSetup uses in place of its fixed
 * defaults.
 */
namespace CommonDeviceModules.UserManagement
{
	public class NewUserConfig
	{
		public UserDisplay TemplateUser
		{
			get;
			set;
		}

		public string TemplatePrivkey
		{
			get;
			set;
		}

		public string TemplateAuthKey
		{
			get;
			set;
		}

		public string NewUserName
		{
			get;
			set;
		}

		public string UserAuthKey
		{
			get;
			set;
		}

		public string UserPrivKey
		{
			get;
			set;
		}

		public string NewUserPrivLevel
		{
			get;
			set;
		}

		public NewUserConfig()
		{
		}
	}
}
