using CommonDeviceModules;
using CommonHelpers;
using SmallUCLibrary;
using System;

namespace DEVICE_BRTM24
{
    /// <summary>
    /// Kapselt die Kommunikation mit einem Objekt für CommandFields
    /// </summary>
    public class SNMPCommandField
    {
        SNMPChannel.SNMPField _snmpobejct;
        SNMPChannel.SNMPField _snmpobejctini;
        SNMPChannel.SNMPField _snmpobejctfac;
        CommandField _fieldobject;
        FieldValueConverter _fieldconverter;
        FieldAlarmConverter _fieldalarmconverter;
        SendValueConverter _sendconverter;
        /// <summary>
        /// snmpfield is dereferenced unchecked by ReadField and SetField, so it must not be null
        /// there. The ini and factory fields and all converters are optional.
        /// </summary>
        public SNMPCommandField(CommandField commandfield, SNMPChannel.SNMPField snmpfield, SNMPChannel.SNMPField inisnmpfield = null, SNMPChannel.SNMPField factorysnmpfield = null, FieldValueConverter fieldconverter = null, FieldAlarmConverter alarmconverter = null, SendValueConverter sendconverter = null)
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
        /// Zugriff auf das SNMPObject 
        /// </summary>
        public SNMPChannel.SNMPField SNMPObject { get { return _snmpobejct; } }
        /// <summary>
        /// Zugriff auf das ini SNMPObject
        /// </summary>
        public SNMPChannel.SNMPField SNMPObjectIni { get { return _snmpobejctini; } }
        /// <summary>
        /// Zugriff auf das Factory SNMPObject
        /// </summary>
        public SNMPChannel.SNMPField SNMPObjectFac { get { return _snmpobejctfac; } }
        /// <summary>
        /// Zugriff auf die Command Fields
        /// </summary>
        public CommandField FieldObject { get { return _fieldobject; } }

        /// <summary>
        /// Aktualisiert die Inhalte des Command fields anhand des Mom werts in _snmpobejct
        /// Im Contstruktor von CommandField wurde hinterlegtwelcher Aktualisierungsmodus eigestellt ist Auto oder Osd. 
        /// </summary>
        /// <param name="autorefresh">uneingeschränktes Aktualisieren</param>
        /// <param name="forcerefresh">unabhängig des aktuellen modus muss eine Aktualisierung stattfinden</param>
        public void SyncValues(bool autorefresh = true, bool forcerefresh = false)
        {
            _fieldobject.DebugHelper += 1;
            int moderr = 0;
            if (!autorefresh)
                moderr += 1;

            // Works from the FieldValue already held by each SNMP field without an address,
            // whereas ReadField queries a given IP.
            object objret = null;
            if (SNMPObject != null)
            {
                objret = SNMPObject.FieldValue;
                // A missing value becomes an empty string, so converters and ToString never
                // receive null.
                objret = objret == null ? "" : objret;
                if (_fieldconverter != null)
                    _fieldobject.SetMomValue(_fieldconverter(objret), !autorefresh, forcerefresh, true);
                else
                    _fieldobject.SetMomValue(objret.ToString().Trim('\0'), !autorefresh, forcerefresh, true);
                // The alarm level is derived from the same raw value as Mom, and only when an
                // alarm converter is set.
                if (_fieldalarmconverter != null)
                    _fieldobject.SetAlarmLevel(_fieldalarmconverter(objret));
            }
            if (_snmpobejctini != null)
            {
                objret = _snmpobejctini.FieldValue;
                objret = objret == null ? "" : objret;
                if (_fieldconverter != null)
                    _fieldobject.SetIniValue(_fieldconverter(objret));
                else
                    _fieldobject.SetIniValue(objret.ToString().Trim('\0'));
            }
            if (_snmpobejctfac != null)
            {
                objret = _snmpobejctfac.FieldValue;
                objret = objret == null ? "" : objret;
                if (_fieldconverter != null)
                    _fieldobject.SetFacValue(_fieldconverter(objret));
                else
                    _fieldobject.SetFacValue(objret.ToString().Trim('\0'));
            }
        }
        /// <summary>
        /// Liest im snmp feld in Mom und ini beschrieben die Werte und belegt diese in _fieldobject die objecte
        /// ON Value und der Wert aus dem Field SNMP
        /// Ist beides vorhanden bestimmt der Command Field Objekt die Darstellung für die MOM Property 
        /// die Text und die Text colour.
        /// </summary>
        /// <param name="actip">IPAdresse des Slaves zu dem abgefragt wird</param>
        public bool ReadField(System.Net.IPAddress actip)
        {
            // Non-short-circuit &, so all three reads run even when an earlier one fails. The
            // result is true only if every present field was read.
            return ReadMomField(actip) & ReadIniField(actip) & ReadFacField(actip);
        }
        private bool ReadMomField(System.Net.IPAddress actip)
        {
            object objret = null;
            // On a failed read the command field keeps its previous values.
            if (_snmpobejct.TryGetValue(actip, out objret))
            {
                if (_fieldconverter != null)
                    _fieldobject.SetMomValue(_fieldconverter(objret), false, false, true);
                else
                    _fieldobject.SetMomValue(objret.ToString().Trim('\0'), false, false, true);
                if (_fieldalarmconverter != null)
                    _fieldobject.SetAlarmLevel(_fieldalarmconverter(objret));
                return true;
            }
            return false;
        }
        private bool ReadIniField(System.Net.IPAddress actip)
        {
            if (_snmpobejctini != null)
            {
                object objret = null;
                if (_snmpobejctini.TryGetValue(actip, out objret))
                {
                    if (_fieldconverter != null)
                        _fieldobject.INITEXT = _fieldconverter(objret);
                    else
                        _fieldobject.INITEXT = objret.ToString().Trim('\0');
                    return true;
                }
                return false;
            }
            // An absent ini field counts as success so it does not fail ReadField. ReadFacField
            // does the same.
            return true;
        }
        private bool ReadFacField(System.Net.IPAddress actip)
        {
            if (_snmpobejctfac != null)
            {
                object objret = null;
                if (_snmpobejctfac.TryGetValue(actip, out objret))
                {
                    if (_fieldconverter != null)
                        _fieldobject.FactoryText = _fieldconverter(objret);
                    else
                        _fieldobject.FactoryText = objret.ToString().Trim('\0');
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sendet den Wert im snmp am object
        /// Ist _fieldobject im modus OSD kann ein neuer Wert innerhalb des OSD Menus erzeugt werde
        /// der durch osd refresh abgeschlossen wird
        /// wird der Wert im OSD Menu verändert kann auch der Wert im Mom Objekt aktualisiert werden,
        /// dad der setzvorgang vu _snmpobejct auf alle phys. slaves geeint sein muss
        /// </summary>
        /// <param name="actip">IPAdresse des Slaves zu dem geschrieben wird</param>
        /// <returns></returns>
        public bool SetField(System.Net.IPAddress actip)
        {

            // A value is sent only while the command is switched on. Otherwise nothing is written
            // and the result is false.
            if (_fieldobject.CmdOn)
            {
                string value = "";
                _fieldobject.GetCommandValue(out value);
                // The send converter transforms the command text before it is written.
                if (_sendconverter != null)
                    return (_snmpobejct.TrySetValue(actip, _sendconverter(value)));
                return _snmpobejct.TrySetValue(actip, value);
            }
            return false;
        }

    }
}
