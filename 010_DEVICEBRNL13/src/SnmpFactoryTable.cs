/*
 * Builds a four-row table of SNMP fields under a caller-supplied table OID, where each row holds a
 * P value and a DBM value. Alongside the table it keeps one or two monitor fields and two local
 * dummy fields that are not bound to SNMP. The constructor calls InitFields to create the eight
 * table fields and then appends the first monitor to the same _fieldlist, so the monitor is synced
 * and exported with them. SetClick is called with a Button whose DataContext is the table and
 * forwards to SetField, which copies a monitor or dummy value into the command value of one row.
 */
using System;
using System.Collections.Generic;

using MelveTro;
using CommonHelpers;
using EllaNix;

using System.Windows.Controls;

namespace DEVICE_BRNL13
{
    public class SnmpFactoryTable : DevParamBlock
    {
        #region Constructor

        /// <summary>
        /// The monitor is added only after InitFields, because InitFields assigns a new _fieldlist
        /// and would discard anything added earlier. The resulting list holds nine fields.
        /// </summary>
        public SnmpFactoryTable(Dictionary<string, string> parameters, String tableoid, SNMPCommandField monitor, string dummyname = "", string dummyunit = "V", string dummydbmname = "", String dummydbunit = "dB", Boolean monitorset = false)
            : base(parameters)
        {
            InitFields(parameters, tableoid, dummyname, dummyunit, dummydbmname, dummydbunit);
            _monitor = monitor;
            _setallowed = monitorset;
            _fieldlist.Add(monitor);
        }

        /// <summary>
        /// This constructor also stores monitor2, which SetField reads for source index 3. As in
        /// the other constructor, only the first monitor is added to _fieldlist, so monitor2 is
        /// neither synced nor exported by this table.
        /// </summary>
        public SnmpFactoryTable(Dictionary<string, string> parameters, String tableoid, SNMPCommandField monitor, SNMPCommandField monitor2, string dummyname = "", string dummyunit = "V", string dummydbmname = "", String dummydbunit = "dB", Boolean monitorset = false)
            : base(parameters)
        {
            InitFields(parameters, tableoid, dummyname, dummyunit, dummydbmname, dummydbunit);
            _monitor = monitor;
            _monitor2 = monitor2;
            _setallowed = monitorset;
            _fieldlist.Add(monitor);
        }

        #endregion;

        #region Constants

        /// <summary>
        /// Each suffix is appended to the caller's table OID. For a table OID of ".1.5", P1 is read
        /// at ".1.5.1.2.1" and DBM4 at ".1.5.1.3.4": the .1.2.n suffixes belong to the P row values
        /// and the .1.3.n suffixes to the DBM row values.
        /// </summary>
        const string v1oid = ".1.2.1";
        const string v2oid = ".1.2.2";
        const string v3oid = ".1.2.3";
        const string v4oid = ".1.2.4";
        const string d1oid = ".1.3.1";
        const string d2oid = ".1.3.2";
        const string d3oid = ".1.3.3";
        const string d4oid = ".1.3.4";

        #endregion

        #region Monitor Fields

        /// <summary>
        /// This value is taken from the monitorset constructor argument and is only exposed through
        /// SetAllowed.
        /// </summary>
        private Boolean _setallowed;

        private SNMPCommandField _monitor;
        private SNMPCommandField _monitor2;

        private SNMPCommandField _dbm1;
        private SNMPCommandField _dbm2;
        private SNMPCommandField _dbm3;
        private SNMPCommandField _dbm4;

        private SNMPCommandField _p1;
        private SNMPCommandField _p2;
        private SNMPCommandField _p3;
        private SNMPCommandField _p4;

        /// <summary>
        /// The two dummy fields are plain CommandFields outside _fieldlist, so SyncData never
        /// refreshes them and the export methods never return them.
        /// </summary>
        private CommandField _dummy;
        private CommandField _dummyDBM;

        public Boolean SetAllowed { get { return _setallowed; } }
        public SNMPCommandField Monitor { get { return _monitor; } }
        public SNMPCommandField Monitor2 { get { return _monitor2; } }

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

        #region Functions

