using System;
using System.Collections.Generic;

namespace DEVICE_BRSD10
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
