/*
 * Links one CommandField to up to three SNMP fields: the momentary value, which is required, and
 * optional initial and factory values. Optional converters handle reading, alarm level and
 * sending. ReadField queries the device for each present field and pushes the results into the
 * CommandField. SyncValues copies the fields' FieldValue without calling TryGetValue, and SetField
 * sends the command value back through the momentary field. One read converter serves all three
 * values, and only the momentary value feeds the alarm converter.
 */
using System;
using System.Net;
using MelveTro;
using CommonHelpers;

namespace DEVICE_BRTL33
{
    public class SNMPCommandField
    {
        /// <summary>
        /// The momentary field is required: ReadMomField and SetField use it without a null check.
        /// </summary>
        private SNMPChannel.SNMPField _snmpobejct;
        private SNMPChannel.SNMPField _snmpobejctini;
        private SNMPChannel.SNMPField _snmpobejctfac;
        private CommandField _fieldobject;
        private FieldValueConverter _fieldconverter;
        private FieldAlarmConverter _fieldalarmconverter;
        private SendValueConverter _sendconverter;

        /// <summary>
        /// Proeprty - The SNMP used for communicationg with the device front panel
        /// </summary>
        public SNMPChannel.SNMPField SNMPObject { get { return _snmpobejct; } }
        /// <summary>
        /// Proeprty - The SNMP used for communicationg with the device front panel
        /// </summary>
        public SNMPChannel.SNMPField SNMPObjectIni { get { return _snmpobejctini; } }
        /// <summary>
        /// Proeprty - The SNMP used for communicationg with the device front panel factory single
        /// </summary>
        public SNMPChannel.SNMPField SNMPObjectFac { get { return _snmpobejctfac; } }
        /// <summary>
        /// Proeprty - The CommandField object
        /// </summary>
        public CommandField FieldObject { get { return _fieldobject; } }
        /// <summary>
        /// Constructor
        /// </summary>
        public SNMPCommandField(CommandField commandfield, SNMPChannel.SNMPField snmpfield, SNMPChannel.SNMPField inisnmpfield = null, 
            SNMPChannel.SNMPField factorysnmpfield = null, FieldValueConverter fieldconverter = null, FieldAlarmConverter alarmconverter = null, SendValueConverter sendconverter = null)
        {
            _snmpobejct = snmpfield;
            _fieldobject = commandfield;
            _snmpobejctini = inisnmpfield;
            _snmpobejctfac = factorysnmpfield;
            _fieldconverter = fieldconverter;
            _fieldalarmconverter = alarmconverter;
            _sendconverter = sendconverter;
        }

        /// <summary>
        /// VOID - Sync field values - 
        /// </summary>
        public void SyncValues(bool autorefresh = true, bool forcerefresh = false)
        {
            int refreshnumber = 0;
            if (!autorefresh)
                refreshnumber++; //If manual refresh, then increase refreshnumberidx (not auto)
            object snmpvalue = null;

            if (SNMPObject != null)
            {
                // Null becomes "", so neither the converters nor ToString ever see null.
                snmpvalue = SNMPObject.FieldValue;
                snmpvalue = snmpvalue == null ? "" : snmpvalue;
                // Without a converter, NUL characters are trimmed from both ends, so "12.5\0\0"
                // becomes "12.5". The second SetMomValue argument is true for a manual refresh.
                if (_fieldconverter != null)
                    _fieldobject.SetMomValue(_fieldconverter(snmpvalue), !autorefresh, forcerefresh);
                else
                    _fieldobject.SetMomValue(snmpvalue.ToString().Trim('\0'), !autorefresh, forcerefresh);
                // The alarm level comes from the raw value, not the converted one.
                if (_fieldalarmconverter != null)
                    _fieldobject.SetAlarmLevel(_fieldalarmconverter(snmpvalue));
            }

            // Here the initial and factory values go through SetIniValue and SetFacValue, whereas
            // ReadField assigns INITEXT and FactoryText directly.
            if (_snmpobejctini != null)
            {
                snmpvalue = _snmpobejctini.FieldValue;
                snmpvalue = snmpvalue == null ? "" : snmpvalue;
                if (_fieldconverter != null)
                    _fieldobject.SetIniValue(_fieldconverter(snmpvalue));
                else
                    _fieldobject.SetIniValue(snmpvalue.ToString().Trim('\0'));
            }

            if (_snmpobejctfac != null)
            {
                snmpvalue = _snmpobejctfac.FieldValue;
                snmpvalue = snmpvalue == null ? "" : snmpvalue;
                if (_fieldconverter != null)
                    _fieldobject.SetFacValue(_fieldconverter(snmpvalue));
                else
                    _fieldobject.SetFacValue(snmpvalue.ToString().Trim('\0'));
            }
        }

