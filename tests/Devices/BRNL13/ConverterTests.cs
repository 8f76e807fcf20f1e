using System;
using System.Collections.Generic;
using DEVICE_BRNL13;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRNL13
{
    /// <summary>
    /// The BRNL13Parameters converters the blocks hand their fields: readings to display text and
    /// alarm levels.
    /// </summary>
    public class ConverterTests
    {
        [Theory]
        [InlineData("enableddisabled", "1", BRNL13Parameters.ENABLED_STR)]
        [InlineData("connected", "0", BRNL13Parameters.NOTCONNECTED_STR)]
        [InlineData("lockunlock", "2", BRNL13Parameters.DISABLED_STR)]
        [InlineData("lowok", "1\0", "OK")]
        [InlineData("relay", "1", "UPS")]
        [InlineData("pam", "2", "OVERPOWER")]
        [InlineData("overdrive", "3", "OVERDRIVE (trying)")]
        [InlineData("relay", "7", "N/A")]
        [InlineData("trunc", "22.5", "22")]
        public void TextConverters_ShowTheReading(string converter, string read, string shown)
        {
            var converters = new Dictionary<string, Func<object, object[], string>>
            {
                { "enableddisabled", BRNL13Parameters.InEnabledDisabledConverter },
                { "connected", BRNL13Parameters.InConnectedConverter },
                { "lockunlock", BRNL13Parameters.InLockUnlockConverter },
                { "lowok", BRNL13Parameters.InLowOkConverter },
                { "relay", BRNL13Parameters.InRelayConverter },
                { "pam", BRNL13Parameters.InPamConverter },
                { "overdrive", BRNL13Parameters.InOverdriveConverter },
                { "trunc", BRNL13Parameters.TruncConverter },
            };

            Assert.Equal(shown, converters[converter](read, new object[0]));
        }

        [Theory]
        [InlineData("overdrive", "1", BRNL13Parameters.WARNING)]
        [InlineData("overdrive", "4", BRNL13Parameters.ERROR)]
        [InlineData("pam", "3", BRNL13Parameters.ERROR)]
        [InlineData("pam", "0", BRNL13Parameters.NOALARM)]
        [InlineData("onoff", "x", BRNL13Parameters.ERROR)]
        [InlineData("onoff", "1", BRNL13Parameters.NOALARM)]
        [InlineData("active", "1", BRNL13Parameters.ERROR)]
        [InlineData("active", "x", BRNL13Parameters.NOALARM)]
        public void AlarmConverters_GiveTheAlarmLevelOfTheReading(string converter, string read, int level)
        {
            var converters = new Dictionary<string, Func<object, object[], int>>
            {
                { "overdrive", BRNL13Parameters.OverdriveAlarmConverter },
                { "pam", BRNL13Parameters.PamAlarmConverter },
                { "onoff", BRNL13Parameters.OnOffAlarmConverter },
                { "active", BRNL13Parameters.ActiveAlarmConverter },
            };

            Assert.Equal(level, converters[converter](read, new object[0]));
        }
    }
}
