using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRMF47
{
    public delegate bool ActionDelegate(params object[] parameters);
#if LOCAL_COPY // built once, in CommonDeviceModules (003)
    /// <summary>
    /// Values are 0, 1, 2, 4 and 5. Unchanged equals Cleared | Changed.
    /// </summary>
    public enum ErrorLogType
    {
        OK,
        Cleared,
        New,
        Changed = 0x00000004,
        Unchanged = 0x00000001 | 0x00000004,
    }
    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();
        List<object> GetSNMPFields();
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
#endif
    /// <summary>
    /// Numbering starts at 1, so default value 0 names no window.
    /// </summary>
    public enum WindowCodes
    {
       
        NETWORKSETTINGS = 1,
        SNMPSETTINGS = 2,
     
    }
}
