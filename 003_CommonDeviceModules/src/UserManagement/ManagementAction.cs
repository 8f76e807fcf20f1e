/*
 * Binds a handler to the config and parameters it was queued with, so ExecuteAction can later call
 * it with exactly those and return its bool, or false when no handler was given. ActAction keeps
 * the ActionID as an int.
 */
using System.Runtime.CompilerServices;

namespace CommonDeviceModules.UserManagement
{
	public class ManagementAction
	{
		private ActionDelegate _todo;

		private int _actAction;

		private IManagementActionConfig _actionConfig;

		private object[] _actionparameters;

		public int ActAction
		{
			get
			{
				return this._actAction;
			}
		}

		public ManagementAction(int actAction, ActionDelegate todo, IManagementActionConfig actionConfig, params object[] actionParameters)
		{
			this._actAction = actAction;
			this._actionparameters = actionParameters;
			this._actionConfig = actionConfig;
			this._todo = todo;
		}

		public bool ExecuteAction()
		{
			if (this._todo == null)
			{
				return false;
			}
			return this._todo(this._actionConfig, this._actionparameters);
		}
	}
}
