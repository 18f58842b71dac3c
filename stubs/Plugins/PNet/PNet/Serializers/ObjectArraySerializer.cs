// Stand-in for PNet's ObjectArraySerializer: an Int32 count, then each item's own serialization.
using System.Collections.Generic;
using Lidgren.Network;

namespace PNet
{
    public class ObjectArraySerializer<T> : INetSerializable where T : INetSerializable, new()
    {
        public T[] items;

        public ObjectArraySerializer(List<T> items)
        {
            this.items = items.ToArray();
        }

        public ObjectArraySerializer()
        {
            items = new T[0];
        }

        public int AllocSize
        {
            get
            {
                int size = 4;
                foreach (T item in items)
                    size += item.AllocSize;
                return size;
            }
        }

        public void OnDeserialize(NetIncomingMessage message)
        {
            int count = message.ReadInt32();
            // every item takes at least one byte
            int maxItems = message.LengthBytes - message.PositionInBytes;
            if (count < 0)
                count = 0;
            if (count > maxItems)
                count = maxItems;
            items = new T[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = new T();
                items[i].OnDeserialize(message);
            }
        }

        public void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(items.Length);
            foreach (T item in items)
            {
                item.OnSerialize(message);
            }
        }
    }
}
