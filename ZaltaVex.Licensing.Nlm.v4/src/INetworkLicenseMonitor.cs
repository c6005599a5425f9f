using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace ZaltaVex.Licensing.Nlm.v4
{
    /// <summary>
    /// Service portion of a NetworkLicenseMonitor connection.
    /// </summary>
    [ServiceContract(Namespace = "http://www.zaltavex.com/services/2009/nlm/", CallbackContract=typeof(INetworkLicenseClientCallback))]
	public interface INetworkLicenseMonitor
	{
        /// <summary>
        /// Connects to a NetworkLicenseMonitorService.
        /// </summary>
        /// <param name="message">The request message.</param>
        /// <returns>The response message.</returns>
        [OperationContract]
		[FaultContract(typeof(NetworkLicenseServiceExceptionDetails))]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		NetworkLicenseMessage Connect(NetworkLicenseMessage message, int desiredVersion);

        /// <summary>
        /// Performs limit requests with a connected client.
        /// </summary>
        /// <param name="message">The bytes of the message.</param>
        /// <returns>The bytes of the response to the message.</returns>
        [OperationContract]
		[FaultContract(typeof(NetworkLicenseServiceExceptionDetails))]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		byte[] HandleMessage(byte[] message);
    }
}
