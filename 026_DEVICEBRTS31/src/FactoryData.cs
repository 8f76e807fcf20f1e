using EllaNix;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// 020's factory block (same OIDs, types and FEAT options), with the downlink bandwidth the
    /// BRTS31's factory screen shows.
    /// </summary>
    public class FactoryData : DEVICE_BRTM19V1.FactoryData
    {
        private SNMPCommandField _factorybandwidthdownlink;

        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // No SNMP object: SyncData shows the downlink width of the factory frequency code.
            _factorybandwidthdownlink = new SNMPCommandField(new CommandField("Downlink Bandwidth", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible), null);
        }

        public SNMPCommandField FactoryBandwidthDownlink { get { return _factorybandwidthdownlink; } }

        /// <summary>
        /// Syncs only the scalar fields, then the downlink bandwidth. It always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            base.SyncData(autorefresh, forcerefresh);
            _factorybandwidthdownlink.FieldObject.SetMomValue(HelperClass.ProcessCountryCode(FactoryFreq.FieldObject.MomText)["BANDWIDTHDOWN1"].ToString());
            return true;
        }
    }
}
