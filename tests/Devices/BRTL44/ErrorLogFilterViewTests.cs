using System;
using System.Collections.Generic;
using System.Linq;
using DEVICE_BRTL44;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTL44
{
    /// <summary>
    /// Error history filter: checked alarms combine as Any or All, the date range bounds the list.
    /// </summary>
    public class ErrorLogFilterViewTests
    {
        private static ErrorItem Entry(string id, string timestamp, params string[] raised)
        {
            var item = new ErrorItem(id, "New", timestamp);
            item.AlarmValues.Where(x => raised.Contains(x.AlarmName)).ToList().ForEach(x => x.AlarmState = 2);
            return item;
        }

        private static readonly List<ErrorItem> History = new List<ErrorItem>
        {
            Entry("1", "2026-01-10 10:00:00", "Tamper"),
            Entry("2", "2026-01-20 10:00:00", "Tamper", "Fan Error"),
            Entry("3", "2026-01-30 10:00:00"),
        };

        [Theory]
        [InlineData("Any", new[] { "1", "2" })]
        [InlineData("All", new[] { "2" })]
        public void FilterErrorHistory_CheckedAlarmsCombineByMode(string mode, string[] expected)
        {
            var view = new ErrorLogFilterView { FilterMode = mode };
            view.FilterItems.Where(x => x.AlarmName == "Tamper" || x.AlarmName == "Fan Error").ToList().ForEach(x => x.IsChecked = true);

            Assert.Equal(expected, view.FilterErrorHistory(History).Select(x => x.ID));
        }

        [Fact]
        public void FilterErrorHistory_DateRangeAloneKeepsTheEntriesInside()
        {
            var view = new ErrorLogFilterView
            {
                DateFilterEnabled = true,
                StartDate = new DateTime(2026, 1, 15),
                StopDate = new DateTime(2026, 2, 1),
            };

            Assert.Equal(new[] { "2", "3" }, view.FilterErrorHistory(History).Select(x => x.ID));
        }

        [Fact]
        public void FilterErrorHistory_NoFilterKeepsEveryEntry()
        {
            var view = new ErrorLogFilterView();

            Assert.Equal(new[] { "1", "2", "3" }, view.FilterErrorHistory(History).Select(x => x.ID));
        }

        [Fact]
        public void ValidateAlarmsList_ChannelsAboveTheCountAreUnsupported()
        {
            var item = new ErrorItem("1", "New", "2026-01-10 10:00:00");

            item.ValidateAlarmsList(3);

            Assert.True(item.DKFValues1.Single(x => x.AlarmName == "SDR Mute State CH03 Uplink").IsSupported);
            Assert.False(item.DKFValues1.Single(x => x.AlarmName == "SDR Mute State CH04 Uplink").IsSupported);
            Assert.True(item.AlarmValues.Single(x => x.AlarmName == "Tamper").IsSupported);
        }
    }
}
