using System.Runtime.Serialization;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// The fault that a network license service returns when an operation fails.
	/// </summary>
	[DataContract(Namespace = "http://www.zaltavex.com/services/2009/nlm/")]
	public class NetworkLicenseServiceExceptionDetails
	{
	}
}
