using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EllaNix;
using System.Windows;
using MelveTro;
using CommonHelpers;
using DEVICE_BRNL13;
using System.Net;
using MelveTro.SNMPChannel;

namespace DEVICE_BRNL13
{
#if LOCAL_COPY
    /// <summary>
    /// One row of the device's trap destination table. Each field's OID is the column OID followed
    /// by the row number given at construction.
    /// </summary>
    public class TrapTableRowData : DevParamBlock
    {
        private int _row;
        private ObservableCollection<string> _v3usernames;
        private Dictionary<string, string> _userdic;
        private enum RowFields {ENABLE=0,COMMUNITY=1, TARGET=2}
        private SNMPCommandField _trapenable = null;
        private SNMPCommandField _trapcommunity = null;
        private SNMPCommandField _traptarget = null;

        public TrapTableRowData(Dictionary<string, string> parameters, int row):base(parameters)
        {
            // _row must be set before InitFields, because GetOid appends it to every OID.
            _row = row;
            InitFields(parameters);
            _v3usernames = new ObservableCollection<string>();
            _userdic = new Dictionary<string, string>();
        }

        public ObservableCollection<string> V3userNames
        {
            get { return _v3usernames; }
        }

        public Dictionary<string,string> UserDic
        {
            get { return _userdic; }
        }

        public SNMPCommandField TrapEnable
        {
            get { return _trapenable; }
        }

        public SNMPCommandField TrapCommunity
        {
            get { return _trapcommunity; }
        }

        public SNMPCommandField TrapTarget
        {
            get { return _traptarget; }
        }

        /// <summary>
        /// The row number is the table index appended to the column OID. For example, row 3 with
        /// ENABLE gives 1.3.6.1.4.1.38142.2.1.6.4.1.2.3.
        /// </summary>
        private string GetOid(int rownum, RowFields rowfield)
        {
            switch(rowfield)
            {
                case RowFields.ENABLE:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.2" + "." + rownum.ToString();
                case RowFields.COMMUNITY:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.3" + "." + rownum.ToString();
                case RowFields.TARGET:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.4" + "." + rownum.ToString();
            }
            return "";
        }

        /// <summary>
        /// A null list leaves both _userdic and V3userNames unchanged.
        /// </summary>
        public void RefreshUserNames(List<string> actusernames)
        {
            if(actusernames!=null)
            {
                RefresUsers(actusernames);
            }
        }

