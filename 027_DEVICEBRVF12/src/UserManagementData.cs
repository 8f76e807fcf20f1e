/*
 * Keeps a list of SNMPv3 users for display and runs management operations against the agent.
 * Callers choose a user through SelectedUser, and Addaction then enqueues a ManagementAction that
 * pairs a private handler with a positional argument array holding the selected user at index 2;
 * ExecuteAction later drains the queue. Each handler unpacks that array, drops the call when an
 * element is missing or of the wrong type, and forwards to SNMPv3UserManagement. RefreshUsers
 * rebuilds the list from the agent's user table and IXVEFEN table, changing the observable
 * collection only through the WPF dispatcher. DoFactoryFirstTimeSetup calls the same operations
 * directly, in a fixed sequence.
 */
using System;
using System.Net;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Concurrent;
using System.Collections.Generic;
using MelveTro.SNMPChannel;
using System.Threading;
using System.Linq;

namespace DEVICE_BRVF12
{


    public class UserManagementData
    {
        /// <summary>
        /// REFRESH and CLONEUSER are pinned to 0 and 1 and the rest follow implicitly, so
        /// CHANGEBHEPRIV is 7; Addaction passes this number to ManagementAction as an int.
        /// </summary>
        public enum ActionID
        {
            REFRESH = 0,
            CLONEUSER = 1,
            ENABLEUSER,
            DISABLEUSER,
            DELETEUSER,
            CHANGEPRIVKEY,
            CHANGEAUTHKEY,
            CHANGEBHEPRIV,
        }

        /// <summary>
        /// Exposed through Users; RefreshUsers changes it only through Dispatcher.BeginInvoke, so
        /// its contents change on the UI thread.
        /// </summary>
        private ObservableCollection<UserDisplay> _users;
        private Dictionary<string,int> _bheusers;
        /// <summary>
        /// RefreshUsers refills this list directly on the calling thread, so it is already current
        /// when RefreshUsers returns, unlike the users collection.
        /// </summary>
        private List<string> _v3usernames;
        /// <summary>
        /// Read when an action is enqueued, not when it runs, so changing the selection afterwards
        /// does not affect actions already queued.
        /// </summary>
        private UserDisplay _selecteduser; //we need this to perform cloning operations


        /// <summary>
        /// A ConcurrentQueue, which allows Addaction and ExecuteAction to run on different threads.
        /// </summary>
        private ConcurrentQueue<ManagementAction> _actionlist;

        public UserManagementData()
        {
            _users = new ObservableCollection<UserDisplay>();
            _actionlist = new ConcurrentQueue<ManagementAction>();
            _v3usernames = new List<string>();
            _bheusers = new Dictionary<string, int>();
        }
        #region properties
        public ObservableCollection<UserDisplay> Users { get { return _users; } }
        public List<string> V3UserNames { get { return _v3usernames; } }
        /// <summary>
        /// Write-only; set it before each Addaction that targets a user.
        /// </summary>
        public UserDisplay SelectedUser { set { _selecteduser = value; } }

        /// <summary>
        /// Returns the live queue, so callers can also enqueue or dequeue directly.
        /// </summary>
        public ConcurrentQueue<ManagementAction> ActionList { get { return _actionlist; } }
        #endregion