        /// <summary>
        /// Creates the two dummy fields, then the eight table fields. The first four dummy-field
        /// arguments come from the caller, and the dummy fields get a fresh BRNL13Parameters object
        /// instead of _deviceparameters.
        /// </summary>
        protected void InitFields(Dictionary<string, string> actparameters, String tableoid, string dummyname, string dummyunit, string dummydbmname, String dummydbunit)
        {
            _fieldlist = new List<SNMPCommandField>();

            // The dummy's display name is also passed as its third CommandField argument, and its
            // value is seeded with "0".
            _dummy = new CommandField(dummyname, dummyunit, dummyname, "", new BRNL13Parameters(), "---", System.Windows.Visibility.Visible);
            _dummy.SetMomValue("0", false, false, true);

            _dummyDBM = new CommandField(dummydbmname, dummydbunit, dummydbmname, "", new BRNL13Parameters(), "---", System.Windows.Visibility.Visible);
            _dummyDBM.SetMomValue("0", false, false, true);

            SNMPConfig actconfig = SNMPConfig.GetConfig(actparameters);
            CommandField actfield;
            SNMPChannel.SNMPField actsnmpfield;

            // All eight table fields are read as DisplayString. Because the DBM fields are added
            // before the P fields, _fieldlist ends up ordered DBM1 to DBM4, P1 to P4, and then the
            // monitor added by the constructor.
            actfield = new CommandField("DBM1", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + d1oid, SNMPChannel.SNMPTYPE.DisplayString, actconfig, actfield.DisplayName);
            _dbm1 = new SNMPCommandField(actfield, actsnmpfield);
            _fieldlist.Add(DBM1);

            actfield = new CommandField("DBM2", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + d2oid, SNMPChannel.SNMPTYPE.DisplayString, actconfig, actfield.DisplayName);
            _dbm2 = new SNMPCommandField(actfield, actsnmpfield);
            _fieldlist.Add(DBM2);

            actfield = new CommandField("DBM3", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + d3oid, SNMPChannel.SNMPTYPE.DisplayString, actconfig, actfield.DisplayName);
            _dbm3 = new SNMPCommandField(actfield, actsnmpfield);
            _fieldlist.Add(DBM3);

            actfield = new CommandField("DBM4", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + d4oid, SNMPChannel.SNMPTYPE.DisplayString, actconfig, actfield.DisplayName);
            _dbm4 = new SNMPCommandField(actfield, actsnmpfield);
            _fieldlist.Add(DBM4);

            actfield = new CommandField("P1", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + v1oid, SNMPChannel.SNMPTYPE.DisplayString, actconfig, actfield.DisplayName);
            _p1 = new SNMPCommandField(actfield, actsnmpfield);
            _fieldlist.Add(P1);

            actfield = new CommandField("P2", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + v2oid, SNMPChannel.SNMPTYPE.DisplayString, actconfig, actfield.DisplayName);
            _p2 = new SNMPCommandField(actfield, actsnmpfield);
            _fieldlist.Add(P2);

            actfield = new CommandField("P3", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + v3oid, SNMPChannel.SNMPTYPE.DisplayString, actconfig, actfield.DisplayName);
            _p3 = new SNMPCommandField(actfield, actsnmpfield);
            _fieldlist.Add(P3);

            actfield = new CommandField("P4", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            actsnmpfield = new SNMPChannel.SNMPField(tableoid + v4oid, SNMPChannel.SNMPTYPE.DisplayString, actconfig, actfield.DisplayName);
            _p4 = new SNMPCommandField(actfield, actsnmpfield);
            _fieldlist.Add(P4);
        }

        /// <summary>
        /// Finds the table through the button's DataContext. If the DataContext is not a
        /// SnmpFactoryTable, the cast yields null and nothing is set.
        /// </summary>
        public static void SetClick(object sender, int index, int sourceindex)
        {
            SnmpFactoryTable table = (sender as Button).DataContext as SnmpFactoryTable;
            if (table != null)
            {
                table.SetField(index, sourceindex);
            }
        }

        /// <summary>
        /// The index argument picks the row (1 to 4), and the sourceindex argument picks both the
        /// source and the target. Source 0 copies Monitor.MomText into P, 1 copies Dummy's display
        /// text into P, 2 copies DummyDBM's display text into DBM, and 3 copies Monitor2's display
        /// text into DBM. For example, SetField(3, 2) sets DBM3 from DummyDBM. Any other index or
        /// sourceindex leaves every field unchanged. Source 3 needs Monitor2, which only the second
        /// constructor sets.
        /// </summary>
        public void SetField(int index, int sourceindex)
        {
            switch (index)
            {
                case 1:
                    if (sourceindex == 0) P1.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
                    if (sourceindex == 1) P1.FieldObject.SetCommandValue(Dummy.MomDisplayText);
                    if (sourceindex == 2) DBM1.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
                    if (sourceindex == 3) DBM1.FieldObject.SetCommandValue(Monitor2.FieldObject.MomDisplayText);
                    break;
                case 2:
                    if (sourceindex == 0) P2.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
                    if (sourceindex == 1) P2.FieldObject.SetCommandValue(Dummy.MomDisplayText);
                    if (sourceindex == 2) DBM2.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
                    if (sourceindex == 3) DBM2.FieldObject.SetCommandValue(Monitor2.FieldObject.MomDisplayText);
                    break;
                case 3:
                    if (sourceindex == 0) P3.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
                    if (sourceindex == 1) P3.FieldObject.SetCommandValue(Dummy.MomDisplayText);
                    if (sourceindex == 2) DBM3.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
                    if (sourceindex == 3) DBM3.FieldObject.SetCommandValue(Monitor2.FieldObject.MomDisplayText);
                    break;
                case 4:
                    if (sourceindex == 0) P4.FieldObject.SetCommandValue(Monitor.FieldObject.MomText);
                    if (sourceindex == 1) P4.FieldObject.SetCommandValue(Dummy.MomDisplayText);
                    if (sourceindex == 2) DBM4.FieldObject.SetCommandValue(DummyDBM.MomDisplayText);
                    if (sourceindex == 3) DBM4.FieldObject.SetCommandValue(Monitor2.FieldObject.MomDisplayText);
                    break;

            }
        }

        #endregion

        /// <summary>
        /// Returns the table's own list: the eight table fields followed by the first monitor.
        /// </summary>
        public override List<SNMPCommandField> GetFields() { return FieldList; }
        /// <summary>
        /// Works in the same way as the collection in the power block: for each field in list
        /// order, it adds the main SNMP object, then the Ini and Fac objects when they are not
        /// null.
        /// </summary>
        public override List<Object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> actobjs = new List<object>();

            foreach (SNMPCommandField actcommandfield in FieldList)
            {
                actobjs.Add(actcommandfield.SNMPObject);
                if (actcommandfield.SNMPObjectIni != null)
                {
                    actobjs.Add(actcommandfield.SNMPObjectIni);
                }
                if (actcommandfield.SNMPObjectFac != null)
                {
                    actobjs.Add(actcommandfield.SNMPObjectFac);
                }

            }
            return actobjs;
        }

        /// <summary>
        /// Walks the nine fields in _fieldlist, passing autorefresh true and forcerefresh false to
        /// each one. The dummy fields and the second monitor are not included, and the method
        /// returns true in every case.
        /// </summary>
        public override Boolean SyncData(Boolean autorefresh = true, Boolean forcerefresh = false)
        {
            foreach (SNMPCommandField actcommandfield in FieldList)
            {
                actcommandfield.SyncValues(true, false);
            }

            return true;
        }

        /// <summary>
        /// When superuser is true, returns the main SNMP object of each of the nine listed fields.
        /// Otherwise it returns an empty list. Ini and Fac objects are never added here.
        /// </summary>
        public override List<object> GetFieldConfig(Boolean superuser, Boolean onlyconfig)
        {
            List<object> actobjs = new List<object>();

            if (superuser)
            {
                foreach (SNMPCommandField actcommandfield in FieldList)
                {
                    actobjs.Add(actcommandfield.SNMPObject);
                }
            }
            return actobjs;
        }
    }
}
