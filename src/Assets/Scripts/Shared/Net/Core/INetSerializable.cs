using Lidgren.Network;

namespace PNet
{
	//This interface acts as a marker that specifies what can be read and written across the network.
	//NetOutgoingMessage extension methods will white-list interfaces that extend this interface for slight performance gain
	public interface INetSerializable
	{
		void OnSerialize(NetOutgoingMessage message);
		void OnDeserialize(NetIncomingMessage message);
		int AllocSize { get; }
	}
}
