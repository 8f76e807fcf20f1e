using CommonDeviceModules.TetraDKFparameters;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    public class TetraDKFParametersTests
    {
        [Theory]
        [InlineData("7.8", true, "7.00")]
        [InlineData("45", true, "30.00")]
        [InlineData("-1", false, "")]
        public void ValidateValue_AdaptiveGainLevelIsClampedAndSnappedToItsStep(string typed, bool valid, string expected)
        {
            var parameters = new TetraDKFParameters();

            Assert.Equal(valid, parameters.ValidateValue(TetraDKFParameters.ADAPGAINLEVEL_ID, "", "", typed, out string validvalue));
            Assert.Equal(expected, validvalue);
        }

        [Fact]
        public void ValidateValue_FieldWithoutARuleIsPassedThrough()
        {
            Assert.True(new TetraDKFParameters().ValidateValue(TetraDKFParameters.REMARK_ID, "", "", "site 7", out string validvalue));
            Assert.Equal("site 7", validvalue);
        }

        [Fact]
        public void ValidateValue_PowerManagerFieldWithoutARangeIsAccepted()
        {
            Assert.True(new TetraDKFParameters().ValidateValue(TetraDKFParameters.PMMAINTOBATTERY_ID, "", "", "12", out string validvalue));
        }

        [Fact]
        public void ValidateValue_UplinkFrequencyKeepsTheTypedValue()
        {
            Assert.True(new TetraDKFParameters().ValidateValue(TetraDKFParameters.FREQUP_ID, "", "", "415000000", out string validvalue));
            Assert.Equal("415000000", validvalue);
        }
    }
}
