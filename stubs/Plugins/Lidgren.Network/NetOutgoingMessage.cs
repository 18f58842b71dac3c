// Stand-in for Lidgren's NetOutgoingMessage: a NetBuffer being written, sent whole by NetConnection.SendMessage.
namespace Lidgren.Network
{
	public sealed class NetOutgoingMessage : NetBuffer
	{
		public NetOutgoingMessage() : base(new byte[32], 0)
		{
		}
	}
}
