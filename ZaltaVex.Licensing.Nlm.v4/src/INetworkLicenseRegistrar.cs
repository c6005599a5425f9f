using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Provides methods hosted by the server to register new clients.
	/// </summary>
	[ServiceContract(Namespace = "http://www.zaltavex.com/services/2009/nlm/")]
	public interface INetworkLicenseRegistrar
	{
		/// <summary>
		/// Implemented by server to return a serial number and network certificate for a new client.
		/// </summary>
		/// <returns><see cref="NetworkLicenseClientRegistration" /> serialized in a byte array.</returns>
		[OperationContract]
		[FaultContract(typeof(NetworkLicenseServiceExceptionDetails))]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		byte[] GetClientLicense();
	}
}
