namespace CommonDeviceModules.UserManagement
{
	/// <summary>
	/// Settings for creating a user from a template user. They are read from the first parameter of
	/// the new-user action.
	/// </summary>
	internal class NewUserConfig
	{
		internal UserDisplay TemplateUser
		{
			get;
			set;
		}

		internal string TemplatePrivkey
		{
			get;
			set;
		}

		internal string TemplateAuthKey
		{
			get;
			set;
		}

		internal string NewUserName
		{
			get;
			set;
		}

		internal string UserAuthKey
		{
			get;
			set;
		}

		internal string UserPrivKey
		{
			get;
			set;
		}

		internal string NewUserPrivLevel
		{
			get;
			set;
		}

		public NewUserConfig()
		{
		}
	}
}
