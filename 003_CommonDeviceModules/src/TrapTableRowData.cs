/*
 * Models one row of a device's SNMP trap table. It holds three SNMP-backed fields (enable flag,
 * community string, target IP address), each with an OID that ends in the row number, plus three
 * command fields with no SNMP object: Apply, Enabled and Disabled. The constructor stores the row
 * and builds all six fields into the inherited field list, which the overrides hand out for
 * syncing and SNMP queries. ApplyChanges passes edited community and target text to
 * SetCommandValue, checking the address first. A separate set of SNMPv3 user names is kept in step
 * with lists from the caller, and the bound collection is changed on the WPF dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MelveTro;
using Lextm.SharpSnmpLib;
using EllaNix;
using CommonHelpers;
using Xceed.Wpf.Toolkit;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.ObjectModel;
namespace CommonDeviceModules
{
    public class TrapTableRowData : DevParamBlock
    {
        #region private definitions
        /// <summary>
        /// Selects which column of the row GetOid addresses; each value maps to its own OID branch.
        /// </summary>
        private enum RowFields
        {
            ENABLE =0,
            COMMUNITY=1,
            TARGET=2
        }

        #endregion
        #region private fields

        /// <summary>
        /// Row index appended as the last OID component of every SNMP field in this row.
        /// </summary>
        private int _row;
        /// <summary>
        /// Bound collection of user names; RefresUsers changes it only through dispatcher calls.
        /// </summary>
        ObservableCollection<string> _v3usernames;
        /// <summary>
        /// Key-only set of the currently known user names, where key and value are the same string.
        /// It is updated synchronously and used to work out which names to add to V3userNames or
        /// remove from it.
        /// </summary>
        private Dictionary<string, string> _userdic;
        private SNMPCommandField _trapenable;
        private SNMPCommandField _trapcommunity;
        private SNMPCommandField _traptarget;
        private SNMPCommandField _apply;
        private SNMPCommandField _enabled;
        private SNMPCommandField _disabled;
        #endregion
        #region ctor
        public TrapTableRowData(Dictionary<string, string> parameters, int row, IParam deviceParameters = null)
            : base(parameters, deviceParameters)
        {
            // _row must be set before InitFields, because GetOid reads it to build each OID.
            _row = row;
            InitFields(parameters);
            
            _v3usernames = new ObservableCollection<string>();
            _userdic = new Dictionary<string, string>();
        }
        #endregion
        #region public property
        public ObservableCollection<string> V3userNames { get { return _v3usernames; } }
        public Dictionary<string, string> UserDic { get { return _userdic; } }
        public SNMPCommandField TrapEnable { get { return _trapenable; } }
        public SNMPCommandField TrapCommunity { get { return _trapcommunity; } }
        public SNMPCommandField TrapTarget { get { return _traptarget; } }
        public SNMPCommandField Apply { get { return _apply; } }
        public SNMPCommandField Enabled { get { return _enabled; } }
        public SNMPCommandField Disabled { get { return _disabled; } }
        #endregion
        #region private methods
        /// <summary>
        /// Builds the full OID of one cell by appending the row number to a fixed prefix for each
        /// column; for row 3 and COMMUNITY the result ends in ".4.1.3.3". A RowFields value outside
        /// the three named ones falls through to an empty string.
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
                    break;
            }

            return "";
        }
        #endregion
        #region public methods
        /// <summary>
        /// Entry point for syncing user names; a null list is ignored, so the current names stay as
        /// they are.
        /// </summary>
        public void RefreshUserNames(List<string> actusernames)
        {
            if (actusernames != null)
            {
                RefresUsers(actusernames);
            }
        }
        /// <summary>
        /// Reconciles _userdic with actusers in two passes, then mirrors the changes into
        /// V3userNames. Example: with known names {a, b} and actusers [b, c], c is added and the
        /// count becomes 3 against 2, so the second pass finds a missing and removes it.
        /// </summary>
        private void RefresUsers(List<string> actusers)
        {
            List<string> newusers = new List<string>();
            List<string> toDelusers = new List<string>();
            if (actusers != null)
            {
                foreach (var user in actusers)
                {
                    if (_userdic.ContainsKey(user) == false)
                    {
                        _userdic.Add(user, user);
                        newusers.Add(user);
                    }
                }
                // After the first pass _userdic holds every name in actusers, so a count
                // difference means it also holds names that are no longer present. The removal
                // pass is skipped when the counts match.
                if (_userdic.Count != actusers.Count)
                {
                    Dictionary<string, string> actualusers = new Dictionary<string, string>();
                    foreach (var user in actusers)
                    {
                        actualusers.Add(user, user);
                    }
                    // ToList takes a snapshot of the keys so entries can be removed from _userdic
                    // during the loop.
                    foreach (var user in _userdic.Keys.ToList())
                    {
                        if (actualusers.ContainsKey(user) == false)
                        {
                            toDelusers.Add(user);
                            _userdic.Remove(user);
                        }
                    }
                }
            }

            // BeginInvoke queues the collection changes on the UI thread without waiting, so
            // V3userNames updates later than _userdic. Additions are queued before removals, and
            // each lambda captures its own loop variable.
            foreach (var username in newusers)
            {
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        V3userNames.Add(username);
                    }));
            }

            foreach (var username in toDelusers)
            {
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    V3userNames.Remove(username);
                }));
            }
        }
        #endregion
 


        #region protected
        /// <summary>
        /// Rebuilds _fieldlist from scratch with six fields in a fixed order: enable, community,
        /// target, then Apply, Enabled and Disabled. All SNMP fields share one SNMPConfig built
        /// from the given parameters.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            //the associated command
            SNMPConfig actconfig = null;
            CommandField actcommand = null;
            SNMPChannel.SNMPField actsnmpfield = null;
            actconfig = SNMPConfig.GetConfig(actparameters);

            // The same converter is set for both reading and sending, so the enable value is
            // translated the same way in each direction.
            actcommand = new CommandField(new CommandFieldConfig().SetDisplayName("Trap Enable").SetID("TEN").SetNameID("TrapEnable").SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)), _deviceparameters);
            // Each SNMP field carries the SNMP type of its column: Integer32 for enable,
            // OctetString for community and IPAddress for target.
            actsnmpfield = new SNMPChannel.SNMPField(GetOid(_row,RowFields.ENABLE), (byte)SnmpType.Integer32, actconfig, actcommand.DisplayName);
            _trapenable = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(TrapEnable);

            actcommand = new CommandField(new CommandFieldConfig().SetNameID("TrapCommunity").SetDisplayName("Trap Community").SetID("TCO"), _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(GetOid(_row, RowFields.COMMUNITY), (byte)SnmpType.OctetString, actconfig, actcommand.DisplayName);
            _trapcommunity = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(TrapCommunity);

            actcommand = new CommandField(new CommandFieldConfig().SetNameID("TrapTarget").SetDisplayName("Trap Target").SetID("TTA"), _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(GetOid(_row, RowFields.TARGET), (byte)SnmpType.IPAddress, actconfig, actcommand.DisplayName);
            _traptarget = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(TrapTarget);

            actcommand = new CommandField(new CommandFieldConfig().SetNameID("Apply").SetDisplayName("Apply"), _deviceparameters);
            // The last three fields get null instead of an SNMP field, no SetID call, and "---" as
            // their starting display text.
            actcommand.MomDisplayText = "---";
            _apply = new SNMPCommandField(actcommand, null, null, null, null, null, null);
            _fieldlist.Add(_apply);

            actcommand = new CommandField(new CommandFieldConfig().SetNameID("Enabled").SetDisplayName("ENABLED"), _deviceparameters);
            actcommand.MomDisplayText = "---";
            _enabled = new SNMPCommandField(actcommand, null, null, null, null, null, null);
            _fieldlist.Add(_enabled);

            actcommand = new CommandField(new CommandFieldConfig().SetNameID("Disabled").SetDisplayName("DISABLED"), _deviceparameters);
            actcommand.MomDisplayText = "---";
            _disabled = new SNMPCommandField(actcommand, null, null, null, null, null, null);
            _fieldlist.Add(_disabled);
        }

        public void ApplyChanges()
        {
            var actIpText = TrapTarget.FieldObject.MomText;
            var actIpDisp = TrapTarget.FieldObject.MomDisplayText;
            IPAddress ipadr;
            if (actIpText != actIpDisp)
            {
                if (CommonHelpers.HelperClass.IpParser(actIpDisp, out ipadr))
                {
                    TrapTarget.FieldObject.SetCommandValue(actIpDisp);
                }
            }

            // Community text is passed on without any validation whenever it differs.
            var actComText = TrapCommunity.FieldObject.MomText;
            var actComDisp = TrapCommunity.FieldObject.MomDisplayText;
            if (actComText != actComDisp)
            {
                TrapCommunity.FieldObject.SetCommandValue(actComDisp);
            }
        }
        #endregion
        #region overrides
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }


        /// <summary>
        /// Collects each field's SNMPObject, followed by its Ini and Fac objects where present, in
        /// field-list order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var res = new List<object>();
            foreach (var item in FieldList)
            {
                res.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    res.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    res.Add(item.SNMPObjectFac);
                }
            }
            return res;
        }

        /// <summary>
        /// Forwards both flags to every field and returns true whatever the individual results.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in _fieldlist)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Keeps only fields whose ID isn't empty. Only the three trap fields receive an ID through
        /// SetID, so whether Apply, Enabled and Disabled appear depends on the default ID.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var res = new List<object>();

            foreach (var item in FieldList)
            {
                if (item.FieldObject.ID != string.Empty)
                {
                    res.Add(item.SNMPObject);
                }
            }
            return res;

        }
        /// <summary>
        /// Works like the parameterless overload, but skips a null SNMPObject and lets the flags
        /// leave out Ini and Fac objects. The &amp; operator evaluates both operands, which for
        /// these booleans gives the same result as &amp;&amp;.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> res = new List<object>();
            foreach (var item in FieldList)
            {
                if (item.SNMPObject != null)
                {
                    res.Add(item.SNMPObject);
                }
                if (item.SNMPObjectIni != null & isIni == true)
                {
                    res.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null & isFactory == true)
                {
                    res.Add(item.SNMPObjectFac);
                }
            }
            return res;
        }
        #endregion
    }




}
