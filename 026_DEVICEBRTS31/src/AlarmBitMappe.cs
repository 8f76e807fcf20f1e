namespace DEVICE_BRTS31.BRTL4
{
    /// <summary>
    /// Bit positions in the center alarm word that CenterProperties.RefreshAlarms reads
    /// (the same positions as CenterAlarms' center indices).
    /// </summary>
    public enum AlarmBitMappe
    {
        PowerSupply = 5,
        PowerFailure = 6,
        FanFailure = 7,
        CompLPowerAlarm = 9,
        TunerLModule = 10,
        TunerHModule = 11,
        ReturnLoss = 21,
        PMAlarm = 28,
        PMComminacationError = 29
    }
}
