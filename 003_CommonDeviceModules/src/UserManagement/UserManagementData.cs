/*
 * Keeps the SNMPv3 user list of one device and changes it through a queue. Addaction turns a UI
 * request into a ManagementAction that holds the selected user and a config built from the
 * request; ExecuteAction later drains the queue, and each handler calls SNMPv3UserManagement on
 * the device. RefreshUsers reads the user and privilege tables and rebuilds Users on the UI
 * thread. It also records the device and connection parameters that the wizard path reuses.
 * DoFactoryFirstTimeSetup and CreateNewUser run a blocking script of clone, key, enable and
 * privilege steps, refreshing between the steps and looking each user up by name.
 */
using MelveTro.SNMPChannel;
using CommonDeviceModules.Views;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;

namespace CommonDeviceModules.UserManagement
{
	public partial class UserManagementData
	{
		/// <summary>
		/// Used to run changes to Users on the UI thread: the application's dispatcher unless the
		/// caller hands its own.
		/// </summary>
		private Func<Delegate, object[], object> _asyncDispatcher;

		/// <summary>
		/// Runs a delegate on the UI thread and waits for it to finish; UserByUserName reads Users
		/// through it.
		/// </summary>
		private Func<Delegate, object[], object> _syncDispatcher;

		/// <summary>
		/// Connection settings the wizard's new user is created with; the constructor sets them and
		/// each successful refresh replaces them.
		/// </summary>
		private Dictionary<string, string> _connectionParameters;

		private UserWizardView _wizardView;

		/// <summary>
		/// Bound list of the last refresh. It is changed only through the dispatchers, while the
		/// device reads run on the calling thread.
		/// </summary>
		private ObservableCollection<UserDisplay> _users;

		private Dictionary<string, int> _bheusers;

		/// <summary>
		/// Names from the last refresh in table order, rebuilt on the thread that runs RefreshUsers
		/// rather than through a dispatcher.
		/// </summary>
		private List<string> _v3usernames;

		/// <summary>
		/// Read by Addaction when an action is queued, so a later change of selection does not
		/// affect actions already waiting.
		/// </summary>
		private UserDisplay _selecteduser;

		/// <summary>
		/// The device of the last refresh, which the wizard's new user is created on.
		/// </summary>
		private IPAddress _targetIp;

		/// <summary>
		/// Filled by Addaction and drained by ExecuteAction; a ConcurrentQueue lets the two run on
		/// different threads.
		/// </summary>
		private ConcurrentQueue<ManagementAction> _actionlist;

		public ConcurrentQueue<ManagementAction> ActionList
		{
			get
			{
				return this._actionlist;
			}
		}

		public UserWizardView WizardView
		{
			get
			{
				return this._wizardView;
			}
		}

		public ObservableCollection<UserDisplay> Users
		{
			get
			{
				return this._users;
			}
		}

		public List<string> V3UserNames
		{
			get
			{
				return this._v3usernames;
			}
		}

		public UserDisplay SelectedUser
		{
			set
			{
				this._selecteduser = value;
			}
		}

		/// <summary>
		/// The default dispatchers read Application.Current only when called, so without a WPF
		/// Application they throw NullReferenceException on first use and callers must pass their
		/// own. The wizard view gets the Users collection and OnAddNewUser as its callback.
		/// </summary>
		public UserManagementData(Dictionary<string, string> connectionParameters = null, Func<Delegate, object[], object> asyncDispatcher = null, Func<Delegate, object[], object> syncDispatcher = null)
		{
			this._asyncDispatcher = asyncDispatcher ?? ((method, args) => Application.Current.Dispatcher.BeginInvoke(method, args));
			this._syncDispatcher = syncDispatcher ?? ((method, args) => Application.Current.Dispatcher.Invoke(method, args));
			this._connectionParameters = connectionParameters;
			this._users = new ObservableCollection<UserDisplay>();
			this._actionlist = new ConcurrentQueue<ManagementAction>();
			this._v3usernames = new List<string>();
			this._bheusers = new Dictionary<string, int>();
			this._wizardView = new UserWizardView(null, this.Users, new UserWizardView.OnNewUser(this.OnAddNewUser));
		}

