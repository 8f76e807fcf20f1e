/*
 * Wraps one SNMPv3User as a row for data binding. The constructor reads the user's parameter
 * dictionary, keyed by column number, into string properties, converting codes through
 * SNMPv3UserManagement. The privilege value and its OID come from a separate table, so
 * RefreshUsers hands them in afterwards through SetIXVEFENPriv. Each setter raises PropertyChanged
 * through NormalNotify under its own property name.
 */
using MelveTro.SNMPChannel;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace CommonDeviceModules.UserManagement
{
	public class UserDisplay : NormalNotify
	{
		private SNMPv3User _sourceuser;

		private Dictionary<int, UserParameterInfo> _userparameters;

		private string _username;

		private string _authprotocol;

		private string _privprotocol;

		private string _storage;

		private string _status;

		private string _userbhepriv;

		private string _userbheprivoid;

		public SNMPv3User SourceUser
		{
			get
			{
				return this._sourceuser;
			}
		}

		public string UserIXVEFENPriv
		{
			get
			{
				// Returns the label, not the raw code stored by the setter or by SetIXVEFENPriv.
				return this.IXVEFENPrivDisplay(this._userbhepriv);
			}
			set
			{
				this._userbhepriv = value;
				base.OnPropertyChanged("UserIXVEFENPriv");
			}
		}

		public string UserIXVEFENPrivOid
		{
			get
			{
				return this._userbheprivoid;
			}
		}

		public string UserName
		{
			get
			{
				return this._username;
			}
			set
			{
				this._username = value;
				base.OnPropertyChanged("UserName");
			}
		}

		public string AuthProtocol
		{
			get
			{
				return this._authprotocol;
			}
			set
			{
				this._authprotocol = value;
				base.OnPropertyChanged("AuthProtocol");
			}
		}

		public string PrivProtocol
		{
			get
			{
				return this._privprotocol;
			}
			set
			{
				this._privprotocol = value;
				base.OnPropertyChanged("PrivProtocol");
			}
		}

		public string Storage
		{
			get
			{
				return this._storage;
			}
			set
			{
				this._storage = value;
				base.OnPropertyChanged("Storage");
			}
		}

		public string Status
		{
			get
			{
				return this._status;
			}
			set
			{
				this._status = value;
				base.OnPropertyChanged("Status");
			}
		}

		/// <summary>
		/// A null usertodisplay throws NullReferenceException on its first line.
		/// </summary>
		public UserDisplay(SNMPv3User usertodisplay)
		{
			this._userparameters = usertodisplay.UserSettings;
			this._sourceuser = usertodisplay;
			this.ProcessUserInfo(this._userparameters);
		}

		/// <summary>
		/// Maps the raw code to a label, for example "1" to "readonly(1)". Null, and any value
		/// other than "0" to "4", give "unknown".
		/// </summary>
		private string IXVEFENPrivDisplay(string actpriv)
		{
			string str = actpriv;
			string str1 = str;
			if (str != null)
			{
				switch (str1)
				{
					case "0":
						{
							return "none(0)";
						}
					case "1":
						{
							return "readonly(1)";
						}
					case "2":
						{
							return "writeonly(2)";
						}
					case "3":
						{
							return "readwrite(3)";
						}
					case "4":
						{
							return "admin(4)";
						}
				}
			}
			return "unknown";
		}

		/// <summary>
		/// Raises no PropertyChanged; RefreshUsers calls it before the object is added to Users.
		/// </summary>
		public void SetIXVEFENPriv(string oid, string actpriv)
		{
			this._userbheprivoid = oid;
			this._userbhepriv = actpriv;
		}

		/// <summary>
		/// With a null dictionary or fewer than 11 entries, every property stays null and it
		/// returns false; the constructor ignores the result.
		/// </summary>
		private bool ProcessUserInfo(Dictionary<int, UserParameterInfo> actuserparameters)
		{
			if (actuserparameters == null || actuserparameters.Count < 11)
			{
				return false;
			}
			actuserparameters.ContainsKey(1);
			if (actuserparameters.ContainsKey(2))
			{
				this.UserName = actuserparameters[2].PValue;
			}
			// When both columns 2 and 3 exist, column 3 sets UserName last and wins.
			if (actuserparameters.ContainsKey(3))
			{
				this.UserName = actuserparameters[3].PValue;
			}
			actuserparameters.ContainsKey(4);
			if (actuserparameters.ContainsKey(5))
			{
				this.AuthProtocol = SNMPv3UserManagement.GetAuthMode(actuserparameters[5].PValue);
			}
			actuserparameters.ContainsKey(6);
			actuserparameters.ContainsKey(7);
			if (actuserparameters.ContainsKey(8))
			{
				this.PrivProtocol = SNMPv3UserManagement.GetPrivMode(actuserparameters[8].PValue);
			}
			actuserparameters.ContainsKey(9);
			actuserparameters.ContainsKey(10);
			actuserparameters.ContainsKey(11);
			if (actuserparameters.ContainsKey(12))
			{
				this.Storage = SNMPv3UserManagement.GetStorageType(actuserparameters[12].PValue);
			}
			if (actuserparameters.ContainsKey(13))
			{
				this.Status = SNMPv3UserManagement.GetUserStatus(actuserparameters[13].PValue);
			}
			return true;
		}

		/// <summary>
		/// Gives null when column 2 and column 3 were both absent.
		/// </summary>
		public override string ToString()
		{
			return this.UserName;
		}
	}
}
