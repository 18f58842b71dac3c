/*
 * Stuns the owner from Start until Complete by setting and then clearing its IsStunned flag.
 */
namespace MelroLor
{
    public class StunEffect : BaseEffect
    {
        public StunEffect(RaidCreatureState owner, RaidCreatureState caster, EEffectType effectType, byte level)
            : base(owner, caster, effectType, level)
        {
        }

        public override void Start()
        {
            base.Start();
            owner.IsStunned = true;
        }

        public override void Complete()
        {
            base.Complete();
            owner.IsStunned = false;
        }
    }
}
