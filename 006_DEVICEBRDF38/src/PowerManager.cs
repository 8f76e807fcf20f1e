/*
 * Exposes a power manager's identity, supply voltages, supply and relay states, and switching
 * thresholds as a block of SNMP-backed fields. The constructor runs InitFields, which pairs a
 * display CommandField with an SNMP object identifier for each value and collects the pairs in
 * _fieldlist. Later calls (GetFields, GetSNMPFields, SyncData, IsBlockError, GetFieldConfig) all
 * read those same instances, so InitFields must have run first. Syncing pulls values field by
 * field. The block reports an error when the connection field's text is not CONNECTED.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MelveTro;
using EllaNix;
using System.ComponentModel;
using CommonDeviceModules;
using CommonHelpers;
using SmallUCLibrary;

namespace DEVICE_BRDF38
{
    public class PowerManager : DevParamBlock
    {
        /// <summary>
        /// Each of the fields below gets its value in InitFields and is otherwise null. The public
        /// getters return these references directly.
        /// </summary>
        SNMPCommandField _managertype = null;
        SNMPCommandField _managerhw = null;
        SNMPCommandField _managerfw = null;
        SNMPCommandField _managerconnected = null;
        SNMPCommandField _mainsupply = null;
        SNMPCommandField _batterysupply = null;
        SNMPCommandField _mainsupplystate = null;
        SNMPCommandField _batterysupplystate = null;
        SNMPCommandField _relaystate = null;
        SNMPCommandField _maintobattery = null;
        SNMPCommandField _batterytomain = null;
        SNMPCommandField _batteryguard = null;
        SNMPCommandField _batteryturnon = null;
        SNMPCommandField _batteryswitchofftime = null;
        SNMPCommandField _relaydebug = null;

        public PowerManager(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Builds the fields and _fieldlist. Until this returns, each getter below yields null.
            InitFields(parameters);
        }
        public SNMPCommandField ManagerType { get { return _managertype;  } }
        public SNMPCommandField ManagerHW { get { return _managerhw; } }
        public SNMPCommandField ManagerFW { get { return _managerfw; } }
        public SNMPCommandField ManagerConnected { get { return _managerconnected; } }
        public SNMPCommandField MainSupply { get { return _mainsupply; } }
        public SNMPCommandField BatterySupply { get { return _batterysupply; } }
        public SNMPCommandField MainSupplyState { get { return _mainsupplystate; } }
        public SNMPCommandField BatterySupplyState { get { return _batterysupplystate; } }
        public SNMPCommandField RelayState { get { return _relaystate; } }
        public SNMPCommandField MainToBattery { get { return _maintobattery; } }
        public SNMPCommandField BatterytoMain { get { return _batterytomain; } }
        public SNMPCommandField BatteryGuard { get { return _batteryguard; } }
        public SNMPCommandField BatteryTurnOn { get { return _batteryturnon; } }
        public SNMPCommandField BatterySwitchOffTime { get { return _batteryswitchofftime; } }

        public SNMPCommandField RelayDebug { get { return _relaydebug; } }

        /// <summary>
        /// Builds the fields in a fixed order, and that order is also the order in which GetFields,
        /// GetSNMPFields and SyncData walk the list. All SNMP objects share the one SNMPConfig
        /// taken from actparameters, and each uses its CommandField's DisplayName as its label.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list is created on each call, so running this again replaces the previous
            // fields instead of appending to them.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig conf = null;
            CommandField cf = null;
            SNMPChannel.SNMPField sf = null;

            conf = SNMPConfig.GetConfig(actparameters);
            cf = new CommandField("Type", "", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.5.5.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            // Each field is stored in its backing variable before it is added through the getter.
            // If those two lines were swapped, null would be added to the list.
            _managertype = new SNMPCommandField(cf, sf);
            _fieldlist.Add(ManagerType);

            cf = new CommandField("HW. Version", "", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.5.10.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _managerhw = new SNMPCommandField(cf, sf);
            _fieldlist.Add(ManagerHW);

            cf = new CommandField("FW. Version", "", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.5.15.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _managerfw = new SNMPCommandField(cf, sf);
            _fieldlist.Add(ManagerFW);

            cf = new CommandField("Connection", "", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.5.20.0", SNMPDefinitions.SNMPDataTypeCode.Integer,
                conf, cf.DisplayName);
            // Connection is read as an Integer and passed through InConnectedConverter.
            // IsBlockError later reads this field's MomText to decide whether the block is in
            // error.
            _managerconnected = new SNMPCommandField(cf, sf, null, null,new FieldValueConverter(BRDFBaseParameters.InConnectedConverter));
            _fieldlist.Add(ManagerConnected);

            cf = new CommandField("Main Supply", "V", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.10.5.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _mainsupply = new SNMPCommandField(cf, sf);
            _fieldlist.Add(MainSupply);

            cf = new CommandField("Battery Supply", "V", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.10.10.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _batterysupply = new SNMPCommandField(cf, sf);
            _fieldlist.Add(BatterySupply);

            cf = new CommandField("Main Supply State", "", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.10.15.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            // The two supply-state fields share InLowOkConverter, while the relay field below uses
            // InRelayConverter.
            _mainsupplystate = new SNMPCommandField(cf, sf,null,null,new FieldValueConverter(BRDFBaseParameters.InLowOkConverter));
            _fieldlist.Add(MainSupplyState);

            cf = new CommandField("Battery State", "", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.10.20.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _batterysupplystate = new SNMPCommandField(cf, sf, null, null, new FieldValueConverter(BRDFBaseParameters.InLowOkConverter));
            _fieldlist.Add(BatterySupplyState);


            cf = new CommandField("Relay State", "", "", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.10.25.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _relaystate = new SNMPCommandField(cf, sf, null, null, new FieldValueConverter(BRDFBaseParameters.InRelayConverter));
            _fieldlist.Add(RelayState);

            // The five threshold fields from here on are the only ones built with a non-empty
            // third CommandField argument. They also form the onlyconfig set returned by
            // GetFieldConfig.
            cf = new CommandField("Main to Battery", "V","PMMTB", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.15.5.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _maintobattery = new SNMPCommandField(cf, sf);
            _fieldlist.Add(MainToBattery);

            cf = new CommandField("Battery to Main", "V", "PMBTM", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.15.10.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _batterytomain = new SNMPCommandField(cf, sf);
            _fieldlist.Add(BatterytoMain);

            cf = new CommandField("Battery Guard Voltage", "V", "PMBGU", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.15.15.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _batteryguard = new SNMPCommandField(cf, sf);
            _fieldlist.Add(BatteryGuard);

            cf = new CommandField("Battery Turn On Voltage", "V", "PMBTO", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.15.20.0", SNMPDefinitions.SNMPDataTypeCode.OctectString,
                conf, cf.DisplayName);
            _batteryturnon = new SNMPCommandField(cf, sf);
            _fieldlist.Add(BatteryTurnOn);

            // Unlike the voltage thresholds, which are OctetString objects, the timeout is an
            // Integer object with unit seconds.
            cf = new CommandField("Battery Timeout", "s", "PMBSOT", "", _deviceparameters);
            sf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.10.15.25.0", SNMPDefinitions.SNMPDataTypeCode.Integer,
                conf, cf.DisplayName);
            _batteryswitchofftime = new SNMPCommandField(cf, sf);
            _fieldlist.Add(BatterySwitchOffTime);
        }


        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields in list order. Each field's main SNMP object is always added,
        /// followed by its Ini and Fac objects only when they are non-null. For example, 14 fields
        /// where exactly one has both extras yield 16 objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> rv = new List<object>();
            foreach (SNMPCommandField scf in FieldList)
            {
                rv.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null)
                    rv.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null)
                    rv.Add(scf.SNMPObjectFac);
            }
            return rv;

        }

        public void RefreshAlarms(List<bool> alarmlist)
        {
        }

        /// <summary>
        /// Combines the base check with the connection field. ToUpper makes the comparison
        /// case-insensitive, so Connected passes, while any other text, such as Disconnected, marks
        /// the block as in error.
        /// </summary>
        public override bool IsBlockError()
        {
            bool rv = base.IsBlockError();
            rv |= (ManagerConnected.FieldObject.MomText.ToUpper() != "CONNECTED");
            return rv;
        }

        /// <summary>
        /// No parameter comparison is made, so every checkMode yields false.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            bool isMismatch = false;

            return isMismatch;
        }

        /// <summary>
        /// Asks each field to sync with the caller's flags. It returns true whatever the individual
        /// fields did, so this result carries no per-field outcome.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField scf in FieldList)
                scf.SyncValues(autorefresh, forcerefresh);

            return true;
        }

        /// <summary>
        /// With onlyconfig set, returns just the five threshold fields. Otherwise it returns all
        /// fourteen fields in InitFields order. The superuser flag changes neither list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> rv = new List<object>();
            if (onlyconfig)
            {
                rv.Add(MainToBattery.SNMPObject);
                rv.Add(BatterytoMain.SNMPObject);
                rv.Add(BatteryGuard.SNMPObject);
                rv.Add(BatteryTurnOn.SNMPObject);
                rv.Add(BatterySwitchOffTime.SNMPObject);
            }
            else
            {
                rv.Add(ManagerType.SNMPObject);
                rv.Add(ManagerHW.SNMPObject);
                rv.Add(ManagerFW.SNMPObject);
                rv.Add(ManagerConnected.SNMPObject);
                rv.Add(MainSupply.SNMPObject);
                rv.Add(BatterySupply.SNMPObject);
                rv.Add(MainSupplyState.SNMPObject);
                rv.Add(BatterySupplyState.SNMPObject);
                rv.Add(RelayState.SNMPObject);
                rv.Add(MainToBattery.SNMPObject);
                rv.Add(BatterytoMain.SNMPObject);
                rv.Add(BatteryGuard.SNMPObject);
                rv.Add(BatteryTurnOn.SNMPObject);
                rv.Add(BatterySwitchOffTime.SNMPObject);
            }
            return rv;
        }
    }

   
}
