/*
 * Deals area damage around the skill's owner. Activate records every damagable raid object, other
 * than the owner, that lies strictly closer than AreaRadius. Apply later damages those that are
 * still alive. Radius and base damage are cached whenever SkillLevel is set.
 */
using System.Collections.Generic;

namespace MelroLor
{
	public class AreaOfEffectSkill : SkillBase
	{
		public AreaOfEffectSkill(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
			: base(owner, skillType, skillLevel)
		{
		}

		private float areaRadius;
		public float AreaRadius
		{
			get {
				return areaRadius;
			}
		}

		protected int damage;

		private List<RaidObjectState> targets;

		public override byte SkillLevel
		{
			get 
			{
				return base.SkillLevel;
			}
			protected set 
			{
				base.SkillLevel = value;
				// Both values are read only after the base level is assigned, through a cast to
				// SkillDamageLevelInfo.
				areaRadius = (SkillLevelInfo as SkillDamageLevelInfo).SkillDistance;
				damage = (SkillLevelInfo as SkillDamageLevelInfo).Damage;
			}
		}

		// Collect every damagable object within the area radius around the owner
		public override void Activate(RaidObjectState target = null)
		{
			base.Activate(target);
			targets = new List<RaidObjectState>();
			foreach (var creature in owner.RaidContext.SteeringRegistry.RaidObjects)
			{
				if (creature is IDamagableObject && creature != owner && owner.StaticObject.DistanceTo(creature.StaticObject) < areaRadius)
				{
					targets.Add(creature);
				}
			}
		}

		protected override void Apply()
		{
			foreach (var target in targets)
			{
				var damagable = target as IDamagableObject;
				if (damagable != null && !damagable.IsDead)
				{
					// Each target takes the base damage plus the current modifier, so 30 + 5
					// removes 35 health.
					int skillDamage = damage + GetSkillModificator();
					damagable.ModifyHealth(-skillDamage, owner);
				}
			}
		}
	}
}
