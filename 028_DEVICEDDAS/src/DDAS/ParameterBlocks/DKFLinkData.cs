/*
 * Models one SDR link of the device as a parameter block. It maps a fixed set of SNMP objects
 * under a per-link OID prefix to display fields, and it owns nine ChannelData children: index 0
 * for the band and 1 to 8 for channels. The constructor builds the children first, then InitFields
 * creates this block's own fields, and only after that are the children's fields appended to the
 * same list. SyncData refreshes every field, then derives a connection status text and passes the
 * overdrive alarm on to each child. Mismatch, alarm, error and SNMP-list queries combine this
 * block's own results with those of the nine children.
 */
using System;
using System.Collections.Generic;
using CommonHelpers;
using MelveTro.SNMPChannel;
using MelveTro;
using EllaNix;
using CommonDeviceModules.SDR.SDRData;


namespace DEVICE_DDAS.DDAS.ParameterBlocks
{
    public class DKFLinkData : DevParamBlock
    {
        /// <summary>
        /// Chooses the OID prefix in InitFields and is passed to every ChannelData, so the block
        /// and its children always address the same link.
        /// </summary>
        private LinkID _link;
        #region DKF Data Params
        /// <summary>
        /// Own SNMP-backed fields, each assigned once in InitFields and added to _fieldlist in
        /// declaration order of InitFields, not of this list.
        /// </summary>
        private SNMPCommandField _typeDKF;
        private SNMPCommandField _serialDKF;
        private SNMPCommandField _mandateDKF;
        private SNMPCommandField _hwverDKF;
        private SNMPCommandField _cpuDKF;
        private SNMPCommandField _fpgaDKF;
        private SNMPCommandField _maxchDKF;
        private SNMPCommandField _maxbandDKF;
        private SNMPCommandField _connectedDKF;
        private SNMPCommandField _ice;
        private SNMPCommandField _uniband;
        private SNMPCommandField _isol;
        private SNMPCommandField _mhz7;
        private SNMPCommandField _timedmute;
        private SNMPCommandField _spectanal;
        private SNMPCommandField _poweroffset;
        private SNMPCommandField _inputdkfoffset;
        private SNMPCommandField _featmask;
        private SNMPCommandField _supplycurrenttDKF;
        private SNMPCommandField _tempDKF;
        private SNMPCommandField _statusDKF;
        private SNMPCommandField _overdrivestateDKF;
        private SNMPCommandField _overdrivelevelDKF;
        private SNMPCommandField _attenDKF;
        private SNMPCommandField _alcDKFen;
        private SNMPCommandField _alcDKFLevel;
        private SNMPCommandField _opmodeDKF;
        #endregion
        #region DKF Channel Params
        /// <summary>
        /// Child blocks built by the constructor; _band gets index 0 and _ch1 to _ch8 get indices 1
        /// to 8.
        /// </summary>
        private ChannelData _band;
        private ChannelData _ch1;
        private ChannelData _ch2;
        private ChannelData _ch3;
        private ChannelData _ch4;
        private ChannelData _ch5;
        private ChannelData _ch6;
        private ChannelData _ch7;
        private ChannelData _ch8;
        #endregion

