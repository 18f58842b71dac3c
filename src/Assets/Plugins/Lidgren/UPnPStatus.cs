namespace Lidgren.Network
{
	/// <summary>
	/// Represents the status of a UPnP handled port forwarding
	/// </summary>
	public enum UPnPStatus
	{
		/// <summary>
		/// A discovery request has been sent but no response has been received yet
		/// </summary>
		Discovering,

		/// <summary>
		/// No UPnP capable device was present on the local network
		/// </summary>
		NotAvailable,

		/// <summary>
		/// A UPnP capable device was present and supports port forwarding
		/// </summary>
		Available
	}
}
