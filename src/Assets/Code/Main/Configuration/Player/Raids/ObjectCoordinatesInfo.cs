/*
 * Sends one object's key and grid position across the network as three ints. They are written and
 * read in the same order (key, X, Y) through the shared int serializer. AllocSize gives the space
 * for those three ints.
 */
using PNet;
using Lidgren.Network;

namespace MelroLor
{
	public struct ObjectCoordinatesInfo : INetSerializable
	{
		public int ObjectKey;
		public int X;
		public int Y;

		public void OnSerialize(NetOutgoingMessage message)
		{
			ASerializable<IntSerializer, int>.Instance.Update(ObjectKey).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(X).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(Y).OnSerialize(message);
		}

		public void OnDeserialize(NetIncomingMessage message)
		{
			// Each value is copied out right after its read, because the next read overwrites the
			// shared serializer instance.
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			ObjectKey = ASerializable<IntSerializer, int>.Instance.Value;
			
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			X = ASerializable<IntSerializer, int>.Instance.Value;
			
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			Y = ASerializable<IntSerializer, int>.Instance.Value;
		}

		public int AllocSize
		{
			get
			{
				return 3 * ASerializable<IntSerializer, int>.Instance.AllocSize;
			}
		}
	}
}
