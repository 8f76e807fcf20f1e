/*
 * Describes a module that reports a bool per ParameterState, may report a three-part address, and
 * parses command codes with up to two strings and optional parameters.
 */
using System;
using System.Collections.Generic;

namespace EllaNix
{
    public interface IModuleCore
    {
        Dictionary<ParameterState, bool> ModuleState { get; }

        /// <summary>
        /// C# requires all three out values to be assigned before a normal return, whatever the
        /// result.
        /// </summary>
        bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex);

        bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "",
            Dictionary<CommandParameterID, Object> commandParameters = null);
    }
    public enum ParameterState
    {
        ReadIniEqual,
        ReadSetEqual,
        SystemConfigStateValid
    }
}
