using System.Runtime.Serialization;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// A message that a client and a NetworkLicenseMonitor service exchange.
	/// </summary>
	[DataContract(Namespace = "http://www.zaltavex.com/services/2009/nlm/")]
	public class NetworkLicenseMessage
	{
	}
}
