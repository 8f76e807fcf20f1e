/*
 * Exposes two traffic counters for one module, packets sent and packets lost, as SNMP-backed
 * fields. Unlike the neighbouring blocks, this one lets the caller override the OID prefix. Both
 * OID templates are built from that prefix, so the same class works under a different subtree. The
 * constructor sets the index and the prefix, then InitFields builds the fields into _fieldlist for
 * syncing and listing.
 */
using MelveTro;
using EllaNix;
using System.Collections.Generic;
using System.Linq.Expressions;
using CommonHelpers;

using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks
{
    public class RFCommunicationStats : DevParamBlock
    {
        protected int _rfIndex;

        private SNMPCommandField _packetsSent;
        private SNMPCommandField _packetsLost;

        /// <summary>
        /// Default prefix; field initializers run before the constructor body, so this value is
        /// already in place when no override is passed.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        public RFCommunicationStats(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null, string oidPreTag = null) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            // Another device's module subtree (009) where its caller names one.
            _oidPreTag = oidPreTag ?? _oidPreTag;
            // Must come after the prefix assignment, because InitFields reads _oidPreTag to build
            // both templates.
            InitFields(parameters);
        }

        public SNMPCommandField PacketsSent { get { return _packetsSent; } }
        public SNMPCommandField PacketsLost { get { return _packetsLost; } }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField cfield = null;
            SNMPField snmpf = null;

            string oid = string.Empty;
            string tablename = string.Empty;

            snmpconfig = SNMPConfig.GetConfig(actparameters);


            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Packets Sent"), _deviceparameters, "---");
            // The template is the prefix plus a suffix, for example prefix + ".1.3.25.5.0";
            // GenerateOid receives that template, the same prefix and the module index.
            oid = HelperClass.GenerateOid(_oidPreTag + ".1.3.25.5.0", _oidPreTag, _rfIndex);
            // The two counters use different SNMP type bytes: 66 here and 4 for packets lost.
            snmpf = new SNMPField(oid, (byte)66, snmpconfig, cfield.DisplayName);
            _packetsSent = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(PacketsSent);

            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Packets Lost"), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(_oidPreTag + ".1.3.25.10.0", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);
            _packetsLost = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(PacketsLost);

        }

        /// <summary>
        /// Empty body, so a display-index change does not reach these counters.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            
        }

        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> retlist = new List<object>();
            foreach (SNMPCommandField fields in FieldList)
            {
                retlist.Add(fields.SNMPObject);
                if (fields.SNMPObjectIni != null)
                    retlist.Add(fields.SNMPObjectIni);
                if (fields.SNMPObjectFac != null)
                    retlist.Add(fields.SNMPObjectFac);
            }
            return retlist;
        }
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retlist = new List<object>();
            // The counters appear only in the full listing and never when onlyconfig is set; lost
            // is added before sent, the reverse of the order they were created in.
            if (!onlyconfig)
            {
                retlist.Add(PacketsLost.SNMPObject);
                retlist.Add(PacketsSent.SNMPObject);
            }
            return retlist;
        }
    }
}
