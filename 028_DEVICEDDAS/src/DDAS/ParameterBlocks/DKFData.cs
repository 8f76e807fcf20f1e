/*
 * Models one parameter block that reads and writes a remote device's filter and channel settings
 * over SNMP, and combines its own fields with an uplink and a downlink sub-block. The constructor
 * builds the two link blocks, creates the block's own SNMP fields in InitFields, and appends the
 * link fields to the same field list so that display index changes and alarm scans reach them too.
 * It also attaches each shared filter-enable field to the matching uplink and downlink channel.
 * SyncData refreshes every field and both links, then re-applies a mode chosen through
 * ChangeDKFMode for two more sync passes. Per-channel modes are written with ChangeDeviceMode and
 * read back with GetDeviceMode, using channel ids 1 to 8 and 0 or 9 for the band.
 */
using EllaNix;
using CommonHelpers;
using MelveTro;
using MelveTro.SNMPChannel;
using System.Collections.Generic;
using System;

namespace DEVICE_DDAS.DDAS.ParameterBlocks
{
    /// <summary>
    /// Exposes each SNMP field through a read-only property. The fields are created in InitFields,
    /// which runs inside the constructor, so the properties are set once construction finishes.
    /// </summary>
    public class DKFData : DevParamBlock
    {
        /// <summary>
        /// Counts how many more SyncData passes will re-apply _forcemode. ChangeDKFMode sets it to
        /// 2 and DkfModeForce lowers it by one on each pass until it reaches 0.
        /// </summary>
        int _forcedkfmode;
        /// <summary>
        /// Holds the mode last passed to ChangeDKFMode, which DkfModeForce writes again while
        /// _forcedkfmode is above zero.
        /// </summary>
        DKFChannelMode _forcemode;

        /// <summary>
        /// Uplink and downlink sub-blocks, built with the same parameters as this block. Their
        /// fields are added to _fieldlist in the constructor, and their own sync and error checks
        /// are also called from SyncData and IsBlockError.
        /// </summary>
        DKFLinkData _uplink;
        public DKFLinkData UpLink
        {
            get { return _uplink; }
        }
        DKFLinkData _downlink;
        public DKFLinkData DownLink
        {
            get { return _downlink; }
        }
        /// <summary>
        /// Operational mode and channel number are written together by SetDKFMode, and each is
        /// backed by three SNMP objects created in InitFields.
        /// </summary>
        SNMPCommandField _operationalmode;
        public SNMPCommandField OperationalMode
        {
            get { return _operationalmode; }
        }
        SNMPCommandField _channelnumber;
        public SNMPCommandField ChannelNumber
        {
            get { return _channelnumber; }
        }
        /// <summary>
        /// One independent-mode field for each channel 1 to 8 plus the band. ChangeDeviceMode and
        /// GetDeviceMode choose among them by channel id.
        /// </summary>
        SNMPCommandField _indepmodeCh1;
        public SNMPCommandField IndepModeCh1
        {
            get { return _indepmodeCh1; }
        }
        SNMPCommandField _indepmodeCh2;
        public SNMPCommandField IndepModeCh2
        {
            get { return _indepmodeCh2; }
        }
        SNMPCommandField _indepmodeCh3;
        public SNMPCommandField IndepModeCh3
        {
            get { return _indepmodeCh3; }
        }
        SNMPCommandField _indepmodeCh4;
        public SNMPCommandField IndepModeCh4
        {
            get { return _indepmodeCh4; }
        }
        SNMPCommandField _indepmodeCh5;
        public SNMPCommandField IndepModeCh5
        {
            get { return _indepmodeCh5; }
        }
        SNMPCommandField _indepmodeCh6;
        public SNMPCommandField IndepModeCh6
        {
            get { return _indepmodeCh6; }
        }
        SNMPCommandField _indepmodeCh7;
        public SNMPCommandField IndepModeCh7
        {
            get { return _indepmodeCh7; }
        }
        SNMPCommandField _indepmodeCh8;
        public SNMPCommandField IndepModeCh8
        {
            get { return _indepmodeCh8; }
        }
        SNMPCommandField _indepmodeBand;
        public SNMPCommandField IndepModeBand
        {
            get { return _indepmodeBand; }
        }
        /// <summary>
        /// Filter-enable fields for the band and for channels 1 to 8. Each one is shared by the
        /// uplink and downlink channel of the same number through AddFilterEnable in the
        /// constructor.
        /// </summary>
        SNMPCommandField _filterenableband;
        public SNMPCommandField FilterEnableBand
        {
            get { return _filterenableband; }
        }
        SNMPCommandField _filterenablech1;
        public SNMPCommandField FilterEnableCh1
        {
            get { return _filterenablech1; }
        }
        SNMPCommandField _filterenablech2;
        public SNMPCommandField FilterEnableCh2
        {
            get { return _filterenablech2; }
        }
        SNMPCommandField _filterenablech3;
        public SNMPCommandField FilterEnableCh3
        {
            get { return _filterenablech3; }
        }
        SNMPCommandField _filterenablech4;
        public SNMPCommandField FilterEnableCh4
        {
            get { return _filterenablech4; }
        }
        SNMPCommandField _filterenablech5;
        public SNMPCommandField FilterEnableCh5
        {
            get { return _filterenablech5; }
        }
        SNMPCommandField _filterenablech6;
        public SNMPCommandField FilterEnableCh6
        {
            get { return _filterenablech6; }
        }
        SNMPCommandField _filterenablech7;
        public SNMPCommandField FilterEnableCh7
        {
            get { return _filterenablech7; }
        }
        SNMPCommandField _filterenablech8;
        public SNMPCommandField FilterEnableCh8
        {
            get { return _filterenablech8; }
        }
        /// <summary>
        /// Filter fields for the band and for channels 1 to 8. Their values pass through
        /// DDASParameters.OutFilterDataConverter, which is given to each one in InitFields.
        /// </summary>
        SNMPCommandField _bandfilter;
        public SNMPCommandField BandFilter
        {
            get { return _bandfilter; }
        }
        SNMPCommandField _ch1filter;
        public SNMPCommandField CH1Filter
        {
            get { return _ch1filter; }
        }
        SNMPCommandField _ch2filter;
        public SNMPCommandField CH2Filter
        {
            get { return _ch2filter; }
        }
        SNMPCommandField _ch3filter;
        public SNMPCommandField CH3Filter
        {
            get { return _ch3filter; }
        }
        SNMPCommandField _ch4filter;
        public SNMPCommandField CH4Filter
        {
            get { return _ch4filter; }
        }
        SNMPCommandField _ch5filter;
        public SNMPCommandField CH5Filter
        {
            get { return _ch5filter; }
        }
        SNMPCommandField _ch6filter;
        public SNMPCommandField CH6Filter
        {
            get { return _ch6filter; }
        }
        SNMPCommandField _ch7filter;
        public SNMPCommandField CH7Filter
        {
            get { return _ch7filter; }
        }
        SNMPCommandField _ch8filter;
        public SNMPCommandField CH8Filter
        {
            get { return _ch8filter; }
        }

