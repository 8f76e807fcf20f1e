using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System.Collections.Generic;

namespace OPTICAL_SLAVE
{
    /// <summary>
    /// Block of link counters (packets sent, packets lost, optical loss) read over SNMP. Each read
    /// OID is generated from a template together with the RF and slave indexes.
    /// </summary>
    public class CommunicationStatistics : DevParamBlock
    {

        int _rfIndex;
        int _slaveIndex;
        SNMPCommandField _packetsSent;
        SNMPCommandField _packetsLost;
        SNMPCommandField _opticalLoss;
        /// <summary>
        /// Prefix passed to GenerateOid with each template OID and the two indexes.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        public CommunicationStatistics(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            // The indexes must be stored before InitFields runs, because every read OID is
            // generated from them.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;

            InitFields(parameters);
        }

        public SNMPCommandField PacketsSent
        {
            get { return _packetsSent; }
        }
        public SNMPCommandField PacketsLost
        {
            get { return _packetsLost; }
        }
        public SNMPCommandField OpticalLoss
        {
            get { return _opticalLoss; }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField _commandneutral;

            SNMPChannel.SNMPField readoid;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            #region PacketsSent
            _commandneutral = new CommandField(new CommandFieldConfig().SetDisplayName("Packets Sent"), _deviceparameters);
            readoid = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.25.5.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpconfig, _commandneutral.DisplayName, -1, 2, 1500);
            _packetsSent = new SNMPCommandField(_commandneutral, readoid, null, null);
            // The backing field is assigned before the property is added, otherwise a null would
            // go into the list.
            _fieldlist.Add(PacketsSent);
            #endregion

            #region PacketsLost
            _commandneutral = new CommandField(new CommandFieldConfig().SetDisplayName("Packets Lost"), _deviceparameters);
            readoid = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.25.10.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpconfig, _commandneutral.DisplayName, -1, 2, 1500);
            _packetsLost = new SNMPCommandField(_commandneutral, readoid, null, null);
            _fieldlist.Add(PacketsLost);
            #endregion

            #region OpticalLoss
            _commandneutral = new CommandField(new CommandFieldConfig().SetDisplayName("Optical Loss"), _deviceparameters);
            readoid = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.70.0", _oidPreTag, _rfIndex, _slaveIndex), 4, snmpconfig, _commandneutral.DisplayName, -1, 2, 1500);
            _opticalLoss = new SNMPCommandField(_commandneutral, readoid, null, null);
            _fieldlist.Add(OpticalLoss);
            #endregion
        }

        public override List<SNMPCommandField> GetFields() => FieldList;

        /// <summary>
        /// Each field's main SNMP object is always added. Its Ini and Fac objects are added only
        /// when not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var ret = new List<object>();
            foreach (SNMPCommandField TmpField in FieldList)
            {
                ret.Add(TmpField.SNMPObject);
                if (TmpField.SNMPObjectIni != null) ret.Add(TmpField.SNMPObjectIni);
                if (TmpField.SNMPObjectFac != null) ret.Add(TmpField.SNMPObjectFac);
            }
            return ret;
        }

        /// <summary>
        /// Returns true whatever the individual field syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var val in FieldList)
            {
                val.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Exposes no configurable fields, so the list is always empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var ret = new List<object>();

            return ret;
        }

        /// <summary>
        /// Never reports a parameter mismatch.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode) => false;
    }
}
