/*
 * Exposes a BRTL33 factory table of four P values and four DBM values as SNMP command fields, plus
 * a monitor field passed in by the caller. Each OID is a table OID from the caller with a fixed
 * suffix added. Two local dummy fields, each started at "0", hold values that can be copied into
 * the table. A static button handler finds the table through the clicked button's DataContext and
 * calls SetField, which picks a target row by index and a source by sourceindex. The overrides
 * hand out the field list, monitor included, for syncing and SNMP queries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MelveTro;
using EllaNix;
using CommonHelpers;
using Xceed.Wpf.Toolkit;
using CommonDeviceModules;
using System.Xml.Serialization;
using System.ComponentModel;
namespace DEVICE_BRTL33
{
    /// <summary>
    /// Monitor can be a variable parameter, hence the monitorset parameter
    /// </summary>
    public class SnmpFactoryTable : DevParamBlock
    {
        #region private fields
        /// <summary>
        /// Suffixes appended to the table OID for P1 to P4.
        /// </summary>
        private const string v1oid = ".1.2.1";
        private const string v2oid = ".1.2.2";
        private const string v3oid = ".1.2.3";
        private const string v4oid = ".1.2.4";

        /// <summary>
        /// Suffixes appended to the table OID for DBM1 to DBM4.
        /// </summary>
        private const string d1oid = ".1.3.1";
        private const string d2oid = ".1.3.2";
        private const string d3oid = ".1.3.3";
        private const string d4oid = ".1.3.4";

        /// <summary>
        /// Copy of the monitorset constructor argument, exposed read-only through SetAllowed.
        /// </summary>
        private Boolean _setallowed;
        /// <summary>
        /// Field supplied by the caller and shared with this table; it is the source copied into a
        /// P field when sourceindex is 0.
        /// </summary>
        private SNMPCommandField _monitor;
        private SNMPCommandField _dbm1;
        private SNMPCommandField _dbm2;
        private SNMPCommandField _dbm3;
        private SNMPCommandField _dbm4;
        private SNMPCommandField _p1;
        private SNMPCommandField _p2;
        private SNMPCommandField _p3;
        private SNMPCommandField _p4;
        /// <summary>
        /// Local fields with no SNMP object that are not in _fieldlist, so the table's sync and
        /// SNMP lists leave them out. Their display text is the source for sourceindex 1 (Dummy)
        /// and 2 (DummyDBM).
        /// </summary>
        private CommandField _dummy;
        private CommandField _dummyDBM;
        #endregion
        #region ctor

        /// <summary>
        /// The optional names and units label the two dummy fields.
        /// </summary>
        public SnmpFactoryTable(Dictionary<string, string> parameters, string tableoid, SNMPCommandField monitor, string dummyname = "", string dummyunit = "V", string dummydbmname = "", string dummydbunit = "dB", Boolean monitorset = false)
            : base(parameters)
        {
            // InitFields creates a new _fieldlist, so the monitor can only be appended after it; a
            // monitor added earlier would be lost.
            InitFields(parameters, tableoid, dummyname, dummyunit, dummydbmname, dummydbunit);
            _monitor = monitor;
            _setallowed = monitorset;
            // The monitor becomes the ninth and last entry, so this table's SyncData and SNMP
            // lists cover it as well.
            _fieldlist.Add(monitor);
        }
        #endregion
        #region public property
        public Boolean SetAllowed { get { return _setallowed; } }
        public SNMPCommandField Monitor { get { return _monitor; } }
        public SNMPCommandField DBM1 { get { return _dbm1; } }
        public SNMPCommandField DBM2 { get { return _dbm2; } }
        public SNMPCommandField DBM3 { get { return _dbm3; } }
        public SNMPCommandField DBM4 { get { return _dbm4; } }
        public SNMPCommandField P1 { get { return _p1; } }
        public SNMPCommandField P2 { get { return _p2; } }
        public SNMPCommandField P3 { get { return _p3; } }
        public SNMPCommandField P4 { get { return _p4; } }
        public CommandField Dummy { get { return _dummy; } }
        public CommandField DummyDBM { get { return _dummyDBM; } }
        #endregion
        #region protected
        /// <summary>
        /// Builds the dummy fields, then eight SNMP fields in the order DBM1 to DBM4 and P1 to P4,
        /// all sharing one SNMPConfig. Example: with tableoid "T", P2 gets "T.1.2.2" and DBM2 gets
        /// "T.1.3.2".
        /// </summary>
        protected void InitFields(Dictionary<string, string> actparameters, string tableoid, string dummyname, string dummyunit, string dummydbmname, string dummydbunit)
        {
            _fieldlist = new List<SNMPCommandField>();
            // Each dummy gets its own new BRTL33Parameters rather than _deviceparameters.
            _dummy = new CommandField(dummyname, dummyunit, dummyname, "", new BRTL33Parameters());
            // Both dummies start with the value "0".
            _dummy.SetMomValue("0", false, false, true);
            _dummyDBM = new CommandField(dummydbmname, dummydbunit, dummydbmname, "", new BRTL33Parameters());
            _dummyDBM.SetMomValue("0", false, false, true);

            //the associated command
            SNMPConfig actconfig = null;
            CommandField actcommand = null;
            SNMPChannel.SNMPField actsnmpfield = null;
            actconfig = SNMPConfig.GetConfig(actparameters);
            //DBM1
            actcommand = new CommandField("DBM1", "", "", "", _deviceparameters);
            // All eight SNMP fields use the same type byte and differ only in name and OID suffix.
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + d1oid, (byte)4, actconfig, actcommand.DisplayName);
            _dbm1 = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(DBM1);
            //DBM2
            actcommand = new CommandField("DBM2", "", "", "", _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + d2oid, (byte)4, actconfig, actcommand.DisplayName);
            _dbm2 = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(DBM2);
            //DBM3
            actcommand = new CommandField("DBM3", "", "", "", _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + d3oid, (byte)4, actconfig, actcommand.DisplayName);
            _dbm3 = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(DBM3);
            //DBM4
            actcommand = new CommandField("DBM4", "", "", "", _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + d4oid, (byte)4, actconfig, actcommand.DisplayName);
            _dbm4 = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(DBM4);
            //P1
            actcommand = new CommandField("P1", "", "", "", _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + v1oid, (byte)4, actconfig, actcommand.DisplayName);
            _p1 = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(P1);
            //P2
            actcommand = new CommandField("P2", "", "", "", _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + v2oid, (byte)4, actconfig, actcommand.DisplayName);
            _p2 = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(P2);
            //P3
            actcommand = new CommandField("P3", "", "", "", _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + v3oid, (byte)4, actconfig, actcommand.DisplayName);
            _p3 = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(P3);
            //P4
            actcommand = new CommandField("P4", "", "", "", _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + v4oid, (byte)4, actconfig, actcommand.DisplayName);
            _p4 = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(P4);
        }
        #endregion
        #region public static methods
        /// <summary>
        /// Static so a button click handler can call it with the clicked button as sender. The
        /// table comes from the button's DataContext, and a DataContext of any other type makes the
        /// call do nothing.
        /// </summary>
        public static void SetClick(object sender, int index, int sourceindex)
        {
            SnmpFactoryTable actobj = (sender as System.Windows.Controls.Button).DataContext as SnmpFactoryTable;
            if (actobj != null)
            {
                actobj.SetField(index, sourceindex);
            }
        }

        /// <summary>
        /// index 1 to 4 picks the row. sourceindex 0 copies the monitor's MomText into that row's P
        /// field, 1 copies Dummy's display text into the P field, and 2 copies DummyDBM's display
        /// text into the DBM field. Example: SetField(3, 2) sets DBM3 from DummyDBM. Any other
        /// index or sourceindex changes nothing.
        /// </summary>
        public void SetField(int index, int sourceindex)
        {
            switch (index)
            {
                case 1:
                    if(sourceindex == 0)
                    { 
                        P1.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
                    }
                    if (sourceindex == 1)
                    {
                        P1.FieldObject.SetCommandValue(Dummy.MomDisplayText);
                    }
                    if (sourceindex == 2)
                    {
                        DBM1.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
                    }
                    break;
                case 2:
                    if (sourceindex == 0)
                    {
                        P2.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
                    }
                    if (sourceindex == 1)
                    {
                        P2.FieldObject.SetCommandValue(Dummy.MomDisplayText);
                    }
                    if (sourceindex == 2)
                    {
                        DBM2.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
                    }
                    break;
                case 3:
                    if (sourceindex == 0)
                    {
                        P3.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
                    }
                    if (sourceindex == 1)
                    {
                        P3.FieldObject.SetCommandValue(Dummy.MomDisplayText);
                    }
                    if (sourceindex == 2)
                    {
                        DBM3.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
                    }
                    break;
                case 4:
                    if (sourceindex == 0)
                    {
                        P4.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
                    }
                    if (sourceindex == 1)
                    {
                        P4.FieldObject.SetCommandValue(Dummy.MomDisplayText);
                    }
                    if (sourceindex == 2)
                    {
                        DBM4.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
                    }
                    break;
            }
        }
        #endregion
        #region overrides
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Includes the monitor's SNMP objects too, since the monitor is in FieldList; each field's
        /// Ini and Fac objects follow it when not null.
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
        /// Syncs each field with autorefresh true and forcerefresh false on every call; the
        /// arguments passed in are not used.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in _fieldlist)
            {
                item.SyncValues(true, false);
            }
            return true;
        }

        /// <summary>
        /// Returns the SNMPObject of every field, monitor included, with no filtering on superuser
        /// or onlyconfig.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var res = new List<object>();

            foreach (var item in FieldList)
            {
                res.Add(item.SNMPObject);
            }
            return res;
        }

        /// <summary>
        /// Works like the parameterless overload, but null SNMPObject entries are skipped and the
        /// flags can leave out the Ini and Fac objects.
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
