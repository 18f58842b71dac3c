/*
 * Keeps one raid building's fold state, tied to a grid object, in step with the shared pathfinder
 * grid and with the network. The constructor places the static object and blocks the building's
 * cells; later grid edits and serialization work on the rectangle from PathfindingDimensions. The
 * grid object and that rectangle are resolved lazily, so both stay null until the object is in the
 * raid registry. Full serialization writes the grid key and owned keys before the ongoing block,
 * and reading follows the same order.
 */
using PNet;
using System.Collections.Generic;
using System.Linq;
using static MelroLor.GridPathFinder;
using Lidgren.Network;

namespace MelroLor
{
    public class RaidUnfoldingState : RaidObjectState
    {
        /// <summary>
        /// Length of the unfolding phase, in TimeManager.CurrentUtcTime units, added to the current
        /// time when a folded building starts unfolding.
        /// </summary>
        public const long UNFOLDING_TIME = 2000L;
        public long UnfoldingTimestamp;
        /// <summary>
        /// Registry key of the grid object, kept so GridState can find the object again when only
        /// the key came over the network.
        /// </summary>
        protected int farmStateId;
        protected GridObjectState farmState;

        public RaidUnfoldingState(RaidContext context, UnityEngine.Transform owner)
            : base(context, owner)
        {
        }

        public RaidUnfoldingState(int key, GridObjectState objectState, RaidContext context)
            : base(key, objectState, context)
        {
            farmStateId = objectState.ObjectKey;
            farmState = objectState;
            // Only the first lootable-room shape counts; with none, the position is left as it is
            // and the radius is zero.
            var shape = GridUtils.GetShapes(objectState, GridObjectState.EShape.LootableRoomShape).FirstOrDefault();
            
            if (shape != null)
            {
                // The offset runs along the object's shorter side: wider than tall shifts on Y by
                // the shape's height less two, otherwise on X by its width less two. E.g. a 6x4
                // object with a shape 5 high gives length 3, so the point is the shape's centre
                // moved 3 cells toward lower Y.
                var length = (farmState.ShapeOfObject.Width > farmState.ShapeOfObject.Height) ?
                    shape.Height - 2 : shape.Width - 2;
                var offsetVector = (farmState.ShapeOfObject.Width > farmState.ShapeOfObject.Height) ?
                    new SlimMath2d.Vector2(0f, length) : new SlimMath2d.Vector2(length, 0f);
                offsetVector *= GridObjectState.CELL_WIDTH;
                StaticObject.Position = shape.Center - offsetVector;
                StaticObject.Radius = 1f;
            }
            else
            {
                StaticObject.Radius = 0f;
            }
            UnfoldingState = EUnfoldingState.Folded;
            // Blocks the building's cells from the start, since it begins folded.
            MarkPathfinderNodes(false);
        }

        public GridObjectState GridState
        {
            get 
            {
                // A state built by the first constructor or by deserialization holds only the key,
                // so the object is fetched on first use and cached; it stays null while the key is
                // unregistered.
                if (this.farmState == null && this.RaidContext.Registry.ContainsKey(this.farmStateId))
                {
                    this.farmState = this.RaidContext.Registry[this.farmStateId] as GridObjectState;
                }
                return this.farmState;
            }
        }

        private EUnfoldingState unfoldingState;
        public override EUnfoldingState UnfoldingState
        {
            get
            {
                // The switch to Unfolded happens on read, so the stored field can lag until
                // something reads this property.
                if (unfoldingState == EUnfoldingState.Unfolding && UnfoldingTimestamp <= TimeManager.CurrentUtcTime)
                {
                    unfoldingState = EUnfoldingState.Unfolded;
                }

                return unfoldingState;
            }
            set
            {
                // Only a Folded to Unfolding change starts the timer; setting Unfolding again
                // while unfolding keeps the old timestamp.
                if (value == EUnfoldingState.Unfolding && unfoldingState == EUnfoldingState.Folded)
                {
                    UnfoldingTimestamp = TimeManager.CurrentUtcTime + UNFOLDING_TIME;
                }
                unfoldingState = value;
            }
        }

        protected GridRect pathfindingDimensions;
        public GridRect PathfindingDimensions()
        {
            // A null result is not cached, so later calls retry once the grid object exists.
            if (pathfindingDimensions == null)
            {
                if (this.GridState == null)
                {
                    UnityEngine.Debug.LogError("No farm state yet. Proably, it's still initalizing");
                    return null;
                }
                var x = GridState.ShapeOfObject.MinX;
                var y = GridState.ShapeOfObject.MinY;
                var w = (int)GridState.ShapeOfObject.Width;
                var h = (int)GridState.ShapeOfObject.Height;
                // Rooms lose a one-cell border on each side: a 10x8 room at (4,4) gives the
                // rectangle (5,5) of size 8x6.
                if (this.GridState.ObjectKind == EObjectKind.Room)
                {
                    x++;
                    y++;
                    w -= 2;
                    h -= 2;
                }
                pathfindingDimensions = new GridPathFinder.GridRect(x, y, w, h);
            }
            return pathfindingDimensions;
        }

