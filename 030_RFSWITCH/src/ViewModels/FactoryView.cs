namespace RF_SWITCH.ViewModels
{
    /// <summary>
    /// View model of the factory screen. The switch core only creates it; no screen of this part
    /// reads a member of it.
    /// </summary>
    public class FactoryView
    {
        public FactoryView(FactoryData factory, CenterProperties center, SwitchParameters switchParameters)
        {
        }
    }
}
