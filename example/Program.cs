// Uses the Management and NLM libraries as a caller would:
//
//     mono LicensingExample.exe PORT
//
// PORT is the discovery port of the network license servers; without it, the default port.
using System;
using System.Threading;
using ZaltaVex.Licensing.Management.v4;
using ZaltaVex.Licensing.Nlm.v4;
using ZaltaVex.Licensing.v4;

namespace LicensingExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Read from the licenseManagement section of LicensingExample.exe.config.
            Console.WriteLine("Key folder: " + Configuration.KeyFolder);
            Console.WriteLine("Sponsor: " + Configuration.Sponsor);
            Console.WriteLine("Developer mode: " + Configuration.DeveloperMode);

            LicenseTester tester = new LicenseTester();
            tester.File = new LicenseFile();
            tester.File.Licenses.Add(new SecureLicense { SerialNumber = "EXAMPLE-0001" });
            using (LicenseKey key = new LicenseKey())
            {
                tester.Test(typeof(Program).Assembly, key);
                // Result waits for the test to end.
                Console.WriteLine(tester.Result != null
                    ? "Valid license: " + tester.Result.SerialNumber
                    : "License test failed: " + tester.Exception.Message);
            }

            NetworkLicenseRegistrationLimit limit = new NetworkLicenseRegistrationLimit();
            Console.WriteLine("Registration port: " + limit.ResolvedPort);
            Console.WriteLine("Registration: " + limit.Description);

            using (NetworkLicenseDiscoverer discoverer = new NetworkLicenseDiscoverer())
            {
                ManualResetEvent finished = new ManualResetEvent(false);
                discoverer.FoundServer += (sender, e) => Console.WriteLine("Found Monitor endpoint: " + e.Server);
                discoverer.Finished += (sender, e) => finished.Set();
                discoverer.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
                finished.WaitOne();
                Console.WriteLine(discoverer.Servers.Count + " Monitor endpoint(s) found on port " + discoverer.Port);
            }
        }
    }
}
