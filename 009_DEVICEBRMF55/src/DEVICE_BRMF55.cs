using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using DEVICE_BRMF55.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using CommonDeviceModules.UserManagement;
using Application = System.Windows.Application;
using IPAddress = System.Net.IPAddress;

namespace DEVICE_BRMF55
{
#if LOCAL_COPY // built once, in CommonDeviceModules (003)
    /// <summary>
    /// One row of the device's SNMPv3 user table, shaped for binding. The raw parameter dictionary
    /// and the source SNMPv3User are kept so that actions can be sent back for the same user.
    /// </summary>
    public class UserDisplay : NormalNotify
    {
        private SNMPv3User _sourceuser;

        public UserDisplay(SNMPv3User usertodisplay)
        {
            _userparameters = usertodisplay.UserSettings;
            _sourceuser = usertodisplay;

            ProcessUserInfo(_userparameters);
        }

        public SNMPv3User SourceUser
        {
            get
            {
                return _sourceuser;
            }
        }

        private Dictionary<int, UserParameterInfo> _userparameters;
        private string _username;
        private string _authprotocol;
        private string _privprotocol;
        private string _storage;
        private string _status;
        private string _userbhepriv;
        private string _userbheprivoid;

        public string UserName
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
                OnPropertyChanged("UserName");
            }
        }

        public string AuthProtocol
        {
            get
            {
                return _authprotocol;
            }
            set
            {
                _authprotocol = value;
                OnPropertyChanged("AuthProtocol");
            }
        }

        public string PrivProtocol
        {
            get
            {
                return _privprotocol;
            }
            set
            {
                _privprotocol = value;
                OnPropertyChanged("PrivProtocol");
            }
        }

        public string Storage
        {
            get
            {
                return _storage;
            }
            set
            {
                _storage = value;
                OnPropertyChanged("Storage");
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// The getter returns display text and the setter takes the raw code. Setting "4" reads
        /// back "admin(4)", so writing the displayed value back would store text that maps to
        /// "unknown".
        /// </summary>
        public string UserBHEPriv
        {
            get
            {
                return BHEPrivDisplay(_userbhepriv);
            }
            set
            {
                _userbhepriv = value;
                OnPropertyChanged("UserBHEPriv");
            }
        }

        public string UserBHEPrivOid
        {
            get
            {
                return _userbheprivoid;
            }
        }

        /// <summary>
        /// A null or unrecognised code falls to the default branch and returns "unknown".
        /// </summary>
        private string BHEPrivDisplay(string actpriv)
        {
            switch (actpriv)
            {
                case "0":
                    return "none(0)";

                case "1":
                    return "readonly(1)";

                case "2":
                    return "writeonly(2)";

                case "3":
                    return "readwrite(3)";

                case "4":
                    return "admin(4)";

                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Does not raise PropertyChanged. A change made after the object is bound will not show
        /// until the next refresh.
        /// </summary>
        public void SetBHEPriv(string oid, string actpriv)
        {
            _userbheprivoid = oid;
            _userbhepriv = actpriv;
        }

        /// <summary>
        /// Reads nothing unless the row has at least 11 entries. Otherwise every display property
        /// stays null, including UserName, and ToString returns null. Keys 2 and 3 both set
        /// UserName. When both are present, key 3 wins because it is assigned last.
        /// </summary>
        private bool ProcessUserInfo(Dictionary<int, UserParameterInfo> actuserparameters)
        {
            if (actuserparameters != null)
            {
                if (actuserparameters.Count >= 11)
                {
                    if (actuserparameters.ContainsKey(1))
                    {
                        //This should be EngineID
                    }
                    if (actuserparameters.ContainsKey(2))
                    {
                        UserName = actuserparameters[2].PValue;
                    }
                    if (actuserparameters.ContainsKey(3))
                    {
                        UserName = actuserparameters[3].PValue;
                    }
                    if (actuserparameters.ContainsKey(4))
                    {
                        //This should be AuthProtocol Oid
                    }
                    if (actuserparameters.ContainsKey(5))
                    {
                        AuthProtocol = SNMPv3UserManagement.GetAuthMode(actuserparameters[5].PValue);
                    }
                    if (actuserparameters.ContainsKey(6))
                    {
                        //This should be AuthKey Oid
                    }
                    if (actuserparameters.ContainsKey(7))
                    {
                        //This should be PrivProtocol Oid
                    }
                    if (actuserparameters.ContainsKey(8))
                    {
                        PrivProtocol = SNMPv3UserManagement.GetPrivMode(actuserparameters[8].PValue);
                    }
                    if (actuserparameters.ContainsKey(9))
                    {
                        //This should be PrivKey Oid
                    }
                    if (actuserparameters.ContainsKey(10))
                    {
                        //This should be Permission Oid
                    }
                    if (actuserparameters.ContainsKey(11))
                    {
                        //This should be Permission
                    }
                    if (actuserparameters.ContainsKey(12))
                    {
                        Storage = SNMPv3UserManagement.GetStorageType(actuserparameters[12].PValue);
                    }
                    if (actuserparameters.ContainsKey(13))
                    {
                        Status = SNMPv3UserManagement.GetUserStatus(actuserparameters[13].PValue);
                    }

                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return UserName;
        }
    }

#endif

    /// <summary>
    /// Pairs an ActionID, stored as an int, with the handler and its argument array. Handlers read
    /// arguments by position, so the array layout must match what the handler expects.
    /// </summary>
    public class ManagementAction
    {
        private ActionDelegate _todo;

        public ManagementAction(int actaction, ActionDelegate todo, object[] actionparameters)
        {
            _actaction = actaction;
            _actionparameters = actionparameters;
            _todo = todo;
        }

        private int _actaction;
        private object[] _actionparameters;

        public int ActAction
        {
            get
            {
                return _actaction;
            }
        }

        /// <summary>
        /// Returns false without running anything when no handler was given.
        /// </summary>
        public bool ExecuteAction()
        {
            if (_todo != null)
            {
                return _todo(_actionparameters);
            }
            return false;
        }
    }

#if LOCAL_COPY // built once, in CommonDeviceModules (003)
    /// <summary>
    /// Holds the user list shown in the UI and the queue of pending management actions. Actions are
    /// queued from the UI through Addaction and run later, one batch per ExecuteAction call.
    /// </summary>
    public class UserManagementData
    {
        private Dictionary<string, string> _connectionParameters;

        public UserManagementData(Dictionary<string, string> connectionParameters)
        {
            _connectionParameters = connectionParameters;
            _users = new ObservableCollection<UserDisplay>();
            _actionlist = new ConcurrentQueue<ManagementAction>();
            _v3usernames = new List<string>();
            _bheusers = new Dictionary<string, int>();
            // The wizard gets the live Users collection and reports a finished configuration
            // through OnAddNewUser, which only queues a NEWUSERWIZARD action.
            _wizardView = new UserWizardView(null, Users, OnAddNewUser);
        }

        private UserWizardView _wizardView;

        public UserWizardView WizardView
        {
            get
            {
                return _wizardView;
            }
        }

        private ObservableCollection<UserDisplay> _users;
        private Dictionary<string, int> _bheusers;
        private List<string> _v3usernames;
        private UserDisplay _selecteduser;
        private ConcurrentQueue<ManagementAction> _actionlist;

        public ObservableCollection<UserDisplay> Users
        {
            get
            {
                return _users;
            }
        }

        public List<string> V3UserNames
        {
            get
            {
                return _v3usernames;
            }
        }

        /// <summary>
        /// Write-only. Addaction copies its value into each queued action, so the selection must be
        /// set before the action is added.
        /// </summary>
        public UserDisplay SelectedUser
        {
            set
            {
                _selecteduser = value;
            }
        }

        public ConcurrentQueue<ManagementAction> ActionList
        {
            get
            {
                return _actionlist;
            }
        }

        private bool OnAddNewUser(NewUserConfig newUserConfig)
        {
            return Addaction(ActionID.NEWUSERWIZARD, new object[] { newUserConfig });
        }

        /// <summary>
        /// Runs a fixed script against a factory-fresh device. It clones "sha1-aes" into the new
        /// admin, replaces both "defaultKey" keys, enables the clone and gives it privilege "4",
        /// which displays as admin(4). Only then does it disable "sha1-NoPriv" and "sha1-aes".
        /// Disabling the defaults last keeps a working account on the device at every step. Both
        /// default names must exist, or UserByUserName returns null and the following .SourceUser
        /// throws.
        /// </summary>
        internal void DoFactoryFirstTimeSetup(string newAdminName, string newAuthKey, string newPrivKey, Dictionary<string, string> connectionParameters, IPAddress ip)
        {
            int SleepTime = 1500;
            RefreshSleep();

            var user = UserByUserName("sha1-aes");
            SNMPv3UserManagement.CloneUser(ip, connectionParameters, user.SourceUser, newAdminName);
            Thread.Sleep(SleepTime);

            // Each step looks the user up again because a refresh replaces all UserDisplay
            // objects. A reference from an earlier step points at a discarded copy with possibly
            // outdated SourceUser and privilege OID.
            RefreshSleep();
            var newUser = UserByUserName(newAdminName);

            SNMPv3UserManagement.ChangeAuthPassword(ip, connectionParameters, newUser.SourceUser, "defaultKey", newAuthKey);

            RefreshSleep();

            var newUser1 = UserByUserName(newAdminName);
            SNMPv3UserManagement.ChangePrivPassword(ip, connectionParameters, newUser1.SourceUser, "defaultKey", newPrivKey);
            RefreshSleep();

            var newUser2 = UserByUserName(newAdminName);
            SNMPv3UserManagement.EnableUser(ip, connectionParameters, newUser2.SourceUser);
            RefreshSleep();

            newUser2 = UserByUserName(newAdminName);
            SNMPv3UserManagement.ChangeIXVEFENPriv(ip, connectionParameters, newUser2.SourceUser, "4", newUser2.UserBHEPrivOid);
            RefreshSleep();

            var newUser3 = UserByUserName("sha1-NoPriv");
            SNMPv3UserManagement.DisableUser(ip, connectionParameters, newUser3.SourceUser);
            RefreshSleep();

            newUser3 = UserByUserName("sha1-aes");
            SNMPv3UserManagement.DisableUser(ip, connectionParameters, newUser3.SourceUser);

            // Waits 1500 ms, reloads the table, then waits another 1500 ms. RefreshUsers rebuilds
            // every UserDisplay through BeginInvoke, so the second sleep gives the dispatcher time
            // to apply those adds before the next lookup. The whole setup sleeps about 22.5 s:
            // eight 1500 ms waits in its six RefreshSleep calls, plus the one extra before the
            // first clone.
            void RefreshSleep()
            {
                Thread.Sleep(SleepTime);
                RefreshUsers(ip, connectionParameters);
                Thread.Sleep(SleepTime);
            }

            // Reads _users on the dispatcher thread so the read cannot overlap the Clear/Add calls
            // queued by RefreshUsers. Returns the first match if names repeat, and null if none
            // matches.
            UserDisplay UserByUserName(string userName)
            {
                List<UserDisplay> userList = null;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    userList = _users.Where(x => x.UserName == userName).ToList();
                }));
                return userList == null ? null : userList.FirstOrDefault();
            }
        }

        internal void DoUserWizard(NewUserConfig userConfig, Dictionary<string, string> connectionParameters, IPAddress ip, bool factoryFirstTime = false)
        {

        }

        /// <summary>
        /// Expects {IP, connection parameters, UserDisplay}. If any is missing or of the wrong
        /// type, nothing is sent to the device.
        /// </summary>
        private bool DeleteUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 3)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                    UserDisplay sourceuser = parameters[2] as UserDisplay;
                    if (ip != null && connectionParameters != null && sourceuser != null)
                    {
                        SNMPv3UserManagement.DeleteUser(ip, connectionParameters, sourceuser.SourceUser);
                    }
                }
            }
            return false;
        }

        private bool EnableUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 3)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                    UserDisplay sourceuser = parameters[2] as UserDisplay;
                    if (ip != null && connectionParameters != null && sourceuser != null)
                    {
                        SNMPv3UserManagement.EnableUser(ip, connectionParameters, sourceuser.SourceUser);
                    }
                }
            }
            return false;
        }

        private bool DisableUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 3)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                    UserDisplay sourceuser = parameters[2] as UserDisplay;
                    if (ip != null && connectionParameters != null && sourceuser != null)
                    {
                        SNMPv3UserManagement.DisableUser(ip, connectionParameters, sourceuser.SourceUser);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The new privilege is not null-checked. The OID comes from the user's BHE row captured at
        /// the last refresh, and it is null if that user had no row.
        /// </summary>
        private bool ChangeBHEPriv(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 4)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                    UserDisplay sourceuser = parameters[2] as UserDisplay;
                    string newpriv = parameters[3] as string;
                    if (ip != null && connectionParameters != null && sourceuser != null)
                    {
                        SNMPv3UserManagement.ChangeIXVEFENPriv(ip, connectionParameters, sourceuser.SourceUser, newpriv, sourceuser.UserBHEPrivOid);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Expects {IP, connection parameters, source UserDisplay, clone name}. The clone copies
        /// the source user on the device, and the list updates only after a later refresh.
        /// </summary>
        private bool CloneUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 4)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                    UserDisplay sourceuser = parameters[2] as UserDisplay;
                    string clonename = parameters[3] as string;
                    if (ip != null && connectionParameters != null && sourceuser != null && clonename != null)
                    {
                        SNMPv3UserManagement.CloneUser(ip, connectionParameters, sourceuser.SourceUser, clonename);
                    }
                }
            }
            return false;
        }

        private bool AddNewUser(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                var config = parameters[0] as NewUserConfig;
                if (config != null)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Expects {IP, connection parameters, UserDisplay, old key, new key}, all non-null. The
        /// key-change result string is not passed back.
        /// </summary>
        private bool ChangeAuthUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 5)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                    UserDisplay sourceuser = parameters[2] as UserDisplay;
                    string oldkey = parameters[3] as string;
                    string newkey = parameters[4] as string;
                    if (ip != null && connectionParameters != null && sourceuser != null && oldkey != null && newkey != null)
                    {
                        string result = SNMPv3UserManagement.ChangeAuthPassword(ip, connectionParameters, sourceuser.SourceUser, oldkey, newkey);
                    }
                }
            }
            return false;
        }

        private bool ChangePrivUser(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 5)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                    UserDisplay sourceuser = parameters[2] as UserDisplay;
                    string oldkey = parameters[3] as string;
                    string newkey = parameters[4] as string;
                    if (ip != null && connectionParameters != null && sourceuser != null && oldkey != null && newkey != null)
                    {
                        string result = SNMPv3UserManagement.ChangePrivPassword(ip, connectionParameters, sourceuser.SourceUser, oldkey, newkey);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Expects {IP, connection parameters}. Returns true only when the user table could be
        /// read. A null table still clears the UI list.
        /// </summary>
        private bool RefreshUsers(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length >= 2)
                {
                    IPAddress ip = parameters[0] as IPAddress;
                    Dictionary<string, string> connectionParameters = parameters[1] as Dictionary<string, string>;
                    if (ip != null && connectionParameters != null)
                    {
                        // Clear and the later Adds are all queued with BeginInvoke at the same
                        // priority, so the dispatcher runs Clear before any Add from this refresh.
                        // Using Invoke for one and BeginInvoke for the other could reorder them.
                        // The caller returns before the UI list is actually filled.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Users.Clear();
                        }));
                        var usertable = SNMPv3UserManagement.GetUserTable(ip, connectionParameters);
                        var bhetable = MelveTro.SNMPChannel.SNMPv3UserManagement.GetIXVEFENTable(ip, connectionParameters);
                        var dicbhetable = new Dictionary<string, string[]>();
                        if (bhetable != null)
                        {
                            // Builds a user-name → {privilege OID, privilege value} map. Entry 14
                            // of a row is the name and entry 15 the privilege. The first row per
                            // name wins, and a row missing either entry throws and is skipped.
                            foreach (var item in bhetable.Keys.ToList())
                            {
                                try
                                {
                                    if (!dicbhetable.ContainsKey(bhetable[item][14].PValue))
                                    {
                                        dicbhetable.Add(bhetable[item][14].PValue, new string[] { bhetable[item][15].Oid, bhetable[item][15].PValue });
                                    }
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                            }
                        }
                        // _v3usernames is filled on the calling thread while Users is filled on
                        // the dispatcher. The two can briefly disagree, and V3UserNames is ready
                        // first.
                        _v3usernames.Clear();
                        if (usertable != null)
                        {
                            foreach (var item in usertable)
                            {
                                UserDisplay temp = new UserDisplay(item);
                                if (temp.UserName != null && dicbhetable.ContainsKey(temp.UserName))
                                {
                                    // Set before the object is queued for Users, which is why
                                    // SetBHEPriv needs no change notification. Users with no
                                    // matching BHE row keep a null privilege OID, and their
                                    // privilege shows as "unknown".
                                    temp.SetBHEPriv(dicbhetable[temp.UserName][0], dicbhetable[temp.UserName][1]);
                                }
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Users.Add(temp);
                                }));
                                _v3usernames.Add(temp.UserName);
                            }

                            return true;
                        }
                    }
                }
            }
            return false;
        }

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

        /// <summary>
        /// For every action except REFRESH and NEWUSERWIZARD, actionparameters must start with the
        /// IP address and the connection parameters, followed by the extras. For CLONEUSER that is
        /// the clone name; for CHANGEBHEPRIV the new privilege; for the key actions the old and new
        /// key. The currently selected user is inserted at index 2 when the action is queued. A
        /// later selection change therefore does not affect a queued action. Too few elements throw
        /// IndexOutOfRangeException here rather than when the action runs.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            switch (actaction)
            {
                case ActionID.NEWUSERWIZARD:
                    _actionlist?.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(AddNewUser), actionparameters));
                    break;

                case ActionID.CHANGEAUTHKEY:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(ChangeAuthUser), new object[] { actionparameters[0], actionparameters[1], _selecteduser, actionparameters[2], actionparameters[3] }));
                        return true;
                    }
                    break;

                case ActionID.CHANGEPRIVKEY:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(ChangePrivUser), new object[] { actionparameters[0], actionparameters[1], _selecteduser, actionparameters[2], actionparameters[3] }));
                        return true;
                    }
                    break;

                case ActionID.CLONEUSER:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(CloneUser), new object[] { actionparameters[0], actionparameters[1], _selecteduser, actionparameters[2] }));
                        return true;
                    }
                    break;

                case ActionID.DELETEUSER:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(DeleteUser), new object[] { actionparameters[0], actionparameters[1], _selecteduser }));
                        return true;
                    }
                    break;

                case ActionID.DISABLEUSER:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(DisableUser), new object[] { actionparameters[0], actionparameters[1], _selecteduser }));
                        return true;
                    }
                    break;

                case ActionID.ENABLEUSER:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(EnableUser), new object[] { actionparameters[0], actionparameters[1], _selecteduser }));
                        return true;
                    }
                    break;

                case ActionID.REFRESH:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(RefreshUsers), actionparameters));
                        return true;
                    }
                    break;

                case ActionID.CHANGEBHEPRIV:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(ChangeBHEPriv), new object[] { actionparameters[0], actionparameters[1], _selecteduser, actionparameters[2] }));
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Runs at most 10 queue items per call and pauses 100 ms after each one. Anything left
        /// stays queued for the next call. A failed dequeue still counts toward the 10. The
        /// handlers' results are ignored, and this always returns true.
        /// </summary>
        public bool ExecuteAction()
        {
            if (_actionlist != null)
            {
                int loopcount = 0;
                while (_actionlist.Count > 0 && loopcount < 10)
                {
                    ManagementAction actionitem = null;
                    if (_actionlist.TryDequeue(out actionitem))
                    {
                        if (actionitem != null)
                        {
                            actionitem.ExecuteAction();
                            Thread.Sleep(100);
                        }
                    }
                    loopcount++;
                }
            }
            return true;
        }

        public interface IManagementActionConfig
        {
            IPAddress GetTargetIp();

            Dictionary<string, string> GetConnectionParameters();

            UserDisplay GetSourceUser();
        }

        public class DeleteConfig : IManagementActionConfig
        {
            private IPAddress TargetIp { get; set; }

            private Dictionary<string, string> ConnectionParameters { get; set; }

            private UserDisplay SourceUser { get; set; }

            private string NewPrivlevel { get; set; }

            private string NewUserName { get; set; }

            private string OldKey { get; set; }

            private string Newkey { get; set; }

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
    }
