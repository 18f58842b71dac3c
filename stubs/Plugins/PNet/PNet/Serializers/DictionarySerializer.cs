// Stand-in for PNet's DictionarySerializer: an Int32 count, then key/value pairs; keys and values are bytes or ints.
using System;
using System.Collections.Generic;
using Lidgren.Network;

namespace PNet
{
    public class DictionarySerializer<TKey, TValue> : INetSerializable
    {
        public Dictionary<TKey, TValue> dictionary;

        public DictionarySerializer(Dictionary<TKey, TValue> dictionary)
        {
            this.dictionary = new Dictionary<TKey, TValue>(dictionary);
        }

        public DictionarySerializer()
        {
            dictionary = new Dictionary<TKey, TValue>(0);
        }

        public int AllocSize
        {
            get { return 4 + dictionary.Count * (SizeOf(typeof(TKey)) + SizeOf(typeof(TValue))); }
        }

        public void OnDeserialize(NetIncomingMessage message)
        {
            int count = message.ReadInt32();
            int maxEntries = (message.LengthBytes - message.PositionInBytes) / (SizeOf(typeof(TKey)) + SizeOf(typeof(TValue)));
            if (count < 0)
                count = 0;
            if (count > maxEntries)
                count = maxEntries;
            dictionary = new Dictionary<TKey, TValue>(count);
            for (int i = 0; i < count; i++)
            {
                TKey key = (TKey)Read(message, typeof(TKey));
                TValue value = (TValue)Read(message, typeof(TValue));
                dictionary[key] = value;
            }
        }

        public void OnSerialize(NetOutgoingMessage message)
        {
            message.Write(dictionary.Count);
            foreach (KeyValuePair<TKey, TValue> kvp in dictionary)
            {
                Write(message, kvp.Key);
                Write(message, kvp.Value);
            }
        }

        static int SizeOf(Type type)
        {
            if (type == typeof(byte))
                return 1;
            if (type == typeof(int))
                return 4;
            throw new NotSupportedException("DictionarySerializer does not handle " + type);
        }

        static object Read(NetIncomingMessage message, Type type)
        {
            if (type == typeof(byte))
                return message.ReadByte();
            if (type == typeof(int))
                return message.ReadInt32();
            throw new NotSupportedException("DictionarySerializer does not handle " + type);
        }

        static void Write(NetOutgoingMessage message, object value)
        {
            if (value is byte)
                message.Write((byte)value);
            else if (value is int)
                message.Write((int)value);
            else
                throw new NotSupportedException("DictionarySerializer does not handle " + value.GetType());
        }
    }
}
