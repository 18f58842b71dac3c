/*
 * Base for timed status effects on raid creatures. Constructing an effect registers it in the
 * owner's Effects map under its type and completes any effect of that type already there, so a
 * creature holds one effect per type. Start begins the clock, and Update advances it and calls
 * Complete once the level's duration plus the caster's modifier has passed. Subclasses hook Start
 * and Complete to apply and undo their changes. Level, state and elapsed time travel over the
 * network through the ongoing-data methods.
 */
namespace MelroLor
{
    using System.ComponentModel;
    using PNet;

    public class BaseEffect
    {
        public enum EEffectState : byte
        {
            NotInistialized,
            Initialized,
            Started,
            Finished
        }

        /// <summary>
        /// DefaultValue only annotates the property; the constructor is what sets the state to
        /// Initialized.
        /// </summary>
        [DefaultValue(EEffectState.NotInistialized)]
        public EEffectState State { get; private set; }

        private byte effectLevel;

        public EEffectType EffectType;
        protected float duration;
        protected float timePast;

        /// <summary>
        /// owner is the creature the effect sits on; caster applied it and may be null.
        /// </summary>
        protected RaidCreatureState owner;
        protected RaidCreatureState caster;

        public BaseEffect(RaidCreatureState owner, RaidCreatureState caster, EEffectType effectType, byte level)
        {
            this.owner = owner;
            this.caster = caster;
            this.EffectType = effectType;
            // Set through the property so that duration and subclass per-level values are
            // computed. This is why owner, caster and EffectType are assigned first: the overrides
            // and the duration modifier read them.
            this.EffectLevel = level;
            State = EEffectState.Initialized;

            if (owner.Effects.ContainsKey(effectType))
            {
                // Completing the replaced effect runs its subclass undo logic before the new
                // effect takes its slot.
                owner.Effects[EffectType].Complete();
            }
            owner.Effects[EffectType] = this;
        }

        public int Caster
        {
            get
            {
                // NOT_INITIALIZED stands in as the caster key when there is no caster.
                return caster != null ? caster.ObjectKey : RaidBaseState.NOT_INITIALIZED;
            }
        }

        public virtual byte EffectLevel
        {
            get
            {
                return effectLevel;
            }
            set
            {
                effectLevel = value;
                // Example: a level duration of 5 with a caster modifier of 2 gives a duration of
                // 7, which timePast is compared against.
                duration = EffectLevelInfo.Duration + GetEffectDurationModificator();
            }
        }

        public EffectBaseLevelInfo EffectLevelInfo
        {
            get
            {
                // GetLevelInfo takes a 1-based level, matching how effectLevel is stored.
                return ObjectsConfig.Instance.GetEffectInfo(EffectType).GetLevelInfo(effectLevel);
            }
        }

        public virtual void Update(float deltaTime)
        {
            if (State == EEffectState.Started)
            {
                timePast += deltaTime;
                // The effect completes on the first update where the accumulated time reaches the
                // duration; any excess is discarded when Complete resets timePast.
                if (timePast >= duration)
                {
                    Complete();
                }
            }
        }

        public virtual void Start()
        {
            timePast = 0.0f;
            State = EEffectState.Started;
        }

        public virtual void Complete()
        {
            timePast = 0.0f;
            State = EEffectState.Finished;
        }

        protected int GetEffectDurationModificator()
        {
            EModifierType modifier = EModifierType.None;
            switch (EffectType)
            {
                case EEffectType.CharacterPoison:
                    modifier = EModifierType.CharacterPoisonStrikeDuration;
                    break;
                case EEffectType.Sprint:
                    modifier = EModifierType.CharacterSprint;
                    break;
                case EEffectType.Stun:
                    modifier = EModifierType.CharacterShieldBash;
                    break;
            }
            // Effect types not listed in the switch query EModifierType.None. Without a caster, no
            // modifier is added.
            return caster != null ? caster.GetModificatorMagnitude(modifier) : 0;
        }

        /// <summary>
        /// The order here (level byte, state byte, elapsed float) must match
        /// OnDeserializeOngoingData.
        /// </summary>
        public virtual void OnSerializeOngoingData(ref Lidgren.Network.NetOutgoingMessage message)
        {
            PNet.ByteSerializer.Instance.Update(effectLevel).OnSerialize(message);
            PNet.ByteSerializer.Instance.Update((byte)State).OnSerialize(message);
            PNet.FloatSerializer.Instance.Update(timePast).OnSerialize(message);
        }

        public virtual void OnDeserializeOngoingData(Lidgren.Network.NetIncomingMessage message)
        {
            PNet.ByteSerializer.Instance.OnDeserialize(message);
            // Going through the property recomputes duration and subclass values on the receiving
            // side. State is assigned directly, so Start and Complete side effects are not run by
            // this.
            EffectLevel = PNet.ByteSerializer.Instance.Value;
            PNet.ByteSerializer.Instance.OnDeserialize(message);
            State = (EEffectState)PNet.ByteSerializer.Instance.Value;
            PNet.FloatSerializer.Instance.OnDeserialize(message);
            timePast = PNet.FloatSerializer.Instance.Value;
        }

    }
}
