/*
 * Defines the command codes that IModuleCore.ParseCommand accepts, and the keys for the optional
 * parameter dictionary that goes with them.
 */
namespace EllaNix
{
    /// <summary>
    /// No member has an explicit value, so each number follows declaration order; inserting a
    /// member shifts every later value, which matters wherever the numbers are stored.
    /// </summary>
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

        SAVEACTCONFIG,
        LOADCONFIG,
        APPLYCONFIG,
        CHANGEDIPSLAY,
        CHANGEREFRESHMODE,

        REFRESHNOW,

        RECOVERPW,
        MAKEDOCUMENT,

        FACTORYFIRST,

        CHANGEDEVICE,

        RECALLINI,
        SAVEINI,
        RECALLFACTORY,

        CHANGETAB,

        RESTARTDEVICE,

        DiscoveredDevice,
        GENERATEUSERS,
        CHANGE_OFFSET,
        CHANGE_TETRADISPLAY,
        CHANGE_DEVICEMODE,
        CHANGE_DKFMODE,
        CHANGE_FILTERPATH,
        SET_FREQOFFSET,
        SET_DEMOMODE,
        REFRESHPAGE,
        APPLYCHANGES
    }
    /// <summary>
    /// The dictionary values are typed as object, so the receiver must cast each one to the type it
    /// expects.
    /// </summary>
    public enum CommandParameterID { Directory, FileLabel, NewTabIndex, CONFIG_COMPARISON_DATA, VERSION, INDENT }
}
