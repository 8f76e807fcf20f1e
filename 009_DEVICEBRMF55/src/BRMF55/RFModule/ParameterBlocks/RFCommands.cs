using System.Collections.Generic;

using CommonHelpers;
using MelveTro;
using EllaNix;

using SNMPField = MelveTro.SNMPChannel.SNMPField;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55.BRMF55.RFModule.ParameterBlocks
{
    /// <summary>
    /// Command triggers for one RF module: save INI, recall INI and recall factory. 008's block on
    /// this unit's module OIDs: the commands share the .1.1.x branch whose .1.1.5 is RFFactory's
    /// save factory. The block is only written, never read.
    /// </summary>
    public class RFCommands : DevParamBlock
    {
        protected int _rfIndex;

        private SNMPCommandField _saveini;
        private SNMPCommandField _recallini;
        private SNMPCommandField _recallfactory;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";
        public RFCommands(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // _rfIndex must be set before InitFields, because the command OIDs are generated from
            // it.
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandField SaveINI { get { return _saveini; } }
        public SNMPCommandField RecallINI { get { return _recallini; } }
        public SNMPCommandField RecallFactory { get { return _recallfactory; } }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
            CommonHelpers.CommandField cfield = null;
            string oid = string.Empty;

            // 2 is save INI, 3 is recall INI and 4 is recall factory.
            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SAVE INI").SetUnit(""), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.1.2.0", _oidPreTag, _rfIndex);
            _saveini = new SNMPCommandField(cfield, new SNMPField(oid, SnmpType.Integer32, snmpconfig, cfield.DisplayName));
            _fieldlist.Add(this.SaveINI);

            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALL INI").SetUnit(""), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.1.3.0", _oidPreTag, _rfIndex);
            _recallini = new SNMPCommandField(cfield, new SNMPField(oid, SnmpType.Integer32, snmpconfig, cfield.DisplayName));
            _fieldlist.Add(this.RecallINI);

            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALL FACTORY").SetUnit(""), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.1.4.0", _oidPreTag, _rfIndex);
            _recallfactory = new SNMPCommandField(cfield, new SNMPField(oid, SnmpType.Integer32, snmpconfig, cfield.DisplayName));
            _fieldlist.Add(this.RecallFactory);
        }

        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }
    }
}
