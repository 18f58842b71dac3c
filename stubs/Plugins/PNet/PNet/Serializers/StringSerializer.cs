// Stand-in for PNet's StringSerializer: a string as its UTF-8 byte count (7-bit variable length) and bytes.
using System.Text;
using Lidgren.Network;

namespace PNet
{
    public class StringSerializer : ASerializable<StringSerializer, string>
    {
        public StringSerializer()
        {
            
        }

        public StringSerializer(string value)
        {
            Value = value;
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(Value);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            Value = message.ReadString();
        }

        public override int AllocSize
        {
            get
            {
                int bytes = Value == null ? 0 : Encoding.UTF8.GetByteCount(Value);
                int prefix = 1;
                for (int rest = bytes >> 7; rest > 0; rest >>= 7)
                    prefix++;
                return prefix + bytes;
            }
        }
    }
}
