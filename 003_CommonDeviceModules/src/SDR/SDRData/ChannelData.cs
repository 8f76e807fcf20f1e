using MelveTro;
using MelveTro.SNMPChannel;
using Lextm.SharpSnmpLib;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;

namespace CommonDeviceModules.SDR.SDRData
{
    /// <summary>
    /// The SNMP block of one channel of an SDR link; channel index 0 is the band. The link blocks
    /// (DKFLinkData) build one per channel and sync, check and list them with their own fields.
    /// </summary>
    public class ChannelData : ParameterBlock.DevParamBlock
    {
        private LinkID _link;
        private int _channelindex;
        private int _upbandindex;
        private OffsetMode _currentoffset = OffsetMode.Unknown;
        private int _linkstate;
        private bool _lowpoweralarm;

        private SNMPCommandField _channelgainlevel;
        private SNMPCommandField _channelinfreq;
        private SNMPCommandField _channeloutfreq;
        private SNMPCommandField _channelmutetime;
        private SNMPCommandField _channelunmutelevel;
        private SNMPCommandField _channelunmutetime;
        private SNMPCommandField _filterid;
        private SNMPCommandField _filtername;

        /// <summary>
        /// upBandIndex is the table row of the band (channel index 0); a channel's row is its own
        /// index, as in the SDR filter tables of SDRData.
        /// </summary>
        public ChannelData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters, int channelIndex, DKFType dKFType = DKFType.Basic, int upBandIndex = 9)
            : base(parameters, deviceparameters)
        {
            _link = link;
            _channelindex = channelIndex;
            _upbandindex = upBandIndex;
            InitFields(parameters);
        }

        public int ChannelIndex => _channelindex;
        /// <summary>
        /// The offset last set by SetOffsetMode; Unknown until then.
        /// </summary>
        public OffsetMode CurrentOffset => _currentoffset;
        public SNMPCommandField ChannelGainLevel => _channelgainlevel;
        public SNMPCommandField ChannelInFreq => _channelinfreq;
        public SNMPCommandField ChannelOutFreq => _channeloutfreq;
        public SNMPCommandField ChannelMuteTime => _channelmutetime;
        public SNMPCommandField ChannelUnMuteLevel => _channelunmutelevel;
        public SNMPCommandField ChannelUnMuteTime => _channelunmutetime;
        public SNMPCommandField FilterID => _filterid;
        public SNMPCommandField FilterName => _filtername;

        /// <summary>
        /// The gain field takes its limits from the device parameters by ID: INDEPCHANNELGAIN with
        /// independent channel gain, DKFCHGAIN otherwise.
        /// </summary>
        public void ChangeGainMode(bool isIndependentChannelGain = false)
        {
            ChannelGainLevel.FieldObject.ID = isIndependentChannelGain ? "INDEPCHANNELGAIN" : "DKFCHGAIN";
        }

        /// <summary>
        /// The link's overdrive alarm level; a channel of a link in alarm reports a block error.
        /// </summary>
        public void AddLinkState(int linkstate)
        {
            _linkstate = linkstate;
        }

        /// <summary>
        /// The filter enable field of this channel (SDRData holds one for both links); it is synced,
        /// checked and listed with the channel's fields from then on.
        /// </summary>
        public void AddFilterEnable(SNMPCommandField filterenable)
        {
            _fieldlist.Add(filterenable);
        }

        public void SetOffsetMode(OffsetMode mode)
        {
            _currentoffset = mode;
        }

        /// <summary>
        /// The TETRA carrier offset (25 kHz raster, Hz values) that the input and output frequency
        /// share: the received values when isMomValue, the ini values otherwise. Unknown when they
        /// differ or a frequency is off the raster or unread.
        /// </summary>
        public OffsetMode GetCommonOffsetMode(bool isMomValue)
        {
            OffsetMode inoffset = GetOffsetMode(isMomValue ? ChannelInFreq.FieldObject.MomText : ChannelInFreq.FieldObject.INITEXT);
            OffsetMode outoffset = GetOffsetMode(isMomValue ? ChannelOutFreq.FieldObject.MomText : ChannelOutFreq.FieldObject.INITEXT);
            return inoffset == outoffset ? inoffset : OffsetMode.Unknown;
        }

        private static OffsetMode GetOffsetMode(string frequency)
        {
            long hz;
            if (!long.TryParse(frequency, out hz))
                return OffsetMode.Unknown;
            switch (hz % 25000)
            {
                case 0:
                    return OffsetMode.Zero;
                case 6250:
                    return OffsetMode.Plus625;
                case 12500:
                    return OffsetMode.Plus1250;
                case 18750:
                    return OffsetMode.Minus625;
                default:
                    return OffsetMode.Unknown;
            }
        }

