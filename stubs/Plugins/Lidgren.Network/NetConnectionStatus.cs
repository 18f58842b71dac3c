// Stand-in for Lidgren's NetConnectionStatus: the states a link goes through.
namespace Lidgren.Network
{
	public enum NetConnectionStatus
	{
		None,
		InitiatedConnect,
		Connected,
		Disconnected
	}
}
