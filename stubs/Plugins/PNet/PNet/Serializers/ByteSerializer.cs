// Stand-in for PNet's ByteSerializer: a byte.
using Lidgren.Network;

namespace PNet
{
    public class ByteSerializer : ASerializable<ByteSerializer, byte>
    {
        public ByteSerializer()
        {
            
        }

        public ByteSerializer(byte value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(Value);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            Value = message.ReadByte();
        }

        public override int AllocSize
        {
            get { return 1; }
        }
    }
}
