using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Provides a means to discover available NetworkLicenseClients and services.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	sealed public partial class NetworkLicenseDiscoverer : IDisposable
	{
		/// <summary>
		/// NetServerEnum allocates the result buffer itself and returns it through bufptr; that
		/// buffer must be released with NetApiBufferFree and not with any .NET allocator.
		/// </summary>
		[DllImport("netapi32", EntryPoint = "NetServerEnum", CharSet = CharSet.Unicode)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static int NetServerEnum(string serverName, int level, ref IntPtr bufptr, int prefmaxlen,
			out int entriesread, out int totalentries, int servertype, string domain, IntPtr resume_handle);
		
		/// <summary>
		/// Frees a buffer that NetServerEnum returned. Call it once for each buffer handed back,
		/// including when fewer entries than the total were read.
		/// </summary>
		[DllImport("netapi32", EntryPoint="NetApiBufferFree", CharSet = CharSet.Unicode)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static int NetApiBufferFree(IntPtr p0);

		/// <summary>
		/// Used when neither the user nor the registration limit supplies a port, that is when
		/// NetworkLicenseRegistrationLimit.DefaultPort is 0.
		/// </summary>
		internal const int DefaultDiscoveryPort = 25;
		/// <summary>
		/// Signalled to ask the discovery thread to stop early. It is a ManualResetEvent, so it
		/// stays set until reset.
		/// </summary>
		internal readonly ManualResetEvent _stopEvent;
		/// <summary>
		/// Stays signalled once discovery ends, so late waiters also return at once.
		/// </summary>
		internal readonly ManualResetEvent _finishedEvent;
		internal Thread _discoveryThread;
		internal List<string> _serverNames;
		internal EventHandler _finishedHandlers;
		internal EventHandler<FoundServerEventArgs> _foundServerHandlers;
		internal NlmEndpointType _endpointType;
		internal int _port;
		/// <summary>
		/// Per the Servers remarks, this list stays empty until Finished is raised, so readers
		/// should wait for that event rather than poll it.
		/// </summary>
		internal IList<Uri> _servers;

		/// <summary>
		/// Creates a discoverer that searches for <see cref="NlmEndpointType.Monitor" /> endpoints.
		/// </summary>
		public NetworkLicenseDiscoverer()
		{
			_stopEvent = new ManualResetEvent(false);
			_finishedEvent = new ManualResetEvent(false);
			_serverNames = new List<string>();
			_servers = new List<Uri>();
		}

		/// <summary>
		/// Asks a running discovery to stop.
		/// </summary>
		public void Dispose()
		{
			_stopEvent.Set();
		}
		
		/// <summary>
		/// Gets or sets the type of endpoint that is being searched for. The default is <see cref="NlmEndpointType.Monitor" />.
		/// </summary>
		public NlmEndpointType EndpointType
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get;
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set;
		}
		
		/// <summary>
		/// Returns true if the discoverer is attempting to located network license resources.
		/// </summary>
		public bool IsDiscovering
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get;
		}
		
		/// <summary>
		/// Gets the port that the servers were found on.
		/// </summary>
		public int Port
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get;
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set;
		}
		
		/// <summary>
		/// Returns a list of the URIs of the endpoints that were discovered on the network.
		/// </summary>
		/// <remarks>
		/// This property will be empty until the discoverer's <see cref="NetworkLicenseDiscoverer.Finished" /> event is triggered.
		/// </remarks>
		public IList<Uri> Servers
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get;
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set;
		}
		
		/// <summary>
		/// Triggered when the discoverer finishes locating resources.
		/// </summary>
		public event EventHandler Finished;
		
		/// <summary>
		/// Triggered when the discoverer locates an endpoint somewhere on the network.
		/// </summary>
		public event EventHandler<FoundServerEventArgs> FoundServer;
	}
}
