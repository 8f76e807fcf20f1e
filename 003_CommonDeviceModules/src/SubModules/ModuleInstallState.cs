/*
 * Install state of a module, coded 0 to 3: not present, ok, lost or new.
 */
namespace CommonDeviceModules.SubModules
{
    public enum ModuleInstallState
    {
        NotPresent = 0,
        Ok = 1,
        Lost = 2,
        New = 3
    }
}
