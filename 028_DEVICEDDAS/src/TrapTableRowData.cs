/*
 * Models one row of an SNMP trap table as three fields (enable, community and target) whose OIDs
 * end in the row number. It also keeps a list of v3 user names as an observable collection.
 * RefreshUserNames brings the stored names in line with a supplied list: the dictionary changes at
 * once, while the matching adds and removes on the collection are queued on the application
 * dispatcher. Sync and export walk the field list, and GetFieldConfig exports only fields that
 * carry an ID.
 */
namespace DEVICE_DDAS
{
    using MelveTro;
    using EllaNix;
    using CommonHelpers;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    public class TrapTableRowData : DevParamBlock
    {
        private int _row;
        private ObservableCollection<string> _v3usernames;
        private Dictionary<string, string> _userdic;
        private SNMPCommandField _trapenable;
        private SNMPCommandField _trapcommunity;
        private SNMPCommandField _traptarget;

        /// <summary>
        /// Selects which table column GetOid builds an OID for.
        /// </summary>
        private enum RowFields
        {
            ENABLE,
            COMMUNITY,
            TARGET
        }

        public TrapTableRowData(Dictionary<string, string> parameters, int row) :
            base(parameters)
        {
            // _row must be set before InitFields because every OID ends in it; the user
            // collections are created afterwards, which works because InitFields does not use
            // them.
            this._row = row;
            InitFields(parameters);
            this._v3usernames = new ObservableCollection<string>();
            this._userdic = new Dictionary<string, string>();
        }

        public ObservableCollection<string> V3userNames
        {
            get
            {
                return this._v3usernames;
            }
        }

        /// <summary>
        /// Used as a set: each name is stored as both key and value.
        /// </summary>
        public Dictionary<string, string> UserDic
        {
            get
            {
                return this._userdic;
            }
        }

        public SNMPCommandField TrapEnable
        {
            get
            {
                return _trapenable;
            }
        }

        public SNMPCommandField TrapCommunity
        {
            get
            {
                return _trapcommunity;
            }
        }

        public SNMPCommandField TrapTarget
        {
            get
            {
                return _traptarget;
            }
        }


        /// <summary>
        /// Appends the row number to a per-column prefix; ENABLE, COMMUNITY and TARGET differ only
        /// in the column component (2, 3, 4), so row 3 gives a TARGET OID ending ".4.1.4.3". Any
        /// other RowFields value gives an empty string.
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

        /// <summary>
        /// A null list is ignored, leaving the current names unchanged.
        /// </summary>
        public void RefreshUserNames(List<string> actusernames)
        {
            if (actusernames != null)
                RefresUsers(actusernames);
        }
        /// <summary>
        /// First adds any listed names not yet known. If the dictionary size then differs from the
        /// list size, it builds a set from the list and removes dictionary names missing from it.
        /// Example: known {a, b}, new list {b, c}: c is added, giving 3 names against 2, so a is
        /// removed.
        /// </summary>
        private void RefresUsers(List<String> actusers)
        {
            List<string> addlist = new List<string>();
            List<string> remlist = new List<string>();

            if (actusers != null)
            {
                foreach (var useritem in actusers)
                {
                    if (!_userdic.ContainsKey(useritem))
                    {
                        _userdic.Add(useritem, useritem);
                        addlist.Add(useritem);
                    }
                }
                // After the adds, every listed name is in the dictionary; assuming the list holds
                // no repeated names, equal sizes mean nothing is stale and the removal pass is
                // skipped.
                if (_userdic.Count != actusers.Count)
                {
                    Dictionary<string, string> tempdic = new Dictionary<string, string>();

                    foreach (var useritem in actusers)
                        tempdic.Add(useritem, useritem);
                    // Iterates over a copy of the keys made with ToList because entries are
                    // removed from _userdic inside the loop.
                    foreach (var useritem in _userdic.Keys.ToList<string>())
                    {
                        if (!tempdic.ContainsKey(useritem))
                        {
                            remlist.Add(useritem);
                            _userdic.Remove(useritem);
                        }
                    }
                }
            }

            // Collection changes are posted with BeginInvoke so they run on the application
            // dispatcher's thread after this method returns. Adds are queued before removes, and
            // the dictionary already holds the new set while they are pending.
            foreach (var addname in addlist)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    this.V3userNames.Add(addname);
                }), null);
            }
            foreach (var remname in remlist)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    this.V3userNames.Remove(remname);
                }), null);
            }
        }

        /// <summary>
        /// All three fields share one SNMPConfig. The enable field passes values through
        /// InEnabledDisabledConverter in both directions, for display and for sending.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            MelveTro.SNMPConfig actconfig = null;
            CommonHelpers.CommandField objectfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;

            this._fieldlist = new List<SNMPCommandField>();
            actconfig = MelveTro.SNMPConfig.GetConfig(actparameters);
            objectfield = new CommonHelpers.CommandField(new CommandFieldConfig()
                .SetDisplayName("Trap Enable").SetID("TEN")
                .SetFieldValueConverter(new FieldValueConverter(DDASParameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(DDASParameters.InEnabledDisabledConverter)), this._deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(GetOid(this._row, TrapTableRowData.RowFields.ENABLE), 2, actconfig, objectfield.DisplayName);
            this._trapenable = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(TrapEnable);
            
            objectfield = new CommonHelpers.CommandField("Trap Community","","TCO","", this._deviceparameters, "---",Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(GetOid(this._row, TrapTableRowData.RowFields.COMMUNITY), 4, actconfig, objectfield.DisplayName);
            this._trapcommunity = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(TrapCommunity);

            objectfield = new CommonHelpers.CommandField("Trap Target", "", "TTA", "", this._deviceparameters, "---", Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(GetOid(this._row, TrapTableRowData.RowFields.TARGET), 64, actconfig, objectfield.DisplayName);
            this._traptarget = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(TrapTarget);
        } 

        public override List<CommonHelpers.SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Each field contributes its SNMPObject, plus its Ini and Fac objects when not null, in
        /// field-list order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> returnlist = new List<object>();
            foreach (var fielditem in this.FieldList)
            {
                returnlist.Add(fielditem.SNMPObject);
                if (fielditem.SNMPObjectIni != null)
                    returnlist.Add(fielditem.SNMPObjectIni);
                if (fielditem.SNMPObjectFac != null)
                    returnlist.Add(fielditem.SNMPObjectFac);
            }
            return returnlist;
        }

        /// <summary>
        /// Passes both flags to every field and always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fielditem in this.FieldList)
            {
                fielditem.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }        

        /// <summary>
        /// Exports the primary SNMPObject of each field whose FieldObject.ID is not empty;
        /// superuser and onlyconfig are not consulted.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> returnlist = new List<object>();

            foreach (var fielditem in this.FieldList)
            {
                if (fielditem.FieldObject.ID != string.Empty)
                    returnlist.Add(fielditem.SNMPObject);
            }
            return returnlist;
        }
    }
}
