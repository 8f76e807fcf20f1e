/*
 * Defines the display texts of the device's alarm and status bits as string constants and pairs
 * each text with a bit index in a BitDescriptor, which ErrorItem turns into AlarmItem entries. The
 * descriptors form two groups. The first covers indexes 0 to 31 once each, so it fills every
 * position of a 32-bit value. The second reuses indexes from 8 to 29 with the overdrive, mute and
 * RF switch names. All names and indexes are fixed when the type is first initialised and cannot
 * change at run time, so a change to a bit layout means editing the descriptors here.
 */
using CommonDeviceModules.ErrorLog;

namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks.ErrorHistory
{
    public static class ErrorItemNames
    {
        /// <summary>
        /// Because these are const, their texts are copied into every compiled caller, so a changed
        /// text only appears in callers that are rebuilt.
        /// </summary>
        public const string UplinkPinLevel = "Uplink Pin Level";
        public const string UplinkForwardPower = "Uplink Forward Power";
        public const string UplinkModuleCurrent = "Uplink Module Current";
        public const string DownlinkPinLevel = "Downlink Pin Level";
        public const string DownlinkForwardPower = "Downlink Overpower";
        public const string DownlinkVSWR = "Downlink VSWR";
        public const string PAMCurrent = "PAM Current";
        public const string CommunicationError = "Optical Loss";
        public const string ModuleTemperature = "Module Temperature";
        public const string CenterVoltage = "Center Voltage";
        public const string LDAlarmA = "LD Alarm A";
        public const string PDAlarmA = "PD Alarm A";
        public const string FAN = "FAN";
        public const string PAMOverTemperature = "PAM Over Temperature";
        public const string Overdrive30minUplink = "Uplink Overdrive > 30 min";
        public const string Overdrive30minDownlink = "Downlink Overdrive > 30 min";
        public const string ExternalAlarm1 = "External Alarm 1";
        public const string ExternalAlarm2 = "External Alarm 2";
        public const string ExternalAlarm3 = "External Alarm 3";
        public const string ExternalAlarm4 = "External Alarm 4";
        public const string Tamper = "Tamper";
        public const string RFSwitch = "RFSwitch";
        public const string ErrorLogFull = "Error Log Full";
        public const string NoTransmission = "No Transmission";
        public const string LDAlarmB = "LD Alarm B";
        public const string PDAlarmB = "PD Alarm B";
        public const string LDMonitorA = "LD Monitor A";
        public const string LDMonitorB = "LD Monitor B";
        public const string PDMonitorA = "PD Monitor A";
        public const string PDMonitorB = "PD Monitor B";
        public const string RSSIA = "RSSI A";
        public const string RSSIB = "RSSI B";
        /// <summary>
        /// Names from here on belong to the second descriptor group and pair with indexes 8 to 15
        /// and 24 to 29 below.
        /// </summary>
        public const string UplinkOverdriveProtectionMom = "Uplink Overdrive Protection Mom";
        public const string DownlinkOverdriveProtectionMom = "Downlink Overdrive Protection Mom";
        public const string DownlinkPAMStateMom = "Downlink PAM State Mom";
        public const string DownlinkVSWRprotection = "Downlink VSWR protection";
        public const string MuteEnable_AutoShutdown = "Mute enable(auto shutdown)";
        public const string DownlinkAdaptiveGainStateMom = "Downlink Adaptive Gain State Mom";
        public const string UplinkMuteStateMom = "Uplink Mute State Mom";
        /// <summary>
        /// The six RF switch names pair with indexes 24 to 29 in the second group.
        /// </summary>
        public const string RFSwitchPosition = "RF Switch Position";
        public const string RFSwitchSelectionHintbyCenterModule = "RF Switch Selection Hint by Center Module";
        public const string RFSwitchPortAcontrolstatus = "RF Switch Port A control status";
        public const string RFSwitchPortBcontrolstatus = "RF Switch Port B control status";
        public const string RFSwitchDirectSerialPortControlStatus = "RF Switch Direct Serial Port control status";
        public const string RFSwitchDirectSNMPcontrolstatus = "RF Switch Direct SNMP control status";

        /// <summary>
        /// Pairs an error item name with its bit index in the alarm value (nested here as 006's
        /// ErrorItemNames has it).
        /// </summary>
        public struct BitDescriptor
        {
            /// <summary>
            /// Both values are set once here, and the get-only properties keep a descriptor
            /// unchanged afterwards. Because it is a struct, default(BitDescriptor) or an unfilled
            /// array slot has a null BitName and a BitIndex of 0, the same index as
            /// BitUplinkPinLevel.
            /// </summary>
            public BitDescriptor(string bitName, int bitIndex)
            {
                BitName = bitName;
                BitIndex = bitIndex;
            }
            /// <summary>
            /// Holds one of the string constants above, and that text becomes the AlarmItem name
            /// that ErrorItem shows.
            /// </summary>
            public string BitName { get; }
            /// <summary>
            /// Position of the bit, counted from 0; the first group uses 0 to 31, so for example
            /// BitTamper at 20 is the twenty-first position.
            /// </summary>
            public int BitIndex { get; }
        }

        /// <summary>
        /// First group: indexes run from 0 to 31 with no gaps and no repeats, one per alarm name,
        /// in the same order as the constants above, apart from the RF switch and status names
        /// declared later.
        /// </summary>
        public static readonly BitDescriptor BitUplinkPinLevel = new BitDescriptor(UplinkPinLevel, 0);
        public static readonly BitDescriptor BitUplinkForwardPower = new BitDescriptor(UplinkForwardPower, 1);
        public static readonly BitDescriptor BitUplinkModuleCurrent = new BitDescriptor(UplinkModuleCurrent, 2);
        public static readonly BitDescriptor BitDownlinkPinLevel = new BitDescriptor(DownlinkPinLevel , 3);
        public static readonly BitDescriptor BitDownlinkForwardPower = new BitDescriptor(DownlinkForwardPower, 4);
        public static readonly BitDescriptor BitDownlinkVSWR = new BitDescriptor(DownlinkVSWR, 5);
        public static readonly BitDescriptor BitPAMCurrent = new BitDescriptor(PAMCurrent, 6);
        public static readonly BitDescriptor BitCommunicationError = new BitDescriptor(CommunicationError,7);
        public static readonly BitDescriptor BitModuleTemperature = new BitDescriptor(ModuleTemperature, 8);
        public static readonly BitDescriptor BitCenterVoltage = new BitDescriptor(CenterVoltage, 9);
        public static readonly BitDescriptor BitLDAlarmA = new BitDescriptor(LDAlarmA, 10);
        /// <summary>
        /// Carries the PDAlarmA text at index 11; ErrorItem adds it to LinkValues under the field
        /// name BitLPAlarmA, so renaming the field means changing that reference too.
        /// </summary>
        public static readonly BitDescriptor BitLPAlarmA = new BitDescriptor(PDAlarmA, 11);
        public static readonly BitDescriptor BitFAN = new BitDescriptor(FAN, 12);
        public static readonly BitDescriptor BitPAMOverTemperature = new BitDescriptor(PAMOverTemperature, 13);
        public static readonly BitDescriptor BitOverdrive30minUplink = new BitDescriptor(Overdrive30minUplink, 14);
        public static readonly BitDescriptor BitOverdrive30minDownlink = new BitDescriptor(Overdrive30minDownlink, 15);
        public static readonly BitDescriptor BitExternalAlarm1 = new BitDescriptor(ExternalAlarm1, 16);
        public static readonly BitDescriptor BitExternalAlarm2 = new BitDescriptor(ExternalAlarm2, 17);
        public static readonly BitDescriptor BitExternalAlarm3 = new BitDescriptor(ExternalAlarm3, 18);
        public static readonly BitDescriptor BitExternalAlarm4 = new BitDescriptor(ExternalAlarm4, 19);
        public static readonly BitDescriptor BitTamper = new BitDescriptor(Tamper, 20);
        public static readonly BitDescriptor BitRFSwitch = new BitDescriptor(RFSwitch, 21);
        public static readonly BitDescriptor BitErrorLogFull = new BitDescriptor(ErrorLogFull, 22);
        public static readonly BitDescriptor BitNoTransmission = new BitDescriptor(NoTransmission, 23);
        /// <summary>
        /// Indexes 24 to 31 hold the B-side alarm, monitor and RSSI bits, which ErrorItem puts in
        /// LinkValues rather than AlarmValues.
        /// </summary>
        public static readonly BitDescriptor BitLDAlarmB = new BitDescriptor(LDAlarmB, 24);
        public static readonly BitDescriptor BitPDAlarmB = new BitDescriptor(PDAlarmB, 25);
        public static readonly BitDescriptor BitLDMonitorA = new BitDescriptor(LDMonitorA, 26);
        public static readonly BitDescriptor BitLDMonitorB = new BitDescriptor(LDMonitorB, 27);
        public static readonly BitDescriptor BitPDMonitorA = new BitDescriptor(PDMonitorA, 28);
        public static readonly BitDescriptor BitPDMonitorB = new BitDescriptor(PDMonitorB, 29);
        public static readonly BitDescriptor BitRSSIA = new BitDescriptor(RSSIA, 30);
        public static readonly BitDescriptor BitRSSIB = new BitDescriptor(RSSIB, 31);
        /// <summary>
        /// Second group: indexes restart at 8 and skip 12. Index 8 here means
        /// UplinkOverdriveProtectionMom, while index 8 in the first group means ModuleTemperature,
        /// so a lookup by index must know which group it is reading.
        /// </summary>
        public static readonly BitDescriptor BitUplinkOverdriveProtectionMom = new BitDescriptor(UplinkOverdriveProtectionMom, 8);
        public static readonly BitDescriptor BitDownlinkOverdriveProtectionMom = new BitDescriptor(DownlinkOverdriveProtectionMom, 9);
        public static readonly BitDescriptor BitDownlinkPAMStateMom = new BitDescriptor(DownlinkPAMStateMom, 10);
        public static readonly BitDescriptor BitDownlinkVSWRprotection = new BitDescriptor(DownlinkVSWRprotection, 11);
        /// <summary>
        /// MuteEnable_AutoShutdown sits at 13, which is why 12 is absent from the second group's
        /// run of 8 to 15.
        /// </summary>
        public static readonly BitDescriptor BitMuteEnable_AutoShutdown = new BitDescriptor(MuteEnable_AutoShutdown, 13);
        public static readonly BitDescriptor BitDownlinkAdaptiveGainStateMom = new BitDescriptor(DownlinkAdaptiveGainStateMom, 14);
        public static readonly BitDescriptor BitUplinkMuteStateMom = new BitDescriptor(UplinkMuteStateMom, 15);
        /// <summary>
        /// The RF switch descriptors take indexes 24 to 29, the same numbers as LDAlarmB through
        /// PDMonitorB in the first group. Index alone therefore cannot separate them, and the
        /// descriptor's name has to be used.
        /// </summary>
        public static readonly BitDescriptor BitRFSwitchPosition = new BitDescriptor(RFSwitchPosition, 24);
        public static readonly BitDescriptor BitRFSwitchSelectionHintbyCenterModule = new BitDescriptor(RFSwitchSelectionHintbyCenterModule, 25);
        public static readonly BitDescriptor BitRFSwitchPortAcontrolstatus = new BitDescriptor(RFSwitchPortAcontrolstatus, 26);
        public static readonly BitDescriptor BitRFSwitchPortBcontrolstatus = new BitDescriptor(RFSwitchPortBcontrolstatus, 27);
        public static readonly BitDescriptor BitRFSwitchDirectSerialPortControlStatus = new BitDescriptor(RFSwitchDirectSerialPortControlStatus, 28);
        public static readonly BitDescriptor BitRFSwitchDirectSNMPcontrolstatus = new BitDescriptor(RFSwitchDirectSNMPcontrolstatus, 29);
    }
}
