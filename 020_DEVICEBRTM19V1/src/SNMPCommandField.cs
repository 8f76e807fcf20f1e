/*
 * Binds one CommandField to up to three SNMP fields holding the current, initial and factory
 * values of a device setting, with optional converters between raw SNMP values and display text.
 * ReadField queries the device for each bound field and writes the results into the command field.
 * SyncValues copies the SNMP fields' FieldValue into it without issuing reads. SetField sends the
 * command field's pending value back through the current-value field. ReadField and SetField use
 * the current-value field without a null check, so it must be supplied; the initial and factory
 * fields are optional.
 */
using MelveTro;
using CommonHelpers;
using System;
using System.Net;

namespace DEVICE_BRTM19V1
{
    public class SNMPCommandField
    {
        private SNMPChannel.SNMPField _snmpobejct;
        private SNMPChannel.SNMPField _snmpobejctini;
        private SNMPChannel.SNMPField _snmpobejctfac;

        private CommandField _fieldobject;
        /// <summary>
        /// Turns a raw SNMP value into the text stored in the command field and is applied to all
        /// three values; when it is absent, the value's string form with NUL characters trimmed is
        /// used.
        /// </summary>
        private FieldValueConverter _fieldconverter;
        /// <summary>
        /// Derives an alarm level from the raw current value only; initial and factory values never
        /// set an alarm.
        /// </summary>
        private FieldAlarmConverter _fieldalarmconverter;
        /// <summary>
        /// Turns command text into the value written over SNMP in SetField.
        /// </summary>
        private SendValueConverter _sendconverter;

        public SNMPCommandField(CommandField commandfield, SNMPChannel.SNMPField snmpfield, SNMPChannel.SNMPField inisnmpfield=null, SNMPChannel.SNMPField factorysnmpfield = null, FieldValueConverter fieldconverter=null,  FieldAlarmConverter alarmconverter = null, SendValueConverter sendconverter = null)
        {
            _snmpobejct = snmpfield;
            _fieldobject = commandfield;
            _snmpobejctini = inisnmpfield;
            _snmpobejctfac = factorysnmpfield;
            _fieldconverter = fieldconverter;
            _fieldalarmconverter = alarmconverter;
            _sendconverter = sendconverter;
        }


        public SNMPChannel.SNMPField SNMPObject { get { return _snmpobejct; } }
        public SNMPChannel.SNMPField SNMPObjectIni { get { return _snmpobejctini; } }
        public SNMPChannel.SNMPField SNMPObjectFac { get { return _snmpobejctfac; } }
       

        public CommandField FieldObject { get { return _fieldobject; } }

        /// <summary>
        /// A null FieldValue is replaced with an empty string before conversion, so converters and
        /// the trimming path never see null. autorefresh is passed inverted and forcerefresh
        /// unchanged to SetMomValue; initial and factory values are set without those flags.
        /// </summary>
        public void SyncValues(bool autorefresh = true, bool forcerefresh = false)
        {
            this._fieldobject.DebugHelper++;

            int ehelpno = 0;
            if (!autorefresh) ehelpno++;

            object result = null;

            if (SNMPObject != null)
            {
                result = SNMPObject.FieldValue;
                result = result == null ? "" : result;
                if (_fieldconverter != null)
                {
                    _fieldobject.SetMomValue(_fieldconverter(result), !autorefresh, forcerefresh, true);
                   
                }
                else
                {
                    _fieldobject.SetMomValue(result.ToString().Trim('\0'), !autorefresh, forcerefresh, true);
                    
                }

                if (_fieldalarmconverter != null)
                {
                    _fieldobject.SetAlarmLevel(_fieldalarmconverter(result));
                    
                    
                }
            }
            if (_snmpobejctini != null)
            {
                result = _snmpobejctini.FieldValue;
                result = result == null ? "" : result;
                if (_fieldconverter != null)
                {
                    _fieldobject.SetIniValue(_fieldconverter(result));
                    
                }
                else
                {
                    _fieldobject.SetIniValue(result.ToString().Trim('\0'));
                    
                }
            }
            if (_snmpobejctfac != null)
            {
                result = _snmpobejctfac.FieldValue;
                result = result == null ? "" : result;
                if (_fieldconverter != null)
                {
                    _fieldobject.SetFacValue(_fieldconverter(result));
                    
                }
                else
                {
                    _fieldobject.SetFacValue(result.ToString().Trim('\0'));
                    
                }
            }

        }

        public bool ReadField(IPAddress actip)
        {
            // Uses the non-short-circuit & so all three reads are attempted even after one fails;
            // the result is true only if every bound field was read, and an unbound initial or
            // factory field counts as read.
            return ReadMomField(actip) & ReadIniField(actip) & ReadFacField(actip);
        }

        private bool ReadMomField(IPAddress actip)
        {
            object result = null;
            // On a failed read the command field is left unchanged and false is returned.
            if (_snmpobejct.TryGetValue(actip, out result))
            {
                if (_fieldconverter != null)
                {
                    _fieldobject.SetMomValue(_fieldconverter(result),false, false, true);
                    
                }
                else
                {
                    _fieldobject.SetMomValue(result.ToString().Trim('\0'), false, false, true);
                    
                }

                if (_fieldalarmconverter != null)
                {
                    _fieldobject.SetAlarmLevel(_fieldalarmconverter(result));
                    
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool ReadIniField(IPAddress actip)
        {
            if (_snmpobejctini != null)
            {
                 
                object result = null;
                if (_snmpobejctini.TryGetValue(actip, out result))
                {
                    if (_fieldconverter != null)
                    {
                        // Unlike SyncValues, which calls SetIniValue, a fresh read is assigned to
                        // INITEXT directly; the factory read does the same with FactoryText.
                        _fieldobject.INITEXT = _fieldconverter(result);
                    }
                    else
                    {
                        _fieldobject.INITEXT = result.ToString().Trim('\0');
                    }
                    return true;
                }
                return false;
            }
            return true;
        }

        private bool ReadFacField(IPAddress actip)
        {
            if (_snmpobejctfac != null)
            {
                 object result = null;
                if (_snmpobejctfac.TryGetValue(actip, out result))
                {
                    if (_fieldconverter != null)
                    {
                        _fieldobject.FactoryText = _fieldconverter(result);
                    }
                    else
                    {
                        _fieldobject.FactoryText = result.ToString().Trim('\0');
                    }
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes only when the command field reports CmdOn. The text from GetCommandValue goes
        /// through the send converter if one exists, and the result of the SNMP set is returned.
        /// Without CmdOn nothing is sent and false is returned.
        /// </summary>
        public bool SetField(IPAddress actip)
        {
            if(_fieldobject.CmdOn)
            {
                string validtext="";
                _fieldobject.GetCommandValue(out validtext);

                if (_sendconverter != null)
                {
                   return _snmpobejct.TrySetValue(actip, _sendconverter(validtext));
                   
                }
                else
                {
                   return _snmpobejct.TrySetValue(actip, validtext);
                   
                }
            }
            else
            {
                return false;
            }
        }

        

    }
}
