using System;
using System.Globalization;
using CommonDeviceModules.ParameterDecriptors;

namespace OPTICAL_SLAVE
{
    /// <summary>
    /// Base parameter set of the optical slaves: the shared descriptors, the feature IDs the
    /// model sets answer for and the value converters of the slave blocks.
    /// </summary>
    public class SlaveBaseParameters : DeviceParametersBase
    {
        public static class Features
        {
            public const int HIGH_REFLECTANCE_MODE = 0;
            public const int AGC_ON_OFF = 1;
            public const int WAVELENGTH_STATE_FEEDBACK = 2;
            public const int ALC_MODE = 3;
            public const int ALC_EXTINCTION_DOWN_SELECT = 4;
            public const int ALC_EXTINCTION_UP_SELECT = 5;
            public const int ALC_REF_CP = 6;
            public const int FUNC_REF_CP = 7;
            public const int LASER_ON_OFF = 8;
            public const int OUTPUT_POWER_DISTANCE = 9;
            public const int ALC_DOWN = 10;
            public const int WAVELENGTH_SET = 11;
        }

        /// <summary>
        /// The factory screen spins the service attenuation (SERATT) in the siblings' range (005,
        /// 006: 0 to 6.5 dB in 0.5 dB steps); the slave's own range is in no file of the repository.
        /// </summary>
        public SlaveBaseParameters()
        {
            _parameterDescriptors.Add("SERATT", new ParameterSummary(0, 6.5, 0.5, "0.00"));
        }

        #region CONVERTERS

        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return OFF_STR;
                case 1:
                    return ON_STR;
                case 255:
                    return "ERROR";
                default:
                    return "N/A";
            }
        }

        public static string InActiveConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return INACTIVE_STR;
                case 1:
                    return ACTIVE_STR;
                default:
                    return "N/A";
            }
        }

        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return "NO OVERDRIVE";
                case 1:
                    return "WARNING";
                case 2:
                case 4:
                    return "OVERDRIVE OVER 30 min";
                case 3:
                    return "OVERDRIVE (trying)";
                default:
                    return "N/A";
            }
        }

        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 0:
                    return NOALARM;
                case 1:
                    return WARNING;
                case 2:
                case 3:
                case 4:
                    return ERROR;
                default:
                    return NOALARM;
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

        public static string TruncConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            double rd = 0;
            double.TryParse(stat, NumberStyles.Number, CultureInfo.InvariantCulture, out rd);
            return ((int)Math.Round(rd, MidpointRounding.ToEven)).ToString();
        }

        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            double num = 0;
            if (double.TryParse(stat, NumberStyles.Number, CultureInfo.InvariantCulture, out num))
                return Math.Round(num, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
            else return "-";
        }

        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 1;
            int.TryParse(stat, out rd);
            if (rd == 0)
                return ERROR;
            else return NOALARM;
        }

        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 1;
            int.TryParse(stat, out rd);
            if (rd == 1)
                return ERROR;
            else return NOALARM;
        }

        public static string InDeviceFunctionConverter(object o, params object[] parameters)
        {
            string stat = o.ToString().Trim('\0');
            int rd = 0;
            int.TryParse(stat, out rd);
            switch (rd)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    return string.Format("Slave {0}", rd);
                default:
                    return "Slave ";
            }
        }

        #endregion
    }
}
