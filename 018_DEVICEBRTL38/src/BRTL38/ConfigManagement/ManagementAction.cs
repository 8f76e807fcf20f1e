namespace DEVICE_BRTL38.BRTL38.ConfigManagement
{
    /// <summary>
    /// Arguments arrive untyped, and each handler casts them by position.
    /// </summary>
    public delegate bool ActionDelegate(params object[] parameters);

    /// <summary>
    /// One queued management action (010's copy). ActAction is the number it was created with, and
    /// the delegate runs only when ExecuteAction is called.
    /// </summary>
    public class ManagementAction
    {
        private ActionDelegate _todo;
        private int _actaction;
        private object[] _actionparameters = null;
        public ManagementAction(int actaction, ActionDelegate todo, params object[] actionparameters)
        {
            _actaction = actaction;
            _actionparameters = actionparameters;
            _todo = todo;
        }

        public int ActAction
        {
            get { return _actaction; }
        }

        /// <summary>
        /// Returns false when no delegate was given. Otherwise it returns the delegate's result,
        /// passing the same array stored at construction.
        /// </summary>
        public bool ExecuteAction()
        {
            if(_todo!=null)
            {
                return _todo(_actionparameters);
            }
            return false;
        }
    }
}
