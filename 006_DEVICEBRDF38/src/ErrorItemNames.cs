/*
 * Defines the fixed display texts for the device's alarm and status items and gives part of them a
 * bit position. The string constants are the labels. BitDescriptor ties one label to one bit
 * index. The static readonly descriptors reuse the same constants, so a bit and its label always
 * share one text. Only the later groups get descriptors, at bits 8 to 29 with 12, 20 and 21
 * unassigned. Nothing here reads a status value; the code only supplies name and index pairs.
 */
namespace DEVICE_BRDF38
{
    /// <summary>
    /// Holds only constants and read-only fields, so it has no instances and no state that changes
    /// at run time.
    /// </summary>
    public static class ErrorItemNames
    {
        /// <summary>
        /// The string values, not the field names, are the text carried at run time. Editing a
        /// value changes every place that uses that constant.
        /// </summary>
        public const string Band1UplinkMomentaryOverdrive = "Band 1 Uplink Momentary Overdrive";
        public const string Band1UplinkOverdrive = "Band 1 Uplink Overdrive (over 30 min)";
        public const string Band1UplinkModuleCurrent = "Band 1 Uplink Module Current";
        public const string Band1DownlinkMomentaryOverdrive = "Band 1 Downlink Momentary Overdrive";
        public const string Band1DownlinkOverdrive = "Band 1 Downlink Overdrive (over 30 min)";
        public const string Band1DownlinkOverPower = "Band 1 Downlink Overpower";
        public const string Band1DownlinkLowPower = "Band 1 Downlink Low Power";
        public const string Band1ReturnLoss = "Band 1 Return Loss";
        public const string Band1PamError = "Band 1 PAM Error";
        /// <summary>
        /// Unlike its partner VoltageSupplyB, this text has no "(A)" suffix, so the two supplies
        /// are not shown in matching form.
        /// </summary>
        public const string VoltageSupplyA = "Supply Voltage";
        public const string Band1ModuleTemp = "Band 1 Module Temperature";

        public const string Band2UplinkMomentaryOverdrive = "Band 2 Uplink Momentary Overdrive";
        public const string Band2UplinkOverdrive = "Band 2 Uplink Overdrive (over 30 min)";
        public const string Band2UplinkModuleCurrent = "Band 2 Uplink Module Current";
        public const string Band2DownlinkMomentaryOverdrive = "Band 2 Downlink Momentary Overdrive";
        public const string Band2DownlinkOverdrive = "Band 2 Downlink Overdrive (over 30 min)";
        public const string Band2DownlinkOverPower = "Band 2 Downlink Overpower";
        public const string Band2DownlinkLowPower = "Band 2 Downlink Low Power";
        public const string Band2ReturnLoss = "Band 2 Return Loss";
        public const string Band2PamError = "Band 2 PAM Error";
        /// <summary>
        /// The text has no space before "(B)", so it differs from "Supply Voltage" by exactly that
        /// suffix.
        /// </summary>
        public const string VoltageSupplyB = "Supply Voltage(B)";
        public const string Band2ModuleTemp = "Band 2 Module Temperature";
        /// <summary>
        /// From here on the items have no band prefix and apply to the unit as a whole.
        /// </summary>
        public const string CenterSupplyVoltage = "Center Supply Voltage";
        public const string Fan = "Fan Error";
        public const string Tamper = "Tamper";
        public const string Ext1 = "External Alarm 1";
        public const string Ext2 = "External Alarm 2";
        public const string Ext3 = "External Alarm 3";
        public const string Ext4 = "External Alarm 4";
        public const string LDAlarm = "LD Alarm";
        public const string PDAlarm = "PD Alarm";
        public const string ErrorLogFull = "Error Log Full";

