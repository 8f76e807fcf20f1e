using System.Collections.Generic;
using EllaNix; //EllaNix
using CommonHelpers;
using System.Windows;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// 019's identity block, with the downlink bandwidth that CoreBRTS31 shows with the frequency
    /// ranges.
    /// </summary>
    public class GeneralProperties : DEVICE_BRTL44.GeneralProperties
    {
        private SNMPCommandField _bandwidthdownlink;

        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
        }

        public SNMPCommandField BandWidthDownlink { get { return _bandwidthdownlink; } }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            base.InitFields(actparameters);
            // The downlink bandwidth has no SNMP object of its own: SyncData fills it from the
            // frequency code's downlink width.
            _bandwidthdownlink = new SNMPCommandField(new CommandField("Downlink Bandwidth(MHz)", "", "", "", _deviceparameters, "---", Visibility.Visible), null);
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            base.SyncData(autorefresh, forcerefresh);
            this._bandwidthdownlink.FieldObject.SetMomValue(HelperClass.ProcessCountryCode(this.FreqCode.FieldObject.MomText)["BANDWIDTHDOWN1"].ToString());
            return true;
        }
    }
}
