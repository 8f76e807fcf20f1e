/*
 * Registers each known device type string with a prototype parameter object, a support level and
 * optional firmware and hardware versions, then hands out fresh parameter objects by type.
 * CreateParameter asks the inherited GetBestFit for the registered entry that matches the type and
 * versions, then instantiates that entry's runtime class. Unknown types, or types with no fitting
 * entry, yield plain base parameters.
 */
using EllaNix;
using CommonDeviceModules.Support;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRVF12.BRVF12
{
    class DeviceParameters : SupportHelper
    {
        public DeviceParameters() 
        {
            _supportedParameters = new List<(string type, ParameterByVersion param)>();
            AddDevice("BRSF10", new BRSF10Parameters(), 100);
            AddDevice("BRSD11", new BRSD11Parameters(), 100);
            AddDevice("BRVF12", new BRVF12Parameters(), 100);
            AddDevice("BRSC14", new BRSC14Parameters(), 100);
            AddDevice("BRRV10", new BRRV10Parameters(), 100);
            // BRSD10 is the only entry tied to a version, hardware 2.0, and it carries the higher
            // support level of 110.
            AddDevice("BRSD10", new BRSD10Parameters(), 110, null, new Version(2, 0, 0, 0));
        }

        public override IParam CreateParameter(string type, string fwVersion = "", string hwVersion = "")
        {
            Version sfw = HelperClass.ConvertToversion(fwVersion);
            Version shw = HelperClass.ConvertToversion(hwVersion);
            if (IsDeviceSupported(type))
            {
                ParameterByVersion param = GetBestFit(type, fwVersion, hwVersion);
                if(param != null)
                    return (IParam)Activator.CreateInstance(param.Parameter.GetType());
            }
            return new BRVFBaseParameters();
        }

        protected void AddDevice(string type, IParam parameter, int supportLevel, Version fw = null, Version hw = null)
        { _supportedParameters.Add((type, new ParameterByVersion(fw, hw, supportLevel, parameter))); }
    }
}
