/*
 * Specialises SNMPCommandField so that SyncValues copies the live, initial and factory SNMP
 * readings into the wrapped command field. It uses the field converter when one is set, and
 * otherwise the text with NUL characters trimmed from both ends.
 */
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRMF55.BRMF55.ParameterBlocks
{
    public class SNMPCommandFieldLocal : SNMPCommandField
    {
        public SNMPCommandFieldLocal(CommandField commandfield, SNMPField snmpfield, SNMPField inisnmpfield = null, SNMPField factorysnmpfield = null, FieldValueConverter fieldconverter = null, FieldAlarmConverter alarmconverter = null, SendValueConverter sendconverter = null)
            : base(commandfield, snmpfield, inisnmpfield, factorysnmpfield, fieldconverter, alarmconverter, sendconverter)
        {
        }

        public override void SyncValues(bool autorefresh = true, bool forcerefresh = false)
        {
            object value = null;
            if (this.SNMPObject != null)
            {
                value = this.SNMPObject.FieldValue;
                // A missing live value ends the whole sync, so the initial and factory values are
                // not copied on that call either.
                if (value == null) return;
                value = value == null ? "" : value;
                if (_fieldconverter != null)
                {
                    // autorefresh is inverted on its way to SetMomValue.
                    this._fieldobject.SetMomValue(_fieldconverter(value), !autorefresh, forcerefresh);
                }
                else
                {
                    // Trim removes NUL characters only at the ends, so AB followed by two NULs
                    // becomes AB.
                    this._fieldobject.SetMomValue(value.ToString().Trim('\0'), !autorefresh, forcerefresh);
                }
                if (_fieldalarmconverter != null)
                {
                    // The alarm converter gets the raw value, not the converted one.
                    this._fieldobject.SetAlarmLevel(_fieldalarmconverter(value));
                }
            }

            if (this._snmpobejctini != null)
            {
                value = this._snmpobejctini.FieldValue;
                // Unlike the live value, a null initial value is passed on as an empty string.
                value = value == null ? "" : value;
                if (_fieldconverter != null)
                {
                    this._fieldobject.SetIniValue(_fieldconverter(value));
                }
                else
                {
                    this._fieldobject.SetIniValue(value.ToString().Trim('\0'));
                }

            }

            if (this._snmpobejctfac != null)
            {
                value = this._snmpobejctfac.FieldValue;
                value = value == null ? "" : value;
                if (_fieldconverter != null)
                {
                    this._fieldobject.SetFacValue(_fieldconverter(value));
                }
                else
                {
                    this._fieldobject.SetFacValue(value.ToString().Trim('\0'));
                }

            }
        }
    }
}
