namespace DEVICE_BRPL25
{
    /// <summary>
    /// Values are explicit and start at 1, so a default 0 matches no member.
    /// </summary>
    public enum WindowCodes
    {
        NETWORKSETTINGS = 1,
        SNMPSETTINGS = 2,
    }
}
