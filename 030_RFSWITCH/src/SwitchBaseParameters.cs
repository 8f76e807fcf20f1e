using System;
using System.Globalization;
using CommonDeviceModules.ParameterDecriptors;

namespace RF_SWITCH
{
    /// <summary>
    /// Parameter set of the RF switch: the shared device parameter table plus the value converters
    /// its blocks name (as 006's BRDFBaseParameters has them).
    /// </summary>
    public class SwitchBaseParameters : DeviceParametersBase
    {
        /// <summary>
        /// The protection time (SwitchParameters' SWITCHCYCLETIME, in msec) gets a range, so a spin
        /// steps it instead of writing 0. No file of the repository gives one: 0 to 60000 msec in
        /// 100 msec steps, chosen from its unit.
        /// </summary>
        public SwitchBaseParameters()
        {
            _parameterDescriptors.Add("SWITCHCYCLETIME", new ParameterSummary(0, 60000, 100, "0"));
        }

        /// <summary>
        /// The switch reports two features, chosen from what the core asks (no file of the
        /// repository lists the switch's features): REF.FeatureID.FactoryData, without which
        /// DeviceWork drops every field but the power manager's from its read, and 1013 (006's
        /// FEAT_SNMP_COMMUNITIES), which shows, reads and writes the community settings.
        /// </summary>
        public override bool IsFeatureSupported(int featureID)
        {
            switch (featureID)
            {
                case (int)REF.FeatureID.FactoryData: return true;
                case 1013: return true;

                default: return base.IsFeatureSupported(featureID);
            }
        }

        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return DISABLED_STR;
                case 1:
                    return ENABLED_STR;
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Rounds half to even. Unparsable input gives "0".
        /// </summary>
        public static string TruncConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            double rd = 0;
            double.TryParse(stat, NumberStyles.Number, CultureInfo.InvariantCulture, out rd);
            return ((int)Math.Round(rd, MidpointRounding.ToEven)).ToString();
        }

        /// <summary>
        /// Rounds to one decimal, half to even, with a dot as separator. Unparsable input gives "-".
        /// </summary>
        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            double num = 0;
            if (double.TryParse(stat, NumberStyles.Number, CultureInfo.InvariantCulture, out num))
                return Math.Round(num, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
            else return "-";
        }
    }
}
