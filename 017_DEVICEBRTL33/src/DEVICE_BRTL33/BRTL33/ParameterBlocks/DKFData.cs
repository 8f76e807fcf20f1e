/*
 * Holds one block of device parameters that is read and written over SNMP: an operational mode and
 * channel number, per-channel independent modes, filter values and filter enables for eight or ten
 * channels plus a band entry, and uplink and downlink link objects. The constructor picks the
 * Basic or CH10 layout from the channel count and builds both links. It then lets InitFields
 * create this block's own fields, appends the links' fields to _fieldlist and hands each
 * filter-enable field to the matching entry of both links. SyncData syncs each field in FieldList
 * and both links, then writes a forced DKF mode again for a limited number of cycles after
 * ChangeDKFMode. The error and display-index methods walk _fieldlist, while the SNMP list methods
 * walk FieldList.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using DEVICE_BRTL33.BRTL33;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTL33.BRTL33.ParameterBlocks
{
    /// <summary>
    /// DKF Data presentation class
    /// </summary>
    public class DKFData : DevParamBlock
    {
        /// <summary>
        /// Current DKF Type
        /// </summary>
        private DKFType _dkfType;


        /// <summary>
        /// Number of sync cycles to force the DKF Mode
        /// </summary>
        private int _forcedkfmode;

        /// <summary>
        /// Target DKF ForceMode
        /// </summary>
        private DKFChannelMode _forcemode;

        /// <summary>
        /// DKF Uplink Data
        /// </summary>
        private DKFLinkData _uplink;
        /// <summary>
        /// DKF Uplink Data
        /// </summary>
        public DKFLinkData UpLink { get { return _uplink; } }

        /// <summary>
        /// DKF Downlink Data
        /// </summary>
        private DKFLinkData _downlink;
        /// <summary>
        /// DKF Downlink Data
        /// </summary>
        public DKFLinkData DownLink { get { return _downlink; } }

        /// <summary>
        /// DKF Operational Mode
        /// </summary>
        private SNMPCommandField _operationalmode;
        /// <summary>
        /// DKF Operational Mode
        /// </summary>
        public SNMPCommandField OperationalMode { get { return _operationalmode; } }

        /// <summary>
        /// DKF Channel Number
        /// </summary>
        private SNMPCommandField _channelnumber;
        /// <summary>
        /// DKF Channel Number
        /// </summary>
        public SNMPCommandField ChannelNumber { get { return _channelnumber; } }

        /// <summary>
        /// Independent Mode for Channel 1-10 and Band
        /// </summary>
        private SNMPCommandField _indepmodeCh1;
        /// <summary>
        /// Only a read SNMP object backs each independent-mode field, because InitFields passes
        /// null for the ini and factory objects. GetSNMPFields therefore lists a single object for
        /// each of these fields.
        /// </summary>
        public SNMPCommandField IndepModeCh1 { get { return _indepmodeCh1; } }

        private SNMPCommandField _indepmodeCh2;
        public SNMPCommandField IndepModeCh2 { get { return _indepmodeCh2; } }

        private SNMPCommandField _indepmodeCh3;
        public SNMPCommandField IndepModeCh3 { get { return _indepmodeCh3; } }

        private SNMPCommandField _indepmodeCh4;
        public SNMPCommandField IndepModeCh4 { get { return _indepmodeCh4; } }

        private SNMPCommandField _indepmodeCh5;
        public SNMPCommandField IndepModeCh5 { get { return _indepmodeCh5; } }

        private SNMPCommandField _indepmodeCh6;
        public SNMPCommandField IndepModeCh6 { get { return _indepmodeCh6; } }

        private SNMPCommandField _indepmodeCh7;
        public SNMPCommandField IndepModeCh7 { get { return _indepmodeCh7; } }

        private SNMPCommandField _indepmodeCh8;
        public SNMPCommandField IndepModeCh8 { get { return _indepmodeCh8; } }

        /// <summary>
        /// Stays null on the Basic layout. InitFields creates it only for CH10, where it reads
        /// instance 9, the same instance the Basic layout uses for the band.
        /// </summary>
        private SNMPCommandField _indepmodeCh9;
        public SNMPCommandField IndepModeCh9 { get { return _indepmodeCh9; } }

        /// <summary>
        /// Null on Basic, and on CH10 it reads instance 10. While it is null, ChangeDeviceMode
        /// returns false for channel 10 and GetDeviceMode returns -1.
        /// </summary>
        private SNMPCommandField _indepmodeCh10;
        public SNMPCommandField IndepModeCh10 { get { return _indepmodeCh10; } }

        /// <summary>
        /// Created in both layouts, reading instance 9 on Basic and instance 11 on CH10. Channel id
        /// 0 in ChangeDeviceMode and GetDeviceMode refers to this field.
        /// </summary>
        private SNMPCommandField _indepmodeBand;
        public SNMPCommandField IndepModeBand { get { return _indepmodeBand; } }

        /// <summary>
        /// Filter Enable for Band and Channel 1-10
        /// </summary>
        private SNMPCommandField _filterenableband;
        /// <summary>
        /// The constructor passes this one field object to the band entry of both the uplink and
        /// the downlink.
        /// </summary>
        public SNMPCommandField FilterEnableBand { get { return _filterenableband; } }

        /// <summary>
        /// The enables for channels 1 to 8 exist in both layouts. The constructor passes each of
        /// them to the matching channel of both links.
        /// </summary>
        private SNMPCommandField _filterenablech1;
        public SNMPCommandField FilterEnableCh1 { get { return _filterenablech1; } }

        private SNMPCommandField _filterenablech2;
        public SNMPCommandField FilterEnableCh2 { get { return _filterenablech2; } }

        private SNMPCommandField _filterenablech3;
        public SNMPCommandField FilterEnableCh3 { get { return _filterenablech3; } }

        private SNMPCommandField _filterenablech4;
        public SNMPCommandField FilterEnableCh4 { get { return _filterenablech4; } }

        private SNMPCommandField _filterenablech5;
        public SNMPCommandField FilterEnableCh5 { get { return _filterenablech5; } }

        private SNMPCommandField _filterenablech6;
        public SNMPCommandField FilterEnableCh6 { get { return _filterenablech6; } }

        private SNMPCommandField _filterenablech7;
        public SNMPCommandField FilterEnableCh7
        {
            get { return _filterenablech7; }
        }

        private SNMPCommandField _filterenablech8;
        public SNMPCommandField FilterEnableCh8
        {
            get { return _filterenablech8; }
        }

        /// <summary>
        /// Created only on CH10, reading instance 9. The constructor hands it to the links' CH9
        /// entries only in that layout, because it stays null on Basic.
        /// </summary>
        private SNMPCommandField _filterenablech9;
        public SNMPCommandField FilterEnableCh9 { get { return _filterenablech9; } }

        /// <summary>
        /// Created only on CH10, reading instance 10. The constructor hands it to the links' CH10
        /// entries only in that layout.
        /// </summary>
        private SNMPCommandField _filterenablech10;
        public SNMPCommandField FilterEnableCh10 { get { return _filterenablech10; } }


        /// <summary>
        /// Band filter value, read from instance 9 on Basic and instance 11 on CH10. It has no ini
        /// or factory object, and it carries a SendValueConverter built from
        /// BRTL33Parameters.OutFilterDataConverter.
        /// </summary>
        private SNMPCommandField _bandfilter;
        public SNMPCommandField BandFilter
        {
            get { return _bandfilter; }
        }

        /// <summary>
        /// Filter values for channels 1 to 8 exist in both layouts and are built like the band
        /// filter: one read object plus the same SendValueConverter.
        /// </summary>
        private SNMPCommandField _ch1filter;
        public SNMPCommandField CH1Filter
        {
            get { return _ch1filter;}
        }

        private SNMPCommandField _ch2filter;
        public SNMPCommandField CH2Filter
        {
            get { return _ch2filter; }
        }

        private SNMPCommandField _ch3filter;
        public SNMPCommandField CH3Filter
        {
            get { return _ch3filter; }
        }

        private SNMPCommandField _ch4filter;
        public SNMPCommandField CH4Filter
        {
            get { return _ch4filter; }
        }

        private SNMPCommandField _ch5filter;
        public SNMPCommandField CH5Filter
        {
            get { return _ch5filter; }
        }

        private SNMPCommandField _ch6filter;
        public SNMPCommandField CH6Filter
        {
            get { return _ch6filter; }
        }

        private SNMPCommandField _ch7filter;
        public SNMPCommandField CH7Filter
        {
            get { return _ch7filter; }
        }

        private SNMPCommandField _ch8filter;
        public SNMPCommandField CH8Filter
        {
            get { return _ch8filter; }
        }

        /// <summary>
        /// Null on Basic. On CH10 it reads instance 9, which on Basic belongs to the band filter.
        /// </summary>
        private SNMPCommandField _ch9filter;
        public SNMPCommandField CH9Filter
        {
            get { return _ch9filter; }
        }

        /// <summary>
        /// Null on Basic. On CH10 it reads instance 10 of the filter table.
        /// </summary>
        private SNMPCommandField _ch10filter;
        public SNMPCommandField CH10Filter
        {
            get { return _ch10filter; }
        }

        /// <summary>
        /// Current selected DKF Channel Index
        /// </summary>
        private CommandField _selectedchannelindex;
        /// <summary>
        /// Plain CommandField with no SNMP objects and no ID. InitFields never adds it to
        /// _fieldlist, so the alarm and display-index loops over that list do not touch it.
        /// </summary>
        public CommandField SelectedChannelIndex
        {
            get { return _selectedchannelindex; }
        }

        /// <summary>
        /// DKFData Constructor
        /// </summary>
        public DKFData(Dictionary<string, string> parameters, IParam deviceparameters = null, int dkfChannelNumber = 8) : base(parameters, deviceparameters)
        {
            // Any channel count above 8 selects the ten-channel layout: the default 8 gives Basic,
            // while 9 or 10 give CH10. The type decides which fields InitFields builds and which
            // filter enables are linked below.
            _dkfType = (dkfChannelNumber > 8) ? DKFType.CH10 : DKFType.Basic;

            // Both links are built from the same parameters, device parameters and layout, and
            // they exist before InitFields runs.
            _uplink = new DKFLinkData(LinkID.UPLINK, parameters, deviceparameters, _dkfType);
            _downlink = new DKFLinkData(LinkID.DOWNLINK, parameters, deviceparameters, _dkfType);
            // InitFields replaces _fieldlist with a new list, so it must run before the link
            // fields are appended. If it were called after the AddRange calls, those link fields
            // would be dropped.
            InitFields(parameters);

            // After these calls, _fieldlist holds this block's fields, then the uplink fields,
            // then the downlink fields. Loops over _fieldlist therefore cover link fields too.
            _fieldlist.AddRange(_uplink.FieldList);
            _fieldlist.AddRange(_downlink.FieldList);

            // Each filter-enable field goes to the matching entry of both links. This step needs
            // the fields that InitFields has just created, so it cannot move above InitFields.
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

            // FilterEnableCh9 and FilterEnableCh10 exist only in the CH10 layout. On Basic they
            // are null and are not passed to the links.
            if (_dkfType == DKFType.CH10)
            {

                _uplink.CH9.AddFilterEnable(FilterEnableCh9);
                _downlink.CH9.AddFilterEnable(FilterEnableCh9);

                _uplink.CH10.AddFilterEnable(FilterEnableCh10);
                _downlink.CH10.AddFilterEnable(FilterEnableCh10);
            }
        }


        /// <summary>
        /// Detect parameters Mismatch
        /// </summary>
        /// <returns></returns>
        public override bool IsParameterMismatch()
        {
            // A field counts as mismatched when MomDisplayText differs from MomText. This test
            // covers operational mode, channel number, the filter enables for channels 1 to 8 and
            // the band enable; the independent modes, filter values and the CH9 and CH10 enables
            // are not part of it. The || chain stops at the first difference, so the link checks
            // run only when none of these fields differ.
            return OperationalMode.FieldObject.MomDisplayText != OperationalMode.FieldObject.MomText ||
            ChannelNumber.FieldObject.MomDisplayText != ChannelNumber.FieldObject.MomText ||
            FilterEnableCh1.FieldObject.MomDisplayText != FilterEnableCh1.FieldObject.MomText ||
            FilterEnableCh2.FieldObject.MomDisplayText != FilterEnableCh2.FieldObject.MomText ||
            FilterEnableCh3.FieldObject.MomDisplayText != FilterEnableCh3.FieldObject.MomText ||
            FilterEnableCh4.FieldObject.MomDisplayText != FilterEnableCh4.FieldObject.MomText ||
            FilterEnableCh5.FieldObject.MomDisplayText != FilterEnableCh5.FieldObject.MomText ||
            FilterEnableCh6.FieldObject.MomDisplayText != FilterEnableCh6.FieldObject.MomText ||
            FilterEnableCh7.FieldObject.MomDisplayText != FilterEnableCh7.FieldObject.MomText ||
            FilterEnableCh8.FieldObject.MomDisplayText != FilterEnableCh8.FieldObject.MomText ||
            FilterEnableBand.FieldObject.MomDisplayText != FilterEnableBand.FieldObject.MomText ||
            _uplink.IsParameterMismatch() || _downlink.IsParameterMismatch();
        }

        /// <summary>
        /// Detect if the parameter is in alarm or mismatch condition
        /// </summary>
        /// <returns>Return true if value is in error state</returns>
        public override bool IsBlockError()
        {
            // The loop does not stop at the first alarm. Any field in _fieldlist whose IsAlarm is
            // not AlarmMask.AlarmClass.None sets the flag, and nothing clears it again.
            bool localalarm = false;

            foreach (var item in _fieldlist)
                if (item.FieldObject.IsAlarm != (int)AlarmMask.AlarmClass.None)
                    localalarm = true;

            // The link checks run only when no local alarm was found. The link fields are already
            // in _fieldlist, so the loop above also sees their alarms.
            return localalarm || _uplink.IsBlockError() || _downlink.IsBlockError();

        }
        /// <summary>
        /// Not use for this device
        /// </summary>
        /// <param name="alarmlist"></param>
        public override void RefreshAlarms(List<bool> alarmlist)
        {

        }

        /// <summary>
        /// Builds every SNMP-backed field of this block and adds each one to a new _fieldlist in
        /// creation order. The set of fields depends on _dkfType, which the constructor sets before
        /// calling this method. Each field pairs a CommandField, configured with a display name, a
        /// name id and sometimes an ID, with an SNMPField for reading and, for some fields, ini and
        /// factory SNMPFields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {

            // Starting a new list discards anything added earlier. That is why the constructor
            // appends the link fields only after this method returns.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig SNMPReadConfig = null;
            CommandField cf = null;
            SNMPField snmpRead = null;
            SNMPField snmpIni = null;
            SNMPField snmpFac = null;
            CommandFieldConfig cfConfig;

            // The config built here from actparameters is shared by every SNMPField created below.
            SNMPReadConfig = SNMPConfig.GetConfig(actparameters);

            // The selected channel index is display-only: it gets no ID and no SNMP object, and it
            // stays out of _fieldlist.
            cfConfig = new CommandFieldConfig()
                            .SetDisplayName("Selected Channel")
                            .SetNameID("SelectedChannelIndex");

            _selectedchannelindex = new CommandField(cfConfig,
                _deviceparameters,
                "---");

            // Channel number and operational mode each have three SNMP objects whose OIDs differ
            // only in the column before the final instance: .2 for the read value, .3 for the ini
            // value and .4 for the factory value.
            cfConfig = new CommandFieldConfig()
                .SetDisplayName("SDR CH. Number")
                .SetNameID("ChannelNumber")
                .SetID("DKFCHANNELNUMBER");

            cf = new CommandField(cfConfig
                , _deviceparameters, "---");


            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.2.1", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.3.1", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.4.1", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            // The last three arguments are null here, while the filter-value fields further down
            // pass a SendValueConverter in the last position.
            _channelnumber = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(ChannelNumber);



            cfConfig = new CommandFieldConfig()
                        .SetDisplayName("SDR Op. Mode")
                        .SetNameID("OperationalMode")
                        .SetID("DKFOPMODE");


            cf = new CommandField(cfConfig
                 , _deviceparameters, "---");

            snmpRead = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.2.1", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            snmpIni = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.3.1", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.4.1", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            _operationalmode = new SNMPCommandField(
              cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(OperationalMode);

            // The variables are cleared so that the independent-mode fields below get null ini and
            // factory objects. Without this, every independent mode would reuse the
            // operational-mode ini and factory objects still held in these variables.
            snmpIni = null;
            snmpFac = null;

            // Every independent-mode field shares the ID SDRINDEPMODE and differs only in the
            // final OID instance, which runs 1 to 8 for channels 1 to 8.
            cfConfig = new CommandFieldConfig()
                       .SetDisplayName("DKF Indep. Mode CH1")
                       .SetNameID("IndepModeCh1")
                       .SetID("SDRINDEPMODE");

            cf = new CommandField(cfConfig
                 , _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.1", 2,
             SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            _indepmodeCh1 = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(IndepModeCh1);

            cfConfig = new CommandFieldConfig()
                      .SetDisplayName("DKF Indep. Mode CH2")
                      .SetNameID("IndepModeCh2")
                      .SetID("SDRINDEPMODE");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.2", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            _indepmodeCh2 = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(IndepModeCh2);

            cfConfig = new CommandFieldConfig()
                      .SetDisplayName("DKF Indep. Mode CH3")
                      .SetNameID("IndepModeCh3")
                      .SetID("SDRINDEPMODE");

            cf = new CommandField(cfConfig
                , _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.3", 2,
            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _indepmodeCh3 = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(IndepModeCh3);

            cfConfig = new CommandFieldConfig()
                      .SetDisplayName("DKF Indep. Mode CH4")
                      .SetNameID("IndepModeCh4")
                      .SetID("SDRINDEPMODE");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.4", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _indepmodeCh4 = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(IndepModeCh4);


            cfConfig = new CommandFieldConfig()
                      .SetDisplayName("DKF Indep. Mode CH5")
                      .SetNameID("IndepModeCh5")
                      .SetID("SDRINDEPMODE");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.5", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            _indepmodeCh5 = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(IndepModeCh5);


            cfConfig = new CommandFieldConfig()
                      .SetDisplayName("DKF Indep. Mode CH6")
                      .SetNameID("IndepModeCh6")
                      .SetID("SDRINDEPMODE");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.6", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            _indepmodeCh6 = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(IndepModeCh6);

            cfConfig = new CommandFieldConfig()
                      .SetDisplayName("DKF Indep. Mode CH7")
                      .SetNameID("IndepModeCh7")
                      .SetID("SDRINDEPMODE");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.7", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _indepmodeCh7 = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(IndepModeCh7);

            cfConfig = new CommandFieldConfig()
                      .SetDisplayName("DKF Indep. Mode CH8")
                      .SetNameID("IndepModeCh8")
                      .SetID("SDRINDEPMODE");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.8", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            _indepmodeCh8 = new SNMPCommandField(
                cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(IndepModeCh8);

            // The band and the two extra channels use different instances by layout. Basic reads
            // the band at instance 9, while CH10 reads the band at 11, channel 9 at 9 and channel
            // 10 at 10.
            switch (_dkfType)
            {
                case DKFType.Basic:
                    {
                        cfConfig = new CommandFieldConfig()
                                  .SetDisplayName("DKF Indep. Mode BAND")
                                  .SetNameID("IndepModeBand")
                                  .SetID("SDRINDEPMODE");

                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.9", 2,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        _indepmodeBand = new SNMPCommandField(
                            cf, snmpRead, snmpIni, snmpFac, null, null, null);

                        _fieldlist.Add(IndepModeBand);
                    }
                    break;
                case DKFType.CH10:
                    {
                        cfConfig = new CommandFieldConfig()
                           .SetDisplayName("DKF Indep. Mode BAND")
                           .SetNameID("IndepModeBand")
                           .SetID("SDRINDEPMODE");

                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        // On CH10 the band moves to instance 11, which leaves instances 9 and 10
                        // for channels 9 and 10.
                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.11", 2,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        _indepmodeBand = new SNMPCommandField(
                            cf, snmpRead, snmpIni, snmpFac, null, null, null);

                        _fieldlist.Add(IndepModeBand);

                        cfConfig = new CommandFieldConfig()
                                  .SetDisplayName("DKF Indep. Mode CH9")
                                  .SetNameID("IndepModeCh9")
                                  .SetID("SDRINDEPMODE");

                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.9", 2,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        _indepmodeCh9 = new SNMPCommandField(
                            cf, snmpRead, snmpIni, snmpFac, null, null, null);

                        _fieldlist.Add(IndepModeCh9);

                        cfConfig = new CommandFieldConfig()
                                 .SetDisplayName("DKF Indep. Mode CH10")
                                 .SetNameID("IndepModeCh10")
                                 .SetID("SDRINDEPMODE");

                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.10", 2,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        _indepmodeCh10 = new SNMPCommandField(
                            cf, snmpRead, snmpIni, snmpFac, null, null, null);

                        _fieldlist.Add(IndepModeCh10);
                    }
                    break;
            }





            // Filter values come from the .20 table with the same instance scheme as the
            // independent modes. Ini and factory are passed as null directly, and these configs
            // make no SetID call.
            cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR CH1 Filter")
                         .SetNameID("CH1Filter");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.1", 4,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _ch1filter = new SNMPCommandField(
                cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

            _fieldlist.Add(CH1Filter);

            cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR CH2 Filter")
                         .SetNameID("CH2Filter");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.2", 4,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _ch2filter = new SNMPCommandField(
                cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

            _fieldlist.Add(CH2Filter);

            cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR CH3 Filter")
                         .SetNameID("CH3Filter");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.3", 4,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _ch3filter = new SNMPCommandField(
                cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

            _fieldlist.Add(CH3Filter);

            cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR CH4 Filter")
                         .SetNameID("CH4Filter");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.4", 4,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _ch4filter = new SNMPCommandField(
                cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

            _fieldlist.Add(CH4Filter);

            cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR CH5 Filter")
                         .SetNameID("CH5Filter");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.5", 4,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _ch5filter = new SNMPCommandField(
                cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

            _fieldlist.Add(CH5Filter);

            cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR CH6 Filter")
                         .SetNameID("CH6Filter");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.6", 4,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _ch6filter = new SNMPCommandField(
                cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

            _fieldlist.Add(CH6Filter);

            cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR CH7 Filter")
                         .SetNameID("CH7Filter");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.7", 4,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _ch7filter = new SNMPCommandField(
                cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

            _fieldlist.Add(CH7Filter);

            cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR CH8 Filter")
                         .SetNameID("CH8Filter");

            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.8", 4,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _ch8filter = new SNMPCommandField(
                cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

            _fieldlist.Add(CH8Filter);

            // The same layout split as for the independent modes applies here. The band filter is
            // at 9 on Basic; on CH10 it is at 11, with channels 9 and 10 at 9 and 10.
            switch (_dkfType)
            {
                case DKFType.Basic:
                    {
                        cfConfig = new CommandFieldConfig()
                         .SetDisplayName("SDR Band Filter")
                         .SetNameID("BandFilter");

                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.9", 4,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

                        _bandfilter = new SNMPCommandField(
                            cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

                        _fieldlist.Add(BandFilter);
                    }
                    break;
                case DKFType.CH10:
                    {
                        cfConfig = new CommandFieldConfig()
                                    .SetDisplayName("SDR Band Filter")
                                    .SetNameID("BandFilter");

                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.11", 4,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

                        _bandfilter = new SNMPCommandField(
                            cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

                        _fieldlist.Add(BandFilter);

                        cfConfig = new CommandFieldConfig()
                                    .SetDisplayName("SDR CH9 Filter")
                                    .SetNameID("CH9Filter");

                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.9", 4,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

                        _ch9filter = new SNMPCommandField(
                            cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

                        _fieldlist.Add(CH9Filter);

                        cfConfig = new CommandFieldConfig()
                                    .SetDisplayName("SDR CH10 Filter")
                                    .SetNameID("CH10Filter");

                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.10", 4,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

                        _ch10filter = new SNMPCommandField(
                            cf, snmpRead, null, null, null, null, new SendValueConverter(BRTL33Parameters.OutFilterDataConverter));

                        _fieldlist.Add(CH10Filter);
                    }
                    break;
            }

            // Filter enables come from the .25 table and all share the ID SDRFILTEREN. Like
            // channel number and operational mode, each has read, ini and factory objects in
            // columns .2, .3 and .4.
            cfConfig = new CommandFieldConfig()
                 .SetDisplayName("SDR CH1 Filter En.")
                 .SetNameID("FilterEnableCh1")
                 .SetID("SDRFILTEREN");


            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.1", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            // snmpIni and snmpFac are created anew for every enable, so each enable field gets its
            // own ini and factory objects instead of the ones left from a previous field.
            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.1", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.1", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _filterenablech1 = new SNMPCommandField(
             cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(FilterEnableCh1);

            cfConfig = new CommandFieldConfig()
                 .SetDisplayName("SDR CH2 Filter En.")
                 .SetNameID("FilterEnableCh2")
                 .SetID("SDRFILTEREN");


            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.2", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.2", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.2", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _filterenablech2 = new SNMPCommandField(
             cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(FilterEnableCh2);

            cfConfig = new CommandFieldConfig()
                 .SetDisplayName("SDR CH3 Filter En.")
                 .SetNameID("FilterEnableCh3")
                 .SetID("SDRFILTEREN");


            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.3", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.3", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.3", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _filterenablech3 = new SNMPCommandField(
             cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(FilterEnableCh3);

            cfConfig = new CommandFieldConfig()
                 .SetDisplayName("SDR CH4 Filter En.")
                 .SetNameID("FilterEnableCh4")
                 .SetID("SDRFILTEREN");


            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.4", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.4", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.4", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _filterenablech4 = new SNMPCommandField(
             cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(FilterEnableCh4);

            cfConfig = new CommandFieldConfig()
                 .SetDisplayName("SDR CH5 Filter En.")
                 .SetNameID("FilterEnableCh5")
                 .SetID("SDRFILTEREN");


            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.5", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.5", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.5", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _filterenablech5 = new SNMPCommandField(
             cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(FilterEnableCh5);

            cfConfig = new CommandFieldConfig()
                 .SetDisplayName("SDR CH6 Filter En.")
                 .SetNameID("FilterEnableCh6")
                 .SetID("SDRFILTEREN");


            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.6", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.6", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.6", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _filterenablech6 = new SNMPCommandField(
             cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(FilterEnableCh6);

            cfConfig = new CommandFieldConfig()
                .SetDisplayName("SDR CH7 Filter En.")
                .SetNameID("FilterEnableCh7")
                .SetID("SDRFILTEREN");


            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.7", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.7", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.7", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _filterenablech7 = new SNMPCommandField(
             cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(FilterEnableCh7);

            cfConfig = new CommandFieldConfig()
                .SetDisplayName("SDR CH8 Filter En.")
                .SetNameID("FilterEnableCh8")
                .SetID("SDRFILTEREN");


            cf = new CommandField(cfConfig,
                _deviceparameters, "---");

            snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.8", 2,
              SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.8", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


            snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.8", 2,
                SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

            _filterenablech8 = new SNMPCommandField(
             cf, snmpRead, snmpIni, snmpFac, null, null, null);

            _fieldlist.Add(FilterEnableCh8);

            // The band enable is at instance 9 on Basic. On CH10 the band is at 11, channel 9 at 9
            // and channel 10 at 10, matching the other two tables.
            switch (_dkfType)
            {
                case DKFType.Basic:
                    {
                        cfConfig = new CommandFieldConfig()
                                    .SetDisplayName("SDR Band Filter En.")
                                    .SetNameID("FilterEnableBand")
                                    .SetID("SDRFILTEREN");


                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.9", 2,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.9", 2,
                            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.9", 2,
                            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

                        _filterenableband = new SNMPCommandField(
                         cf, snmpRead, snmpIni, snmpFac, null, null, null);

                        _fieldlist.Add(FilterEnableBand);
                    }
                    break;
                case DKFType.CH10:
                    {
                        cfConfig = new CommandFieldConfig()
                                    .SetDisplayName("SDR Band Filter En.")
                                    .SetNameID("FilterEnableBand")
                                    .SetID("SDRFILTEREN");


                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.11", 2,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.11", 2,
                            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.11", 2,
                            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

                        _filterenableband = new SNMPCommandField(
                         cf, snmpRead, snmpIni, snmpFac, null, null, null);

                        _fieldlist.Add(FilterEnableBand);

                        cfConfig = new CommandFieldConfig()
                                    .SetDisplayName("SDR CH9 Filter En.")
                                    .SetNameID("FilterEnableCh9")
                                    .SetID("SDRFILTEREN");


                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.9", 2,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.9", 2,
                            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.9", 2,
                            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

                        _filterenablech9 = new SNMPCommandField(
                         cf, snmpRead, snmpIni, snmpFac, null, null, null);

                        _fieldlist.Add(FilterEnableCh9);

                        cfConfig = new CommandFieldConfig()
                                    .SetDisplayName("SDR CH10 Filter En.")
                                    .SetNameID("FilterEnableCh10")
                                    .SetID("SDRFILTEREN");


                        cf = new CommandField(cfConfig,
                            _deviceparameters, "---");

                        snmpRead = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.10", 2,
                          SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        snmpIni = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.10", 2,
                            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);


                        snmpFac = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.10", 2,
                            SNMPReadConfig, cf.DisplayName, -1, 2, 1500);

                        _filterenablech10 = new SNMPCommandField(
                         cf, snmpRead, snmpIni, snmpFac, null, null, null);

                        _fieldlist.Add(FilterEnableCh10);
                    }
                    break;
            }
        }

        /// <summary>
        /// Change the downlink or uplonk channel Mode
        /// Return true if the Mode has change
        /// </summary>
        /// <param name="mode">Mode to change</param>
        /// <param name="channelid">Channel ID</param>
        /// <returns></returns>
        public bool ChangeDeviceMode(DeviceMode mode, int channelid)
        {
            // Stays null when the chosen channel field was never created, which happens for
            // channels 9 and 10 on Basic.
            SNMPCommandField modetochange = null;

            // Id 0 selects the band field and ids 1 to 10 select the channel fields. Any other id
            // returns false at once without touching a field.
            switch (channelid)
            {
                // Id 0 is the band in both layouts, backed by instance 9 on Basic and instance 11
                // on CH10.
                case 0:
                    modetochange = IndepModeBand;
                    break;
                case 1:
                    modetochange = IndepModeCh1;
                    break;
                case 2:
                    modetochange = IndepModeCh2;
                    break;
                case 3:
                    modetochange = IndepModeCh3;
                    break;
                case 4:
                    modetochange = IndepModeCh4;
                    break;
                case 5:
                    modetochange = IndepModeCh5;
                    break;
                case 6:
                    modetochange = IndepModeCh6;
                    break;
                case 7:
                    modetochange = IndepModeCh7;
                    break;
                case 8:
                    modetochange = IndepModeCh8;
                    break;
                case 9:
                    modetochange = IndepModeCh9;
                    break;
                case 10:
                    modetochange = IndepModeCh10;
                    break;
                default:
                    return false;
            }


            // On Basic, ids 9 and 10 reach this test with a null field and return false.
            if (modetochange != null)
            {
                // The mode is written as its integer value in text, so a mode whose value is 2
                // becomes "2". The method returns true once the value is set, whether or not it
                // differs from the current value.
                modetochange.FieldObject.SetCommandValue(((int)mode).ToString());
                return true;
            }

            return false;

        }


        /// <summary>
        /// Get the Device Mode
        /// </summary>
        /// <param name="channelid">Downlink or uplink channel after Bypass</param>
        /// <returns></returns>
        public int GetDeviceMode(int channelid)
        {
            // Starts empty so that an unknown id, or channel 9 or 10 on Basic, leaves nothing to
            // parse and ends in -1.
            string devicemodecommand = "";
            // Ids 0 to 8 read fields that InitFields creates in both layouts, so they need no null
            // test. Ids 9 and 10 are tested because those fields exist only on CH10.
            switch (channelid)
            {
                case 0:
                    devicemodecommand = IndepModeBand.FieldObject.MomText;
                    break;
                case 1:
                    devicemodecommand = IndepModeCh1.FieldObject.MomText;
                    break;
                case 2:
                    devicemodecommand = IndepModeCh2.FieldObject.MomText;
                    break;
                case 3:
                    devicemodecommand = IndepModeCh3.FieldObject.MomText;
                    break;
                case 4:
                    devicemodecommand = IndepModeCh4.FieldObject.MomText;
                    break;
                case 5:
                    devicemodecommand = IndepModeCh5.FieldObject.MomText;
                    break;
                case 6:
                    devicemodecommand = IndepModeCh6.FieldObject.MomText;
                    break;
                case 7:
                    devicemodecommand = IndepModeCh7.FieldObject.MomText;
                    break;
                case 8:
                    devicemodecommand = IndepModeCh8.FieldObject.MomText;
                    break;
                case 9:
                    if (IndepModeCh9 != null)
                        devicemodecommand = IndepModeCh9.FieldObject.MomText;
                    break;
                case 10:
                    if (IndepModeCh10 != null)
                        devicemodecommand = IndepModeCh10.FieldObject.MomText;
                    break;
            }

            int result = 0;
            // The current text is parsed as a whole integer, and a parsed 0 is returned as a real
            // mode. Text that is not a whole number makes the method return -1, which callers can
            // tell apart from any parsed mode that is not itself -1.
            if (Int32.TryParse(devicemodecommand, out result))
                return result;

            return -1;
        }

        /// <summary>
        /// Writes the pair of values that selects a DKF mode. Band mode sets operational mode 1 and
        /// channel number 0; the 1, 2, 4, 8 and 10 channel modes set operational mode 0 with
        /// channel number 0, 1, 2, 3 or 4. For example, CHANNELMODE8 writes "0" and then "3".
        /// Operational mode is always set before channel number, and a mode not listed in the
        /// switch writes nothing.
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
            // The result is true for every input, including modes the switch does not handle.
            return true;
        }

        /// <summary>
        /// Force DKF mode to the selected target
        /// </summary>
        /// <param name="newmode">New target Mode</param>
        /// <returns></returns>
        public bool ChangeDKFMode(DKFChannelMode newmode)
        {
            // The target and counter are stored before the first write so that DkfModeForce can
            // write the same mode again during later syncs.
            _forcemode = newmode;
            // A count of 2 means the mode is written now and again after each of the next two
            // SyncData calls. The first sync writes it and leaves 1, the second writes it and
            // leaves 0, and later syncs leave the fields alone. Calling this again before the
            // count runs out replaces the target and resets the count to 2.
            _forcedkfmode = 2;
            return SetDKFMode(newmode);
        }

        /// <summary>
        /// Change the display index of all fields
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            // After construction this covers this block's fields and the uplink and downlink
            // fields appended to _fieldlist. The null test guards the case where _fieldlist has
            // not been built.
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                    item.FieldObject.DisplayIndex = newindex;
            }
        }

        /// <summary>
        /// For each field in FieldList, adds its read SNMP object without a null test, then its ini
        /// and factory objects when they exist. A call with no arguments resolves to this overload
        /// rather than the one with optional flags, because C# prefers the candidate that needs no
        /// default values filled in.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> resultlist = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                resultlist.Add(item.SNMPObject);
                // Of the fields InitFields builds, independent modes and filter values add one
                // entry each, and channel number, operational mode and filter enables add three.
                // On Basic that gives 2*3 + 9 + 9 + 9*3 = 51 entries; on CH10 it gives 2*3 + 11 +
                // 11 + 11*3 = 61.
                if (item.SNMPObjectIni != null)
                    resultlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    resultlist.Add(item.SNMPObjectFac);
            }
            return resultlist;
        }

        /// <summary>
        /// Works like the overload above, but it skips a null read object and adds ini and factory
        /// objects only when isIni and isFactory are true. With both flags false, only read objects
        /// are returned, for example 2 + 9 + 9 + 9 = 29 for the Basic fields built in InitFields.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> resultlist = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                if (item.SNMPObject != null)
                    resultlist.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null && isIni)
                    resultlist.Add(item.SNMPObjectIni);

                if (item.SNMPObjectFac != null && isFactory)
                    resultlist.Add(item.SNMPObjectFac);
            }
            return resultlist;
        }

        /// <summary>
        /// Called at the end of every SyncData. While the counter set by ChangeDKFMode is above 0,
        /// it writes the forced mode again through SetDKFMode and counts down; at 0 it does
        /// nothing.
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
        /// Sync the device info with Selected Parameters
        /// </summary>
        public override bool SyncData(bool autoRefresh = true, bool forceRefresh = false)
        {
            // This block's fields are synced first, then each link. The forced DKF mode is applied
            // last, so its command values are the last ones written in this cycle.
            foreach (SNMPCommandField item in FieldList)
                item.SyncValues(autoRefresh, forceRefresh);

            _uplink.SyncData(autoRefresh, forceRefresh);
            _downlink.SyncData(autoRefresh, forceRefresh);

            DkfModeForce();
            // Always returns true; the result does not depend on the field or link syncs.
            return true;
        }

        /// <summary>
        /// Collects the read SNMP object of each field in FieldList whose ID is not empty; the
        /// superuser and onlyconfig arguments do not change the result. Among the fields built in
        /// InitFields, channel number, operational mode, the independent modes and the filter
        /// enables set an ID, while the filter values make no SetID call.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> resultlist = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                if (item.FieldObject.ID != string.Empty)
                    resultlist.Add(item.SNMPObject);
            }

            return resultlist;
        }

    }

}
