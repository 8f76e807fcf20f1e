/*
 * Describes a submodule that reads and syncs data over a connection, either in full or for a list
 * of read ids. It reports its index, type, serial and identity, supplies a UI control, returns
 * ISNMP configuration entries, and can build further submodules.
 */
using MelveTro;
using System.Collections.Generic;
using System.Windows.Controls;

namespace EllaNix
{
    public interface ISubModule
    {
        bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false);

        /// <summary>
        /// With only a list and a connection given, the defaults pass refreshmodeauto as true and
        /// refreshnow as false.
        /// </summary>
        bool ReadAndSyncData(List<int> readIDList, IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false);

        int GetCompatibility(Dictionary<string, string> parameters);

        int GetModuleIndex();

        string GetModuleType();

        string GetModuleSerial();

        string GetModuleIden();

        UserControl GetSubControl();

        bool HasAnyError();

        #region SNMP

        List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false);

        /// <summary>
        /// Takes the same Dictionary&lt;string, string&gt; that IPlugin.StartPlugin's getSubModule
        /// factory takes.
        /// </summary>
        ISubModule CreateSubModule(Dictionary<string, string> pluginParameters);

        #endregion

        List<string> GetScreenShots();
    }
}
