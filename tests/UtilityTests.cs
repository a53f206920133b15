/*
 * Round-trips text through the service's string encryption, and checks that a key the service does
 * not accept makes both calls return a fixed answer string rather than throw.
 */
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>Service utilities, through WebService as the service joins them.</summary>
    public class UtilityTests
    {
        [Fact]
        public void EncryptThenDecryptWithTheServiceKeyGivesTheTextBack()
        {
            WebService ws = new WebService();
            // Mixed Chinese and ASCII text checks that non-ASCII characters survive the round
            // trip.
            string cipher = ws.EncryptString("门店 Host=x;Port=1", "YOUR_SECRET_KEY");
            Assert.NotEqual("门店 Host=x;Port=1", cipher);
            Assert.Equal("门店 Host=x;Port=1", ws.DecryptString(cipher, "YOUR_SECRET_KEY"));
        }

        [Fact]
        public void AWrongKeyGetsTheServiceOwnAnswer()
        {
            WebService ws = new WebService();
            Assert.Equal("Key不正确。", ws.EncryptString("abc", "wrong"));
            Assert.Equal("Key不正确。", ws.DecryptString("abc", "wrong"));
        }
    }
}
