/*
 * Declares an interface for blocks of SNMP command fields with data syncing and field
 * configuration, plus icon types for the input dialog.
 */
using System.Collections.Generic;

namespace DEVICE_BRTM19V2
{
    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();

        /// <summary>
        /// Both flags default to true, so a bare call equals GetSNMPFields(true, true).
        /// </summary>
        List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true);

        /// <summary>
        /// Defaults request automatic refresh without forcing one.
        /// </summary>
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);

        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
}
namespace DEVICE_BRTM19V2.InputDialog
{
    public enum IconTypes
    {
        Cancel,
        Cross,
        Delete,
        Error,
        Error_Add,
        Error_Delete,
        Exclamation_Red,
        Exclamation_Blue,
        Tick
    }
}
