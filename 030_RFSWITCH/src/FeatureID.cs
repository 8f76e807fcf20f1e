namespace RF_SWITCH.REF
{
    /// <summary>
    /// Capability bits that the core asks DeviceCapabilities.IsFunctionAvailable for
    /// (the bit numbers of the feature list in 006's BRDFBaseParameters: FEAT_EXTALARM, FEAT_FACTORYMODE).
    /// </summary>
    internal enum FeatureID
    {
        EXTALARM = 3,
        FactoryData = 13
    }
}
