/*
 * Serializer for a single uint, written with Lidgren's uint Write overload and read with
 * ReadUInt32. Four bytes go on the wire, which matches AllocSize.
 */
using Lidgren.Network;

namespace PNet
{
    public class UIntSerializer : ASerializable<UIntSerializer, uint>
    {
        public UIntSerializer()
        {
            
        }

        public UIntSerializer(uint value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(Value);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            Value = message.ReadUInt32();
        }

        public override int AllocSize
        {
            get { return 4; }
        }
    }
}
