using CommonDeviceModules.ParameterDecriptors;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    public class TetraDigitOffAirParameterBaseTests
    {
        [Fact]
        public void ValidateValue_UplinkFrequencyKeepsTheTypedValue()
        {
            Assert.True(new TetraDigitOffAirParameterBase().ValidateValue("FREQUP", "", "", "415000000", out string validvalue));
            Assert.Equal("415000000", validvalue);
        }

        [Fact]
        public void DeviceParametersBase_ValidateValue_NegativeAdaptiveGainLevelInRangeIsValid()
        {
            Assert.True(new DeviceParametersBase().ValidateValue("ADAPGAINLEVEL", "", "", "-5", out string validvalue));
            Assert.Equal("-5.0", validvalue);
        }
    }
}
