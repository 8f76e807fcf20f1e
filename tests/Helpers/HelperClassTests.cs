using System;
using System.Collections.Generic;
using System.Net;
using CommonHelpers;
using Xunit;

namespace RepeaterPlugins.Tests.Helpers
{
    public class HelperClassTests
    {
        const string Pre = "1.3.6.1.4.1.38142.5.1.1.2.103.4";

        [Theory]
        [InlineData(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.7.0", new[] { 2, 5 }, ".1.3.6.1.4.1.38142.5.1.1.2.103.4.2.5.5.7.0")]
        [InlineData("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.2.2.0", new[] { 3 }, "1.3.6.1.4.1.38142.5.1.1.2.103.4.3.2.2.0")]
        [InlineData("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.6.2.5.0", new[] { 1, 4, 7 }, "1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.7.2.5.0")]
        public void GenerateOid_ReplacesTheComponentsAfterThePrefixByTheIndices(string template, int[] indices, string expected)
        {
            Assert.Equal(expected, HelperClass.GenerateOid(template, Pre, indices));
        }

        /// <summary>027's CenterAlarms (and 013's, 014's) give the prefix "...15.4.0" for OIDs "...15.4.1.4...".</summary>
        [Theory]
        [InlineData(1, 4, "1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.1.0")]
        [InlineData(2, 3, "1.3.6.1.4.1.38142.5.1.1.2.15.4.2.3.3.11.1.0")]
        public void GenerateOid_APrefixEndingInTheInstanceZero_PutsTheIndicesAfterItsParent(int rf, int slave, string expected)
        {
            Assert.Equal(expected, HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.1.0", "1.3.6.1.4.1.38142.5.1.1.2.15.4.0", rf, slave));
        }

        [Theory]
        [InlineData("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.5.7.0")]
        [InlineData("1.3.6.1.4.1.38142.5.1.1.2.103.4.1")]
        public void GenerateOid_ThrowsForAnOidNotBelowThePrefixOrTooShort(string oid)
        {
            Assert.Throws<ArgumentException>(() => HelperClass.GenerateOid(oid, Pre, 1, 4));
        }

        [Theory]
        [InlineData(5, 0, true)]
        [InlineData(5, 1, false)]
        [InlineData(5, 2, true)]
        [InlineData(int.MinValue, 31, true)]
        public void BitFromInt32_ReadsBitNCountingFromZero(int value, int bit, bool expected)
        {
            Assert.Equal(expected, value.BitFromInt32(bit));
            Assert.Equal(expected, HelperClass.BitFromUInt32(unchecked((uint)value), bit));
        }

        [Theory]
        [InlineData("V1.7.5", "1.7.5.0")]
        [InlineData("2.0", "2.0.0.0")]
        [InlineData("", "0.0.0.0")]
        [InlineData(null, "0.0.0.0")]
        public void ConvertToversion_TakesTheFirstNumberRunWithFourComponents(string text, string expected)
        {
            Assert.Equal(Version.Parse(expected), HelperClass.ConvertToversion(text));
        }

        [Fact]
        public void ConvertToversion_ComparesWithTwoAndFourComponentVersions()
        {
            Assert.True(HelperClass.ConvertToversion("2.0") >= new Version(2, 0, 0, 0));
            Assert.True(HelperClass.ConvertToversion("3.0") >= new Version(3, 0));
            Assert.False(HelperClass.ConvertToversion("1.7.4") >= new Version(1, 7, 5));
        }

        [Theory]
        [InlineData("HW 2.1", 2.1)]
        [InlineData("3", 3.0)]
        [InlineData(null, 0.0)]
        public void GetVersion_ReadsTheFirstNumber(string text, double expected)
        {
            Assert.Equal(expected, HelperClass.GetVersion(text));
        }

        [Theory]
        [InlineData("127.0.0.1", true)]
        [InlineData(" 127.0.0.1 ", true)]
        [InlineData("10.1", false)]
        [InlineData("256.1.1.1", false)]
        [InlineData("abc", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void IpParser_AcceptsOnlyDottedIPv4(string text, bool expected)
        {
            IPAddress address;
            Assert.Equal(expected, HelperClass.IpParser(text, out address));
            if (expected)
                Assert.Equal(IPAddress.Loopback, address);
        }

        [Fact]
        public void ProcessCountryCode_ReadsTheLimitsOfOneAndTwoBands()
        {
            var one = HelperClass.ProcessCountryCode("FREQUP1MIN=380;FREQDOWN1MIN=390;BANDWIDTH=10");
            Assert.Equal(380, one["FREQUP1MIN"]);
            Assert.Equal(390, one["FREQDOWN1MIN"]);
            Assert.Equal(10, one["BANDWIDTH"]);
            Assert.Equal(10, one["BANDWIDTHUP1"]);
            Assert.False(one.ContainsKey("FREQUP2MIN"));

            var two = HelperClass.ProcessCountryCode(" frequp1min = 806.5 ; FREQDOWN1MIN=851;BANDWIDTH=15;BANDWIDTHUP1=4;FREQUP2MIN=410;FREQDOWN2MIN=420;BANDWIDTH2=2.5");
            Assert.Equal(806.5, two["FREQUP1MIN"]);
            Assert.Equal(4, two["BANDWIDTHUP1"]);
            Assert.Equal(15, two["BANDWIDTHDOWN1"]);
            Assert.Equal(410, two["FREQUP2MIN"]);
            Assert.Equal(2.5, two["BANDWIDTH2"]);
        }

        [Fact]
        public void ProcessCountryCode_GivesTheLimitsOfACodeOfFrequencyCodesTxt()
        {
            var limits = HelperClass.ProcessCountryCode("390");
            Assert.Equal(380, limits["FREQUP1MIN"]);
            Assert.Equal(390, limits["FREQDOWN1MIN"]);
            Assert.Equal(10, limits["BANDWIDTH"]);
        }

        [Theory]
        [InlineData("F9999")]
        [InlineData("---")]
        [InlineData("FREQUP1MIN=abc")]
        [InlineData(null)]
        public void ProcessCountryCode_GivesZeroLimitsForACodeWithoutValues(string code)
        {
            var limits = HelperClass.ProcessCountryCode(code);
            Assert.Equal(0, limits["FREQUP1MIN"]);
            Assert.Equal(0, limits["FREQDOWN1MIN"]);
            Assert.Equal(0, limits["BANDWIDTH"]);
        }

        [Fact]
        public void ChannelNumberFromFreq_AFrequencyAboveTheIntRangeGivesItsCarrierNumber()
        {
            // 2150.025 MHz, a DDAS spectrum point: 50.025 MHz above its 100 MHz base, in 25 kHz steps.
            Assert.Equal("2001", HelperClass.ChannelNumberFromFreq(2150025L * 1000, false));
        }

        [Fact]
        public void SplitIntoChunks_CutsInOrderWithAShortLastChunk()
        {
            var chunks = HelperClass.SplitIntoChunks(new List<object> { 1, 2, 3, 4, 5 }, 2);
            Assert.Equal(new[] { 2, 2, 1 }, chunks.ConvertAll(x => x.Count));
            Assert.Equal(new object[] { 5 }, chunks[2]);
            Assert.Empty(HelperClass.SplitIntoChunks(new List<object>(), 8));
            Assert.Throws<ArgumentOutOfRangeException>(() => HelperClass.SplitIntoChunks(new List<object> { 1 }, 0));
        }
    }
}