        /// <summary>
        /// Derived status with no SNMP object behind it. It is never added to _fieldlist, so it is
        /// not synced, not exported and not checked by IsBlockError; only HandleDKFState writes it.
        /// </summary>
        private CommandField _dkfdisplaystatus;
        /// <summary>
        /// The base constructor runs first with the same parameters. deviceparameters may be
        /// omitted and is then passed on as null to the base and to every child.
        /// </summary>
        public DKFLinkData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null): base(parameters,deviceparameters)
        {
            // Must be set before InitFields runs, because InitFields reads _link to pick the OID
            // prefix.
            _link = link;
            // Children are created before InitFields so their FieldList values exist when they are
            // appended below.
            _band = new ChannelData(link, parameters, deviceparameters, 0);
            _ch1 = new ChannelData(link, parameters, deviceparameters, 1);
            _ch2 = new ChannelData(link, parameters, deviceparameters, 2);
            _ch3 = new ChannelData(link, parameters, deviceparameters, 3);
            _ch4 = new ChannelData(link, parameters, deviceparameters, 4);
            _ch5 = new ChannelData(link, parameters, deviceparameters, 5);
            _ch6 = new ChannelData(link, parameters, deviceparameters, 6);
            _ch7 = new ChannelData(link, parameters, deviceparameters, 7);
            _ch8 = new ChannelData(link, parameters, deviceparameters, 8);
            // InitFields replaces _fieldlist with a new list, so the channel fields can only be
            // appended after this call; appending them earlier would lose them.
            InitFields(parameters);
            // After these appends, _fieldlist holds this block's own fields first, then the band
            // fields, then CH1 to CH8 in order.
            _fieldlist.AddRange(_band.FieldList);
            _fieldlist.AddRange(_ch1.FieldList);
            _fieldlist.AddRange(_ch2.FieldList);
            _fieldlist.AddRange(_ch3.FieldList);
            _fieldlist.AddRange(_ch4.FieldList);
            _fieldlist.AddRange(_ch5.FieldList);
            _fieldlist.AddRange(_ch6.FieldList);
            _fieldlist.AddRange(_ch7.FieldList);
            _fieldlist.AddRange(_ch8.FieldList);
        }

        #region Public Properties
        public LinkID Link { get { return _link; } }
        #region DKF Data Params
        /// <summary>
        /// Read-only accessors over the fields that InitFields sets once from the constructor;
        /// callers change values through the returned objects, not by replacing them.
        /// </summary>
        public SNMPCommandField TypeDKF { get { return _typeDKF; } }
        public SNMPCommandField SerialDKF { get { return _serialDKF; } }
        public SNMPCommandField ManDateDKF { get { return _mandateDKF; } }
        public SNMPCommandField HwVerDkf { get { return _hwverDKF; } }
        public SNMPCommandField CPUDKF { get { return _cpuDKF; } }
        public SNMPCommandField FPGADKF { get { return _fpgaDKF; } }
        public SNMPCommandField MaxChDKF { get { return _maxchDKF; } }
        public SNMPCommandField MaxBandDKF { get { return _maxbandDKF; } }
        public SNMPCommandField ConnectedDKF { get { return _connectedDKF; } }
        public SNMPCommandField ICE { get { return _ice; } }
        public SNMPCommandField UniBand { get { return _uniband; } }
        public SNMPCommandField ISOL { get { return _isol; } }
        public SNMPCommandField MHz7 { get { return _mhz7; } }
        public SNMPCommandField TimedMute { get { return _timedmute; } }
        public SNMPCommandField SpectAnal { get { return _spectanal; } }
        public SNMPCommandField PowerOffset { get { return _poweroffset; } }
        public SNMPCommandField InputDKFOffset { get { return _inputdkfoffset; } }
        public SNMPCommandField FeatMask { get { return _featmask; } }
        public SNMPCommandField SupplyCurrentDKF { get { return _supplycurrenttDKF; } }
        public SNMPCommandField TempDKF { get { return _tempDKF; } }
        public SNMPCommandField StatusDKF { get { return _statusDKF; } }
        public SNMPCommandField OverdriveStateDKF { get { return _overdrivestateDKF; } }
        public SNMPCommandField OverdriveLevelDKF { get { return _overdrivelevelDKF; } }
        public SNMPCommandField AttenDKF { get { return _attenDKF; } }
        public SNMPCommandField ALCDKFEn { get { return _alcDKFen; } }
        public SNMPCommandField ALCDKFLevel { get { return _alcDKFLevel; } }
        public SNMPCommandField OpModeDKF { get { return _opmodeDKF; } }
        #endregion
        #region DKF Channel Params
        /// <summary>
        /// Exposes the child blocks directly, so callers can query or sync a single channel without
        /// going through this block.
        /// </summary>
        public ChannelData Band { get { return _band; } }
        public ChannelData CH1 { get { return _ch1; } }
        public ChannelData CH2 { get { return _ch2; } }
        public ChannelData CH3 { get { return _ch3; } }
        public ChannelData CH4 { get { return _ch4; } }
        public ChannelData CH5 { get { return _ch5; } }
        public ChannelData CH6 { get { return _ch6; } }
        public ChannelData CH7 { get { return _ch7; } }
        public ChannelData CH8 { get { return _ch8; } }
        #endregion
       
