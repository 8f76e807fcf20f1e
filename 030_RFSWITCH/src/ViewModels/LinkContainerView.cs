namespace RF_SWITCH.ViewModels
{
    /// <summary>
    /// View model of the link container. The switch core only creates it; nothing reads a member of it.
    /// </summary>
    public class LinkContainerView
    {
    }
}
