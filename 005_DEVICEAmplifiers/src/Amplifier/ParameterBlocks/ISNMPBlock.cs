namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for all snmpblock classes
    /// </summary>
    public interface ISNMPBlock
    {
        /// <summary>
        /// Get al the status control fields
        /// </summary>
        System.Collections.Generic.List<CommonDeviceModules.SNMPCommandField> GetFields(); 

        /// <summary>
        /// Gets all the snmp fields.
        /// </summary>
        List<object> GetSNMPFields();

        /// <summary>Syncs data to the real device.</summary>
        /// <param name="autorefresh">If set to <c>true</c> the command is also fired the regular transfer.</param>
        /// <param name="forcerefresh">if set to <c>true</c> it forces the transfer.</param>
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);

        /// <summary>
        /// Gets the configuration fields.
        /// </summary>
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
}