        /// <summary>
        /// Brings _userdic in line with actusers, then queues the same changes for V3userNames.
        /// _userdic works as a fast lookup set that mirrors the displayed list. The removal pass
        /// runs only when the dictionary size differs from the list length after adding. Duplicate
        /// names in actusers are added once.
        /// </summary>
        private void RefresUsers(List<string> actusers)
        {
            List<string> adds = new List<string>();
            List<string> removes = new List<string>();
            if(actusers!=null)
            {
                foreach(string u in actusers)
                {
                    if(!_userdic.ContainsKey(u))
                    {
                        _userdic.Add(u, u);
                        adds.Add(u);
                    }
                }
                if(_userdic.Count!=actusers.Count)
                {
                    Dictionary<string, string> checkusers = new Dictionary<string, string>();
                    foreach(string au in actusers)
                    {
                        if (!checkusers.ContainsKey(au))
                            checkusers.Add(au, au);
                    }
                    // The keys are copied with ToList because removing from _userdic while
                    // enumerating its live Keys collection would throw InvalidOperationException.
                    foreach(string ku in _userdic.Keys.ToList())
                    {
                        if(!checkusers.ContainsKey(ku))
                        {
                            removes.Add(ku);
                            _userdic.Remove(ku);
                        }
                    }
                }
            }
            foreach(string u in adds)
            {
                // V3userNames raises change events for bound WPF views, so it is changed only on
                // the UI thread. BeginInvoke queues the change and returns at once, so V3userNames
                // lags behind _userdic until the dispatcher runs. Adds are queued before removes.
                // Each lambda captures its own u, because the foreach variable is fresh per
                // iteration.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { V3userNames.Add(u); }));
            }
            foreach (string u in removes)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { V3userNames.Remove(u); }));
            }
        }

        /// <summary>
        /// Fields are added to _fieldlist in the order enable, community, target. GetFields,
        /// GetSNMPFields and SyncData all follow this order.
        /// </summary>
        protected override void InitFields(Dictionary<string,string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField fieldconfig = null;
            SNMPField snmpparam = null;
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            fieldconfig = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig()
                .SetDisplayName("Trap Enable")
                .SetID("TEN")
                .SetFieldValueConverter(new FieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRNL13Parameters.InEnabledDisabledConverter)), _deviceparameters);
            snmpparam = new SNMPField(GetOid(_row, RowFields.ENABLE), 2, snmpconfig, fieldconfig.DisplayName);
            _trapenable = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(TrapEnable);
            fieldconfig = new CommonHelpers.CommandField("Trap Community", Resources.BRNL13_COMMUNITY, "TCO", Resources.BRNL13_COMMUNITY, _deviceparameters);
            snmpparam = new SNMPField(GetOid(_row, RowFields.COMMUNITY), 4, snmpconfig, fieldconfig.DisplayName);
            _trapcommunity = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(TrapCommunity);
            fieldconfig = new CommonHelpers.CommandField("Trap Target", Resources.BRNL13_STRING64 ,"TTA", Resources.BRNL13_STRING64, _deviceparameters);
            snmpparam = new SNMPField(GetOid(_row, RowFields.TARGET), 64, snmpconfig, fieldconfig.DisplayName);
            _traptarget = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(TrapTarget);
        }

        /// <summary>
        /// Copies edited display text into the command value only for fields whose text differs
        /// from MomText. A changed target is taken only when it parses as an IP address, so
        /// unparsable input is left unsent and no error is reported. The community is taken without
        /// validation. Trap Enable is not handled here.
        /// </summary>
        public void ApplyChanges()
        {
            string momvalue = TrapTarget.FieldObject.MomText;
            string actvalue = TrapTarget.FieldObject.MomDisplayText;
            IPAddress addr = null;
            if(momvalue!=actvalue)
            {
                if(HelperClass.IpParser(actvalue,out addr))
                {
                    TrapTarget.FieldObject.SetCommandValue(actvalue);
                }
            }
            momvalue = TrapCommunity.FieldObject.MomText;
            actvalue = TrapCommunity.FieldObject.MomDisplayText;
            if(momvalue!=actvalue)
            {
                TrapCommunity.FieldObject.SetCommandValue(actvalue);
            }
        }

        public override List<CommonHelpers.SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// For each field, the main SNMP object is listed first, followed by its ini and factory
        /// objects when they exist.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> results = new List<object>();
            foreach (SNMPCommandField i in FieldList)
            {
                results.Add(i.SNMPObject);
                if (i.SNMPObjectIni != null)
                {
                    results.Add(i.SNMPObjectIni);
                }

                if (i.SNMPObjectFac != null)
                {
                    results.Add(i.SNMPObjectFac);
                }
            }
            return results;
        }

        /// <summary>
        /// Syncs every field in list order and always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField i in FieldList)
            {
                i.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Lists only the main SNMP object of each field with a non-empty ID. The ini and factory
        /// objects are left out.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> results = new List<object>();
            foreach (SNMPCommandField i in FieldList)
            {
                if (i.FieldObject.ID != string.Empty)
                {
                    results.Add(i.SNMPObject);
                }
            }
            return results;
        }
    }

    public class StressTest
    {
        private DeviceCommands _devcommands;
        private FactoryData _factory;

        public StressTest(DeviceCommands devicecommands, FactoryData factorydata)
        {
            _devcommands = devicecommands;
            _factory = factorydata;
        }

        public void SetAll()
        {

        }
    }
