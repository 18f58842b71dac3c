namespace Lidgren.Network
{
	/// <summary>
	/// Result of a SendMessage call
	/// </summary>
	public enum NetSendResult
	{
		/// <summary>
		/// Message failed to enqueue since there was no connection available
		/// </summary>
		FailedNotConnected,

		/// <summary>
		/// Message was successfully sent immediately (no delay)
		/// </summary>
		Sent,

		/// <summary>
		/// Message was successfully enqueued for later sending
		/// </summary>
		Queued,
		
		/// <summary>
		/// Message was dropped (see log for reason)
		/// </summary>
		Dropped
	}
}
