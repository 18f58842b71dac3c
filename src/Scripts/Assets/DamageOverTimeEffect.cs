/*
 * Damages its owner once per tick period while the effect runs. Update counts how many tick
 * boundaries the elapsed time crosses during this frame and applies that many ticks of damage. The
 * base class then advances the time and may complete the effect.
 */
namespace MelroLor
{
    public class DamageOverTimeEffect : BaseEffect
    {
        private float tickPeriod;
        private int damagePerTick;

        public DamageOverTimeEffect(RaidCreatureState owner, RaidCreatureState caster, EEffectType effectType, byte level)
            : base(owner, caster, effectType, level)
        {

        }

        public override byte EffectLevel
        {
            get
            {
                return base.EffectLevel;
            }
            set
            {
                base.EffectLevel = value;
                tickPeriod = (EffectLevelInfo as DamageOverTimeEffectLevel).Tick;
                // The damage bonus is read once, when the level is set, not on every tick.
                damagePerTick = (EffectLevelInfo as DamageOverTimeEffectLevel).DamagePerTick + GetEffectDamageModificator();
            }
        }

        public override void Update(float deltaTime)
        {
            if ((State == EEffectState.Started) && !owner.IsDead)
            {
                // Example: with a tick of 1.0, timePast 0.9 and deltaTime 1.2, ticksPast is 0 and
                // currentTick is 2, so two ticks of damage land in one frame.
                int ticksPast = (int)(timePast / tickPeriod);
                int currentTick = (int)((timePast + deltaTime) / tickPeriod);
                int ticksToDamage = currentTick - ticksPast;
                if (ticksToDamage > 0)
                {
                    // The owner itself is passed as the source of the damage.
                    owner.ModifyHealth(-ticksToDamage * damagePerTick, owner);
                }
            }
            base.Update(deltaTime);
        }

        protected int GetEffectDamageModificator()
        {
            // Poison on an owner that is not a Warrior gets a damage bonus from the player
            // character's inventory modifiers.
            if (EffectType == EEffectType.CharacterPoison && owner.ObjectType != EDungeonObjectType.Warrior)
            {
                return owner.RaidContext.PlayerCharacter.InventoryManager.GetModifierMagnitude(EModifierType.CharacterPoisonStrikeDamage);
            }
            return 0;
        }
    }
}
