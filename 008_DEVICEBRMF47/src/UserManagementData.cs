namespace DEVICE_BRMF47
{
    using MelveTro.SNMPChannel;
    using DEVICE_BRMF47.ViewModels;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Windows;

    /// <summary>
    /// Class that holds the user management data that is not for display (communication related)
    /// </summary>
    public class UserManagementData
    {

        //this class contains v3 user info
        private Dictionary<string, string> _connectionParameters;
        private bool _isEnabled = false;
        private UserWizardView _wizardView = null;


        private ObservableCollection<UserDisplay> _users;
        Dictionary<string, int> _bheusers;      //key is username, value is user id (unused here)
        List<string> _v3usernames;
        UserDisplay _selecteduser;
        ConcurrentQueue<ManagementAction> _actionlist;

        public UserManagementData(Dictionary<string, string> connectionParameters)
        {
            _connectionParameters = connectionParameters;
            _users = new ObservableCollection<UserDisplay>();
            _actionlist = new ConcurrentQueue<ManagementAction>();
            _v3usernames = new List<string>();
            _bheusers = new Dictionary<string, int>();
            // The wizard gets the same collection instance, so every refresh is visible to it.
            _wizardView = new UserWizardView(null, Users, OnAddNewUser);
            _isEnabled = true;
        }

        public bool IsEnabled { get { return _isEnabled; } }

        public UserWizardView WizardView { get { return _wizardView; } }
        public ObservableCollection<UserDisplay> Users { get { return _users; } }

        /// <summary>
        /// Retrieve a list of user names from SNMP device
        /// </summary>
        public List<string> V3UserNames { get { return _v3usernames; } }

        /// <summary>
        /// This is write-only. It is read only when Addaction queues an action.
        /// </summary>
        public UserDisplay SelectedUser { set { _selecteduser = value; } }

        public ConcurrentQueue<ManagementAction> ActionList { get { return _actionlist; } }

        /// <summary>
        /// Callback function for wizardview when user clicks the create new user button
        /// putting a new activity unto the UI pump
        /// </summary>
        /// <param name="newUserConfig"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private bool OnAddNewUser(NewUserConfig newUserConfig, params object[] parameters)
        {
            // The wizard's first extra argument must be the connection parameters. An empty
            // parameters array throws here.
            return Addaction(ActionID.NEWUSERWIZARD, newUserConfig, parameters[0]);
        }

        /// <summary>
        /// Creates the first admin on a factory-fresh device by cloning the stock "sha1-aes" user,
        /// then setting keys, enabling, and setting BHE privilege. It then disables both stock
        /// users. It runs synchronously and blocks the calling thread.
        /// </summary>
        internal void DoFactoryFirstTimeSetup(string newAdminName, string newAuthKey, string newPrivKey, Dictionary<string, string> connectionParameters, IPAddress ip)
        {
            var SleepTime = 1500;

            // Each refresh is followed by a fixed 1500 ms pause. A full first-time setup runs
            // seven refreshes and one extra sleep, so it sleeps 8 × 1500 = 12 s on top of the
            // device round trips.
            Action refreshAction = () => { RefreshUsers(ip, connectionParameters); Thread.Sleep(SleepTime); };

            Func<string, UserDisplay> getEntryFormUsers =
            (userName) =>
            {
                List<UserDisplay> userList = null;
                // Invoke is synchronous. Items queued earlier by RefreshUsers at the same priority
                // (the Clear and the Adds) run first, so the lookup sees the rebuilt list.
                Application.Current.Dispatcher.Invoke(new Action(() => { userList = _users.Where(x => x.UserName == userName).ToList(); }));
                // A missing user yields null here, and the caller's next ".SourceUser" then
                // throws, ending the sequence at that step.
                if (userList != null) return userList.FirstOrDefault();
                else return null;
            };

            //1 - refresh
            refreshAction();

            //2 - clone the factory stock user to target admin.
            UserDisplay sourceUser = getEntryFormUsers("sha1-aes");
            SNMPv3UserManagement.CloneUser(ip, connectionParameters, sourceUser.SourceUser, newAdminName);

            //3 - wait, then refresh
            Thread.Sleep(SleepTime);
            // This sleep plus the one inside refreshAction gives the clone 3000 ms before the new
            // user is read back.
            refreshAction();

            //4 - tell the new target to change auth key
            UserDisplay newAdminUser = getEntryFormUsers(newAdminName);
            // The user is looked up again after every refresh because RefreshUsers rebuilds _users
            // with new UserDisplay objects, so references from an earlier step belong to the old
            // list.
            SNMPv3UserManagement.ChangeAuthPassword(ip, connectionParameters, newAdminUser.SourceUser, "defaultKey", newAuthKey);

            //5 - refresh
            refreshAction();

            //6 - tell the new target to change priv key.  This will establish a encrypted path
            UserDisplay newAdminUser2 = getEntryFormUsers(newAdminName);
            // The priv key is changed only after the auth key, in the same order the wizard uses.
            SNMPv3UserManagement.ChangePrivPassword(ip, connectionParameters, newAdminUser2.SourceUser, "defaultKey", newPrivKey);

            refreshAction();

            //7 - non-privileged users are all disabled, enable the target user
            UserDisplay newAdminUser3 = getEntryFormUsers(newAdminName);
            // The user is enabled only after both keys have been replaced.
            SNMPv3UserManagement.EnableUser(ip, connectionParameters, newAdminUser3.SourceUser);

            refreshAction();

            //8 -change BHE value
            newAdminUser3 = getEntryFormUsers(newAdminName);
            // The OID comes from the user's BHE row, which is attached only when the last refresh
            // matched this user name in the BHE table.
            SNMPv3UserManagement.ChangeIXVEFENPriv(ip, connectionParameters, newAdminUser3.SourceUser, "4", newAdminUser3.UserBHEPrivOid);
            //Must wait for 2 or 3 seconds after user priv changes for the changes to take effect.  Otherwise priv user management will fails

            refreshAction();

            //10-Disable noauth user from the target side
            UserDisplay sourceUser2 = getEntryFormUsers("sha1-NoPriv");
            // The stock users are disabled last. Every earlier call in this method uses the same
            // connection parameters.
            SNMPv3UserManagement.DisableUser(ip, connectionParameters, sourceUser2.SourceUser);

            refreshAction();

            //11 -Disable initial AES noauth user from the target side.  This will cause users to re-login with their credentials instead of the factory stock user "initial"
            sourceUser2 = getEntryFormUsers("sha1-aes");
            SNMPv3UserManagement.DisableUser(ip, connectionParameters, sourceUser2.SourceUser);
        }

        /// <summary>
        /// Runs the same clone, key, enable and privilege sequence for a wizard-supplied user,
        /// cloning from the chosen template user. It blocks the calling thread.
        /// </summary>
        internal void DoUserWizard(NewUserConfig userConfig, Dictionary<string, string> connectionParameters, IPAddress ip, bool factoryFirstTime=false)
        {
            var SleepTime = 1500;

            Action refreshAction = () => { RefreshUsers(ip, connectionParameters); Thread.Sleep(SleepTime); };

            Func<string, UserDisplay> getEntryFormUsers =
            (userName) =>
            {
                List<UserDisplay> userList = null;
                Application.Current.Dispatcher.Invoke(new Action(() => { userList = _users.Where(x => x.UserName == userName).ToList(); }));
                if (userList != null) return userList.FirstOrDefault();
                else return null;
            };

            //1 - refresh
            refreshAction();

            //2 - clone template user to target user.
            UserDisplay sourceUser = getEntryFormUsers(userConfig.TemplateUser.UserName);
            SNMPv3UserManagement.CloneUser(ip, connectionParameters, sourceUser.SourceUser, userConfig.NewUserName);

            //3 - wait, then refresh
            Thread.Sleep(SleepTime);
            refreshAction();

            //4 - tell the new target to change auth key
            UserDisplay newAdminUser = getEntryFormUsers(userConfig.NewUserName);
            SNMPv3UserManagement.ChangeAuthPassword(ip, connectionParameters, newAdminUser.SourceUser, "defaultKey", userConfig.UserAuthKey);

            //5 - refresh
            refreshAction();

            //6 - tell the new target to change priv key.  This will establish a encrypted path
            UserDisplay newAdminUser2 = getEntryFormUsers(userConfig.NewUserName);
            SNMPv3UserManagement.ChangePrivPassword(ip, connectionParameters, newAdminUser2.SourceUser, "defaultKey", userConfig.UserPrivKey);

            refreshAction();

            //7 - non-privileged users are all disabled, enable the target user
            UserDisplay newAdminUser3 = getEntryFormUsers(userConfig.NewUserName);
            SNMPv3UserManagement.EnableUser(ip, connectionParameters, newAdminUser3.SourceUser);
            
            refreshAction();

            //8 - change BHE value
            newAdminUser3 = getEntryFormUsers(userConfig.NewUserName);
            SNMPv3UserManagement.ChangeIXVEFENPriv(ip, connectionParameters, newAdminUser3.SourceUser, "4", newAdminUser3.UserBHEPrivOid);
            //Must wait for 2 or 3 seconds after user priv changes for the changes to take effect.  Otherwise priv user management will fails

            refreshAction();

            // Only with this flag are the stock users disabled. AddNewUser always calls without
            // it.
            if (factoryFirstTime)
            {
                //9 - Disable noauth user from the target side
                UserDisplay sourceUser2 = getEntryFormUsers("sha1-NoPriv");
                SNMPv3UserManagement.DisableUser(ip, connectionParameters, sourceUser2.SourceUser);

                refreshAction();

                //10 -Disable initial AES noauth user from the target side.  This will cause users to re-login with their credentials instead of the factory stock user "initial"
                sourceUser2 = getEntryFormUsers("sha1-aes");
                SNMPv3UserManagement.DisableUser(ip, connectionParameters, sourceUser2.SourceUser);
            }
        }

        /// <summary>
        /// Values are cast to int as the ManagementAction id, so reordering members changes those
        /// ids.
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

        public interface IManagementActionConfig
        {
            IPAddress GetTargetIp();
            Dictionary<string, string> GetConnectionParameters();
            UserDisplay GetSourceUser();
        }

        /// <summary>
        /// Delete an existing using user source and target
        /// </summary>
        public class DeleteConfig : IManagementActionConfig
        {
            /// <summary>
            /// Members without a modifier are private. Only the three interface getters expose
            /// values.
            /// </summary>
            IPAddress TargetIp { get; set; }

            Dictionary<string, string> ConnectionParameters { get; set; }

            UserDisplay SourceUser { get; set; }

            String NewPrivlevel { get; set; }

            String NewUserName { get; set; }

            string OldKey { get; set; }

            string Newkey { get; set; }

            public Dictionary<string, string> GetConnectionParameters()
            {
                return ConnectionParameters;
            }

            public UserDisplay GetSourceUser()
            {
                return SourceUser;
            }

            public IPAddress GetTargetIp()
            {
                return TargetIp;
            }
        }
        /// <summary>
        /// Used by the generic action struct from BHE
        /// This is the action method for a caordiate action
        /// </summary>
        /// <param name="parameters">
        /// Parameter 0: IPAddress - Target device ip address
        /// Parameter 1: Dictionary<string,string> - Connection parameters
        /// Parameter 2: UserDisplay - User that will be acted on
        /// </param>
        /// <returns></returns>
        private bool DeleteUser(params object[] parameters)
        {
            // This always returns false. A missing or mistyped parameter skips the device call
            // without any signal.
            if (parameters != null && parameters.Length >= 3)
            {
                IPAddress ip = parameters[0] as IPAddress;
                Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                UserDisplay targetUser = parameters[2] as UserDisplay;

                if (ip != null && connectionParameters != null && targetUser != null)
                {
                    SNMPv3UserManagement.DeleteUser(ip, connectionParameters, targetUser.SourceUser);
                }
            }
            return false;
        }

        /// <summary>
        /// Used by the generic action struct from BHE
        /// This is the action method for a caordiate action
        /// </summary>
        /// <param name="parameters">
        /// Parameter 0: IPAddress - Target device ip address
        /// Parameter 1: Dictionary<string,string> - Connection parameters
        /// Parameter 2: UserDisplay - User that will be acted on
        /// </param>
        /// <returns></returns>
        private bool EnableUser(params object[] parameters)
        {
            if (parameters != null && parameters.Length >= 3)
            {
                IPAddress ip = parameters[0] as IPAddress;
                Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                UserDisplay targetUser = parameters[2] as UserDisplay;

                if (ip != null && connectionParameters != null && targetUser != null)
                {
                    SNMPv3UserManagement.EnableUser(ip, connectionParameters, targetUser.SourceUser);
                }
            }
            return false;
        }

        /// <summary>
        /// Used by the generic action struct from BHE
        /// This is the action method for a caordiate action
        /// </summary>
        /// <param name="parameters">
        /// Parameter 0: IPAddress - Target device ip address
        /// Parameter 1: Dictionary<string,string> - Connection parameters
        /// Parameter 2: UserDisplay - User that will be acted on
        /// </param>
        /// <returns></returns>
        private bool DisableUser(params object[] parameters)
        {
            if (parameters != null && parameters.Length >= 3)
            {
                IPAddress ip = parameters[0] as IPAddress;
                Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                UserDisplay targetUser = parameters[2] as UserDisplay;

                if (ip != null && connectionParameters != null && targetUser != null)
                {
                    SNMPv3UserManagement.DisableUser(ip, connectionParameters, targetUser.SourceUser);
                }
            }
            return false;
        }

        /// <summary>
        /// Used by the generic action struct from BHE
        /// This is the action method for a caordiate action
        /// </summary>
        /// <param name="parameters">
        /// Parameter 0: IPAddress - Target device ip address
        /// Parameter 1: Dictionary<string,string> - Connection parameters
        /// Parameter 2: UserDisplay - User that will be acted on
        /// Parameter 3: string - bhe auth privilege
        /// </param>
        /// <returns></returns>
        private bool ChangeBHEPriv(params object[] parameters)
        {
            // Only the IP, connection parameters and user are checked. A non-string privilege
            // value is passed on as null.
            if (parameters != null && parameters.Length >= 4)
            {
                IPAddress ip = parameters[0] as IPAddress;
                Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                UserDisplay targetUser = parameters[2] as UserDisplay;
                string bheprivValue = parameters[3] as string;

                if (ip != null && connectionParameters != null && targetUser != null)
                {
                    SNMPv3UserManagement.ChangeIXVEFENPriv(ip, connectionParameters, targetUser.SourceUser,
                        bheprivValue, targetUser.UserBHEPrivOid);
                }
            }
            return false;
        }


        /// <summary>
        /// Used by the generic action struct from BHE
        /// This is the action method for a caordiate action
        /// </summary>
        /// <param name="parameters">
        /// Parameter 0: IPAddress - Target device ip address
        /// Parameter 1: Dictionary<string,string> - Connection parameters
        /// Parameter 2: UserDisplay - User that will be acted on
        /// Parameter 3: string - new user name
        /// </param>
        /// <returns></returns>
        private bool CloneUser(params object[] parameters)
        {
            if (parameters != null && parameters.Length >= 4)
            {
                IPAddress ip = parameters[0] as IPAddress;
                Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                UserDisplay sourceUser = parameters[2] as UserDisplay;
                string newUserName = parameters[3] as string;

                // The new name must be a non-null string, or nothing is cloned.
                if (ip != null && connectionParameters != null && sourceUser != null && newUserName != null)
                {
                    SNMPv3UserManagement.CloneUser(ip, connectionParameters, sourceUser.SourceUser, newUserName);
                }
            }
            return false;
        }

        private bool AddNewUser(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 1)
            {
                NewUserConfig userConfig = parameters[0] as NewUserConfig;
                Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                IPAddress ip;
                // The "IP" key must be present or this throws KeyNotFoundException. If the text
                // does not parse, ip is null.
                IPAddress.TryParse(connectionParameters["IP"], out ip);


                if (userConfig != null)
                {
                    // IsEnabled reads false while the wizard runs. If DoUserWizard throws, it
                    // stays false.
                    _isEnabled = false;
                    DoUserWizard(userConfig, connectionParameters, ip);
                    _isEnabled = true;
                }
            }
            return false;
        }

        /// <summary>
        /// Used by the generic action struct from BHE
        /// This is the action method for a coordiate action
        /// </summary>
        /// <param name="parameters">
        /// Parameter 0: IPAddress - Target device ip address
        /// Parameter 1: Dictionary<string,string> - Connection parameters
        /// Parameter 2: UserDisplay - User that will be acted on
        /// Parameter 3: string - old authkey
        /// Parameter 4: string - new authkey
        /// </param>
        /// <returns></returns>
        private bool ChangeAuthUser(params object[] parameters)
        {
            if (parameters != null && parameters.Length >= 5)
            {
                IPAddress ip = parameters[0] as IPAddress;
                Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                UserDisplay targetUser = parameters[2] as UserDisplay;
                string oldKey = parameters[3] as string;
                string newKey = parameters[4] as string;

                if (ip != null && connectionParameters != null && targetUser != null && oldKey != null && newKey != null)
                {
                    SNMPv3UserManagement.ChangeAuthPassword(ip, connectionParameters, targetUser.SourceUser, oldKey, newKey);
                }
            }
            return false;
        }

        /// <summary>
        /// Used by the generic action struct from BHE
        /// This is the action method for a caordiate action
        /// </summary>
        /// <param name="parameters">
        /// Parameter 0: IPAddress - Target device ip address
        /// Parameter 1: Dictionary<string,string> - Connection parameters
        /// Parameter 2: UserDisplay - User that will be acted on
        /// Parameter 3: string - old privkey
        /// Parameter 4: string - new privkey
        /// </param>
        /// <returns></returns>
        private bool ChangePrivUser(params object[] parameters)
        {
            if (parameters != null && parameters.Length >= 5)
            {
                IPAddress ip = parameters[0] as IPAddress;
                Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                UserDisplay targetUser = parameters[2] as UserDisplay;
                string oldKey = parameters[3] as string;
                string newKey = parameters[4] as string;

                if (ip != null && connectionParameters != null && targetUser != null && oldKey != null && newKey != null)
                {
                    SNMPv3UserManagement.ChangePrivPassword(ip, connectionParameters, targetUser.SourceUser, oldKey, newKey);
                }
            }
            return false;
        }


        /// <summary>
        /// Refresh from SNMP device
        /// </summary>
        /// <param name="parameters">
        /// Parameter 0: IPAddress - Ip address of the target device
        /// Parameter 1: Dictionary<string,string> - Connection parameters
        /// </param>
        /// <returns></returns>
        private bool RefreshUsers(params object[] parameters)
        {
            if (parameters != null && parameters.Length >= 2)
            {
                IPAddress ip = parameters[0] as IPAddress;
                Dictionary<string, string> connectionParamters = parameters[1] as Dictionary<string, string>;

                if (ip != null && connectionParamters != null)
                {
                    // BeginInvoke queues the Clear ahead of the Adds below. The dispatcher runs
                    // same-priority items in order, so the Clear always happens first.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _users.Clear();
                    }));


                    // The device reads run on the calling thread, not the dispatcher.
                    List<SNMPv3User> user = SNMPv3UserManagement.GetUserTable(ip, connectionParamters);

                    Dictionary<int, Dictionary<int, UserParameterInfo>> priv = SNMPv3UserManagement.GetIXVEFENTable(ip, connectionParamters);

                    Dictionary<string, string[]> userBheIndexValue = new Dictionary<string, string[]>();

                    if (priv != null)
                        foreach (int entryId in priv.Keys.ToList())
                        {
                            try
                            {
                                // Column 14 holds the user name, and column 15 holds the privilege
                                // OID and value. If several rows share a name, the first one wins.
                                // A row lacking either column throws and is skipped by the catch.
                                if (!userBheIndexValue.ContainsKey(priv[entryId][14].PValue))
                                    userBheIndexValue.Add(priv[entryId][14].PValue, new[] { priv[entryId][15].Oid, priv[entryId][15].PValue });
                            }
                            catch { };      //Skip a malformed entry and proceed to the next entry
                        }

                    //Retrieve a list of user names for the wizard view display
                    _v3usernames.Clear();

                    // If the user table read returns null, _users and _v3usernames stay empty and
                    // the method returns false.
                    if (user != null)
                    {
                        foreach (SNMPv3User userEntry in user)
                        {
                            UserDisplay temp = new UserDisplay(userEntry);
                            if (userBheIndexValue.ContainsKey(temp.UserName))
                            {
                                temp.SetBHEPriv(userBheIndexValue[temp.UserName][0], userBheIndexValue[temp.UserName][1]);
                            }

                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _users.Add(temp);
                            }));

                            // _v3usernames is filled directly on this thread, while _users is
                            // filled through the dispatcher, so the two lists can briefly differ.
                            _v3usernames.Add(temp.UserName);
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Pushed an action onto the concurrent queue to be actioned on by the UI pump
        /// </summary>
        /// <param name="actaction"></param>
        /// <param name="actionparameters"></param>
        /// <returns></returns>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            // For every case except REFRESH and NEWUSERWIZARD, actionparameters must hold at least
            // the IP and connection parameters at 0 and 1. Key changes add old and new key at 2
            // and 3, and clone and BHE privilege add one value at 2. Too few entries throw
            // IndexOutOfRangeException here.
            switch (actaction)
            {
                case ActionID.NEWUSERWIZARD:
                    // The array is queued as-is, so AddNewUser receives the NewUserConfig at 0 and
                    // the connection parameters at 1.
                    _actionlist?.Enqueue(new ManagementAction((int)(actaction),
                                                                                    AddNewUser,
                                                                                    actionparameters));
                    break;
                case ActionID.CHANGEAUTHKEY:
                    if (_actionlist != null)
                    {
                        // The selected user is read when the action is queued, so changing the
                        // selection afterwards does not change the queued action.
                        _actionlist.Enqueue(new ManagementAction((int)(actaction),
                                                                                    ChangeAuthUser,
                                                                                    actionparameters[0],  //ip address
                                                                                    actionparameters[1],  //connection parameters
                                                                                    _selecteduser,
                                                                                    actionparameters[2],  //old key
                                                                                    actionparameters[3]));//new key
                        return true;
                    }
                    break;
                case ActionID.CHANGEPRIVKEY:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)(actaction),
                                                                                    ChangePrivUser,
                                                                                    actionparameters[0],   //ip address
                                                                                    actionparameters[1],   //connection parameters
                                                                                    _selecteduser,
                                                                                    actionparameters[2],     //old key
                                                                                    actionparameters[3]));   //new key
                        return true;
                    }
                    break;
                case ActionID.CLONEUSER:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)(actaction),
                                                                                    CloneUser,
                                                                                    actionparameters[0],    //ip address
                                                                                    actionparameters[1],   //connection parameters
                                                                                    _selecteduser,
                                                                                    actionparameters[2]));   //new username
                        return true;
                    }
                    break;
                case ActionID.DELETEUSER:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)(actaction),
                                                                                    DeleteUser,
                                                                                    actionparameters[0],  //ip addr
                                                                                    actionparameters[1],  //connection parameters
                                                                                    _selecteduser));
                        return true;
                    }
                    break;
                case ActionID.DISABLEUSER:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)(actaction),
                                                                                    DisableUser,
                                                                                    actionparameters[0],    //ip addr
                                                                                    actionparameters[1],    //connection parameters
                                                                                    _selecteduser));
                        return true;
                    }
                    break;
                case ActionID.ENABLEUSER:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)(actaction),
                                                                                    EnableUser,
                                                                                    actionparameters[0],  //ip addr
                                                                                    actionparameters[1],  //connection parameters
                                                                                    _selecteduser));
                        return true;
                    }
                    break;
                case ActionID.REFRESH:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)(actaction),
                                                                                    RefreshUsers,
                                                                                    actionparameters));
                        return true;
                    }
                    break;
                case ActionID.CHANGEBHEPRIV:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)(actaction),
                                                                                    ChangeBHEPriv,
                                                                                    actionparameters[0],
                                                                                    actionparameters[1],
                                                                                    _selecteduser,
                                                                                    actionparameters[2]));
                        return true;
                    }
                    break;

            }
            return false;
        }

        /// <summary>
        /// To be called from UI pump
        /// </summary>
        /// <returns></returns>
        public bool ExecuteAction()
        {
            if (_actionlist != null)
            {
                // At most 10 actions run per call, each followed by 100 ms. For example, 25 queued
                // actions take three calls to drain. Anything left waits for the next call.
                for (int i = 0; _actionlist.Count > 0 & i < 10; i++)
                {
                    ManagementAction action = null;

                    // The count check and the dequeue are separate, so another consumer may empty
                    // the queue in between. The found test covers that.
                    bool found = _actionlist.TryDequeue(out action);

                    if (found && action != null)
                    {
                        action.ExecuteAction();
                        Thread.Sleep(100);
                    }
                }
            }
            return true;
        }
    }
}
