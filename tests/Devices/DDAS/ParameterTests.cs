using DEVICE_DDAS;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.DDAS
{
    /// <summary>
    /// The DDASParameters rules that load no WPF type (its static members; an instance needs the
    /// class's WPF brushes): the key rule of the SNMPv3 key change dialogs and the converters the
    /// SAW module blocks hand their fields (display text and alarm levels 0, 1, 2).
    /// </summary>
    public class ParameterTests
    {
        [Theory]
        [InlineData("short", "newkey12", "newkey12", false, true, true, "Old key must be at least 8 characters!")]
        [InlineData("oldkey12", "short", "short", true, false, false, "New key must be at least 8 characters!")]
        [InlineData("oldkey12", "newkey12", "NEWKEY12", true, true, false, "Error: the 'New key' and 'Confirm new key' fields do not match. The password was not changed!")]
        [InlineData("oldkey12", "newkey12", "newkey12", true, true, true, "")]
        public void PasswordValidator_ChecksLengthThenMatch(string oldPw, string newPw, string newPw2, bool ok1, bool ok2, bool ok3, string msg)
        {
            bool valid = DDASParameters.PasswordValidator(oldPw, newPw, newPw2, out bool r1, out bool r2, out bool r3, out string text);

            Assert.Equal(msg == "", valid);
            Assert.Equal(msg, text);
            Assert.Equal(new[] { ok1, ok2, ok3 }, new[] { r1, r2, r3 });
        }

        [Theory]
        [InlineData("0", "UNLOCKED", "NO OVERDRIVE", 0, "INACTIVE", 0)]
        [InlineData("1\0", "LOCKED", "ALC", 1, "ACTIVE", 2)]
        [InlineData("2", "DISABLED", "OVERDRIVE >30 min", 2, "N/A", 0)]
        [InlineData("3", "N/A", "TRYING", 2, "N/A", 0)]
        [InlineData("x", "UNLOCKED", "NO OVERDRIVE", 0, "INACTIVE", 0)]
        public void SawModuleConverters_ShowSynthesizerOverdriveAndMute(string raw, string synth, string overdrive, int overdriveLevel, string mute, int muteLevel)
        {
            Assert.Equal(synth, DDASParameters.InLockUnlockConverter(raw));
            Assert.Equal(overdrive, DDASParameters.InOverdriveConverter(raw));
            Assert.Equal(overdriveLevel, DDASParameters.OverdriveAlarmConverter(raw));
            Assert.Equal(mute, DDASParameters.InActiveConverter(raw));
            Assert.Equal(muteLevel, DDASParameters.ActiveAlarmConverter(raw));
        }
    }
}
