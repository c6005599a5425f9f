using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using ZaltaVex.Licensing.v4;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Represents a service that an administrator will use to configure registration for client.
	/// </summary>
	[Serializable]
	[LimitEditor("ZaltaVex.Licensing.Nlm.DlxAddIn.v4.NetworkLicenseRegistrationLimitEditor,ZaltaVex.Licensing.Nlm.DlxAddIn.v4", Category = "Network License Limits")]
	public sealed class NetworkLicenseRegistrationLimit : SuperFormLimit
	{
		/// <summary>
		/// Available pages for the <see cref="NetworkLicenseRegistrationLimit" />.
		/// </summary>
		public class PageIds
		{
			public const string Default = "DEFAULT";
		}

		/// <summary>
		/// Backing value for DefaultPort. Zero means no port was chosen, so the discoverer falls
		/// back to NetworkLicenseDiscoverer.DefaultDiscoveryPort.
		/// </summary>
		internal int _defaultPort;
		/// <summary>
		/// Gets or sets the port that will be used to find available servers.
		/// </summary>
		/// <value>
		/// A value that indicates which port should be used to discover servers. The default value is 0. 
		/// If the user does not specify a port, and this value is set to 0, then the discoverer will
		/// attempt to locate servers on the <see cref="NetworkLicenseDiscoverer.DefaultDiscoveryPort" /> port.
		/// </value>
		public int DefaultPort
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return _defaultPort; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { _defaultPort = value; }
		}
		
		/// <summary>
		/// See <see cref="ZaltaVex.Licensing.v4.Limit.Description">Limit.Description</see>.
		/// </summary>
		public override string Description
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return SR.Resources.GetString(SRC.M_NlmRegistrationLimitDescription); }
		}
		
		/// <summary>
		/// Backing value for ShouldAutoRegister. When true, the client connects straight to the
		/// configured server locations and does not search the network, so no server prompt is
		/// shown.
		/// </summary>
		internal bool _shouldAutoRegister;
		/// <summary>
		/// Gets or sets whether the registration should attempt to set default locations for the servers instead
		/// of searching on the network.
		/// </summary>
		/// <value>
		/// A value that indicates whether the registration should attempt to set default locations for the servers instead
		/// of searching on the network. The default value is <c>false</c>.
		/// </value>
		/// <remarks>
		/// While searching for servers on the network, if more than one is available then the end user
		/// will be prompted to choose which server to use. This can also happen if no servers are found automatically. 
		/// For environments where the client computers are always on the corporate network, you can
		/// specify the locations of the servers by setting this property. When set, the client will
		/// not search for servers on the network but will instead try to connect directly to the locations
		/// specified.
		/// </remarks>
		public bool ShouldAutoRegister
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return _shouldAutoRegister; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set { _shouldAutoRegister = value; }
		}
		
		/// <summary>
		/// See <see cref="ZaltaVex.Licensing.v4.Limit.QualifiedTypeName">Limit.QualifiedTypeName</see>.
		/// </summary>
		public override string QualifiedTypeName
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return "ZaltaVex.Licensing.Nlm.v4.NetworkLicenseRegistrationLimit, ZaltaVex.Licensing.Nlm.v4"; }
		}
		
		/// <summary>
		/// See <see cref="ZaltaVex.Licensing.v4.Limit.Name">Limit.Name</see>.
		/// </summary>
		public override string Name
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return "Network License Registration"; }
		}
		
		/// <summary>
		/// Gets the port that the server will use to process connect requests.
		/// </summary>
		[Browsable(false)]
		public int ResolvedPort
		{
			// Hidden from the property grid because it is derived from DefaultPort, not set
			// directly.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return DefaultPort == 0 ? NetworkLicenseDiscoverer.DefaultDiscoveryPort : DefaultPort; }
		}
	}
}