        /// <summary>
        /// These momentary-state names write "Band1" with no space, unlike the "Band 1" texts
        /// above. They are the names that the descriptors below pair with bits.
        /// </summary>
        public const string Band1UplinkOverdriveProtectionMom = "Band1 Uplink Overdrive Protection Mom";
        public const string Band1DownlinkOverdriveProtectionMom = "Band1 Downlink Overdrive Protection Mom";
        public const string Band1DownlinkPAMStateMom = "Band1 Downlink PAM State Mom";
        public const string Band1DownlinkVSWRprotection = "Band1 Downlink VSWR protection";
        /// <summary>
        /// Has no band prefix but sits among the Band 1 names, and its bit (13) falls inside the
        /// Band 1 range below.
        /// </summary>
        public const string MuteEnable_AutoShutdown = "Mute enable(auto shutdown)";
        public const string Band1DownlinkAdaptiveGainStateMom = "Band1 Downlink Adaptive Gain State Mom";
        public const string Band1UplinkMuteStateMom = "Band1 Uplink Mute State Mom";

        public const string Band2UplinkOverdriveProtectionMom = "Band2 Uplink Overdrive Protection Mom";
        public const string Band2DownlinkOverdriveProtectionMom = "Band2 Downlink Overdrive Protection Mom";
        public const string Band2DownlinkPAMStateMom = "Band2 Downlink PAM State Mom";
        public const string Band2DownlinkVSWRprotection = "Band2 Downlink VSWR protection";
        public const string Band2DownlinkAdaptiveGainStateMom = "Band2 Downlink Adaptive Gain State Mom";
        public const string Band2UplinkMuteStateMom = "Band2 Uplink Mute State Mom";

        /// <summary>
        /// RF switch status names; the descriptors below map them in this same order to bits 24
        /// through 29.
        /// </summary>
        public const string RFSwitchPosition = "RF Switch Position";
        public const string RFSwitchSelectionHintbyCenterModule = "RF Switch Selection Hint by Center Module";
        public const string RFSwitchPortAcontrolstatus = "RF Switch Port A control status";
        public const string RFSwitchPortBcontrolstatus = "RF Switch Port B control status";
        public const string RFSwitchDirectSerialPortControlStatus = "RF Switch Direct Serial Port control status";
        public const string RFSwitchDirectSNMPcontrolstatus = "RF Switch Direct SNMP control status";

        /// <summary>
        /// A value type with get-only properties set once in the constructor, so a descriptor
        /// cannot change after it is created. default(BitDescriptor) has a null BitName and a
        /// BitIndex of 0.
        /// </summary>
        public struct BitDescriptor
        {
            /// <summary>
            /// Does not check its input, so any name, including null, and any index, including a
            /// negative one or one above 31, is accepted as given.
            /// </summary>
            public BitDescriptor(string bitName, int bitIndex)
            {
                BitName = bitName;
                BitIndex = bitIndex;
            }
            public string BitName { get; }
            public int BitIndex { get; }
        }

