/*
 * States of an error-log entry; the values are explicit and skip 3.
 */
namespace DEVICE_BRMF38
{
    public enum ErrorLogType
    {
        OK=0,
        Cleared=1,
        New=2,
        Changed=4,
        Unchanged=5,
    }
}
