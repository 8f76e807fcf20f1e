using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonHelpers;
using System.Timers;
using System.ComponentModel;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using static CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.CapablityFeatBits;

namespace DEVICE_BRTL44
{
  /// <summary>
  /// Display labels for alarm items. Each is a public const, so its text is copied into every
  /// referencing assembly at compile time. An edit takes effect there only after those assemblies
  /// are rebuilt.
  /// </summary>
  public static class ErrorItemNames
  {
    public const string Ext1 = "External Alarm 1";
    public const string Ext2 = "External Alarm 2";
    public const string Ext3 = "External Alarm 3";
    public const string Ext4 = "External Alarm 4";
    public const string Tamper = "Tamper";
    public const string CenterSupplyVoltage = "Center Supply Voltage";
    public const string CenterSupplyCurrent = "Center Supply Current";
    public const string Fan = "Fan Error";
    public const string Modem = "Modem";
    public const string DownlinkLowPower = "Downlink Low Power";
    public const string UplinkSupplyVoltage = "Uplink Supply Voltage";
    public const string DownlinkSupplyVoltage = "Downlink Supply Voltage";
    public const string UplinkSAWCurrent = "Uplink SAW Current";
    public const string DownlinkSawCurrent = "Downlink SAW Current";
    public const string UplinkPAMCurrent = "Uplink Module PAM Current";
    public const string DownlinkPAMCurrent = "Downlink Module PAM Current";
    public const string UplinkOverdrive = "Uplink Overdrive (over 30 min)";
    public const string DownlinkOverdrive = "Downlink Overdrive (over 30 min)";
    public const string UplinkOverpower = "Uplink Overpower";
    public const string DownlinkOverpower = "Downlink Overpower";
    public const string UplinkVSWR = "Uplink VSWR";
    public const string DownlinkVSWR = "Downlink VSWR";
    public const string UplinkTemperature = "Uplink Temperature";
    public const string DownlinkTemperature = "Downlink Temperature";

    public const string UplinkSynt = "Uplink Synthesizer";
    public const string DownlinkSynt = "Downlink Synthesizer";

    public const string UplinkRFStageOverdrive = "Uplink RF Stage Overdrive";
    public const string DownlinkRFStageOverdrive = "Downlink RF Stage Overdrive";

    public const string LowBatteryV = "Low Battery Voltage";
    public const string LowSupplyV = "Low Main Supply Voltage";
    public const string SupplyVB = "Supply Voltage (B)";
    public const string ErrorLogFull = "Error Log Full";

    public const string RFState = "RF State";
    public const string ULPamState = "PAM state UL";
    public const string DLPamState = "PAM state DL";

    public const string AdapGain = "Adaptive Gain";

    public const string SDRFilterBand = "SDR Filter Enable BAND";
    public const string SDRFilterCH1 = "SDR Filter Enable CH01";
    public const string SDRFilterCH2 = "SDR Filter Enable CH02";
    public const string SDRFilterCH3 = "SDR Filter Enable CH03";
    public const string SDRFilterCH4 = "SDR Filter Enable CH04";
    public const string SDRFilterCH5 = "SDR Filter Enable CH05";
    public const string SDRFilterCH6 = "SDR Filter Enable CH06";
    public const string SDRFilterCH7 = "SDR Filter Enable CH07";
    public const string SDRFilterCH8 = "SDR Filter Enable CH08";
    public const string SDRFilterCH9 = "SDR Filter Enable CH09";
    public const string SDRFilterCH10 = "SDR Filter Enable CH10";
    public const string SDRFilterCH11 = "SDR Filter Enable CH11";
    public const string SDRFilterCH12 = "SDR Filter Enable CH12";
    public const string SDRFilterCH13 = "SDR Filter Enable CH13";
    public const string SDRFilterCH14 = "SDR Filter Enable CH14";
    public const string SDRFilterCH15 = "SDR Filter Enable CH15";

    public const string ULSDRMuteBand = "SDR Mute State BAND Uplink";
    public const string ULSDRMuteCH1 = "SDR Mute State CH01 Uplink";
    public const string ULSDRMuteCH2 = "SDR Mute State CH02 Uplink";
    public const string ULSDRMuteCH3 = "SDR Mute State CH03 Uplink";
    public const string ULSDRMuteCH4 = "SDR Mute State CH04 Uplink";
    public const string ULSDRMuteCH5 = "SDR Mute State CH05 Uplink";
    public const string ULSDRMuteCH6 = "SDR Mute State CH06 Uplink";
    public const string ULSDRMuteCH7 = "SDR Mute State CH07 Uplink";
    public const string ULSDRMuteCH8 = "SDR Mute State CH08 Uplink";
    public const string ULSDRMuteCH9 = "SDR Mute State CH09 Uplink";
    public const string ULSDRMuteCH10 = "SDR Mute State CH10 Uplink";
    public const string ULSDRMuteCH11 = "SDR Mute State CH11 Uplink";
    public const string ULSDRMuteCH12 = "SDR Mute State CH12 Uplink";
    public const string ULSDRMuteCH13 = "SDR Mute State CH13 Uplink";
    public const string ULSDRMuteCH14 = "SDR Mute State CH14 Uplink";
    public const string ULSDRMuteCH15 = "SDR Mute State CH15 Uplink";

