namespace DEVICE_BRTL33
{
    /// <summary>
    /// User privilege levels, in the order the device reports them in ActUserPrivilege.
    /// </summary>
    public enum UserPrivilegeLevel
    {
        NONE,
        OBSERVER,
        USER,
        MANAGER,
        ADMIN
    }
}
