/*
 * Read-only view of one error entry whose ID, timestamp and type are all strings.
 */
using System;

namespace CommonDeviceModules.Views
{
    public interface IErrorItem
    {
        string ID { get; }
        string Timestamp { get; }
        string Type { get; }
    }
}
