/*
 * Creates a fixed number of SNMP fields at consecutive OIDs below a start OID and exposes them in
 * two ways: as a flat field list for syncing and SNMP collection, and as a dictionary keyed by
 * point index plus an offset. The constructor stores the start OID, count and offset before
 * calling InitFields, which reads them. SyncData syncs every point in list order.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTL33
{
    public class SNMPDataTable : DevParamBlock
    {
        int _pointcount;
        int _indexoffset;
        string _startoid;
        /// <summary>
        /// Keys run from _indexoffset to _indexoffset + _pointcount - 1, and each key maps to the
        /// same field object that is held in _fieldlist.
        /// </summary>
        Dictionary<int, SNMPCommandField> _tablepoints;

        public SNMPDataTable(string startoid, int pointcount, int indexoffset, Dictionary<string, string> parameters, IParam deviceparameters = null)
            :base(parameters,deviceparameters)
        {
            _pointcount = pointcount;
            _startoid = startoid;
            _indexoffset = indexoffset;

            InitFields(parameters);
        }

        public Dictionary<int, SNMPCommandField> TablePoints { get { return _tablepoints; } }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> toret = new List<object>();

            foreach (SNMPCommandField cmdfield in FieldList)
            {
                toret.Add(cmdfield.SNMPObject);
                if (cmdfield.SNMPObjectIni != null)
                    toret.Add(cmdfield.SNMPObjectIni);
                if (cmdfield.SNMPObjectFac != null)
                    toret.Add(cmdfield.SNMPObjectFac);
            }

            return toret;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this._fieldlist)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Sub-OIDs start at 1, while keys start at the offset. For example, pointcount 3 and
        /// offset 1 give OIDs start.1 to start.3 under keys 1 to 3. A count of zero or less leaves
        /// both collections empty.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            _tablepoints = new Dictionary<int, SNMPCommandField>();

            SNMPConfig snmpcfg = null;
            CommandField tmpcommandfield = null;
            SNMPField actsnmpf = null;;

            snmpcfg = SNMPConfig.GetConfig(actparameters);

            for(int cnt = 0;cnt < _pointcount;cnt++)
            {
                string actoid = MelveTro.SNMPByteChannel.ChannelSNMPByte.ConcatOids(_startoid, (cnt + 1).ToString());
                // Every point gets the same display name, which is also passed to its SNMPField.
                tmpcommandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters, "---");
                actsnmpf = new SNMPField(actoid, 4, snmpcfg, tmpcommandfield.DisplayName, -1, 2, 1500);
                SNMPCommandField tmpsnmpf = new SNMPCommandField(tmpcommandfield, actsnmpf, null, null, null, null, null);

                _fieldlist.Add(tmpsnmpf);
                this._tablepoints.Add(cnt + _indexoffset, tmpsnmpf);
            }
        }

        /// <summary>
        /// This overload skips null main objects and includes the Ini and Fac objects only when
        /// their flags are set.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> toret = new List<object>();

            foreach (SNMPCommandField cmdfield in FieldList)
            {
                if (cmdfield.SNMPObject != null)
                    toret.Add(cmdfield.SNMPObject);

                if (cmdfield.SNMPObjectIni != null & isIni)
                    toret.Add(cmdfield.SNMPObjectIni);
                if (cmdfield.SNMPObjectFac != null & isFactory)
                    toret.Add(cmdfield.SNMPObjectFac);
            }

            return toret;
        }
    }

}
