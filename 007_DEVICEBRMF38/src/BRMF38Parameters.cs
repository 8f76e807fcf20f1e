namespace DEVICE_BRMF38
{
    /// <summary>
    /// The BRMF38 master's parameters: the BRMF47 master's ranges, formats and converters (008),
    /// plus the feature ID and the converter that only this part's callers use.
    /// </summary>
    public class BRMF38Parameters : DEVICE_BRMF47.BRMF47Parameters
    {
        /// <summary>
        /// Parameter features asked through IsFeatureSupported.
        /// </summary>
        public static class Features
        {
            public const int CLISNMPV2OPTIONS = 1013;
        }

        /// <summary>
        /// Strips NULs from both ends, then trailing whitespace. Leading whitespace is kept.
        /// </summary>
        public static string TrimEndConverter(object o, params object[] parameters)
        {
            return o.ToString().Trim('\0').TrimEnd();
        }
    }
}
