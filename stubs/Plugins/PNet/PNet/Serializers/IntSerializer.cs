// Stand-in for PNet's IntSerializer: an int as 4 bytes.
using Lidgren.Network;

namespace PNet
{
    public class IntSerializer : ASerializable<IntSerializer, int>
    {
        public IntSerializer()
        {
            
        }

        public IntSerializer(int value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(Value);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            Value = message.ReadInt32();
        }

        public override int AllocSize
        {
            get { return 4; }
        }
    }
}
