namespace CommonDeviceModules.SDR
{
    public enum ISOLMode
    {
        IsolStop = 0,
        IsolTimeDomain = 1,
        IsolFreqDomain = 2
    };
}
