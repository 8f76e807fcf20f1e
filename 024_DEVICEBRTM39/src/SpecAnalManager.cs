/*
 * Groups an uplink and a downlink spectrum analyzer, each a SpecAnalData, under one parameter
 * block. Start, stop and clear requests pick the analyzer by LinkID; any other LinkID is ignored.
 * SyncData, GetFields and GetSNMPFields run over the manager's own field list and then the uplink
 * and downlink analyzers, in that order.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR;
using CommonHelpers;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTM39
{
    public class SpecAnalManager : DevParamBlock
    {
        /// <summary>
        /// Created in InitFields with fixed links, so UplinkSpec and DownlinkSpec always target
        /// their own OID bases.
        /// </summary>
        SpecAnalData _uplinkspec;
        SpecAnalData _downlinkspec;
        /// <summary>
        /// Local command field, not added to _fieldlist, so it is neither synced nor returned by
        /// GetFields.
        /// </summary>
        CommandField _functionenabled;

        public SpecAnalManager(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SpecAnalData UplinkSpec { get { return _uplinkspec; } }
        public SpecAnalData DownlinkSpec { get { return _downlinkspec; } }
        public CommandField FunctionEnabled { get { return _functionenabled; } }

        public void StartSpecAnal(LinkID link)
        {
            switch (link)
            {
                case LinkID.UPLINK:
                    // Start writes "1" to the same field again and also resets the pending clear,
                    // so points refresh on the next sync.
                    _uplinkspec.SpecAnalStart.FieldObject.SetCommandValue("1");
                    _uplinkspec.Start();
                    break;
                case LinkID.DOWNLINK:
                    _downlinkspec.SpecAnalStart.FieldObject.SetCommandValue("1");
                    _downlinkspec.Start();
                    break;
            }
        }

        /// <summary>
        /// Writes "0" to the start field only; it does not touch the clear flag, AutoRefresh or
        /// MaxHold. Under AutoRefresh the next uplink or downlink sync writes "1" again when the
        /// reported state is not "1".
        /// </summary>
        public void StopSpecAnal(LinkID link)
        {
            switch (link)
            {
                case LinkID.UPLINK:
                    _uplinkspec.SpecAnalStart.FieldObject.SetCommandValue("0");
                    break;
                case LinkID.DOWNLINK:
                    _downlinkspec.SpecAnalStart.FieldObject.SetCommandValue("0");
                    break;
            }
        }

        /// <summary>
        /// Empties the link's spectrum points and suspends their refresh until a start or a
        /// reported running state; HoldPoints is kept.
        /// </summary>
        public void ClearSpecAnal(LinkID link)
        {
            switch (link)
            {
                case LinkID.UPLINK:
                    _uplinkspec.ClearData();
                    break;
                case LinkID.DOWNLINK:
                    _downlinkspec.ClearData();
                    break;
            }
        }

        public void SetAutoRefresh(LinkID link, bool automode)
        {
        }

        public void SetMaxHold(LinkID link, bool maxholdmode)
        {
        }

        public override List<object> GetSNMPFields()
        {
            List<object> elems = new List<object>();
            foreach (SNMPCommandField cf in FieldList)
            {
                elems.Add(cf.SNMPObject);
                if (cf.SNMPObjectIni != null) elems.Add(cf.SNMPObjectIni);
                if (cf.SNMPObjectFac != null) elems.Add(cf.SNMPObjectFac);
            }
            elems.AddRange(_uplinkspec.GetSNMPFields());
            elems.AddRange(_downlinkspec.GetSNMPFields());
            return elems;
        }

        /// <summary>
        /// Passes both flags through to each analyzer and always reports success.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField c in FieldList)
            {
                c.SyncValues(autorefresh, forcerefresh);
            }
            _uplinkspec.SyncData(autorefresh, forcerefresh);
            _downlinkspec.SyncData(autorefresh, forcerefresh);
            return true;
        }

        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> returnvalues = new List<SNMPCommandField>();
            returnvalues.AddRange(FieldList);
            returnvalues.AddRange(_uplinkspec.GetFields());
            returnvalues.AddRange(_downlinkspec.GetFields());
            return returnvalues;
        }

        /// <summary>
        /// _fieldlist stays empty here, so the FieldList loops in this class act only on fields the
        /// base adds, if any.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = SNMPConfig.GetConfig(actparameters);
            CommandFieldConfig commandfieldconfig = null;
            _uplinkspec = new SpecAnalData(LinkID.UPLINK, actparameters, _deviceparameters);
            _downlinkspec = new SpecAnalData(LinkID.DOWNLINK, actparameters, _deviceparameters);
            commandfieldconfig = new CommandFieldConfig().SetDisplayName("Function Enabled");
            _functionenabled = new CommandField(commandfieldconfig, _deviceparameters);
        }

        /// <summary>
        /// Always returns an empty list, whatever the flags.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> elems = new List<object>();
            return elems;
        }
    }
}
