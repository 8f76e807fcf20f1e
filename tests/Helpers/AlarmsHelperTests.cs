using System;
using System.Collections.Generic;
using CommonHelpers.Helpers;
using EllaNix;
using Xunit;

namespace RepeaterPlugins.Tests.Helpers
{
    public class AlarmsHelperTests
    {
        /// <summary>
        /// Test double: a parameter set whose alarm index 3 stands for the indices 0 and 2.
        /// </summary>
        class AggregatingParam : IParam, IDynamicAlarm
        {
            public List<int> GetAggregatedAlarms(int alarmIndex) { return alarmIndex == 3 ? new List<int> { 0, 2 } : new List<int>(); }
            public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options) { throw new NotSupportedException(); }
            public double GetMax(string fieldID, string linkID, string rangeID, params object[] options) { throw new NotSupportedException(); }
            public double GetMin(string fieldID, string linkID, string rangeID, params object[] options) { throw new NotSupportedException(); }
            public double GetStep(string fieldID, string linkID, string rangeID, params object[] options) { throw new NotSupportedException(); }
            public double GetParam(string fieldID, string linkID, string rangeID, params object[] options) { throw new NotSupportedException(); }
            public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options) { throw new NotSupportedException(); }
            public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options) { throw new NotSupportedException(); }
            public bool SetValue(int fieldID, int linkID, int rangeID, string paramvalue, params object[] options) { throw new NotSupportedException(); }
            public bool SetValue(string fieldID, string linkID, string rangeID, string paramvalue, params object[] options) { throw new NotSupportedException(); }
            public bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options) { throw new NotSupportedException(); }
            public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options) { throw new NotSupportedException(); }
            public bool IsFeatureSupported(int featureID) { throw new NotSupportedException(); }
        }

        [Theory]
        [InlineData(1, 2)]
        [InlineData(0, 0)]
        public void GetAggregatedAlarmState_PlainParameterReadsItsOwnIndex(int alarmIndex, int expected)
        {
            var alarms = new List<bool> { false, true, false, false };
            Assert.Equal(expected, AlarmsHelper.GetAggregatedAlarmState(null, alarms, alarmIndex));
        }

        [Theory]
        [InlineData(false, true, false, false, 0)]
        [InlineData(false, false, true, false, 2)]
        [InlineData(true, false, false, false, 2)]
        [InlineData(false, true, false, true, 0)]
        public void GetAggregatedAlarmState_DynamicParameterIsAnAlarmWhenAnyAggregatedIndexIs(bool a0, bool a1, bool a2, bool a3, int expected)
        {
            var alarms = new List<bool> { a0, a1, a2, a3 };
            Assert.Equal(expected, AlarmsHelper.GetAggregatedAlarmState(new AggregatingParam(), alarms, 3));
        }
    }
}
