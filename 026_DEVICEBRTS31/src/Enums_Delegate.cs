using System.Collections.Generic;

namespace DEVICE_BRTS31
{
#if LOCAL_COPY // built once: CommandCode in EllaNix (002), ISNMPBlock in CommonDeviceModules (003)
    /// <summary>
    /// The values are explicit and contiguous, 0 to 16. Keep existing numbers when adding codes, so
    /// integer values already in use keep their meaning.
    /// </summary>
    public enum CommandCode
    {
        V3USER_REFRESH = 0,
        V3USER_CLONE = 1,
        V3USER_DELETE = 2,
        V3USER_ENABLE = 3,
        V3USER_DISABLE = 4,
        V3USER_CHANGEAUTHPW = 5,
        V3USER_CHANGEPRIVPW = 6,
        V3USER_CHANGEBHEPRIVILEGE = 7,
        SAVEACTCONFIG = 8, LOADCONFIG = 9, APPLYCONFIG = 10,
        CHANGEDIPSLAY = 11,
        CHANGEREFRESHMODE = 12, REFRESHNOW = 13,
        RECOVERPW = 14,
        MAKEDOCUMENT = 15,
        FACTORYFIRST = 16,
    }
    /// <summary>
    /// Optional-parameter defaults are taken from the type used at the call site. Calls through
    /// this interface use these defaults, not the implementing class's.
    /// </summary>
    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();
        List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true);
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
#endif

    public delegate bool ActionDelegate(params object[] parameters);
}
