/*
 * Damages a single target. CanBeApplied rejects the owner, non-damagable targets and dead targets
 * before the base check. Apply damages CurrentTarget and may start a status effect on it. Damage
 * and effect settings are cached from the level info when SkillLevel is set.
 */
namespace MelroLor
{
	public class BasicAttackSkill : TargetRequiredSkill
	{
		public BasicAttackSkill(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
			: base(owner, skillType, skillLevel)
		{
		}

		protected int damage;
		protected EEffectType effectType;
		protected byte effectLevel;

		public override byte SkillLevel
		{
			get
			{
				return base.SkillLevel;
			}
			protected set
			{
				base.SkillLevel = value;
				var info = SkillLevelInfo as SkillDamageLevelInfo;
				this.damage = info.Damage;
				this.effectType = info.EffectType;
				this.effectLevel = info.EffectLevel;
			}
		}

		public override bool CanBeApplied(RaidObjectState target)
		{
			var damagable = target as IDamagableObject;
			return owner != target && damagable != null && !damagable.IsDead && base.CanBeApplied(target);
		}

		protected override void Apply()
		{
			if (!owner.IsDead)
			{
				var damagable = CurrentTarget as IDamagableObject;
				if (damagable != null && !damagable.IsDead)
				{
					int skillDamage = damage + GetSkillModificator();
					damagable.ModifyHealth(-skillDamage, owner);
					
					var targetCreature = damagable as RaidCreatureState;
					// An effect is started only on creatures, and only when the level defines one.
					if (effectType != EEffectType.None && targetCreature != null)
					{
						var effect = EffectFactory.CreateEffect(targetCreature, owner, effectType, effectLevel);
						effect.Start();
					}
				}
			}
			// CurrentTarget is cleared even when the owner is dead, so a later Apply without a new
			// target does nothing.
			CurrentTarget = null;
		}
	}
}
