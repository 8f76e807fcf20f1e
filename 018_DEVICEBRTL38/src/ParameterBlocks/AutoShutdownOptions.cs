using System.Collections.Generic;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRTL38.ParameterBlocks
{
    /// <summary>
    /// 012's auto shutdown block, with the module shutdown that CoreBRTL38 shows in factory mode.
    /// </summary>
    public class AutoShutdownOptions : DEVICE_BRPL38.ParameterBlocks.AutoShutdownOptions
    {
        private SNMPCommandField _moduleSHDN = null;

        public AutoShutdownOptions(Dictionary<string, string> parameters, IParam deviceparameters = null, SNMPCommandField autoSHDNEnable = null)
            : base(parameters, deviceparameters, autoSHDNEnable)
        {
        }

        public SNMPCommandField ModuleSHDN { get => _moduleSHDN; }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            base.InitFields(actparameters);

            // Module SHDN: the device object it reads is not in the repository, so it has no SNMP
            // object, stays out of the field list and keeps its "---" text.
            CommandField commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Module SHDN"),
                _deviceparameters,
                "---");
            _moduleSHDN = new SNMPCommandField(commandfield, null);
        }
    }
}
