/*
 * Models one downlink amplifier module as a block of SNMPCommandField entries, each pairing a
 * display-side CommandField with either one SNMP OID for a read-only status value or three OIDs
 * for a settable value. The constructor hands the parameters to the base class and then InitFields
 * builds every field in a fixed order and fills _fieldlist. The remaining members work over
 * _fieldlist, FieldList or the named properties. RefreshAlarms pushes alarm flags computed
 * elsewhere into some of the fields, IsBlockError and IsParameterMismatch derive the block's
 * status from field state, and GetSNMPFields and GetFieldConfig give callers the SNMP objects to
 * poll or configure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SmallUCLibrary;
using CommonHelpers;
using MelveTro;
using EllaNix;
using System.ComponentModel;
using System.Reflection;
using MelveTro.SNMPChannel;

namespace DEVICE_BRTF22
{
    /// <summary>
    /// Block for one module; every field below is created only in InitFields and exposed read-only
    /// through the matching property.
    /// </summary>
    public class HSawModuleData : DevParamBlock
    {
        /// <summary>
        /// Status values, each read through a single OID; _lowpoweralarmstate has no OID and is
        /// filled by RefreshAlarms.
        /// </summary>
        private SNMPCommandField _pamstate;
        private SNMPCommandField _rfModuleState;
        private SNMPCommandField _alcregvolt;
        private SNMPCommandField _overdrivestate;
        private SNMPCommandField _forwardpower;
        private SNMPCommandField _current;
        private SNMPCommandField _mutestate;
        private SNMPCommandField _lowpoweralarmstate;

        /// <summary>
        /// Settable values, each built from three OIDs in adjacent columns of one table row.
        /// </summary>
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _muteen;
        private SNMPCommandField _rfonoff;
        private SNMPCommandField _lowpoweralarm;
        private SNMPCommandField _lowpoweralarmlevel;

        /// <summary>
        /// Until InitFields runs, every property returns null, so the other members depend on
        /// construction having finished.
        /// </summary>
        public HSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        /// <summary>
        /// Getters only; the backing fields are assigned nowhere but InitFields.
        /// </summary>
        public SNMPCommandField PAMState { get { return _pamstate; } }
        public SNMPCommandField RFModuleState { get { return _rfModuleState; } }
        public SNMPCommandField ALCRegVolt { get { return _alcregvolt; } }
        public SNMPCommandField OverdriveState { get { return _overdrivestate; } }
        public SNMPCommandField ForwardPower { get { return _forwardpower; } }
        public SNMPCommandField Current { get { return _current; } }

        public SNMPCommandField MuteState { get { return _mutestate; } }
        public SNMPCommandField LowPowerAlarmState { get { return _lowpoweralarmstate; } }

        public SNMPCommandField Gain { get { return _gain; } }
        public SNMPCommandField ALC { get { return _alc; } }
        public SNMPCommandField OverdriveProt { get { return _overdriveprot; } }

        public SNMPCommandField MuteEn { get { return _muteen; } }
        public SNMPCommandField RFOnOff { get { return _rfonoff; } }
        public SNMPCommandField LowPowerAlarm { get { return _lowpoweralarm; } }
        public SNMPCommandField LowPowerAlarmLevel { get { return _lowpoweralarmlevel; } }

        /// <summary>
        /// Applies the same display index to every field in the block; the null check covers a call
        /// made before InitFields has built the list.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if(_fieldlist != null)
            {
                foreach (SNMPCommandField scf in _fieldlist)
                {
                    scf.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Prepended to each SNMP field name, so "PAM State" becomes "Downlink PAM State"; the
            // "PAM" field at the end is named without it.
            string prefix = "Downlink ";
            // A fresh list each call means rerunning InitFields replaces the block's fields
            // instead of appending duplicates.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField cf = null;
            SNMPField sf = null, sf1 = null, sf2 = null;

            // One SNMPConfig, derived from the constructor parameters, is shared by every
            // SNMPField created below.
            config = SNMPConfig.GetConfig(actparameters);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("PAM State").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.InPamConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRTF22Parameters.PamAlarmConverter)),
                       _deviceparameters);
            // PAM status is read as a string and mapped by the converters to display text and an
            // alarm value; its OID is column 5 of the table row whose columns 2–4 the "PAM" field
            // at the end writes.
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.4.1.5.1", SnmpType.OctetString, config, prefix + cf.DisplayName);
            _pamstate = new SNMPCommandField(cf, sf);
            _fieldlist.Add(PAMState);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("RF Module State").SetID("MCONN").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.InOnOffErrorConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRTF22Parameters.OnOffAlarmConverter)),
                       _deviceparameters);
            // ID "MCONN" lets other code address this field; on/off/error values come through the
            // same converter the "PAM" field uses.
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.7.0", SnmpType.Integer32, config, prefix + cf.DisplayName);
            _rfModuleState = new SNMPCommandField(cf, sf);
            _fieldlist.Add(RFModuleState);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("ALC Reg. Voltage").SetUnit("V"),
                       _deviceparameters);
            // Measured values in this run have a unit but no converter, so the raw string is
            // shown; their alarm level is set from outside in RefreshAlarms.
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.8.0", SnmpType.OctetString, config, prefix + cf.DisplayName);
            _alcregvolt = new SNMPCommandField(cf, sf);
            _fieldlist.Add(ALCRegVolt);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("Overdrive State").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.InOverdriveConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRTF22Parameters.OverdriveAlarmConverter)),
                       _deviceparameters);
            sf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.20.9.0", SnmpType.OctetString, config, prefix + cf.DisplayName);
            _overdrivestate = new SNMPCommandField(cf, sf);
            _fieldlist.Add(OverdriveState);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("Forward Power").SetUnit("dBm"),
                       _deviceparameters);
            sf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.20.10.0", SnmpType.OctetString, config, prefix + cf.DisplayName);
            _forwardpower = new SNMPCommandField(cf, sf);
            _fieldlist.Add(ForwardPower);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("PAM Current").SetUnit("A"),
                       _deviceparameters);
            sf = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.20.11.0", SnmpType.OctetString, config, prefix + cf.DisplayName);
            _current = new SNMPCommandField(cf, sf);
            _fieldlist.Add(Current);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("Pwr Alarm"),
                       _deviceparameters);
            // No OID: this field's value and alarm come only from RefreshAlarms, which writes "LOW
            // POWER" or "OK".
            sf = null;
            _lowpoweralarmstate = new SNMPCommandField(cf, sf);
            _fieldlist.Add(LowPowerAlarmState);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("Mute State").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.InActiveConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRTF22Parameters.ActiveAlarmConverter)).SetControlVisible(System.Windows.Visibility.Visible),
                       _deviceparameters);
            // Read back from column 5 of the same table row whose columns 2–4 the "Mute" field
            // writes.
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.20.1.5.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            _mutestate = new SNMPCommandField(cf, sf);
            _fieldlist.Add(MuteState);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("Gain").SetUnit("dB").SetID("GAIN"),
                       _deviceparameters);
            // Three OIDs for columns 2, 3 and 4 of one row, passed positionally to the
            // four-argument SNMPCommandField constructor; GetSNMPFields also collects
            // SNMPObjectIni and SNMPObjectFac when they are non-null.
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.2.1.2.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.2.1.3.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.2.1.4.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            _gain = new SNMPCommandField(cf, sf, sf1, sf2);
            _fieldlist.Add(Gain);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCDOWN").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.TruncConverter)),
                       _deviceparameters);
            // TruncConverter is applied only to the value read back; no send converter is set for
            // ALC.
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.1.1.2.1", SnmpType.OctetString, config, prefix + cf.DisplayName);
            sf1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.1.1.3.1", SnmpType.OctetString, config, prefix + cf.DisplayName);
            sf2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.1.1.4.1", SnmpType.OctetString, config, prefix + cf.DisplayName);
            _alc = new SNMPCommandField(cf, sf, sf1, sf2);
            _fieldlist.Add(ALC);

            // The same converter is used for display and for sending, so the text shown and the
            // value written map through one table.
            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("Overdrive Prot.").SetID("OVERP").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRTF22Parameters.InEnabledDisabledConverter)),
                       _deviceparameters);
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.3.1.2.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.3.1.3.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.3.1.4.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            _overdriveprot = new SNMPCommandField(cf, sf, sf1, sf2);
            _fieldlist.Add(OverdriveProt);


            // The display name carries a trailing space, which keeps it distinct from the "Pwr
            // Alarm" status field above.
            cf = new CommandField(new CommandFieldConfig()
                      .SetDisplayName("Pwr Alarm ").SetID("LPOW").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRTF22Parameters.InEnabledDisabledConverter)),
                      _deviceparameters);
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.25.1.2.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.25.1.3.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.25.1.4.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            _lowpoweralarm = new SNMPCommandField(cf, sf, sf1, sf2);
            _fieldlist.Add(LowPowerAlarm);

            cf = new CommandField(new CommandFieldConfig()
                      .SetDisplayName("Pwr Alarm Lvl ").SetID("LPOWL").SetUnit("dBm"),
                      _deviceparameters);
            // Columns 5–7 of the same row 25 whose columns 2–4 hold the alarm enable above.
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.25.1.5.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.25.1.6.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.25.1.7.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            _lowpoweralarmlevel = new SNMPCommandField(cf, sf, sf1, sf2);
            _fieldlist.Add(LowPowerAlarmLevel);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("Mute").SetID("MUTE").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRTF22Parameters.InEnabledDisabledConverter)),
                       _deviceparameters);
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.20.1.2.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.20.1.3.1", SnmpType.Integer32, config, prefix + cf.DisplayName);
            sf2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.20.1.4.1", SnmpType.Integer32, config, prefix + cf.DisplayName); 
            _muteen = new SNMPCommandField(cf, sf, sf1, sf2);
            _fieldlist.Add(MuteEn);

            cf = new CommandField(new CommandFieldConfig()
                       .SetDisplayName("PAM").SetFieldValueConverter(new FieldValueConverter(BRTF22Parameters.InOnOffErrorConverter)).SetSendValueConverter(new SendValueConverter(BRTF22Parameters.InOnOffErrorConverter)).SetID("RFPOWEN"),
                       _deviceparameters);
            // Columns 2–4 of table 4, whose column 5 is read by PAM State; unlike the other fields
            // these names omit the prefix.
            sf = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.4.1.2.1", SnmpType.Integer32, config, cf.DisplayName);
            sf1 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.4.1.3.1", SnmpType.Integer32, config, cf.DisplayName);
            sf2 = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.20.4.1.4.1", SnmpType.Integer32, config, cf.DisplayName);
            _rfonoff = new SNMPCommandField(cf, sf, sf1, sf2);
            _fieldlist.Add(RFOnOff);
        }

        /// <summary>
        /// Each flag is looked up by a CenterAlarms index; ElementAtOrDefault returns false past
        /// the end, so a short or empty list sets level 0 on all of them, while a null list throws.
        /// With DOWNLOWPOWER true, ForwardPower and LowPowerAlarmState both get level 2 and the
        /// state field shows "LOW POWER".
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            ALCRegVolt.FieldObject.SetAlarmLevel((alarmlist.ElementAtOrDefault(CenterAlarms.DOWNALCREG) ? 2 : 0));
            Current.FieldObject.SetAlarmLevel((alarmlist.ElementAtOrDefault(CenterAlarms.PAMCURRENT) ? 2 : 0));
            ForwardPower.FieldObject.SetAlarmLevel((alarmlist.ElementAtOrDefault(CenterAlarms.DOWNLOWPOWER) ? 2 : 0));
            LowPowerAlarmState.FieldObject.SetAlarmLevel((alarmlist.ElementAtOrDefault(CenterAlarms.DOWNLOWPOWER) ? 2 : 0));
            LowPowerAlarmState.FieldObject.SetMomValue(alarmlist.ElementAtOrDefault(CenterAlarms.DOWNLOWPOWER) ? "LOW POWER" : "OK");
        }

        /// <summary>
        /// Reports an error when any field's IsAlarm is nonzero; the loop visits every field
        /// without stopping early, and the result is then masked by ISModuleDisabled.
        /// </summary>
        public override bool IsBlockError()
        {
            bool blockerror = false;

            foreach (SNMPCommandField scf in _fieldlist)
            {
                if (scf.FieldObject.IsAlarm != 0)
                {
                    blockerror = true;
                }
            }

            // With ISModuleDisabled returning false, this reduces to blockerror.
            return (blockerror & (!ISModuleDisabled()));
        }

        /// <summary>
        /// True as soon as one of the seven settable fields has MomDisplayText differing from
        /// MomText; the status fields are not compared.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return (Gain.FieldObject.MomDisplayText != Gain.FieldObject.MomText)
                   || (ALC.FieldObject.MomDisplayText != ALC.FieldObject.MomText)
                   || (MuteEn.FieldObject.MomDisplayText != MuteEn.FieldObject.MomText)
                   || (RFOnOff.FieldObject.MomDisplayText != RFOnOff.FieldObject.MomText)
                   || (OverdriveProt.FieldObject.MomDisplayText != OverdriveProt.FieldObject.MomText)
                   || (LowPowerAlarm.FieldObject.MomDisplayText != LowPowerAlarm.FieldObject.MomText)
                   || (LowPowerAlarmLevel.FieldObject.MomDisplayText != LowPowerAlarmLevel.FieldObject.MomText);
        }

        /// <summary>
        /// Returns false unconditionally here, so no alarm is ever suppressed by it.
        /// </summary>
        public bool ISModuleDisabled()
        {
            return false;
        }

        /// <summary>
        /// True disables editing of Gain, ALC and Overdrive Prot. and false re-enables them; Mute,
        /// PAM and the power alarm settings are left as they are.
        /// </summary>
        public void SetAdaptiveGain(bool adapstate)
        {
            if (adapstate)
            {
                Gain.FieldObject.IsEnabled = false;
                ALC.FieldObject.IsEnabled = false;
                OverdriveProt.FieldObject.IsEnabled = false;
            }
            else
            {
                Gain.FieldObject.IsEnabled = true;
                ALC.FieldObject.IsEnabled = true;
                OverdriveProt.FieldObject.IsEnabled = true;
            }
        }

        /// <summary>
        /// Returns the base class's FieldList, which the loops below also use.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields into the SNMP objects to poll: a field built with one OID adds one
        /// entry, while a field built with three adds its primary object plus whichever of the
        /// other two are non-null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> sfl = new List<object>();

            foreach (SNMPCommandField scf in FieldList)
            {
                sfl.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null) sfl.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null) sfl.Add(scf.SNMPObjectFac);
            }

            return sfl;
        }

        /// <summary>
        /// Each field syncs itself with the same flags; the result is always true and does not
        /// reflect individual field outcomes.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField scf in FieldList)
            {
                scf.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// onlyconfig true returns the primary objects of five settable fields; false puts six
        /// status objects before the same five. Mute, PAM, Mute State and RF Module State appear in
        /// neither list, and superuser does not change the result.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fcl = new List<object>();

            if (onlyconfig)
            {
                fcl.Add(Gain.SNMPObject);
                fcl.Add(ALC.SNMPObject);
                fcl.Add(OverdriveProt.SNMPObject);
                fcl.Add(LowPowerAlarm.SNMPObject);
                fcl.Add(LowPowerAlarmLevel.SNMPObject);
            }
            else
            {
                fcl.Add(OverdriveState.SNMPObject);
                fcl.Add(ForwardPower.SNMPObject);
                fcl.Add(Current.SNMPObject);
                fcl.Add(PAMState.SNMPObject);
                fcl.Add(ALCRegVolt.SNMPObject);
                fcl.Add(LowPowerAlarmState.SNMPObject);
                fcl.Add(Gain.SNMPObject);
                fcl.Add(ALC.SNMPObject);
                fcl.Add(OverdriveProt.SNMPObject);
                fcl.Add(LowPowerAlarm.SNMPObject);
                fcl.Add(LowPowerAlarmLevel.SNMPObject);
            }
            return fcl;
        }
    }
}
