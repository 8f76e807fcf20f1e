using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using DEVICE_BRNL13;
using DEVICE_BRNL13.BRTS28.FirstTimeSetup;
using DEVICE_BRNL13.BRTS28.ConfigManagement;

namespace DEVICE_BRNL13
{
    /// <summary>
    /// Arguments arrive untyped, and each handler casts them by position.
    /// </summary>
    public delegate bool ActionDelegate(params object[] parameters);

    /// <summary>
    /// Values run consecutively from 0, as the trailing numbers show. Inserting a member shifts
    /// every later code.
    /// </summary>
    public enum CommandCode 
    { 
        V3USER_REFRESH = 0, 
        V3USER_CLONE, 
        V3USER_DELETE, 
        V3USER_ENABLE,
        V3USER_DISABLE,
        V3USER_CHANGEAUTHPW,
        V3USER_CHANGEPRIVPW,
        V3USER_CHANGEBHEPRIVILEGE,
        SAVEACTCONFIG,    //8
        LOADCONFIG,    // 9
        APPLYCONFIG,  // 10
        CHANGEDIPSLAY,  // 11
        CHANGEREFRESHMODE, // 12
        REFRESHNOW,  // 13
        RECOVERPW,  // 14
        MAKEDOCUMENT,   // 15 
        FACTORYFIRST }// 16

    /// <summary>
    /// Numbering starts at 1, so SNMPSETTINGS is 2.
    /// </summary>
    public enum WindowCodes
    {
        NETWORKSETTINGS = 1,
        SNMPSETTINGS

    }

#if LOCAL_COPY
    /// <summary>
    /// Contract for blocks that expose SNMP fields, sync them with the device and list their field
    /// configuration.
    /// </summary>
    public interface ISNMPBlock
    {
        /// <summary>
        /// Returns the list of SNMP fields
        /// </summary>
        /// <returns></returns>
        List<SNMPCommandField> GetFields();
        List<object> GetSNMPFields(bool isFactory = true, bool isIni = true);
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
#endif
}
