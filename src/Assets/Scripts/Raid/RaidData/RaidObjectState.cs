/*
 * Holds the raid state of a static object that may belong to a home room. It adds a home-room key
 * and a StaticObject to the base state, and writes and reads them after the base fields. Its
 * readiness and unfolding state are both taken from the home room's entry in the steering
 * registry.
 */
using Lidgren.Network;
using MelroLor;
using MelroLor.Steering;
using SlimMath2d;
using UnityEngine;
using PNet;

namespace MelroLor
{
    public class RaidObjectState : RaidBaseState
    {
        public StaticObject StaticObject;
        public int HomeRoomRaidKey;

        public RaidObjectState(RaidContext context, Transform owner) : base(context, owner)
        {
            StaticObject = new StaticObject();
        }

        public RaidObjectState(int key, GridObjectState objectState, RaidContext context) : base(key, objectState, context)
        {
            StaticObject = new StaticObject();
            // The static object starts at the centre of the grid object's shape.
            StaticObject.Position = objectState.ShapeOfObject.Center;
        }

        public override bool Deserialized
        {
            get
            {
                // A key of 0 means there is no home room. Otherwise the state is not ready until
                // that room is registered and has itself been deserialized.
                return base.Deserialized && (HomeRoomRaidKey == 0 || (RaidContext.SteeringRegistry.ContainsKey(HomeRoomRaidKey) && RaidContext.SteeringRegistry[HomeRoomRaidKey].Deserialized));
            }
        }

        public virtual EUnfoldingState UnfoldingState
        {
            get
            {
                if (HomeRoomRaidKey > 0)
                {
                    // A home entry that is not a RaidUnfoldingState falls back to Unfolded.
                    var locationObject = RaidContext.SteeringRegistry[HomeRoomRaidKey] as RaidUnfoldingState; 
                    return locationObject != null ? locationObject.UnfoldingState : EUnfoldingState.Unfolded;
                }
                return EUnfoldingState.Unfolded;
            }
            set
            {
                //NOTE: nothing to set since unfolfding state here is readonly property mirrored from home location
            }
        }

        public virtual bool IsDead
        {
            get
            {
                return false;
            }
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);
            // Writes go in the order base, key, StaticObject, which OnDeserialize must read back
            // in the same order.
            IntSerializer.Instance.Update(HomeRoomRaidKey).OnSerialize(message);
            StaticObject.OnSerialize(message);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);

            // The shared IntSerializer instance holds the value just read, so it is copied out
            // straight away.
            IntSerializer.Instance.OnDeserialize(message); HomeRoomRaidKey = IntSerializer.Instance.Value;
            StaticObject.OnDeserialize(message);
        }


        public override int AllocSize {
            get {
                return base.AllocSize + StaticObject.AllocSize;
            }
        }
    }
}
