using DEVICE_BRDF38;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRDF38
{
    /// <summary>
    /// The BRDF38 field converters: device readings to display text and to alarm levels.
    /// </summary>
    public class ConverterTests
    {
        [Theory]
        [InlineData("0", "OK")]
        [InlineData("1", "VSWR")]
        [InlineData("2", "OVERPOWER")]
        [InlineData("3", BRDFBaseParameters.OFF_STR)]
        [InlineData("7", "N/A")]
        public void InPamConverter_NamesThePamState(string reading, string text)
        {
            Assert.Equal(text, BRDFBaseParameters.InPamConverter(reading));
        }

        [Theory]
        [InlineData("0", 0)]
        [InlineData("1", 2)]
        [InlineData("3", 2)]
        [InlineData("9", 0)]
        public void PamAlarmConverter_RaisesEveryFaultState(string reading, int level)
        {
            Assert.Equal(level, BRDFBaseParameters.PamAlarmConverter(reading));
        }

        [Theory]
        [InlineData("0", 2)]
        [InlineData("1", 0)]
        public void OnOffAlarmConverter_RaisesOff(string reading, int level)
        {
            Assert.Equal(level, BRDFBaseParameters.OnOffAlarmConverter(reading));
        }

        [Theory]
        [InlineData("1", 2)]
        [InlineData("0", 0)]
        public void ActiveAlarmConverter_RaisesActive(string reading, int level)
        {
            Assert.Equal(level, BRDFBaseParameters.ActiveAlarmConverter(reading));
        }

        [Theory]
        [InlineData("0", BRDFBaseParameters.OFF_STR)]
        [InlineData("1", BRDFBaseParameters.ON_STR)]
        [InlineData("255", "ERROR")]
        [InlineData("5", "N/A")]
        public void InOnOffErrorConverter_NamesTheState(string reading, string text)
        {
            Assert.Equal(text, BRDFBaseParameters.InOnOffErrorConverter(reading));
        }

        [Theory]
        [InlineData("2\0\0", "Slave 2")]
        [InlineData("5", "Slave ")]
        public void InDeviceFunctionConverter_NamesSlavesOneToFour(string reading, string text)
        {
            Assert.Equal(text, BRDFBaseParameters.InDeviceFunctionConverter(reading));
        }

        [Fact]
        public void TrimEndConverter_DropsNulsAndTrailingBlanks()
        {
            Assert.Equal("  SITE", BRDFBaseParameters.TrimEndConverter("  SITE  \0\0"));
        }

        /// <summary>
        /// Both keys need 8 characters and the new key must be confirmed; the first failing check decides.
        /// </summary>
        [Theory]
        [InlineData("short", "newkey123", "newkey123", false)]
        [InlineData("oldkey123", "short", "short", false)]
        [InlineData("oldkey123", "newkey123", "newkey124", false)]
        [InlineData("oldkey123", "newkey123", "newkey123", true)]
        public void PasswordValidator_ChecksLengthThenConfirmation(string oldPw, string newPw, string newPw2, bool valid)
        {
            Assert.Equal(valid, BRDFBaseParameters.PasswordValidator(oldPw, newPw, newPw2, out _, out _, out _, out string msg));
            Assert.Equal(valid, msg == "");
        }
    }
}
