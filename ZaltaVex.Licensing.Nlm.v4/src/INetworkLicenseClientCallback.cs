using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Callback service for network license clients.
	/// </summary>
	[ServiceContract(Namespace = "http://www.zaltavex.com/services/2009/nlm/")]
	public interface INetworkLicenseClientCallback
	{
		/// <summary>
		/// Send an arbitrary message to the client.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		void OnMessage(byte[] encryptedMessage);
	}
}
