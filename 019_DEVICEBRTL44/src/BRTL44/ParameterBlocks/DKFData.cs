/*
 * Models one parameter block of an SDR filter unit that is controlled over SNMP: the operating
 * mode, the channel count code, and per-channel and band settings for independent mode, filter
 * data and filter enable. The constructor builds an uplink and a downlink DKFLinkData, creates its
 * own fields, then appends the links' field lists to _fieldlist and hands each filter-enable field
 * to the matching channel of both links, so both directions share one field per channel.
 * _fieldlist is the shared collection that syncing, alarm checks, display-index changes and SNMP
 * object lists all walk. A mode change made through ChangeDKFMode is written at once and then
 * written again after the next two SyncData calls.
 */
using System.Collections.Generic;
using CommonHelpers;
using EllaNix;
using MelveTro;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTL44.BRTL44.ParameterBlocks
{
    public class DKFData : DevParamBlock
    {
        /// <summary>
        /// BER tag numbers for the SNMP INTEGER and OCTET STRING types, passed to each SNMPField as
        /// its value type.
        /// </summary>
        private const byte SnmpTypeInteger = 2;
        private const byte SnmpTypeOctetString = 4;

        /// <summary>
        /// Chosen once from the requested channel count: 16 gives CH16, 10 gives CH10, and any
        /// other count gives Basic. It decides which link channels receive filter-enable fields.
        /// </summary>
        private DKFType _dkfType;

        private string _originalBandIndex;

        /// <summary>
        /// How many more SyncData calls will re-apply _forcemode. ChangeDKFMode sets it to 2 and
        /// DkfModeForce counts it down to 0.
        /// </summary>
        private int _forcedkfmode;

        /// <summary>
        /// The mode that DkfModeForce writes again while _forcedkfmode is above zero.
        /// </summary>
        private DKFChannelMode _forcemode;

        private DKFLinkData _uplink;

        private DKFLinkData _downlink;

        /// <summary>
        /// The per-channel fields below are looked up by name through reflection in the Init
        /// methods, as _indepmodeCh{i}, _ch{i}filter and _filterenablech{i}. Renaming one of them
        /// makes that lookup return null during construction. Channels above the built count stay
        /// null.
        /// </summary>
        private SNMPCommandField _operationalmode;
        private SNMPCommandField _channelnumber;
        private SNMPCommandField _indepmodeCh1;
        private SNMPCommandField _indepmodeCh2;
        private SNMPCommandField _indepmodeCh3;
        private SNMPCommandField _indepmodeCh4;
        private SNMPCommandField _indepmodeCh5;
        private SNMPCommandField _indepmodeCh6;
        private SNMPCommandField _indepmodeCh7;
        private SNMPCommandField _indepmodeCh8;
        private SNMPCommandField _indepmodeCh9;
        private SNMPCommandField _indepmodeCh10;
        private SNMPCommandField _indepmodeCh11;
        private SNMPCommandField _indepmodeCh12;
        private SNMPCommandField _indepmodeCh13;
        private SNMPCommandField _indepmodeCh14;
        private SNMPCommandField _indepmodeCh15;
        private SNMPCommandField _indepmodeCh16;
        private SNMPCommandField _indepmodeBand;
        private SNMPCommandField _filterenableband;
        private SNMPCommandField _filterenablech1;
        private SNMPCommandField _filterenablech2;
        private SNMPCommandField _filterenablech3;
        private SNMPCommandField _filterenablech4;
        private SNMPCommandField _filterenablech5;
        private SNMPCommandField _filterenablech6;
        private SNMPCommandField _filterenablech7;
        private SNMPCommandField _filterenablech8;
        private SNMPCommandField _filterenablech9;
        private SNMPCommandField _filterenablech10;
        private SNMPCommandField _filterenablech11;
        private SNMPCommandField _filterenablech12;
        private SNMPCommandField _filterenablech13;
        private SNMPCommandField _filterenablech14;
        private SNMPCommandField _filterenablech15;
        private SNMPCommandField _filterenablech16;
        private SNMPCommandField _bandfilter;
        private SNMPCommandField _ch1filter;
        private SNMPCommandField _ch2filter;
        private SNMPCommandField _ch3filter;
        private SNMPCommandField _ch4filter;
        private SNMPCommandField _ch5filter;
        private SNMPCommandField _ch6filter;
        private SNMPCommandField _ch7filter;
        private SNMPCommandField _ch8filter;
        private SNMPCommandField _ch9filter;
        private SNMPCommandField _ch10filter;
        private SNMPCommandField _ch11filter;
        private SNMPCommandField _ch12filter;
        private SNMPCommandField _ch13filter;
        private SNMPCommandField _ch14filter;
        private SNMPCommandField _ch15filter;
        private SNMPCommandField _ch16filter;
        /// <summary>
        /// Built in InitFields but never added to _fieldlist, so sync, alarm, display-index and
        /// SNMP list methods skip it.
        /// </summary>
        private CommonHelpers.CommandField _selectedchannelindex;

        public DKFType DkfType => _dkfType;

        public DKFLinkData UpLink => _uplink;

        public DKFLinkData DownLink => _downlink;

        public SNMPCommandField OperationalMode => _operationalmode;

        public SNMPCommandField ChannelNumber => _channelnumber;

        /// <summary>
        /// Init methods read these properties back by name (IndepModeCh{i}, CH{i}Filter,
        /// FilterEnableCh{i}) to add the new field to _fieldlist, so their names must keep the same
        /// pattern as the backing fields.
        /// </summary>
        public SNMPCommandField IndepModeCh1 => _indepmodeCh1;

        public SNMPCommandField IndepModeCh2 => _indepmodeCh2;

        public SNMPCommandField IndepModeCh3 => _indepmodeCh3;

        public SNMPCommandField IndepModeCh4 => _indepmodeCh4;

        public SNMPCommandField IndepModeCh5 => _indepmodeCh5;

        public SNMPCommandField IndepModeCh6 => _indepmodeCh6;

        public SNMPCommandField IndepModeCh7 => _indepmodeCh7;

        public SNMPCommandField IndepModeCh8 => _indepmodeCh8;

        public SNMPCommandField IndepModeCh9 => _indepmodeCh9;

        public SNMPCommandField IndepModeCh10 => _indepmodeCh10;

        public SNMPCommandField IndepModeCh11 => _indepmodeCh11;

        public SNMPCommandField IndepModeCh12 => _indepmodeCh12;

        public SNMPCommandField IndepModeCh13 => _indepmodeCh13;

        public SNMPCommandField IndepModeCh14 => _indepmodeCh14;

        public SNMPCommandField IndepModeCh15 => _indepmodeCh15;

        public SNMPCommandField IndepModeCh16 => _indepmodeCh16;

        public SNMPCommandField IndepModeBand => _indepmodeBand;

        public SNMPCommandField FilterEnableBand => _filterenableband;

        public SNMPCommandField FilterEnableCh1 => _filterenablech1;

        public SNMPCommandField FilterEnableCh2 => _filterenablech2;

        public SNMPCommandField FilterEnableCh3 => _filterenablech3;

        public SNMPCommandField FilterEnableCh4 => _filterenablech4;

        public SNMPCommandField FilterEnableCh5 => _filterenablech5;

        public SNMPCommandField FilterEnableCh6 => _filterenablech6;

        public SNMPCommandField FilterEnableCh7 => _filterenablech7;

        public SNMPCommandField FilterEnableCh8 => _filterenablech8;

        public SNMPCommandField FilterEnableCh9 => _filterenablech9;

        public SNMPCommandField FilterEnableCh10 => _filterenablech10;

        public SNMPCommandField FilterEnableCh11 => _filterenablech11;

        public SNMPCommandField FilterEnableCh12 => _filterenablech12;

        public SNMPCommandField FilterEnableCh13 => _filterenablech13;

        public SNMPCommandField FilterEnableCh14 => _filterenablech14;

        public SNMPCommandField FilterEnableCh15 => _filterenablech15;

        public SNMPCommandField FilterEnableCh16 => _filterenablech16;

        public SNMPCommandField BandFilter => _bandfilter;

        public SNMPCommandField CH1Filter => _ch1filter;

        public SNMPCommandField CH2Filter => _ch2filter;

        public SNMPCommandField CH3Filter => _ch3filter;

        public SNMPCommandField CH4Filter => _ch4filter;

        public SNMPCommandField CH5Filter => _ch5filter;

        public SNMPCommandField CH6Filter => _ch6filter;

        public SNMPCommandField CH7Filter => _ch7filter;

        public SNMPCommandField CH8Filter => _ch8filter;

        public SNMPCommandField CH9Filter => _ch9filter;

        public SNMPCommandField CH10Filter => _ch10filter;

        public SNMPCommandField CH11Filter => _ch11filter;

        public SNMPCommandField CH12Filter => _ch12filter;

        public SNMPCommandField CH13Filter => _ch13filter;

        public SNMPCommandField CH14Filter => _ch14filter;

        public SNMPCommandField CH15Filter => _ch15filter;

        public SNMPCommandField CH16Filter => _ch16filter;

        /// <summary>
        /// Plain CommandField with no SNMP objects behind it; the block keeps it for the caller and
        /// does nothing else with it.
        /// </summary>
        public CommonHelpers.CommandField SelectedChannelIndex => _selectedchannelindex;

        /// <summary>
        /// dkfChannelNumber picks the DKFType and the number of per-channel fields;
        /// originalBandIndex is the last OID component used for every band-level field in this
        /// block and in both links.
        /// </summary>
        public DKFData(Dictionary<string, string> parameters, IParam deviceparameters = null, int dkfChannelNumber = 8, int originalBandIndex = 9)
            : base(parameters, deviceparameters)
        {
            // The type is taken from the unclamped count, so a request for 4 channels gives Basic
            // while the loops below still build 8 channels.
            _dkfType = GetDKFType(dkfChannelNumber);
            _originalBandIndex = originalBandIndex.ToString();
            // Both links are built before InitFields, but their field lists are only appended
            // after it, because InitFields replaces _fieldlist with a new list and would drop
            // anything added earlier.
            _uplink = new DKFLinkData(LinkID.UPLINK, parameters, deviceparameters, _dkfType, originalBandIndex);
            _downlink = new DKFLinkData(LinkID.DOWNLINK, parameters, deviceparameters, _dkfType, originalBandIndex);
            InitFields(parameters);


            // Raises any count below 8 to 8, so the Init loops always build at least channels 1 to
            // 8. The unconditional CH1 to CH8 wiring below relies on this. Counts above 8 pass
            // through unchanged, for example 10 builds 10 channels.
            dkfChannelNumber = dkfChannelNumber >= 8 ? dkfChannelNumber : 8; // DON'T WORK with less than 8 channels.

            InitDKFIndepMode(parameters, dkfChannelNumber, originalBandIndex);
            InitSDRFilter(parameters, dkfChannelNumber, originalBandIndex);
            InitSDRFilterEnable(parameters, dkfChannelNumber, originalBandIndex);

            // Downlink fields come before uplink fields, so list order, sync order and SNMP object
            // order follow this sequence.
            _fieldlist.AddRange(_downlink.FieldList);
            _fieldlist.AddRange(_uplink.FieldList);


            // The same FilterEnable field object goes to the uplink and the downlink channel, so a
            // value set through either link is the one value sent for that channel.
            _uplink.Band.AddFilterEnable(FilterEnableBand);
            _downlink.Band.AddFilterEnable(FilterEnableBand);

            _uplink.CH1.AddFilterEnable(FilterEnableCh1);
            _downlink.CH1.AddFilterEnable(FilterEnableCh1);
            _uplink.CH2.AddFilterEnable(FilterEnableCh2);
            _downlink.CH2.AddFilterEnable(FilterEnableCh2);
            _uplink.CH3.AddFilterEnable(FilterEnableCh3);
            _downlink.CH3.AddFilterEnable(FilterEnableCh3);
            _uplink.CH4.AddFilterEnable(FilterEnableCh4);
            _downlink.CH4.AddFilterEnable(FilterEnableCh4);
            _uplink.CH5.AddFilterEnable(FilterEnableCh5);
            _downlink.CH5.AddFilterEnable(FilterEnableCh5);
            _uplink.CH6.AddFilterEnable(FilterEnableCh6);
            _downlink.CH6.AddFilterEnable(FilterEnableCh6);
            _uplink.CH7.AddFilterEnable(FilterEnableCh7);
            _downlink.CH7.AddFilterEnable(FilterEnableCh7);
            _uplink.CH8.AddFilterEnable(FilterEnableCh8);
            _downlink.CH8.AddFilterEnable(FilterEnableCh8);
            // Channels 9 and 10 are wired only for the 10 and 16 channel types. A Basic block
            // built with more than 8 channels still creates these fields, but no link channel
            // receives them.
            if (_dkfType == DKFType.CH10 || _dkfType == DKFType.CH16)
            {
                _uplink.CH9.AddFilterEnable(FilterEnableCh9);
                _downlink.CH9.AddFilterEnable(FilterEnableCh9);
                _uplink.CH10.AddFilterEnable(FilterEnableCh10);
                _downlink.CH10.AddFilterEnable(FilterEnableCh10);
            }

            if (_dkfType == DKFType.CH16)
            {
                _uplink.CH11.AddFilterEnable(FilterEnableCh11);
                _downlink.CH11.AddFilterEnable(FilterEnableCh11);
                _uplink.CH12.AddFilterEnable(FilterEnableCh12);
                _downlink.CH12.AddFilterEnable(FilterEnableCh12);
                _uplink.CH13.AddFilterEnable(FilterEnableCh13);
                _downlink.CH13.AddFilterEnable(FilterEnableCh13);
                _uplink.CH14.AddFilterEnable(FilterEnableCh14);
                _downlink.CH14.AddFilterEnable(FilterEnableCh14);
                _uplink.CH15.AddFilterEnable(FilterEnableCh15);
                _downlink.CH15.AddFilterEnable(FilterEnableCh15);
                _uplink.CH16.AddFilterEnable(FilterEnableCh16);
                _downlink.CH16.AddFilterEnable(FilterEnableCh16);
            }
        }

        /// <summary>
        /// Exact match only: 16 and 10 are the only counts that select a larger type, so 12 falls
        /// back to Basic.
        /// </summary>
        private DKFType GetDKFType(int dkChannelNumber)
        {
            if (dkChannelNumber == 16) return DKFType.CH16;
            if (dkChannelNumber == 10) return DKFType.CH10;
            return DKFType.Basic;
        }

        /// <summary>
        /// Reports true when a checked field's displayed value differs from its MomText, or when
        /// either link reports a mismatch. Only operating mode, channel number, band filter enable
        /// and filter enable for channels 1 to 8 are compared here. Independent mode, filter data
        /// and filter enable for channels 9 to 16 are not.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return OperationalMode.FieldObject.MomDisplayText != OperationalMode.FieldObject.MomText
                   || ChannelNumber.FieldObject.MomDisplayText != ChannelNumber.FieldObject.MomText
                   || FilterEnableCh1.FieldObject.MomDisplayText != FilterEnableCh1.FieldObject.MomText
                   || FilterEnableCh2.FieldObject.MomDisplayText != FilterEnableCh2.FieldObject.MomText
                   || FilterEnableCh3.FieldObject.MomDisplayText != FilterEnableCh3.FieldObject.MomText
                   || FilterEnableCh4.FieldObject.MomDisplayText != FilterEnableCh4.FieldObject.MomText
                   || FilterEnableCh5.FieldObject.MomDisplayText != FilterEnableCh5.FieldObject.MomText
                   || FilterEnableCh6.FieldObject.MomDisplayText != FilterEnableCh6.FieldObject.MomText
                   || FilterEnableCh7.FieldObject.MomDisplayText != FilterEnableCh7.FieldObject.MomText
                   || FilterEnableCh8.FieldObject.MomDisplayText != FilterEnableCh8.FieldObject.MomText
                   || FilterEnableBand.FieldObject.MomDisplayText != FilterEnableBand.FieldObject.MomText
                   || _uplink.IsParameterMismatch()
                   || _downlink.IsParameterMismatch();
        }

        public override List<SNMPCommandField> GetFields()
        {
            return _fieldlist;
        }

        /// <summary>
        /// Scans every field in _fieldlist, which after construction includes the link fields, and
        /// flags the block if any IsAlarm is nonzero. It then asks each link as well.
        /// </summary>
        public override bool IsBlockError()
        {
            bool result = false;
            foreach (var field in _fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0) result = true;
            }

            return result || _uplink.IsBlockError() || _downlink.IsBlockError();
        }

        public override void RefreshAlarms(List<bool> alarmlist)
        {
        }

        /// <summary>
        /// Creates the field list from scratch and adds the two block-wide settings. Each has three
        /// SNMP objects whose OIDs differ only in the next-to-last component (2, 3, 4), passed as
        /// the current, ini and factory objects. The last component is 1.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField command = null;
            SNMPChannel.SNMPField snmpfield = null;
            SNMPChannel.SNMPField snmpfieldini = null;
            SNMPChannel.SNMPField snmpfieldfac = null;
            CommandFieldConfig conf = null;

            // Connection settings come from the parameter dictionary; each Init method reads them
            // again the same way.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // No ID is set here, unlike the SNMP-backed fields that get one.
            conf = new CommandFieldConfig().SetDisplayName("Selected Channel");
            _selectedchannelindex = new CommandField(conf, _deviceparameters, "---");

            conf = new CommandFieldConfig().SetDisplayName("SDR CH. Number").SetID("DKFCHANNELNUMBER");
            command = new CommandField(conf, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.2.1", SnmpTypeInteger, snmpconfig, command.DisplayName);
            snmpfieldini = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.3.1", SnmpTypeInteger, snmpconfig, command.DisplayName);
            snmpfieldfac = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.4.1", SnmpTypeInteger, snmpconfig, command.DisplayName);
            _channelnumber = new SNMPCommandField(command, snmpfield, snmpfieldini, snmpfieldfac, null);
            _fieldlist.Add(ChannelNumber);

            conf = new CommandFieldConfig().SetDisplayName("SDR Op. Mode").SetID("DKFOPMODE");
            command = new CommandField(conf, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.2.1", SnmpTypeInteger, snmpconfig, command.DisplayName);
            snmpfieldini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.3.1", SnmpTypeInteger, snmpconfig, command.DisplayName);
            snmpfieldfac = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.4.1", SnmpTypeInteger, snmpconfig, command.DisplayName);
            _operationalmode = new SNMPCommandField(command, snmpfield, snmpfieldini, snmpfieldfac, null);
            _fieldlist.Add(OperationalMode);
        }

        /// <summary>
        /// Builds one independent-mode field per channel 1 to maxchannel, with OID suffix i, plus a
        /// band field with suffix originalband. All use the same ID "SDRINDEPMODE" and only a
        /// current-value SNMP object, with no ini or factory object. For maxchannel 8 it adds 9
        /// fields to _fieldlist, ending with the band field.
        /// </summary>
        private void InitDKFIndepMode(Dictionary<string, string> actparameters, int maxchannel, int originalband)
        {
            SNMPConfig snmpconfig = null;
            CommandField command = null;
            SNMPChannel.SNMPField snmpfield = null;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            for (int i = 1; i < maxchannel + 1; i++)
            {
                command = new CommandField(new CommandFieldConfig().SetDisplayName($"DKF Indep. Mode CH{i}").SetID("SDRINDEPMODE"), _deviceparameters, "---");
                snmpfield = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.{i}", SnmpTypeInteger, snmpconfig, command.DisplayName);
                SNMPCommandField commandField = new SNMPCommandField(command, snmpfield);
                // Assigns the new field to the private field named for channel i, then reads it
                // back through the public property and adds it to the list. A lookup only succeeds
                // for i from 1 to 16, because only those names exist.
                typeof(DKFData).GetField($"_indepmodeCh{i}", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(this, commandField);
                var feild = (SNMPCommandField)this.GetType().GetProperty($"IndepModeCh{i}", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(this, null);
                _fieldlist.Add(feild);
            }

            command = new CommandField(new CommandFieldConfig().SetDisplayName("DKF Indep. Mode BAND").SetID("SDRINDEPMODE"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.{originalband}", SnmpTypeInteger, snmpconfig, command.DisplayName);
            _indepmodeBand = new SNMPCommandField(command, snmpfield);
            _fieldlist.Add(IndepModeBand);
        }

        /// <summary>
        /// Builds the filter-data fields the same way as the independent-mode fields, with OID
        /// suffix i per channel and originalband for the band. They are OCTET STRING objects, and
        /// TetraDigitOffAirParameterBase.OutFilterDataConverter is wrapped as the send value
        /// converter. No ID is set on these fields.
        /// </summary>
        private void InitSDRFilter(Dictionary<string, string> actparameters, int maxchannel, int originalband)
        {
            SNMPConfig snmpconfig = null;
            CommandField command = null;
            SNMPChannel.SNMPField snmpfield = null;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            for (int i = 1; i < maxchannel + 1; i++)
            {
                command = new CommandField(new CommandFieldConfig().SetDisplayName($"SDR CH{i} Filter"), _deviceparameters, "---");
                // The trailing -1, 2, 1500 arguments are passed through unchanged to SNMPField;
                // every filter field and the band filter use the same values.
                snmpfield = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.{i}", SnmpTypeOctetString,
                    snmpconfig, command.DisplayName, -1, 2, 1500);
                SNMPCommandField commandField = new SNMPCommandField(command, snmpfield, null, null, null, null, new SendValueConverter(TetraDigitOffAirParameterBase.OutFilterDataConverter));
                typeof(DKFData).GetField($"_ch{i}filter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(this, commandField);
                var feild = (SNMPCommandField)this.GetType().GetProperty($"CH{i}Filter", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(this, null);
                _fieldlist.Add(feild);
            }

            command = new CommandField(new CommandFieldConfig().SetDisplayName("SDR BAND Filter"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.{originalband}", SnmpTypeOctetString,
                snmpconfig, command.DisplayName, -1, 2, 1500);
            _bandfilter = new SNMPCommandField(command, snmpfield, null, null, null, null, new SendValueConverter(TetraDigitOffAirParameterBase.OutFilterDataConverter));
            _fieldlist.Add(BandFilter);
        }

        /// <summary>
        /// Builds the filter-enable fields per channel and for the band. Like the block-wide
        /// settings, each has current, ini and factory OIDs that differ in the next-to-last
        /// component (2, 3, 4), with the channel number or originalband as the last component. All
        /// carry the ID "SDRFILTEREN".
        /// </summary>
        private void InitSDRFilterEnable(Dictionary<string, string> actparameters, int maxchannel, int originalband)
        {
            SNMPConfig snmpconfig = null;
            CommandField command = null;
            SNMPChannel.SNMPField snmpfield = null;
            SNMPChannel.SNMPField snmpfieldini = null;
            SNMPChannel.SNMPField snmpfieldfac = null;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            for (int i = 1; i < maxchannel + 1; i++)
            {
                command = new CommandField(new CommandFieldConfig().SetDisplayName($"SDR CH{i} Filter En.").SetID("SDRFILTEREN"), _deviceparameters, "---");
                snmpfield = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.{i}", SnmpTypeInteger, snmpconfig, command.DisplayName);
                snmpfieldini = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.{i}", SnmpTypeInteger, snmpconfig, command.DisplayName);
                snmpfieldfac = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.{i}", SnmpTypeInteger, snmpconfig, command.DisplayName);
                SNMPCommandField commandField = new SNMPCommandField(command, snmpfield, snmpfieldini, snmpfieldfac);
                typeof(DKFData).GetField($"_filterenablech{i}", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(this, commandField);
                var feild = (SNMPCommandField)this.GetType().GetProperty($"FilterEnableCh{i}", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(this, null);
                _fieldlist.Add(feild);
            }

            command = new CommandField(new CommandFieldConfig().SetDisplayName("SDR BAND Filter En.").SetID("SDRFILTEREN"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.{originalband}", SnmpTypeInteger, snmpconfig, command.DisplayName);
            snmpfieldini = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.{originalband}", SnmpTypeInteger, snmpconfig, command.DisplayName);
            snmpfieldfac = new SNMPChannel.SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.{originalband}", SnmpTypeInteger, snmpconfig, command.DisplayName);
            // The constructor later hands this band field to both links' Band entries.
            _filterenableband = new SNMPCommandField(command, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(FilterEnableBand);
        }

        /// <summary>
        /// Maps channelid 0 to the band field and 1 to 16 to the channel fields, then writes the
        /// numeric value of mode as that field's command text. For example, a mode whose value is 2
        /// on channel 3 sets IndepModeCh3 to "2". It returns false for -1, any other id, or a
        /// channel whose field was never built (for example 12 on an 8-channel block, where
        /// IndepModeCh12 is null).
        /// </summary>
        public bool ChangeDeviceMode(DeviceMode mode, int channelid)
        {
            SNMPCommandField scf = null;
            switch (channelid)
            {
                // -1 is listed only to leave scf null, so it returns false like an unknown id.
                case -1:
                    break;
                case 0:
                    scf = IndepModeBand;
                    break;
                case 1:
                    scf = IndepModeCh1;
                    break;
                case 2:
                    scf = IndepModeCh2;
                    break;
                case 3:
                    scf = IndepModeCh3;
                    break;
                case 4:
                    scf = IndepModeCh4;
                    break;
                case 5:
                    scf = IndepModeCh5;
                    break;
                case 6:
                    scf = IndepModeCh6;
                    break;
                case 7:
                    scf = IndepModeCh7;
                    break;
                case 8:
                    scf = IndepModeCh8;
                    break;
                case 9:
                    scf = IndepModeCh9;
                    break;
                case 10:
                    scf = IndepModeCh10;
                    break;
                case 11:
                    scf = IndepModeCh11;
                    break;
                case 12:
                    scf = IndepModeCh12;
                    break;
                case 13:
                    scf = IndepModeCh13;
                    break;
                case 14:
                    scf = IndepModeCh14;
                    break;
                case 15:
                    scf = IndepModeCh15;
                    break;
                case 16:
                    scf = IndepModeCh16;
                    break;
            }

            if (scf != null)
            {
                scf.FieldObject.SetCommandValue(((int)mode).ToString());
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the channel's MomText parsed as an int, or -1 when the text is not a number. An
        /// unknown channelid keeps the empty string, and an unbuilt channel above 8 yields null
        /// through the ?. operator, so both also give -1. Channels 0 to 8 are read without ?.
        /// because construction always builds them.
        /// </summary>
        public int GetDeviceMode(int channelid)
        {
            int result;
            string modestr = "";
            switch (channelid)
            {
                case 0:
                    modestr = IndepModeBand.FieldObject.MomText;
                    break;
                case 1:
                    modestr = IndepModeCh1.FieldObject.MomText;
                    break;
                case 2:
                    modestr = IndepModeCh2.FieldObject.MomText;
                    break;
                case 3:
                    modestr = IndepModeCh3.FieldObject.MomText;
                    break;
                case 4:
                    modestr = IndepModeCh4.FieldObject.MomText;
                    break;
                case 5:
                    modestr = IndepModeCh5.FieldObject.MomText;
                    break;
                case 6:
                    modestr = IndepModeCh6.FieldObject.MomText;
                    break;
                case 7:
                    modestr = IndepModeCh7.FieldObject.MomText;
                    break;
                case 8:
                    modestr = IndepModeCh8.FieldObject.MomText;
                    break;
                case 9:
                    modestr = IndepModeCh9?.FieldObject.MomText;
                    break;
                case 10:
                    modestr = IndepModeCh10?.FieldObject.MomText;
                    break;
                case 11:
                    modestr = IndepModeCh11?.FieldObject.MomText;
                    break;
                case 12:
                    modestr = IndepModeCh12?.FieldObject.MomText;
                    break;
                case 13:
                    modestr = IndepModeCh13?.FieldObject.MomText;
                    break;
                case 14:
                    modestr = IndepModeCh14?.FieldObject.MomText;
                    break;
                case 15:
                    modestr = IndepModeCh15?.FieldObject.MomText;
                    break;
                case 16:
                    modestr = IndepModeCh16?.FieldObject.MomText;
                    break;
            }

            if (int.TryParse(modestr, out int i))
            {
                result = i;
            }
            else
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Translates a DKFChannelMode into the two command values. BANDMODE writes operating mode
        /// 1 and channel code 0; each channel mode writes operating mode 0 and channel codes 0 to 4
        /// for 1, 2, 4, 8 and 10 channels. For example, CHANNELMODE4 sets "0" and "2". A mode not
        /// in the switch changes nothing, and the method still returns true.
        /// </summary>
        private bool SetDKFMode(DKFChannelMode newmode)
        {
            switch (newmode)
            {
                case DKFChannelMode.BANDMODE:
                    _operationalmode.FieldObject.SetCommandValue("1");
                    _channelnumber.FieldObject.SetCommandValue("0");
                    break;
                case DKFChannelMode.CHANNELMODE1:
                    _operationalmode.FieldObject.SetCommandValue("0");
                    _channelnumber.FieldObject.SetCommandValue("0");
                    break;
                case DKFChannelMode.CHANNELMODE2:
                    _operationalmode.FieldObject.SetCommandValue("0");
                    _channelnumber.FieldObject.SetCommandValue("1");
                    break;
                case DKFChannelMode.CHANNELMODE4:
                    _operationalmode.FieldObject.SetCommandValue("0");
                    _channelnumber.FieldObject.SetCommandValue("2");
                    break;
                case DKFChannelMode.CHANNELMODE8:
                    _operationalmode.FieldObject.SetCommandValue("0");
                    _channelnumber.FieldObject.SetCommandValue("3");
                    break;
                case DKFChannelMode.CHANNELMODE10:
                    _operationalmode.FieldObject.SetCommandValue("0");
                    _channelnumber.FieldObject.SetCommandValue("4");
                    break;
            }

            return true;
        }

        /// <summary>
        /// Change Device Operational Mode and force it again on the next two syncs.
        /// </summary>
        public bool ChangeDKFMode(DKFChannelMode newmode)
        {
            // The mode and a count of 2 are stored before the immediate write, so DkfModeForce
            // writes the same values again on each of the next two SyncData calls.
            _forcemode = newmode;
            _forcedkfmode = 2;
            return this.SetDKFMode(newmode);
        }

        /// <summary>
        /// Applies the index to every field in _fieldlist, which includes the link fields once
        /// construction has appended them. _selectedchannelindex is not in the list and keeps its
        /// index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than the one with optional flags,
        /// and returns every current object plus the ini and factory objects that exist.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            foreach (var Field in this.FieldList)
            {
                result.Add(Field.SNMPObject);
                if (Field.SNMPObjectIni != null) result.Add(Field.SNMPObjectIni);
                if (Field.SNMPObjectFac != null) result.Add(Field.SNMPObjectFac);
            }

            return result;
        }

        /// <summary>
        /// Does nothing once the counter reaches 0. Otherwise it writes the stored mode again and
        /// uses up one of the remaining repeats.
        /// </summary>
        private void DkfModeForce()
        {
            if (_forcedkfmode > 0)
            {
                SetDKFMode(_forcemode);
                _forcedkfmode--;
            }
        }

        /// <summary>
        /// Syncs every field in FieldList, then the uplink and the downlink, and writes any pending
        /// forced mode last. The forced values are therefore set after the fields have synced. It
        /// returns true regardless of what the field syncs do.
        /// </summary>
        public override bool SyncData(bool autoRefresh = true, bool forceRefresh = false)
        {
            foreach (var field in FieldList)
            {
                field.SyncValues(autoRefresh, forceRefresh);
            }

            _uplink.SyncData(autoRefresh, forceRefresh);
            _downlink.SyncData(autoRefresh, forceRefresh);

            DkfModeForce();

            return true;
        }

        /// <summary>
        /// Returns only the current SNMP object of fields whose ID is not empty; ini and factory
        /// objects are never included. superuser and onlyconfig do not change the result.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();

            foreach (var Field in this.FieldList)
            {
                if (Field.FieldObject.ID != string.Empty) result.Add(Field.SNMPObject);
            }

            return result;
        }

        /// <summary>
        /// Same walk as the parameterless overload, but IsIni and IsFactory decide whether the ini
        /// and factory objects are added. The current object is always added.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> result = new List<object>();
            foreach (var field in this.FieldList)
            {
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null && IsIni) result.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null && IsFactory) result.Add(field.SNMPObjectFac);
            }

            return result;
        }

        /// <summary>
        /// Gathers the block's own SNMP objects under the same IsIni and IsFactory rules, then
        /// appends what each link returns for chanelIndex, uplink before downlink.
        /// </summary>
        public List<object> GetCurrentFieldList(int chanelIndex, bool IsFactory = true, bool IsIni = true)
        {
            List<object> result = new List<object>();

            foreach (var Field in this.FieldList)
            {
                result.Add(Field.SNMPObject);
                if (Field.SNMPObjectIni != null && IsIni) result.Add(Field.SNMPObjectIni);
                if (Field.SNMPObjectFac != null && IsFactory) result.Add(Field.SNMPObjectFac);
            }

            result.AddRange(_uplink.GetCurrentFieldList(chanelIndex, IsFactory, IsIni));
            result.AddRange(_downlink.GetCurrentFieldList(chanelIndex, IsFactory, IsIni));

            return result;
        }
    }
}