        /// <summary>
        /// Runs the steps in a fixed order. It clones "sha1-aes" into the new admin, moves both
        /// keys from "defaultKey" to the new ones, enables the admin and sets its IXVEFEN privilege
        /// to "4", and only then disables "sha1-NoPriv" and "sha1-aes". "sha1-aes" must still exist
        /// for the clone. Run this off the UI thread: the list is refilled through
        /// Dispatcher.BeginInvoke, so on the UI thread GetByName would not see fresh users until
        /// this method returned. The sleeps alone add 7 × 3 s + 1.5 s = 22.5 s.
        /// </summary>
        internal void DoFactoryFirstTimeSetup( string newAdminName, string newAuthKey, string newPrivKey, Dictionary<string, string> connectionParameters, IPAddress ip)
        {
            // A single pause length used for every wait in the sequence.
            int SleepTime = 1500;
            // Copies the matching users on the UI thread via the synchronous Dispatcher.Invoke and
            // returns the first one, or null when the name is absent. The callers below then read
            // SourceUser, so an absent name throws NullReferenceException.
            Func<string, UserDisplay> GetByName = (userName) => {
                List<UserDisplay> userList = null;
                Application.Current.Dispatcher.Invoke(() => {
                    userList = _users.Where(x => x.UserName == userName).ToList();
                });
                if (userList != null)
                {
                    return userList.FirstOrDefault();
                }
                return null;
            };
            // Waits, refreshes, then waits again, which leaves time for the Clear and Add calls
            // that RefreshUsers queued on the dispatcher to run before GetByName reads the list.
            Action CheckUsers = () =>
            {
                Thread.Sleep(SleepTime);
                RefreshUsers( ip, connectionParameters);
                Thread.Sleep(SleepTime);
            };
            CheckUsers();
            UserDisplay srcuser = GetByName("sha1-aes");
            // The clone is taken from the "sha1-aes" user found by the first refresh.
            SNMPv3UserManagement.CloneUser(ip, connectionParameters, srcuser.SourceUser, newAdminName);
            // Only the clone step gets this extra pause before its refresh.
            Thread.Sleep(SleepTime);
            CheckUsers();
            // The admin is looked up again after every step, because each refresh replaces all
            // UserDisplay objects in the list.
            UserDisplay newUser = GetByName(newAdminName);
            SNMPv3UserManagement.ChangeAuthPassword(ip, connectionParameters, newUser.SourceUser, "defaultKey", newAuthKey);
            CheckUsers();
            newUser = GetByName(newAdminName);
            SNMPv3UserManagement.ChangePrivPassword(ip, connectionParameters, newUser.SourceUser, "defaultKey", newPrivKey);
            CheckUsers();
            newUser = GetByName(newAdminName);
            SNMPv3UserManagement.EnableUser(ip, connectionParameters, newUser.SourceUser);
            CheckUsers();
            newUser = GetByName(newAdminName);
            // UserIXVEFENPrivOid is only set when the last refresh found this name in the IXVEFEN
            // table.
            SNMPv3UserManagement.ChangeIXVEFENPriv(ip, connectionParameters, newUser.SourceUser, "4",newUser.UserIXVEFENPrivOid);
            CheckUsers();
            UserDisplay toDisable = GetByName("sha1-NoPriv");
            // "sha1-NoPriv" is disabled before "sha1-aes", and both only after the new admin is
            // enabled and given its privilege.
            SNMPv3UserManagement.DisableUser(ip, connectionParameters, toDisable.SourceUser);
            CheckUsers();
            toDisable = GetByName("sha1-aes");
            SNMPv3UserManagement.DisableUser(ip, connectionParameters, toDisable.SourceUser);            
        }

        #region actions
        /// <summary>
        /// Expects [0] an IPAddress, [1] the SNMP parameter dictionary and [2] a UserDisplay; extra
        /// elements are ignored. A missing, null or wrongly typed element makes the handler skip
        /// the call. It returns false in every case, even after the call was made.
        /// </summary>
        bool DeleteUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 3)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> snmpparams = parameters[1] as Dictionary<string, string>;
                    UserDisplay userdet = parameters[2] as UserDisplay;
                    if (ip != null & snmpparams != null & userdet != null)
                    {
                        SNMPv3UserManagement.DeleteUser(ip, snmpparams, userdet.SourceUser);
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Same argument layout and result as DeleteUser, forwarding to EnableUser.
        /// </summary>
        bool EnableUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 3)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> snmpparams = parameters[1] as Dictionary<string, string>;
                    UserDisplay userdet = parameters[2] as UserDisplay;

                    if (ip != null & snmpparams != null & userdet != null)
                    {
                        SNMPv3UserManagement.EnableUser(ip, snmpparams, userdet.SourceUser);
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Same argument layout and result as DeleteUser, forwarding to DisableUser.
        /// </summary>
        bool DisableUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 3)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> snmpparams = parameters[1] as Dictionary<string, string>;
                    UserDisplay userdet = parameters[2] as UserDisplay;

