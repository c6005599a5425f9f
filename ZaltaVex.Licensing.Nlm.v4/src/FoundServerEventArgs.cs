using System;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Carries the address of an endpoint that a <see cref="NetworkLicenseDiscoverer" /> found.
	/// </summary>
	public class FoundServerEventArgs : EventArgs
	{
		public FoundServerEventArgs(Uri server)
		{
			Server = server;
		}

		/// <summary>
		/// Gets the URI of the endpoint that was found.
		/// </summary>
		public Uri Server { get; }
	}
}
