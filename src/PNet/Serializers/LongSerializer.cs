/*
 * Serializer for a single long, written with Message.Write and read with ReadInt64. Eight bytes go
 * on the wire, which matches AllocSize.
 */
using Lidgren.Network;

namespace PNet
{
    public class LongSerializer : ASerializable<LongSerializer, long>
    {
        public LongSerializer()
        {
            
        }

        public LongSerializer(long value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(Value);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            Value = message.ReadInt64();
        }

        public override int AllocSize
        {
            get { return 8; }
        }
    }
}
