/*
 * How a device's presence changed: unchanged, appeared or disappeared, coded 0 to 2.
 */
namespace CommonDeviceModules.SubModules
{
    public enum DeviceStateTransition
    {
        Unchanged = 0,
        Appeared = 1,
        Disappeared = 2
    }
}
