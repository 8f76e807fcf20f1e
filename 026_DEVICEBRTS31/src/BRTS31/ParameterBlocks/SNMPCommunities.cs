/*
 * Builds a block of four SNMP-backed fields holding the device's read and write community strings,
 * two of each, all typed as OctetString and sharing one config read from the parameter dictionary.
 * The constructor calls InitFields, which pairs each CommandField with its SNMPField and appends
 * the pair to _fieldlist. GetFields, GetSNMPFields and SyncData walk that list. GetFieldConfig
 * returns an empty list, so none of these fields is reported there.
 */
using System.Collections.Generic;

namespace DEVICE_BRTS31.BRTS31.ParameterBlocks
{
    public class SnmpCommunities : DevParamBlock
    {
        private SNMPCommandField _readCommunity1;
        private SNMPCommandField _readCommunity2;

        private SNMPCommandField _writeCommunity1;
        private SNMPCommandField _writeCommunity2;

        /// <summary>
        /// Both arguments go to the base constructor, then InitFields builds the fields from the
        /// same dictionary.
        /// </summary>
        public SnmpCommunities(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }


        public SNMPCommandField ReadCommunity1 { get { return _readCommunity1; } }
        public SNMPCommandField ReadCommunity2 { get { return _readCommunity2; } }
        public SNMPCommandField WriteCommunity1 { get { return _writeCommunity1; } }
        public SNMPCommandField WriteCommunity2 { get { return _writeCommunity2; } }

        /// <summary>
        /// Creates a new list, so calling it again replaces every field object rather than adding
        /// to the old ones.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            MelveTro.SNMPConfig cfg = null;
            CommonHelpers.CommandField fieldobj = null;
            MelveTro.SNMPChannel.SNMPField SNMPobj = null;

            cfg = MelveTro.SNMPConfig.GetConfig(actparameters);

            // Only a display name is set: no unit, ID or converter, so values pass through
            // unchanged.
            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Read Community 1"), _deviceparameters);
            // The read and write OIDs differ in one arc (.6.1 against .6.2), and the last arc is
            // the community number, 1 or 2.
            SNMPobj = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, fieldobj.DisplayName);
            _readCommunity1 = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ReadCommunity1);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Read Community 2"), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, fieldobj.DisplayName);
            _readCommunity2 = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.ReadCommunity2);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Write Community 1"), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, fieldobj.DisplayName);
            _writeCommunity1 = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.WriteCommunity1);

            fieldobj = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Write Community 2"), _deviceparameters);
            SNMPobj = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, fieldobj.DisplayName);
            _writeCommunity2 = new SNMPCommandField(fieldobj, SNMPobj);
            _fieldlist.Add(this.WriteCommunity2);
        }

        /// <summary>
        /// Sets the same DisplayIndex on all four fields; does nothing if the list has not been
        /// built.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var v in _fieldlist)
                {
                    v.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        public override bool IsParameterMismatch()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// The flags are not read; each field adds its main object, then any Ini and Fac objects
        /// that are not null.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            var output = new List<object>();
            foreach (var v in FieldList)
            {
                output.Add(v.SNMPObject);
                if (v.SNMPObjectIni != null) { output.Add(v.SNMPObjectIni); }
                if (v.SNMPObjectFac != null) { output.Add(v.SNMPObjectFac); }
            }
            return output;
        }
        /// <summary>
        /// Returns true whatever the fields report; an exception from one field skips the rest.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var v in FieldList)
            {
                v.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }
        /// <summary>
        /// Returns a new empty list whatever the flags are.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
    }
}
