// Stand-in for Lidgren's NetIncomingMessage: a received NetBuffer being read, with the connection it came from.
namespace Lidgren.Network
{
	public sealed class NetIncomingMessage : NetBuffer
	{
		public NetIncomingMessage(byte[] data) : this(data, NetIncomingMessageType.Data, null)
		{
		}

		internal NetIncomingMessage(byte[] data, NetIncomingMessageType type, NetConnection sender) : base(data, data.Length)
		{
			MessageType = type;
			SenderConnection = sender;
		}

		public NetIncomingMessageType MessageType { get; private set; }
		public NetConnection SenderConnection { get; private set; }
	}
}
