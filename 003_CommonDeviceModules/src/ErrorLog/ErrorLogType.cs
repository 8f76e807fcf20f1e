/*
 * Status values an error log can report, each pinned to an explicit integer code.
 */
namespace CommonDeviceModules.ErrorLog
{
    public enum ErrorLogType
    {
        OK = 0,
        Cleared = 1,
        New = 2,
        Changed = 4,
        Unchanged = 5,
    }
}