		/// <summary>
		/// Queues the wizard's request; it runs only when ExecuteAction drains the queue. The null
		/// converts better to IManagementActionConfig than to object, so the overload taking a
		/// config is chosen and newUserConfig lands at parameters[0] of AddNewUser.
		/// </summary>
		private bool OnAddNewUser(NewUserConfig newUserConfig)
		{
			return this.Addaction(UserManagementData.ActionID.NEWUSERWIZARD, null, newUserConfig);
		}

		/// <summary>
		/// Creates a user the way the first time setup creates its admin, leaving the stock users
		/// enabled. It blocks the calling thread.
		/// </summary>
		public void CreateNewUser(string newUserName, string newAuthKey, string newPrivKey, Dictionary<string, string> connectionParameters, IPAddress ip)
		{
			DoFactoryFirstTimeSetup(newUserName, newAuthKey, newPrivKey, connectionParameters, ip, false);
		}

		/// <summary>
		/// Runs a fixed script against a factory-fresh device. It clones "sha1-aes" into the new
		/// admin, replaces both "defaultKey" keys, enables the clone and gives it privilege "4".
		/// Only then, on the first time setup, does it disable "sha1-NoPriv" and "sha1-aes", so a
		/// working account stays on the device at every step. It blocks the calling thread. The
		/// wizard hands its template user, the template's keys and the privilege code instead.
		/// </summary>
		public void DoFactoryFirstTimeSetup(string newAdminName, string newAuthKey, string newPrivKey, Dictionary<string, string> connectionParameters, IPAddress ip, bool factoryFirstTime = true, NewUserConfig wizard = null)
		{
			// Each RefreshSleep waits 1500 ms before and after the refresh. Without the disable
			// steps the script makes six refreshes plus one extra wait, at least 6 × 3000 + 1500 =
			// 19500 ms before any SNMP time; the first time setup adds a seventh refresh, for
			// 22500 ms.
			int SleepTime = 1500;
			RefreshSleep();

			// If no user has this name, user is null and the clone call below throws
			// NullReferenceException.
			var user = UserByUserName(wizard?.TemplateUser.UserName ?? "sha1-aes");
			SNMPv3UserManagement.CloneUser(ip, connectionParameters, user.SourceUser, newAdminName);
			Thread.Sleep(SleepTime);

			// Each step looks the user up again because a refresh replaces all UserDisplay
			// objects.
			RefreshSleep();
			var newUser = UserByUserName(newAdminName);
			// The old key given for the clone is the template's, since the clone is made from that
			// user.
			SNMPv3UserManagement.ChangeAuthPassword(ip, connectionParameters, newUser.SourceUser, wizard?.TemplateAuthKey ?? "defaultKey", newAuthKey);
			RefreshSleep();

			var newUser1 = UserByUserName(newAdminName);
			SNMPv3UserManagement.ChangePrivPassword(ip, connectionParameters, newUser1.SourceUser, wizard?.TemplatePrivkey ?? "defaultKey", newPrivKey);
			RefreshSleep();

			var newUser2 = UserByUserName(newAdminName);
			SNMPv3UserManagement.EnableUser(ip, connectionParameters, newUser2.SourceUser);
			RefreshSleep();

			newUser2 = UserByUserName(newAdminName);
			// The OID is the one the last refresh found for the new name, and it stays null if the
			// privilege table had no row for that name.
			SNMPv3UserManagement.ChangeIXVEFENPriv(ip, connectionParameters, newUser2.SourceUser, wizard?.NewUserPrivLevel ?? "4", newUser2.UserIXVEFENPrivOid);
			RefreshSleep();

			if (!factoryFirstTime)
				return;
			var newUser3 = UserByUserName("sha1-NoPriv");
			SNMPv3UserManagement.DisableUser(ip, connectionParameters, newUser3.SourceUser);
			RefreshSleep();

			newUser3 = UserByUserName("sha1-aes");
			// No refresh follows this last disable, so Users keeps showing the state from before
			// it until the next refresh.
			SNMPv3UserManagement.DisableUser(ip, connectionParameters, newUser3.SourceUser);

			// Calls RefreshUsers directly rather than through the queue, with ip and
			// connectionParameters as its two parameters, so it also replaces _targetIp and
			// _connectionParameters.
			void RefreshSleep()
			{
				Thread.Sleep(SleepTime);
				this.RefreshUsers(null, ip, connectionParameters);
				Thread.Sleep(SleepTime);
			}

			// Reads Users through the sync dispatcher, so the read cannot overlap the Clear/Add
			// calls RefreshUsers queued. Returns null if no user has the name.
			UserDisplay UserByUserName(string userName)
			{
				List<UserDisplay> userList = null;
				Action action = () => userList = this.Users.Where(x => x.UserName == userName).ToList();
				if (this._syncDispatcher != null)
				{
					this._syncDispatcher(action, null);
				}
				else
				{
					action();
				}
				return userList?.FirstOrDefault();
			}
		}

