// Stand-in for PNetC's NetworkViewId: the number the server gives a network view, written as 2 bytes.
using Lidgren.Network;
using PNet;

namespace PNetC
{
	public class NetworkViewId : INetSerializable
	{
		public ushort guid;

		public NetworkViewId()
		{
		}

		public NetworkViewId(ushort guid)
		{
			this.guid = guid;
		}

		public void OnSerialize(NetOutgoingMessage message)
		{
			message.Write(guid);
		}

		public void OnDeserialize(NetIncomingMessage message)
		{
			guid = message.ReadUInt16();
		}

		public int AllocSize
		{
			get { return 2; }
		}

		public override string ToString()
		{
			return "NetworkViewId " + guid;
		}
	}
}
