// Stand-in for PNet's BoolSerializer: a bool as one byte.
using Lidgren.Network;

namespace PNet
{
    public class BoolSerializer : ASerializable<BoolSerializer, bool>
    {
        public BoolSerializer()
        {
            
        }

        public BoolSerializer(bool value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(Value);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            Value = message.ReadBoolean();
        }

        public override int AllocSize
        {
            get { return 1; }
        }
    }
}
