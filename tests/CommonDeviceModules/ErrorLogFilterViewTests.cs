using System;
using System.Collections.Generic;
using System.Linq;
using CommonDeviceModules.Views;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    /// <summary>
    /// The shared error-log filter: the date range bounds the list, the mode picks the device's
    /// Any or All test, and unsupported alarm types are marked through the UI-thread delegate.
    /// </summary>
    public class ErrorLogFilterViewTests
    {
        private class Item : IErrorItem
        {
            public Item(string id, string timestamp) { ID = id; Timestamp = timestamp; }
            public string ID { get; }
            public string Timestamp { get; }
            public string Type => "New";
        }

        /// <summary>
        /// A device filter whose Any keeps the first item and All keeps the last, so the result
        /// shows which one the base chose.
        /// </summary>
        private class DeviceFilter : ErrorLogFilterView
        {
            public DeviceFilter(Func<string, bool> isParameterSupported = null) : base(action => action(), isParameterSupported)
            {
                InitFilterItems();
            }

            protected override void InitFilterItems()
            {
                _filterItems = new System.Collections.ObjectModel.ObservableCollection<ErrorFilterItem>
                {
                    new ErrorFilterItem("Tamper"),
                    new ErrorFilterItem("Fan Error"),
                };
            }

            protected override List<IErrorItem> FilterAll(List<IErrorItem> alarms, List<ErrorFilterItem> filters) => alarms.TakeLast(1).ToList();

            protected override List<IErrorItem> FilterAny(List<IErrorItem> alarms, List<ErrorFilterItem> filters) => alarms.Take(1).ToList();
        }

        private static readonly List<IErrorItem> History = new List<IErrorItem>
        {
            new Item("1", "2026-01-10 10:00:00"),
            new Item("2", "2026-01-20 10:00:00"),
            new Item("3", "2026-01-30 10:00:00"),
        };

        [Theory]
        [InlineData("Any", "1")]
        [InlineData("All", "3")]
        [InlineData("anything else", "3")]
        public void FilterErrorHistory_ModeChoosesAnyOrAll(string mode, string expected)
        {
            var view = new DeviceFilter { FilterMode = mode };
            view.FilterItems[0].IsChecked = true;

            Assert.Equal(new[] { expected }, view.FilterErrorHistory(History).Select(x => x.ID));
        }

        [Fact]
        public void FilterErrorHistory_DateRangeAloneKeepsTheEntriesStrictlyInside()
        {
            var view = new DeviceFilter
            {
                DateFilterEnabled = true,
                StartDate = new DateTime(2026, 1, 15),
                StopDate = new DateTime(2026, 1, 30, 10, 0, 0),
            };

            Assert.Equal(new[] { "2" }, view.FilterErrorHistory(History).Select(x => x.ID));
        }

        [Fact]
        public void FilterErrorHistory_NoFilterAtAllKeepsTheWholeHistory()
        {
            Assert.Equal(new[] { "1", "2", "3" }, new DeviceFilter().FilterErrorHistory(History).Select(x => x.ID));
        }

        [Fact]
        public void ValidateFilters_MarksTheTypesTheUnitLacks()
        {
            var view = new DeviceFilter(name => name != "Fan Error");

            view.ValidateFilters();

            Assert.True(view.FilterItems.Single(x => x.AlarmName == "Tamper").IsSupported);
            Assert.False(view.FilterItems.Single(x => x.AlarmName == "Fan Error").IsSupported);
        }
    }
}
