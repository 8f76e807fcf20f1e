using System.Windows;
using CommonHelpers;

namespace DEVICE_BRTL44.ViewModels
{
    /// <summary>
    /// State indicators of the screen's blocks: the Core sets their alarm flags and visibility,
    /// the plug-in sums their latched alarms.
    /// </summary>
    public class BlockStatesViewModel
    {
        public CommandField DeviceMainState { get; } = new CommandField("", "", "", "", null, "---");
        public CommandField PowerManagerState { get; } = new CommandField("", "", "", "", null, "---", Visibility.Collapsed);
        public CommandField NetworkSettingsState { get; } = new CommandField("", "", "", "", null, "---");
        public CommandField SNMPSettingsState { get; } = new CommandField("", "", "", "", null, "---");
        public CommandField ExtAlarmSettingsState { get; } = new CommandField("", "", "", "", null, "---");
        public CommandField AutoShutdownSettingsState { get; } = new CommandField("", "", "", "", null, "---");
        public CommandField ModemSettingsState { get; } = new CommandField("", "", "", "", null, "---");
        public CommandField GPRSModemState { get; } = new CommandField("", "", "", "", null, "---");
        public CommandField ErrorLogState { get; } = new CommandField("", "", "", "", null, "---");
        public CommandField ChannelNumbersEnabled { get; } = new CommandField("", "", "", "", null, "---");
    }
}
