namespace DEVICE_BRTS31.InputDialog
{
    /// <summary>
    /// Icon Types.
    /// </summary>
    public enum IconTypes
    {
        /// <summary>
        /// Cancel icon.
        /// </summary>
        Cancel,

        /// <summary>
        /// Cross icon.
        /// </summary>
        Cross,

        /// <summary>
        /// Delete icon.
        /// </summary>
        Delete,

        /// <summary>
        /// Error icon.
        /// </summary>
        Error,

        /// <summary>
        /// Error Add icon.
        /// </summary>
        Error_Add,

        /// <summary>
        /// Error Delete icon.
        /// </summary>
        Error_Delete,

        /// <summary>
        /// Exclamation Red icon.
        /// </summary>
        Exclamation_Red,

        /// <summary>
        /// Exclamation Blue icon.
        /// </summary>
        Exclamation_Blue,

        /// <summary>
        /// Tick Blue icon.
        /// </summary>
        Tick
    }
}
