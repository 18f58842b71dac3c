/*
 * Base state for every raid object. It holds the object's context, scene Transform, kind and key,
 * and keeps the context's SteeringRegistry in step with the key. Setting ObjectKey, either in the
 * keyed constructor or while deserializing, registers the object, so the context must be assigned
 * before any key is set. Serialization writes the key as an int followed by the kind as a byte,
 * and AllocSize is the sum of those two sizes.
 */
using UnityEngine;
using Lidgren.Network;
using PNet;

namespace MelroLor
{
    public class RaidBaseState : INetSerializable
    {
        public const int NOT_INITIALIZED = -1;

        protected bool deserialized;

        private RaidContext raidContext;

        private int objectKey = NOT_INITIALIZED;

        public Transform Owner;

        protected RaidBaseComponent raidComponent;

        public EObjectKind ObjectKind = EObjectKind.Root;

        public RaidBaseState (RaidContext context, Transform owner)
        {
            raidContext = context;
            Owner = owner;
        }

        /// <summary>
        /// Chains to the other constructor first so that RaidContext is available when the
        /// ObjectKey setter registers this object.
        /// </summary>
        public RaidBaseState (int key, GridObjectState objectState, RaidContext context) : this(context, null)
        {
            ObjectKey = key;
            ObjectKind = objectState.ObjectKind;
        }

        public virtual bool Deserialized
        {
            get
            {
                return deserialized;
            }

            set
            {
                deserialized = value;
            }
        }

        /// <summary>
        /// A negative key is logged but still stored, and an unchanged key does nothing. If this
        /// object is already registered, its old key is removed before the new one is added, so
        /// changing the key from 7 to 9 leaves only 9 in the registry.
        /// </summary>
        public int ObjectKey
        {
            get
            {
                return objectKey;
            }
            protected set
            {
                if (value < 0)
                { Debug.LogError("Don't make object key less then zero. That's a reserved range. The key: " + value); }

                if (value == objectKey)
                {
                    return;
                }
                if (RaidContext.SteeringRegistry.ContainsValue(this))
                {
                    Debug.LogError("You are trying to create same object twice! " + ObjectKey);
                    RaidContext.SteeringRegistry.Remove(ObjectKey);
                }

                RaidContext.SteeringRegistry.Add(value, this);
                objectKey = value;
            }
        }

        public RaidContext RaidContext
        {
            get
            {
                return raidContext;
            }
            set
            {
                raidContext = value;
            }
        }

        public virtual void InternalUpdate(float internalDeltatime)
        {
        }

        public virtual void WorldSimulationTick(float internalDeltaTime)
        {
        }

        public virtual void OnSerialize(NetOutgoingMessage message)
        {
            ASerializable<IntSerializer, int>.Instance.Update(ObjectKey).OnSerialize(message);
            ASerializable<ByteSerializer, byte>.Instance.Update((byte)ObjectKind).OnSerialize(message);
        }

        /// <summary>
        /// Reads in the order OnSerialize writes, taking each value from the shared serializer
        /// instance right after reading it. Assigning ObjectKey here registers the object, and the
        /// deserialized flag turns true only after both fields are read.
        /// </summary>
        public virtual void OnDeserialize(NetIncomingMessage message)
        {
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            ObjectKey = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
            ObjectKind = (EObjectKind)ASerializable<ByteSerializer, byte>.Instance.Value;
            deserialized = true;
        }

        public virtual void OnDeserializeOngoingData(NetIncomingMessage message)
        {
        }

        public virtual void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
        }

        public virtual int AllocSize
        {
            get { return ASerializable<IntSerializer, int>.Instance.AllocSize + ASerializable<ByteSerializer, byte>.Instance.AllocSize; }
        }
    }
}