        /// <summary>
        /// Takes this channel's low power alarm from the link's alarm list (SDRAlarmIndex).
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            int index = SDRAlarmIndex.GetLowPowerAlarmIdByChannelId(_channelindex);
            _lowpoweralarm = index >= 0 && alarmlist != null && index < alarmlist.Count && alarmlist[index];
        }

        public override bool IsBlockError()
        {
            return base.IsBlockError() || _lowpoweralarm || _linkstate != (int)FieldAlarmLevel.NoAlarm;
        }

        /// <summary>
        /// The channel table of the link (uplink .15.1, downlink .15.5, as DKFLinkData) is not in
        /// the repository; it is laid out as the link's board tables (.15.1.1, .15.3.1): columns
        /// live, ini and factory value per setting, row = channel index, the band at upBandIndex.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            string deviceinst = _link == LinkID.UPLINK ? "1.3.6.1.4.1.38142.5.1.1.1.100.15.1" : "1.3.6.1.4.1.38142.5.1.1.1.100.15.5";
            string channeltable = deviceinst + ".15.5.1.";
            string row = "." + (_channelindex == 0 ? _upbandindex : _channelindex);
            string channelname = _channelindex == 0 ? "SDR BAND " : $"SDR CH{_channelindex} ";
            string freqid = _link == LinkID.UPLINK ? "FREQUP" : "FREQDOWN";

            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);

            _channelgainlevel = CreateField(snmpconfig, channeltable, row, 2, channelname + "Gain", "DKFCHGAIN", "dB");
            _channelinfreq = CreateField(snmpconfig, channeltable, row, 5, channelname + "In Freq.", freqid, "");
            _channeloutfreq = CreateField(snmpconfig, channeltable, row, 8, channelname + "Out Freq.", freqid, "");
            _channelmutetime = CreateField(snmpconfig, channeltable, row, 11, channelname + "Mute Time", "MUTES", "s");
            _channelunmutelevel = CreateField(snmpconfig, channeltable, row, 14, channelname + "Unmute Level", "UNMUTEL", "dBm");
            _channelunmutetime = CreateField(snmpconfig, channeltable, row, 17, channelname + "Unmute Time", "UNMUTES", "ms");

            CommandField fieldtemp = new CommandField(new CommandFieldConfig().SetDisplayName(channelname + "Filter ID"), _deviceparameters, "---");
            _filterid = new SNMPCommandField(fieldtemp, new SNMPField(channeltable + "20" + row, (byte)SnmpType.Integer32, snmpconfig, fieldtemp.DisplayName, -1, 2, 1500));
            _fieldlist.Add(FilterID);

            fieldtemp = new CommandField(new CommandFieldConfig().SetDisplayName(channelname + "Filter Name"), _deviceparameters, "---");
            _filtername = new SNMPCommandField(fieldtemp, new SNMPField(channeltable + "21" + row, (byte)SnmpType.OctetString, snmpconfig, fieldtemp.DisplayName, -1, 2, 1500));
            _fieldlist.Add(FilterName);
        }

        /// <summary>
        /// A setting with its live, ini and factory OIDs in columns column, column + 1 and column + 2.
        /// </summary>
        private SNMPCommandField CreateField(SNMPConfig snmpconfig, string channeltable, string row, int column, string displayname, string id, string unit)
        {
            CommandField fieldtemp = new CommandField(new CommandFieldConfig().SetDisplayName(displayname).SetID(id).SetUnit(unit), _deviceparameters, "---");
            SNMPField fld = new SNMPField(channeltable + column + row, (byte)SnmpType.Integer32, snmpconfig, fieldtemp.DisplayName, -1, 2, 1500);
            SNMPField ini = new SNMPField(channeltable + (column + 1) + row, (byte)SnmpType.Integer32, snmpconfig, fieldtemp.DisplayName, -1, 2, 1500);
            SNMPField fac = new SNMPField(channeltable + (column + 2) + row, (byte)SnmpType.Integer32, snmpconfig, fieldtemp.DisplayName, -1, 2, 1500);
            SNMPCommandField field = new SNMPCommandField(fieldtemp, fld, ini, fac);
            _fieldlist.Add(field);
            return field;
        }

        /// <summary>
        /// The display index (0 current, 1 initial, 2 factory) of every field, as SDRData sets it
        /// on its own; the channel rows show the value it selects.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            foreach (SNMPCommandField fieldobject in FieldList)
            {
                fieldobject.FieldObject.DisplayIndex = newindex;
            }
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField fieldobject in FieldList)
            {
                fieldobject.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetSNMPFields()
        {
            return GetSNMPFields(true, true);
        }

        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> fieldlist = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                fieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null && IsIni)
                    fieldlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null && IsFactory)
                    fieldlist.Add(item.SNMPObjectFac);
            }
            return fieldlist;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> pgkonfiglist = new List<object>();
            foreach (SNMPCommandField fieldobject in FieldList)
            {
                if (fieldobject.FieldObject.ID != string.Empty)
                    pgkonfiglist.Add(fieldobject.SNMPObject);
            }
            return pgkonfiglist;
        }
    }
}