        /// <summary>
        /// Plain CommandField with no SNMP object, and it is never added to _fieldlist. Syncing,
        /// alarm scans, display index changes and the SNMP field lists therefore all skip it.
        /// </summary>
        CommandField _selectedchannelindex;
        public CommandField SelectedChannelIndex
        {
            get { return _selectedchannelindex; }
        }


        /// <summary>
        /// The order of the steps matters: the links must exist before their FieldList is read, and
        /// InitFields must run before the links' fields are appended, because InitFields replaces
        /// _fieldlist with a new list and would drop anything added earlier.
        /// </summary>
        public DKFData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Both links get the same parameter dictionary and device parameters and differ only
            // in their LinkID.
            _uplink = new DKFLinkData(LinkID.UPLINK, parameters, deviceparameters);
            _downlink = new DKFLinkData(LinkID.DOWNLINK, parameters, deviceparameters);
            // Creates this block's 29 own fields in _fieldlist: channel number, operational mode,
            // nine independent-mode fields, nine filter fields and nine filter-enable fields.
            InitFields(parameters);
            // After these two calls, _fieldlist holds the own fields first, then the uplink
            // fields, then the downlink fields.
            _fieldlist.AddRange(_uplink.FieldList);
            _fieldlist.AddRange(_downlink.FieldList);
            // Each filter-enable field is handed to both links for the same channel. One value,
            // such as FilterEnableCh3, therefore serves UpLink.CH3 and DownLink.CH3 alike. These
            // calls need the fields that InitFields has just created.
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
        }


