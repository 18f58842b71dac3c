/*
 * A skill that needs a target within range. The range comes from the level info each time the
 * level is set. The target is kept from Activate until Apply clears it.
 */
namespace MelroLor
{
	public class TargetRequiredSkill : SkillBase
	{
		public TargetRequiredSkill(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
			: base(owner, skillType, skillLevel)
		{
		}

		public RaidObjectState CurrentTarget { get; set; }

		private float skillDistance;
		public float SkillDistance
		{
			get
			{
				return skillDistance;
			}
		}

		public override byte SkillLevel
		{
			get
			{
				return base.SkillLevel;
			}
			protected set
			{
				base.SkillLevel = value;
				var info = SkillLevelInfo as SkillTargetRequiredInfo;
				// If the level info is not a SkillTargetRequiredInfo, the distance is 0, so only
				// targets at approach distance 0 or less pass.
				skillDistance = info != null ? info.SkillDistance : 0.0f;
			}
		}

		public bool CheckDistance(RaidObjectState target)
		{
			return target != null && ObjectSteering.ApproachDistance(0.0f, owner.ObjectSteering.Character, target.StaticObject) <= SkillDistance;
		}

		public override bool CanBeApplied(RaidObjectState target)
		{
			// Null and range are checked before the base checks.
			return target != null && CheckDistance(target) && base.CanBeApplied(target);
		}

		public override void Activate(RaidObjectState target = null)
		{
			CurrentTarget = target;
			base.Activate(target);
		}

		protected override void Apply()
		{
			CurrentTarget = null;
		}
	}
}