        /// <summary>
        /// BOOL - Reads the field object value - 
        /// </summary>
        public bool ReadField(IPAddress actip)
        {
            // The non-short-circuit & runs all three reads even after one fails, and the result is
            // true only if every present field reads. For example, if the momentary read fails but
            // the initial read succeeds, INITEXT is still updated and false is returned.
            return ReadMomField(actip) & ReadIniField(actip) & ReadFacField(actip);

        }

        /// <summary>
        /// BOOL - read mom field - 
        /// </summary>
        private bool ReadMomField(IPAddress actip)
        {
            object dummyobject = null;
            // On a failed read the CommandField keeps its previous value and alarm level.
            if (_snmpobejct.TryGetValue(actip, out dummyobject))
            {
                // This path passes only the value to SetMomValue, unlike SyncValues, which also
                // passes the refresh flags.
                if (_fieldconverter != null)
                    _fieldobject.SetMomValue(_fieldconverter(dummyobject));
                else
                    _fieldobject.SetMomValue(dummyobject.ToString().Trim('\0'));
                if (_fieldalarmconverter != null)
                    _fieldobject.SetAlarmLevel(_fieldalarmconverter(dummyobject));
                return true;
            }
            return false;
        }

        /// <summary>
        /// BOOL - read ini field - 
        /// </summary>
        private bool ReadIniField(IPAddress actip)
        {
            if (_snmpobejctini != null)
            {
                object dummyobject = null;
                if (_snmpobejctini.TryGetValue(actip, out dummyobject))
                {
                    if (_fieldconverter != null)
                        _fieldobject.INITEXT = _fieldconverter(dummyobject);
                    else
                        _fieldobject.INITEXT = dummyobject.ToString().Trim('\0');
                    return true;
                }
                return false;
            }
            // An absent initial field counts as success, so it never makes ReadField fail.
            return true;
        }

        /// <summary>
        /// BOOL - read factory setting - 
        /// </summary>
        private bool ReadFacField(IPAddress actip)
        {
            if (_snmpobejctfac != null)
            {
                object dummyobject = null;
                if (_snmpobejctfac.TryGetValue(actip, out dummyobject))
                {
                    if (_fieldconverter != null)
                        _fieldobject.FactoryText = _fieldconverter(dummyobject);
                    else
                        _fieldobject.FactoryText = dummyobject.ToString().Trim('\0');
                    return true;
                }
                return false;
            }
            // The same rule applies to an absent factory field.
            return true;
        }

        /// <summary>
        /// BOOL - Sets the field - 
        /// </summary>
        public bool SetField(IPAddress actip)
        {
            // Nothing is sent unless the command is switched on; false then means no write was
            // attempted, not that one failed.
            if (_fieldobject.CmdOn)
            {
                string sendvalue = "";
                _fieldobject.GetCommandValue(out sendvalue);
                // The send converter reshapes the string before TrySetValue; without one, the raw
                // string is sent.
                if (_sendconverter != null)
                    return _snmpobejct.TrySetValue(actip, _sendconverter(sendvalue));
                else
                    return _snmpobejct.TrySetValue(actip, sendvalue);

            }
            return false;
        }
    }
}
