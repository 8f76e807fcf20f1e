using System.Collections.Generic;
using System.Linq;
using CommonDeviceModules.Views;
using DEVICE_BRMF38;
using DEVICE_BRMF55.ViewModels.ErrorLog;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRMF55
{
    /// <summary>
    /// 009's master error history filter (007 holds no copy) over the alarm groups of its entries
    /// (master, RF 1 to 8).
    /// </summary>
    public class ErrorFilterTests
    {
        /// <summary>
        /// Entry 1 has External Alarm 1 on the master and Temperature on RF 2; entry 2 has
        /// Temperature and LD Alarm on RF 1. All needs every checked type within one group.
        /// </summary>
        [Theory]
        [InlineData("Any", "1,2", "Temperature", "LD Alarm")]
        [InlineData("All", "2", "Temperature", "LD Alarm")]
        [InlineData("Any", "1,2", "External Alarm 1", "Temperature")]
        [InlineData("All", "", "External Alarm 1", "Temperature")]
        public void FilterErrorHistory_MatchesWithinOneGroup(string mode, string expected, params string[] checkedTypes)
        {
            var first = new ErrorItem("1", "New", "2026-01-10 10:00:00", null);
            first.MasterAlarmValues.First(x => x.AlarmName == "External Alarm 1").AlarmState = 2;
            first.RF2AlarmValues.First(x => x.AlarmName == "Temperature").AlarmState = 2;
            var second = new ErrorItem("2", "New", "2026-01-11 10:00:00", null);
            second.RF1AlarmValues.First(x => x.AlarmName == "Temperature").AlarmState = 2;
            second.RF1AlarmValues.First(x => x.AlarmName == "LD Alarm").AlarmState = 2;
            var filter = new MasterErrorLogFilterViewModel(action => action());
            filter.FilterMode = mode;
            foreach (var item in filter.FilterItems.Where(x => checkedTypes.Contains(x.AlarmName)))
                item.IsChecked = true;

            var result = filter.FilterErrorHistory(new List<IErrorItem> { first, second });

            Assert.Equal(expected, string.Join(",", result.Select(x => x.ID)));
        }

        /// <summary>
        /// With no alarm type ticked the filter keeps the whole history, or with the date filter on
        /// the entries inside the range.
        /// </summary>
        [Theory]
        [InlineData(false, "1,2")]
        [InlineData(true, "2")]
        public void FilterErrorHistory_NoTypeTicked_KeepsHistoryOrDateRange(bool dateFilter, string expected)
        {
            var first = new ErrorItem("1", "New", "2026-01-10 10:00:00", null);
            var second = new ErrorItem("2", "New", "2026-01-11 10:00:00", null);
            var filter = new MasterErrorLogFilterViewModel(action => action());
            filter.StartDate = new System.DateTime(2026, 1, 11);
            filter.StopDate = new System.DateTime(2026, 1, 12);
            filter.DateFilterEnabled = dateFilter;

            var result = filter.FilterErrorHistory(new List<IErrorItem> { first, second });

            Assert.Equal(expected, string.Join(",", result.Select(x => x.ID)));
        }
    }
}
