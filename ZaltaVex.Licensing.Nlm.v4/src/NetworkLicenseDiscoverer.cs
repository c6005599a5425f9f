using System;
using System.Collections.Generic;
using System.Net.Sockets;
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
		private extern static int NetApiBufferFree(IntPtr buffer);

		/// <summary>
		/// Used when neither the user nor the registration limit supplies a port, that is when
		/// NetworkLicenseRegistrationLimit.DefaultPort is 0.
		/// </summary>
		internal const int DefaultDiscoveryPort = 25;
		internal const int MAX_PREFERRED_LENGTH = -1;
		internal const int SV_TYPE_ALL = unchecked((int)0xFFFFFFFF);

		/// <summary>
		/// Layout follows the Win32 SERVER_INFO_100 structure that NetServerEnum returns at level 100.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct ServerInfo100
		{
			internal int PlatformId;
			internal string Name;
		}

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
		/// Asks a running discovery to stop and waits for it.
		/// </summary>
		public void Dispose()
		{
			_stopEvent.Set();
			if (_discoveryThread != null)
			{
				_discoveryThread.Join();
			}
		}
		
		/// <summary>
		/// Gets or sets the type of endpoint that is being searched for. The default is <see cref="NlmEndpointType.Monitor" />.
		/// </summary>
		public NlmEndpointType EndpointType
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return _endpointType; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { _endpointType = value; }
		}
		
		/// <summary>
		/// Returns true if the discoverer is attempting to located network license resources.
		/// </summary>
		public bool IsDiscovering
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return _discoveryThread != null && _discoveryThread.IsAlive; }
		}
		
		/// <summary>
		/// Gets the port that the servers were found on.
		/// </summary>
		public int Port
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return _port; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { _port = value; }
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
			get { return _servers; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { _servers = value; }
		}
		
		/// <summary>
		/// Triggered when the discoverer finishes locating resources.
		/// </summary>
		public event EventHandler Finished
		{
			add { _finishedHandlers += value; }
			remove { _finishedHandlers -= value; }
		}
		
		/// <summary>
		/// Triggered when the discoverer locates an endpoint somewhere on the network.
		/// </summary>
		public event EventHandler<FoundServerEventArgs> FoundServer
		{
			add { _foundServerHandlers += value; }
			remove { _foundServerHandlers -= value; }
		}

		/// <summary>
		/// Starts to ask the servers on the network for their endpoints of <see cref="EndpointType" />.
		/// </summary>
		/// <param name="port">The discovery port of the servers, or 0 for <see cref="DefaultDiscoveryPort" />.</param>
		public void Start(int port)
		{
			Port = port == 0 ? DefaultDiscoveryPort : port;
			Servers = new List<Uri>();
			_serverNames.Clear();
			_finishedEvent.Reset();
			_discoveryThread = new Thread(Discover);
			_discoveryThread.IsBackground = true;
			_discoveryThread.Start();
		}

		private void Discover()
		{
			IntPtr buffer = IntPtr.Zero;
			int entriesRead, totalEntries;
			if (NetServerEnum(null, 100, ref buffer, MAX_PREFERRED_LENGTH, out entriesRead, out totalEntries, SV_TYPE_ALL, null, IntPtr.Zero) == 0)
			{
				for (int i = 0; i < entriesRead; i++)
				{
					IntPtr entry = buffer + i * Marshal.SizeOf(typeof(ServerInfo100));
					_serverNames.Add(((ServerInfo100)Marshal.PtrToStructure(entry, typeof(ServerInfo100))).Name);
				}
			}
			if (buffer != IntPtr.Zero)
			{
				NetApiBufferFree(buffer);
			}

			List<Uri> found = new List<Uri>();
			foreach (string serverName in _serverNames)
			{
				if (_stopEvent.WaitOne(0))
				{
					break;
				}
				ChannelFactory<INetworkLicenseDiscovery> factory = new ChannelFactory<INetworkLicenseDiscovery>(
					new NetTcpBinding(SecurityMode.None), string.Format("net.tcp://{0}:{1}/Discovery", serverName, _port));
				try
				{
					foreach (Uri address in factory.CreateChannel().GetEndpointAddresses(_endpointType))
					{
						found.Add(address);
						if (_foundServerHandlers != null)
						{
							_foundServerHandlers(this, new FoundServerEventArgs(address));
						}
					}
					factory.Close();
				}
				catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException || ex is SocketException)
				{
					// The server does not answer: skip it.
					factory.Abort();
				}
			}

			Servers = found;
			_finishedEvent.Set();
			if (_finishedHandlers != null)
			{
				_finishedHandlers(this, EventArgs.Empty);
			}
		}
	}
}
