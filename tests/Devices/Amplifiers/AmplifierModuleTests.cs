using DEVICE_Amplifiers.Amplifier;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.Amplifiers
{
    /// <summary>
    /// 005 below WPF. AmplifierModule implements ISubModule (GetSubControl returns a UserControl),
    /// the model parameter classes hold static brushes and the core and blocks hold CommandFields,
    /// so none of them loads here; what runs is AmplifierBaseParameters' static rules: the password
    /// rule of the key dialog and the value converters the blocks display and write with.
    /// </summary>
    public class AmplifierModuleTests
    {
        [Theory]
        [InlineData("oldpassword", "newpassword", "newpassword", true, "")]
        [InlineData("short", "newpassword", "newpassword", false, "Old key must be at least 8 characters!")]
        [InlineData("oldpassword", "short", "short", false, "New key must be at least 8 characters!")]
        [InlineData("oldpassword", "newpassword", "newpassworD", false, "Error: the 'New key' and 'Confirm new key' fields do not match. The password was not changed!")]
        public void PasswordValidator_ChecksLengthsAndConfirmation(string oldPw, string newPw, string newPw2, bool ok, string message)
        {
            Assert.Equal(ok, AmplifierBaseParameters.PasswordValidator(oldPw, newPw, newPw2, out _, out _, out _, out string msg));
            Assert.Equal(message, msg);
        }

        [Theory]
        [InlineData("12345", "12.345", "12345")]
        [InlineData("450125\0", "450.125", "450125")]
        public void ChannelFrequency_ShownInMHzAndWrittenInKHz(string read, string shown, string written)
        {
            Assert.Equal(shown, AmplifierBaseParameters.DivisionByThousandsWithThreeDecimalFormatConverter(read));
            Assert.Equal(written, AmplifierBaseParameters.MultiplyingByThousandsConverter(shown));
        }

        [Theory]
        [InlineData("2.25", "2.2")]
        [InlineData("-3.46\0", "-3.5")]
        [InlineData("n/a", "0.0")]
        public void MonitoredValues_ShowOneDecimal(string read, string shown)
        {
            Assert.Equal(shown, AmplifierBaseParameters.LimitDecPlacesConverter(read));
        }

        [Theory]
        [InlineData("1", "ACTIVE", AmplifierBaseParameters.ERROR)]
        [InlineData("0", "INACTIVE", AmplifierBaseParameters.NOALARM)]
        [InlineData("7", "N/A", AmplifierBaseParameters.NOALARM)]
        public void MuteStatus_ActiveIsAnAlarm(string read, string shown, int alarm)
        {
            Assert.Equal(shown, AmplifierBaseParameters.InActiveConverter(read));
            Assert.Equal(alarm, AmplifierBaseParameters.ActiveAlarmConverter(read));
        }
    }
}
