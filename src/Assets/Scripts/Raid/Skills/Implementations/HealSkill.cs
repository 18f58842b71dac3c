/*
 * Heals a target through the attack skill's apply flow, but also requires a damagable target whose
 * health is below HpMax.
 */
namespace MelroLor
{
	public class HealSkill : BasicAttackSkill
	{
		public HealSkill(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
			: base(owner, skillType, skillLevel)
		{
		}

		public override bool CanBeApplied(RaidObjectState target)
		{
			var damagable = target as IDamagableObject;
			return damagable != null && damagable.HpMax > damagable.HealthPoints && base.CanBeApplied(target);
		}
	}
}
