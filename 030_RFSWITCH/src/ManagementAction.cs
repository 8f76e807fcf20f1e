namespace RF_SWITCH
{
    /// <summary>
    /// One queued configuration action (019's ManagementAction; the parameters are given as a
    /// params list, as DeviceConfigData passes them).
    /// </summary>
    public class ManagementAction
    {
        private int _actaction;
        private object[] _actionparameters;
        private ActionDelegate _todo;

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
            if (_todo != null)
            {
                return _todo(_actionparameters);
            }
            return false;
        }
    }
}
