namespace PNetC
{
	/// <summary>
	/// This is an indicator of what level of logging will show on the console.
	/// </summary>
	public enum NetworkLogLevel
	{
		/// <summary>
		/// Logging is turned off.
		/// </summary>
		Off,

		/// <summary>
		/// Regular informational messages are logged.
		/// </summary>
		Informational,

		/// <summary>
		/// All the messages are logged, including normal and full.
		/// </summary>
		Full = 3
	}
	
	public enum NetworkStateSynchronization
	{
		/// <summary>
		/// No automatic synchronization of "dynamic" instantiated objects.
		/// </summary>
		Off,

		/// <summary>
		/// Sends state updates over a Reliable UDP method (with DeltaCompression) of transport.
		/// More bandwidth will be used. But no data will be lost.
		/// </summary>
		ReliableDeltaCompressed,

		/// <summary>
		/// Send state updates over an Unreliable UDP method of transport.
		/// Less Bandwidth is used here, but data loss should be expected.
		/// </summary>
		Unreliable,
	}

	/// <summary>
	/// Defines a set of different modes an RPC function can be invoked to the running clients.
	/// </summary>
	public enum RPCMode
	{
		/// <summary>
		/// This defines that the function is invoked to the server. If the server calls the function it will be invoked on the server only.
		/// </summary>
		Server,

		/// <summary>
		/// This defines that the function is invoked to all of the other peers connected to the network.
		/// </summary>
		Others,

		/// <summary>
		/// This defines that the function is invoked to all peers. If the server is the caller, it is real-time, and all Clients will receive the call.
		/// </summary>
		All,

		/// <summary>
		/// Defiens that the function invoked failed to deliver to the Server, and will be executed next time the client connects to the server.
		/// </summary>
		OthersBuffered = 5,

		/// <summary>
		/// This defines that when a call is buffered, it is invoked to each time they connect to the network. 
		/// The buffered function is invoked on anyone who connects from this point on, and all previous running.
		/// (All peers will receive *this* mode buffered RPC call when they join the network)
		/// </summary>
		AllBuffered = 6
	}
}
