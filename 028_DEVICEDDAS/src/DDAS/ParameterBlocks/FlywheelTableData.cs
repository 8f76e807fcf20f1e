/*
 * Models a frequency/amplitude compensation table for one link direction over SNMP.
 * DKFFreqAmpCompTable creates fifty DKFFreqAmpItem rows numbered 1 to 50. Each row builds two
 * SNMPCommandFields whose OIDs GetOid derives from the link, the row number and a column number.
 * The table copies every row's fields into its own _fieldlist, so syncing or collecting SNMP
 * objects on the table covers all hundred fields directly. The link has to be stored before
 * InitFields runs, because every row OID depends on it.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;


namespace DEVICE_DDAS.DDAS.ParameterBlocks
{
    public class DKFFreqAmpCompTable: DevParamBlock
    {
        /// <summary>
        /// This link is handed to every row and selects whether the rows use the uplink or the
        /// downlink table OIDs.
        /// </summary>
        private LinkID _linkid       ;
        /// <summary>
        /// _comptable and _tablepoints hold the same row objects in the same order; only the
        /// observable collection raises collection-change notifications.
        /// </summary>
        private ObservableCollection<DKFFreqAmpItem> _comptable   ;
        private List<DKFFreqAmpItem> _tablepoints   ;

        public DKFFreqAmpCompTable(LinkID link, Dictionary<String, String> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // This must be assigned before InitFields, because the rows created there build their
            // OIDs from _linkid.
            _linkid = link;
            InitFields(parameters);
        }

        #region "ACCESS"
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

        #endregion

        #region "FIELDS"

        /// <summary>
        /// Rows get indices i + 1, which gives 1 to 50. Appending each row's two fields makes
        /// _fieldlist run freq1, amp1, freq2, amp2 and so on, 100 entries in all.
        /// </summary>
        protected override void InitFields(Dictionary<String, String> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            _comptable = new ObservableCollection<DKFFreqAmpItem>();
            _tablepoints = new List<DKFFreqAmpItem>();


            for (int i = 0; i < 50; i++)
            {
                _tablepoints.Add(new DKFFreqAmpItem(_linkid, i + 1, actparameters, _deviceparameters));
            }
            foreach (DKFFreqAmpItem pnt in _tablepoints)
            {
                _comptable.Add(pnt);
                _fieldlist.AddRange(pnt.GetFields());
            }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return base.GetFields();
        }

        #endregion

        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                list.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                    list.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    list.Add(item.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Syncs all 100 flattened fields directly in order instead of calling each row's SyncData,
        /// and always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
                field.SyncValues(autorefresh, forcerefresh);
            return true;
        }

        /// <summary>
        /// Keeps only fields whose ID is not the empty string. Amplitude fields set the ID
        /// "FREQAMP" and are included. Frequency fields set no ID, so whether they pass depends on
        /// the default ID of CommandFieldConfig.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> list = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                if (item.FieldObject.ID != String.Empty)
                    list.Add(item.SNMPObject);
            }
            return list;
        }
    }

    /// <summary>
    /// One table row, holding a frequency field in column 2 and an amplitude field in column 3 of
    /// the link's compensation table.
    /// </summary>
    public class DKFFreqAmpItem : DevParamBlock
    {

        private LinkID _actlink        ;
        private Int32 _rowindex        ;
        private SNMPCommandField _freqvalue    ;
        private SNMPCommandField _ampvalue     ;


        public DKFFreqAmpItem(LinkID link, Int32 rowindex, Dictionary<String, String> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _actlink = link;
            _rowindex = rowindex;
            InitFields(parameters);
        }

        #region "ACCESS"

        public Int32 RowIndex
        {
            get
            {
                return _rowindex;
            }
        }

        public SNMPCommandField FreqValue
        {
            get
            {
                return _freqvalue;
            }
        }

        public SNMPCommandField AmpValue
        {
            get
            {
                return _ampvalue;
            }
        }

        #endregion

        #region "FIELDS"
        /// <summary>
        /// Builds the OID as table base + "." + column + "." + row. For example, UPLINK with row 7
        /// and column 3 gives .1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.1.1.3.7. Any LinkID other
        /// than UPLINK or DOWNLINK returns an empty string.
        /// </summary>
        private String GetOid(LinkID actlink, Int32 rowindex, Int32 columnid)
        {
            String uoid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.1.1";  //COMPENSATION UPLINK TABLE
            String doid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.1.1"; //COMPENSATION DOWNLINK TABLE
            String str = "";
            switch (actlink)
            {
                case LinkID.UPLINK:
                    str = uoid + "." + columnid.ToString() + "." + rowindex.ToString();
                    break;
                case LinkID.DOWNLINK:
                    str = doid + "." + columnid.ToString() + "." + rowindex.ToString();
                    break;
            }
            return str;
        }

        /// <summary>
        /// objfldini and objfldfac are never assigned, so both fields are built with null in the
        /// factory and initial slots.
        /// </summary>
        protected override void InitFields(Dictionary<String, String> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField fld = null;
            SNMPChannel.SNMPField objfld = null;
            SNMPChannel.SNMPField objfldini = null;
            SNMPChannel.SNMPField objfldfac = null;
            config = SNMPConfig.GetConfig(actparameters);

            fld = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Frequency Value"),
                _deviceparameters);
            objfld = new SNMPChannel.SNMPField(GetOid(_actlink, _rowindex, 2), (Byte)2, config, fld.DisplayName);
            _freqvalue = new SNMPCommandField(fld, objfld, objfldfac, objfldini);
            _fieldlist.Add(FreqValue);

            fld = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Amplitude Value")
                .SetID("FREQAMP"),
                _deviceparameters);
            // Only the amplitude field gets an ID, and the table's GetFieldConfig filters on that
            // ID.
            objfld = new SNMPChannel.SNMPField(GetOid(_actlink, _rowindex, 3), (Byte)2, config, fld.DisplayName);
            _ampvalue = new SNMPCommandField(fld, objfld, objfldfac, objfldini);
            _fieldlist.Add(AmpValue);
        }

        /// <summary>
        /// Returns the list itself, not a copy, so the table's AddRange copies these same field
        /// references.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return _fieldlist;
        }

        #endregion

        /// <summary>
        /// Works the same way as the table's version, but covers only this row's two fields.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                list.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                    list.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    list.Add(item.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Syncs the frequency field and then the amplitude field, and always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
                field.SyncValues(autorefresh, forcerefresh);
            return true;


        }

    }

}
