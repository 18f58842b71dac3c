/*
 * Sends a string-to-string dictionary as an int count followed by alternating key and value
 * strings. The constructor copies the given dictionary, and OnDeserialize replaces it with a newly
 * built one.
 */
using System.Collections.Generic;
using Lidgren.Network;

namespace PNet
{
    public class StringDictionarySerializer : INetSerializable
    {
        public Dictionary<string, string> dictionary;

        public StringDictionarySerializer(Dictionary<string, string> dictionary)
        {
            this.dictionary = new Dictionary<string, string>(dictionary);
        }

        public StringDictionarySerializer()
        {
            dictionary = new Dictionary<string, string>(0);
        }

        public int AllocSize
        {
            get { return 0; }
        }

        public void OnDeserialize(NetIncomingMessage message)
        {
            int count = message.ReadInt32();
            // every entry takes at least two bytes (one length prefix per string)
            int maxEntries = (message.LengthBytes - message.PositionInBytes) / 2;
            // The count from the message is bounded: a negative count becomes zero, and a count
            // above maxEntries is cut down to it. For example, 10 bytes left after the count give
            // maxEntries = 10 / 2 = 5.
            if (count < 0)
                count = 0;
            if (count > maxEntries)
                count = maxEntries;
            dictionary = new Dictionary<string, string>(count);
            for (int i = 0; i < count; i++)
            {
                var key = message.ReadString();
                var value = message.ReadString();
                // Uses indexer assignment rather than Add, so a repeated key keeps its last value
                // instead of throwing.
                dictionary[key] = value;
            }
        }

        public void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(dictionary.Count);
            foreach(var kvp in dictionary)
            {
                message.Write(kvp.Key);
                message.Write(kvp.Value);
            }
        }
    }
}
