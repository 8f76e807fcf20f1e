using DEVICE_BRTF22;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTF22
{
    /// <summary>
    /// The BRTF22Parameters converters the blocks hand their fields: device values to display text,
    /// and device values to alarm levels (0 none, 1 warning, 2 error).
    /// </summary>
    public class ConverterTests
    {
        [Theory]
        [InlineData("0", "OFF")]
        [InlineData("1\0", "ON")]
        [InlineData("255", "ERROR")]
        [InlineData("-1", "N/A")]
        [InlineData("x", "OFF")]
        public void InOnOffError_ShowsState(string value, string text)
        {
            Assert.Equal(text, BRTF22Parameters.InOnOffErrorConverter(value));
        }

        [Theory]
        [InlineData("2", "OVERDRIVE OVER 30 min")]
        [InlineData("4", "OVERDRIVE OVER 30 min")]
        [InlineData("3", "OVERDRIVE (trying)")]
        [InlineData("5", "N/A")]
        public void InOverdrive_ShowsState(string value, string text)
        {
            Assert.Equal(text, BRTF22Parameters.InOverdriveConverter(value));
        }

        [Theory]
        [InlineData("0", "OK")]
        [InlineData("1", "VSWR")]
        [InlineData("2", "OVERPOWER")]
        [InlineData("3", "OFF")]
        public void InPam_ShowsState(string value, string text)
        {
            Assert.Equal(text, BRTF22Parameters.InPamConverter(value));
        }

        [Theory]
        [InlineData("2.5", "2")]
        [InlineData("3.5", "4")]
        [InlineData("-2.7", "-3")]
        public void Trunc_RoundsToEven(string value, string text)
        {
            Assert.Equal(text, BRTF22Parameters.TruncConverter(value));
        }

        [Theory]
        [InlineData("0", 0)]
        [InlineData("1", 1)]
        [InlineData("2", 2)]
        [InlineData("3", 2)]
        [InlineData("9", 0)]
        public void OverdriveAlarm_Levels(string value, int level)
        {
            Assert.Equal(level, BRTF22Parameters.OverdriveAlarmConverter(value));
        }

        [Theory]
        [InlineData("0", 0)]
        [InlineData("1", 2)]
        [InlineData("3", 2)]
        [InlineData("7", 0)]
        public void PamAlarm_Levels(string value, int level)
        {
            Assert.Equal(level, BRTF22Parameters.PamAlarmConverter(value));
        }

        [Theory]
        [InlineData("0", 2)]
        [InlineData("", 2)]
        [InlineData("1", 0)]
        [InlineData("5", 0)]
        public void OnOffAlarm_OffIsError(string value, int level)
        {
            Assert.Equal(level, BRTF22Parameters.OnOffAlarmConverter(value));
        }

        [Theory]
        [InlineData("1", 2)]
        [InlineData("0", 0)]
        [InlineData("x", 0)]
        public void ActiveAlarm_ActiveIsError(string value, int level)
        {
            Assert.Equal(level, BRTF22Parameters.ActiveAlarmConverter(value));
        }
    }
}
