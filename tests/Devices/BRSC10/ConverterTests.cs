using System;
using System.Collections.Generic;
using DEVICE_BRSC10;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRSC10
{
    /// <summary>
    /// The BRSC10Parameters converters the blocks hand their fields (readings to display text and
    /// alarm levels) and the key rule of the SNMPv3 password dialogs.
    /// </summary>
    public class ConverterTests
    {
        [Theory]
        [InlineData("enableddisabled", "1", BRSC10Parameters.ENABLED_STR)]
        [InlineData("enableddisabled", "x", BRSC10Parameters.DISABLED_STR)]
        [InlineData("onofferror", "255", "ERROR")]
        [InlineData("overdrive", "4", "OVERDRIVE OVER 30 min")]
        [InlineData("active", "1\0", BRSC10Parameters.ACTIVE_STR)]
        [InlineData("limitdec", "12.96", "13.0")]
        [InlineData("trunc", "2.5", "2")]
        public void TextConverters_ShowTheReading(string converter, string read, string shown)
        {
            var converters = new Dictionary<string, Func<object, object[], string>>
            {
                { "enableddisabled", BRSC10Parameters.InEnabledDisabledConverter },
                { "onofferror", BRSC10Parameters.InOnOffErrorConverter },
                { "overdrive", BRSC10Parameters.InOverdriveConverter },
                { "active", BRSC10Parameters.InActiveConverter },
                { "limitdec", BRSC10Parameters.LimitDecPlacesConverter },
                { "trunc", BRSC10Parameters.TruncConverter },
            };

            Assert.Equal(shown, converters[converter](read, new object[0]));
        }

        [Theory]
        [InlineData("overdrive", "1", BRSC10Parameters.WARNING)]
        [InlineData("overdrive", "3", BRSC10Parameters.ERROR)]
        [InlineData("overdrive", "4", BRSC10Parameters.NOALARM)]
        [InlineData("onoff", "0", BRSC10Parameters.ERROR)]
        [InlineData("onoff", "1", BRSC10Parameters.NOALARM)]
        [InlineData("active", "1", BRSC10Parameters.ERROR)]
        [InlineData("active", "0", BRSC10Parameters.NOALARM)]
        public void AlarmConverters_GiveTheAlarmLevelOfTheReading(string converter, string read, int level)
        {
            var converters = new Dictionary<string, Func<object, object[], int>>
            {
                { "overdrive", BRSC10Parameters.OverdriveAlarmConverter },
                { "onoff", BRSC10Parameters.OnOffAlarmConverter },
                { "active", BRSC10Parameters.ActiveAlarmConverter },
            };

            Assert.Equal(level, converters[converter](read, new object[0]));
        }

        [Theory]
        [InlineData("short", "newkey123", "newkey123", "Old key must be at least 8 characters!")]
        [InlineData("oldkey123", "short", "short", "New key must be at least 8 characters!")]
        [InlineData("oldkey123", "newkey123", "newkey124", "Error: the 'New key' and 'Confirm new key' fields do not match. The password was not changed!")]
        [InlineData("oldkey123", "newkey123", "newkey123", "")]
        public void PasswordValidator_ChecksLengthsThenConfirmation(string oldPw, string newPw, string newPw2, string message)
        {
            Assert.Equal(message == "", BRSC10Parameters.PasswordValidator(oldPw, newPw, newPw2, out _, out _, out _, out string msg));
            Assert.Equal(message, msg);
        }
    }
}
