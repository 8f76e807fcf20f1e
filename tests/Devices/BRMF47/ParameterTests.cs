using DEVICE_BRMF47;
using DEVICE_BRMF47.BRMF47.RFModule;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRMF47
{
    /// <summary>
    /// 008's rules below WPF: the RF module's gain limits by hardware version, and the master's
    /// display converters.
    /// </summary>
    public class ParameterTests
    {
        /// <summary>
        /// RFCenterProperties hands the hardware version to SetValue("GAINUP"/"GAINDOWN"); the
        /// highest threshold reached picks the table.
        /// </summary>
        [Theory]
        [InlineData("V10.0", "GAINUP1", -47, -17)]
        [InlineData("8", "GAINDOWN3", -40, -10)]
        [InlineData("7.1", "GAINUP5", -11, 17)]
        [InlineData("V6,2", "GAINUP6", -31, -1)]
        [InlineData("6.1", "GAINDOWN8", -41, -11)]
        [InlineData("4", "GAINUP2", -33, -3)]
        [InlineData("3", "GAINDOWN6", -43, -13)]
        [InlineData("", "GAINUP1", -45, -15)]
        public void GainLimits_FollowTheHardwareVersion(string hw, string field, double min, double max)
        {
            var parameters = new RFParameters();
            parameters.SetValue(field.StartsWith(RFParameters.GAIN_UP_ID) ? RFParameters.GAIN_UP_ID : RFParameters.GAIN_DOWN_ID, "", "", hw);

            Assert.Equal(min, parameters.GetMin(field, "", ""));
            Assert.Equal(max, parameters.GetMax(field, "", ""));
        }

        /// <summary>
        /// Before any version is known, channels 6 to 8 have their own range; only the bare gain
        /// ID re-reads the limits.
        /// </summary>
        [Fact]
        public void GainLimits_ChannelSuffixedSetValue_ChangesNothing()
        {
            var parameters = new RFParameters();
            parameters.SetValue("GAINUP6", "", "", "V10");

            Assert.Equal(-43, parameters.GetMin("GAINUP6", "", ""));
            Assert.Equal(-13, parameters.GetMax("GAINUP6", "", ""));
            Assert.Equal(-36, parameters.GetMin("GAINUP1", "", ""));
        }

        [Theory]
        [InlineData("0", "ERROR")]
        [InlineData("1", "OK")]
        [InlineData("254", "NOT SAVED")]
        [InlineData("255\0", "UPDATING")]
        [InlineData("7", "Unknown")]
        public void InConfigStateConverter_NamesTheConfigState(string reading, string text)
        {
            Assert.Equal(text, BRMF47Parameters.InConfigStateConverter(reading));
        }

        [Theory]
        [InlineData("1", "1")]
        [InlineData("3", "2")]
        [InlineData("2", "0")]
        public void InSNMPVersionConverter_ShowsRaw3AsVersion2(string reading, string text)
        {
            Assert.Equal(text, BRMF47Parameters.InSNMPVersionConverter(reading));
        }

        [Theory]
        [InlineData("0", BRMF47Parameters.DISABLED_STR)]
        [InlineData("1", BRMF47Parameters.ENABLED_STR)]
        [InlineData("5", "N/A")]
        public void InEnabledDisabledConverter_NamesTheState(string reading, string text)
        {
            Assert.Equal(text, BRMF47Parameters.InEnabledDisabledConverter(reading));
        }

        /// <summary>
        /// Saved configurations hold ALC levels as whole numbers, ties to even.
        /// </summary>
        [Theory]
        [InlineData("2.5", "2")]
        [InlineData("3.5", "4")]
        [InlineData("-1.5", "-2")]
        [InlineData("x", "0")]
        public void TruncConverter_RoundsToWholeNumbers(string reading, string text)
        {
            Assert.Equal(text, BRMF47Parameters.TruncConverter(reading));
        }
    }
}
