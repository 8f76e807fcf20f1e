/*
 * Builds the set of monitored amplifier readings. Each reading pairs a display-side CommandField,
 * which holds the name, unit and converters, with an SNMPField whose OID comes from a template
 * plus the RF, slave and amplifier indices. The constructor stores those indices before InitFields
 * runs, so every generated OID depends on them. Every field goes into one list, which then drives
 * display-index changes, the block-error check, export of SNMP objects and value synchronisation.
 * RefreshAlarms maps positions in an external boolean alarm list onto the alarm levels of
 * individual fields.
 */
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using CommonHelpers.Helpers;
using CommonDeviceModules.SDR;
using System;
using System.Collections.Generic;

namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
    public class AmpMonitoredParameters : DevParamBlock
    {
        #region Fields

        /// <summary>
        /// The three indices are passed to HelperClass.GenerateOid for every field. They default to
        /// 1 when the constructor is called without them.
        /// </summary>
        protected int _rfIndex;
        protected int _slaveIndex;
        protected int _ampIndex;
        /// <summary>
        /// Passed unchanged as the second argument to GenerateOid next to each template. Every
        /// template used here begins with this same string.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

        /// <summary>
        /// Backing fields are assigned only in InitFields and are exposed read-only through the
        /// properties below.
        /// </summary>
        private SNMPCommandField _temperature;
        private SNMPCommandField _inputCurrent;
        private SNMPCommandField _inputVoltage;

        private SNMPCommandField _voltage1;
        private SNMPCommandField _voltage2;
        private SNMPCommandField _voltage3;
        private SNMPCommandField _voltage4;

        private SNMPCommandField _forwardPower;
        private SNMPCommandField _reflectedPower;
        private SNMPCommandField _userMuteStatus;
        private SNMPCommandField _maxGain;
        #endregion

        #region Properties
        public SNMPCommandField Temperature => _temperature;
        public SNMPCommandField InputCurrent => _inputCurrent;
        public SNMPCommandField InputVoltage => _inputVoltage;

        public SNMPCommandField Voltage1 => _voltage1;
        public SNMPCommandField Voltage2 => _voltage2;
        public SNMPCommandField Voltage3 => _voltage3;
        public SNMPCommandField Voltage4 => _voltage4;

        public SNMPCommandField ForwardPower => _forwardPower;
        public SNMPCommandField ReflectedPower => _reflectedPower;
        public SNMPCommandField UserMuteStatus => _userMuteStatus;
        public SNMPCommandField MaxGain => _maxGain;

        /// <summary>
        /// Unlike the properties above, these are auto-properties with protected setters, so a
        /// derived class can reassign them. InitFields assigns them directly.
        /// </summary>
        public SNMPCommandField Gain { get; protected set; }
        public SNMPCommandField CPUTemperature { get; protected set; }
        public SNMPCommandField PAMCurrent { get; protected set; }

        public SNMPCommandField InputPower { get; protected set; }


        #endregion

        #region ctor

        /// <summary>
        /// The base constructor runs first with the same dictionary and device parameters. The
        /// indices must be stored before InitFields, because GenerateOid reads them while building
        /// each OID.
        /// </summary>
        public AmpMonitoredParameters(Dictionary<string, string> parameters, int rfIndex = 1, int slaveIndex = 1, int ampIndex = 1, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _ampIndex = ampIndex;
            InitFields(parameters);
        }

        #endregion

        #region Protected methods

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list is made on every call, so calling InitFields again rebuilds all fields
            // rather than appending duplicates.
            _fieldlist = new List<SNMPCommandField>();

            // One SNMPConfig is read from the parameter dictionary, and the same instance is
            // handed to every SNMPField built below.
            SNMPConfig config = SNMPConfig.GetConfig(actparameters);

            CommandField commandfield = null;
            MelveTro.SNMPChannel.SNMPField snmfield = null;

            // Each block follows the same pattern. It builds the CommandField, builds an SNMPField
            // from the generated OID, the shared config and the same display name, pairs them,
            // then appends the pair. The "---" argument is identical for every field.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature")
                .SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter).SetUnit("°C"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.5.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte) 4, config, commandfield.DisplayName);
            _temperature = new SNMPCommandField(commandfield, snmfield);
            // Adding through the property stores the instance just assigned. The order of these
            // Add calls sets the order used later by GetSNMPFields and SyncData.
            _fieldlist.Add(Temperature);


            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Input Current")
                .SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter).SetUnit("A"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.6.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte) 4, config, commandfield.DisplayName);
            _inputCurrent = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(InputCurrent);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Input Voltage")
                .SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.10.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte) 4, config, commandfield.DisplayName);
            _inputVoltage = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(InputVoltage);

            // The three supply readings fill _voltage2, _voltage3 and _voltage4, in that order:
            // 3.3V, 5V and 10V.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Supply 3.3V")
                .SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.16.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)4, config, commandfield.DisplayName);
            _voltage2 = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(Voltage2);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Supply 5V")
                .SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.17.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)4, config, commandfield.DisplayName);
            _voltage3 = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(Voltage3);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Supply 10V")
                .SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.18.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)4, config, commandfield.DisplayName);
            _voltage4 = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(Voltage4);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power")
                .SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter).SetUnit("dBm"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.25.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)4, config, commandfield.DisplayName);
            _forwardPower = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(ForwardPower);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Reflected Power")
                .SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter).SetUnit("dBm"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.30.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)4, config, commandfield.DisplayName);
            _reflectedPower = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(ReflectedPower);

            // Mute Status is the only field here given an alarm converter. Its value uses
            // InActiveConverter and its alarm state uses ActiveAlarmConverter.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Status").SetUnit("").SetFieldValueConverter(AmplifierBaseParameters.InActiveConverter)
                .SetFieldAlarmConverter(AmplifierBaseParameters.ActiveAlarmConverter), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.41.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)2, config, commandfield.DisplayName);
            _userMuteStatus = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(UserMuteStatus);

            // Max gain, Gain, PAM Current and Input Power get no value converter, unlike the
            // temperature, voltage, current and power fields, which use LimitDecPlacesConverter.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Max gain").SetUnit("dB"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.50.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)2, config, commandfield.DisplayName);
            _maxGain = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(MaxGain);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.40.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)2, config, commandfield.DisplayName);
            // Gain and the three fields after it are assigned to their properties directly, since
            // they have no backing field.
            Gain = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(Gain);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("CPU Temperature").SetUnit("°C").SetFieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.4.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)2, config, commandfield.DisplayName);
            CPUTemperature = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(CPUTemperature);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.35.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)2, config, commandfield.DisplayName);
            PAMCurrent = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(PAMCurrent);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Input Power").SetUnit("dBm"), _deviceparameters, "---");
            snmfield = new MelveTro.SNMPChannel.SNMPField(
                HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.22.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex),
                (byte)2, config, commandfield.DisplayName);
            InputPower = new SNMPCommandField(commandfield, snmfield);
            _fieldlist.Add(InputPower);

        }



        /// <summary>
        /// Writes the same index into every field's FieldObject. When the list has not been built,
        /// nothing happens.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField scf in _fieldlist)
                {
                    scf.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// True when any field carries a nonzero alarm while its control is visible. The loop visits
        /// every field and does not stop at the first hit. A null list gives false.
        /// </summary>
        public override bool IsBlockError()
        {
            bool ret = false;

            if (_fieldlist != null)
            {
                foreach (SNMPCommandField scf in _fieldlist)
                {
                    // Both conditions must hold. A field with a nonzero IsAlarm whose control is
                    // collapsed or hidden does not make the block report an error.
                    if (scf.FieldObject.IsAlarm != 0 && scf.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                        ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the base class FieldList property rather than the _fieldlist field directly.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        //SNMP commands
        public override List<object> GetSNMPFields()
        {
            // Each field contributes its primary SNMP object, followed by its Ini and Fac objects
            // when those are non-null. A field with only an Ini object adds two entries, so the
            // result holds between one and three entries per field.
            List<object> listout = new List<object>();

            foreach (SNMPCommandField scf in FieldList)
            {
                listout.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null)
                    listout.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null)
                    listout.Add(scf.SNMPObjectFac);
            }
            return listout;
        }

        /// <summary>
        /// Passes both flags to every field's SyncValues in list order. The method returns true
        /// whatever the individual fields do, since no per-field result is checked.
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
        /// Ignores both arguments and always returns a new empty list, so this block adds no
        /// configuration entries.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }

        /// <summary>
        /// Each position in alarmlist is a boolean for one alarm, turned into FieldAlarmLevel.Alarm
        /// or NoAlarm on the matching field. Mute Status, Max gain and Gain are not touched here.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            // Bounds-checked lookup: a position past the end of the list counts as no alarm. For
            // example, with alarmId 7 and a list of 5 entries the result is NoAlarm; with 8 or
            // more entries it follows alarms[7].
            int CalculateAlarmLevel(int alarmId, List<bool> alarms)
            {
                if (alarmId >= alarms.Count)
                    return (int)FieldAlarmLevel.NoAlarm;
                return alarms[alarmId] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm;
            }

            // A null or empty list leaves every alarm level as it was. Apart from the PAMCurrent
            // lookup, entries are read by fixed position with no length check, so those reads
            // assume the list reaches index 14.
            if (alarmlist != null && alarmlist.Count > 0)
            {
                // Position mapping: 1 is input voltage, 6 is input current, 9 is temperature and 8
                // is CPU temperature. Positions 3, 4 and 5 are the 3.3V, 5V and 10V supplies, and
                // 11 is input power.
                InputVoltage.FieldObject.SetAlarmLevel(alarmlist[1] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                InputCurrent.FieldObject.SetAlarmLevel(alarmlist[6] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                Temperature.FieldObject.SetAlarmLevel(alarmlist[9] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                CPUTemperature.FieldObject.SetAlarmLevel(alarmlist[8] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                Voltage2.FieldObject.SetAlarmLevel(alarmlist[3] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                Voltage3.FieldObject.SetAlarmLevel(alarmlist[4] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                Voltage4.FieldObject.SetAlarmLevel(alarmlist[5] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                InputPower.FieldObject.SetAlarmLevel(alarmlist[11] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                // Forward power is not read from a single entry. Its level comes from
                // AlarmsHelper.GetAggregatedAlarmState, given the device parameters, the full list
                // and position 10.
                ForwardPower.FieldObject.SetAlarmLevel(AlarmsHelper.GetAggregatedAlarmState(_deviceparameters, alarmlist, 10));
                ReflectedPower.FieldObject.SetAlarmLevel(alarmlist[14] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
                // PAMCurrent is the only field that goes through the bounds-checked local
                // function. It uses position 7.
                PAMCurrent.FieldObject.SetAlarmLevel(CalculateAlarmLevel(7, alarmlist));
            }
        }

        #endregion
    }
}