#endif

    /// <summary>
    /// CommonDeviceModules.DetectMessage for the BRMF55 family of masters.
    /// </summary>
    public class DetectMessage : CommonDeviceModules.DetectMessage
    {
        public DetectMessage(CommunicationChannels actchennel, Dictionary<String, String> parameters)
            : base(actchennel, parameters, "RMF63", "RMF57", "RMF56", "RMF55", "MMU-1", "RMF54", "RMF52", "RMF50")
        {
        }

        /// <summary>
        /// Checks run in this order and use substring matches. RMF55, RMF54 and any unlisted type
        /// all get the BRMF55Parameters default. So does every call before a successful detection,
        /// while _deviceType is still "".
        /// </summary>
        internal IParam GetDeviceParameters()
        {
            IParam act = new BRMF55Parameters();
            if (_deviceType.Contains("RMF52"))
            {
                act = new BRMF52Parameters();
            }
            else if (_deviceType.Contains("RMF50"))
            {
                act = new BRMF50Parameters();
            }
            else if (_deviceType.Contains("RMF56") || _deviceType.Contains("RMF57") || _deviceType.Contains("MMU-1"))
            {
                act = new BRMF56Parameters();
            }
            else if (_deviceType.Contains("RMF63"))
            {
                act = new BRMF55.BRMF63Parameters();
            }

            return act;
        }
    }
}
