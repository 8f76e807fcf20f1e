/*
 * Builds one block of SNMP-backed values under a single table OID: four P entries, four DBM
 * entries and a monitor field supplied by the caller. A button press can copy a source value into
 * one of these entries. The constructor runs InitFields to create the eight entries and two local
 * dummy fields, then appends the monitor, so the field list reads DBM1 to DBM4, P1 to P4, then the
 * monitor. SetClick finds the block through the clicked button's DataContext and passes a channel
 * index and a source index to SetField, which writes a command value into the chosen entry.
 * SyncData, GetSNMPFields and GetFieldConfig all walk that one field list, so the two dummy
 * fields, which are not in it, are neither synced nor exported.
 */
namespace DEVICE_DDAS
{
    using MelveTro;
    using EllaNix;
    using CommonHelpers;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Channels are numbered 1 to 4, and each channel has a P field and a DBM field with the same
    /// number; SetField relies on that pairing.
    /// </summary>
    public class SnmpFactoryTable : DevParamBlock
    {
        /// <summary>
        /// OID suffixes for the P fields, appended to the table OID; the last digit is the channel
        /// number, so with a table OID of ".9" P2 is addressed as ".9.1.2.2".
        /// </summary>
        private const string v1oid = ".1.2.1";
        private const string v2oid = ".1.2.2";
        private const string v3oid = ".1.2.3";
        private const string v4oid = ".1.2.4";
        /// <summary>
        /// Suffixes for the DBM fields, in the ".1.3" branch beside the P fields' ".1.2"; with a
        /// table OID of ".9", DBM4 becomes ".9.1.3.4".
        /// </summary>
        private const string d1oid = ".1.3.1";
        private const string d2oid = ".1.3.2";
        private const string d3oid = ".1.3.3";
        private const string d4oid = ".1.3.4";
        /// <summary>
        /// Copied from the monitorset constructor argument and read only by the SetAllowed getter.
        /// </summary>
        private bool _setallowed;
        /// <summary>
        /// Built by the caller, not here, and appended to the field list after InitFields so it is
        /// synced and exported with the other entries; it is the source SetField uses when
        /// sourceindex is 0.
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
        /// Local value fields that get their own new DDASParameters rather than the block's device
        /// parameters and start at "0". SetField copies their display text into a P or DBM field
        /// when sourceindex is 1 or 2. They are never added to the field list.
        /// </summary>
        private CommandField _dummy;
        private CommandField _dummyDBM;

        /// <summary>
        /// dummyname, dummyunit, dummydbmname and dummydbunit go only to the two local dummy
        /// fields; their units default to "V" and "dB".
        /// </summary>
        public SnmpFactoryTable(Dictionary<string, string> parameters, string tableoid, SNMPCommandField monitor,  
            string dummyname = "", string dummyunit = "V",string dummydbmname = "",string dummydbunit = "dB", bool monitorset = false) :
            base(parameters)
        {
            // InitFields assigns a new list to _fieldlist, so the monitor has to be added after
            // this call; anything added earlier would be lost when the list is replaced.
            this.InitFields(parameters, tableoid, dummyname, dummyunit, dummydbmname, dummydbunit);
            this._monitor = monitor;
            this._setallowed = monitorset;
            this._fieldlist.Add(monitor);
        }
        #region objects and properties
        public bool SetAllowed
        {
            get
            {
                return this._setallowed;
            }
        }

        public SNMPCommandField Monitor
        {
            get
            {
                return this._monitor;
            }
        }

        public SNMPCommandField DBM1
        {
            get
            {
                return this._dbm1;
            }
        }

        public SNMPCommandField DBM2
        {
            get
            {
                return this._dbm2;
            }
        }

        public SNMPCommandField DBM3
        {
            get
            {
                return this._dbm3;
            }
        }

        public SNMPCommandField DBM4
        {
            get
            {
                return this._dbm4;
            }
        }

        public SNMPCommandField P1
        {
            get
            {
                return this._p1;
            }
        }

        public SNMPCommandField P2
        {
            get
            {
                return this._p2;
            }
        }

