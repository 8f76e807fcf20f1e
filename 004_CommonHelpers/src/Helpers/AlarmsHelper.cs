/*
 * Reduces a parameter's alarm flags to a severity level. When the parameter implements
 * IDynamicAlarm, its aggregated alarm indexes are used instead of the single index.
 */
namespace CommonHelpers.Helpers
{
    using System.Collections.Generic;
    using EllaNix;

    public static class AlarmsHelper
    {
        public static int NOALARM = 0;
        public static int WARNING = 1;
        public static int ERROR = 2;

        /// <summary>
        /// Returns ERROR if any checked flag is true, and NOALARM otherwise; WARNING is never
        /// returned. Example: aggregated indexes {2, 5} with only alarmlist[5] true gives ERROR. An
        /// index outside alarmlist throws.
        /// </summary>
        public static int GetAggregatedAlarmState(IParam param, List<bool> alarmlist, int alarmIndex)
        {
            List<int> aggregatedIndexes = new List<int>();
            int alarmState = NOALARM;
            IDynamicAlarm dynaAlarm = param as IDynamicAlarm;

            if (dynaAlarm != null)
            {
                aggregatedIndexes = dynaAlarm.GetAggregatedAlarms(alarmIndex);

                foreach (int index in aggregatedIndexes)
                {
                    if (alarmlist[index])
                    {
                        alarmState = ERROR;
                    }
                }
            }
            else
            {
                alarmState = alarmlist[alarmIndex] ? ERROR : NOALARM;
            }

            return alarmState;
        }
    }
}
