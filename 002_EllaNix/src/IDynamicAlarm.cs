/*
 * Lets an alarm source return a list of alarm indices for one given alarm index.
 */
using System.Collections.Generic;

namespace EllaNix
{
    public interface IDynamicAlarm
    {
        List<int> GetAggregatedAlarms(int alarmIndex);
    }
}
