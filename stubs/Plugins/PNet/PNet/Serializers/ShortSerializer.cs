// Stand-in for PNet's ShortSerializer: a short as 2 bytes.
using Lidgren.Network;

namespace PNet
{
    public class ShortSerializer : ASerializable<ShortSerializer, short>
    {
        public ShortSerializer()
        {
            
        }

        public ShortSerializer(short value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(Value);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            Value = message.ReadInt16();
        }

        public override int AllocSize
        {
            get { return 2; }
        }
    }
}
