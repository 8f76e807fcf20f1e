/*
 * Each Try method returns a bool. The three counters come out as object, so the caller must know
 * their real type.
 */
using System;

namespace EllaNix
{
    public interface IStatistics
    {
        bool IsSupported { get;}

        bool TryGetPacketsLost(out Object packetLoss);

        bool TryGetPacketsSent(out Object packetsSent);

        bool TryGetOpticalLoss(out Object opticalLoss);

	    bool TryGetOpticalAlarm(out bool isAlarm);
    }
}
