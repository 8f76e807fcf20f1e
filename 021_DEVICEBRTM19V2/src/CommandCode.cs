/*
 * Enumerates command codes: V3USER user operations first, then configuration, display, refresh,
 * recovery and document commands.
 */
namespace DEVICE_BRTM19V2
{
    public enum CommandCode
    {
        V3USER_REFRESH,
        V3USER_CLONE,
        V3USER_DELETE,
        V3USER_ENABLE,
        V3USER_DISABLE,
        V3USER_CHANGEAUTHPW,
        V3USER_CHANGEPRIVPW,
        V3USER_CHANGEBHEPRIVILEGE,

        /// <summary>
        /// Values are implicit, so V3USER_REFRESH is 0 and SAVEACTCONFIG is 8; inserting a member
        /// shifts every later value.
        /// </summary>
        SAVEACTCONFIG,
        LOADCONFIG,
        APPLYCONFIG,
        CHANGEDIPSLAY,
        CHANGEREFRESHMODE,
        REFRESHNOW,
        RECOVERPW,
        MAKEDOCUMENT,
        FACTORYFIRST,
        REFRESHPAGE,
        APPLYCHANGES
    }
}
