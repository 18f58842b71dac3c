namespace Lidgren.Network
{
	/// <summary>
	/// Specifies size behaviour of unreliable messages. This also affects reliability of messages.
	/// </summary>
	public enum NetUnreliableSizeBehaviour
	{
		/// <summary>
		/// All unreliable messages will be sent unfragmented (the default behaviour). 
		/// Lidgren will always store the latest received unreliable fragment even though it might be out of order.
		/// </summary>
		IgnoreMTU = 0,
		
		/// <summary>
		/// Unreliable messages sent size will be determined by current MTU. 
		/// Exceeding this automatically fragments the message. 
		/// Consider this reliable as you can get "blocking" when one fragment is lost.
		/// </summary>
		NormalFragmentation,
		
		/// <summary>
		/// Unreliable messages will be sent the same way as NormalFragmentation but droping any messages exceeding MTU.
		/// Use this to send quickly sent relatively information like current time that invalidates after specific amount of time.
		/// </summary>
		DropAboveMTU
	}
}
