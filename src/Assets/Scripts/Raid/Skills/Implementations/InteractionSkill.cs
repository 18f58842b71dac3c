/*
 * A targeted skill that can never be applied: CanBeApplied is always false and Apply and Update do
 * nothing. Its damage handler resets State to ReadyForUse through Abort.
 */
namespace MelroLor
{
	public class InteractionSkill : TargetRequiredSkill
	{
		public InteractionSkill(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
			: base(owner, skillType, skillLevel)
		{
		}

		public override bool CanBeApplied(RaidObjectState target)
		{
			return false;
		}

		protected override void Apply() { }

		public override void Update(float deltaTime) { }

		private void Abort()
		{
			State = ESkillState.ReadyForUse;
		}

		private void OnGotDamageHandler(RaidCreatureState attacker)
		{
			Abort();
		}
	}
}