        /// <summary>
        /// Reports a mismatch when a checked field's MomDisplayText differs from its MomText, or
        /// when either link reports one.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            // Only the operational mode, the channel number and the nine filter-enable fields are
            // compared here. The independent-mode and filter fields of this block are left out,
            // and the link fields are checked only through the links' own IsParameterMismatch.
            if (OperationalMode.FieldObject.MomDisplayText != OperationalMode.FieldObject.MomText ||
                ChannelNumber.FieldObject.MomDisplayText != ChannelNumber.FieldObject.MomText ||
                FilterEnableCh1.FieldObject.MomDisplayText != (FilterEnableCh1.FieldObject.MomText) ||
                FilterEnableCh2.FieldObject.MomDisplayText != (FilterEnableCh2.FieldObject.MomText) ||
                FilterEnableCh3.FieldObject.MomDisplayText != (FilterEnableCh3.FieldObject.MomText) ||
                FilterEnableCh4.FieldObject.MomDisplayText != (FilterEnableCh4.FieldObject.MomText) ||
                FilterEnableCh5.FieldObject.MomDisplayText != (FilterEnableCh5.FieldObject.MomText) ||
                FilterEnableCh6.FieldObject.MomDisplayText != (FilterEnableCh6.FieldObject.MomText) ||
                FilterEnableCh7.FieldObject.MomDisplayText != (FilterEnableCh7.FieldObject.MomText) ||
                FilterEnableCh8.FieldObject.MomDisplayText != (FilterEnableCh8.FieldObject.MomText) ||
                FilterEnableBand.FieldObject.MomDisplayText != (FilterEnableBand.FieldObject.MomText) ||
                _uplink.IsParameterMismatch() || _downlink.IsParameterMismatch())
                return true;

            return false;
        }
        /// <summary>
        /// Any field in _fieldlist whose IsAlarm is not NoAlarm makes the whole block report
        /// an error. When such a field is found, the link checks are skipped by the short-circuit
        /// of ||.
        /// </summary>
        public override bool IsBlockError()
        {
            // The loop checks every entry without stopping at the first alarm. Because _fieldlist
            // also holds the link fields appended in the constructor, an alarm on a link field is
            // already caught here before the link checks run.
            bool alarm = false;
            // Each entry is cast to SNMPCommandField. This works because InitFields and the
            // constructor only add SNMPCommandField instances and the links' field lists.
            foreach (SNMPCommandField param in _fieldlist)
                if (param.FieldObject.IsAlarm != (int)FieldAlarmLevel.NoAlarm)
                    alarm = true;

            return alarm ||
                    _uplink.IsBlockError() ||
                    _downlink.IsBlockError();
        }
        public override void RefreshAlarms(List<bool> alarmlist)
        { }

        /// <summary>
        /// Builds this block's fields from the parameter dictionary. It is called by the
        /// constructor after the links exist, and it must not append to an existing list, because
        /// the constructor adds the link fields only after it returns.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Starting from a fresh list means that calling InitFields again would drop the link
            // fields that the constructor appended.
            _fieldlist = new List<SNMPCommandField>();
            // One SNMPConfig, read from the same parameters, is shared by every SNMPField created
            // below.
            SNMPConfig snmp = SNMPConfig.GetConfig(actparameters);

            // Only a display name and a default text of "---" are set here. No ID or SNMP object
            // is attached.
            _selectedchannelindex = new CommandField(
                                        new CommandFieldConfig().
                                        SetDisplayName("Selected Channel"),
                                        _deviceparameters, "---");
            // Every CommandField in this method uses "---" as its third argument. The fields
            // differ in display name and, where set, in ID.
            CommandField param1 = new CommandField(
                                    new CommandFieldConfig().
                                    SetDisplayName("SDR CH. Number").
                                    SetID("DKFCHANNELNUMBER"),
                                    _deviceparameters, "---");
//        SDR CH. Number OID = .1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.2
            SNMPField fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.2.1", 2, snmp, param1.DisplayName,-1, 2, 1500);
            // The three SNMP objects of the channel number share the row index .1 and differ only
            // in the column arc before it: .2, .3 and .4.
            SNMPField fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.3.1", 2, snmp, param1.DisplayName, -1, 2, 1500);
            SNMPField fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.4.1", 2, snmp, param1.DisplayName,-1, 2, 1500);
            // Three SNMP objects go into the first three object slots and the remaining three
            // arguments are null. The operational mode and the filter-enable fields use the same
            // shape.
            _channelnumber = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3,null,null,null);
            // The field is added through its property, which returns the object assigned on the
            // line just before, so the order of these two lines must stay as it is.
            _fieldlist.Add(ChannelNumber);

            // The operational mode repeats the channel number pattern under a different table. Its
            // three OIDs end in .2.1, .3.1 and .4.1.
            CommandField param2 = new CommandField(
                                    new CommandFieldConfig().
                                    SetDisplayName("SDR Op. Mode").
                                    SetID("DKFOPMODE"),
                                    _deviceparameters, "---");
