namespace DEVICE_BRTS31
{
    public class ManagementAction
    {
        private int _actaction;
        private object[] _actionparameters;
        private ActionDelegate _todo;
        /// <summary>
        /// actaction is stored only as a tag read through ActAction; it is not used to run
        /// anything.
        /// </summary>
        public ManagementAction(int actaction, ActionDelegate todo, params object[] actionparameters)
        {
            _actaction = actaction;
            _actionparameters = actionparameters;
            _todo = todo;
        }

        public int ActAction
        {
            get
            {
                return _actaction;
            }
        }
        public bool ExecuteAction()
        {
            // Without a delegate the action reports failure and does nothing. Otherwise the
            // delegate's result is returned, and the parameter array is passed exactly as stored,
            // null included.
            if (_todo != null)
            {
                return _todo(_actionparameters);
            }
            return false;
        }
    }
}
