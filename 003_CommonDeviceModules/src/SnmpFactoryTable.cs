/*
 * Builds a parameter block that exposes four table rows over SNMP, each row pairing a P value with
 * a DBM value, both read and written as octet strings at OIDs formed from a caller-supplied table
 * OID. The constructor has InitFields build the field list and the two local manual-entry fields,
 * then appends the monitor field to that list. Button clicks reach SetField through SetClick,
 * which finds the table in the button's DataContext; SetField then copies a monitor reading or a
 * manual value into one row's command value. GetSNMPFields, SyncData and GetFieldConfig all walk
 * the same field list.
 */
using MelveTro;
using Lextm.SharpSnmpLib;
using CommonDeviceModules;
using CommonHelpers;
using System.CodeDom;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace CommonDeviceModules
{
    public class SnmpFactoryTable : CommonDeviceModules.ParameterBlock.DevParamBlock
    {
        //RF&SW
        private const string v1oid = ".1.2.1";
        /// <summary>
        /// P rows use the .1.2.n suffixes and DBM rows the .1.3.n suffixes, appended to tableoid;
        /// for example, tableoid ".9" gives ".9.1.2.1" for P1 and ".9.1.3.1" for DBM1.
        /// </summary>
        private const string v2oid = ".1.2.2";
        private const string v3oid = ".1.2.3";
        private const string v4oid = ".1.2.4";
        private const string d1oid = ".1.3.1";
        private const string d2oid = ".1.3.2";
        private const string d3oid = ".1.3.3";
        private const string d4oid = ".1.3.4";


        /// <summary>
        /// Taken from monitorset and exposed only through SetAllowed; SetField does not consult it.
        /// </summary>
        private bool _setallowed;
        /// <summary>
        /// Source for sourceindex 0, and the only constructor argument added to _fieldlist, so it
        /// is synced and exported with the eight table fields.
        /// </summary>
        private SNMPCommandField _monitor;
        /// <summary>
        /// Only assigned by the second constructor and never added to _fieldlist, so SyncData does
        /// not refresh it and GetSNMPFields does not export it.
        /// </summary>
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
        /// Manual-entry sources for sourceindex 1 and 2; they are plain CommandFields outside
        /// _fieldlist, so they are never synced or sent over SNMP.
        /// </summary>
        private CommandField _dummy;
        private CommandField _dummyDBM;
        /// <summary>
        /// Holds the table's display name and visibility, changed through ChangeTableName and
        /// ChangeVisibility.
        /// </summary>
        private CommandField _tableProperties;

        public SnmpFactoryTable(Dictionary<string, string> parameters, string tableoid, SNMPCommandField monitor, string dummyname = "", string dummyunit = "V", string dummydbmname = "", string dummydbunit = "dB", bool monitorset = false)
            : base(parameters, monitor.FieldObject.Props)
        {
            // The device's parameters, which the monitor field carries, serve the table's fields
            // and the Dummy/DummyDBM entries, as every first-commit copy gave them the device's.
            // InitFields replaces _fieldlist with a new list, so the monitor must be added after
            // it, or the monitor would be dropped from the list.
            InitFields(parameters, tableoid, dummyname, dummyunit, dummydbmname, dummydbunit);
            _monitor = monitor;
            _setallowed = monitorset;
            _fieldlist.Add(monitor);
            _tableProperties = new CommandField("MAGIC", "", "", "", _deviceparameters );
        }

        /// <summary>
        /// Chaining to the first constructor means the field list is already complete when Monitor2
        /// is stored, which keeps Monitor2 out of it.
        /// </summary>
        public SnmpFactoryTable(Dictionary<string, string> parameters, string tableoid, SNMPCommandField monitor, SNMPCommandField monitor2, string dummyname = "", string dummyunit = "V", string dummydbmname = "", string dummydbunit = "dB", bool monitorset = false)
            : this(parameters, tableoid, monitor, dummyname, dummyunit, dummydbmname, dummydbunit, monitorset)
        {
            _monitor2 = monitor2;
        }


        public bool SetAllowed { get { return _setallowed; } }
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
        public CommandField TableProperties { get { return _tableProperties; } }
    
        /// <summary>
        /// Only the DisplayName of TableProperties changes; the row fields keep their own names.
        /// </summary>
        public void ChangeTableName(string tableName)
        {
            _tableProperties.DisplayName=tableName ;
        }
        /// <summary>
        /// Collapsed rather than Hidden, so in WPF the hidden table also gives up its layout space.
        /// </summary>
        public void ChangeVisibility(bool isVisible) => _tableProperties.ControlVisible = isVisible ? Visibility.Visible : Visibility.Collapsed;


        /// <summary>
        /// Builds the fields in the order DBM1 to DBM4, then P1 to P4, so FieldList ends up as
        /// those eight followed by the monitor. actparameters is used only to obtain the SNMP
        /// config, while every field is given _deviceparameters.
        /// </summary>
        protected void InitFields(Dictionary<string, string> actparameters, string tableoid, string dummyname, string dummyunit, string dummydbmname, string dummydbunit)
        {
   
            _fieldlist = new List<SNMPCommandField>();

            //Dummy
            _dummy = new CommandField(dummyname, dummyunit, dummyname, "",_deviceparameters );
            // Starting at "0" means a copy made before anything is entered writes "0" rather than
            // an empty value.
            _dummy.SetMomValue("0");
            _dummyDBM= new CommandField(dummydbmname, dummydbunit, dummydbmname, "", _deviceparameters);
            _dummyDBM.SetMomValue("0");

            // One config object is shared by all eight SNMP fields.
            SNMPConfig cfg = SNMPConfig.GetConfig(actparameters);
            
            // Reused as scratch variables; each row assigns new instances, so no two rows share a
            // CommandField or SNMPField.
            CommandField cf;
            MelveTro.SNMPChannel.SNMPField sf;

            cf = new CommandField("DBM1", "", "SAVE", "", _deviceparameters);
            // The SNMPField is named after the CommandField's DisplayName, which ties each OID to
            // its row label.
            sf = new MelveTro.SNMPChannel.SNMPField(tableoid + d1oid, (byte)SnmpType.OctetString, cfg, cf.DisplayName, -1, 2, 1500);
            _dbm1 = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(DBM1);

            cf = new CommandField("DBM2", "", "SAVE", "", _deviceparameters );
            sf = new MelveTro.SNMPChannel.SNMPField(tableoid + d2oid, (byte)SnmpType.OctetString, cfg, cf.DisplayName, -1, 2, 1500);
            _dbm2 = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(DBM2);

            cf = new CommandField("DBM3", "", "SAVE", "", _deviceparameters );
            sf = new MelveTro.SNMPChannel.SNMPField(tableoid + d3oid, (byte)SnmpType.OctetString, cfg, cf.DisplayName, -1, 2, 1500);
            _dbm3 = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(DBM3);

            cf = new CommandField("DBM4", "", "SAVE", "", _deviceparameters );
            sf = new MelveTro.SNMPChannel.SNMPField(tableoid + d4oid, (byte)SnmpType.OctetString, cfg, cf.DisplayName, -1, 2, 1500);
            _dbm4 = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(DBM4);

         
            // The P rows repeat the DBM pattern but use the v suffixes.
            cf = new CommandField("P1", "", "SAVE", "", _deviceparameters );
            sf = new MelveTro.SNMPChannel.SNMPField(tableoid + v1oid, (byte)SnmpType.OctetString, cfg, cf.DisplayName, -1, 2, 1500);
            _p1 = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(P1);

            cf = new CommandField("P2", "", "SAVE", "", _deviceparameters );
            sf = new MelveTro.SNMPChannel.SNMPField(tableoid + v2oid, (byte)SnmpType.OctetString, cfg, cf.DisplayName, -1, 2, 1500);
            _p2 = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(P2);

            cf = new CommandField("P3", "", "SAVE", "", _deviceparameters );
            sf = new MelveTro.SNMPChannel.SNMPField(tableoid + v3oid, (byte)SnmpType.OctetString, cfg, cf.DisplayName, -1, 2, 1500);
            _p3 = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(P3);

            cf = new CommandField("P4", "", "SAVE", "", _deviceparameters );
            sf = new MelveTro.SNMPChannel.SNMPField(tableoid + v4oid, (byte)SnmpType.OctetString, cfg, cf.DisplayName, -1, 2, 1500);
            _p4 = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(P4);

        }

      


        public static void SetClick(object sender, int index, int sourceindex)
        {
            // Clicks whose button DataContext is not a SnmpFactoryTable are ignored.
            SnmpFactoryTable itb = (sender as Button).DataContext as SnmpFactoryTable;
            if (itb != null) itb.SetField(index, sourceindex);
        }

        public void SetField(int index, int sourceindex)
        {
            // index selects the row from 1 to 4, and any other value does nothing. sourceindex 0
            // copies the monitor reading into P, 1 copies the manual value into P, 2 copies
            // the manual dB value into DBM, and 3 copies Monitor2's display text into DBM. Any
            // other sourceindex leaves the row unchanged, as does 3 on a table built without
            // Monitor2 (029's and 030's Set Real of the third row).
            if (sourceindex == 3 && Monitor2 == null) return;
            switch(index)
            {
                default:return;

                case 1:
                    // Only sourceindex 0 copies MomText; the manual and Monitor2 sources copy
                    // MomDisplayText instead.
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



        /// <summary>
        /// Returns FieldList, which holds the eight row fields and the monitor but not Dummy,
        /// DummyDBM or Monitor2.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Each field adds its SNMPObject, plus its Ini and Fac objects when they are non-null; for
        /// example, a field that has only an Ini object contributes two entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> o = new List<object>();

            foreach (SNMPCommandField cf in this.FieldList)
            {
                o.Add(cf.SNMPObject);
                if (cf.SNMPObjectIni != null) o.Add(cf.SNMPObjectIni);
                if (cf.SNMPObjectFac != null) o.Add(cf.SNMPObjectFac);
            }
            return o;
        }


        /// <summary>
        /// Both flags are ignored, so callers always get the full list from GetSNMPFields().
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            return GetSNMPFields();
        }

        /// <summary>
        /// Calls SyncValues(true) on every listed field whatever autorefresh and forcerefresh are,
        /// and always reports success.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {

            foreach (CommonDeviceModules.SNMPCommandField cdfi in this.FieldList)
               
                    cdfi.SyncValues(true);
            
         
            return true;
        }

        /// <summary>
        /// Non-superusers get an empty list, and onlyconfig is ignored.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> o = new List<object>();

            if(superuser)
            { 
            foreach (SNMPCommandField cf in this.FieldList)
                {
                    // Fields with an empty ID are skipped, and only the main SNMPObject is
                    // returned, never the Ini or Fac objects.
                    if (cf.FieldObject.ID != string.Empty) o.Add(cf.SNMPObject);
                }
            }
            return o;
        }



    }
}
