/*
 * Keeps one static MibEntry list, shared across all subclasses, plus a static initialization flag.
 */
using System.Collections.Generic;

namespace RF_SWITCH.Mib
{
    class MibBlock
    {
        protected static List<MibEntry> _entries { get; } = new List<MibEntry>();
        internal static bool _initDone = false;
        internal static List<MibEntry> GetEntries() { return _entries; }
    }
}
