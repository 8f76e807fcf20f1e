/*
 * Groups one power manager's SNMP values into a parameter block. InitFields pairs each display
 * field with an SNMP object and puts the pair in the shared field list, which GetSNMPFields,
 * SyncData and GetFieldConfig then walk. The five voltage and timeout thresholds are the only
 * fields given a third CommandField argument. They alone feed the mismatch check and the
 * config-only view. Block health comes from the base check plus the connection field's text, and
 * InitFields must have run before other members are used, since the properties read the fields it
 * assigns.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;

namespace DEVICE_BRMF55
{
    public class PowerManager : DevParamBlock
    {
        public PowerManager(Dictionary<string, string> parameters, IParam deviceparameters = null) :
            base(parameters, deviceparameters)
        {
            // InitFields runs only after the base constructor has finished, so until it returns
            // the field properties are null.
            InitFields(parameters);
        }

        #region Public properties

        /// <summary>
        /// Read-only accessors; InitFields adds the field objects to the list through these
        /// properties, so each must keep returning its own backing field.
        /// </summary>
        public SNMPCommandFieldLocal ManagerType { get { return _managertype; } }
        public SNMPCommandFieldLocal ManagerHW { get { return _managerhw; } }
        public SNMPCommandFieldLocal ManagerFW { get { return _managerfw; } }
        public SNMPCommandFieldLocal ManagerConnected { get { return _managerconnected; } }
        public SNMPCommandFieldLocal MainSupply { get { return _mainsupply; } }
        public SNMPCommandFieldLocal BatterySupply { get { return _batterysupply; } }
        public SNMPCommandFieldLocal MainSupplyState { get { return _mainsupplystate; } }
        public SNMPCommandFieldLocal BatterySupplyState { get { return _batterysupplystate; } }
        public SNMPCommandFieldLocal RelayState { get { return _relaystate; } }
        public SNMPCommandFieldLocal MainToBattery { get { return _maintobattery; } }
        public SNMPCommandFieldLocal BatterytoMain { get { return _batterytomain; } }
        public SNMPCommandFieldLocal BatteryGuard { get { return _batteryguard; } }
        public SNMPCommandFieldLocal BatteryTurnOn { get { return _batteryturnon; } }
        public SNMPCommandFieldLocal BatterySwitchOffTime { get { return _batteryswitchofftime; } }
        public SNMPCommandFieldLocal RelayDebug { get { return _relaydebug; } }

        #endregion
        
        #region Parameter fields    

        /// <summary>
        /// Identity and link fields: Type, HW and FW read strings, while Connection reads an Int32
        /// shown through InConnectedConverter.
        /// </summary>
        private SNMPCommandFieldLocal _managertype;
        private SNMPCommandFieldLocal _managerhw;
        private SNMPCommandFieldLocal _managerfw;
        private SNMPCommandFieldLocal _managerconnected;
        
        /// <summary>
        /// Supply readings in volts, read as strings with no converter.
        /// </summary>
        private SNMPCommandFieldLocal _mainsupply;
        private SNMPCommandFieldLocal _batterysupply;
        
        /// <summary>
        /// State fields: the two supply states are shown through InLowOkConverter and the relay
        /// state through InRelayConverter.
        /// </summary>
        private SNMPCommandFieldLocal _mainsupplystate;
        private SNMPCommandFieldLocal _batterysupplystate;
        private SNMPCommandFieldLocal _relaystate;
        
        /// <summary>
        /// Threshold fields, the only ones built with a non-empty third CommandField argument;
        /// IsParameterMismatch and the config-only view of GetFieldConfig use just these five.
        /// </summary>
        private SNMPCommandFieldLocal _maintobattery;
        private SNMPCommandFieldLocal _batterytomain;
        private SNMPCommandFieldLocal _batteryguard;
        private SNMPCommandFieldLocal _batteryturnon;
        private SNMPCommandFieldLocal _batteryswitchofftime;
        
        private SNMPCommandFieldLocal _relaydebug;

        #endregion

        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Initialization of parameter fields
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list on each call, so running InitFields again replaces the fields instead of
            // appending duplicates to the old list.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField basefield = null;
            SNMPField snmpfield = null;

            // One SNMP configuration derived from the parameters is shared by every field created
            // below.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            //Type 
            basefield = new CommandField("Type", "", "", "", _deviceparameters);
            // basefield and snmpfield are reused for each field, and every SNMPField takes its
            // display name from the CommandField built just before it, so each pair must be
            // created in this order.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.5.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _managertype = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(ManagerType);
            //HW
            basefield = new CommandField("HW. Version", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.10.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _managerhw = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(ManagerHW);
            //FW
            basefield = new CommandField("FW. Version", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.15.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _managerfw = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(ManagerFW);
            //connected
            basefield = new CommandField("Connection", "", "", "", _deviceparameters);
            // The connection value is read as an Int32, unlike the identity strings; IsBlockError
            // later tests this field's MomText.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", TypeCode.Int32, snmpconfig, basefield.DisplayName, -1, 2);
            _managerconnected = new SNMPCommandFieldLocal(basefield, snmpfield, null, null, new FieldValueConverter(BRMF55Parameters.InConnectedConverter));
            _fieldlist.Add(ManagerConnected);

            //Main
            basefield = new CommandField("Main Supply", "V", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.5.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _mainsupply = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(MainSupply);
            //Battery
            basefield = new CommandField("Battery Supply", "V", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.10.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _batterysupply = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(BatterySupply);
            //State main
            basefield = new CommandField("Main Supply State", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.15.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _mainsupplystate = new SNMPCommandFieldLocal(basefield, snmpfield, null, null, new FieldValueConverter(BRMF55Parameters.InLowOkConverter));
            _fieldlist.Add(MainSupplyState);
            //State battery
            basefield = new CommandField("Battery State", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.20.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _batterysupplystate = new SNMPCommandFieldLocal(basefield, snmpfield, null, null, new FieldValueConverter(BRMF55Parameters.InLowOkConverter));
            _fieldlist.Add(BatterySupplyState);
            //Relay State
            basefield = new CommandField("Relay State", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.25.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _relaystate = new SNMPCommandFieldLocal(basefield, snmpfield, null, null, new FieldValueConverter(BRMF55Parameters.InRelayConverter));
            _fieldlist.Add(RelayState);

            //Thresholds
            basefield = new CommandField("Main to Battery", "V", "PMMTB", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.5.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _maintobattery = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(MainToBattery);
            basefield = new CommandField("Battery to Main", "V", "PMBTM", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.10.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _batterytomain = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(BatterytoMain);
            basefield = new CommandField("Battery Guard Voltage", "V", "PMBGU", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.15.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _batteryguard = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(BatteryGuard);
            basefield = new CommandField("Battery Turn On Voltage", "V", "PMBTO", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.20.0", TypeCode.String, snmpconfig, basefield.DisplayName, -1, 2);
            _batteryturnon = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(BatteryTurnOn);
            basefield = new CommandField("Battery Timeout", "s", "PMBSOT", "", _deviceparameters);
            // The timeout is the only threshold typed Int32 and measured in seconds; the four
            // voltage thresholds are read as strings.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.25.0", TypeCode.Int32, snmpconfig, basefield.DisplayName, -1, 2);
            _batteryswitchofftime = new SNMPCommandFieldLocal(basefield, snmpfield);
            _fieldlist.Add(BatterySwitchOffTime);
        }

        /// <summary>
        /// Get the SNMP fields assigned to parameters
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {
            List<object> retval = new List<object>();

            // The foreach casts each entry to SNMPCommandFieldLocal, so every field put into the
            // list must be of that type or the loop throws InvalidCastException.
            foreach (SNMPCommandFieldLocal field in FieldList)
            {
                retval.Add(field.SNMPObject);
                // Ini and Fac objects are included only when present. With the 14 fields built
                // here and none of them set, the result holds 14 objects, and a field that has
                // both contributes three.
                if (field.SNMPObjectIni != null) retval.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) retval.Add(field.SNMPObjectFac);
            }

            return retval;
        }

        /// <summary>
        /// Alarm refresh from outside
        /// </summary>
        /// <param name="alarmlist"></param>
        public void RefreshAlarms(List<bool> alarmlist)
        {
        }

        /// <summary>
        /// query of general parameter block error
        /// </summary>
        /// <returns></returns>
        public override bool IsBlockError()
        {
            // The single | evaluates both sides. ToUpper makes the test case-insensitive, so
            // "Connected" and "connected" both pass, while any other text, including an empty one,
            // marks the block as faulty even when the base check is clear.
            return base.IsBlockError() |
                ManagerConnected.FieldObject.MomText.ToUpper() != "CONNECTED";
        }

        /// <summary>
        /// query of mismatch in the parameters
        /// </summary>
        /// <returns></returns>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            // checkMode is not used. The result is true as soon as any of the five thresholds has
            // a MomDisplayText that differs from its MomText, and || stops at the first such
            // field.
            var retval = (MainToBattery.FieldObject.MomDisplayText != MainToBattery.FieldObject.MomText ||
                          BatterytoMain.FieldObject.MomDisplayText != BatterytoMain.FieldObject.MomText ||
                          BatteryGuard.FieldObject.MomDisplayText != BatteryGuard.FieldObject.MomText ||
                          BatteryTurnOn.FieldObject.MomDisplayText != BatteryTurnOn.FieldObject.MomText ||
                          BatterySwitchOffTime.FieldObject.MomDisplayText != BatterySwitchOffTime.FieldObject.MomText);

            return retval;
        }

        /// <summary>
        /// Data sync and update
        /// </summary>
        /// <param name="autorefresh"></param>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Fields sync one after another in list order with the same two flags; the method
            // returns true whatever happens inside the loop.
            foreach (SNMPCommandFieldLocal field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Helper function for parameter config window
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var retval = new List<object>();

            // superuser is not consulted. onlyconfig alone picks between the five thresholds and
            // all 14 list fields, each in InitFields order, and only the main SNMPObject is added,
            // with no Ini or Fac objects.
            if (onlyconfig)
            {
                retval.Add(MainToBattery.SNMPObject);
                retval.Add(BatterytoMain.SNMPObject);
                retval.Add(BatteryGuard.SNMPObject);
                retval.Add(BatteryTurnOn.SNMPObject);
                retval.Add(BatterySwitchOffTime.SNMPObject);
            }
            else
            {
                retval.Add(ManagerType.SNMPObject);
                retval.Add(ManagerHW.SNMPObject);
                retval.Add(ManagerFW.SNMPObject);
                retval.Add(ManagerConnected.SNMPObject);
                retval.Add(MainSupply.SNMPObject);
                retval.Add(BatterySupply.SNMPObject);
                retval.Add(MainSupplyState.SNMPObject);
                retval.Add(BatterySupplyState.SNMPObject);
                retval.Add(RelayState.SNMPObject);
                retval.Add(MainToBattery.SNMPObject);
                retval.Add(BatterytoMain.SNMPObject);
                retval.Add(BatteryGuard.SNMPObject);
                retval.Add(BatteryTurnOn.SNMPObject);
                retval.Add(BatterySwitchOffTime.SNMPObject);
            }

            return retval;
        }
    }
}
