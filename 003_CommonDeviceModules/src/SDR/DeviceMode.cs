/*
 * Four device modes numbered implicitly from 0 in declaration order, so reordering them changes
 * their values.
 */
namespace CommonDeviceModules.SDR
{
    public enum DeviceMode
    {
        INDEPOFFSET = 0,
        NOTINDEPOFFSET,
        INDEPMACRO,
        NOTINDEPMACRO,
    }
}