		/// <summary>
		/// Takes the NewUserConfig at parameters[0]; anything else leaves it null, and the next
		/// line throws NullReferenceException. It blocks the thread running ExecuteAction for the
		/// whole script and returns false even after the setup ran.
		/// </summary>
		private bool AddNewUser(IManagementActionConfig actionConfig, params object[] parameters)
		{
			NewUserConfig newUserConfig = ((parameters != null ? parameters.Length : 0) >= 1 ? parameters[0] as NewUserConfig : null);
			DoFactoryFirstTimeSetup(newUserConfig.NewUserName, newUserConfig.UserAuthKey, newUserConfig.UserPrivKey, this._connectionParameters, this._targetIp, false, newUserConfig);
			return false;
		}

		/// <summary>
		/// Acts only on a ChangePassActionConfig and skips the device call when the address,
		/// connection parameters, user or either key is null. The keys come from the config, not
		/// from the parameters array. It returns false whether or not the call succeeded.
		/// </summary>
		private bool ChangeAuthUser(IManagementActionConfig actionConfig, params object[] parameters)
		{
			if (actionConfig is ChangePassActionConfig)
			{
				ChangePassActionConfig changePassActionConfig = actionConfig as ChangePassActionConfig;
				IPAddress targetIp = actionConfig.GetTargetIp();
				Dictionary<string, string> connectionParameters = actionConfig.GetConnectionParameters();
				UserDisplay sourceUser = actionConfig.GetSourceUser();
				string oldPass = changePassActionConfig.OldPass;
				string newPass = changePassActionConfig.NewPass;
				if (targetIp != null & connectionParameters != null && sourceUser != null && oldPass != null && newPass != null)
				{
					SNMPv3UserManagement.ChangeAuthPassword(targetIp, connectionParameters, sourceUser.SourceUser, oldPass, newPass);
				}
			}
			return false;
		}

