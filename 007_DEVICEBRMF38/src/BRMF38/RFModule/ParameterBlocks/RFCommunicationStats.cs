/*
 * Reports packet counts for one RF center. Packets sent is read as a Counter32 field and packets
 * lost as a Gauge32 field, with both OIDs generated from fixed OIDs, the shared prefix and the RF
 * index. SyncData refreshes both in list order. GetFieldConfig lists them only outside config
 * mode, lost first.
 */
using System.Collections.Generic;
using System.Windows;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks
{
    public class RFCommunicationStats : DevParamBlock
    {
        protected int _rfIndex;
        private SNMPCommandField _packetsSent;
        private SNMPCommandField _packetsLost;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        public RFCommunicationStats(Dictionary<string, string> parameters, int rfIndex, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Assigned before InitFields, which uses it in both OIDs.
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandField PacketsSent { get { return this._packetsSent; } }
        public SNMPCommandField PacketsLost { get { return this._packetsLost; } }
        
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaces any earlier list; sent is added before lost, which fixes sync and listing
            // order.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpobj = null;
            // Both fields share this one SNMPConfig built from the parameters.
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Packets Sent"), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.2.3.25.5.0", _oidPreTag, _rfIndex), (byte)SnmpType.Counter32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _packetsSent = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(PacketsSent);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Packets Lost"), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.2.3.25.10.0", _oidPreTag, _rfIndex), (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _packetsLost = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(PacketsLost);
        }

        /// <summary>
        /// Leaves the display index of both fields as it is, unlike the other RF blocks.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
        }

        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }

        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens each field into its main SNMP object, plus its Ini and Fac objects when
        /// present.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) snmpfields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }

        /// <summary>
        /// Syncs both fields in order and returns true whatever they report.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Nothing is offered in config mode; otherwise lost is listed before sent, the reverse of
        /// the field list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldwindowobjects = new List<object>();
            if (!onlyconfig)
            {
                fieldwindowobjects.Add(this.PacketsLost.SNMPObject);
                fieldwindowobjects.Add(this.PacketsSent.SNMPObject);
            }
            return fieldwindowobjects;
        }
    }
}
