/*
 * Tests discovery against the NlmServer program, started as a child process under mono, and
 * against a port where nothing listens. A helper starts a discoverer, collects each FoundServer
 * address into a list and blocks until Finished. This lets each test compare the events it
 * received with the discoverer's Servers after the search has ended.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ZaltaVex.Licensing.Nlm.v4;

namespace Security.Tests
{
    public class NetworkLicenseDiscovererTests
    {
        /// <summary>
        /// Binds to port 0 so that the system picks a free loopback port, then releases it at once
        /// so that the server or the discoverer can use it.
        /// </summary>
        private static int FreeLoopbackPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Returns the discoverer without disposing it so that callers can still read Servers; the
        /// 60-second wait limits a search that never finishes.
        /// </summary>
        private static NetworkLicenseDiscoverer Discover(int port, List<Uri> found)
        {
            NetworkLicenseDiscoverer discoverer = new NetworkLicenseDiscoverer();
            ManualResetEvent finished = new ManualResetEvent(false);
            discoverer.FoundServer += (sender, e) => found.Add(e.Server);
            discoverer.Finished += (sender, e) => finished.Set();
            discoverer.Start(port);
            Assert.True(finished.WaitOne(TimeSpan.FromSeconds(60)));
            return discoverer;
        }

        [Fact]
        public void StartFindsTheMonitorThatTheServerGives()
        {
            int port = FreeLoopbackPort();
            // This address only has to be well formed: the test needs nothing listening on port +
            // 1, because discovery reports whatever addresses the server gives.
            Uri monitor = new Uri("net.tcp://localhost:" + (port + 1) + "/Monitor");
            string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NlmServer.exe");
            // The server also answers Logger requests with an address, yet only the Monitor
            // address is expected, so any other endpoint type that discovery reported would fail
            // the test.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + server + "\" " + port + " Monitor=" + monitor + " Logger=net.tcp://localhost:1/Logger");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                try
                {
                    // Reading the first output line waits until the server has opened its host, so
                    // discovery cannot start before something listens.
                    Assert.StartsWith("Listening", process.StandardOutput.ReadLine());
                    List<Uri> found = new List<Uri>();

                    NetworkLicenseDiscoverer discoverer = Discover(port, found);

                    Assert.Equal(new[] { monitor }, found);
                    Assert.Equal(new[] { monitor }, discoverer.Servers);
                }
                finally
                {
                    // The server sleeps forever, so it is killed even when an assertion fails.
                    process.Kill();
                }
            }
        }

        [Fact]
        public void WithNothingListeningFinishedComesWithNoServers()
        {
            List<Uri> found = new List<Uri>();

            // On a free port with no listener, Finished must still arrive, and no server may be
            // reported.
            NetworkLicenseDiscoverer discoverer = Discover(FreeLoopbackPort(), found);

            Assert.Empty(found);
            Assert.Empty(discoverer.Servers);
        }
    }
}
