// Stand-in for Lidgren's NetIncomingMessageType: user data, or a change of the connection's status
// (then the message holds the NetConnectionStatus as a byte and the reason as a string).
namespace Lidgren.Network
{
	public enum NetIncomingMessageType
	{
		StatusChanged,
		Data
	}
}