    public const string DLDRMuteBand = "SDR Mute State BAND Downlink";
    public const string DLSDRMuteCH1 = "SDR Mute State CH01 Downlink";
    public const string DLSDRMuteCH2 = "SDR Mute State CH02 Downlink";
    public const string DLSDRMuteCH3 = "SDR Mute State CH03 Downlink";
    public const string DLSDRMuteCH4 = "SDR Mute State CH04 Downlink";
    public const string DLSDRMuteCH5 = "SDR Mute State CH05 Downlink";
    public const string DLSDRMuteCH6 = "SDR Mute State CH06 Downlink";
    public const string DLSDRMuteCH7 = "SDR Mute State CH07 Downlink";
    public const string DLSDRMuteCH8 = "SDR Mute State CH08 Downlink";
    public const string DLSDRMuteCH9 = "SDR Mute State CH09 Downlink";
    public const string DLSDRMuteCH10 = "SDR Mute State CH10 Downlink";
    public const string DLSDRMuteCH11 = "SDR Mute State CH11 Downlink";
    public const string DLSDRMuteCH12 = "SDR Mute State CH12 Downlink";
    public const string DLSDRMuteCH13 = "SDR Mute State CH13 Downlink";
    public const string DLSDRMuteCH14 = "SDR Mute State CH14 Downlink";
    public const string DLSDRMuteCH15 = "SDR Mute State CH15 Downlink";

    public const string DLSDRCurrent = "Downlink SDR Current";
    public const string DLSDRTemp = "Downlink SDR Temperature";
    public const string DLSDROverdrive = "Downlink SDR Overdrive";
    public const string DLSDRFPGA = "Downlink SDR FPGA Error";

    public const string ULSDRCurrent = "Uplink SDR Current";
    public const string ULSDRTemp = "Uplink SDR Temperature";
    public const string ULSDROverdrive = "Uplink SDR Overdrive";
    public const string ULSDRFPGA = "Uplink SDR FPGA Error";

    public const string LowPwrCH1 = "Channel01 Low Power";
    public const string LowPwrCH2 = "Channel02 Low Power";
    public const string LowPwrCH3 = "Channel03 Low Power";
    public const string LowPwrCH4 = "Channel04 Low Power";
    public const string LowPwrCH5 = "Channel05 Low Power";
    public const string LowPwrCH6 = "Channel06 Low Power";
    public const string LowPwrCH7 = "Channel07 Low Power";
    public const string LowPwrCH8 = "Channel08 Low Power";
    public const string LowPwrCH9 = "Channel09 Low Power";
    public const string LowPwrCH10 = "Channel10 Low Power";
    public const string LowPwrBand = "Band Low Power";
  }

#if LOCAL_COPY // DKFType, DeviceMode, DKFMode, DKFChannelMode, LinkID, OffsetMode, ISOLMode: built once, in CommonDeviceModules.SDR (003)
  namespace BRTL44.ParameterBlocks
  {
    /// <summary>
    /// CH10 and CH16 take the implicit values 1 and 2 after Basic.
    /// </summary>
    public enum DKFType
    {
      Basic = 0,
      CH10,
      CH16
    }

    /// <summary>
    /// Each member carries a resource key for its display text. The explicit numbers 0 to 3 keep
    /// each value fixed even if members are reordered.
    /// </summary>
    public enum DeviceMode
    {
      [Description("SNMP_DEVMODE_INDEPOFFSET")]
      INDEPOFFSET = 0,
      [Description("SNMP_DEVMODE_NOTINDEPOFFSET")]
      NOTINDEPOFFSET = 1,
      [Description("SNMP_DEVMODE_INDEPMACRO")]
      INDEPMACRO = 2,
      [Description("SNMP_DEVMODE_NOTINDEPMACRO")]
      NOTINDEPMACRO = 3
    }

    /// <summary>
    /// CHANNELMODE is 0 and BANDMODE is 1; DKFChannelMode uses the reverse order.
    /// </summary>
    public enum DKFMode
    {
      CHANNELMODE = 0,
      BANDMODE
    }

    /// <summary>
    /// Numbered opposite to DKFMode: here BANDMODE is 0, while in DKFMode 0 is CHANNELMODE, so
    /// casting an integer or one enum into the other swaps band and channel. The members after
    /// BANDMODE take implicit values 1 through 7, so inserting a member renumbers INVALIDMODE and
    /// everything after the insertion point.
    /// </summary>
    public enum DKFChannelMode
    {
      BANDMODE = 0,
      CHANNELMODE1,
      CHANNELMODE2,
      CHANNELMODE4,
      CHANNELMODE8,
      CHANNELMODE10,
      CHANNELMODE16,
      INVALIDMODE
    }

