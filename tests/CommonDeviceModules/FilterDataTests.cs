using CommonDeviceModules.SDR;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    public class FilterDataTests
    {
        [Fact]
        public void ReadFilterFile_TakesIndexAndHexDataPerLine_LaterLineWins()
        {
            var filters = FilterData.ReadFilterFile(new[] { "0=0A1B", "3 = 01 FF", "0=C0DE" });

            Assert.Equal(2, filters.Count);
            Assert.Equal("C0DE", filters[0]);
            Assert.Equal("01 FF", filters[3]);
        }

        [Theory]
        [InlineData("")]
        [InlineData("0A1B")]
        [InlineData("band=0A1B")]
        [InlineData("1=0A1")]
        [InlineData("1=0G")]
        public void ReadFilterFile_SkipsLinesThatAreNoFilter(string line)
        {
            Assert.Empty(FilterData.ReadFilterFile(new[] { line }));
        }
    }
}
