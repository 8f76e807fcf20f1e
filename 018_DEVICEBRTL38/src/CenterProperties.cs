using System;
using System.Collections.Generic;
using CommonHelpers;
using CommonDeviceModules;
using MelveTro.SNMPChannel;
using EllaNix;
using MelveTro;

namespace DEVICE_BRTL38
{
    /// <summary>
    /// 012's center block, with the adaptive gain speed that CoreBRTL38 shows where the device has
    /// the adaptive function.
    /// </summary>
    public class CenterProperties : DEVICE_BRPL38.CenterProperties
    {
        private SNMPCommandField _adapspeed;

        public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
        }

        public SNMPCommandField AdapSpeed
        {
            get { return _adapspeed; }
        }

        protected override void InitFields(Dictionary<String, String> actparameters)
        {
            base.InitFields(actparameters);
            SNMPConfig snmpConfig = SNMPConfig.GetConfig(actparameters);

            // Adaptive gain speed, the next columns of the adaptive gain table (as 019's block reads it),
            // listed right after the adaptive gain level.
            CommandField field = new CommandField((new CommandFieldConfig()).SetDisplayName("Adap. Gain Speed").SetID("ADAPGAINSPEED").SetUnit("dB/s"), _deviceparameters, "---");
            SNMPField snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.8.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            SNMPField snmpfieldini = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.9.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            SNMPField snmpfieldfac = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.10.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _adapspeed = new SNMPCommandField(field, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Insert(_fieldlist.IndexOf(AdapLevel) + 1, AdapSpeed);
        }
    }
}
