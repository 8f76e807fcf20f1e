namespace DEVICE_BRMF47
{
    /// <summary>
    /// Pairs an ActionID, stored as an int, with the handler and its argument array. Handlers read
    /// arguments by position, so the array layout must match what the handler expects.
    /// </summary>
    public class ManagementAction
    {
        private ActionDelegate _todo;

        public ManagementAction(int actaction, ActionDelegate todo, params object[] actionparameters)
        {
            _actaction = actaction;
            _actionparameters = actionparameters;
            _todo = todo;
        }

        private int _actaction;
        private object[] _actionparameters;

        public int ActAction
        {
            get
            {
                return _actaction;
            }
        }

        /// <summary>
        /// Returns false without running anything when no handler was given.
        /// </summary>
        public bool ExecuteAction()
        {
            if (_todo != null)
            {
                return _todo(_actionparameters);
            }
            return false;
        }
    }
}
