namespace DEVICE_Amplifiers.Amplifier
{
    /// <summary>
    /// Feature IDs passed to IParam.IsFeatureSupported; the values are the FEAT_ constants of
    /// AmplifierBaseParameters.
    /// </summary>
    public static class DeviceFeature
    {
        public const int Feat48VMonitoring = AmplifierBaseParameters.FEAT_SHOW_VOLTAGE4;
        public const int Feat120VMonitoring = AmplifierBaseParameters.FEAT_SHOW_INPUTCURRENT;
        public const int FeatMaxGain = AmplifierBaseParameters.FEAT_SHOW_MAXGAIN;
        public const int FeatLowerAlarmThreshold = AmplifierBaseParameters.FEAT_SHOW_LOWERALARMTHRESHOLD;
        public const int FeatFans = AmplifierBaseParameters.FEAT_SHOW_CPUTEMP;
        public const int FeatChannelFrequency = AmplifierBaseParameters.FEAT_CHANNELFREQ;
        public const int ALC = AmplifierBaseParameters.FEAT_ALC;
        public const int IFAttenuation = AmplifierBaseParameters.FEAT_IFATTENUATOR;
        public const int Mute = AmplifierBaseParameters.FEAT_MUTETHRESHOLD;
        public const int Attenuator = AmplifierBaseParameters.FEAT_INPUTATTENUATOR;
        public const int FeatConstantPowerMode = AmplifierBaseParameters.FEAT_TARGETFORWARDPOWER;
        public const int AdaptiveGainControl = AmplifierBaseParameters.FEAT_ADAPTIVEGAINENABLE;
        public const int FeatReportOutputCurrent = AmplifierBaseParameters.FEAT_SHOW_PAMCURRENT;
        public const int FeatUplinkFreqMonitoring = AmplifierBaseParameters.FEAT_SUPPORT_UPLINK;
        public const int FeatDownlinkFreqMonitoring = AmplifierBaseParameters.FEAT_SUPPORT_DOWNLINK;
        public const int FeatReflectedPower = AmplifierBaseParameters.FEAT_SHOW_REFLECTED_POWER;
        public const int FeatInputPower = AmplifierBaseParameters.FEAT_SHOW_INPUT_POWER;
        public const int SecondDryContact = AmplifierBaseParameters.FEAT_SECOND_DRY_CONTACT;
    }
}
