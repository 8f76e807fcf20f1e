/*
 * Declares the command codes and the ISNMPBlock contract for blocks that list their fields, sync
 * them and return fields for saving. Also declares ActionDelegate, which takes loose object
 * parameters and returns success.
 */
using System;
using System.Collections.Generic;
using CommonDeviceModules;

namespace DEVICE_BRPL38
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
        SAVEACTCONFIG,
        LOADCONFIG,
        APPLYCONFIG,
        CHANGEDIPSLAY,
        CHANGEREFRESHMODE,
        REFRESHNOW,
        RECOVERPW,
        MAKEDOCUMENT,

        FACTORYFIRST
    }

    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();
        List<Object> GetSNMPFields();
        Boolean SyncData(bool autorefresh = true, bool forcerefresh = false);
        /// <summary>
        /// superuser and onlyconfig select which fields go into a saved configuration; an
        /// implementation may return an empty list.
        /// </summary>
        List<Object> GetFieldConfig(bool superuser, bool onlyconfig);
    }

    public delegate bool ActionDelegate(params object[] parameters);
}
