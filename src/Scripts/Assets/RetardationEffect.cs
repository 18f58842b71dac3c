/*
 * Slows the owner while active. Start multiplies movement speed and skill time scale by the
 * level's multiplier, and Complete divides them back out. The two cancel only when each Start is
 * matched by exactly one Complete.
 */
namespace MelroLor
{
    public class RetardationEffect : BaseEffect
    {
        private float speedMultiplier;
        public RetardationEffect(RaidCreatureState owner, RaidCreatureState caster, EEffectType effectType, byte level)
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
                speedMultiplier = (EffectLevelInfo as SpeedEffectLevel).SpeedMultiplier;
            }
        }

        public override void Start()
        {
            base.Start();
            owner.CurrentMaxMovementSpeed *= speedMultiplier;
            owner.SkillManager.TimeScale *= speedMultiplier;
        }

        public override void Complete()
        {
            base.Complete();
            // Dividing out the multiplier, rather than restoring a saved value, keeps any other
            // scaling applied to these fields in the meantime.
            owner.CurrentMaxMovementSpeed /= speedMultiplier;
            owner.SkillManager.TimeScale /= speedMultiplier;
        }
    }
}