        public void MarkPathfinderNodes(bool passable)
        {
            if (this.GridState == null)
            {
                UnityEngine.Debug.LogError("No farm state " + this.Owner.name + " " + farmStateId);
                return;
            }
            var gameMap = GridUtils.GenerateMap(GridState, new GridObjectState[0]);
            var dims = PathfindingDimensions();
            // Each cell is cleared first, then only corridor cells and cells flagged as room inner
            // space or lootable entrance get the requested value, so other cells stay blocked even
            // when passable is true.
            foreach(var gpos in dims)
            {
                this.RaidContext.SteeringRegistry.PathFinder.SetGridValue(gpos, 0);
                var stateId = gameMap[gpos.X / 1, gpos.Y / 1];
                if (GridState.ObjectKind == EObjectKind.Corridor || (stateId & GridObjectState.EShape.RoomInnerSpace) != 0 ||
                    (stateId & GridObjectState.EShape.LootableRoomEntrance) != 0)
                {
                    this.RaidContext.SteeringRegistry.PathFinder.SetGridValue(gpos, passable ? (byte)1 : (byte)0);
                }
            }
        }
        
        protected bool buildingIsHidden = true;
        public bool IsHidden()
        {
            return buildingIsHidden;
        }

        public void MarkBuildingNotPassable()
        {
            if (this.GridState == null)
            {
                UnityEngine.Debug.LogError("No farm state " + this.Owner.name + " " + farmStateId);
                return;
            }
            var gameMap = GridUtils.GenerateMap(GridState, new GridObjectState[0]);
            var dims = PathfindingDimensions();
            foreach (var gpos in dims)
            {
                var stateId = gameMap[gpos.X / 1, gpos.Y / 1];
                // Only lootable room cells are blocked; other cells keep their current pathfinder
                // value.
                if ((stateId & GridObjectState.EShape.LootableRoomShape) != 0)
                {
                    this.RaidContext.SteeringRegistry.PathFinder.SetGridValue(gpos, 0);
                }
            }
            buildingIsHidden = false;
        }

        public List<int> OwnedRaidObjectsKeys = new List<int>();
        /// <summary>
        /// True at the first owned object the steering registry lists as a living monster; an empty
        /// key list gives false.
        /// </summary>
        public bool HasMonsters()
        {
            var hasTroopsInside = false;
            foreach (var objKey in OwnedRaidObjectsKeys)
            {
                if (this.RaidContext.SteeringRegistry[objKey].ObjectKind == EObjectKind.Monster && !(this.RaidContext.SteeringRegistry[objKey] as RaidCreatureState).IsDead)
                {
                    hasTroopsInside = true;
                    break;
                }
            }
            return hasTroopsInside;
        }

        public override void OnDeserializeOngoingData(NetIncomingMessage message)
        {
            // Read through the getter before the fields change, so an expired timer already counts
            // as Unfolded here.
            EUnfoldingState prevState = this.UnfoldingState;
            // Order must match OnSerializeOngoingData: timestamp, state byte, hidden flag, then
            // the rectangle.
            ASerializable<LongSerializer, long>.Instance.OnDeserialize(message);
            UnfoldingTimestamp = ASerializable<LongSerializer, long>.Instance.Value;
            ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
            // Set on the field so the setter cannot replace the timestamp just read.
            unfoldingState = (EUnfoldingState)ASerializable<ByteSerializer, byte>.Instance.Value;
            ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
            buildingIsHidden = ASerializable<BoolSerializer, bool>.Instance.Value;
            // The received rectangle replaces any locally computed one and drives the grid unpack
            // below.
            if (pathfindingDimensions == null)
            {
                pathfindingDimensions = new GridRect(message);
            }
            else
            {
                pathfindingDimensions.OnDeserialize(message);
            }
            RaidContext.SteeringRegistry.PathFinder.Unpack(pathfindingDimensions);
            if (UnfoldingState == EUnfoldingState.Unfolded || UnfoldingState == EUnfoldingState.Unfolding)
            {
                // The unfold plays only on a change out of Folded, so repeat updates while
                // unfolding or unfolded do not trigger it again.
                if (prevState == EUnfoldingState.Folded && this.Owner != null)
                {
                    this.Owner.GetComponent<RaidUnfoldingComponent>().Unfold(null);
                }
            }
        }

        public override void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
            ASerializable<LongSerializer, long>.Instance.Update(UnfoldingTimestamp).OnSerialize(message);
            ASerializable<ByteSerializer, byte>.Instance.Update((byte)UnfoldingState).OnSerialize(message);
            ASerializable<BoolSerializer, bool>.Instance.Update(buildingIsHidden).OnSerialize(message);
            var dims = PathfindingDimensions();
            // The pathfinder packs its values for this rectangle before the rectangle is written;
            // the reader unpacks with the rectangle it receives.
            RaidContext.SteeringRegistry.PathFinder.Pack(dims);
            dims.OnSerialize(message);
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(farmStateId).OnSerialize(message);
            List<PNet.IntSerializer> serializablesList = new List<IntSerializer>();
            foreach (var objKey in OwnedRaidObjectsKeys)
            {
                serializablesList.Add(new PNet.IntSerializer(objKey));
            }
            new ObjectArraySerializer<IntSerializer>(serializablesList).OnSerialize(message);
            OnSerializeOngoingData(ref message);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            farmStateId = ASerializable<IntSerializer, int>.Instance.Value;
            PNet.ObjectArraySerializer<IntSerializer> arraySerializer = new PNet.ObjectArraySerializer<IntSerializer>();
            arraySerializer.OnDeserialize(message);
            // Received keys replace the list rather than being appended to it.
            OwnedRaidObjectsKeys = new List<int>();
            foreach (var serializer in arraySerializer.items)
            {
                OwnedRaidObjectsKeys.Add(serializer.Value);
            }
            OnDeserializeOngoingData(message);
        }
    }
}
