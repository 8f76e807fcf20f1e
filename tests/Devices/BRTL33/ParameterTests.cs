using DEVICE_BRTL33;
using EllaNix;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTL33
{
    /// <summary>
    /// BRTL33Parameters' static rules: the password rule of the SNMPv3 key dialogs and the
    /// converters of the device values (an instance loads the class's WPF brushes, so its limits
    /// can't be tested here).
    /// </summary>
    public class ParameterTests
    {
        [Theory]
        [InlineData("short", "newkey123", "newkey123", false)]
        [InlineData("oldkey123", "short", "short", false)]
        [InlineData("oldkey123", "newkey123", "newkey124", false)]
        [InlineData("oldkey123", "newkey123", "newkey123", true)]
        public void PasswordValidator_ChecksLengthsThenConfirmation(string oldPw, string newPw, string newPw2, bool valid)
        {
            Assert.Equal(valid, BRTL33Parameters.PasswordValidator(oldPw, newPw, newPw2, out _, out _, out _, out string msg));
            Assert.Equal(valid, msg == "");
        }

        [Theory]
        [InlineData("-2", "130")]
        [InlineData("-126", "254")]
        [InlineData("127", "127")]
        public void FreqCorrection_NegativeValuesGoOutAbove128AndComeBack(string shown, string sent)
        {
            Assert.Equal(sent, BRTL33Parameters.OutFreqCorrectionConverter(shown));
            Assert.Equal(shown, BRTL33Parameters.InFreqCorrectionConverter(sent + "\0"));
        }

        [Theory]
        [InlineData("1", BRTL33Parameters.WARNING, BRTL33Parameters.WARNING)]
        [InlineData("2", BRTL33Parameters.ERROR, BRTL33Parameters.WARNING)]
        [InlineData("3", BRTL33Parameters.ERROR, BRTL33Parameters.ERROR)]
        [InlineData("0", BRTL33Parameters.NOALARM, BRTL33Parameters.NOALARM)]
        public void OverdriveAlarms_RateTheAmplifierAndTheDKFStates(string reading, int amplifier, int dkf)
        {
            Assert.Equal(amplifier, BRTL33Parameters.OverdriveAlarmConverter(reading));
            Assert.Equal(dkf, BRTL33Parameters.DKFOverdriveAlarmConverter(reading));
        }

        [Theory]
        [InlineData(Language.English, "1", "ON")]
        [InlineData(Language.Hungarian, "1", "BE")]
        [InlineData(Language.Hungarian, "255", "HIBA")]
        [InlineData(Language.English, "7", "N/A")]
        public void InOnOffErrorConverter_SpeaksTheCoreLanguage(Language language, string reading, string text)
        {
            Language before = CoreBRTL33.CurrentLanguage;
            CoreBRTL33.CurrentLanguage = language;
            try
            {
                Assert.Equal(text, BRTL33Parameters.InOnOffErrorConverter(reading));
            }
            finally
            {
                CoreBRTL33.CurrentLanguage = before;
            }
        }
    }
}