        public SNMPCommandField P3
        {
            get
            {
                return this._p3;
            }
        }

        public SNMPCommandField P4
        {
            get
            {
                return this._p4;
            }
        }

        public CommandField Dummy
        {
            get
            {
                return this._dummy;
            }
        }

        public CommandField DummyDBM
        {
            get
            {
                return this._dummyDBM;
            }
        }

        /// <summary>
        /// Builds all eight SNMP fields from one SNMPConfig read from the parameters. Each pairs a
        /// CommandField with an SNMPField whose OID is tableoid plus a suffix constant, and each
        /// SNMPField takes the CommandField's DisplayName.
        /// </summary>
        protected void InitFields(Dictionary<string, string> actparameters, string tableoid,string dummyname ,string dummyunit, string dummydbmname, string dummydbunit)
        {
            MelveTro.SNMPConfig actconfig = null;
            CommonHelpers.CommandField objectfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;

            // Starting from a fresh list means that calling this again would also drop the monitor
            // the constructor appended.
            this._fieldlist = new List<SNMPCommandField>();
 
            // Each dummy is given "0" right after it is created, so SetField copies that value
            // until something else changes it.
            this._dummy = new CommonHelpers.CommandField(dummyname, dummyunit, dummyname, "",new DDASParameters(), "---",Visibility.Visible);
            this._dummy.SetMomValue("0", false, false);
            this._dummyDBM = new CommonHelpers.CommandField(dummydbmname, dummydbunit, dummydbmname, "", new DDASParameters(), "---", Visibility.Visible);
            this._dummyDBM.SetMomValue("0", false, false);
            // One configuration object is shared by all eight SNMP fields.
            actconfig = MelveTro.SNMPConfig.GetConfig(actparameters);
            // The DBM fields are built first, so they come before the P fields in the field list
            // and in every list built from it.
            objectfield = new CommonHelpers.CommandField("DBM1", "", "", "", this._deviceparameters, "---",Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(tableoid +d1oid, 4, actconfig, objectfield.DisplayName);
            this._dbm1 = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(DBM1);
            objectfield = new CommonHelpers.CommandField("DBM2", "", "", "", this._deviceparameters, "---", Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(tableoid + d2oid, 4, actconfig, objectfield.DisplayName);
            this._dbm2 = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(DBM2);
            objectfield = new CommonHelpers.CommandField("DBM3", "", "", "", this._deviceparameters, "---", Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(tableoid + d3oid, 4, actconfig, objectfield.DisplayName);
            this._dbm3 = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(DBM3);
            objectfield = new CommonHelpers.CommandField("DBM4", "", "", "", this._deviceparameters, "---", Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(tableoid + d4oid, 4, actconfig, objectfield.DisplayName);
            this._dbm4 = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(DBM4);

            // The P fields use the v-prefixed constants, so P1 to P4 map to suffixes ".1.2.1" to
            // ".1.2.4".
            objectfield = new CommonHelpers.CommandField("P1", "", "", "", this._deviceparameters, "---",Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(tableoid +v1oid, 4, actconfig, objectfield.DisplayName);
            this._p1 = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(P1);
            objectfield = new CommonHelpers.CommandField("P2", "", "", "", this._deviceparameters, "---", Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(tableoid +v2oid , 4, actconfig, objectfield.DisplayName);
            this._p2 = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(P2);
            objectfield = new CommonHelpers.CommandField("P3", "", "", "", this._deviceparameters, "---", Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(tableoid +v3oid, 4, actconfig, objectfield.DisplayName);
            this._p3 = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(P3);
            objectfield = new CommonHelpers.CommandField("P4", "", "", "", this._deviceparameters, "---", Visibility.Visible);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(tableoid +v4oid, 4, actconfig, objectfield.DisplayName);
            this._p4 = new SNMPCommandField(objectfield, snmpfield);
            _fieldlist.Add(P4);
        }
        #endregion

        #region static functions
        /// <summary>
        /// Static handler for the set buttons. The block is taken from the button's DataContext,
        /// and nothing happens when that context is not a SnmpFactoryTable. index and sourceindex
        /// are passed on unchanged to SetField.
        /// </summary>
        public static void SetClick(object sender,int index, int sourceindex)
        {
            SnmpFactoryTable actparamblock = (sender as Button).DataContext as SnmpFactoryTable;

            if (actparamblock != null)
                actparamblock.SetField(index, sourceindex);
        }
        #endregion

        #region non static functions
        /// <summary>
        /// Copies a source value into one channel as a command value. index 1 to 4 picks the
        /// channel. sourceindex 0 copies the monitor's MomText into Pn, 1 copies Dummy's
        /// MomDisplayText into Pn, and 2 copies DummyDBM's MomDisplayText into DBMn. Any other
        /// index or sourceindex writes nothing. For example, SetField(3, 2) sets DBM3 from
        /// DummyDBM, and SetField(3, 0) sets P3 from the monitor.
        /// </summary>
        public void SetField(int index, int sourceindex)
        {
            switch (index)
            {
                // The three checks are separate ifs, but sourceindex can equal only one of 0, 1 or
                // 2, so at most one field is written per call.
                case 1:
                    if (sourceindex == 0)
                    {
                        // The monitor source is read as MomText through its FieldObject, whereas
                        // the dummy sources below supply MomDisplayText directly.
                        this.P1.FieldObject.SetCommandValue(this.Monitor.FieldObject.MomText);
                    }
                    if (sourceindex == 1)
                    {
                        this.P1.FieldObject.SetCommandValue(this.Dummy.MomDisplayText);
                    }
                    if (sourceindex == 2)
                    {
                        this.DBM1.FieldObject.SetCommandValue(this.DummyDBM.MomDisplayText);
                    }
                    break;
                case 2:
                    if (sourceindex == 0)
                    {
                        this.P2.FieldObject.SetCommandValue(this.Monitor.FieldObject.MomText);
                    }
                    if (sourceindex == 1)
                    {
                        this.P2.FieldObject.SetCommandValue(this.Dummy.MomDisplayText);
                    }
                    if (sourceindex == 2)
                    {
                        this.DBM2.FieldObject.SetCommandValue(this.DummyDBM.MomDisplayText);
                    }
                    break;
                case 3:
                    if (sourceindex == 0)
                    {
                        this.P3.FieldObject.SetCommandValue(this.Monitor.FieldObject.MomText);
                    }
                    if (sourceindex == 1)
                    {
                        this.P3.FieldObject.SetCommandValue(this.Dummy.MomDisplayText);
                    }
                    if (sourceindex == 2)
                    {
                        this.DBM3.FieldObject.SetCommandValue(this.DummyDBM.MomDisplayText);
                    }
                    break;
                case 4:
                    if (sourceindex == 0)
                    {
                        this.P4.FieldObject.SetCommandValue(this.Monitor.FieldObject.MomText);
                    }
                    if (sourceindex == 1)
                    {
                        this.P4.FieldObject.SetCommandValue(this.Dummy.MomDisplayText);
                    }
                    if (sourceindex == 2)
                    {
                        this.DBM4.FieldObject.SetCommandValue(this.DummyDBM.MomDisplayText);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns FieldList as is: DBM1 to DBM4, P1 to P4, then the monitor.
        /// </summary>
        public override List<CommonHelpers.SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Collects each field's SNMPObject and, when they are not null, its SNMPObjectIni and
        /// SNMPObjectFac, in field-list order; a field with both extras contributes three entries.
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
        /// Calls SyncValues with no arguments, so the autorefresh and forcerefresh flags do not
        /// reach the fields; the result is always true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fielditem in this.FieldList)
            {
                fielditem.SyncValues();
            }
            return true;
        }

        /// <summary>
        /// Returns only each field's primary SNMPObject; superuser and onlyconfig do not change the
        /// result.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> returnlist = new List<object>();
            foreach (var fielditem in this.FieldList)
            {
                returnlist.Add(fielditem.SNMPObject);
            }
            return returnlist;
        }

        #endregion

    }
}
