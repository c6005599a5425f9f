using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Executes discovery operations to find available network license resources.
	/// </summary>
	[ServiceContract(Namespace = "http://www.zaltavex.com/services/2009/nlm/")]
	public interface INetworkLicenseDiscovery
	{
		/// <summary>
		/// Gets a list of network license resources.
		/// </summary>
		[OperationContract]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		Uri[] GetEndpointAddresses(NlmEndpointType endpointType);
	}
}
