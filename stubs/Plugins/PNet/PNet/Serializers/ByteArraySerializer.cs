// Stand-in for PNet's ByteArraySerializer: an Int32 length, then the bytes (null is written as empty).
using Lidgren.Network;

namespace PNet
{
    public class ByteArraySerializer : ASerializable<ByteArraySerializer, byte[]>
    {
        public ByteArraySerializer()
        {
            
        }

        public ByteArraySerializer(byte[] value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            byte[] bytes = Value ?? new byte[0];
            message.Write(bytes.Length);
            message.Write(bytes);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            int count = message.ReadInt32();
            if (count < 0)
                count = 0;
            Value = message.ReadBytes(count);
        }

        public override int AllocSize
        {
            get { return 4 + (Value == null ? 0 : Value.Length); }
        }
    }
}