        /// <summary>
        /// Holds BOOTING, CONNECTED or NOT CONNECTED after SyncData, and keeps its "---" initial
        /// value until the first sync.
        /// </summary>
        public CommandField DKFDisplayStatus { get { return _dkfdisplaystatus; } }
        #endregion
        /// <summary>
        /// Checks only the nine children, not this block's own fields. The || chain stops at the
        /// first child that reports a mismatch, so later children are not queried.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return (_band.IsParameterMismatch() || _ch1.IsParameterMismatch() || _ch2.IsParameterMismatch() || _ch3.IsParameterMismatch() || _ch4.IsParameterMismatch() || _ch5.IsParameterMismatch() || _ch6.IsParameterMismatch() || _ch7.IsParameterMismatch() || _ch8.IsParameterMismatch());
        }
        #region Alarm Support

        /// <summary>
        /// The same list is handed to every child in the fixed order Band, CH1 to CH8. This block's
        /// own fields contribute nothing here.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            _band.RefreshAlarms(alarmlist);
            _ch1.RefreshAlarms(alarmlist);
            _ch2.RefreshAlarms(alarmlist);
            _ch3.RefreshAlarms(alarmlist);
            _ch4.RefreshAlarms(alarmlist);
            _ch5.RefreshAlarms(alarmlist);
            _ch6.RefreshAlarms(alarmlist);
            _ch7.RefreshAlarms(alarmlist);
            _ch8.RefreshAlarms(alarmlist);
        }
        #endregion

        #region FieldInit

        /// <summary>
        /// Builds every own field with the same pattern: a CommandField whose initial text is
        /// "---", an SNMPField at prefix plus suffix, and an SNMPCommandField joining the two,
        /// which is then appended to _fieldlist. Identity values use OctetString and all others use
        /// Integer32.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prepended to each SNMP field name below.
            string strtemp = "";
            // LinkID.UPLINK selects the .15.1 subtree, and every other LinkID value selects .15.5. All
            // OIDs below are relative to this prefix, so both links share one layout.
            string linkid = _link == LinkID.UPLINK ? "1.3.6.1.4.1.38142.5.1.1.1.100.15.1" : "1.3.6.1.4.1.38142.5.1.1.1.100.15.5";
            // Replaces any existing list, which is why the constructor must append the channel
            // fields after this method returns.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField field = null;
            string snmpvalue = "";
            SNMPField snmpfield = null;
            CommandFieldConfig cfg = null;

            // One SNMPConfig is built from the parameters and shared by every SNMPField of this
            // block.
            config = SNMPConfig.GetConfig(actparameters);
            cfg = new CommandFieldConfig().SetDisplayName("SDR Status");
            // The status display field is created here but, unlike the fields below, it is not
            // added to _fieldlist.
            _dkfdisplaystatus = new CommandField(cfg, _deviceparameters, "---");
            #region DKF Data fields           

            cfg = new CommandFieldConfig().SetDisplayName("SDR Type");
            field = new CommandField(cfg, _deviceparameters, "---");
            // For UPLINK this gives the OID 1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.2.0, and for any
            // other link the same path ending in .15.5.5.2.0.
            snmpvalue = linkid + ".5.2.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.OctetString, config, strtemp + field.DisplayName);

            _typeDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(TypeDKF);
            

            cfg = new CommandFieldConfig().SetDisplayName("SDR Serial");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.5.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.OctetString, config, strtemp + field.DisplayName);
            _serialDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(SerialDKF);
            
            cfg = new CommandFieldConfig().SetDisplayName("SDR Man. Date");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.10.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.OctetString, config, strtemp + field.DisplayName);
            _mandateDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ManDateDKF);

            cfg = new CommandFieldConfig().SetDisplayName("SDR HW. Ver.");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.15.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.OctetString, config, strtemp + field.DisplayName);
            _hwverDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(HwVerDkf);
            
            cfg = new CommandFieldConfig().SetDisplayName("SDR CPU Ver.");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.20.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.OctetString, config, strtemp + field.DisplayName);
            _cpuDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(CPUDKF);
            
            cfg = new CommandFieldConfig().SetDisplayName("SDR FPGA Ver.");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.25.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.OctetString, config, strtemp + field.DisplayName);
            _fpgaDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FPGADKF);

            // The .5.30 and .5.35 objects are read as Integer32, unlike the OctetString identity
            // entries before them.
            cfg = new CommandFieldConfig().SetDisplayName("SDR MAX Ch.");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.30.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _maxchDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(MaxChDKF);

            cfg = new CommandFieldConfig().SetDisplayName("SDR MAX Band");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.35.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _maxbandDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(MaxBandDKF);
            
            // HandleDKFState treats the link as connected only when this field's MomDisplayText is
            // exactly "1".
            cfg = new CommandFieldConfig().SetDisplayName("SDR Connected");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.40.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _connectedDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ConnectedDKF);
            
            // The .5.70.x subtree holds the next six Integer32 fields, at suffixes 1, 5, 10, 15,
            // 20 and 25.
            cfg = new CommandFieldConfig().SetDisplayName("SDR ICE");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.70.1.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _ice = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ICE);

            cfg = new CommandFieldConfig().SetDisplayName("SDR UNIBAND");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.70.5.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _uniband = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UniBand);

            cfg = new CommandFieldConfig().SetDisplayName("SDR ISOL");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.70.10.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _isol = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ISOL);
            
            cfg = new CommandFieldConfig().SetDisplayName("SDR 7MHz");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.70.15.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _mhz7 = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(MHz7);

            cfg = new CommandFieldConfig().SetDisplayName("SDR Timed Mute");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.70.20.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _timedmute = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(TimedMute);
            
            cfg = new CommandFieldConfig().SetDisplayName("SDR Spec. Anal.");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".5.70.25.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _spectanal = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(SpectAnal);
            
            // The objects from here on sit under .10.x. Unit strings are attached only to current,
            // temperature and overdrive level.
            cfg = new CommandFieldConfig().SetDisplayName("SDR Supply Current")
                .SetUnit("A");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".10.1.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _supplycurrenttDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(SupplyCurrentDKF);
            
            cfg = new CommandFieldConfig().SetDisplayName("SDR Temperature")
                .SetUnit("°C");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".10.5.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _tempDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(TempDKF);
            
            // This display name is also used for _dkfdisplaystatus, but the two fields are
            // separate. HandleDKFState parses this one's MomText as an integer.
            cfg = new CommandFieldConfig().SetDisplayName("SDR Status");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".10.10.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _statusDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(StatusDKF);
            
            // The value converter turns the raw reading into display text, and the alarm converter
            // sets FieldObject.IsAlarm. SyncData later forwards that IsAlarm to every channel.
            cfg = new CommandFieldConfig().SetDisplayName("SDR Overdrive State")
                .SetFieldValueConverter(DDASParameters.InOverdriveConverter)
                .SetFieldAlarmConverter(DDASParameters.OverdriveAlarmConverter)
                 ;
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".10.15.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _overdrivestateDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(OverdriveStateDKF);            

            cfg = new CommandFieldConfig().SetDisplayName("SDR Overdrive Level")
               .SetUnit("dB")
                ;
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".10.16.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _overdrivelevelDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(OverdriveLevelDKF);
            
            // The objects from here on sit in the .15.x subtree. The value OID ends in .2.1, with
            // neighbouring .3.1 and .4.1 objects.
            cfg = new CommandFieldConfig().SetDisplayName("SDR Attenuator");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".15.1.1.2.1";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            // snmpactive and snmpfactory are declared here and reassigned for the two ALC fields
            // that follow.
            SNMPField snmpactive = new SNMPField(linkid + ".15.1.1.3.1", SnmpType.Integer32, config, strtemp + field.DisplayName);
            SNMPField snmpfactory = new SNMPField(linkid + ".15.1.1.4.1", SnmpType.Integer32, config, strtemp + field.DisplayName);
            _attenDKF = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(AttenDKF);

            // Gets ID "MUTE", so GetFieldConfig includes this field.
            cfg = new CommandFieldConfig().SetDisplayName("SDR ALC En.")
                .SetID("MUTE");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".15.3.1.2.1";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            snmpactive = new SNMPField(linkid + ".15.3.1.3.1", SnmpType.Integer32, config, strtemp + field.DisplayName);
            snmpfactory = new SNMPField(linkid + ".15.3.1.4.1", SnmpType.Integer32, config, strtemp + field.DisplayName);
            _alcDKFen = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(ALCDKFEn);
            
            // Gets ID "ALC". Its value, active and factory objects sit at .5.1, .6.1 and .7.1.
            cfg = new CommandFieldConfig().SetDisplayName("SDR ALC Level")
                .SetID("ALC");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".15.3.1.5.1";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            snmpactive = new SNMPField(linkid + ".15.3.1.6.1", SnmpType.Integer32, config, strtemp + field.DisplayName);
            snmpfactory = new SNMPField(linkid + ".15.3.1.7.1", SnmpType.Integer32, config, strtemp + field.DisplayName);
            // This is the only own field built with all three SNMP objects, so in GetSNMPFields it
            // can contribute its Ini and Fac objects as well as its value object.
            _alcDKFLevel = new SNMPCommandField(field, snmpfield, snmpactive, snmpfactory);
            _fieldlist.Add(ALCDKFLevel);

            // The three .15.100.x objects follow. The two offsets get IDs and are therefore
            // included by GetFieldConfig.
            cfg = new CommandFieldConfig().SetDisplayName("SDR Power Offset")
                .SetID("DKFOFFSETPOWER");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".15.100.5.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _poweroffset = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(PowerOffset);

            cfg = new CommandFieldConfig().SetDisplayName("SDR Input Offset")
                .SetID("DKFOFFSETINPUT");
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".15.100.10.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _inputdkfoffset = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(InputDKFOffset);

            // No SetID here, unlike the two offset fields just above.
            cfg = new CommandFieldConfig().SetDisplayName("SDR FEAT");                
            field = new CommandField(cfg, _deviceparameters, "---");
            snmpvalue = linkid + ".15.100.15.0";
            snmpfield = new SNMPField(snmpvalue, SnmpType.Integer32, config, strtemp + field.DisplayName);
            _featmask = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FeatMask);
            #endregion


        }
        #endregion FieldInit

        /// <summary>
        /// Returns the base FieldList; the constructor fills _fieldlist with this block's fields
        /// followed by every channel's fields.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Builds a flat list: for each field in FieldList it adds the value object, then the Ini
        /// and Fac objects when they are not null, and then each child's own GetSNMPFields output
        /// from Band to CH8. For example, a field with all three objects adds three entries, and
        /// one with only a value object adds one.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                ret.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) ret.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) ret.Add(field.SNMPObjectFac);
            }
            ret.AddRange(_band.GetSNMPFields());
            ret.AddRange(_ch1.GetSNMPFields());
            ret.AddRange(_ch2.GetSNMPFields());
            ret.AddRange(_ch3.GetSNMPFields());
            ret.AddRange(_ch4.GetSNMPFields());
            ret.AddRange(_ch5.GetSNMPFields());
            ret.AddRange(_ch6.GetSNMPFields());
            ret.AddRange(_ch7.GetSNMPFields());
            ret.AddRange(_ch8.GetSNMPFields());
            return ret;
        }

        #region Sync Data
        /// <summary>
        /// The order of steps matters. Fields and children are synced first, then HandleDKFState
        /// reads the fresh connected and status values, and only then is the overdrive alarm
        /// forwarded. Moving HandleDKFState or AddLinkState above the sync would make them use the
        /// previous cycle's data.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Passes both flags through to every field in FieldList unchanged.
            foreach (SNMPCommandField sf in FieldList)
                sf.SyncValues(autorefresh, forcerefresh);
            // Each child is also asked to sync itself, with the same flags.
            _band.SyncData(autorefresh,forcerefresh);
            _ch1.SyncData(autorefresh, forcerefresh);
            _ch2.SyncData(autorefresh, forcerefresh);
            _ch3.SyncData(autorefresh, forcerefresh);
            _ch4.SyncData(autorefresh, forcerefresh);
            _ch5.SyncData(autorefresh, forcerefresh);
            _ch6.SyncData(autorefresh, forcerefresh);
            _ch7.SyncData(autorefresh, forcerefresh);
            _ch8.SyncData(autorefresh, forcerefresh);
            HandleDKFState();
            // The single overdrive alarm of this link goes to all nine children, so an overdrive
            // on the link shows up on every channel.
            _band.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);
            _ch1.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);
            _ch2.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);
            _ch3.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);
            _ch4.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);
            _ch5.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);
            _ch6.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);
            _ch7.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);
            _ch8.AddLinkState(_overdrivestateDKF.FieldObject.IsAlarm);

                  
            // Always returns true, whatever the individual field and child syncs reported.
            return true;

        }
        #endregion

        #region Configuration Support

        /// <summary>
        /// Only fields whose FieldObject.ID differs from string.Empty are returned, and only their
        /// value SNMPObject, not the Ini or Fac objects. Among this block's own fields, SetID is
        /// called for ALC En, ALC Level, Power Offset and Input Offset.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> flds = new List<object>();
            foreach (SNMPCommandField sf in FieldList)
            {
                if (sf.FieldObject.ID != string.Empty)
                    flds.Add(sf.SNMPObject);
            }
            return flds;
        }

        #endregion  Configuration Support
        #region Status Monitor Control
        /// <summary>
        /// Derives a three-state display from two synced fields. If ConnectedDKF shows exactly "1",
        /// the StatusDKF integer decides between BOOTING (alarm level 1) and CONNECTED (level 0);
        /// any other text, including " 1" or "01", gives NOT CONNECTED (level 2).
        /// </summary>
        private void HandleDKFState()
        {
            if (ConnectedDKF.FieldObject.MomDisplayText == "1")
            {
            
                int val = 0;
                // int.TryParse leaves val at 0 when MomText is not a number. For example, "---"
                // before the first read yields 0, so the CONNECTED branch is taken.
                int.TryParse(StatusDKF.FieldObject.MomText, out val);
                // Chooses BOOTING when HelperClass.BitFromInt32 reports bit index 0 of the parsed
                // status.
                if (HelperClass.BitFromInt32(val, 0))
                {
                    DKFDisplayStatus.SetMomValue("BOOTING", false, false, true);
                    DKFDisplayStatus.SetAlarmLevel(1);
                }
                else
                {
                    DKFDisplayStatus.SetMomValue("CONNECTED", false, false, true);
                    DKFDisplayStatus.SetAlarmLevel(0);
                }

            }
            else
            {
                DKFDisplayStatus.SetMomValue("NOT CONNECTED", false, false, true);
                DKFDisplayStatus.SetAlarmLevel(2);
            }
        }
        #endregion
        /// <summary>
        /// Scans every entry of _fieldlist without stopping early, so any nonzero IsAlarm makes ret
        /// true. It then ORs in each child's IsBlockError, left to right, stopping at the first
        /// true.
        /// </summary>
        public override bool IsBlockError()
        {
            bool ret = false;
            // Iterates _fieldlist, which also holds the children's fields appended by the
            // constructor, and not _dkfdisplaystatus, so the connection state alone does not set
            // an error here.
            foreach (SNMPCommandField field in _fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0)
                    ret = true;
            }
            return ret || _band.IsBlockError() || _ch1.IsBlockError() || _ch2.IsBlockError() || _ch3.IsBlockError() || _ch4.IsBlockError() || _ch5.IsBlockError() || _ch6.IsBlockError() || _ch7.IsBlockError() || _ch8.IsBlockError();
        }
    }

}
