using System.Collections.Generic;
using CommonDeviceModules;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    public class DevConfigDisplayTests
    {
        /// <summary>
        /// A device's own InfoID enum, in another order than the one DevConfigDisplay was written for.
        /// </summary>
        private enum InfoID { PROGRESSMAX, PROGRESSACT, LASTAPPLY, LASTLOAD, LASTSAVE }

        [Fact]
        public void InfoChanged_MatchesTheDevicesInfoIDsByName()
        {
            var display = new DevConfigDisplay();

            display.InfoChanged(new Dictionary<InfoID, string>
            {
                { InfoID.LASTSAVE, "saved.xml" }, { InfoID.LASTLOAD, "chosen.xml" }, { InfoID.LASTAPPLY, "applied.xml" },
                { InfoID.PROGRESSACT, "3" }, { InfoID.PROGRESSMAX, "x" },
            });

            Assert.Equal("saved.xml", display.LastSavedFile);
            Assert.Equal("chosen.xml", display.SelectedFile);
            Assert.Equal("applied.xml", display.LastLoadFile);
            Assert.Equal(3, display.Progress);
            Assert.Equal(0, display.ProgressMax);
        }

        [Fact]
        public void InfoChanged_MissingKeysLeaveTheirValues()
        {
            var display = new DevConfigDisplay();

            display.InfoChanged(new Dictionary<InfoID, string> { { InfoID.LASTSAVE, "saved.xml" } });

            Assert.Equal("saved.xml", display.LastSavedFile);
            Assert.Equal("N/A", display.SelectedFile);
            Assert.Equal("N/A", display.LastLoadFile);
        }
    }
}
