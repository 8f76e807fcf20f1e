namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks.ErrorHistory
{
    /// <summary>
    /// Pairs an error item name with its bit index in the alarm value (006 nests the same struct
    /// in its ErrorItemNames).
    /// </summary>
    public struct BitDescriptor
    {
        public BitDescriptor(string bitName, int bitIndex)
        {
            BitName = bitName;
            BitIndex = bitIndex;
        }
        public string BitName { get; }
        public int BitIndex { get; }
    }
}
