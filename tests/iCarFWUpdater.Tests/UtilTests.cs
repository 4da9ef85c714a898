/*
 * Checks Util's version packing, major*1000000 + minor*1000 + patch, so 1.2.30 is 1002030, with
 * malformed strings giving 0 and out-of-range ints giving 0.0.0.
 */
using Utility;
using Xunit;

namespace iCarFWUpdater.Tests
{
    public class UtilTests
    {
        [Fact]
        public void VersionStr_ToInt32_ConvertsBothWays()
        {
            Assert.Equal(1002030, Util.VersionStr_ToInt32("1.2.30"));
            Assert.Equal("1.2.30", Util.VersionInt32_ToStr(1002030));
        }

        [Fact]
        public void VersionStr_ToInt32_MapsMalformedToZero()
        {
            Assert.Equal(0, Util.VersionStr_ToInt32("1.2"));
            Assert.Equal(0, Util.VersionStr_ToInt32("1.2.3a"));
            // A patch of 1000 does not fit its three-digit field, so the string is rejected.
            Assert.Equal(0, Util.VersionStr_ToInt32("1.2.1000"));
            Assert.Equal("0.0.0", Util.VersionInt32_ToStr(1000000000));
            Assert.Equal("0.0.0", Util.VersionInt32_ToStr(-1));
        }
    }
}
