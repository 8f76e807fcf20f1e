namespace OPTICAL_SLAVE
{
    /// <summary>
    /// Optical switch data the factory screen may get; FactoryView is given null where the module has none.
    /// </summary>
    public class SwitchParameters
    {
    }
}
