namespace MelveTro
{
    /// <summary>
    /// Values start at 1, so a default of 0 is neither kind.
    /// </summary>
    public enum DetectMessageType
    {
        /// <summary>
        /// after executing GetByteMessage could be sended with a communication channel
        /// </summary>
        SENDEABLE = 1,
        /// <summary>
        /// after executing GetByteMessage could be sended and response should be send to the ExecuteMessage
        /// </summary>
        EXECUTEABLE = 2
    }
}
