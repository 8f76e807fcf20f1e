using DEVICE_BRMF38;
using DEVICE_BRMF38.BRMF38.RFModule;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRMF38
{
    /// <summary>
    /// The RF module ranges and the converters of the master and RF fields.
    /// </summary>
    public class ParameterTests
    {
        /// <summary>
        /// Gains run -55 to -25 dB, the AGC level -40 to 0; other fields and range names give 0.
        /// </summary>
        [Theory]
        [InlineData(RFBaseParameters.GAIN_UP_ID, RFBaseParameters.RangeMin, -55)]
        [InlineData(RFBaseParameters.GAIN_DOWN_ID, RFBaseParameters.RangeMax, -25)]
        [InlineData(RFBaseParameters.GAIN_UP_ID, RFBaseParameters.RangeStep, 1)]
        [InlineData(RFBaseParameters.AGCLEVEL_ID, RFBaseParameters.RangeMin, -40)]
        [InlineData(RFBaseParameters.AGCLEVEL_ID, RFBaseParameters.RangeMax, 0)]
        [InlineData(RFBaseParameters.FREQCODE_ID, RFBaseParameters.RangeMax, 0)]
        [InlineData(RFBaseParameters.GAIN_UP_ID, "max", 0)]
        public void GetParam_GivesTheRFRanges(string field, string range, double value)
        {
            Assert.Equal(value, new RFBaseParameters().GetParam(field, "", range));
        }

        [Theory]
        [InlineData("2.25", "2.2")]
        [InlineData("2.35", "2.4")]
        [InlineData("1,234.56\0", "1234.6")]
        [InlineData("n/a", "0.0")]
        public void LimitDecPlacesConverter_RoundsToOneDecimalToEven(string reading, string text)
        {
            Assert.Equal(text, RFBaseParameters.LimitDecPlacesConverter(reading));
        }

        /// <summary>
        /// The config state texts the master's detection-mode ("UPDAT") and stored ("NOT") rules read.
        /// </summary>
        [Theory]
        [InlineData("0", "ERROR")]
        [InlineData("1", "OK")]
        [InlineData("254", "NOT SAVED")]
        [InlineData("255", "UPDATING")]
        [InlineData("7", "Unknown")]
        public void InConfigStateConverter_NamesTheConfigState(string reading, string text)
        {
            Assert.Equal(text, BRMF38Parameters.InConfigStateConverter(reading));
        }
    }
}