                    if (ip != null & snmpparams != null & userdet != null)
                    {
                        SNMPv3UserManagement.DisableUser(ip, snmpparams, userdet.SourceUser);
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// [3] is the new privilege value. It is written to the OID kept on the user from the
        /// IXVEFEN table.
        /// </summary>
        bool ChangeIXVEFENPriv(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 4)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> snmpparams = parameters[1] as Dictionary<string, string>;
                    UserDisplay userdet = parameters[2] as UserDisplay;
                    string newpriv = parameters[3] as string;
                    // newpriv is not among the checked values, so a [3] that is not a string
                    // reaches the call as null.
                    if (ip != null & snmpparams != null & userdet != null)
                    {
                        SNMPv3UserManagement.ChangeIXVEFENPriv(ip, snmpparams, userdet.SourceUser, newpriv, userdet.UserIXVEFENPrivOid);
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// [3] is the new user name and must be a string; the user at [2] is the source of the
        /// clone. Returns false in every case.
        /// </summary>
        bool CloneUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 4)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> snmpparams = parameters[1] as Dictionary<string, string>;
                    UserDisplay userdet = parameters[2] as UserDisplay;
                    string newusername = parameters[3] as string;
                    if (ip != null & snmpparams != null & userdet != null & newusername != null)
                    {
                        SNMPv3UserManagement.CloneUser(ip, snmpparams, userdet.SourceUser, newusername);
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// [3] is the current authentication key and [4] the new one; unless both are strings,
        /// nothing is sent. Returns false in every case.
        /// </summary>
        bool ChangeAuthUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 5)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> snmpparams = parameters[1] as Dictionary<string, string>;
                    UserDisplay userdet = parameters[2] as UserDisplay;
                    string authkey = parameters[3] as string;
                    string authnewkey = parameters[4] as string;
                    if (ip != null & snmpparams != null & userdet != null & authkey != null & authnewkey != null)
                    {
                        SNMPv3UserManagement.ChangeAuthPassword(ip, snmpparams, userdet.SourceUser, authkey, authnewkey);
                    }

                }
            }
            return false;

        }

        /// <summary>
        /// Same layout and result as ChangeAuthUser, for the privacy key.
        /// </summary>
        bool ChangePrivUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 5)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> snmpparams = parameters[1] as Dictionary<string, string>;
                    UserDisplay userdet = parameters[2] as UserDisplay;
                    string authkey = parameters[3] as string;
                    string authnewkey = parameters[4] as string;
                    if (ip != null & snmpparams != null & userdet != null & authkey != null & authnewkey != null)
                    {
                        SNMPv3UserManagement.ChangePrivPassword(ip, snmpparams, userdet.SourceUser, authkey, authnewkey);
                    }

                }
            }
            return false;

        }

        /// <summary>
        /// Takes [0] an IPAddress and [1] the parameter dictionary, and returns true only when the
        /// user table read returns a non-null list.
        /// </summary>
        bool RefreshUsers(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 2)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> snmpparams = parameters[1] as Dictionary<string,string>;
                    if (ip != null & snmpparams != null)
                    {
                        // The Clear is queued before any Add below, and the dispatcher runs
                        // operations of equal priority in order, so the list is emptied first.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _users.Clear();
                        }));
                        List<SNMPv3User> tableUsers = SNMPv3UserManagement.GetUserTable(ip, snmpparams);
                        // In each row of this table, the value in column 14 is matched against
                        // user names. Column 15 gives the OID and value passed to SetIXVEFENPriv.
                        // Rows lacking either column are skipped by the catch, and for a repeated
                        // name the first row wins.
                        Dictionary<int, Dictionary<int, UserParameterInfo >> bheusers = SNMPv3UserManagement.GetIXVEFENTable(ip, snmpparams);
                        // Maps a user name to an array of the OID and the privilege value taken
                        // from column 15.
                        Dictionary<string, string[]> bhepriv = new Dictionary<string, string[]>();
                        if (bheusers != null)
                        {
                            foreach (int bheuser in bheusers.Keys.ToList())
                            {
                                try
                                {
                                    if (!bhepriv.ContainsKey(bheusers[bheuser][14].PValue))
                                    {
                                        bhepriv.Add(bheusers[bheuser][14].PValue, new string[] { bheusers[bheuser][15].Oid, bheusers[bheuser][15].PValue });
                                    }
                                  
                                }
                                catch
                                {
                                }
                               
                            }
                        }
                        // Cleared even when the user-table read returns null; the queued Clear has
                        // also emptied the displayed users, and the method then returns false.
                        _v3usernames.Clear();


                        if (tableUsers != null)
                        {
                            foreach (SNMPv3User temp_usr in tableUsers)
                            {
                                // tempUserDisp is declared inside the loop, so each queued Add
                                // captures its own object.
                                UserDisplay tempUserDisp = new UserDisplay(temp_usr);
                                // Example: an IXVEFEN row with "operator" in column 14 and value
                                // "4" in column 15 gives bhepriv["operator"] = { that OID, "4" }.
                                // A table user named "operator" then gets SetIXVEFENPriv(that OID,
                                // "4"), and users without a row get neither.
                                if (bhepriv.ContainsKey(tempUserDisp.UserName))
                                {
                                    tempUserDisp.SetIXVEFENPriv(bhepriv[tempUserDisp.UserName][0], bhepriv[tempUserDisp.UserName][1]);
                                }
                                Application.Current.Dispatcher.BeginInvoke(new Action(() => { this._users.Add(tempUserDisp); }));
                                _v3usernames.Add(tempUserDisp.UserName);
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion
        #region public interface
        /// <summary>
        /// Builds the handler's argument array from the caller's values, inserting _selecteduser at
        /// index 2, so callers never pass the user. Example: CHANGEAUTHKEY with (ip, params, "old",
        /// "new") enqueues [ip, params, selected user, "old", "new"]. Passing too few values throws
        /// IndexOutOfRangeException here, and an unlisted ID returns false.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            switch (actaction)
            {
                case ActionID.CHANGEAUTHKEY:
                    if (_actionlist != null)
                    {

                        _actionlist.Enqueue(new ManagementAction((int)actaction, ChangeAuthUser, new object[] {
                            actionparameters[0], //ip
                            actionparameters[1], //snmpparams
                           _selecteduser,
                            actionparameters[2], //authkey
                            actionparameters[3], //newauthkey
                        }));
                        return true;
                    }
                    break;
                case ActionID.CHANGEPRIVKEY:
                    if (_actionlist != null)
                    {

                        _actionlist.Enqueue(new ManagementAction((int)actaction, ChangePrivUser, new object[] {
                            actionparameters[0], //ip
                            actionparameters[1], //snmpparams
                            _selecteduser,
                            actionparameters[2], //privkey
                            actionparameters[3], //newprivkey
                        }));
                        return true;
                    }
                    break;
                case ActionID.CLONEUSER:
                    if (_actionlist != null)
                    {

                        _actionlist.Enqueue(new ManagementAction((int)actaction, CloneUser, new object[] {actionparameters[0], //ip
                            actionparameters[1], //snmpparams
                            _selecteduser,
                            actionparameters[2], //newusername
                            }));
                        return true;
                    }
                    break;
                case ActionID.DELETEUSER:
                    if (_actionlist != null)
                    { _actionlist.Enqueue(new ManagementAction((int)actaction, DeleteUser, new object[] {
                            actionparameters[0], //ip
                            actionparameters[1], //snmpparams
                            _selecteduser,
                            })); 
                            return true; 
                    }
                    break;
                case ActionID.DISABLEUSER:
                    if (_actionlist != null)
                    { _actionlist.Enqueue(new ManagementAction((int)actaction, DisableUser, new object[] {
                            actionparameters[0], //ip
                            actionparameters[1], //snmpparams
                            _selecteduser,
                           })); 
                            return true; 
                    }
                    break;
                case ActionID.ENABLEUSER:
                    if (_actionlist != null)
                    { _actionlist.Enqueue(new ManagementAction((int)actaction, EnableUser, new object[] {
                            actionparameters[0], //ip
                            actionparameters[1], //snmpparams
                            _selecteduser,
                           })); 
                            return true; 
                    }
                    break;
                // REFRESH passes the caller's array unchanged, since RefreshUsers takes no user.
                case ActionID.REFRESH:
                    if (_actionlist != null)
                    { _actionlist.Enqueue(new ManagementAction((int)actaction, RefreshUsers, actionparameters)); return true; }
                    break;
                case ActionID.CHANGEBHEPRIV:
                    if (_actionlist != null)
                    { 
                        _actionlist.Enqueue(new ManagementAction((int)actaction, ChangeIXVEFENPriv, new object[] {
                            actionparameters[0], //ip
                            actionparameters[1], //snmpparams
                            _selecteduser,
                            actionparameters[2] //newpriv
                            })); return true; 
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Runs at most 10 queued actions per call, pausing 100 ms after each, and returns true
        /// regardless. Example: with 12 actions queued, one call runs 10 and leaves 2 for the next
        /// call.
        /// </summary>
        public bool ExecuteAction()
        {
            if (_actionlist != null)
            {
                for (int i = 0; ((_actionlist.Count) > 0 & (i < 10)); i++)
                {
                    ManagementAction temp = null;
                    // TryDequeue can still fail if another thread emptied the queue after the
                    // Count check; that iteration then does nothing but still counts toward the
                    // 10.
                    if (_actionlist.TryDequeue(out temp))
                    {
                        if (temp != null)
                        {
                            temp.ExecuteAction();
                            Thread.Sleep(100);
                        }
                    }
                }
            }
            return true;
        }

        #endregion
    }
}
