// Stand-in for PNet's FloatSerializer: a float as 4 bytes.
using Lidgren.Network;

namespace PNet
{
    public class FloatSerializer : ASerializable<FloatSerializer, float>
    {
        public FloatSerializer()
        {
            
        }

        public FloatSerializer(float value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(Value);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            Value = message.ReadFloat();
        }

        public override int AllocSize
        {
            get { return 4; }
        }
    }
}
