/*
 * Extends a raid creature with a behaviour tree, an aggro radius, an XP reward and a being-built
 * flag. InitFromConfig loads the tree and aggro radius from the monster config for ObjectType. It
 * runs when the monster is built from dungeon data, and again from the base OnDeserialize once the
 * type is known. Monsters act only after they are unfolded. On death the monster grants XP. If its
 * home room then has no monsters left, the main character steps out of its slot and the room is
 * marked not passable. Serialization appends the built flag to full state, and the follow path and
 * tree state to ongoing data.
 */
using MelroLor.Steering;
using Lidgren.Network;
using SlimMath2d;
using UnityEngine;
using PNet;

namespace MelroLor
{
    public class RaidMonsterState : RaidCreatureState
    {
        protected ObjectBehaviorTree behaviorTree;
        int xpAmount;
        float aggroRadius = 1.0f;
        /// <summary>
        /// Converts the configured radius from cells to world units. Example: the default 1.0 gives
        /// one CELL_WIDTH.
        /// </summary>
        public float AggroRadius { get { return aggroRadius * GridObjectState.CELL_WIDTH; } }
        public ObjectBehaviorTree BehaviorTree { get; private set; }

        bool isBeingBuilt;
        public bool IsBeingBuilt { get { return isBeingBuilt; } }

        public LootableObjectState.OnResourceLootedHandler OnXpUpdated;

        GridObjectState ownerRoom;
        /// <summary>
        /// Found from the world position on first access and cached after that.
        /// </summary>
        public GridObjectState OwnerRoom
        {
            get
            {
                if (ownerRoom == null)
                {
                    ownerRoom = GridUtils.GetStateFromWorldCoordinate(RaidContext, StaticObject.WorldPosition);
                }
                return ownerRoom;
            }
        }

        public void InitFromConfig()
        {
            MonsterInfo monsterInfo = ObjectsConfig.Instance.GetObjectInfo(ObjectType) as MonsterInfo;
            // The tree is initialised with this monster and the context before use.
            behaviorTree = BehaviorTreeConfig.Instance.GetTree(monsterInfo.Behavior);
            behaviorTree.Initialize(this, RaidContext);

            aggroRadius = monsterInfo.AggroRadius;
        }

        public RaidMonsterState(RaidContext context, Transform owner) : base(context, owner)
        {
        }

        /// <summary>
        /// XP reward and the being-built flag come from the dungeon object's level info and upgrade
        /// status.
        /// </summary>
        public RaidMonsterState(int key, DungeonObjectState objectState, RaidContext context) : base(key, objectState, context)
        {
            xpAmount = objectState.ObjectLevelInfo.XpAmount;
            isBeingBuilt = objectState.IsUpgrading();

            InitFromConfig();
        }

        /// <summary>
        /// Nothing runs until the monster is Unfolded. The tree is skipped while stunned or being
        /// built, but steering, skills and effects still tick.
        /// </summary>
        public override void WorldSimulationTick(float internalDeltaTime)
        {
            if (UnfoldingState == EUnfoldingState.Unfolded)
            {
                if (!IsStunned && !IsBeingBuilt)
                {
                    behaviorTree.InternalUpdate(internalDeltaTime);
                }
                base.WorldSimulationTick(internalDeltaTime);
            }
        }

        protected override ObjectSteering CreateSteeringState(RaidContext context)
        {
            return new MonsterSteering(context, this);
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);
            // Written after the base data, so OnDeserialize reads it last.
            BoolSerializer.Instance.Update(isBeingBuilt).OnSerialize(message);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);
            BoolSerializer.Instance.OnDeserialize(message); isBeingBuilt = BoolSerializer.Instance.Value;
        }

        /// <summary>
        /// After the base block comes a bool: when it is true a serialized path follows, and when
        /// it is false the follow path is cleared. The tree's own data comes last.
        /// </summary>
        public override void OnDeserializeOngoingData(NetIncomingMessage message)
        {
            base.OnDeserializeOngoingData(message);
            var isPath = message.ReadBoolean();
            if (isPath)
            {
                var path = new Path();
                path.OnDeserialize(message);
                objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow = path;

            }
            else
            {
                objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow = null;
            }

            behaviorTree.OnDeserializeOngoingData(message);
        }

        public override void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
            base.OnSerializeOngoingData(ref message);
            message.Write(null != objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow);
            if (objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow != null)
            {
                objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow.OnSerialize(message);
            }
            behaviorTree.OnSerializeOngoingData(ref message);
        }

        /// <summary>
        /// After the base change, a dead monster grants XP and checks its home room, looked up in
        /// the registry by HomeRoomRaidKey. If that room holds no monsters, the main character
        /// steps out of its slot, the room is marked not passable and, when a scene component
        /// exists, the building of its current room is shown.
        /// </summary>
        public override void ModifyHealth(int diff, RaidCreatureState attacker)
        {
            base.ModifyHealth(diff, attacker);
            if (IsDead)
            {
                GainXp();
                GainLoot();
                var roomState = RaidContext.SteeringRegistry[HomeRoomRaidKey] as RaidUnfoldingState;
                if (!roomState.HasMonsters())
                {
                    RaidContext.SteeringRegistry.MainCharacter.StepOutFromSlot();
                    roomState.MarkBuildingNotPassable();
                    if (RaidComponent != null) { RaidComponent.RoomCurrentlyIn().ShowBuilding(); }
                }
            }

        }

        void GainXp()
        {
            // Adds the stored reward to the raid's XP and notifies listeners with the same amount.
            RaidContext.Resources[EResourceType.XP] += xpAmount;
            if (OnXpUpdated != null) { OnXpUpdated(EResourceType.XP, xpAmount); }
        }

        void GainLoot()
        {
        }

        /// <summary>
        /// Sets the CalledForBackup bit with OR, so other aggro flags on the blackboard are kept.
        /// </summary>
        public void CalledForBackup(RaidMonsterState source)
        {
            behaviorTree.Blackboard.AgroState |= EAgroState.CalledForBackup;
        }
    }
}
