/*
 * Checks that the SR string table finds messages by SRC key, that NetworkLicenseRegistrationLimit
 * reads its Description from that table, and how ResolvedPort depends on DefaultPort.
 */
using Xunit;
using ZaltaVex.Licensing.Nlm.v4;

namespace Security.Tests
{
    public class NetworkLicenseRegistrationLimitTests
    {
        [Fact]
        public void StringTableFindsAMessageByItsKey()
        {
            Assert.Equal("{0} seconds left", SR.Resources.GetString(SRC.M_SecondsLeft));
        }

        [Fact]
        public void ResolvedPortFallsBackToTheDiscoveryPortOnlyWhenNoPortIsSet()
        {
            NetworkLicenseRegistrationLimit limit = new NetworkLicenseRegistrationLimit();
            // With no DefaultPort set, ResolvedPort is 25; once DefaultPort is 8025, that value is
            // returned instead.
            Assert.Equal(25, limit.ResolvedPort);

            limit.DefaultPort = 8025;
            Assert.Equal(8025, limit.ResolvedPort);
        }

        [Fact]
        public void DescriptionComesFromTheStringTable()
        {
            NetworkLicenseRegistrationLimit limit = new NetworkLicenseRegistrationLimit();
            Assert.Equal(SR.Resources.GetString(SRC.M_NlmRegistrationLimitDescription), limit.Description);
            // The StartsWith check proves that the table returned real text for this key, since
            // two nulls would also pass the equality check.
            Assert.StartsWith("Registers the client", limit.Description);
        }
    }
}
