using MelveTro.SNMPChannel;
using CommonHelpers;
using System;
using System.Net;

namespace CommonDeviceModules
{
    /// <summary>
    /// This is a special class to enable SNMPFields to be used as CommandFields. A connection of the two is required for optimal perfromace
    /// Both versions can be used synchroniously. 
    /// </summary>
    public class SNMPCommandField
    {
        /// <summary>
        /// Live (MOM), INI and factory sources feed one command field. Writes go only to the live
        /// field.
        /// </summary>
        protected SNMPField _snmpobejct;
        protected SNMPField _snmpobejctini;
        protected SNMPField _snmpobejctfac;
        protected CommandField _fieldobject;
        protected FieldValueConverter _fieldconverter;
        protected FieldAlarmConverter _fieldalarmconverter;
        protected SendValueConverter _sendconverter;

        /// <summary>
        /// Create on SNMPCommand Field with
        /// </summary>
        /// <param name="commandfield">The command field to be taken as basis of the created field</param>
        /// <param name="snmpfield">The snmp field to use for communication. 
        /// runtime changes of the SNMPField will be live synchronized, e. g. IF YOU DIDN'T CHANGE THE ASSIGNED COMMANDFIELD.</param>
        /// <param name="inisnmpfield">The snmpfield for inifile communication.runtime changes of the SNMPField will be live synchronized, e. g. IF YOU DIDN'T CHANGE THE ASSIGNED COMMANDFIELD.</param>
        /// <param name="factorysnmpfield">The snmpfield for factory communication.runtime changes of the SNMPField will be live synchronized, e. g. IF YOU DIDN'T CHANGE THE ASSIGNED COMMANDFIELD.</param>
        /// <param name="fieldconverter">An optional field converter for the readout field</param>
        /// <param name="sendconverter">An optional converter for the command field to the snmpfield.
        /// This can be useful when a Command Field as "text" is able to translate to different types in the device, e. g. 0 or 1</param>
        public SNMPCommandField(CommandField commandfield, SNMPField snmpfield, SNMPField inisnmpfield = null, SNMPField factorysnmpfield = null, FieldValueConverter fieldconverter = null, FieldAlarmConverter alarmconverter = null, SendValueConverter sendconverter = null)
        {
            // Only the command field and live SNMP field are needed. Null INI, factory or
            // converter fields are skipped during sync and reads.
            _snmpobejct = snmpfield;
            _fieldobject = commandfield;
            _snmpobejctini = inisnmpfield;
            _snmpobejctfac = factorysnmpfield;
            _fieldconverter = fieldconverter;
            _fieldalarmconverter = alarmconverter;
            _sendconverter = sendconverter;
        }

        /// <summary>
        /// Read only acess to the SNMP object
        /// </summary>
        public SNMPField SNMPObject { get { return _snmpobejct; } }
        public SNMPField SNMPObjectIni { get { return _snmpobejctini; } }
        public SNMPField SNMPObjectFac { get { return _snmpobejctfac; } }
        /// <summary>
        /// Read only access to the field object
        /// </summary>
        public CommandField FieldObject { get { return _fieldobject; } }

