/*
 * Fires a projectile whose hit is delayed by its flight time. Activate turns the distance to the
 * target into a flight time, using a speed chosen by skill type. Update counts the cooldown down
 * and moves through the animating, cooldown and ready states, calling Apply once the countdown
 * reaches the hit moment.
 */
using System;

namespace MelroLor
{
	public class ShootSkill : BasicAttackSkill
	{
		public ShootSkill(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
			: base(owner, skillType, skillLevel)
		{
		}

		private float ProjectileSpeed
		{
			get
			{
				switch (this.SkillType)
				{
				case ESkillType.CharacterPoisonStrike: 		return 20.0f;
				case ESkillType.CharacterShieldBash: 		return 45.0f;
				case ESkillType.KoboldRangedDefault: 		return 50.0f;
				case ESkillType.KoboldSpellAttack: 			return 40.0f;
				case ESkillType.SpiderSlowingDownAttack: 	return 30.0f;
				case ESkillType.OrcShamanRangedDefault: 	return 50.0f;
				case ESkillType.ImpRangeDefault: 			return 30.0f;
				case ESkillType.ImpSpellAttack: 			return 20.0f;
				default: 									return 0.0f;
				}
			}
		}

		public float CachedApplyTime;
		private float timeTilHit;

		private float CalculateFlightTime()
		{
			if (CurrentTarget != null)
			{
				var p1 = owner.StaticObject.Position;
				var p2 = CurrentTarget.StaticObject.Position;
				var distance = (p1 - p2).Length;
				return distance / ProjectileSpeed;
			}
			return 0.0f;
		}

		public override void Activate(RaidObjectState target = null)
		{
			base.Activate(target);
			CachedApplyTime = CalculateFlightTime();
			// For example, 3s left, 10 units at speed 20 (a 0.5s flight) and an ApplyingTime of
			// 0.5 make the hit land when 2s remain.
			timeTilHit = Math.Max(0.0f, coolDownTimeLeft - CachedApplyTime - ApplyingTime);
			State = ESkillState.AnimatingAfterApplying;
		}

		public override void Update(float deltaTime)
		{
			coolDownTimeLeft = Math.Max(0.0f, coolDownTimeLeft - deltaTime);
			if (State == ESkillState.AnimatingAfterApplying && coolDownTimeLeft <= SkillCoolDown)
			{
				State = ESkillState.CoolDown;
			}
			if (State == ESkillState.CoolDown && coolDownTimeLeft <= 0.0f)
			{
				State = ESkillState.ReadyForUse;
				coolDownTimeLeft = 0.0f;
			}
			// This check also runs on every later frame, but Apply clears CurrentTarget, so the
			// calls after the first find no target.
			if (coolDownTimeLeft <= timeTilHit)
			{
				Apply();
			}
		}
	}
}
