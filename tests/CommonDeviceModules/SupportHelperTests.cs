using System;
using System.Collections.Generic;
using CommonDeviceModules.Support;
using EllaNix;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    public class SupportHelperTests
    {
        /// <summary>
        /// Filled the way the device parts fill it (027's DeviceParameters): type, minimum
        /// firmware and hardware, support level.
        /// </summary>
        private class DeviceSupport : SupportHelper
        {
            public DeviceSupport()
            {
                _supportedParameters = new List<(string, ParameterByVersion)>
                {
                    ("BRSF10", new ParameterByVersion(new Version(1, 0), null, 100, null)),
                    ("BRSF10", new ParameterByVersion(new Version(2, 0), null, 105, null)),
                    ("BRSD10", new ParameterByVersion(null, new Version(2, 0, 0, 0), 110, null)),
                };
            }

            public override IParam CreateParameter(string type, string fwVersion = "", string hwVersion = "")
            {
                return null;
            }
        }

        [Theory]
        [InlineData("BRSF10", "1.5", "", 100)]
        [InlineData("BRSF10", "V2.1.3", "", 105)]
        [InlineData("BRSF10", "0.9", "", -1)]
        [InlineData("BRSD10", "1.0", "", -1)]
        [InlineData("BRSD10", "1.0", "2.0", 110)]
        [InlineData("BRTL44", "9.9", "9.9", -1)]
        public void GetSupportLevel_BestLevelWhoseMinimumsTheDeviceMeets(string type, string fw, string hw, int expected)
        {
            Assert.Equal(expected, new DeviceSupport().GetSupportLevel(type, fw, hw));
        }

        [Fact]
        public void GetSupportLevel_FallsBackToTypesContainingTheGivenName()
        {
            var support = new DeviceSupport();

            Assert.True(support.IsDeviceSupported("BRSD"));
            Assert.Equal(110, support.GetSupportLevel("BRSD", "3.0", "2.0"));
        }
    }
}