        /// <summary>
        /// Band 1 uses bits 8 to 11, then 13 to 15, with 12 left unassigned. For example, a status
        /// value of 1024 (0x400) has only bit 10 set, which matches BitBand1DownlinkPAMStateMom.
        /// </summary>
        public static readonly ErrorItemNames.BitDescriptor BitBand1UplinkOverdriveProtectionMom = new ErrorItemNames.BitDescriptor(Band1UplinkOverdriveProtectionMom, 8);
        public static readonly ErrorItemNames.BitDescriptor BitBand1DownlinkOverdriveProtectionMom = new ErrorItemNames.BitDescriptor(Band1DownlinkOverdriveProtectionMom, 9);
        public static readonly ErrorItemNames.BitDescriptor BitBand1DownlinkPAMStateMom = new ErrorItemNames.BitDescriptor(Band1DownlinkPAMStateMom, 10);
        public static readonly ErrorItemNames.BitDescriptor BitBand1DownlinkVSWRprotection = new ErrorItemNames.BitDescriptor(Band1DownlinkVSWRprotection, 11);
        /// <summary>
        /// Bit 13 sits between the Band 1 PAM/VSWR bits and the Band 1 adaptive-gain bit, and Band
        /// 2 has no matching bit for it.
        /// </summary>
        public static readonly ErrorItemNames.BitDescriptor BitMuteEnable_AutoShutdown = new ErrorItemNames.BitDescriptor(MuteEnable_AutoShutdown, 13);
        public static readonly ErrorItemNames.BitDescriptor BitBand1DownlinkAdaptiveGainStateMom = new ErrorItemNames.BitDescriptor(Band1DownlinkAdaptiveGainStateMom, 14);
        public static readonly ErrorItemNames.BitDescriptor BitBand1UplinkMuteStateMom = new ErrorItemNames.BitDescriptor(Band1UplinkMuteStateMom, 15);
        /// <summary>
        /// Each Band 2 bit is its Band 1 counterpart plus 8: 8 to 11 become 16 to 19, and 14 to 15
        /// become 22 to 23. Bits 20 and 21 stay unassigned because mute (13) has no Band 2 copy.
        /// </summary>
        public static readonly ErrorItemNames.BitDescriptor BitBand2UplinkOverdriveProtectionMom = new ErrorItemNames.BitDescriptor(Band2UplinkOverdriveProtectionMom, 16);
        public static readonly ErrorItemNames.BitDescriptor BitBand2DownlinkOverdriveProtectionMom = new ErrorItemNames.BitDescriptor(Band2DownlinkOverdriveProtectionMom, 17);
        public static readonly ErrorItemNames.BitDescriptor BitBand2DownlinkPAMStateMom = new ErrorItemNames.BitDescriptor(Band2DownlinkPAMStateMom, 18);
        public static readonly ErrorItemNames.BitDescriptor BitBand2DownlinkVSWRprotection = new ErrorItemNames.BitDescriptor(Band2DownlinkVSWRprotection, 19);
        /// <summary>
        /// 14 + 8 = 22, keeping the adaptive-gain bit in the same relative place as in Band 1.
        /// </summary>
        public static readonly ErrorItemNames.BitDescriptor BitBand2DownlinkAdaptiveGainStateMom = new ErrorItemNames.BitDescriptor(Band2DownlinkAdaptiveGainStateMom, 22);
        public static readonly ErrorItemNames.BitDescriptor BitBand2UplinkMuteStateMom = new ErrorItemNames.BitDescriptor(Band2UplinkMuteStateMom, 23);

        /// <summary>
        /// Bits 24 to 29 hold one RF switch item each in a row with no gaps. Bits 30 and 31 have no
        /// descriptor.
        /// </summary>
        public static readonly ErrorItemNames.BitDescriptor BitRFSwitchPosition = new ErrorItemNames.BitDescriptor(RFSwitchPosition, 24);
        public static readonly ErrorItemNames.BitDescriptor BitRFSwitchSelectionHintbyCenterModule = new ErrorItemNames.BitDescriptor(RFSwitchSelectionHintbyCenterModule, 25);
        public static readonly ErrorItemNames.BitDescriptor BitRFSwitchPortAcontrolstatus = new ErrorItemNames.BitDescriptor(RFSwitchPortAcontrolstatus, 26);
        public static readonly ErrorItemNames.BitDescriptor BitRFSwitchPortBcontrolstatus = new ErrorItemNames.BitDescriptor(RFSwitchPortBcontrolstatus, 27);
        public static readonly ErrorItemNames.BitDescriptor BitRFSwitchDirectSerialPortControlStatus = new ErrorItemNames.BitDescriptor(RFSwitchDirectSerialPortControlStatus, 28);
        /// <summary>
        /// Bit 29, or 0x20000000, is the highest index defined in this class.
        /// </summary>
        public static readonly ErrorItemNames.BitDescriptor BitRFSwitchDirectSNMPcontrolstatus = new ErrorItemNames.BitDescriptor(RFSwitchDirectSNMPcontrolstatus, 29);
    }
}