//        SDR Op. Mode OID = 1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.2
            fieldobj1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.2.1", 2, snmp, param2.DisplayName,-1, 2, 1500);
            fieldobj2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.3.1", 2, snmp, param2.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.4.1", 2, snmp, param2.DisplayName,-1, 2, 1500);
            // SetDKFMode writes "0" or "1" into this field's command value.
            _operationalmode = new SNMPCommandField(param2,fieldobj1,fieldobj2,fieldobj3,null,null,null);
            _fieldlist.Add(OperationalMode);

            // All nine independent-mode fields are given the same ID, "SDRINDEPMODE", and differ
            // in display name and in the last OID arc.
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode CH1").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            // The last arc is the channel index: 1 to 8 for CH1 to CH8 and 9 for the band.
            // ChangeDeviceMode and GetDeviceMode map channel id 9 to the band in the same way.
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.1", 2, snmp, param1.DisplayName, -1, 2, 1500);
            // Each independent-mode field has only one SNMP object. Every other argument slot is
            // null.
            _indepmodeCh1 = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeCh1);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode CH2").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.2", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _indepmodeCh2 = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeCh2);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode CH3").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.3", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _indepmodeCh3 = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeCh3);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode CH4").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.4", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _indepmodeCh4 = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeCh4);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode CH5").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.5", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _indepmodeCh5 = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeCh5);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode CH6").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.6", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _indepmodeCh6 = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeCh6);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode CH7").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.7", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _indepmodeCh7 = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeCh7);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode CH8").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.8", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _indepmodeCh8 = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeCh8);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("DKF Indep. Mode BAND").
                            SetID("SDRINDEPMODE"),
                            _deviceparameters, "---");
            // Index 9 is the band entry of this table. Channel ids 9 and 0 both select this field
            // in ChangeDeviceMode and GetDeviceMode.
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.9", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _indepmodeBand = new SNMPCommandField(param1, fieldobj1, null, null, null, null, null);
            _fieldlist.Add(IndepModeBand);

            // The filter fields are built without SetID. GetFieldConfig filters on ID, so whether
            // these fields appear there depends on the ID that CommandFieldConfig gives by
            // default.
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH1 Filter"),
                            _deviceparameters, "---");
