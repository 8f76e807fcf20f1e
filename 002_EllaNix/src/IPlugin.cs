using MelveTro;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace EllaNix
{
    public interface IPlugin
    {
        List<SupportedDevice> GetSupportedDevices();

        /// <summary>
        /// uniqueIDs is an out parameter and must be assigned even when the method returns false.
        /// </summary>
        bool GetDeviceIDs(out Dictionary<string, string> uniqueIDs);

        /// <summary>
        /// Scores the plugin against detect messages gathered from a device.
        /// </summary>
        int GetCompatibility(List<IDetectMessage> parameters);

        /// <summary>
        /// Plugin main entry point
        /// </summary>
        bool StartPlugin(IConnection connection, params object[] parameters);

        /// <summary>
        /// Plugin main entry with subsequence update and refresh main screen
        /// </summary>
        bool StartPlugin(IConnection connection, Func<Dictionary<string, string>, ISubModule> getSubModule, Action<Action> dispatch = null, params object[] parameters);

        /// <summary>
        /// Plugin main execution shutdown
        /// </summary>
        bool StopPlugin(params object[] parameters);

        /// <summary>
        ///  Query plugin state
        /// </summary>
        PluginState GetPluginState();

        /// <summary>
        /// Get main View element, query before start plugin
        /// </summary>
        UserControl GetMainControl();

        /// <summary>
        /// Channel settings arrive as strings, so numeric settings are passed as text and parsed by
        /// the plugin.
        /// </summary>
        bool GetDetectMessage(CommunicationChannels actchannel, Dictionary<string, string> channelparameters, out List<IDetectMessage> messages);

        bool ParameterStateValid(out Dictionary<ParameterState, bool> parameterStates);
    }

    /// <summary>
    /// INITIAL is 0, the default of any PluginState field, so an unset state reads as INITIAL.
    /// </summary>
    public enum PluginState
    {
        INITIAL,
        RUNNING,
        STOPPED,
        ERROR
    }
}
