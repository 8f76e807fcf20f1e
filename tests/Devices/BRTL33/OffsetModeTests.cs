using CommonDeviceModules.SDR;
using DEVICE_BRTL33;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTL33
{
    /// <summary>
    /// The offset the Core sets on both links from the channel 1 offsets read from the device.
    /// </summary>
    public class OffsetModeTests
    {
        [Theory]
        [InlineData(OffsetMode.Plus625, OffsetMode.Plus625, OffsetMode.Plus625, true)]
        [InlineData(OffsetMode.Plus1250, OffsetMode.Unknown, OffsetMode.Plus1250, false)]
        [InlineData(OffsetMode.Unknown, OffsetMode.Zero, OffsetMode.Unknown, false)]
        public void AreTheTwoLinkOffsetModesIdentical_TakesTheUplinkWhenKnown(OffsetMode up, OffsetMode down, OffsetMode set, bool same)
        {
            Assert.Equal(set, CoreBRTL33.AreTheTwoLinkOffsetModesIdentical(up, down, out bool syncNeeded));
            Assert.Equal(same, syncNeeded);
        }
    }
}
