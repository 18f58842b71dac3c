// Stand-in for PNet's ASerializable: the base of the one-value serializers. Value is a field (callers assign its
// members); Instance is a shared scratch serializer per thread, so a server half in the same process cannot race it.
using System;
using Lidgren.Network;

namespace PNet
{
    public abstract class ASerializable<TSelf, T> : INetSerializable where TSelf : ASerializable<TSelf, T>, new()
    {
        [ThreadStatic]
        static TSelf instance;

        public static TSelf Instance
        {
            get { return instance ?? (instance = new TSelf()); }
        }

        public T Value;

        public TSelf Update(T value)
        {
            Value = value;
            return (TSelf)this;
        }

        public static T Deserialize(NetIncomingMessage message)
        {
            Instance.OnDeserialize(message);
            return Instance.Value;
        }

        public abstract void OnSerialize(NetOutgoingMessage message);
        public abstract void OnDeserialize(NetIncomingMessage message);
        public abstract int AllocSize { get; }
    }
}
