using EllaNix;
using CommonHelpers;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DEVICE_BRTM39.BRTM39.ParameterBlocks
{ 
    /// <summary>
    /// Compensation table for one link direction. The constructor builds all 50 rows at once, and
    /// the rows are never added or removed later.
    /// </summary>
    public class DKFFreqAmpCompTable : DevParamBlock
    {
        private LinkID _linkid;
        ObservableCollection<DKFFreqAmpItem> _comptable;
        List<DKFFreqAmpItem> _tablepoints;

        public DKFFreqAmpCompTable(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _linkid = link;
            InitFields(parameters);
         }

        public ObservableCollection<DKFFreqAmpItem> Comptable
        {
            get
            {
                return _comptable;
            }
        }

        public List<DKFFreqAmpItem> TablePoints
        {
            get
            {
                return _tablepoints;
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            _comptable = new ObservableCollection<DKFFreqAmpItem>();
            _tablepoints = new List<DKFFreqAmpItem>();

            // Rows are numbered 1 to 50 rather than 0 to 49, because the number becomes the last
            // arc of each row's OIDs.
            for (int i = 0; i < 50; i++)
            {
                _tablepoints.Add(new DKFFreqAmpItem(_linkid, i + 1, actparameters, _deviceparameters));
            }

            // Comptable and TablePoints hold the same item instances, so an edit made through
            // either one shows in both. FieldList takes each row's frequency field, then its
            // amplitude field: 100 fields in row order.
            foreach (DKFFreqAmpItem tablerows in _tablepoints)
            {
                _comptable.Add(tablerows);
                _fieldlist.AddRange(tablerows.GetFields());
            }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return base.GetFields();
        }
        /// <summary>
        /// Rows pass null for the Ini and Fac objects, so this yields one SNMP object per field.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null) snmpfields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }



        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Syncs every row field in list order and reports true whatever the individual syncs
            // do.
            foreach (SNMPCommandField snmpfield in FieldList)
            {
                snmpfield.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Returns only the primary SNMP object of each of the 100 fields.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);
            }
            return snmpfields;
        }

        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);

                if ((field.SNMPObjectIni != null) && IsIni) snmpfields.Add(field.SNMPObjectIni);
                if ((field.SNMPObjectFac != null) && IsFactory) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }


    }
}
