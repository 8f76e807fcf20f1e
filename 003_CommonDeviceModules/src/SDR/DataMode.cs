namespace CommonDeviceModules.SDR
{
    /// <summary>
    /// How a measured data point is to be read: a valid value, no value, or a value below or
    /// above the measuring range.
    /// </summary>
    public enum DataMode
    {
        DataValueValid,
        DataValueInvalid,
        DataValueUnderflow,
        DataValueOverflow
    }
}
