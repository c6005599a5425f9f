using System;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Type of endpoint that is being located.
	/// </summary>
	public enum NlmEndpointType : int
	{
		/// <summary>
		/// Used for services that track the network licenses.
		/// </summary>
		Monitor = 0,
		/// <summary>
		/// Used for services that log analytics data.
		/// </summary>
		Logger = 1,
		/// <summary>
		/// Used for other purposes which are currently undefined.
		/// </summary>
		Controller = 2,
		/// <summary>
		/// Used for services that register new clients and issue certificates.
		/// </summary>
		Registrar = 3,
		/// <summary>
		/// Used for services that provide discovery information.
		/// </summary>
		Discovery = 4,
	}
}
