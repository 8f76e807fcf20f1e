using DEVICE_BRVF12;
using DEVICE_BRVF12.BRVF12;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRVF12
{
    /// <summary>
    /// 027's parameter sets: amplifier count and features per model, the hardware rule of the
    /// second dry contact, and the display converter.
    /// </summary>
    public class ParameterTests
    {
        [Theory]
        [InlineData("1.9", false)]
        [InlineData("2.0", true)]
        [InlineData("", false)]
        public void BRSD10_SecondDryContact_NeedsHardware2(string hw, bool supported)
        {
            var parameters = new BRSD10Parameters();
            parameters.SetValue("HWVERSION", "", "", hw);

            Assert.Equal(supported, parameters.IsFeatureSupported(BRVFBaseParameters.FEAT_SECONDARY_DRYCONTACT));
        }

        [Theory]
        [InlineData(1001, true)]
        [InlineData(1002, true)]
        [InlineData(BRVFBaseParameters.FEAT_SECONDARY_DRYCONTACT, false)]
        public void BRSD11_SupportsOnlyFeatures1001And1002(int feature, bool supported)
        {
            Assert.Equal(supported, new BRSD11Parameters().IsFeatureSupported(feature));
        }

        [Fact]
        public void AmplifierCount_FollowsTheModel()
        {
            Assert.Equal(2, new BRSD11Parameters().MaxAmpNumber);
            Assert.Equal(1, new BRVF12Parameters().MaxAmpNumber);
            Assert.Equal(0, new BRVFBaseParameters().MaxAmpNumber);
        }

        [Theory]
        [InlineData("2.25", "2.2")]
        [InlineData("12.36\0", "12.4")]
        [InlineData("n/a", "0.0")]
        public void LimitDecPlacesConverter_RoundsToOneDecimal(string read, string shown)
        {
            Assert.Equal(shown, BRVFBaseParameters.LimitDecPlacesConverter(read));
        }
    }
}
