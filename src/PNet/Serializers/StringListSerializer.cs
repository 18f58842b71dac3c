/*
 * Sends a list of strings as an int count followed by each string in list order. The constructor
 * copies the list it is given.
 */
using System.Collections.Generic;
using Lidgren.Network;

namespace PNet
{
    public class StringListSerializer : INetSerializable
    {
        public List<string> list;

        public StringListSerializer(List<string> list)
        {
            this.list = new List<string>(list);
        }

        public StringListSerializer()
        {
            list = new List<string>(0);
        }

        public int AllocSize
        {
            get { return 0; }
        }

        public void OnDeserialize(NetIncomingMessage message)
        {
            int count = message.ReadInt32();
            // every item takes at least one byte (its length prefix)
            int maxItems = message.LengthBytes - message.PositionInBytes;
            // The count is capped at the bytes left, so 6 bytes remaining allow at most 6 reads. A
            // negative count runs the loop zero times.
            if (count > maxItems)
                count = maxItems;
            for (int i = 0; i < count; i++)
            {
                list.Add(message.ReadString());
            }
            
        }

        public void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(list.Count);
            foreach(var item in list)
            {
                message.Write(item);
            }
        }
    }
}
