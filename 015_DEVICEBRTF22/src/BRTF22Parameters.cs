using System;
using System.Globalization;

namespace DEVICE_BRTF22
{
    /// <summary>
    /// The display strings, alarm levels and converters the BRTF22 blocks name, taken from BRSC10Parameters.
    /// </summary>
    public static class BRTF22Parameters
    {
        public const string ENABLED_STR = "ENABLED";
        public const string DISABLED_STR = "DISABLED";

        public const string CONNECTED_STR = "CONNECTED";
        public const string NOTCONNECTED_STR = "NOT CONNECTED";
        public const string ACTIVE_STR = "ACTIVE";
        public const string INACTIVE_STR = "INACTIVE";

        public const string OPEN_STR = "OPEN";
        public const string CLOSED_STR = "CLOSED";

        public const string ON_STR = "ON";
        public const string OFF_STR = "OFF";

        public const int NOALARM = 0;
        public const int WARNING = 1;
        public const int ERROR = 2;

        #region Convertors

        public static string InOnOffErrorConverter(object o, params object[] parameters)
        {
            // A null o throws NullReferenceException here. Trim removes NUL padding at either end
            // so zero-padded buffers still parse.
            string s = o.ToString().Trim('\0');

            // A failed parse leaves intvalue at 0, so empty or non-numeric input shows the same as
            // a 0 reading. The same applies to every converter below.
            int.TryParse(s, out int intvalue);

            switch (intvalue)
            {
                case 0:
                    return OFF_STR;
                case 1:
                    return ON_STR;
                // Only the text "255" reaches this case. A reading of "-1" falls to N/A.
                case 255: //-1  (sbyte)
                    return "ERROR";
                default:
                    return "N/A";
            }
        }

        public static string InActiveConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
            {
                case 0:
                    return INACTIVE_STR;
                case 1:
                    return ACTIVE_STR;
                default:
                    return "N/A";
            }
        }
        
        public static string InConnectedConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
            {
                case 0:
                    return NOTCONNECTED_STR;
                case 1:
                    return CONNECTED_STR;
                default:
                    return "N/A";
            }
        }

        public static string InOverdriveConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');
            int intvalue = 0;

            int.TryParse(s, out intvalue);

            switch (intvalue)
            {
                case 0:
                    return "NO OVERDRIVE";
                case 1:
                    return "WARNING";
                // Both 2 and 4 produce the same text.
                case 2: case 4:
                    return "OVERDRIVE OVER 30 min";
                case 3:
                    return "OVERDRIVE (trying)";
                default:
                    return "N/A";
            }
        }

        public static int OverdriveAlarmConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');
            int intvalue = 0;

            int.TryParse(s, out intvalue);

            // Values outside 0 to 3 give NOALARM.
            switch (intvalue)
            {
                case 0:
                    return NOALARM;
                case 1:
                    return WARNING;
                case 2:
                    return ERROR;
                case 3:
                    return ERROR;
                default:
                    return NOALARM;
            }
        }

        

        public static string InEnabledDisabledConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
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
            string value = o.ToString().Trim('\0');
            double temp = 0;

            Double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);

            // This rounds rather than truncates, with midpoints going to the even integer: 2.5
            // gives 2, 3.5 gives 4 and -2.7 gives -3.
            return ((int)Math.Round(temp, MidpointRounding.ToEven)).ToString();
        }

        public static string InLowOkConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
            {
                case 0:
                    return "LOW";
                case 1:
                    return "OK";
                default:
                    return "N/A";
            }
        }

        public static string InRelayConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
            {
                case 0:
                    return "MAIN";
                case 1:
                    return "UPS";
                default:
                    return "N/A";
            }
        }

        public static string InPamConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            switch (intvalue)
            {
                case 0:
                    return "OK";
                case 1:
                    return "VSWR";
                case 2:
                    return "OVERPOWER";
                case 3:
                    return OFF_STR;
                default:
                    return "N/A";
            }
        }

        public static int PamAlarmConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            // State 3 (shown as OFF) raises ERROR just like VSWR and OVERPOWER. Unknown codes give
            // NOALARM.
            switch (intvalue)
            {
                case 0:
                    return NOALARM;
                case 1:
                case 2:
                case 3:
                    return ERROR;
                default:
                    return NOALARM;
            }
        }

        public static int OnOffAlarmConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);


            // Only 0 counts as off, and unparseable text reads as 0, so it also raises ERROR.
            return intvalue == 0 ? ERROR : NOALARM;
        }

        public static int ActiveAlarmConverter(object o, params object[] parameters)
        {
            string s = o.ToString().Trim('\0');

            int.TryParse(s, out int intvalue);

            // Unparseable text reads as 0 and therefore gives NOALARM.
            return intvalue == 1 ? ERROR : NOALARM; // if active, alarm
        }

        #endregion
    }
}
