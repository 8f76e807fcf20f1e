/*
 * Models one row of a device's SNMP trap table as three SNMP-backed command fields (enable flag,
 * community string and target address), each bound to an OID that ends in the row number. The
 * constructor hands the parameters to InitFields, which builds the fields and fills the inherited
 * field list. GetFields, GetSNMPFields, SyncData and GetFieldConfig all walk that list.
 * ApplyChanges turns edited display text into pending command values, and RefreshUserNames keeps a
 * dictionary and an observable name list in step with a supplied list, changing the observable
 * list through the WPF dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System.Net;
using System.Collections.ObjectModel;
using System.Windows;

namespace RF_SWITCH
{
	public class TrapTableRowData : DevParamBlock
    {
        /// <summary>
        /// Selects which column OID GetOid builds for this row.
        /// </summary>
        private enum RowFields
        {
            ENABLE,
            COMMUNITY,
            TARGET
        }
        
        /// <summary>
        /// Row index used as the last OID component of every field in this row.
        /// </summary>
        private int _row;
        private ObservableCollection<string> _v3usernames;
        /// <summary>
        /// Used as a set of known user names for diffing; V3userNames is changed later on the UI
        /// thread, so it can briefly lag behind this dictionary.
        /// </summary>
        private Dictionary<string, string> _userdic;

        private SNMPCommandField _trapenable;
        private SNMPCommandField _trapcommunity;
        private SNMPCommandField _traptarget;

        public TrapTableRowData(Dictionary<string, string> parameters, int row) : base(parameters, new SwitchBaseParameters(), null)
        {
            // _row must be set before InitFields, because GetOid reads it while the fields are
            // built.
            _row = row;
            InitFields(parameters);
            _v3usernames = new ObservableCollection<string>();
            _userdic = new Dictionary<string, string>();
        }

        public ObservableCollection<string> V3userNames
        {
            get { return _v3usernames; }
        }

        public Dictionary<string, string> UserDic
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

		#region Business Methods
        
        /// <summary>
        /// Appends the row number to a fixed column prefix, e.g. row 3 with COMMUNITY gives the
        /// prefix ending in ".3.3"; the default branch returns an empty string.
        /// </summary>
        private string GetOid(int rownum, RowFields rowfield)
        {
            switch (rowfield)
            {
                case RowFields.ENABLE:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.2." + rownum.ToString();
                case RowFields.COMMUNITY:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.3." + rownum.ToString();
                case RowFields.TARGET:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.4." + rownum.ToString();
                default:
                    return "";
            }
        }

        public void RefreshUserNames(List<string> actusernames)
        {
            if (actusernames != null)
                RefresUsers(actusernames);
        }

        /// <summary>
        /// First adds names not yet stored, then removes stale ones only when the stored count
        /// differs from the list count. Example: stored {a,b}, list [b,c]; c is added (count 3 ≠
        /// 2), a new set {b,c} is built and a is removed.
        /// </summary>
        private void RefresUsers(List<string> actusers)
        {
            List<string> tobeadded = new List<string>();
            List<string> tobedeleted = new List<string>();

            if (actusers != null)
			{
                foreach (string actuser in actusers)
                {
                    if (!_userdic.ContainsKey(actuser))
                    {
                        _userdic.Add(actuser, actuser);
                        tobeadded.Add(actuser);// add to the list
					}
				}

                if (_userdic.Count != actusers.Count)  // we may have to delete some users
                {
                    // create a new dictionary with current values
                    Dictionary<string, string> newdic = new Dictionary<string, string>();
                    // copy the current users into the new one
                    foreach (string actuser in actusers)
                    {
                        // Guards against duplicate names in the incoming list, which
                        // Dictionary.Add would reject with an exception.
                        if (!newdic.ContainsKey(actuser))
                            newdic.Add(actuser, actuser);
                    }

                    // now process our dictionary
                    foreach (string storeduser in _userdic.Keys.ToList())
                    {
                        if (!newdic.ContainsKey(storeduser))
                        {
                            tobedeleted.Add(storeduser);
                            _userdic.Remove(storeduser);
						}
					}                    
				}
			}

            // The dictionary is updated at once, but the observable collection is only changed via
            // the application dispatcher, queued asynchronously, so bound UI sees it on its own
            // thread.
            foreach (string username in tobeadded)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate { V3userNames.Add(username); }));

            foreach (string username in tobedeleted)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate { V3userNames.Remove(username); }));
        }

        #endregion

        #region Overrides

        /// <summary>
        /// init Fields
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Recreates the list, so the field order is always enable, community, target.
            _fieldlist = new List<SNMPCommandField>();
            // Serialize SNMP settings
            SNMPConfig snmpconfig = null;
            CommandField cf = null;
            SNMPChannel.SNMPField field = null;
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // The enable field converts values with the same enabled/disabled converter for both
            // display and sending.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Trap Enable").SetID("TEN").SetFieldValueConverter(new FieldValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)), _deviceparameters, "---");
            field = new SNMPChannel.SNMPField(GetOid(_row, RowFields.ENABLE), (byte)2, snmpconfig, cf.DisplayName, -1, 2, 1500);

            _trapenable = new SNMPCommandField(cf, field);
            _fieldlist.Add(TrapEnable);

            cf = new CommandField("Trap Community", "", "TCO", "", _deviceparameters, "---", Visibility.Visible);
            field = new SNMPChannel.SNMPField(GetOid(_row, RowFields.COMMUNITY), (byte)4, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _trapcommunity = new SNMPCommandField(cf, field);
            _fieldlist.Add(TrapCommunity);

            cf = new CommandField("Trap Target", "", "TTA", "", _deviceparameters, "---", Visibility.Visible);
            field = new SNMPChannel.SNMPField(GetOid(_row, RowFields.TARGET), (byte)64, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _traptarget = new SNMPCommandField(cf, field);
            _fieldlist.Add(TrapTarget);
        }

        public void ApplyChanges()
        {
            string intext = TrapTarget.FieldObject.MomText;
            string indisplaytext = TrapTarget.FieldObject.MomDisplayText;
            if (intext != indisplaytext)
            {
                IPAddress address;
                if (HelperClass.IpParser(indisplaytext, out address))
                    TrapTarget.FieldObject.SetCommandValue(indisplaytext);
                else
                    TrapTarget.FieldObject.SetCommandValue(string.Empty);
			}

            intext = TrapCommunity.FieldObject.MomText;
            indisplaytext = TrapCommunity.FieldObject.MomDisplayText;
            if (intext != indisplaytext)
            {
                TrapCommunity.FieldObject.SetCommandValue(indisplaytext);
            }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return base.FieldList;
        }

        /// <summary>
        /// Returns, in field order, each field's main SNMP object followed by its Ini and Fac
        /// objects when they are not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    result.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    result.Add(field.SNMPObjectFac);
            }
            return result;
        }

        /// <summary>
        /// Passes both flags to every field and returns true regardless of the outcome.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField cmdfield in FieldList)
                cmdfield.SyncValues(autorefresh, forcerefresh);
            return true;
        }

        /// <summary>
        /// Loops over fields.
        /// Returns list of snmp fields.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Both parameters are ignored; only fields with a non-empty ID are included, and only
            // their main SNMP object, so the three fields here ("TEN", "TCO", "TTA") give three
            // entries.
            List<object> _result = new List<object>();
            foreach (SNMPCommandField cmdfield in FieldList)
            {
                if (cmdfield.FieldObject.ID != string.Empty)
                    _result.Add(cmdfield.SNMPObject);
            }
            return _result;
        }

        #endregion
    }
}
