/*
 * Runs a license test with no license file, and with a file that holds only an unsigned license.
 * In both cases the test must raise Finished, leave Result null, give a "No valid license"
 * exception and end with HasTested set and IsTesting cleared.
 */
using System;
using System.Threading;
using Xunit;
using ZaltaVex.Licensing.Management.v4;
using ZaltaVex.Licensing.v4;

namespace Security.Tests
{
    public class LicenseTesterTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ATestWithoutASignedLicenseFinishesWithoutAResult(bool withUnsignedLicense)
        {
            LicenseTester tester = new LicenseTester();
            if (withUnsignedLicense)
            {
                tester.File = new LicenseFile();
                // This license has no Signature, so it must fail in the same way as having no file
                // at all.
                tester.File.Licenses.Add(new SecureLicense { SerialNumber = "SN-1042" });
            }
            ManualResetEvent finished = new ManualResetEvent(false);
            tester.Finished += (sender, e) => finished.Set();

            tester.Test(typeof(LicenseTesterTests).Assembly, new LicenseKey());

            // The ten-second limit makes a test that never raises Finished fail here rather than
            // hang.
            Assert.True(finished.WaitOne(TimeSpan.FromSeconds(10)));
            Assert.Null(tester.Result);
            Assert.Contains("No valid license", tester.Exception.Message);
            Assert.True(tester.HasTested);
            Assert.False(tester.IsTesting);
        }
    }
}