		/// <summary>
		/// Sends the level as decimal text, for example 3 as "3", with the OID the selected user
		/// received at its refresh. Unlike the key changes, it returns the device call's result.
		/// </summary>
		private bool ChangeIXVEFENPriv(IManagementActionConfig actionConfig, params object[] parameters)
		{
			if (actionConfig is ChangePrivlevelActionConfig)
			{
				ChangePrivlevelActionConfig changePrivlevelActionConfig = actionConfig as ChangePrivlevelActionConfig;
				IPAddress targetIp = actionConfig.GetTargetIp();
				Dictionary<string, string> connectionParameters = actionConfig.GetConnectionParameters();
				UserDisplay sourceUser = actionConfig.GetSourceUser();
				int newPrivlevel = changePrivlevelActionConfig.NewPrivlevel;
				if (targetIp != null & connectionParameters != null && sourceUser != null)
				{
					return SNMPv3UserManagement.ChangeIXVEFENPriv(targetIp, connectionParameters, sourceUser.SourceUser, newPrivlevel.ToString(), sourceUser.UserIXVEFENPrivOid);
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike the other handlers, it reads everything from the array Addaction built: address,
		/// connection parameters, user, old key and new key at indexes 0 to 4. Fewer than five
		/// entries or any null skips the call; it returns false either way.
		/// </summary>
		private bool ChangePrivUser(IManagementActionConfig actionConfig, params object[] parameters)
		{
			if (parameters != null && parameters.Length >= 5)
			{
				IPAddress targetIp = parameters[0] as IPAddress;
				Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
				UserDisplay userDisplay = parameters[2] as UserDisplay;
				string oldPass = parameters[3] as string;
				string newPass = parameters[4] as string;
				if (targetIp != null & connectionParameters != null && userDisplay != null && oldPass != null && newPass != null)
				{
					SNMPv3UserManagement.ChangePrivPassword(targetIp, connectionParameters, userDisplay.SourceUser, oldPass, newPass);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the device call's result, or false when the config has another type or a needed
		/// value is null.
		/// </summary>
		private bool CloneUser(IManagementActionConfig actionConfig, params object[] parameters)
		{
			if (actionConfig is CloneActionConfig)
			{
				CloneActionConfig cloneActionConfig = actionConfig as CloneActionConfig;
				IPAddress targetIp = actionConfig.GetTargetIp();
				Dictionary<string, string> connectionParameters = actionConfig.GetConnectionParameters();
				UserDisplay sourceUser = actionConfig.GetSourceUser();
				string newUserName = cloneActionConfig.NewUserName;
				if (targetIp != null & connectionParameters != null && sourceUser != null && newUserName != null)
				{
					return SNMPv3UserManagement.CloneUser(targetIp, connectionParameters, sourceUser.SourceUser, newUserName);
				}
			}
			return false;
		}

		/// <summary>
		/// Accepts any config type, since it reads only the base class's address, connection
		/// parameters and user; DisableUser and EnableUser below work the same way.
		/// </summary>
		private bool DeleteUser(IManagementActionConfig actionConfig, params object[] parameters)
		{
			if (actionConfig != null)
			{
				IPAddress targetIp = actionConfig.GetTargetIp();
				Dictionary<string, string> connectionParameters = actionConfig.GetConnectionParameters();
				UserDisplay sourceUser = actionConfig.GetSourceUser();
				if (targetIp != null & connectionParameters != null && sourceUser != null)
				{
					return SNMPv3UserManagement.DeleteUser(targetIp, connectionParameters, sourceUser.SourceUser);
				}
			}
			return false;
		}

		private bool DisableUser(IManagementActionConfig actionConfig, params object[] parameters)
		{
			if (actionConfig != null)
			{
				IPAddress targetIp = actionConfig.GetTargetIp();
				Dictionary<string, string> connectionParameters = actionConfig.GetConnectionParameters();
				UserDisplay sourceUser = actionConfig.GetSourceUser();
				if (targetIp != null & connectionParameters != null && sourceUser != null)
				{
					return SNMPv3UserManagement.DisableUser(targetIp, connectionParameters, sourceUser.SourceUser);
				}
			}
			return false;
		}

		private bool EnableUser(IManagementActionConfig actionConfig, params object[] parameters)
		{
			if (actionConfig != null)
			{
				IPAddress targetIp = actionConfig.GetTargetIp();
				Dictionary<string, string> connectionParameters = actionConfig.GetConnectionParameters();
				UserDisplay sourceUser = actionConfig.GetSourceUser();
				if (targetIp != null & connectionParameters != null && sourceUser != null)
				{
					return SNMPv3UserManagement.EnableUser(targetIp, connectionParameters, sourceUser.SourceUser);
				}
			}
			return false;
		}

		/// <summary>
		/// Runs at most actionLimit queued actions in order, waiting 100 ms after each. With 15
		/// queued and the default 10, ten run and five wait for the next call. Actions queued while
		/// it runs can be taken in the same call, the counter advances even when TryDequeue fails,
		/// and it returns true in every case.
		/// </summary>
		public bool ExecuteAction(int actionLimit = 10)
		{
			ConcurrentQueue<ManagementAction> managementActions = this._actionlist;
			if (managementActions != null)
			{
				for (int i = 0; managementActions.Count > 0 & i < actionLimit; i++)
				{
					ManagementAction managementAction = null;
					if (managementActions.TryDequeue(out managementAction) && managementAction != null)
					{
						managementAction.ExecuteAction();
						Thread.Sleep(100);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Expects the address at parameters[0] and the connection parameters at [1]; otherwise it
		/// returns false and leaves Users alone. It returns true once the user table was read. If
		/// GetUserTable gives null it returns false, and Users and the name list stay cleared.
		/// </summary>
		private bool RefreshUsers(IManagementActionConfig actionConfig, params object[] parameters)
		{
			if (parameters != null && parameters.Length >= 2)
			{
				IPAddress targetIp = parameters[0] as IPAddress;
				Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
				if (targetIp != null & connectionParameters != null)
				{
					this._targetIp = targetIp;
					this._connectionParameters = connectionParameters;
					// With the default dispatcher, Clear and the Adds below are queued at the same
					// priority, so the UI thread runs them in this order and old and new rows
					// never mix.
					Action action = () => this.Users.Clear();
					if (this._asyncDispatcher != null)
					{
						this._asyncDispatcher(action, null);
					}
					else
					{
						action();
					}
					List<SNMPv3User> userTable = SNMPv3UserManagement.GetUserTable(targetIp, connectionParameters);
					Dictionary<int, Dictionary<int, UserParameterInfo>> privilegeTable = SNMPv3UserManagement.GetIXVEFENTable(targetIp, connectionParameters);
					// Maps a user name, taken from column 14 of a privilege row, to the OID and
					// value of column 15. A row lacking either column throws KeyNotFoundException,
					// which the empty catch turns into a skip; when a name appears twice, the
					// first row wins.
					Dictionary<string, string[]> privileges = new Dictionary<string, string[]>();
					if (privilegeTable != null)
					{
						foreach (int row in privilegeTable.Keys.ToList<int>())
						{
							try
							{
								if (!privileges.ContainsKey(privilegeTable[row][14].PValue))
								{
									privileges.Add(privilegeTable[row][14].PValue, new string[] { privilegeTable[row][15].Oid, privilegeTable[row][15].PValue });
								}
							}
							catch
							{
							}
						}
					}
					this._v3usernames.Clear();
					if (userTable != null)
					{
						foreach (SNMPv3User user in userTable)
						{
							// A new object for each row, so UserDisplay references taken before
							// this refresh are no longer in Users.
							UserDisplay userDisplay = new UserDisplay(user);
							if (userDisplay.UserName != null && privileges.ContainsKey(userDisplay.UserName))
							{
								userDisplay.SetIXVEFENPriv(privileges[userDisplay.UserName][0], privileges[userDisplay.UserName][1]);
							}
							Action action1 = () => this.Users.Add(userDisplay);
							if (this._asyncDispatcher != null)
							{
								this._asyncDispatcher(action1, null);
							}
							else
							{
								action1();
							}
							this._v3usernames.Add(userDisplay.UserName);
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The form the devices call: the target address and the connection parameters at 0 and
		/// 1, then the action's own values (new user name, old and new key, or privilege). The
		/// config of the action is built from them and the selected user.
		/// </summary>
		public bool Addaction(UserManagementData.ActionID actaction, params object[] actionparameters)
		{
			ManagementActionBase actionConfig = null;
			switch (actaction)
			{
				case UserManagementData.ActionID.CLONEUSER:
					actionConfig = new CloneActionConfig() { NewUserName = actionparameters[2] as string };
					break;
				case UserManagementData.ActionID.ENABLEUSER:
					actionConfig = new EnableUserActionConfig();
					break;
				case UserManagementData.ActionID.DISABLEUSER:
					actionConfig = new DisbaleUserActionConfig();
					break;
				case UserManagementData.ActionID.DELETEUSER:
					actionConfig = new DeleteActionConfig();
					break;
				case UserManagementData.ActionID.CHANGEAUTHKEY:
					actionConfig = new ChangePassActionConfig() { OldPass = actionparameters[2] as string, NewPass = actionparameters[3] as string };
					break;
				case UserManagementData.ActionID.CHANGEBHEPRIV:
					// A string that does not parse, or a value that is not a string, gives level
					// 0; "3" gives 3.
					int.TryParse(actionparameters[2] as string, out int newPrivlevel);
					actionConfig = new ChangePrivlevelActionConfig() { NewPrivlevel = newPrivlevel };
					break;
			}
			// REFRESH, CHANGEPRIVKEY and NEWUSERWIZARD get no config here and reach the next
			// overload with null.
			if (actionConfig != null)
			{
				actionConfig.TargetIp = actionparameters[0] as IPAddress;
				actionConfig.ConnectionParameters = actionparameters[1] as Dictionary<string, string>;
				actionConfig.SourceUser = this._selecteduser;
			}
			// Passes the unchanged actionparameters on; the next overload builds each handler's
			// array from them.
			return this.Addaction(actaction, actionConfig, actionparameters);
		}

		/// <summary>
		/// Returns true once the action is queued. NEWUSERWIZARD is queued but still returns false;
		/// it creates the user of its NewUserConfig on the device of the last refresh.
		/// Missing entries in actionparameters throw IndexOutOfRangeException here, not later.
		/// </summary>
		public bool Addaction(UserManagementData.ActionID actaction, IManagementActionConfig actionConfig, params object[] actionparameters)
		{
			switch (actaction)
			{
				case UserManagementData.ActionID.REFRESH:
					{
						ConcurrentQueue<ManagementAction> managementActions = this._actionlist;
						if (managementActions != null)
						{
							// REFRESH passes actionparameters as they are, so RefreshUsers finds
							// the address and connection parameters at 0 and 1.
							managementActions.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.RefreshUsers), actionConfig, actionparameters));
							return true;
						}
						break;
					}
				case UserManagementData.ActionID.CLONEUSER:
					{
						ConcurrentQueue<ManagementAction> actionLists = this._actionlist;
						if (actionLists != null)
						{
							// The handler arrays below put the selected user at index 2, after the
							// address and connection parameters, then the action's own values.
							// Only ChangePrivUser reads its array; the other handlers read the
							// config.
							actionLists.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.CloneUser), actionConfig, new object[] { actionparameters[0], actionparameters[1], this._selecteduser, actionparameters[2] }));
							return true;
						}
						break;
					}
				case UserManagementData.ActionID.ENABLEUSER:
					{
						ConcurrentQueue<ManagementAction> managementActions1 = this._actionlist;
						if (managementActions1 != null)
						{
							managementActions1.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.EnableUser), actionConfig, new object[] { actionparameters[0], actionparameters[1], this._selecteduser }));
							return true;
						}
						break;
					}
				case UserManagementData.ActionID.DISABLEUSER:
					{
						ConcurrentQueue<ManagementAction> actionLists1 = this._actionlist;
						if (actionLists1 != null)
						{
							actionLists1.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.DisableUser), actionConfig, new object[] { actionparameters[0], actionparameters[1], this._selecteduser }));
							return true;
						}
						break;
					}
				case UserManagementData.ActionID.DELETEUSER:
					{
						ConcurrentQueue<ManagementAction> managementActions2 = this._actionlist;
						if (managementActions2 != null)
						{
							managementActions2.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.DeleteUser), actionConfig, new object[] { actionparameters[0], actionparameters[1], this._selecteduser }));
							return true;
						}
						break;
					}
				case UserManagementData.ActionID.CHANGEPRIVKEY:
					{
						ConcurrentQueue<ManagementAction> actionLists2 = this._actionlist;
						if (actionLists2 != null)
						{
							actionLists2.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.ChangePrivUser), actionConfig, new object[] { actionparameters[0], actionparameters[1], this._selecteduser, actionparameters[2], actionparameters[3] }));
							return true;
						}
						break;
					}
				case UserManagementData.ActionID.CHANGEAUTHKEY:
					{
						ConcurrentQueue<ManagementAction> managementActions3 = this._actionlist;
						if (managementActions3 != null)
						{
							managementActions3.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.ChangeAuthUser), actionConfig, new object[] { actionparameters[0], actionparameters[1], this._selecteduser, actionparameters[2], actionparameters[3] }));
							return true;
						}
						break;
					}
				case UserManagementData.ActionID.CHANGEBHEPRIV:
					{
						ConcurrentQueue<ManagementAction> actionLists3 = this._actionlist;
						if (actionLists3 != null)
						{
							actionLists3.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.ChangeIXVEFENPriv), actionConfig, new object[] { actionparameters[0], actionparameters[1], this._selecteduser, actionparameters[2] }));
							return true;
						}
						break;
					}
				case UserManagementData.ActionID.NEWUSERWIZARD:
					{
						ConcurrentQueue<ManagementAction> managementActions4 = this._actionlist;
						if (managementActions4 != null)
						{
							// The wizard's parameters go on unchanged, so the NewUserConfig stays
							// at index 0 for AddNewUser.
							managementActions4.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(this.AddNewUser), actionConfig, actionparameters));
							break;
						}
						break;
					}
			}
			// Reached after NEWUSERWIZARD is queued, and for an ActionID value that matches no
			// case.
			return false;
		}

		/// <summary>
		/// ManagementAction.ActAction reports these values as ints, REFRESH as 0 through
		/// NEWUSERWIZARD as 8.
		/// </summary>
		public enum ActionID
		{
			REFRESH,
			CLONEUSER,
			ENABLEUSER,
			DISABLEUSER,
			DELETEUSER,
			CHANGEPRIVKEY,
			CHANGEAUTHKEY,
			CHANGEBHEPRIV,
			NEWUSERWIZARD
		}
	}
}
