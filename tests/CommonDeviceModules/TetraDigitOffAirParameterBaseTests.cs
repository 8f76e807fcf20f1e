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
    }
}
