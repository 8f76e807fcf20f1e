using System;
using System.Collections.Generic;
using DEVICE_BRSD10;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRSD10
{
    /// <summary>
    /// The BRSD10Parameters converters the blocks hand their fields: readings to display text and
    /// alarm levels.
    /// </summary>
    public class ConverterTests
    {
        [Theory]
        [InlineData("enableddisabled", "1", BRSD10Parameters.ENABLED_STR)]
        [InlineData("enableddisabled", "x", BRSD10Parameters.DISABLED_STR)]
        [InlineData("onofferror", "255", "ERROR")]
        [InlineData("overdrive", "4", "OVERDRIVE OVER 30 min")]
        [InlineData("active", "1\0", BRSD10Parameters.ACTIVE_STR)]
        [InlineData("limitdec", "12.96", "13.0")]
        [InlineData("trunc", "2.5", "2")]
        public void TextConverters_ShowTheReading(string converter, string read, string shown)
        {
            var converters = new Dictionary<string, Func<object, object[], string>>
            {
                { "enableddisabled", BRSD10Parameters.InEnabledDisabledConverter },
                { "onofferror", BRSD10Parameters.InOnOffErrorConverter },
                { "overdrive", BRSD10Parameters.InOverdriveConverter },
                { "active", BRSD10Parameters.InActiveConverter },
                { "limitdec", BRSD10Parameters.LimitDecPlacesConverter },
                { "trunc", BRSD10Parameters.TruncConverter },
            };

            Assert.Equal(shown, converters[converter](read, new object[0]));
        }

        [Theory]
        [InlineData("overdrive", "1", BRSD10Parameters.WARNING)]
        [InlineData("overdrive", "3", BRSD10Parameters.ERROR)]
        [InlineData("overdrive", "4", BRSD10Parameters.NOALARM)]
        [InlineData("onoff", "0", BRSD10Parameters.ERROR)]
        [InlineData("onoff", "1", BRSD10Parameters.NOALARM)]
        [InlineData("active", "1", BRSD10Parameters.ERROR)]
        [InlineData("active", "0", BRSD10Parameters.NOALARM)]
        public void AlarmConverters_GiveTheAlarmLevelOfTheReading(string converter, string read, int level)
        {
            var converters = new Dictionary<string, Func<object, object[], int>>
            {
                { "overdrive", BRSD10Parameters.OverdriveAlarmConverter },
                { "onoff", BRSD10Parameters.OnOffAlarmConverter },
                { "active", BRSD10Parameters.ActiveAlarmConverter },
            };

            Assert.Equal(level, converters[converter](read, new object[0]));
        }
    }
}
