/*
 * Models a door between one room and one corridor, both found in the registry by key. The door's
 * unfolding state is whichever of the two has the larger enum value. On each tick, if either side
 * is still folded and the main character comes close, it starts unfolding the room, or the
 * corridor when the room is not folded. It also unfolds the corridors behind the doors that area
 * owns, running their animations after the parent's. Serialization adds the rotation flag and both
 * keys to the base data.
 */
using Lidgren.Network;
using MelroLor.Steering;
using PNet;
using SlimMath2d;
using System.Collections.Generic;
using UnityEngine;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor
{
    public class RaidDoorState : RaidObjectState
    {
        public bool IsRotated;
        public int RaidRoomKey;
        public int RaidCorridorKey;



        RaidUnfoldingState cachedRaidRoomState;
        public RaidUnfoldingState RaidRoomState
        {
            get
            {
                if (cachedRaidRoomState == null)
                {
                    // A missing room key is logged, but the indexer is still used.
                    if (!RaidContext.SteeringRegistry.ContainsKey(RaidRoomKey)) { Debug.LogError(string.Format("No room {0} in the registry!", RaidRoomKey), Owner); }
                    cachedRaidRoomState = RaidContext.SteeringRegistry[RaidRoomKey] as RaidUnfoldingState;
                }
                return cachedRaidRoomState;
            }
        }

        RaidUnfoldingState cachedCorridorState;
        public RaidUnfoldingState RaidCorridorState
        {
            get
            {
                if (cachedCorridorState == null)
                {
                    cachedCorridorState = RaidContext.SteeringRegistry[RaidCorridorKey] as RaidUnfoldingState;
                }
                return cachedCorridorState;
            }
        }

        public override EUnfoldingState UnfoldingState
        {
            get
            {
                var roomState = RaidRoomState.UnfoldingState;
                var corState = RaidCorridorState.UnfoldingState;
                // Picks the larger of the two states by enum value.
                return roomState > corState ? roomState : corState;
            }
        }

        public bool HasSomethingToUnfold
        {
            get
            {
                // True while either side is still Folded, which is what makes WorldSimulationTick
                // try to unfold.
                return EUnfoldingState.Folded == RaidRoomState.UnfoldingState || EUnfoldingState.Folded == RaidCorridorState.UnfoldingState;
            }
        }

        public RaidDoorState(RaidContext context, Transform owner) : base(context, owner)
        {
            StaticObject.Radius = 0.2f;
            ObjectKind = EObjectKind.Door;
        }
        public RaidDoorState(int key, GridObjectState corridor, GridObjectState room, RaidContext context) : this(context, null)
        {
            ObjectKey = key;
            var cor = corridor as CorridorState;
            var corCoordinates = corridor.ShapeOfObject;
            // Each axis holds the sign of Start minus End on the corridor's min coordinate.
            // Example: Start.MinX 5 and End.MinX 2 give Key 1, marking a corridor that runs along
            // X.
            KeyValuePair<int, int> direction = new KeyValuePair<int, int>(cor.Start.MinX > cor.End.MinX ? 1 : cor.Start.MinX < cor.End.MinX ? -1 : 0, cor.Start.MinY > cor.End.MinY ? 1 : cor.Start.MinY < cor.End.MinY ? -1 : 0);
            // The corridor end that fits inside the room is the one the door sits on.
            var roomConnector = room.ShapeOfObject.CanFit(cor.Start) ? cor.Start : cor.End;
            float x, y;


            // For a corridor along X the door is rotated and placed on the connector's X edge
            // farther from the corridor centre. Otherwise it sits on the Y edge chosen the same
            // way.
            if (direction.Key != 0)
            {
                IsRotated = true;
                x = roomConnector.CenterX > corCoordinates.CenterX ? roomConnector.MaxX : roomConnector.MinX;
                y = roomConnector.CenterY;
            }
            else
            {
                IsRotated = false;
                x = roomConnector.CenterX;
                y = roomConnector.CenterY > corCoordinates.CenterY ? roomConnector.MaxY : roomConnector.MinY;
            }

            // Grid coordinates are scaled by CELL_WIDTH into world units.
            StaticObject.Position = new Vector2(x, y) * GridObjectState.CELL_WIDTH;
        }

        public RaidUnfoldingState StartUnfoldProcess()
        {
            // The room is unfolded first if it is folded; otherwise the corridor is.
            var unfoldingState = RaidRoomState.UnfoldingState == EUnfoldingState.Folded ? RaidRoomState : RaidCorridorState;

            unfoldingState.UnfoldingState = EUnfoldingState.Unfolding;
            unfoldingState.MarkPathfinderNodes(true);
            // An area with no monsters is marked not passable right away.
            if (!unfoldingState.HasMonsters())
            {
                unfoldingState.MarkBuildingNotPassable();
            }

            var children = new List<RaidUnfoldingComponent>();
            // Each door owned by the unfolding area also switches its corridor to Unfolding and
            // marks its pathfinder nodes, collecting the corridor's component for animation.
            foreach (var childKey in unfoldingState.OwnedRaidObjectsKeys)
            {
                if (RaidContext.SteeringRegistry[childKey].ObjectKind == EObjectKind.Door)
                {
                    var corridorKey = (RaidContext.SteeringRegistry[childKey] as RaidDoorState).RaidCorridorKey;
                    var corridor = RaidContext.SteeringRegistry[corridorKey] as RaidUnfoldingState;
                    corridor.UnfoldingState = EUnfoldingState.Unfolding;
                    corridor.MarkPathfinderNodes(true);
                    if (corridor.Owner != null) { children.Add(corridor.Owner.GetComponent<RaidUnfoldingComponent>()); }
                }
            }
            // The parent's animation runs first, and its callback then starts each collected
            // child. Without a scene owner, only the state changes above take effect.
            if (unfoldingState.Owner != null) { unfoldingState.Owner.GetComponent<RaidUnfoldingComponent>().Unfold(() => { foreach (var child in children) { child.Unfold(null); } }); }
            return unfoldingState;
        }

        public override void InternalUpdate(float internalDeltatime)
        {
            WorldSimulationTick(internalDeltatime);
        }

        public override void WorldSimulationTick(float internalDeltaTime)
        {
            if (HasSomethingToUnfold)
            {
                // Squared distance under 4.5 means the main character is within about 2.12 world
                // units.
                if (StaticObject.SquaredDistanceTo(RaidContext.SteeringRegistry.MainCharacter.StaticObject) < 4.5f) {
                    StartUnfoldProcess();
                }
            }
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);

            // Written after the base data in the same order OnDeserialize reads it back.
            BoolSerializer.Instance.Update(IsRotated).OnSerialize(message);
            IntSerializer.Instance.Update(RaidRoomKey).OnSerialize(message);
            IntSerializer.Instance.Update(RaidCorridorKey).OnSerialize(message);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);

            BoolSerializer.Instance.OnDeserialize(message); IsRotated = BoolSerializer.Instance.Value;
            IntSerializer.Instance.OnDeserialize(message); RaidRoomKey = IntSerializer.Instance.Value;
            IntSerializer.Instance.OnDeserialize(message); RaidCorridorKey = IntSerializer.Instance.Value;
        }
    }
}
