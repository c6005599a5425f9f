// A plain stand-in for a network license server, for trying and testing discovery where no real
// server runs. It hosts only INetworkLicenseDiscovery, at net.tcp://localhost:PORT/Discovery, and
// answers each endpoint type with the addresses given on its command line:
//
//     mono NlmServer.exe PORT TYPE=ADDRESS [TYPE=ADDRESS ...]
//
// for example: mono NlmServer.exe 8025 Monitor=net.tcp://localhost:8026/Monitor
// It prints one line once it listens, then serves until it is stopped.
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using ZaltaVex.Licensing.Nlm.v4;

namespace NlmServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class DiscoveryService : INetworkLicenseDiscovery
	{
		private readonly ILookup<NlmEndpointType, Uri> _endpoints;

		public DiscoveryService(ILookup<NlmEndpointType, Uri> endpoints)
		{
			_endpoints = endpoints;
		}

		public Uri[] GetEndpointAddresses(NlmEndpointType endpointType)
		{
			return _endpoints[endpointType].ToArray();
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = int.Parse(args[0]);
			ILookup<NlmEndpointType, Uri> endpoints = args.Skip(1)
				.Select(arg => arg.Split(new[] { '=' }, 2))
				.ToLookup(pair => (NlmEndpointType)Enum.Parse(typeof(NlmEndpointType), pair[0]), pair => new Uri(pair[1]));
			string address = string.Format("net.tcp://localhost:{0}/Discovery", port);

			using (ServiceHost host = new ServiceHost(new DiscoveryService(endpoints)))
			{
				host.AddServiceEndpoint(typeof(INetworkLicenseDiscovery), new NetTcpBinding(SecurityMode.None), address);
				host.Open();
				Console.WriteLine("Listening at " + address);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
