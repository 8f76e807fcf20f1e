namespace DEVICE_Amplifiers.InputDialog
{
    /// <summary>
    /// Enum listing icon types
    /// </summary>
    public enum IconTypes
    {
        /// <summary>
        /// Values count up from zero in this order; inserting one shifts later ones.
        /// </summary>
        Cancel,
        Cross,
        Delete,
        Error,
        Error_Add,
        Error_Delete,
        Exclamation_Red,
        Exclamation_Blue,
        Tick,
    }
}
