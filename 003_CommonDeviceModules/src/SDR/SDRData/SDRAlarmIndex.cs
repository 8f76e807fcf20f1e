/*
 * Assigns fixed integer indexes to SDR alarm kinds and turns a channel ID into its low-power alarm
 * index. The lookup goes through a static table that maps each channel ID from 0 to 16 to one
 * index between 4 and 20.
 */
using System.Collections.Generic;
using System.Windows;

namespace CommonDeviceModules.SDR.SDRData
{
    public class SDRAlarmIndex
    {
        public const int DKFCURRENT = 0;
        public const int DKFTEMPERATURE = 1;

        public const int DKFOVERDRIVE = 2;

        public const int DKFFPGAERROR = 3;

        public const int DKFCHLOWPOWER1 = 4;
        public const int DKFCHLOWPOWER2 = 5;
        public const int DKFCHLOWPOWER3 = 6;
        public const int DKFCHLOWPOWER4 = 7;
        public const int DKFCHLOWPOWER5 = 8;
        public const int DKFCHLOWPOWER6 = 9;
        public const int DKFCHLOWPOWER7 = 10;
        public const int DKFCHLOWPOWER8 = 11;
        /// <summary>
        /// Band low power takes index 12, between channels 8 and 9. So channels 1 to 8 map to their
        /// ID plus 3, and channels 9 to 16 to their ID plus 4: channel 9 gives 13.
        /// </summary>
        public const int DKFBANDLOWPOWER = 12;
        public const int DKFCHLOWPOWER9 = 13;
        public const int DKFCHLOWPOWER10 = 14;
        public const int DKFCHLOWPOWER11 = 15;
        public const int DKFCHLOWPOWER12 = 16;
        public const int DKFCHLOWPOWER13 = 17;
        public const int DKFCHLOWPOWER14 = 18;
        public const int DKFCHLOWPOWER15 = 19;
        public const int DKFCHLOWPOWER16 = 20;

        /// <summary>
        /// 根据通道ID获取低功率报警的ID（报警索引||在4-20的低功率报警中）
        /// </summary>
        public static int GetLowPowerAlarmIdByChannelId(int channelId)
        {
            // IDs outside 0 to 16 have no entry and return -1, so callers should check for it.
            if (_channelIdToLowPowerAlarmIndex.TryGetValue(channelId, out var indexId))
            {
                return indexId;
            }
            return -1;
        }

        /// <summary>
        /// Channel 0 maps to the band alarm (12), not to a single channel alarm.
        /// </summary>
        static Dictionary<int, int> _channelIdToLowPowerAlarmIndex = new Dictionary<int, int>()
        {
            {0,DKFBANDLOWPOWER },
            {1, DKFCHLOWPOWER1},
            {2,DKFCHLOWPOWER2 },
            {3,DKFCHLOWPOWER3 },
            {4,DKFCHLOWPOWER4 },
            {5,DKFCHLOWPOWER5 },
            {6,DKFCHLOWPOWER6 },
            {7,DKFCHLOWPOWER7 },
            {8,DKFCHLOWPOWER8 },
            {9,DKFCHLOWPOWER9 },
            {10,DKFCHLOWPOWER10 },
            {11,DKFCHLOWPOWER11 },
            {12,DKFCHLOWPOWER12 },
            {13,DKFCHLOWPOWER13 },
            {14,DKFCHLOWPOWER14 },
            {15,DKFCHLOWPOWER15 },
            {16,DKFCHLOWPOWER16 }
        };
    }
}