        /// <summary>
        /// Sync the snmp field value with the command field value
        /// </summary>
        /// <param name="autorefresh">Autorefresh marker. deactive for slow background threads</param>
        public virtual void SyncValues(bool autorefresh = true, bool forcerefresh = false)
        {
            #region Read MOM
            // A null live value ends the whole sync, so INI and factory values are not refreshed
            // in that call either.
            object tmpobj = null;
            if (SNMPObject != null)
            {
                tmpobj = SNMPObject.FieldValue; //capture the value (aggregated)
                if (tmpobj == null) return; //quit if no value is supplied 
                
                tmpobj = (tmpobj == null) ? "" : tmpobj;

                // Without a converter, NUL characters are trimmed from both ends, e.g. "ON\0\0"
                // becomes "ON". The autorefresh flag is passed negated.
                if (_fieldconverter != null)
                    _fieldobject.SetMomValue(_fieldconverter((tmpobj)), !autorefresh, forcerefresh);
                else
                    _fieldobject.SetMomValue(tmpobj.ToString().Trim('\0'), !autorefresh, forcerefresh);

                //update alarm level if set
                if (_fieldalarmconverter != null)
                    _fieldobject.SetAlarmLevel(_fieldalarmconverter(tmpobj));
            }
            #endregion

            #region Read INI
            // Unlike the live value, a null INI value becomes "" and is still written.
            if (_snmpobejctini != null)
            {
                tmpobj = _snmpobejctini.FieldValue; //capture the value (aggregated)
                tmpobj = (tmpobj == null) ? "" : tmpobj;

                if (_fieldconverter != null)
                    _fieldobject.SetIniValue(_fieldconverter((tmpobj)));
                else
                    _fieldobject.SetIniValue(tmpobj.ToString().Trim('\0'));
            }
            #endregion

            #region Read FAC
            if (_snmpobejctfac != null)
            {
                tmpobj = _snmpobejctfac.FieldValue; //capture the value (aggregated)
                // A null factory value likewise becomes "" and is still written.
                tmpobj = (tmpobj == null) ? "" : tmpobj;

                if (_fieldconverter != null)
                    _fieldobject.SetFacValue(_fieldconverter((tmpobj)));
                else
                    _fieldobject.SetFacValue(tmpobj.ToString().Trim('\0'));

            }
            #endregion
        }

        /// <summary>
        /// Force to get a value from the field
        /// </summary>
        /// <param name="actip"></param>
        /// <returns></returns>
        public bool ReadField(IPAddress actip)
        {
            // Single & evaluates all three reads even after a failure. The result is true only if
            // every read succeeds.
            return (ReadMomField(actip) & ReadIniField(actip) & ReadFacField(actip)); //evaluate the read commands
        }

        /// <summary>
        /// On a failed read the command field keeps its previous value and false is returned.
        /// </summary>
        private bool ReadMomField(IPAddress actip)
        {
            object tmpobj=null;
            if (_snmpobejct.TryGetValue(actip, out tmpobj))
            {
                // Direct reads call SetMomValue without the refresh flags that SyncValues passes.
                if (_fieldconverter != null)
                    _fieldobject.SetMomValue(_fieldconverter((tmpobj)));
                else
                    _fieldobject.SetMomValue(tmpobj.ToString().Trim('\0'));

                if (_fieldalarmconverter != null)
                    _fieldobject.SetAlarmLevel(_fieldalarmconverter(tmpobj));

                return true;
            }

            return false;
        }

        /// <summary>
        /// An absent INI field counts as success, so it does not fail ReadField.
        /// </summary>
        private bool ReadIniField(IPAddress actip)
        {
            if (_snmpobejctini != null)
            {
                object tmpobj = null;
                if (_snmpobejctini.TryGetValue(actip, out tmpobj))
                {
                    // Writes INITEXT directly, whereas SyncValues goes through SetIniValue.
                    if (_fieldconverter != null)
                        _fieldobject.INITEXT = _fieldconverter((tmpobj));
                    else
                        _fieldobject.INITEXT = tmpobj.ToString().Trim('\0');

                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// An absent factory field counts as success, like INI.
        /// </summary>
        private bool ReadFacField(IPAddress actip)
        {
            if (_snmpobejctfac != null)
            {
                object tmpobj = null;
                if (_snmpobejctfac.TryGetValue(actip, out tmpobj))
                {
                    if (_fieldconverter != null)
                        _fieldobject.FactoryText = _fieldconverter((tmpobj));
                    else
                        _fieldobject.FactoryText = tmpobj.ToString().Trim('\0');

                    return true;
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Force to set a new value from the field
        /// </summary>
        /// <param name="actip"></param>
        /// <returns></returns>
        public bool SetField(IPAddress actip)
        {
           // Nothing is sent unless the command is enabled, and false is returned without
           // contacting the device.
           if(_fieldobject.CmdOn)
            {
                String tmpString = "";
                _fieldobject.GetCommandValue(out tmpString);

                // The send converter turns the command text into the type the device expects, e.g.
                // a text choice into 0 or 1.
                if (_sendconverter != null)
                    return _snmpobejct.TrySetValue(actip, _sendconverter((tmpString)));
                else
                    return _snmpobejct.TrySetValue(actip, tmpString);
            }

            return false;
        }


    }
}
