/*
 * Builds an SNMP table of a fixed number of points whose OIDs follow one after another under a
 * start OID. Each point is a single field object stored both in the polled field list and in
 * TablePoints under a shifted index. SyncData polls the list, and readers of TablePoints see the
 * new values through those shared objects.
 */
using MelveTro;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTM39
{
    public class SNMPDataTable : DevParamBlock
    {
        private Int32 _pointcount;
        private Int32 _indexoffset;
        private String _startoid;

        private Dictionary<Int32, SNMPCommandField> _tablepoints;

        /// <summary>
        /// The values are stored before InitFields because its loop reads the point count, start
        /// OID and index offset.
        /// </summary>
        public SNMPDataTable(String startoid, Int32 pointcount, Int32 indexoffset, Dictionary<String, String> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _pointcount = pointcount;
            _startoid = startoid;
            _indexoffset = indexoffset;
            InitFields(parameters);
        }

        /// <summary>
        /// Gets the array of Fields witch can be accessed over SNMP
        /// </summary>
        public Dictionary<Int32, SNMPCommandField> TablePoints
        {
            get { return _tablepoints; }
        }

        /// <summary>
        /// Gets an array of all FieldObjects to be polled
        /// </summary>
        /// <returns></returns>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Gets an array of all SNMPObjects to be polled
        /// </summary>
        /// <returns></returns>
        public override List<Object> GetSNMPFields()
        {
            List<Object> outputlist = new List<Object>();

            foreach (SNMPCommandField snmpitem in FieldList)
            {
                outputlist.Add(snmpitem.SNMPObject);
                if (snmpitem.SNMPObjectIni != null) outputlist.Add(snmpitem.SNMPObjectIni);
                if (snmpitem.SNMPObjectFac != null) outputlist.Add(snmpitem.SNMPObjectFac);
            }
            return outputlist;
        }

        /// <summary>
        /// polling of all items and refresh of Value property
        /// </summary>
        /// <returns></returns>
        public override Boolean SyncData(Boolean autorefresh = true, Boolean forcerefresh = false)
        {
            // Only synchronizes values and always returns true; callers read the results through
            // TablePoints.
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Creates pointcount fields; for a count of 0 both collections stay empty.
        /// </summary>
        protected override void InitFields(Dictionary<String, String> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            _tablepoints = new Dictionary<Int32, SNMPCommandField>();
            SNMPConfig genericconfig = null;
            CommandField _commandfield = null;
            SNMPChannel.SNMPField _snmpfield = null;

            genericconfig = SNMPConfig.GetConfig(actparameters);

            for (Int32 i = 0; i < _pointcount; i++)
            {
                // OIDs are numbered from 1, so point i uses suffix i+1, e.g. three points give
                // suffixes .1, .2 and .3.
                String _oid = MelveTro.SNMPByteChannel.ChannelSNMPByte.ConcatOids(_startoid, (i+1).ToString());
                _commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters);
                // Every point is read as an octet string, and all share one display name.
                _snmpfield = new SNMPChannel.SNMPField(_oid, (Byte)SnmpType.OctetString, genericconfig, _commandfield.DisplayName, -1, 2, 1500);
                SNMPCommandField commandnode = new SNMPCommandField(_commandfield, _snmpfield);
                // The same object goes into both collections, so a value polled through FieldList
                // shows up in TablePoints.
                _fieldlist.Add(commandnode);
                // Keys are shifted by the index offset, e.g. offset 0 gives keys 0 to 2 for OIDs
                // .1 to .3; since i is distinct, no key is added twice.
                _tablepoints.Add((Int32)(i + _indexoffset), commandnode);
            }
        }
    }
}
