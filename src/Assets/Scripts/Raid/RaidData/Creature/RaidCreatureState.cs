/*
 * Keeps the raid-side state of a creature (health, active effects, skills, steering and current
 * target) and advances it on each simulation step. A subclass supplies the steering object through
 * CreateSteeringState, which Init calls from either constructor before SkillManager is built and
 * StaticObject is bound to the steering character. While the creature is alive, each tick advances
 * steering, then skills, then effects. Once it is dead, its effects are completed and dropped.
 * Full state goes over the network as base data, object type, level and then the ongoing block.
 * The ongoing block must be read in the order it was written: health, steering, target key or
 * position, speed limit, skills, effects.
 */
using MelroLor;
using MelroLor.Steering;
using Lidgren.Network;
using PNet;
using SlimMath2d;
using System.Collections.Generic;
using UnityEngine;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor
{
    /// <summary>
    /// Abstract base for raid creatures; subclasses decide the steering kind and may override
    /// health, stats and the simulation tick.
    /// </summary>
    public abstract class RaidCreatureState : RaidObjectState, IDamagableObject
    {
        /// <summary>
        /// Within this class only ModifyHealth writes healthPoints, and it keeps the value within
        /// 0..HpMax.
        /// </summary>
        protected int healthPoints; public int HealthPoints { get { return healthPoints; } }
        /// <summary>
        /// Raised by ModifyHealth only for a negative diff, so the damage argument arrives as a
        /// negative number.
        /// </summary>
        public delegate void OnGotDamageHandler(RaidCreatureState attacker, int damage, RaidObjectState sender);
        public OnGotDamageHandler OnGotDamage;

        /// <summary>
        /// Keyed by effect type, so a creature holds at most one effect of each type;
        /// deserialization rebuilds the whole dictionary.
        /// </summary>
        public Dictionary<EEffectType, BaseEffect> Effects = new Dictionary<EEffectType, BaseEffect>();
        public SkillManager SkillManager;

        /// <summary>
        /// Collects the keys of finished effects during the effect loop so they are removed after
        /// it, because removing from a Dictionary while enumerating it throws.
        /// </summary>
        Queue<EEffectType> finishedEffects = new Queue<EEffectType>();

        /// <summary>
        /// The getter reads Effects, but the setter leaves Effects alone and only switches the
        /// steering pattern: true gives Stunned, false gives Death if dead, otherwise Moving.
        /// </summary>
        public bool IsStunned { get { return Effects.ContainsKey(EEffectType.Stun); }
                                set { objectSteering.SteeringBehavior.CurrentPattern = value ? UnitSteeringBehavior.EPatternType.Stunned : IsDead ? UnitSteeringBehavior.EPatternType.Death : UnitSteeringBehavior.EPatternType.Moving; } }
        /// <summary>
        /// Clamps and applies the change, switches steering to the Death pattern at zero health,
        /// then reports damage. Example: with 10 HP, HpMax 20 and diff -15, health becomes 0, the
        /// pattern becomes Death and handlers receive the unclamped -15.
        /// </summary>
        public virtual void ModifyHealth(int diff, RaidCreatureState attacker)
        {
            healthPoints = Mathf.Clamp(healthPoints + diff, 0, HpMax);
            if (healthPoints <= 0 && objectSteering != null)
            {
                objectSteering.SteeringBehavior.CurrentPattern = UnitSteeringBehavior.EPatternType.Death;
            }

            if (diff < 0 && OnGotDamage != null) { OnGotDamage(attacker, diff, this); }
        }

        /// <summary>
        /// Turns an absolute value into a diff with the creature as its own attacker. An equal
        /// value makes no call, and a lower value fires OnGotDamage with this object as attacker.
        /// </summary>
        public void SetHealth(int amount) { if (amount != healthPoints) { ModifyHealth(amount - healthPoints, this); } }

        public override bool IsDead { get { return HealthPoints <= 0; } }

        public RaidCreatureComponent RaidComponent { get { return raidComponent as RaidCreatureComponent; } }


        protected ObjectSteering objectSteering;
        public ObjectSteering ObjectSteering { get { return objectSteering; } }

        public event System.Action<Vector2, RaidObjectState> OnTargetChanged;



        EDungeonObjectType objectType; public EDungeonObjectType ObjectType { get { return objectType; } set { objectType = value; } }
        int objectLevel = -1; public int ObjectLevel { get { return objectLevel; } set { objectLevel = value; } }
        /// <summary>
        /// Never below 1, then narrowed to a byte.
        /// </summary>
        public byte ObjectVisualLevel { get { return (byte)Mathf.Max(1, levelInfo.VisualLevel); } }

        protected MonsterLevelInfo cachedLevelInfo;
        /// <summary>
        /// Looked up lazily and cached on first use, so later changes to ObjectType or ObjectLevel
        /// do not change the cached result. An unset type or level is logged, but the lookup still
        /// runs.
        /// </summary>
        protected MonsterLevelInfo levelInfo {
            get {
                if (ObjectType == EDungeonObjectType.Unknown || ObjectLevel == -1) { Debug.LogError(string.Format("Can't get object {2} level info because object type {0} and level {1} are incorrect", ObjectType, ObjectLevel, this)); }
                if (cachedLevelInfo == null) { cachedLevelInfo = ObjectsConfig.Instance.GetObjectInfo(ObjectType).GetLevelInfo(ObjectLevel) as MonsterLevelInfo; }
                return cachedLevelInfo;
            }
        }

        public virtual int AttackMax { get { return levelInfo.GetDefaultSkillInfo().Damage; } }
        /// <summary>
        /// In the defence tutorial a SkeletonWarrior's HP is derived from the level-1 Warrior
        /// default damage. Example: damage 4 gives 4 * 5 + 1 = 21, so five such hits leave it at 1
        /// HP.
        /// </summary>
        public virtual int HpMax {  get
            {
                if (null != TutorialController.Instance && TutorialController.Instance.CurrentTutorial is DefenceTutorial && objectType == EDungeonObjectType.SkeletonWarrior)
                {
                    var saberLevel = ObjectsConfig.Instance.GetObjectInfo(EDungeonObjectType.Warrior).GetLevelInfo(1) as MonsterLevelInfo;
                    return saberLevel.GetDefaultSkillInfo().Damage * 5 + 1;
                }
                return levelInfo.Hp;
            } }
        public virtual float AttackSpeed { get { return 0.5f; } }
        public virtual float MovementSpeed { get { return levelInfo.MovementSpeed; } }

        protected Vector2 originalPosition = Vector2.Zero; public Vector2 OriginalPosition { get { return originalPosition; } }
        /// <summary>
        /// The setter also points steering at value.StaticObject, so it needs a non-null value;
        /// code in this class clears the target by writing currentTarget directly.
        /// </summary>
        protected RaidObjectState currentTarget; public RaidObjectState CurrentTarget { get { return currentTarget; } set { currentTarget = value; objectSteering.ObjectTarget = value.StaticObject; } }
        /// <summary>
        /// True while steering is in the Idle pattern.
        /// </summary>
        public bool HasReachedTarget { get { return objectSteering.SteeringBehavior.CurrentPattern == UnitSteeringBehavior.EPatternType.Idle; } }

        /// <summary>
        /// Setting the speed cap also sets acceleration to seven times it. Example: a value of 2
        /// gives MaxAcceleration 14.
        /// </summary>
        public float CurrentMaxMovementSpeed { get { return objectSteering.Character.Limits.MaxSpeed; }
                                               set { objectSteering.Character.Limits.MaxSpeed = value; objectSteering.Character.Limits.MaxAcceleration = value * 7; } }
        

        /// <summary>
        /// Scene-side constructor: it takes the RaidCreatureComponent from owner when there is one.
        /// Type, level and health are not set here; they come later through OnDeserialize.
        /// </summary>
        public RaidCreatureState(RaidContext context, Transform owner) : base(context, owner)
        {
            var creatureComponent = owner != null ? owner.GetComponent<RaidCreatureComponent>() : null;
            Init(creatureComponent, context);
        }

        /// <summary>
        /// Builds a creature from dungeon data. Type and level are set before anything reads
        /// levelInfo. A HumanHeroMonster takes the defender player character's level instead of the
        /// stored one.
        /// </summary>
        public RaidCreatureState(int key, DungeonObjectState objectState, RaidContext context) : base(key, objectState, context)
        {
            ObjectType = objectState.ObjectType;
            if (ObjectType == EDungeonObjectType.HumanHeroMonster)  {
                ObjectLevel = RaidContext.DefenderContext.PlayerCharacter.CharacterLevel;
            } else {
                ObjectLevel = objectState.ObjectLevel;
            }

            Init(null, context);
            // Skills are loaded from config only after Init has created SkillManager.
            SkillManager.InitFromConfig();

            objectSteering.Init(objectState.ShapeOfObject.Center);

            CurrentMaxMovementSpeed = MovementSpeed;

            // Captured after steering is initialised at the shape centre.
            originalPosition = objectSteering.Character.Position;
            // Health starts at 0, so this is a positive diff up to HpMax and fires no damage
            // event.
            SetHealth(HpMax);
        }
        /// <summary>
        /// Steering must come first because StaticObject is the steering character; raidComponent
        /// stays null for the data-only constructor.
        /// </summary>
        private void Init(RaidCreatureComponent creatureComponent, RaidContext context)
        {
            objectSteering = CreateSteeringState(context);
            SkillManager = new SkillManager(this);

            StaticObject = objectSteering.Character;
            StaticObject.Radius = 1.25f;

            raidComponent = creatureComponent;
        }
        protected abstract ObjectSteering CreateSteeringState(RaidContext context);

        /// <summary>
        /// Converts the point to a grid cell and finds the first room or corridor in the registry
        /// whose shape holds that cell. If that area is still Unfolding the move is refused with
        /// false; otherwise the search stops. A point outside every room and corridor is still
        /// accepted. An accepted move clears the object target and reports the point with a null
        /// object.
        /// </summary>
        public virtual bool HeadFor(Vector2 target)
        {
            var castedShape = new GridObjectState.ValuePair<int>();
            GridObjectState.Shape.GetCellCoordinate(target, castedShape);
            foreach (var obj in RaidContext.SteeringRegistry.Values)
            {
                if (obj is RaidUnfoldingState)
                {  
                    var unfoldingObj = obj as RaidUnfoldingState;
                    var objState = unfoldingObj.GridState;
                    if (objState.ObjectKind == EObjectKind.Room || objState.ObjectKind == EObjectKind.Corridor)
                    {
                        if (objState.ShapeOfObject.ContainsCell(castedShape))
                        {
                            if (unfoldingObj.UnfoldingState == EUnfoldingState.Unfolding) { return false; }
                            else { break; }
                            
                        }
                    }
                }
            }
            this.objectSteering.HeadFor(target);
            this.currentTarget = null;
            if (OnTargetChanged != null) { this.OnTargetChanged(target, null); }
            return true;
        }
        /// <summary>
        /// Only an Unfolded target is steered to; an Unfolding target returns false, and any other
        /// state returns true without changing anything. A pathfinding IndexOutOfRangeException is
        /// logged, and the target is still recorded. OnTargetChanged fires only when the target
        /// differs, with Vector2.Zero as the point.
        /// </summary>
        public virtual bool HeadFor(RaidObjectState target)
        {
            if (target.UnfoldingState == EUnfoldingState.Unfolded)
            {
                var oldTarget = currentTarget;
                try
                {
                    this.objectSteering.HeadFor(target.StaticObject);
                }
                catch (System.IndexOutOfRangeException e)
                {
                    RaidContext.LogError(string.Format("Failed to find path: {0}@{2} is heading to {1}@{3} : {4}", this, target, StaticObject.Position, target.StaticObject.Position, e.Message));
                }

                this.currentTarget = target;
                if (OnTargetChanged != null && target != oldTarget) { this.OnTargetChanged(Vector2.Zero, target); }
            }
            else if (target.UnfoldingState == EUnfoldingState.Unfolding) { return false; }
            return true;
        }

        /// <summary>
        /// Non-advanced requests get the default skill; Advanced gets the first key the Skills
        /// enumeration yields, falling back to the default when there are no skills.
        /// </summary>
        public ESkillType GetSkillByBehaviorType(EBehaviorSkillType skill)
        {
            var type = SkillManager.DefaultSkill.SkillType;
            if (skill == EBehaviorSkillType.Advanced)
            {
                var enumerator = SkillManager.Skills.Keys.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    type = enumerator.Current;
                }
                
            }
            return type;
        }

        /// <summary>
        /// Only a RaidCharacterState gets a magnitude, read from the player character's inventory;
        /// all other creatures, and None, give 0.
        /// </summary>
        public int GetModificatorMagnitude(EModifierType modifier)
        {
            if (modifier != EModifierType.None && this is RaidCharacterState) {
                return RaidContext.PlayerCharacter.InventoryManager.GetModifierMagnitude(modifier);
            } return 0;
        }

        /// <summary>
        /// A dead creature completes and clears any remaining effects once. A living one advances
        /// steering, skills and then each effect, removing finished effects after the loop.
        /// </summary>
        public override void WorldSimulationTick(float internalDeltaTime)
        {
            if (IsDead)
            {
                if (Effects.Count > 0)
                {
                    foreach (var availableEffect in Effects) { availableEffect.Value.Complete(); }
                    Effects.Clear();
                }
            }
            else
            {
                objectSteering.SteeringSimulationTick(internalDeltaTime);
                SkillManager.Update(internalDeltaTime);

                foreach (var effect in Effects)
                {
                    effect.Value.Update(internalDeltaTime);

                    if (effect.Value.State == BaseEffect.EEffectState.Finished) { finishedEffects.Enqueue(effect.Key); }
                }

                while (finishedEffects.Count > 0)
                {
                    Effects.Remove(finishedEffects.Dequeue());
                }
            }
        }

        /// <summary>
        /// The simulation runs only while the global CALCULATE_STEERING flag is set, while a scene
        /// component is synced from the steering character on every call.
        /// </summary>
        public override void InternalUpdate(float internalDeltatime)
        {
            if (SteeringRegistry.CALCULATE_STEERING) { WorldSimulationTick(internalDeltatime); }
            if (RaidComponent != null) { RaidComponent.SteeringTick(objectSteering.Character); }
        }


        /// <summary>
        /// Type is written as one byte and level as an int, which AllocSize accounts for on top of
        /// the base size.
        /// </summary>
        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);

            ByteSerializer.Instance.Update((byte)ObjectType).OnSerialize(message);
            IntSerializer.Instance.Update(ObjectLevel).OnSerialize(message);

            OnSerializeOngoingData(ref message);
        }

        /// <summary>
        /// Skills and monster config are loaded only after type and level are read, because both
        /// depend on them. Position and speed are set after the ongoing block, so the config
        /// MovementSpeed replaces the speed read there.
        /// </summary>
        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);

            ByteSerializer.Instance.OnDeserialize(message);  objectType = (EDungeonObjectType)ByteSerializer.Instance.Value;
            IntSerializer.Instance.OnDeserialize(message); objectLevel = IntSerializer.Instance.Value;
            SkillManager.InitFromConfig();
            if (this is RaidMonsterState) { (this as RaidMonsterState).InitFromConfig(); }

            OnDeserializeOngoingData(message);          

            originalPosition = objectSteering.Character.Position;
            CurrentMaxMovementSpeed = MovementSpeed;
        }

        /// <summary>
        /// Reads the fields in the order OnSerializeOngoingData writes them. A target key of -1 is
        /// followed by a target position; a known key sets the target through CurrentTarget; an
        /// unknown key clears it without reading a position. Effects are rebuilt from scratch, with
        /// a null caster when the caster key is not registered, and the loop stops early if the
        /// message has no bits left.
        /// </summary>
        public override void OnDeserializeOngoingData(NetIncomingMessage message)
        {
            IntSerializer.Instance.OnDeserialize(message);
            SetHealth(IntSerializer.Instance.Value);
            objectSteering.OnDeserialize(message);

            IntSerializer.Instance.OnDeserialize(message);
            int targetKey = IntSerializer.Instance.Value;
            if (targetKey != -1)
            {
                if (RaidContext.SteeringRegistry.ContainsKey(targetKey))
                {
                    CurrentTarget = RaidContext.SteeringRegistry[targetKey] as RaidObjectState;
                }
                else
                {
                    currentTarget = null;
                }
            }
            else
            {
                SlimVectorSerializer.Instance.OnDeserialize(message);
                objectSteering.PositionTarget = SlimVectorSerializer.Instance.Value;
                currentTarget = null;
            }

            FloatSerializer.Instance.OnDeserialize(message);
            CurrentMaxMovementSpeed = FloatSerializer.Instance.Value;

            SkillManager.OnDeserializeOngoingData(message, RaidContext.SteeringRegistry);

            Effects.Clear();
            IntSerializer.Instance.OnDeserialize(message);
            for (var i = IntSerializer.Instance.Value; i > 0 && message.Position < message.LengthBits; --i)
            {
                ByteSerializer.Instance.OnDeserialize(message);
                var type = (EEffectType)ByteSerializer.Instance.Value;

                IntSerializer.Instance.OnDeserialize(message);
                var valueKey = IntSerializer.Instance.Value;

                var caster = RaidContext.SteeringRegistry.ContainsKey(valueKey) ? RaidContext.SteeringRegistry[valueKey] as RaidCreatureState : null;
                Effects[type] = EffectFactory.CreateEffect(this, caster, type);
                Effects[type].OnDeserializeOngoingData(message);
            }
        }

        /// <summary>
        /// The target goes out as its ObjectKey. With no target, -1 is written, followed by
        /// steering's target position. Each effect is written as a type byte, its Caster value as
        /// an int and then its own ongoing data.
        /// </summary>
        public override void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
            IntSerializer.Instance.Update(HealthPoints).OnSerialize(message);
            objectSteering.OnSerialize(message);

            if (currentTarget != null) { IntSerializer.Instance.Update(currentTarget.ObjectKey).OnSerialize(message); }
            else {
                IntSerializer.Instance.Update(-1).OnSerialize(message);
                SlimVectorSerializer.Instance.Update(objectSteering.SteeringBehavior.Target.Position).OnSerialize(message);
            }

            FloatSerializer.Instance.Update(CurrentMaxMovementSpeed).OnSerialize(message);

            SkillManager.OnSerializeOngoingData(ref message);

            IntSerializer.Instance.Update(Effects.Count).OnSerialize(message);
            foreach (var effect in Effects)
            {
                ByteSerializer.Instance.Update((byte)effect.Key).OnSerialize(message);

                IntSerializer.Instance.Update(effect.Value.Caster).OnSerialize(message);
                effect.Value.OnSerializeOngoingData(ref message);
            }
        }

        /// <summary>
        /// Works only for rooms and returns null otherwise or when nothing qualifies. Among the
        /// room's owned objects it picks the closest living creature other than itself by squared
        /// distance. Every owned key must exist in the registry, since the indexer is used
        /// directly.
        /// </summary>
        public RaidCreatureState GetNearestTargetInRoom(RaidUnfoldingState state)
        {
            RaidCreatureState result = null;
            if (state.ObjectKind == EObjectKind.Room)
            {
                float minDistance = float.MaxValue;
                foreach (var key in state.OwnedRaidObjectsKeys)
                {
                    var raidObject = RaidContext.SteeringRegistry[key] as RaidCreatureState;
                    if (raidObject != null && !raidObject.IsDead && this != raidObject)
                    {
                        var distance = (StaticObject.Position - raidObject.StaticObject.Position).LengthSquared;
                        if(distance < minDistance)
                        {
                            minDistance = distance;
                            result = raidObject;
                        }
                    }
                }
            }
            return result;
        }

        public override int AllocSize { get { return base.AllocSize + IntSerializer.Instance.AllocSize + ByteSerializer.Instance.AllocSize; } }

        /// <summary>
        /// Logs when no level info exists for this type and level before returning its skill list.
        /// </summary>
        public virtual List<MonsterSkillLevelInfo> GetMonsterSkillLevels()
        {
            if (levelInfo == null) { Debug.LogError(string.Format("{0} has no level {1}", ObjectType, ObjectLevel)); }
            return levelInfo.List;
        }
        public override string ToString()
        {
            return string.Format("[RaidCreatureState: ObjectKey={3}, ObjectType={4}, ObjectLevel={5}, HealthPoints={0}, IsStunned={1}, IsDead={2}", HealthPoints, IsStunned, IsDead, ObjectKey, ObjectType, ObjectLevel);
        }
    }
}