//        SDR CH1 Filter OID = 1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.1
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.1", 4, snmp, param1.DisplayName, -1, 2, 1500);
            // The filter fields use 4 as the second SNMPField argument, where every other field in
            // this method uses 2. They also pass OutFilterDataConverter in the last argument slot.
            _ch1filter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(CH1Filter);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH2 Filter"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.2", 4, snmp, param1.DisplayName, -1, 2, 1500);
            _ch2filter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(CH2Filter);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH3 Filter"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.3", 4, snmp, param1.DisplayName, -1, 2, 1500);
            _ch3filter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(CH3Filter);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH4 Filter"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.4", 4, snmp, param1.DisplayName, -1, 2, 1500);
            _ch4filter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(CH4Filter);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH5 Filter"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.5", 4, snmp, param1.DisplayName, -1, 2, 1500);
            _ch5filter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(CH5Filter);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH6 Filter"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.6", 4, snmp, param1.DisplayName, -1, 2, 1500);
            _ch6filter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(CH6Filter);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH7 Filter"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.7", 4, snmp, param1.DisplayName, -1, 2, 1500);
            _ch7filter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(CH7Filter);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH8 Filter"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.8", 4, snmp, param1.DisplayName, -1, 2, 1500);
            _ch8filter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(CH8Filter);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR Band Filter"),
                            _deviceparameters, "---");
            // The band filter again uses index 9, after CH1 to CH8 at 1 to 8.
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.9", 4, snmp, param1.DisplayName, -1, 2, 1500);
            _bandfilter = new SNMPCommandField(param1, fieldobj1, null, null, null, null, DDASParameters.OutFilterDataConverter);
            _fieldlist.Add(BandFilter);

            // The filter-enable fields share the ID "SDRFILTEREN" and have three SNMP objects
            // each. The columns .2, .3 and .4 are combined with a channel index from 1 to 9.
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH1 Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.1", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.1", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.1", 2, snmp, param1.DisplayName, -1, 2, 1500);
            // These fields are the ones the constructor later attaches to both links through
            // AddFilterEnable, so they must already exist when InitFields returns.
            _filterenablech1 = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableCh1);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH2 Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.2", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.2", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.2", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _filterenablech2 = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableCh2);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH3 Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.3", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.3", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.3", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _filterenablech3 = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableCh3);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH4 Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.4", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.4", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.4", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _filterenablech4 = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableCh4);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH5 Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.5", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.5", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.5", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _filterenablech5 = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableCh5);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH6 Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.6", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.6", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.6", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _filterenablech6 = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableCh6);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH7 Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.7", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.7", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.7", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _filterenablech7 = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableCh7);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR CH8 Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.8", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.8", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.8", 2, snmp, param1.DisplayName, -1, 2, 1500);
            _filterenablech8 = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableCh8);
            param1 = new CommandField(
                            new CommandFieldConfig().
                            SetDisplayName("SDR Band Filter En.").
                            SetID("SDRFILTEREN"),
                            _deviceparameters, "---");
            fieldobj1 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.9", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj2 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.9", 2, snmp, param1.DisplayName, -1, 2, 1500);
            fieldobj3 = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.9", 2, snmp, param1.DisplayName, -1, 2, 1500);
            // The band filter-enable field is created last, and the band filter of each link is
            // tied to it in the constructor.
            _filterenableband = new SNMPCommandField(param1, fieldobj1, fieldobj2, fieldobj3, null, null, null);
            _fieldlist.Add(FilterEnableBand);
        }

        /// <summary>
        /// Writes the numeric value of mode as a decimal string into the command value of the
        /// independent-mode field for channelid. For example, a mode whose integer value is 3 on
        /// channel 5 sets IndepModeCh5 to "3". The method returns true when a field was chosen and
        /// false for unknown ids.
        /// </summary>
        public bool ChangeDeviceMode(DeviceMode mode, int channelid)
        {
            SNMPCommandField snmpobj = null;
            switch (channelid)
            {
                case 1:
                    snmpobj = IndepModeCh1;
                    break;
                case 2:
                    snmpobj = IndepModeCh2;
                    break;
                case 3:
                    snmpobj = IndepModeCh3;
                    break;
                case 4:
                    snmpobj = IndepModeCh4;
                    break;
                case 5:
                    snmpobj = IndepModeCh5;
                    break;
                case 6:
                    snmpobj = IndepModeCh6;
                    break;
                case 7:
                    snmpobj = IndepModeCh7;
                    break;
                case 8:
                    snmpobj = IndepModeCh8;
                    break;
                // Channel ids 0 and 9 both select the band field, so callers can address the band
                // either way.
                case 9:
                case 0:
                    snmpobj = IndepModeBand;
                    break;
                // Ids outside 0 to 9, such as -1 or 10, return false right away and nothing is
                // written.
                default:
                    return false;
            }
            if (snmpobj != null)
            {
                // Only the pending command value is set here. The change takes effect through
                // whatever the field does with that value during later syncing.
                snmpobj.FieldObject.SetCommandValue(((int)mode).ToString());
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the last value received, MomText, from the independent-mode field for channelid
        /// and parses it as an integer. It returns -1 when the id is unknown or the text is not a
        /// whole number.
        /// </summary>
        public int GetDeviceMode(int channelid)
        {
            int retval;
            string value = "";

            switch (channelid)
            {
                case 1:
                    value = IndepModeCh1.FieldObject.MomText;
                    break;
                case 2:
                    value = IndepModeCh2.FieldObject.MomText;
                    break;
                case 3:
                    value = IndepModeCh3.FieldObject.MomText;
                    break;
                case 4:
                    value = IndepModeCh4.FieldObject.MomText;
                    break;
                case 5:
                    value = IndepModeCh5.FieldObject.MomText;
                    break;
                case 6:
                    value = IndepModeCh6.FieldObject.MomText;
                    break;
                case 7:
                    value = IndepModeCh7.FieldObject.MomText;
                    break;
                case 8:
                    value = IndepModeCh8.FieldObject.MomText;
                    break;
                case 9:
                case 0:
                    value = IndepModeBand.FieldObject.MomText;
                    break;
                // An unknown channel id leaves value as the empty string, so the TryParse below
                // fails and the method returns -1.
                default:
                    break;
            }
            // Text such as "---" or any non-numeric reply also fails to parse and gives -1, so -1
            // cannot be told apart from an unknown channel id.
            if (Int32.TryParse(value, out retval))
            {
                return retval;
            }
            return -1;
        }
        /// <summary>
        /// Turns a DKFChannelMode into a pair of command values: the operational mode is "1" for
        /// band mode and "0" for the channel modes. The channel number goes 0, 1, 2, 3 for 1, 2, 4
        /// and 8 channels, so 8 channels map to "3" because 2 to the power of 3 is 8.
        /// </summary>
        bool SetDKFMode(DKFChannelMode newmode)
        {
            switch (newmode)
            {
                // Band mode also resets the channel number to "0", the same value used for a
                // single channel.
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

                // CHANNELMODE4 maps to "2", following the same power-of-two step as the other
                // channel modes.
                case DKFChannelMode.CHANNELMODE4:
                    _operationalmode.FieldObject.SetCommandValue("0");
                    _channelnumber.FieldObject.SetCommandValue("2");
                    break;
                case DKFChannelMode.CHANNELMODE8:
                    _operationalmode.FieldObject.SetCommandValue("0");
                    _channelnumber.FieldObject.SetCommandValue("3");
                    break;
                // Any other enum value writes nothing and still reaches the return below.
                default:
                    break;
            }


            // The method reports true for every input, including values that wrote nothing, so a
            // caller of ChangeDKFMode cannot detect an unmapped mode from its result.
            return true;
        }
        /// <summary>
        /// Applies newmode at once and records it so that the next two SyncData calls write it
        /// again. After ChangeDKFMode(CHANNELMODE8), the values "0" and "3" are set now, once in
        /// the first sync (counter 2 to 1) and once in the second (1 to 0). From the third sync on,
        /// they are no longer forced.
        /// </summary>
        public bool ChangeDKFMode(DKFChannelMode newmode)
        {
            // Storing the mode before setting the counter means DkfModeForce always finds a
            // matching mode once _forcedkfmode is above zero.
            _forcemode = newmode;
            // A new call restarts the count at 2 even if an earlier forced mode still had passes
            // left, so the latest mode wins.
            _forcedkfmode = 2;
            return SetDKFMode(newmode);
        }
        /// <summary>
        /// Sets the same DisplayIndex on every field in _fieldlist, including the uplink and
        /// downlink fields appended in the constructor. _selectedchannelindex is not in the list
        /// and keeps its own index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        /// <summary>
        /// Gathers the SNMP objects of all fields into one flat list. Each field adds its
        /// SNMPObject and then adds SNMPObjectIni and SNMPObjectFac only when they are not null, so
        /// one field gives one to three entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> retval = new List<object>();
            foreach (SNMPCommandField param in FieldList)
            {
                // SNMPObject is added without a null check, unlike the two optional objects below
                // it.
                retval.Add(param.SNMPObject);
                if (param.SNMPObjectIni != null)
                    retval.Add(param.SNMPObjectIni);
                if (param.SNMPObjectFac != null)
                    retval.Add(param.SNMPObjectFac);
            }
            return retval;
        }
        /// <summary>
        /// Called at the end of each SyncData. While the counter is above zero, it writes
        /// _forcemode again and lowers the counter, so a mode set through ChangeDKFMode is repeated
        /// for exactly two sync passes.
        /// </summary>
        void DkfModeForce()
        {
            // With the counter at 0, which it is from construction until ChangeDKFMode is first
            // called, nothing is written.
            if (_forcedkfmode > 0)
            {
                SetDKFMode(_forcemode);
                _forcedkfmode--;
            }

        }
        /// <summary>
        /// Syncs every field in FieldList, then each link through its own SyncData, and only then
        /// re-applies any forced mode. This order leaves the forced command values as the last ones
        /// set during the pass. The method always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Both flags are passed through unchanged to each field and to each link.
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            _uplink.SyncData(autorefresh, forcerefresh);
            _downlink.SyncData(autorefresh, forcerefresh);
            // Has to stay after the field syncs so that each call uses up exactly one of the two
            // forced passes counted from ChangeDKFMode.
            DkfModeForce();
            return true;
        }
        /// <summary>
        /// Returns the SNMPObject of each field in FieldList whose ID differs from String.Empty.
        /// The superuser and onlyconfig arguments do not change the result.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retval = new List<object>();
            foreach (SNMPCommandField param in FieldList)
            {
                // Only the main SNMPObject is returned for a matching field. Unlike GetSNMPFields,
                // it leaves out the optional SNMPObjectIni and SNMPObjectFac objects.
                if (param.FieldObject.ID != String.Empty)
                    retval.Add(param.SNMPObject);
            }
            return retval;
        }


    }
}
