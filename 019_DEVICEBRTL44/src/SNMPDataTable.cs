/*
 * Builds a table of SNMP octet-string fields, one per point, whose OIDs are the start OID extended
 * by 1 through pointcount. The points are kept twice: as the field list used for syncing and SNMP
 * registration, and as TablePoints, a dictionary keyed by position plus indexoffset. Both
 * collections hold the same wrapper objects, so a sync through the list updates what TablePoints
 * returns.
 */
using MelveTro;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTL44
{
    public class SNMPDataTable:DevParamBlock
    {
        private int _pointcount;
        private int _indexoffset;
        private string _startoid;

        private Dictionary<int, SNMPCommandField> _tablepoints;

        /// <summary>
        /// The count, OID and offset must be stored before InitFields runs, because InitFields
        /// reads them to build the points.
        /// </summary>
        public SNMPDataTable(string startoid, int pointcount, int indexoffset , Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _pointcount = pointcount;
            _startoid = startoid;
            _indexoffset = indexoffset;

            InitFields(parameters);
        }

        #region Properties
        /// <summary>
        /// Returns the same dictionary for the object's lifetime; InitFields creates it once.
        /// </summary>
        public Dictionary<int, SNMPCommandField> TablePoints
        {
            get { return _tablepoints; }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in _fieldlist)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    snmpfields.Add(field.SNMPObjectIni);
                }

                if (field.SNMPObjectFac != null)
                {
                    snmpfields.Add(field.SNMPObjectFac);
                }

            }


            return snmpfields;
        }
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Syncs every point in list order and always returns true.
            foreach (SNMPCommandField snmpfield in _fieldlist)
            {
                snmpfield.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }
        #endregion

        #region Intialize function
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            _tablepoints = new Dictionary<int, SNMPCommandField>();


            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);

            CommandField cmdfield = null;
            SNMPChannel.SNMPField snmpfield = null;


            String cs;

            // Example: pointcount 3 with indexoffset 1 gives OID suffixes 1, 2, 3 under keys 1, 2,
            // 3. A pointcount of 0 or less creates no points.
            for (int i = 0; i < _pointcount; i++)
            {
                cs = MelveTro.SNMPByteChannel.ChannelSNMPByte.ConcatOids(_startoid, (i + 1).ToString());


                // Every point gets the same display name and is wrapped with only its main SNMP
                // field; all other wrapper arguments are null.
                cmdfield = new CommandField(
                  new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters, "---");
                snmpfield = new SNMPChannel.SNMPField(cs, Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, cmdfield.DisplayName);
                SNMPCommandField wrapfield = new SNMPCommandField(cmdfield, snmpfield, null, null, null, null, null);

                _fieldlist.Add(wrapfield);
                _tablepoints.Add(i + _indexoffset, wrapfield);
            }


            
        }
        #endregion

        /// <summary>
        /// Ini and factory objects are filtered by their flags; the main object of each point is
        /// always added.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in _fieldlist)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null && IsIni)
                {
                    snmpfields.Add(field.SNMPObjectIni);
                }

                if (field.SNMPObjectFac != null && IsFactory)
                {
                    snmpfields.Add(field.SNMPObjectFac);
                }

            }

            return snmpfields;
        }
    }
}