#endif

    /// <summary>
    /// Read-only view of one SNMPv3 user for binding. Values are extracted once at construction
    /// from the user's settings dictionary.
    /// </summary>
    public class UserDisplay:NormalNotify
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

        /// <summary>
        /// usertodisplay must not be null, because UserSettings is read from it immediately.
        /// </summary>
        public UserDisplay(SNMPv3User usertodisplay)
        {
            _userparameters = usertodisplay.UserSettings;
            _sourceuser = usertodisplay;
            ProcessUserInfo(_userparameters);
        }

        public SNMPv3User SourceUser
        {
            get { return _sourceuser; }
        }

        public string UserName
        {
            get { return _username; }
            set { _username = value; OnPropertyChanged("UserName"); }
        }

        public string AuthProtocol
        {
            get { return _authprotocol; }
            set { _authprotocol = value; OnPropertyChanged("AuthProtocol"); }
        }

        public string PrivProtocol
        {
            get { return _privprotocol; }
            set { _privprotocol = value; OnPropertyChanged("PrivProtocol"); }
        }

        public string Storage
        {
            get { return _storage; }
            set { _storage = value; OnPropertyChanged("Storage"); }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }

        /// <summary>
        /// The stored code is shown as a label, e.g. "3" becomes "readwrite(3)". Any other value,
        /// including null, shows "unknown".
        /// </summary>
        public string UserBHEPriv
        {
            get { return BHEPrivDisplay(_userbhepriv); }
            set { _userbhepriv = value; OnPropertyChanged("UserBHEPriv"); }
        }

        public string UserBHEPrivOid
        {
            get { return _userbheprivoid; }
        }

        private string BHEPrivDisplay(string actpriv)
        {
            switch(actpriv)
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
            }
            return "unknown";
        }

        /// <summary>
        /// Writes both fields directly, without raising PropertyChanged. A bound UserBHEPriv
        /// therefore shows the new value only after some later notification.
        /// </summary>
        public void SetBHEPriv(string oid, string actpriv)
        {
            _userbheprivoid = oid;
            _userbhepriv = actpriv;
        }

        /// <summary>
        /// Nothing is set and false is returned unless the dictionary holds at least 11 entries.
        /// SEARCHINGUSERNAME1 is read after SEARCHINGUSERNAME, so it wins when both are present.
        /// Each other property is set only when its key exists.
        /// </summary>
        private bool ProcessUserInfo(Dictionary<int, UserParameterInfo> actuserparameters)
        {
            if (actuserparameters != null)
            {
                if (actuserparameters.Count >= 11)
                {
                    if(actuserparameters.ContainsKey((int)SNMPv3User.UserSetting.SEARCHINGUSERNAME))
                    {
                        UserName = actuserparameters[(int)SNMPv3User.UserSetting.SEARCHINGUSERNAME].PValue;
                    }
                    if(actuserparameters.ContainsKey((int)SNMPv3User.UserSetting.SEARCHINGUSERNAME1))
                    {
                        UserName = actuserparameters[(int)SNMPv3User.UserSetting.SEARCHINGUSERNAME1].PValue;
                    }
                    if(actuserparameters.ContainsKey((int)SNMPv3User.UserSetting.AUTH))
                    {
                        AuthProtocol = SNMPv3UserManagement.GetAuthMode(actuserparameters[(int)SNMPv3User.UserSetting.AUTH].PValue);
                    }
                    if(actuserparameters.ContainsKey((int)SNMPv3User.UserSetting.PRIV))
                    {
                        PrivProtocol = SNMPv3UserManagement.GetPrivMode(actuserparameters[(int)SNMPv3User.UserSetting.PRIV].PValue);
                    }
                    if(actuserparameters.ContainsKey(12))
                    {
                        Storage = SNMPv3UserManagement.GetStorageType(actuserparameters[(int)SNMPv3User.UserSetting.STORAGE].PValue);
                    }
                    if(actuserparameters.ContainsKey(13))
                    {
                        Status = SNMPv3UserManagement.GetUserStatus(actuserparameters[(int)SNMPv3User.UserSetting.USERSTATUS].PValue);
                    }
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// One queued management action. ActAction is the number it was created with, and the delegate
    /// runs only when ExecuteAction is called.
    /// </summary>
    public class ManagementAction
    {
        private ActionDelegate _todo;
        private int _actaction;
        private object[] _actionparameters = null;
        public ManagementAction(int actaction, ActionDelegate todo, params object[] actionparameters)
        {
            _actaction = actaction;
            _actionparameters = actionparameters;
            _todo = todo;
        }

        public int ActAction
        {
            get { return _actaction; }
        }

        /// <summary>
        /// Returns false when no delegate was given. Otherwise it returns the delegate's result,
        /// passing the same array stored at construction, which may be null.
        /// </summary>
        public bool ExecuteAction()
        {
            if(_todo!=null)
            {
                return _todo(_actionparameters);
            }
            return false;
        }
    }
}
