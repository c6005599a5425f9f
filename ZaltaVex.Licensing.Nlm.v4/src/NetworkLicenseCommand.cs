namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Various commands that can be sent in the NlmPacket
	/// </summary>
	public enum NetworkLicenseCommand : int
	{
		/// <summary>
		/// Default value.
		/// </summary>
		NotSet = 0,
		/// <summary>
		/// The command executed successfully.
		/// </summary>
		Success = 1,
		/// <summary>
		/// A client tried to connect to the service.
		/// </summary>
		Connect = 2,
		/// <summary>
		/// A client is disconnecting from the service.
		/// </summary>
		Disconnect = 3,
		/// <summary>
		/// A client is trying to use a license from the service.
		/// </summary>
		RequestUse = 4,
		/// <summary>
		/// A client is trying to release a license from the service.
		/// </summary>
		ReleaseUse = 5,
		/// <summary>
		/// The server is confirming that the client has been disconnected.
		/// </summary>
		ReleaseConfirm = 6,
		/// <summary>
		/// The client is trying to check out a number of licenses.
		/// </summary>
		Checkout = 7,
		/// <summary>
		/// The client is trying to check licenses back in.
		/// </summary>
		Checkin = 8,
		/// <summary>
		/// The service is notifying the client that is has been rebooted and all connections are disconnected.
		/// </summary>
		Boot = 9,
		/// <summary>
		/// The client is notifying the server that it is still activily communicating.
		/// </summary>
		Heartbeat = 10,
		/// <summary>
		/// A failure occurred processing the command
		/// </summary>
		Failure = 11,
		/// <summary>
		/// The server is notifying clients that it is about to shutdown
		/// </summary>
		Shutdown = 12,
		/// <summary>
		/// The client is requesting a count of the available licenses.
		/// </summary>
		RefreshStatus = 13,
		/// <summary>
		/// The client is requesting the configuration for sessions
		/// </summary>
		GetConfiguration = 14,
		/// <summary>
		/// The client is sending a new configuration back to the server.
		/// </summary>
		SetConfiguration = 15,
	}

	/// <summary>
	/// The method used to track the individual clients.
	/// </summary>
	public enum NetworkLicenseTrackingMethod : int
	{
		/// <summary>
		/// Track clients by their computer name.
		/// </summary>
		PerMachine = 0,
		/// <summary>
		/// Track clients by their process ID.
		/// </summary>
		PerProcess = 1,
	}
}
