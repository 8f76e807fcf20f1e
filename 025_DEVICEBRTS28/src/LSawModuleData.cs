using System.Collections.Generic;
using CommonHelpers;
using EllaNix;

namespace DEVICE_BRTS28
{
    /// <summary>
    /// 012's uplink module block, with the Unmute Level and Unmute Speed the BRTS28 Core shows or
    /// hides and stages.
    /// </summary>
    public class LSawModuleData : DEVICE_BRPL38.LSawModuleData
    {
        SNMPCommandField _unmutelevel;
        SNMPCommandField _unmutespeed;

        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Unmute Level and Unmute Speed (IDs as ConfigFilter names them, function 29). Their
            // OIDs are nowhere in the part, so they carry no SNMP field and stay out of the field
            // list: the Core only shows or hides them and stages their values.
            CommandField cf = new CommandField(new CommandFieldConfig().SetDisplayName("Unmute Level").SetID("UNMUTE_LEVEL")
                .SetUnit("dBm")
                .SetFieldValueConverter(new FieldValueConverter(BRTS28Parameters.TruncConverter)), _deviceparameters, "---");
            _unmutelevel = new SNMPCommandField(cf, null);
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Unmute Time").SetID("UNMUTE_TIME")
                .SetUnit("(s)"), _deviceparameters, "---");
            _unmutespeed = new SNMPCommandField(cf, null);
        }

        public SNMPCommandField UnMuteLevel
        {
            get { return _unmutelevel; }
        }
        public SNMPCommandField UnMuteSpeed
        {
            get { return _unmutespeed; }
        }
    }
}
