/*
 * Checks StringManager lookups: a known key gives its text, an unknown key comes back unchanged,
 * and GetStrings applies this to each element in order.
 */
using SolvoZo.Localisation;
using Xunit;

namespace SolvoZo.Squid.Tests {
    public class StringManagerTests {
        [Fact]
        public void KnownKeyGivesItsTextAndUnknownKeyGivesItself() {
            Assert.Equal("Access Levels", StringManager.GetString("AccessLevels"));
            Assert.Equal("NoSuchKey", StringManager.GetString("NoSuchKey"));
            Assert.Equal(new[] { "Tip of the Day", "x" }, StringManager.GetStrings(new[] { "TipOfTheDay", "x" }));
        }
    }
}
