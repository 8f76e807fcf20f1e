/*
 * Carries the result of one fetch to event handlers: the list of ErrorEntry objects and the time
 * supplied as the fetch time.
 */
using System;
using System.Collections.Generic;

namespace DEVICE_BRTM39
{
    public class FetchEventArgs : EventArgs
    {
        public FetchEventArgs(List<ErrorEntry> errorEntries, DateTime fetchTime)
        {
            this.ErrorEntries = errorEntries;
            this.FetchTime = fetchTime;
        }

        public List<ErrorEntry> ErrorEntries { get; protected set; }
        public DateTime FetchTime { get; protected set; }
    }
}
