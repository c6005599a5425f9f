/*
 * Checks that Configuration reads KeyFolder, Sponsor and DeveloperMode from a per-user registry
 * key when no licenseManagement config section is present, and that an assigned KeyFolder replaces
 * the registry value. It also checks that a request context is marked modified once its license is
 * set.
 */
using Microsoft.Win32;
using Xunit;
using ZaltaVex.Licensing.Management.v4;
using ZaltaVex.Licensing.v4;

namespace Security.Tests
{
    public class ManagementTests
    {
        [Fact]
        public void SettingsComeFromTheRegistryWithoutAConfigSectionAndAnAssignedKeyFolderWins()
        {
            const string path = "Software\\ELRORA\\ZaltaVex\\v3.0\\Management";
            // The values are written and the key is closed before anything reads them; the finally
            // block deletes the whole subtree so that no later run sees them.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
            {
                key.SetValue("KeyFolder", "/var/keys");
                key.SetValue("Sponsor", "Acme");
                key.SetValue("DeveloperMode", "true");
            }
            try
            {
                Assert.Equal("/var/keys", Configuration.KeyFolder);
                Assert.Equal("Acme", Configuration.Sponsor);
                // DeveloperMode comes back as the stored string, not as a bool.
                Assert.Equal("true", Configuration.DeveloperMode);

                Configuration.KeyFolder = "/srv/keys";
                Assert.Equal("/srv/keys", Configuration.KeyFolder);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(path);
            }
        }

        [Fact]
        public void AHandlerThatSetsTheLicenseLeavesTheContextModified()
        {
            ServerRequestContext context = new ServerRequestContext();
            Assert.False(context.IsModified);

            context.License = new SecureLicense { SerialNumber = "SN-1042" };

            Assert.True(context.IsModified);
            // SerialNumber is read from the license that was just set.
            Assert.Equal("SN-1042", context.SerialNumber);
        }
    }
}