    public enum LinkID
    {
      [Description("SNMP_LINKID_UPLINK")]
      UPLINK = 0,
      [Description("SNMP_LINKID_DOWNLINK")]
      DOWNLINK = 1,
      [Description("SNMP_LINKID_CENTER")]
      CENTER = 2
    };

    /// <summary>
    /// The four offsets hold explicit values 0 to 3, and Unknown sits at 4 outside that range.
    /// </summary>
    public enum OffsetMode
    {
      Minus625 = 0,
      Zero = 1,
      Plus625 = 2,
      Plus1250 = 3,
      Unknown = 4
    };
  }

  public enum ISOLMode
  {
    IsolStop = 0,
    IsolTimeDomain = 1,
    IsolFreqDomain = 2
  };
#endif

#if LOCAL_COPY // built once, in CommonDeviceModules (003)
  namespace InputDialog
  {
    /// <summary>
    /// Values are implicit from Cancel = 0, so inserting or reordering a member shifts the number
    /// of every member after it.
    /// </summary>
    public enum IconTypes
    {
      Cancel = 0,
      Cross,
      Delete,
      Error,
      Error_Add,
      Error_Delete,
      Exclamation_Red,
      Exclamation_Blue,
      Tick
    }
  }
#endif

  /// <summary>
  /// No member has the value 3. A cast from 3 yields an unnamed value that Enum.IsDefined rejects
  /// and ToString prints as the bare number.
  /// </summary>
  public enum ErrorLogType
  {
    OK = 0,
    Cleared = 1,
    New = 2,
    Changed = 4,
    Unchanged = 5
  }
  public enum MeasurementState
  {
    NotRunning = 0,
    HalfRunning = 1,
    Running = 2,
    Invalid = 3
  }
  public delegate bool ActionDelegate(params object[] parameters);

  /// <summary>
  /// Numbering starts at 1, so default(WindowCodes) is 0 and matches no named member.
  /// </summary>
  public enum WindowCodes
  {
    NETWORKSETTINGS = 1,
    SNMPSETTINGS = 2
  };

  /// <summary>
  /// Capability bit positions that DeviceCapabilities.IsFunctionAvailable reads (the device's
  /// feature bits, TetraDigitOffAirParameterBase.CapablityFeatBits.InDevice). The bits gating the
  /// same fields in CoreBRTL33 (0, 10, 23) and CoreBRDF38 (28) give the other names.
  /// </summary>
  public enum Functionality
  {
    GenAlarmAll = InDevice.FEAT_DRYCONTACT,
    FanSupport = InDevice.FEAT_FANINSTALLED,
    ExternalAlarms = InDevice.FEAT_EXTALARM,
    ModemSupport = InDevice.FEAT_GSMMODEM,
    Tamper = InDevice.FEAT_TAMPER,
    AutoAdaption = InDevice.FEAT_ADAPGAIN,
    SpectrumData = InDevice.FEAT_MUTE,
    ErrorLog = InDevice.FEAT_ERRORLOG,
    AdaptSpeed = InDevice.FEAT_ADAPSPEED,
    PowerManager = InDevice.FEAT_POWERMANAGER,
    SupplyVoltageMonitor = InDevice.FEAT_REDUNDANTSUPPLY,
    BandData = InDevice.FEAT_DELAYEDMUTE,
    AutoShutdown = InDevice.FEAT_AUTOSHDN,
    AdaptMaxGain = InDevice.FEAT_ADAPGAINMAXGAIN,
    ErrorLogOnDemand = 28
  }

  public enum CapabilityIndex
  {
    POWERMANAGEMENT = InDevice.FEAT_POWERMANAGER
  }

  /// <summary>
  /// The value sets of DKFModeView.ValidateChannelSettings besides the momentary one (0).
  /// </summary>
  public enum VisibilityModes
  {
    INIT = 1,
    FACTORY = 2
  }

#if LOCAL_COPY // built once, in CommonDeviceModules (003)
  /// <summary>
  /// Contract for a parameter block that is kept in step with the device over SNMP.
  /// </summary>
  public interface ISNMPBlock
  {
    List<SNMPCommandField> GetFields();
    List<Object> GetSNMPFields();
    /// <summary>
    /// Default arguments come from the type the call is compiled against. A call made through this
    /// interface that omits them always passes autorefresh true and forcerefresh false, whatever
    /// defaults an implementing class declares.
    /// </summary>
    bool SyncData(bool autorefresh = true, bool forcerefresh = false);
    List<Object> GetFieldConfig(bool superuser, bool onlyconfig);
  }
#endif
}
