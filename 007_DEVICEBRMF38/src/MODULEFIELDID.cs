namespace DEVICE_BRMF38
{
    /// <summary>
    /// Read groups a master asks of its sub-modules: INITIATEDETECTION is all it reads of a lost one.
    /// </summary>
    public enum MODULEFIELDID
    {
        INITIATEDETECTION = 100
    }
}
