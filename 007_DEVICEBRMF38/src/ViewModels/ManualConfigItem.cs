namespace DEVICE_BRMF38.ViewModels
{
    /// <summary>
    /// 008's ManualConfigItem over a module of this part's ModulesTable: ticking the row changes
    /// that module's install state.
    /// </summary>
    public class ManualConfigItem : DEVICE_BRMF47.ViewModels.ManualConfigItem
    {
        private ModulesTable.ModuleInfo _module;

        public ManualConfigItem(ModulesTable.ModuleInfo sourceModule)
            : base(null)
        {
            _module = sourceModule;
        }

        /// <summary>
        /// Changes only the source module's install state; the flags on this item change on the
        /// next refresh.
        /// </summary>
        public new void ChangeConfigState(bool state)
        {
            _module.ChangeInstallState(state);
        }
    }
}
